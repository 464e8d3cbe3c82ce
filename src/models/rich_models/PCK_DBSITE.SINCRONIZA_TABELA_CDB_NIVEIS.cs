/*
 * This model is tied by _Procedure to FENTERA's PCK_DBSITE.SINCRONIZA_TABELA_CDB_NIVEIS over
 * ModelBaseProcedure<Int32>. It repeats the IDIOMAS model's ACTION, ID, CODIGO and UNIDADE and
 * adds NIVEL.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Procedure("FENTERA", "PCK_DBSITE.SINCRONIZA_TABELA_CDB_NIVEIS")]
    public class proc_dbsite_cdb_niveis : ModelBaseProcedure<Int32>
    {
        public Int64? ACTION { get; set; }
        public Int64? ID { get; set; }
        public string NIVEL { get; set; }
        public Int64? IDIOMA { get; set; }
        public Int64? CODIGO { get; set; }
        public Int64? UNIDADE { get; set; }
    }
}
