/*
 * Maps text record rows to tb_mytext through the FormataDados readers. One overload reads a
 * DataRow, the DataTable overload uses only the first row, and CreateList maps every row. The two
 * message counters are read only when the query returns them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using fentera.comum;

namespace fentera.entity
{
    [Serializable]
    public class tb_mytext
    {
        #region Campos
        public Nullable<Int64> ID_MEMO_TEXTO { get; set; }
        public Nullable<Int64> ID_NIVEL { get; set; }
        public string DS_NIVEL { get; set; } 
        public string DS_TITULO { get; set; }
        public string DS_INTRO { get; set; }

        public Nullable<Int64> ID_SITUACAO { get; set; }
        public Nullable<Int64> FL_ATIVO { get; set; }
        public Nullable<DateTime> DT_INCL { get; set; }


        public Nullable<Int64> NR_MSG_ABERTAS { get; set; }
        public Nullable<Int64> NR_MSG { get; set; }
        #endregion

        #region Funcoes

        /// <summary>
        /// Every other field is read by the FormataDados helper for its type; FL_ATIVO is never
        /// read here and stays null.
        /// </summary>
        public static tb_mytext Create(System.Data.DataRow dr)
        {
            tb_mytext obj =  new tb_mytext
            {
                ID_MEMO_TEXTO = FormataDados.getDBInt64(dr, "ID_MEMO_TEXTO"),
                ID_NIVEL = FormataDados.getDBInt64(dr, "ID_NIVEL"),
                DS_NIVEL = FormataDados.getDBString(dr, "DS_NIVEL"),
                DS_TITULO = FormataDados.getDBString(dr, "DS_TITULO"),
                DS_INTRO = FormataDados.getDBString(dr, "DS_INTRO"),
                ID_SITUACAO = FormataDados.getDBInt64(dr, "ID_SITUACAO"),
                DT_INCL = FormataDados.getDBDate(dr, "DT_INCL")
            };

            // Only NR_MSG_ABERTAS is checked, so a query that returns it must also return NR_MSG.
            // Without that column both counters stay null.
            if(dr.Table.Columns.Contains("NR_MSG_ABERTAS"))
            {
                obj.NR_MSG_ABERTAS = FormataDados.getDBInt64(dr, "NR_MSG_ABERTAS");
                obj.NR_MSG = FormataDados.getDBInt64(dr, "NR_MSG");
            }

            return obj;
        }

        /// <summary>
        /// An empty table gives a new blank object with every field null, not null itself; rows
        /// after the first are ignored.
        /// </summary>
        public static tb_mytext Create(System.Data.DataTable DT)
        {
            if (DT.Rows.Count > 0)
            {
                return Create(DT.Rows[0]);
            }
            return new tb_mytext();
        }

        /// <summary>
        /// Keeps table row order; an empty table gives an empty list.
        /// </summary>
        public static List<tb_mytext> CreateList(System.Data.DataTable DT)
        {
            List<tb_mytext> lista = new List<tb_mytext>();
            foreach (DataRow dr in DT.Rows)
            {
                tb_mytext objetoModel = Create(dr);
                lista.Add(objetoModel);
            }
            return lista;
        }

        #endregion
    }

}
