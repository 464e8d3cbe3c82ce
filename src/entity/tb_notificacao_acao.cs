/*
 * Maps rows into tb_notificacao_acao objects using FormataDados readers, with ids, type and
 * position as nullable Int64 and the rest as text. Create(DataTable) returns the first row or a
 * blank object, and CreateList maps every row in order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using fentera.comum;

namespace fentera.entity
{
    [Serializable]
    public class tb_notificacao_acao
    {
        public Int64? ID_ACAO { get; set; }
        public Int64? ID_NOTIFICACAO { get; set; }
        public string CD_NIVEL { get; set; }
        public string DS_TEXTO_PT { get; set; }
        public string DS_TEXTO_EN { get; set; }
        public Int64? ID_TIPO { get; set; }
        public string DS_ICON { get; set; }
        public string CD_PRX_NIVEL { get; set; }
        public Int64? ID_POSICAO { get; set; }

        /// <summary>
        /// Reads all nine columns unconditionally, without the Columns.Contains guards that
        /// tb_notificacao uses.
        /// </summary>
        public static tb_notificacao_acao Create(DataRow dr)
        {
            return new tb_notificacao_acao()
            {
                ID_ACAO = FormataDados.getDBInt64(dr, "ID_ACAO"),
                ID_NOTIFICACAO = FormataDados.getDBInt64(dr, "ID_NOTIFICACAO"),
                CD_NIVEL = FormataDados.getDBString(dr, "CD_NIVEL"),
                DS_TEXTO_PT = FormataDados.getDBString(dr, "DS_TEXTO_PT"),
                DS_TEXTO_EN = FormataDados.getDBString(dr, "DS_TEXTO_EN"),
                ID_TIPO = FormataDados.getDBInt64(dr, "ID_TIPO"),
                DS_ICON = FormataDados.getDBString(dr, "DS_ICON"),
                CD_PRX_NIVEL = FormataDados.getDBString(dr, "CD_PRX_NIVEL"),
                ID_POSICAO = FormataDados.getDBInt64(dr, "ID_POSICAO")
            };
        }
        /// <summary>
        /// Only the first row is mapped; an empty table returns a blank object with null properties
        /// rather than null.
        /// </summary>
        public static tb_notificacao_acao Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
            {
                return tb_notificacao_acao.Create(DT.Rows[0]);
            }

            return new tb_notificacao_acao();
        }
        /// <summary>
        /// Keeps DT.Rows order, so any ordering by ID_POSICAO has to come from the query; an empty
        /// table gives an empty list.
        /// </summary>
        public static List<tb_notificacao_acao> CreateList(DataTable DT)
        {
            List<tb_notificacao_acao> lista = new List<tb_notificacao_acao>();
            foreach (DataRow dr in DT.Rows)
            {
                tb_notificacao_acao obj = tb_notificacao_acao.Create(dr);
                lista.Add(obj);
            }
            return lista;
        }
    }
}
