/*
 * Maps data rows into tb_recording objects. Create(DataRow) reads the fixed columns, including
 * DT_INCL as a date, and then the optional QTD_MSG column. Create(DataTable) maps only the first
 * row, and CreateList maps every row in order. Because both table methods call Create(DataRow),
 * adding a column there makes it appear in all results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using fentera.comum;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class tb_recording
    {

        public Int64? ID_MEMO_RECORDING { get; set; }
        public Int64? ID_NIVEL { get; set; }
        public string DS_NIVEL { get; set; }
        public string DS_TITULO { get; set; }
        public string DS_INTRO { get; set; }
        public string DS_AUDIO { get; set; }
        public string DS_VIDEO { get; set; }
        public Int64? ID_SITUACAO { get; set; }
        public Int64? FL_ATIVO { get; set; }
        public DateTime? DT_INCL { get; set; }
        public Int64? QTD_MSG { get; set; }

        /// <summary>
        /// Each property comes from its same-named column, with DT_INCL read through getDBDate and
        /// the rest as strings or Int64. FL_ATIVO is not read and stays null.
        /// </summary>
        public static tb_recording Create(DataRow dr)
        {
            tb_recording iP = new tb_recording
            {
                ID_MEMO_RECORDING = FormataDados.getDBInt64(dr,"ID_MEMO_RECORDING"),
                ID_NIVEL = FormataDados.getDBInt64(dr,"ID_NIVEL"),
                DS_NIVEL = FormataDados.getDBString(dr,"DS_NIVEL"),
                DS_TITULO = FormataDados.getDBString(dr,"DS_TITULO"),
                DS_AUDIO = FormataDados.getDBString(dr,"DS_AUDIO"),
                DS_VIDEO = FormataDados.getDBString(dr,"DS_VIDEO"),
                ID_SITUACAO = FormataDados.getDBInt64(dr,"ID_SITUACAO"),                
                DT_INCL = FormataDados.getDBDate(dr,"DT_INCL"),
                DS_INTRO = FormataDados.getDBString(dr, "DS_INTRO"),
            };

            // QTD_MSG is read only when the row's table has that column. Listings without a
            // message count still map, and the property is left null.
            if (dr.Table.Columns.Contains("QTD_MSG"))
			{
				iP.QTD_MSG = FormataDados.getDBInt64(dr,"QTD_MSG");
			}

            return iP;
        }

        /// <summary>
        /// Rows after the first are ignored. An empty table gives a new instance with every
        /// property null.
        /// </summary>
        public static tb_recording Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_recording();
        }

        /// <summary>
        /// One recording per row, in table order; zero rows give an empty list.
        /// </summary>
        public static List<tb_recording> CreateList(DataTable DT)
        {
            List<tb_recording> Lst = new List<tb_recording>();
            foreach (DataRow _dr in DT.Rows)
            {
                tb_recording _item = tb_recording.Create(_dr);
                Lst.Add(_item);
            }
            return Lst;
        }
    }
}
