/*
 * Converts rows carrying ID_PACOTE and ID_EXERCICIO columns into tb_homework_pacote_exercicio
 * objects, each ID read from its same-named column. Create(DataTable) maps the first row or
 * returns an empty object, and CreateList maps each row; both go through Create(DataRow).
 */
using System;
using System.Collections.Generic;
using fentera.comum;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class tb_homework_pacote_exercicio
    {
        public Int64? ID_PACOTE { get; set; }
        public Int64? ID_EXERCICIO { get; set; }

        public static tb_homework_pacote_exercicio Create(DataRow dr)
        {
            tb_homework_pacote_exercicio iP = new tb_homework_pacote_exercicio
            {
                ID_PACOTE = FormataDados.getDBInt64(dr, "ID_PACOTE"),                
                ID_EXERCICIO = FormataDados.getDBInt64(dr, "ID_EXERCICIO"),
            };

            return iP;
        }

        /// <summary>
        /// With no rows, both IDs of the returned object are null.
        /// </summary>
        public static tb_homework_pacote_exercicio Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_homework_pacote_exercicio();
        }

        /// <summary>
        /// One object per row, in table order; an empty table gives an empty list.
        /// </summary>
        public static List<tb_homework_pacote_exercicio> CreateList(DataTable DT)
        {
            List<tb_homework_pacote_exercicio> Lst = new List<tb_homework_pacote_exercicio>();
            foreach (DataRow _dr in DT.Rows)
            {
                tb_homework_pacote_exercicio _item = tb_homework_pacote_exercicio.Create(_dr);
                Lst.Add(_item);
            }
            return Lst;
        }
    }
}
