/*
 * Maps rows into tb_blog objects. Ids and counters are nullable Int64, text is held in base and
 * _EN column pairs, and the DH_ALT column is read twice: once as a DateTime and once as text.
 * Create(DataTable) returns the first row or a blank object, and CreateList returns every row in
 * order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using fentera.comum;

namespace fentera.entity
{
    [Serializable]
    public class tb_blog
    {
        public Int64? ID_BLOG { get; set; }
        public Int64? FL_ATIVO { get; set; }
        public string DS_TITULO { get; set; }
        public string DS_TITULO_EN { get; set; }
        public string DS_DESCR { get; set; }
        public string DS_DESCR_EN { get; set; }
        public string DS_CONTENT { get; set; }
        public string DS_CONTENT_EN { get; set; }
        public Int64? QT_COMMENTS { get; set; }
        public Int64? QT_LIKES { get; set; }
        public string DS_THUMBNAIL { get; set; }
        public string DS_FULLIMAGE { get; set; }
        public DateTime? DH_ALT { get; set; }
        /// <summary>
        /// DH_ALT_TEXT is produced by getDBDateString from the same DH_ALT column, so for objects
        /// built by Create it describes the same value as DH_ALT.
        /// </summary>
        public string DH_ALT_TEXT { get; set; }
        public Int64? ID_USU_ALT { get; set; }

        /// <summary>
        /// Maps one row column for column. Every listed column name is read unconditionally, with
        /// no Columns.Contains guard.
        /// </summary>
        public static tb_blog Create(DataRow dr)
        {
            return new tb_blog()
            {
                ID_BLOG = FormataDados.getDBInt64(dr, "ID_BLOG"),
                FL_ATIVO = FormataDados.getDBInt64(dr, "FL_ATIVO"),
                DS_TITULO = FormataDados.getDBString(dr, "DS_TITULO"),
                DS_TITULO_EN = FormataDados.getDBString(dr, "DS_TITULO_EN"),
                DS_DESCR = FormataDados.getDBString(dr, "DS_DESCR"),
                DS_DESCR_EN = FormataDados.getDBString(dr, "DS_DESCR_EN"),
                DS_CONTENT = FormataDados.getDBString(dr, "DS_CONTENT"),
                DS_CONTENT_EN = FormataDados.getDBString(dr, "DS_CONTENT_EN"),
                QT_COMMENTS = FormataDados.getDBInt64(dr, "QT_COMMENTS"),
                QT_LIKES = FormataDados.getDBInt64(dr, "QT_LIKES"),
                DS_THUMBNAIL = FormataDados.getDBString(dr, "DS_THUMBNAIL"),
                DS_FULLIMAGE = FormataDados.getDBString(dr, "DS_FULLIMAGE"),
                DH_ALT = FormataDados.getDBDate(dr, "DH_ALT"),
                DH_ALT_TEXT = FormataDados.getDBDateString(dr, "DH_ALT"),
                ID_USU_ALT = FormataDados.getDBInt64(dr, "ID_USU_ALT"),
            };
        }
        /// <summary>
        /// Uses the first row only; an empty table yields a blank tb_blog with null properties.
        /// </summary>
        public static tb_blog Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
            {
                return tb_blog.Create(DT.Rows[0]);
            }

            return new tb_blog();
        }
        /// <summary>
        /// Keeps DT.Rows order, so any ordering of entries comes from the query; an empty table
        /// gives an empty list.
        /// </summary>
        public static List<tb_blog> CreateList(DataTable DT)
        {
            List<tb_blog> lista = new List<tb_blog>();
            foreach (DataRow dr in DT.Rows)
            {
                tb_blog obj = tb_blog.Create(dr);
                lista.Add(obj);
            }
            return lista;
        }
    }
}
