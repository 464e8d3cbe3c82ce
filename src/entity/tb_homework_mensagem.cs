/*
 * Maps message rows for a homework item into tb_homework_mensagem objects. Create(DataRow) reads
 * the fixed columns and then the optional ID_SITUACAO column. Create(DataTable) maps only the
 * first row, and CreateList maps each row in order. Both table-level methods rely on
 * Create(DataRow), so its column list defines what every caller gets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using fentera.comum;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class tb_homework_mensagem
    {

        public Int64? ID_MEMO_HOMEWORK { get; set; }
        public Int64? ID_ALUNO { get; set; }
        public string DS_ANEXO { get; set; }
        public Int64? ID_PROFESSOR { get; set; }
        public Int64? ID_MSG { get; set; }
        /// <summary>
        /// The message timestamp is held as text, read through getDBString rather than as a
        /// DateTime.
        /// </summary>
        public string DH_MSG { get; set; }
        public string DS_MSG { get; set; }
        public string NM_ALUNO { get; set; }
        public Int64? TP_ANEXO { get; set; }
        public string NM_PROFESSOR { get; set; }
        public Int64? ID_SITUACAO { get; set; }
        public Int64? CODIGO_TURMA { get; set; }
        public Int64? FL_DIR { get; set; }

        /// <summary>
        /// ID_MEMO_HOMEWORK comes from the ID_PACOTE column. TP_ANEXO is never read here and stays
        /// null.
        /// </summary>
        public static tb_homework_mensagem Create(DataRow dr)
        {
            tb_homework_mensagem iP = new tb_homework_mensagem
            {
                ID_MEMO_HOMEWORK = FormataDados.getDBInt64(dr, "ID_PACOTE"),
                DS_ANEXO = FormataDados.getDBString(dr, "DS_ANEXO"),
                ID_ALUNO = FormataDados.getDBInt64(dr, "ID_ALUNO"),
                ID_PROFESSOR = FormataDados.getDBInt64(dr, "ID_PROFESSOR"),
                ID_MSG = FormataDados.getDBInt64(dr, "ID_MSG"),
                DH_MSG = FormataDados.getDBString(dr, "DH_MSG"),
                DS_MSG = FormataDados.getDBString(dr, "DS_MSG"),
                NM_ALUNO = FormataDados.getDBString(dr, "NM_ALUNO"),
                NM_PROFESSOR = FormataDados.getDBString(dr, "NM_PROFESSOR"),                
                CODIGO_TURMA = FormataDados.getDBInt64(dr, "CODIGO_TURMA"),
                FL_DIR = FormataDados.getDBInt64(dr, "FL_DIR"),
            };
            // ID_SITUACAO is optional: it is read only when the row's table has that column.
            // Result sets without it map normally, with the property left null.
            if (dr.Table.Columns.Contains("ID_SITUACAO"))
            {
                iP.ID_SITUACAO = FormataDados.getDBInt64(dr, "ID_SITUACAO");
            }

            return iP;
        }

        /// <summary>
        /// Only the first row is used. An empty table returns a new object with all properties
        /// null.
        /// </summary>
        public static tb_homework_mensagem Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_homework_mensagem();
        }

        /// <summary>
        /// One message per row, in table order; an empty table gives an empty list.
        /// </summary>
        public static List<tb_homework_mensagem> CreateList(DataTable DT)
        {
            List<tb_homework_mensagem> Lst = new List<tb_homework_mensagem>();
            foreach (DataRow _dr in DT.Rows)
            {
                tb_homework_mensagem _item = tb_homework_mensagem.Create(_dr);
                Lst.Add(_item);
            }
            return Lst;
        }
    }

}
