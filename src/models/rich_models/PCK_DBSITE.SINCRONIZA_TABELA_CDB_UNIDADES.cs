/*
 * This model is tied by _Procedure to FENTERA's PCK_DBSITE.SINCRONIZA_TABELA_CDB_UNIDADES over
 * ModelBaseProcedure<Int32>. Here UNIDADE is a string, whereas the other CDB models carry UNIDADE
 * as Int64.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Procedure("FENTERA", "PCK_DBSITE.SINCRONIZA_TABELA_CDB_UNIDADES")]
    public class proc_dbsite_cdb_unidades : ModelBaseProcedure<Int32>
    {
        public Int64? ACTION { get; set; }
        public Int64? ID { get; set; }
        public String UNIDADE { get; set; }
        public Int64? CODIGO { get; set; }
    }
}
