/*
 * Turns data rows from student queries into tb_aluno objects through FormataDados readers.
 * Create(DataRow) first maps a fixed set of columns. It then maps the optional DS_LINGUA column
 * and the EX_TOTAL/EX_FEITO pair, but only when the row's table has them, so queries with
 * different column sets can share one mapper. Create(DataTable) maps just the first row, or
 * returns a blank object for an empty table, and CreateList maps all rows in order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using fentera.comum;

namespace fentera.entity
{
    [Serializable]
    public class tb_aluno
    {
        public Int64? ID_ALUNO { get; set; }
        public string DS_NOME { get; set; }
        public string CD_MATRICULA { get; set; }
        /// <summary>
        /// The CD_CPF column is read twice: as a number here, and as text through getDBCpfCnpj into
        /// CD_CPF_TEXT. The two stay matched only for objects built by Create.
        /// </summary>
        public Int64? CD_CPF { get; set; }
        public string CD_CPF_TEXT { get; set; }
        public string DS_EMAIL { get; set; }
        public Int64? ID_USUARIO { get; set; }
        public Int64? FL_ATIVO { get; set; }
        public Int64? ID_SITUACAO { get; set; }
        public DateTime? DH_INCL { get; set; }
        public Int64? ID_USU_INCL { get; set; }
        public DateTime? DH_ALT { get; set; }
        public Int64? ID_USU_ALT { get; set; }
        public DateTime? DT_ANIVERSARIO { get; set; }
        public string DS_SITUACAO { get; set; }
        public Int64? ACCESS_TURMA { get; set; }
        public Int64? FL_ATIVO_TURMA { get; set; }
        public Int64? FL_TIPOMATRICULA { get; set; }
        public string DESCRICAO_TURMA { get; set; }
        public string PEC { get; set; }
        public Int64? ID_PROFESSOR { get; set; }
        public Int64? NIVEL { get; set; }
        public Int64? IDIOMA { get; set; }
        public string DESCRICAO_IDIOMA { get; set; }
        public string DESCRICAO_NIVEL { get; set; }
        /// <summary>
        /// EX_TOTAL and EX_FEITO are filled only when the source table has an EX_TOTAL column;
        /// otherwise both stay null.
        /// </summary>
        public Int64? EX_TOTAL { get; set; }
        public Int64? EX_FEITO { get; set; }
        public Int64? dia1 { get; set; }
        public Int64? mes1 { get; set; }
        public Int64? dia2 { get; set; }
        public Int64? mes2 { get; set; }
        public string DS_SENHA { get; set; }
        public string DS_LINGUA { get; set; }

        /// <summary>
        /// Builds the object in two stages. First come the columns read unconditionally, then the
        /// optional columns, each guarded by Columns.Contains on the row's table.
        /// </summary>
        public static tb_aluno Create(DataRow dr)
        {
            tb_aluno result = new tb_aluno()
            {
                ID_ALUNO = FormataDados.getDBInt64(dr, "ID_ALUNO"),
                DS_NOME = FormataDados.getDBString(dr, "DS_NOME"),
                CD_MATRICULA = FormataDados.getDBString(dr, "CD_MATRICULA"),
                CD_CPF = FormataDados.getDBInt64(dr, "CD_CPF"),
                CD_CPF_TEXT = FormataDados.getDBCpfCnpj(dr, "CD_CPF"),
                DS_EMAIL = FormataDados.getDBString(dr, "DS_EMAIL"),
                ID_USUARIO = FormataDados.getDBInt64(dr, "ID_USUARIO"),
                FL_ATIVO = FormataDados.getDBInt64(dr, "FL_ATIVO"),
                ID_SITUACAO = FormataDados.getDBInt64(dr, "ID_SITUACAO"),
                DH_INCL = FormataDados.getDBDate(dr, "DH_INCL"),
                ID_USU_INCL = FormataDados.getDBInt64(dr, "ID_USU_INCL"),
                DH_ALT = FormataDados.getDBDate(dr, "DH_ALT"),
                ID_USU_ALT = FormataDados.getDBInt64(dr, "ID_USU_ALT"),
                DS_SITUACAO = FormataDados.getDBString(dr, "DS_SITUACAO"),
                ACCESS_TURMA = FormataDados.getDBInt64(dr, "ACCESS_TURMA"),
                FL_ATIVO_TURMA = FormataDados.getDBInt64(dr, "FL_ATIVO_TURMA"),
                FL_TIPOMATRICULA = FormataDados.getDBInt64(dr, "FL_TIPOMATRICULA"),
                DESCRICAO_TURMA = FormataDados.getDBString(dr, "DESCRICAO_TURMA"),
                PEC = FormataDados.getDBString(dr, "PEC"),
                ID_PROFESSOR = FormataDados.getDBInt64(dr, "ID_PROFESSOR"),
                NIVEL = FormataDados.getDBInt64(dr, "NIVEL"),
                IDIOMA = FormataDados.getDBInt64(dr, "IDIOMA"),
                DESCRICAO_IDIOMA = FormataDados.getDBString(dr, "DESCRICAO_IDIOMA"),
                DESCRICAO_NIVEL = FormataDados.getDBString(dr, "DESCRICAO_NIVEL"),
            };

            // The check looks at the table schema, not the value, so a DS_LINGUA column holding
            // nulls still goes through getDBString.
            if (dr.Table.Columns.Contains("DS_LINGUA"))
            {
                result.DS_LINGUA = FormataDados.getDBString(dr, "DS_LINGUA");
            }

            // EX_FEITO is read whenever EX_TOTAL exists, and its own presence is not checked, so a
            // query supplying one of the pair has to supply both.
            if (dr.Table.Columns.Contains("EX_TOTAL"))
            {
                result.EX_TOTAL = FormataDados.getDBInt64(dr, "EX_TOTAL");
                result.EX_FEITO = FormataDados.getDBInt64(dr, "EX_FEITO");
            }

            return result;
        }
        /// <summary>
        /// Maps only the first row. An empty table returns a blank tb_aluno with null properties
        /// instead of null.
        /// </summary>
        public static tb_aluno Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
            {
                return tb_aluno.Create(DT.Rows[0]);
            }

            return new tb_aluno();
        }
        /// <summary>
        /// Produces one mapped object per row, in table order; an empty table gives an empty list.
        /// </summary>
        public static List<tb_aluno> CreateList(DataTable DT)
        {
            List<tb_aluno> lista = new List<tb_aluno>();
            foreach (DataRow dr in DT.Rows)
            {
                tb_aluno obj = tb_aluno.Create(dr);
                lista.Add(obj);
            }
            return lista;
        }
    }
}
