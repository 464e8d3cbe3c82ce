/*
 * Maps a data row into a tb_seg_sessao_aluno object with four Int64 values and one text value.
 * Unlike the other entity types here, it offers only the single-row and first-row factories and
 * has no list builder.
 */
using System;
using fentera.comum;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class tb_seg_sessao_aluno
    {
        public Int64? ID_ALUNO { get; set; }
        public Int64? TP_ORIGEM { get; set; }
        public Int64? ID_ORIGEM { get; set; }
        public string DS_TEXTO { get; set; }
        public Int64? ID_SITUACAO { get; set; }

        /// <summary>
        /// All five properties come from same-named columns: DS_TEXTO through getDBString, the
        /// others through getDBInt64.
        /// </summary>
        public static tb_seg_sessao_aluno Create(DataRow dr)
        {
            tb_seg_sessao_aluno iP = new tb_seg_sessao_aluno
            {
                ID_ALUNO = FormataDados.getDBInt64(dr, "ID_ALUNO"),                
                TP_ORIGEM = FormataDados.getDBInt64(dr, "TP_ORIGEM"),
                ID_ORIGEM = FormataDados.getDBInt64(dr, "ID_ORIGEM"),
                ID_SITUACAO = FormataDados.getDBInt64(dr, "ID_SITUACAO"),
                DS_TEXTO = FormataDados.getDBString(dr, "DS_TEXTO"),
            };

            return iP;
        }

        /// <summary>
        /// Extra rows are ignored. An empty table gives a new object with all five properties null.
        /// </summary>
        public static tb_seg_sessao_aluno Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_seg_sessao_aluno();
        }

    }

}
