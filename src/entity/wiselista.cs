/*
 * Generic page of results: the items, their WISEPaginacao counters and the sort options offered.
 */
using System;
using System.Collections.Generic;

namespace fentera.entity
{
    [Serializable]
    public class WISELista<T>
    {
        public WISEPaginacao paginacao;
        public WISESelect listOrdenacao { get; set; }

        public List<T> list { get; set; }
    }
}
