/*
 * Procedure parameter holder with a single ID which, being non-nullable, is 0 when unset.
 */
using System;
using wisecons.plataforma.comum.models;
namespace fentera.models.rich_models
{
	[wisecons.plataforma.comum.refleaction._Procedure("FENTERA", "PCK_DBSITE.ATUALIZA_CDB_TRIGGERED")]
	public class proc_dbsite_cdb_triggered : ModelBaseProcedure<int>
	{
		public Int64 ID {get; set;}
	}
}
