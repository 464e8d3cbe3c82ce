/*
 * Turns DataTable rows into option lists. SelectValue holds one value/text pair with two flags,
 * and CreateList fills a WISESelect from two named columns.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace fentera.entity
{
    [Serializable]
	public class SelectValue
	{
        public String value { get; set; }


        public String text { get; set; }

        public bool disabled { get; set; }
        public bool selected { get; set; }

        /// <summary>
        /// Reads column _idx1 as value and _idx2 as text for each row, keeping row order; disabled
        /// and selected stay false. Rows whose text is blank, whitespace or DBNull (which prints as
        /// empty) are skipped, so a row with text "  " adds no option.
        /// </summary>
        public static WISESelect CreateList(System.Data.DataTable DT, string _idx1, string _idx2)
        {
            WISESelect lista = new WISESelect();

            foreach (DataRow dto in DT.Rows)
            {
                if (!String.IsNullOrWhiteSpace(dto[_idx2].ToString()))
                {
                    SelectValue entity = new SelectValue();
                    entity.value = Convert.ToString(dto[_idx1]);
                    entity.text = Convert.ToString(dto[_idx2]);
                    lista.Add(entity);
                }

            }

            return lista;
        }
    }

    [Serializable]
    public class WISESelect : List<SelectValue>
    {
        public WISESelect() { }
        /// <summary>
        /// Lets a fixed list of options be built inline.
        /// </summary>
        public WISESelect(params SelectValue[] v) : base(v) { }
    }
}
