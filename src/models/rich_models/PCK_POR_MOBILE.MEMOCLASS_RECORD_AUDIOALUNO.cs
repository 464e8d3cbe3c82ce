/*
 * This model is tied by _Procedure to FENTERA's PCK_POR_MOBILE.MEMOCLASS_RECORD_AUDIOALUNO over
 * ModelBaseProcedure<Int32>. ID_ALUNO and ID_MEMO_RECORDING match two of the key names of
 * tb_memo_recording_aluno.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Procedure("FENTERA", "PCK_POR_MOBILE.MEMOCLASS_RECORD_AUDIOALUNO")]
    public class proc_memoclass_record_audioaluno : ModelBaseProcedure<Int32>
    {
        public string ID_PASSAPORTE { get; set; }
        public Int64? ID_ALUNO { get; set; }
        public Int64? ID_MEMO_RECORDING { get; set; }
        public string DS_ARQUIVO { get; set; }
    }

}
