/*
 * Maps data rows into tb_recording_turma objects. Create(DataRow) does the column reads,
 * Create(DataTable) uses only the first row, and CreateList maps every row in order through the
 * same method.
 */
using System;
using System.Collections.Generic;
using fentera.comum;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class tb_recording_turma
    {

        public Int64? ID_MEMO_RECORDING { get; set; }
        public Int64? FL_ATIVO { get; set; }
        public DateTime? DT_INCL { get; set; }
        public string DS_TITULO { get; set; }
        public Int64? FL_LIBERADO { get; set; }

        /// <summary>
        /// Only ID_MEMO_RECORDING, DS_TITULO and FL_LIBERADO are read, each from its same-named
        /// column. FL_ATIVO and DT_INCL stay null.
        /// </summary>
        public static tb_recording_turma Create(DataRow dr)
        {
            tb_recording_turma iP = new tb_recording_turma
            {
                ID_MEMO_RECORDING = FormataDados.getDBInt64(dr,"ID_MEMO_RECORDING"),
                DS_TITULO = FormataDados.getDBString(dr, "DS_TITULO"),
                FL_LIBERADO = FormataDados.getDBInt64(dr, "FL_LIBERADO"),
            };

            return iP;
        }

        /// <summary>
        /// An empty table returns a new instance with all properties null.
        /// </summary>
        public static tb_recording_turma Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_recording_turma();
        }

        /// <summary>
        /// Keeps row order; zero rows give an empty list.
        /// </summary>
        public static List<tb_recording_turma> CreateList(DataTable DT)
        {
            List<tb_recording_turma> Lst = new List<tb_recording_turma>();
            foreach (DataRow _dr in DT.Rows)
            {
                tb_recording_turma _item = tb_recording_turma.Create(_dr);
                Lst.Add(_item);
            }
            return Lst;
        }
    }
}
