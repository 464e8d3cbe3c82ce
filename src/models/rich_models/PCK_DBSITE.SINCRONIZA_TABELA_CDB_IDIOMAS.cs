/*
 * This model is tied by _Procedure to FENTERA's PCK_DBSITE.SINCRONIZA_TABELA_CDB_IDIOMAS over
 * ModelBaseProcedure<Int32>. IDIOMA is a string here, while the NIVEIS model carries IDIOMA as
 * Int64.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Procedure("FENTERA", "PCK_DBSITE.SINCRONIZA_TABELA_CDB_IDIOMAS")]
    public class proc_dbsite_cdb_idiomas : ModelBaseProcedure<Int32>
    {
        public Int64? ACTION { get; set; }
        public Int64? ID { get; set; }
        public string IDIOMA { get; set; }
        public Int64? CODIGO { get; set; }
        public Int64? UNIDADE { get; set; }
    }
}
