/*
 * This model is tied by _Procedure to FENTERA's PCK_POR_MOBILE.MEMOCLASS_TEXT_NOVAMSG_ALUNO. It
 * follows the RECORD_NOVAMSG model's shape but uses ID_MEMO_TEXTO, and it adds TP_ANEXO and
 * DS_ANEXO, named like tb_memo_messenger's TB_MEMO_MESSENGER_ANEXO fields.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Procedure("FENTERA", "PCK_POR_MOBILE.MEMOCLASS_TEXT_NOVAMSG_ALUNO")]
    public class proc_memoclass_text_novamsg_aluno : ModelBaseProcedure<Int32>
    {
        public string ID_PASSAPORTE { get; set; }
        public Int64? ID_ALUNO { get; set; }
        public Int64? ID_MEMO_TEXTO { get; set; }
        public string DS_MSG { get; set; }
        public Int64? TP_ANEXO { get; set; }
        public string DS_ANEXO { get; set; }
    }

}
