/*
 * Maps rows into tb_mytext_aluno with the same pattern: a single-row factory, a first-row-of-table
 * factory and a whole-table list, all over FormataDados readers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using fentera.comum;

namespace fentera.entity
{
    [Serializable]
    public class tb_mytext_aluno
    {
        #region Campos
        public Nullable<Int64> ID_MEMO_TEXTO { get; set; }
        public Nullable<Int64> ID_ALUNO { get; set; }
        public Nullable<Int64> FL_ATIVO { get; set; }
        public Nullable<DateTime> DT_INCL { get; set; }
        public string DS_TITULO { get; set; }
        public Nullable<Int64> FL_LIBERADO { get; set; }
        #endregion

        #region Funcoes
        /// <summary>
        /// Reads only ID_MEMO_TEXTO, ID_ALUNO and DS_TITULO. FL_ATIVO, DT_INCL and FL_LIBERADO stay
        /// null even if the row has those columns.
        /// </summary>
        public static tb_mytext_aluno Create(System.Data.DataRow dr)
        {
            return new tb_mytext_aluno
            {
                ID_MEMO_TEXTO = FormataDados.getDBInt64(dr, "ID_MEMO_TEXTO"),
                ID_ALUNO = FormataDados.getDBInt64(dr, "ID_ALUNO"),
                DS_TITULO = FormataDados.getDBString(dr, "DS_TITULO")
            };
        }

        /// <summary>
        /// Returns a blank instance, not null, for an empty table; otherwise only row 0 is used.
        /// </summary>
        public static tb_mytext_aluno Create(System.Data.DataTable DT)
        {
            if (DT.Rows.Count > 0)
            {
                return Create(DT.Rows[0]);
            }
            return new tb_mytext_aluno();
        }

        /// <summary>
        /// One object per row in table order; an empty table gives an empty list.
        /// </summary>
        public static List<tb_mytext_aluno> CreateList(System.Data.DataTable DT)
        {
            List<tb_mytext_aluno> lista = new List<tb_mytext_aluno>();
            foreach (DataRow dr in DT.Rows)
            {
                tb_mytext_aluno objetoModel = Create(dr);
                lista.Add(objetoModel);
            }
            return lista;
        }

        #endregion
    }

}
