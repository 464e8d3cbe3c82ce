/*
 * Maps rows into tb_mytext_turma through a single-row factory, a first-row-of-table factory and a
 * whole-table list, all using FormataDados readers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using fentera.comum;

namespace fentera.entity
{
    [Serializable]
    public class tb_mytext_turma
    {
        #region Campos
        public Nullable<Int64> ID_MEMO_TEXTO { get; set; }
        public Nullable<Int64> FL_ATIVO { get; set; }
        public Nullable<DateTime> DT_INCL { get; set; }
        public string DS_TITULO { get; set; }
        public Nullable<Int64> FL_LIBERADO { get; set; }
        #endregion

        #region Funcoes
        /// <summary>
        /// Reads only ID_MEMO_TEXTO, DS_TITULO and FL_LIBERADO. FL_ATIVO and DT_INCL are left null
        /// whatever the row holds.
        /// </summary>
        public static tb_mytext_turma Create(System.Data.DataRow dr)
        {
            return new tb_mytext_turma
            {
                ID_MEMO_TEXTO = FormataDados.getDBInt64(dr, "ID_MEMO_TEXTO"),
                DS_TITULO = FormataDados.getDBString(dr, "DS_TITULO"),
                FL_LIBERADO = FormataDados.getDBInt64(dr, "FL_LIBERADO")
            };
        }

        /// <summary>
        /// Gives a blank instance for an empty table and ignores every row after the first.
        /// </summary>
        public static tb_mytext_turma Create(System.Data.DataTable DT)
        {
            if (DT.Rows.Count > 0)
            {
                return Create(DT.Rows[0]);
            }
            return new tb_mytext_turma();
        }

        /// <summary>
        /// Preserves row order; no rows gives an empty list.
        /// </summary>
        public static List<tb_mytext_turma> CreateList(System.Data.DataTable DT)
        {
            List<tb_mytext_turma> lista = new List<tb_mytext_turma>();
            foreach (DataRow dr in DT.Rows)
            {
                tb_mytext_turma objetoModel = Create(dr);
                lista.Add(objetoModel);
            }
            return lista;
        }

        #endregion
    }

}
