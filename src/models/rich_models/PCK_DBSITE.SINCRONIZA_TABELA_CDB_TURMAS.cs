/*
 * This model is tied by _Procedure to FENTERA's PCK_DBSITE.SINCRONIZA_TABELA_CDB_TURMAS over
 * ModelBaseProcedure<Int32>. It holds nullable Int64 values, two nullable dates and five strings,
 * all null until set.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Procedure("FENTERA", "PCK_DBSITE.SINCRONIZA_TABELA_CDB_TURMAS")]
    public class proc_dbsite_cdb_turmas : ModelBaseProcedure<Int32>
    {
        public Int64? ACTION { get; set; }
        public Int64? ID { get; set; }
        public string DESCRICAO { get; set; }
        public Int64? NIVEL { get; set; }
        /// <summary>
        /// DATA_CRIACAO and DATA_TERMINO are independent nullable dates, and nothing in this class
        /// requires one to come before the other.
        /// </summary>
        public DateTime? DATA_CRIACAO { get; set; }
        public DateTime? DATA_TERMINO { get; set; }
        public Int64? UNIDADE { get; set; }
        public Int64? CODIGO { get; set; }
        public string STATUS { get; set; }
        public string LOGIN_TURMAS { get; set; }
        public string PEC { get; set; }
        public string LOGIN_CURSO { get; set; }
    }
}
