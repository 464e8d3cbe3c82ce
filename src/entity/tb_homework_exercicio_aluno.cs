/*
 * Builds tb_homework_exercicio_aluno objects from data rows, reading each property from the column
 * of the same name. Create(DataTable) keeps only the first row, and CreateList keeps every row in
 * table order; both go through Create(DataRow).
 */
using System;
using System.Collections.Generic;
using fentera.comum;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class tb_homework_exercicio_aluno
    {
        public Int64? ID_PACOTE { get; set; }
        public Int64? ID_MEMO_HOMEWORK { get; set; }
        public Int64? ID_ALUNO { get; set; }
        public Int64? ID_SITUACAO { get; set; }
        public Int64? ID_SEQ { get; set; }
        public Int64? CD_RESULTADO { get; set; }
        public Int64? NR_GOALS_OK { get; set; }
        public Int64? NR_GOALS_TOT { get; set; }

        /// <summary>
        /// ID_PACOTE and ID_MEMO_HOMEWORK are read from two separate columns here. Most other
        /// homework types fill ID_MEMO_HOMEWORK from column ID_PACOTE instead. None of the eight
        /// columns is guarded by a Columns.Contains check.
        /// </summary>
        public static tb_homework_exercicio_aluno Create(DataRow dr)
        {
            tb_homework_exercicio_aluno iP = new tb_homework_exercicio_aluno
            {
                ID_MEMO_HOMEWORK = FormataDados.getDBInt64(dr, "ID_MEMO_HOMEWORK"),                
                ID_PACOTE = FormataDados.getDBInt64(dr, "ID_PACOTE"),
                ID_ALUNO = FormataDados.getDBInt64(dr, "ID_ALUNO"),                
                ID_SITUACAO = FormataDados.getDBInt64(dr, "ID_SITUACAO"),
                ID_SEQ = FormataDados.getDBInt64(dr, "ID_SEQ"),
                CD_RESULTADO = FormataDados.getDBInt64(dr, "CD_RESULTADO"),
                NR_GOALS_OK = FormataDados.getDBInt64(dr, "NR_GOALS_OK"),
                NR_GOALS_TOT = FormataDados.getDBInt64(dr, "NR_GOALS_TOT"),
            };

            return iP;
        }

        /// <summary>
        /// An empty table returns a new instance with all eight properties null. A table with
        /// several rows contributes only row 0.
        /// </summary>
        public static tb_homework_exercicio_aluno Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_homework_exercicio_aluno();
        }

        /// <summary>
        /// The list holds as many items as the table has rows, in the same order. Zero rows give an
        /// empty list.
        /// </summary>
        public static List<tb_homework_exercicio_aluno> CreateList(DataTable DT)
        {
            List<tb_homework_exercicio_aluno> Lst = new List<tb_homework_exercicio_aluno>();
            foreach (DataRow _dr in DT.Rows)
            {
                tb_homework_exercicio_aluno _item = tb_homework_exercicio_aluno.Create(_dr);
                Lst.Add(_item);
            }
            return Lst;
        }
    }
}
