/*
 * This model is tied by _Procedure to FENTERA's PCK_DBSITE.SINCRONIZA_TABELA_CDB_DIARIO and built
 * on ModelBaseProcedure closed over Int32. It has no logic, and every property stays null until
 * set.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Procedure("FENTERA", "PCK_DBSITE.SINCRONIZA_TABELA_CDB_DIARIO")]
    public class proc_dbsite_cdb_diario : ModelBaseProcedure<Int32>
    {
        public Int64? ACTION { get; set; }
        public Int64? CGM { get; set; }
        public DateTime? DATA { get; set; }
        public String SITUACAO { get; set; }
        public DateTime? DATAATUALIZACAO { get; set; }
        public String DESCRICAO { get; set; }
    }
}
