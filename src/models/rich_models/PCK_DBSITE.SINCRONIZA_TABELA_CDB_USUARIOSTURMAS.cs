/*
 * This model is tied by _Procedure to FENTERA's PCK_DBSITE.SINCRONIZA_TABELA_CDB_USUARIOSTURMAS
 * over ModelBaseProcedure<Int32>. It holds six nullable Int64 values and five strings, all null
 * until set.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Procedure("FENTERA", "PCK_DBSITE.SINCRONIZA_TABELA_CDB_USUARIOSTURMAS")]
    public class proc_dbsite_cdb_usuariosturmas : ModelBaseProcedure<Int32>
    {
        public Int64? ACTION { get; set; }
        public Int64? ID { get; set; }
        public Int64? CGM { get; set; }
        public Int64? UNIDADE { get; set; }
        public Int64? PERFIL { get; set; }
        public Int64? TURMA { get; set; }
        public string TIPO { get; set; }
        public string LOGIN { get; set; }
        /// <summary>
        /// LOGIN_TURMAS and LOGIN_CURSO share their names and string type with the TURMAS model.
        /// </summary>
        public string LOGIN_TURMAS { get; set; }
        public string LOGIN_CURSO { get; set; }
        public string TIPOMATRICULA { get; set; }
    }
}
