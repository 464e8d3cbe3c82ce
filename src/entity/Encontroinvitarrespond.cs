/*
 * Holds one response to an invitation, one per DataTable row. DH_ATU fills dh_data and must not be
 * DBNull, or Convert throws. SITUACAO is kept as text, so DBNull there or in DS_NOME becomes an
 * empty string.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;

namespace fentera.entity
{
    public class EncontroInvitarRespond
    {
        public string ds_nome { get; set; }

        public DateTime dh_data { get; set; }

        public string ds_situacao { get; set; }

        public static List<EncontroInvitarRespond> Create(DataTable dt)
        {
            try
            {
                var lstRespostas = from DataRow dr in dt.Rows
                                   select new EncontroInvitarRespond()
                                   {
                                       ds_nome = Convert.ToString(dr["DS_NOME"]),
                                       dh_data = Convert.ToDateTime(dr["DH_ATU"]),
                                       ds_situacao = Convert.ToString(dr["SITUACAO"]),
                                   };

                return lstRespostas.ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }    
}
