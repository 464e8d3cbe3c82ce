/*
 * Carries one meeting and its Zoom link data: ids, texts, start and optional end, start and join
 * URLs, type, status, recurrence and duration. It also holds two DataTables, ut_encontro and
 * ut_turma, so several rows can travel with one object.
 */
using System;
using System.Data;

namespace fentera.entity
{
    public class ZoomEncontro
    {
        public Int64? id_encontro { get; set; }

        public string ds_titulo { get; set; }

        public string ds_descr { get; set; }

        public Int64 id_nivel { get; set; }

        public string id_zoom_encontro { get; set; }

        public DateTime dt_iniciar { get; set; }

        public DateTime? dt_termino { get; set; }

        public string iniciar_url { get; set; }

        public string juntar_url { get; set; }

        public Int32 tipo { get; set; }

        public Int32 situacao { get; set; }

        public Int32? recurrence_tipo { get; set; }

        public Int64 id_usuario { get; set; }

        public Int64 id_professor { get; set; }

        public Int64 id_criar { get; set; }
        public Int32 id_dominio { get; set; }

        public DataTable ut_encontro { get; set; }

        public DataTable ut_turma { get; set; }

        public Int32 duracao { get; set; }

        public string weekly_recurrence { get; set; }

        public string timezone { get; set; }
    }
}
