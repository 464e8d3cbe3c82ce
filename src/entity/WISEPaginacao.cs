/*
 * Serializable holder of five integer paging counters; nothing here computes or checks them, so
 * callers must keep them consistent.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class WISEPaginacao
    {
        public int primeiro { get; set; }
        public int ultimo { get; set; }
        public int total { get; set; }
        public int quantidade { get; set; }
        public int termino { get; set; }

    }
}
