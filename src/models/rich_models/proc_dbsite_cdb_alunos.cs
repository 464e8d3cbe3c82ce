/*
 * Parameter holder tied by its _Procedure attribute to PCK_DBSITE.SINCRONIZA_TABELA_CDB_ALUNOS on
 * FENTERA, based on ModelBaseProcedure<int>. Every field is nullable, so any parameter can stay
 * unset.
 */
using System;
using wisecons.plataforma.comum.models;
namespace fentera.models.rich_models
{
	[wisecons.plataforma.comum.refleaction._Procedure("FENTERA", "PCK_DBSITE.SINCRONIZA_TABELA_CDB_ALUNOS")]
	public class proc_dbsite_cdb_alunos : ModelBaseProcedure<int>
	{
		public Int64? ACTION { get; set; }
		public Int64? CGM { get; set; }
		public Int64? UNIDADE { get; set; }
		public Int64? PERFIL { get; set; }
		public string NOME { get; set; }
		public string EMAIL { get; set; }
		public string SENHA_MD5 { get; set; }
		public Int64? SENHA_TEMP { get; set; }
		public string LOGIN { get; set; }
		public DateTime? DATA_CADASTRO { get; set; }
		public DateTime? DATANASCIMENTO { get; set; }
		public string TIPO { get; set; }
	}
}
