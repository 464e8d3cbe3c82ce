/*
 * Maps a row of seven count columns into a tb_memoclass_aluno_resumo object, one Int64 property
 * per same-named column. Create(DataTable) reads only the first row, and CreateList maps each row
 * in order; both delegate to Create(DataRow).
 */
using System;
using System.Collections.Generic;
using fentera.comum;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class tb_memoclass_aluno_resumo
    {
        public Int64? QTD_TEXTO_TOTAL { get; set; }
        public Int64? QTD_TEXTO_FEITO { get; set; }
        public Int64? QTD_TEXTO_CORRIGIDO { get; set; }        
        public Int64? QTD_RECORD_TOTAL { get; set; }
        public Int64? QTD_RECORD_FEITO { get; set; }
        public Int64? QTD_EXERCICIO_TOTAL { get; set; }
        public Int64? QTD_EXERCICIO_FEITO { get; set; }

        /// <summary>
        /// All seven columns are read unconditionally. Unlike some sibling types, there is no
        /// Columns.Contains guard, so every column must be present in the result set for the read
        /// to include it.
        /// </summary>
        public static tb_memoclass_aluno_resumo Create(DataRow dr)
        {
            tb_memoclass_aluno_resumo iP = new tb_memoclass_aluno_resumo
            {
                QTD_TEXTO_TOTAL = FormataDados.getDBInt64(dr, "QTD_TEXTO_TOTAL"),
                QTD_TEXTO_FEITO = FormataDados.getDBInt64(dr, "QTD_TEXTO_FEITO"),
                QTD_TEXTO_CORRIGIDO = FormataDados.getDBInt64(dr, "QTD_TEXTO_CORRIGIDO"),                
                QTD_RECORD_TOTAL = FormataDados.getDBInt64(dr, "QTD_RECORD_TOTAL"),
                QTD_RECORD_FEITO = FormataDados.getDBInt64(dr, "QTD_RECORD_FEITO"),
                QTD_EXERCICIO_TOTAL = FormataDados.getDBInt64(dr, "QTD_EXERCICIO_TOTAL"),
                QTD_EXERCICIO_FEITO = FormataDados.getDBInt64(dr, "QTD_EXERCICIO_FEITO"),
            };

            return iP;
        }

        /// <summary>
        /// Only the first row is read. With no rows, all seven counts are null rather than zero, so
        /// callers that add or compare them have to handle null.
        /// </summary>
        public static tb_memoclass_aluno_resumo Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_memoclass_aluno_resumo();
        }

        /// <summary>
        /// Each row becomes one summary object, in table order; an empty table gives an empty list.
        /// </summary>
        public static List<tb_memoclass_aluno_resumo> CreateList(DataTable DT)
        {
            List<tb_memoclass_aluno_resumo> Lst = new List<tb_memoclass_aluno_resumo>();
            foreach (DataRow _dr in DT.Rows)
            {
                tb_memoclass_aluno_resumo _item = tb_memoclass_aluno_resumo.Create(_dr);
                Lst.Add(_item);
            }
            return Lst;
        }
    }
}
