/*
 * This file pairs the model for FENTERA's PCK_POR_ALUNO.MOBILE_RECUPERA_TEXTO with the type it is
 * closed over. proc_por_aluno_recupera_texto closes ModelBaseProcedure over
 * ret_proc_por_aluno_recupera_texto instead of Int32, and that class marks each of its four
 * properties with [_Field].
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    public class ret_proc_por_aluno_recupera_texto
    {
        [_Field]
        public Int64? ID_TEXTO_ALUNO { get; set; }
        [_Field]
        public Int64? ID_ALUNO { get; set; }
        [_Field]
        public String DS_ANEXO { get; set; }
        [_Field]
        public DateTime? DH_INCL { get; set; }
    }

    [_Procedure("FENTERA", "PCK_POR_ALUNO.MOBILE_RECUPERA_TEXTO")]
    public class proc_por_aluno_recupera_texto : ModelBaseProcedure<ret_proc_por_aluno_recupera_texto>
    {
        public string ID_PASSAPORTE { get; set; }
        public Int64? ID_ALUNO { get; set; }
        public Int64? ID_MEMO_TEXTO { get; set; }
    }

}
