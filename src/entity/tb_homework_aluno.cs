/*
 * Turns data rows into tb_homework_aluno objects through the same three entry points: a single
 * row, the first row of a table, or every row of a table. The last two delegate to
 * Create(DataRow), so its column list decides what all callers receive.
 */
using System;
using System.Collections.Generic;
using fentera.comum;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class tb_homework_aluno
    {

        public Int64? ID_MEMO_HOMEWORK { get; set; }
        public Int64? ID_ALUNO { get; set; }
        public Int64? FL_ATIVO { get; set; }
        public DateTime? DT_INCL { get; set; }
        public string DS_TITULO { get; set; }
        public Int64? FL_LIBERADO { get; set; }

        /// <summary>
        /// Only ID_MEMO_HOMEWORK (from column ID_PACOTE), ID_ALUNO and DS_TITULO (from DS_PACOTE)
        /// are filled. FL_ATIVO, DT_INCL and FL_LIBERADO stay null.
        /// </summary>
        public static tb_homework_aluno Create(DataRow dr)
        {
            tb_homework_aluno iP = new tb_homework_aluno
            {
                ID_MEMO_HOMEWORK = FormataDados.getDBInt64(dr, "ID_PACOTE"),
                ID_ALUNO = FormataDados.getDBInt64(dr, "ID_ALUNO"),
                DS_TITULO = FormataDados.getDBString(dr, "DS_PACOTE"),
            };

            return iP;
        }

        /// <summary>
        /// With no rows, the result is a new object whose properties are all null.
        /// </summary>
        public static tb_homework_aluno Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_homework_aluno();
        }

        /// <summary>
        /// Keeps table row order; an empty table gives an empty list.
        /// </summary>
        public static List<tb_homework_aluno> CreateList(DataTable DT)
        {
            List<tb_homework_aluno> Lst = new List<tb_homework_aluno>();
            foreach (DataRow _dr in DT.Rows)
            {
                tb_homework_aluno _item = tb_homework_aluno.Create(_dr);
                Lst.Add(_item);
            }
            return Lst;
        }
    }
}
