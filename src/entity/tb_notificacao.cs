/*
 * Maps notification rows into tb_notificacao objects. The FL_BOASVINDAS column is turned into a
 * Boolean, and CD_NIVEL and FL_LIDO are read only from tables that carry a CD_NIVEL column.
 * Create(DataTable) returns the first row or a blank object, and CreateList maps all rows in
 * order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using fentera.comum;

namespace fentera.entity
{
    [Serializable]
    public class tb_notificacao
    {
        public Int64? ID_NOTIFICACAO { get; set; }
        public Int64? ID_SITUACAO { get; set; }
        public string DS_TITULO_PT { get; set; }
        public string DS_TEXTO_PT { get; set; }
        public string DS_TITULO_EN { get; set; }
        public string DS_TEXTO_EN { get; set; }
        public string CD_NIVEL { get; set; }
        public string FL_LIDO { get; set; }
        /// <summary>
        /// Non-nullable, so a blank object from Create(DataTable) reports false, the same as a row
        /// whose flag is not "S".
        /// </summary>
        public Boolean FL_BOASVINDAS { get; set; }
        public DateTime? DH_ALT { get; set; }
        public string DH_ALT_TEXT { get; set; }
        public Int64? ID_USU_ALT { get; set; }
        public string DS_SITUACAO { get; set; }
        public Int64? ID_ALUNO { get; set; }


        /// <summary>
        /// Maps the unconditional columns first, then CD_NIVEL and FL_LIDO only when the source
        /// table has a CD_NIVEL column.
        /// </summary>
        public static tb_notificacao Create(DataRow dr)
        {
            // FL_BOASVINDAS is true only for the exact string "S". Any other value, such as "s",
            // "N" or null, gives false, because string == compares ordinally and is
            // case-sensitive.
            tb_notificacao result = new tb_notificacao()
            {
                ID_NOTIFICACAO = FormataDados.getDBInt64(dr, "ID_NOTIFICACAO"),
                ID_SITUACAO = FormataDados.getDBInt64(dr, "ID_SITUACAO"),
                DS_TITULO_PT = FormataDados.getDBString(dr, "DS_TITULO_PT"),
                DS_TEXTO_PT = FormataDados.getDBString(dr, "DS_TEXTO_PT"),
                DS_TITULO_EN = FormataDados.getDBString(dr, "DS_TITULO_EN"),
                DS_TEXTO_EN = FormataDados.getDBString(dr, "DS_TEXTO_EN"),
                FL_BOASVINDAS = FormataDados.getDBString(dr, "FL_BOASVINDAS") == "S",
                DH_ALT = FormataDados.getDBDate(dr, "DH_ALT"),
                DH_ALT_TEXT = FormataDados.getDBDateString(dr, "DH_ALT"),
                ID_USU_ALT = FormataDados.getDBInt64(dr, "ID_USU_ALT"),
                DS_SITUACAO = FormataDados.getDBString(dr, "DS_SITUACAO"),
            };

            // FL_LIDO depends on the CD_NIVEL check. A query that has FL_LIDO but no CD_NIVEL
            // leaves both properties null.
            if (dr.Table.Columns.Contains("CD_NIVEL"))
            {
                result.CD_NIVEL = FormataDados.getDBString(dr, "CD_NIVEL");
                result.FL_LIDO = FormataDados.getDBString(dr, "FL_LIDO");
            }

            return result;
        }
        /// <summary>
        /// Maps the first row only; an empty table yields a blank object whose FL_BOASVINDAS is
        /// false and whose other properties are null.
        /// </summary>
        public static tb_notificacao Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
            {
                return tb_notificacao.Create(DT.Rows[0]);
            }

            return new tb_notificacao();
        }
        /// <summary>
        /// Creates one object per row in DT.Rows order; an empty table gives an empty list.
        /// </summary>
        public static List<tb_notificacao> CreateList(DataTable DT)
        {
            List<tb_notificacao> lista = new List<tb_notificacao>();
            foreach (DataRow dr in DT.Rows)
            {
                tb_notificacao obj = tb_notificacao.Create(dr);
                lista.Add(obj);
            }
            return lista;
        }
    }
}
