/*
 * This model is tied by _Procedure to FENTERA's PCK_POR_MOBILE.MEMOCLASS_RECORD_NOVAMSG_ALUNO over
 * ModelBaseProcedure<Int32>. It holds the string ID_PASSAPORTE, two nullable Int64 identifiers and
 * the string DS_MSG.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Procedure("FENTERA", "PCK_POR_MOBILE.MEMOCLASS_RECORD_NOVAMSG_ALUNO")]
    public class proc_memoclass_record_novamsg_aluno : ModelBaseProcedure<Int32>
    {
        public string ID_PASSAPORTE { get; set; }
        public Int64? ID_ALUNO { get; set; }
        public Int64? ID_MEMO_RECORD { get; set; }
        public string DS_MSG { get; set; }
    }

}
