/*
 * Maps ADO.NET data rows into tb_homework objects, with three entry points: Create(DataRow) copies
 * selected columns into the nullable properties, Create(DataTable) maps just the first row, and
 * CreateList maps every row in table order. Both table-level methods send each row through
 * Create(DataRow), so a change to its column mapping reaches all three.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using fentera.comum;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class tb_homework
    {

        public Int64? ID_MEMO_HOMEWORK { get; set; }
        public Int64? ID_NIVEL { get; set; }
        public string DS_NIVEL { get; set; }
        public string DS_TITULO { get; set; }
        public string DS_INTRO { get; set; }       
        public Int64? ID_SITUACAO { get; set; }
        public Int64? FL_ATIVO { get; set; }
        public DateTime? DT_INCL { get; set; }
        public Int64? NR_MSG_ABERTAS { get; set; }

        /// <summary>
        /// ID_MEMO_HOMEWORK is read from the ID_PACOTE column, ID_NIVEL from NIVEL and DS_TITULO
        /// from DS_PACOTE. DS_INTRO, ID_SITUACAO, FL_ATIVO and DT_INCL are not read here and stay
        /// null.
        /// </summary>
        public static tb_homework Create(DataRow dr)
        {
            tb_homework iP = new tb_homework
            {
                ID_MEMO_HOMEWORK = FormataDados.getDBInt64(dr, "ID_PACOTE"),
                ID_NIVEL = FormataDados.getDBInt64(dr,"NIVEL"),
                DS_NIVEL = FormataDados.getDBString(dr,"DS_NIVEL"),
                DS_TITULO = FormataDados.getDBString(dr,"DS_PACOTE"),
            };

            // NR_MSG_ABERTAS is read only when the row's table has that column. Result sets
            // without it still map, and the property stays null.
            if (dr.Table.Columns.Contains("NR_MSG_ABERTAS"))
            {
                iP.NR_MSG_ABERTAS = FormataDados.getDBInt64(dr, "NR_MSG_ABERTAS");
            }

            return iP;
        }

        /// <summary>
        /// Rows after the first are ignored. An empty table yields a new instance with every
        /// property null, not a null reference.
        /// </summary>
        public static tb_homework Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_homework();
        }

        /// <summary>
        /// Produces one item per row; a table with no rows gives an empty list.
        /// </summary>
        public static List<tb_homework> CreateList(DataTable DT)
        {
            List<tb_homework> Lst = new List<tb_homework>();
            foreach (DataRow _dr in DT.Rows)
            {
                tb_homework _item = tb_homework.Create(_dr);
                Lst.Add(_item);
            }
            return Lst;
        }
    }
}
