/*
 * Holds a device id, a numeric situacao and an aluno id, with no logic.
 */
using System;

namespace fentera.entity
{
    public class RespondInvitar
    {
        public string id_device { get; set; }
        public int situacao { get; set; }
        public Int64 id_aluno { get; set; }
    }
}
