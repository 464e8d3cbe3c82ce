/*
 * This model is tied by _Procedure to FENTERA's PCK_POR_MOBILE.MEMOCLASS_EXERCICIO_RESPOSTAALUNO
 * over ModelBaseProcedure<Int32>. NR_GOALS_OK and NR_GOALS_TOT are separate nullable values, and
 * no rule here ties one to the other.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Procedure("FENTERA", "PCK_POR_MOBILE.MEMOCLASS_EXERCICIO_RESPOSTAALUNO")]
    public class proc_memoclass_exercicio_respostaaluno : ModelBaseProcedure<Int32>
    {
        public string ID_PASSAPORTE { get; set; }
        public Int64? ID_ALUNO { get; set; }
        public Int64? ID_EXERCICIO { get; set; }
        public Int64? NR_GOALS_OK { get; set; }
        public Int64? NR_GOALS_TOT { get; set; }
    }

}
