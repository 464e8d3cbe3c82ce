/*
 * Maps rows into tb_nivel, an id and description pair, through single-row, first-row and
 * whole-table factories.
 */
using System;
using System.Collections.Generic;
using System.Data;
using fentera.comum;

namespace fentera.entity
{    
    [Serializable]
    public class tb_nivel
    {
        #region Campos
        public Nullable<Int64> ID_NIVEL { get; set; }
        public string DS_NIVEL { get; set; }
        #endregion

        #region Funcoes

        /// <summary>
        /// Column names differ from the property names: CODIGO fills ID_NIVEL and NIVEL fills
        /// DS_NIVEL, so a query must return those column names.
        /// </summary>
        public static tb_nivel Create(System.Data.DataRow dr)
        {
            return new tb_nivel
            { 
                ID_NIVEL = FormataDados.getDBInt64(dr, "CODIGO"),
                DS_NIVEL = FormataDados.getDBString(dr, "NIVEL")                
            };
        }

        /// <summary>
        /// An empty table yields a blank tb_nivel with both fields null rather than null.
        /// </summary>
        public static tb_nivel Create(System.Data.DataTable DT)
        {
            if (DT.Rows.Count > 0)
            {
                return tb_nivel.Create(DT.Rows[0]);
            }
            return new tb_nivel();
        }

        public static List<tb_nivel> CreateList(System.Data.DataTable DT)
        {
            List<tb_nivel> lista = new List<tb_nivel>();
            foreach (DataRow dr in DT.Rows)
            {
                tb_nivel objetoModel = Create(dr);
                lista.Add(objetoModel);
            }
            return lista;
        }

        #endregion
    }

}
