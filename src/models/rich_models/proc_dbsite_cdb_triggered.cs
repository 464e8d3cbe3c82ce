using System;
using ralvelin.plataforma.comum.models;
using ralvelin.plataforma.comum.models.servicos;
using ralvelin.plataforma.comum.paramWC;
namespace fentera.models.rich_models
{
	/// <summary>
	/// Parameters for the procedure that updates cdb_triggered; ID is passed by name.
	/// </summary>
	[ralvelin.plataforma.comum.refleaction._Procedure("FENTERA", "PCK_DBSITE.ATUALIZA_CDB_TRIGGERED")]
	public class proc_dbsite_cdb_triggered : ModelBaseProcedure<int>
	{
		public Int64 ID {get; set;}
	}
}
