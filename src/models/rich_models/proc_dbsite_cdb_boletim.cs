/*
 * Parameter holder tied by its _Procedure attribute to PCK_DBSITE.SINCRONIZA_TABELA_CDB_BOLETIM on
 * FENTERA, based on ModelBaseProcedure<int>. Every numeric and date field is nullable, so unset
 * values stay null.
 */
using System;
using wisecons.plataforma.comum.models;
namespace fentera.models.rich_models
{
	[wisecons.plataforma.comum.refleaction._Procedure("FENTERA", "PCK_DBSITE.SINCRONIZA_TABELA_CDB_BOLETIM")]
	public class proc_dbsite_cdb_boletim : ModelBaseProcedure<int>
	{
		/// <summary>
		/// ACTION through PERFIL repeat the leading parameters of proc_dbsite_cdb_alunos, with the
		/// same nullable Int64 types.
		/// </summary>
		public Int64? ACTION { get; set; }
		public Int64? CGM { get; set; }
		public Int64? UNIDADE { get; set; }
		public Int64? PERFIL { get; set; }
		public Int64? BIMESTRE { get; set; }
		public Int64? NIVEL { get; set; }
		public Int64? TURMA { get; set; }
		public Int64? FLAG2 { get; set; }
		public string OBSERVACAO { get; set; }
		/// <summary>
		/// The numeric scores and FALTAS come in groups of three, with suffixes 1, 2 and F, all
		/// nullable doubles.
		/// </summary>
		public double? MEDIAESCRITA1 { get; set; }
		public double? MEDIAESCRITA2 { get; set; }
		public double? MEDIAESCRITAF { get; set; }
		public double? TESTEORAL1 { get; set; }
		public double? TESTEORAL2 { get; set; }
		public double? TESTEORALF { get; set; }
		public double? TESTEESCRITO1 { get; set; }
		public double? TESTEESCRITO2 { get; set; }
		public double? TESTEESCRITOF { get; set; }
		public double? MEDIAFINAL1 { get; set; }
		public double? MEDIAFINAL2 { get; set; }
		public double? MEDIAFINALF { get; set; }
		public double? FALTAS1 { get; set; }
		public double? FALTAS2 { get; set; }
		public double? FALTASF { get; set; }
		public string PROFESSOR { get; set; }
		public string TITULO { get; set; }
		public string DESCRICAO { get; set; }
		public string OBJETIVO { get; set; }
		public string DESCPROJETO { get; set; }
		/// <summary>
		/// The oral criteria are text pairs with suffixes 1 and 2 only; none has an F member,
		/// unlike the numeric groups.
		/// </summary>
		public string ORALVOCABULARY1 { get; set; }
		public string ORALVOCABULARY2 { get; set; }
		public string ORALGRAMMAR1 { get; set; }
		public string ORALGRAMMAR2 { get; set; }
		public string ORALPRON1 { get; set; }
		public string ORALPRON2 { get; set; }
		public string ORALFLUENCY1 { get; set; }
		public string ORALFLUENCY2 { get; set; }
		public string ORALPART1 { get; set; }
		public string ORALPART2 { get; set; }
		/// <summary>
		/// NOTASPEAK, NOTASPEECH, FREQONLINE and RESULTPAPER are single nullable doubles outside
		/// the 1/2/F groups.
		/// </summary>
		public double? NOTASPEAK { get; set; }
		public string ORALOBS1 { get; set; }
		public string ORALOBS2 { get; set; }
		public string FLAGORAL1 { get; set; }
		public string FLAGORAL2 { get; set; }
		public string DESCRICAOSPEECH { get; set; }
		public double? NOTASPEECH { get; set; }
		public double? FREQONLINE { get; set; }
		public DateTime? DATA { get; set; }
		public string PAPER { get; set; }
		public double? RESULTPAPER { get; set; }
		public string YLE { get; set; }
	}
}
