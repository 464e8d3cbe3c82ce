/*
 * Holds one meeting row for a listing, and CreateList fills one instance per row of a DataTable by
 * fixed upper-case column names. A string column that is DBNull becomes "". DBNull in ID_ENCONTRO,
 * DT_INICIAR, ROW_NUM, IS_ADMIN or TIPO makes Convert throw. The class is marked Serializable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class Encontro
    {
        public Int64 id_encontro { get; set; }

        public string ds_titulo { get; set; }

        public string ds_nivel { get; set; }

        public DateTime dt_iniciar { get; set; }

        public string status { get; set; }

        public Int64 id_professor { get; set; }

        public int row_count { get; set; }

        public Int32 total_encontros { get; set; }

        public Int32 order_by { get; set; }

        public bool is_admin { get; set; }

        public string id_zoom { get; set; }
        public Int32 tipo { get; set; }
        public string timezone { get; set; }


        /// <summary>
        /// id_professor, total_encontros and order_by are never read and stay 0; ROW_NUM fills
        /// row_count and ID_ZOOM_ENCONTRO fills id_zoom.
        /// </summary>
        public static List<Encontro> CreateList(DataTable dt)
        {
            var lstEncontrosAdmin = from DataRow dr in dt.Rows
                                    select new Encontro()
                                    {
                                        id_encontro = Convert.ToInt64(dr["ID_ENCONTRO"]),
                                        ds_titulo = Convert.ToString(dr["DS_TITULO"]),
                                        ds_nivel = Convert.ToString(dr["NIVEL"]),
                                        dt_iniciar = Convert.ToDateTime(dr["DT_INICIAR"]),
                                        status = Convert.ToString(dr["STATUS"]),
                                        row_count = Convert.ToInt32(dr["ROW_NUM"]),
                                        is_admin = Convert.ToBoolean(dr["IS_ADMIN"]),
                                        id_zoom = Convert.ToString(dr["ID_ZOOM_ENCONTRO"]),
                                        tipo = Convert.ToInt32(dr["TIPO"]),
                                        timezone = Convert.ToString(dr["TIMEZONE"])
                                    };

            // ToList runs the query at once, so a failed conversion throws here and not later when
            // the list is used.
            return lstEncontrosAdmin.ToList();
        }

    }
}
