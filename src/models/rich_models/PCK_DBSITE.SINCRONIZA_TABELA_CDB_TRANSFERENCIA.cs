/*
 * This model is tied by _Procedure to FENTERA's PCK_DBSITE.SINCRONIZA_TABELA_CDB_TRANSFERENCIA
 * over ModelBaseProcedure<Int32>. It holds four nullable Int64 values and no logic.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Procedure("FENTERA", "PCK_DBSITE.SINCRONIZA_TABELA_CDB_TRANSFERENCIA")]
    public class proc_cdb_transferencias : ModelBaseProcedure<Int32>
    {
        public Int64? ACTION { get; set; }
        public Int64? CGM { get; set; }
        public Int64? TURMA_ANTERIOR { get; set; }
        public Int64? TURMA_ATUAL { get; set; }
    }
}
