/*
 * Maps rows into tb_turma objects, reading codes and counts as nullable Int64 and descriptions as
 * text through FormataDados. Create(DataTable) returns the first row or a blank object, and
 * CreateList maps every row in order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using fentera.comum;

namespace fentera.entity
{
    [Serializable]
    public class tb_turma
    {
        public Int64? CODIGO { get; set; }
        public string DESCRICAO { get; set; }
        public Int64? NIVEL_CODIGO { get; set; }
        public string NIVEL_DESCRICAO { get; set; }
        public Int64? IDIOMA_CODIGO { get; set; }
        public string IDIOMA_DESCRICAO { get; set; }
        public string STATUS { get; set; }
        public string PEC { get; set; }
        public Int64? ID_PROFESSOR { get; set; }
        public Int64? QT_ALUNOS { get; set; }

        /// <summary>
        /// Fills all ten properties unconditionally. Assignment order inside the initializer does
        /// not matter, because each property reads only its own column.
        /// </summary>
        public static tb_turma Create(DataRow dr)
        {
            return new tb_turma()
            {
                CODIGO = FormataDados.getDBInt64(dr, "CODIGO"),
                DESCRICAO = FormataDados.getDBString(dr, "DESCRICAO"),
                NIVEL_CODIGO = FormataDados.getDBInt64(dr, "NIVEL_CODIGO"),
                NIVEL_DESCRICAO = FormataDados.getDBString(dr, "NIVEL_DESCRICAO"),
                IDIOMA_CODIGO = FormataDados.getDBInt64(dr, "IDIOMA_CODIGO"),
                IDIOMA_DESCRICAO = FormataDados.getDBString(dr, "IDIOMA_DESCRICAO"),
                STATUS = FormataDados.getDBString(dr, "STATUS"),
                PEC = FormataDados.getDBString(dr, "PEC"),
                QT_ALUNOS = FormataDados.getDBInt64(dr, "QT_ALUNOS"),
                ID_PROFESSOR = FormataDados.getDBInt64(dr, "ID_PROFESSOR"),
            };
        }
        /// <summary>
        /// Maps the first row only. An empty table returns a blank tb_turma with null properties
        /// instead of null.
        /// </summary>
        public static tb_turma Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
            {
                return tb_turma.Create(DT.Rows[0]);
            }

            return new tb_turma();
        }
        /// <summary>
        /// Produces one object per row in table order; an empty table yields an empty list.
        /// </summary>
        public static List<tb_turma> CreateList(DataTable DT)
        {
            List<tb_turma> lista = new List<tb_turma>();
            foreach (DataRow dr in DT.Rows)
            {
                tb_turma obj = tb_turma.Create(dr);
                lista.Add(obj);
            }
            return lista;
        }
    }
}
