/*
 * Maps device rows into tb_dispositivo objects. Only ID_DISPOSITIVO and ID_SITUACAO are numeric;
 * every other column, including DT_ULT_LOGIN, is read as a string through getDBString. The
 * factories follow the same pattern as the other entities: from a table, either the first row or a
 * blank object, or else one object per row in order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using fentera.comum;

namespace fentera.entity
{
    [Serializable]
    public class tb_dispositivo
    {
        public Int64? ID_DISPOSITIVO { get; set; }
        public string DEV_UUID { get; set; }
        public string DEV_SERIAL { get; set; }
        public string DEV_MANUFACTURER { get; set; }
        public string DEV_MODEL { get; set; }
        public string DEV_VERSION { get; set; }
        public string DEV_PLATFORM { get; set; }
        public string DS_ULT_LOGIN { get; set; }
        /// <summary>
        /// Held as text, not DateTime, so any parsing or date comparison is left to the caller.
        /// </summary>
        public string DT_ULT_LOGIN { get; set; }
        public string CD_ULT_PASSPORT { get; set; }
        public string DS_FCM_TOKEN { get; set; }
        public Int64? ID_SITUACAO { get; set; }
        public string DS_SITUACAO { get; set; }

        /// <summary>
        /// Reads every column unconditionally by its literal name, with no schema checks, into a
        /// new object.
        /// </summary>
        public static tb_dispositivo Create(DataRow dr)
        {
            return new tb_dispositivo()
            {
                ID_DISPOSITIVO = FormataDados.getDBInt64(dr, "ID_DISPOSITIVO"),
                DEV_UUID = FormataDados.getDBString(dr, "DEV_UUID"),
                DEV_SERIAL = FormataDados.getDBString(dr, "DEV_SERIAL"),
                DEV_MANUFACTURER = FormataDados.getDBString(dr, "DEV_MANUFACTURER"),
                DEV_MODEL = FormataDados.getDBString(dr, "DEV_MODEL"),
                DEV_VERSION = FormataDados.getDBString(dr, "DEV_VERSION"),
                DEV_PLATFORM = FormataDados.getDBString(dr, "DEV_PLATFORM"),
                DS_ULT_LOGIN = FormataDados.getDBString(dr, "DS_ULT_LOGIN"),
                DT_ULT_LOGIN = FormataDados.getDBString(dr, "DT_ULT_LOGIN"),
                CD_ULT_PASSPORT = FormataDados.getDBString(dr, "CD_ULT_PASSPORT"),
                DS_FCM_TOKEN = FormataDados.getDBString(dr, "DS_FCM_TOKEN"),
                ID_SITUACAO = FormataDados.getDBInt64(dr, "ID_SITUACAO"),
                DS_SITUACAO = FormataDados.getDBString(dr, "DS_SITUACAO"),
            };
        }
        /// <summary>
        /// Returns the first row's device, or a blank object when the table is empty; extra rows
        /// are ignored.
        /// </summary>
        public static tb_dispositivo Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
            {
                return tb_dispositivo.Create(DT.Rows[0]);
            }

            return new tb_dispositivo();
        }
        /// <summary>
        /// Creates one object per row, in table order; an empty table gives an empty list.
        /// </summary>
        public static List<tb_dispositivo> CreateList(DataTable DT)
        {
            List<tb_dispositivo> lista = new List<tb_dispositivo>();
            foreach (DataRow dr in DT.Rows)
            {
                tb_dispositivo obj = tb_dispositivo.Create(dr);
                lista.Add(obj);
            }
            return lista;
        }
    }
}
