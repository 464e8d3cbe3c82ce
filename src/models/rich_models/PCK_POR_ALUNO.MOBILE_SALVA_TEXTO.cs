/*
 * This model is tied by _Procedure to FENTERA's PCK_POR_ALUNO.MOBILE_SALVA_TEXTO over
 * ModelBaseProcedure<Int32>. It has the same three identifiers as the RECUPERA_TEXTO model, plus
 * the string DS_TEXTO.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Procedure("FENTERA", "PCK_POR_ALUNO.MOBILE_SALVA_TEXTO")]
    public class proc_por_aluno_salva_texto : ModelBaseProcedure<Int32>
    {
        public string ID_PASSAPORTE { get; set; }
        public Int64? ID_ALUNO { get; set; }
        public Int64? ID_MEMO_TEXTO { get; set; }
        public string DS_TEXTO { get; set; }
    }

}
