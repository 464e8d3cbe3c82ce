/*
 * Serializable filter holder: two date ranges kept as raw strings, two generic flags, a sort key
 * and the sort options offered as a WISESelect.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class WISEFiltro
    {
        public String dt_ini { get; set; }
        public String dt_fim { get; set; }

        public String dt_ini2 { get; set; }
        public String dt_fim2 { get; set; }

        public bool FL_AUX1 { get; set; }
        public bool FL_AUX2 { get; set; }

        public string ordenacao { get; set; }

        public WISESelect listOrdenacao { get; set; }
    }
}
