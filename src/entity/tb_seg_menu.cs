/*
 * Maps menu rows into tb_seg_menu through single-row, first-row and whole-table factories over
 * FormataDados readers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using fentera.comum;

namespace fentera.entity
{
    [Serializable]
    public class tb_seg_menu
    {
       
        #region Campos
        public Nullable<Int64> ID_MENU { get; set; } 
        public string DS_MENU { get; set; } 
        public Nullable<Int64> ID_NIVEL { get; set; } 
        public Nullable<Int64> ID_MENU_ORIGEM { get; set; }
        public string DS_LINK { get; set; }
        #endregion

        #region Funcoes

        /// <summary>
        /// Copies each column of the same name straight into its property. ID_MENU_ORIGEM is stored
        /// as is, and no tree or ordering of menus is built here.
        /// </summary>
        public static tb_seg_menu Create(System.Data.DataRow dr)
        {
            return new tb_seg_menu
            {
                ID_MENU = FormataDados.getDBInt64(dr, "ID_MENU"),
                DS_MENU = FormataDados.getDBString(dr, "DS_MENU"),
                ID_NIVEL = FormataDados.getDBInt64(dr, "ID_NIVEL"),
                ID_MENU_ORIGEM = FormataDados.getDBInt64(dr, "ID_MENU_ORIGEM"),
                DS_LINK = FormataDados.getDBString(dr, "DS_LINK")
            };
        }

        /// <summary>
        /// An empty table gives a blank menu with all fields null; extra rows are ignored.
        /// </summary>
        public static tb_seg_menu Create(System.Data.DataTable DT)
        {
            if (DT.Rows.Count > 0)
            {
                return Create(DT.Rows[0]);
            }
            return new tb_seg_menu();
        }

        /// <summary>
        /// Keeps the query's row order, so any menu ordering must come from the query.
        /// </summary>
        public static List<tb_seg_menu> CreateList(System.Data.DataTable DT)
        {
            List<tb_seg_menu> lista = new List<tb_seg_menu>();
            foreach (DataRow dr in DT.Rows)
            {
                tb_seg_menu objetoModel = Create(dr);
                lista.Add(objetoModel);
            }
            return lista;
        }

        #endregion

    }
}
