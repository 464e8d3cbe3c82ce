/*
 * Maps data rows into tb_mensagens_professor objects that carry three text values and four Int64
 * values, including the QTDE count. Create(DataTable) maps only the first row, and CreateList maps
 * every row in order; both go through Create(DataRow).
 */
using System;
using System.Collections.Generic;
using fentera.comum;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class tb_mensagens_professor
    {

        public string TURMA { get; set; }
        public string ALUNO { get; set; }
        public string ACCESS_TURMA { get; set; }
        public Int64? ID_PROFESSOR { get; set; }
        public Int64? ID_ALUNO { get; set; }
        public Int64? QTDE { get; set; }
        public Int64? ID_TURMA { get; set; }



        /// <summary>
        /// All seven properties are read from same-named columns. TURMA, ALUNO and ACCESS_TURMA go
        /// through getDBString; the IDs and QTDE go through getDBInt64. No column is optional.
        /// </summary>
        public static tb_mensagens_professor Create(DataRow dr)
        {
            tb_mensagens_professor iP = new tb_mensagens_professor
            {
            TURMA = FormataDados.getDBString(dr, "TURMA"),
            ALUNO = FormataDados.getDBString(dr, "ALUNO"),
            ACCESS_TURMA = FormataDados.getDBString(dr, "ACCESS_TURMA"),
            ID_PROFESSOR = FormataDados.getDBInt64(dr,"ID_PROFESSOR"),
            QTDE = FormataDados.getDBInt64(dr,"QTDE"),
            ID_ALUNO = FormataDados.getDBInt64(dr,"ID_ALUNO"),
            ID_TURMA = FormataDados.getDBInt64(dr, "ID_TURMA"),
            };

            return iP;
        }

        /// <summary>
        /// Extra rows are ignored. An empty table gives a new object with all properties null.
        /// </summary>
        public static tb_mensagens_professor Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_mensagens_professor();
        }

        /// <summary>
        /// One object per row, in table order; zero rows give an empty list.
        /// </summary>
        public static List<tb_mensagens_professor> CreateList(DataTable DT)
        {
            List<tb_mensagens_professor> Lst = new List<tb_mensagens_professor>();
            foreach (DataRow _dr in DT.Rows)
            {
                tb_mensagens_professor _item = tb_mensagens_professor.Create(_dr);
                Lst.Add(_item);
            }
            return Lst;
        }
    }
}
