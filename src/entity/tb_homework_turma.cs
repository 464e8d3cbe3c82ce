/*
 * Maps data rows into tb_homework_turma objects. Create(DataRow) does the column reads,
 * Create(DataTable) applies it to the first row only, and CreateList applies it to every row in
 * order.
 */
using System;
using System.Collections.Generic;
using fentera.comum;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class tb_homework_turma
    {
        public Int64? ID_MEMO_HOMEWORK { get; set; }
        public Int64? FL_ATIVO { get; set; }
        public DateTime? DT_INCL { get; set; }
        public string DS_TITULO { get; set; }
        public Int64? FL_LIBERADO { get; set; }

        /// <summary>
        /// Only ID_MEMO_HOMEWORK, DS_TITULO and FL_LIBERADO are read, each from its same-named
        /// column. FL_ATIVO and DT_INCL stay null.
        /// </summary>
        public static tb_homework_turma Create(DataRow dr)
        {
            tb_homework_turma iP = new tb_homework_turma
            {
                ID_MEMO_HOMEWORK = FormataDados.getDBInt64(dr, "ID_MEMO_HOMEWORK"),
                DS_TITULO = FormataDados.getDBString(dr, "DS_TITULO"),
                FL_LIBERADO = FormataDados.getDBInt64(dr, "FL_LIBERADO"),
            };

            return iP;
        }

        /// <summary>
        /// An empty table yields a new instance with all properties null.
        /// </summary>
        public static tb_homework_turma Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_homework_turma();
        }

        /// <summary>
        /// Keeps row order; no rows gives an empty list.
        /// </summary>
        public static List<tb_homework_turma> CreateList(DataTable DT)
        {
            List<tb_homework_turma> Lst = new List<tb_homework_turma>();
            foreach (DataRow _dr in DT.Rows)
            {
                tb_homework_turma _item = tb_homework_turma.Create(_dr);
                Lst.Add(_item);
            }
            return Lst;
        }
    }
}
