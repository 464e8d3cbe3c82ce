/*
 * Reads one meeting's details from the first row of a DataTable into a serializable object. Both
 * dates become "dd/MM/yyyy hh:mm tt" strings. The stored duration in minutes is split into hours
 * and minutes. The type column becomes a recurring flag. DBNull in DS_DESCR, WEEKLY_RECURRENCE or
 * RECURRENCE_TIPO becomes "" or 0. CreateEncontro never sets id_professor, id_turma, is_admin or
 * id_criar, so they keep their defaults.
 */
using System;
using System.Data;
using fentera.comum;

namespace fentera.entity
{
    [Serializable]
    public class EncontroDetalhe
    {
        public Int64? id_encontro { get; set; }

        public string ds_titulo { get; set; }

        public string ds_descr { get; set; }

        public Int32 id_nivel { get; set; }

        /// <summary>
        /// Filled from ID_TURMA as text; the numeric id_turma is left at 0.
        /// </summary>
        public string id_turmas { get; set; }

        public Int64 id_turma { get; set; }

        /// <summary>
        /// hh is a 12-hour clock, so AM or PM comes from tt, whose text depends on the current
        /// culture.
        /// </summary>
        public string dt_iniciar { get; set; }

        public string dt_termino { get; set; }

        /// <summary>
        /// True for any TIPO other than the scheduled value.
        /// </summary>
        public bool is_recurring { get; set; }

        public string weekly_day { get; set; }

        public int recurrence_tipo { get; set; }

        public Int64 id_usuario { get; set; }

        public Int64 id_professor { get; set; }

        public Int32 id_dominio { get; set; }

        public bool is_admin { get; set; }
        /// <summary>
        /// Split from DURACION, taken as minutes: 90 gives hours 1 and minutes 30.
        /// </summary>
        public int hours { get; set; }
        public int minutes { get; set; }
        public string timezone { get; set; }

        public string id_zoom { get; set; }

        public Int64 id_criar { get; set; }

        /// <summary>
        /// An empty table makes Rows[0] throw; rows after the first are ignored.
        /// </summary>
        public static EncontroDetalhe CreateEncontro(DataTable dt)
        {
            try
            {

                EncontroDetalhe detalhe = new EncontroDetalhe() {
                    id_encontro = Convert.ToInt64(dt.Rows[0]["ID_ENCONTRO"]),
                    ds_titulo = Convert.ToString(dt.Rows[0]["DS_TITULO"]),
                    ds_descr = dt.Rows[0]["DS_DESCR"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["DS_DESCR"]),
                    id_nivel = Convert.ToInt32(dt.Rows[0]["ID_NIVEL"]),
                    id_turmas = Convert.ToString(dt.Rows[0]["ID_TURMA"]),
                    dt_iniciar = Convert.ToDateTime(dt.Rows[0]["DT_INICIAR"]).ToString("dd/MM/yyyy hh:mm tt"),
                    dt_termino = Convert.ToDateTime(dt.Rows[0]["DT_TERMINO"]).ToString("dd/MM/yyyy hh:mm tt"),
                    is_recurring = Convert.ToInt32(dt.Rows[0]["TIPO"]) != (int)EncontroTipo.scheduled,
                    weekly_day = dt.Rows[0]["WEEKLY_RECURRENCE"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["WEEKLY_RECURRENCE"]),
                    recurrence_tipo = dt.Rows[0]["RECURRENCE_TIPO"] == DBNull.Value ? 0 : Convert.ToInt32(dt.Rows[0]["RECURRENCE_TIPO"]),
                    id_usuario = Convert.ToInt64(dt.Rows[0]["ID_USUARIO"]),
                    id_dominio = Convert.ToInt32(dt.Rows[0]["ID_DOMINIO"]),
                    timezone = Convert.ToString(dt.Rows[0]["TIMEZONE"]),
                    hours = Convert.ToInt32(dt.Rows[0]["DURACION"]) / 60,
                    minutes = Convert.ToInt32(dt.Rows[0]["DURACION"]) % 60,
                    id_zoom = Convert.ToString(dt.Rows[0]["ID_ZOOM_ENCONTRO"])
                };

                return detalhe;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
