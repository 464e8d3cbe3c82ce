/*
 * Maps user rows into tb_seg_usuario through a single-row factory, a first-row-of-table factory
 * and a whole-table list. Most properties mirror a column of the same name. Two columns each feed
 * two properties: one as a raw value and one as formatted text. Some properties are never filled
 * from the row and exist only for callers to set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using fentera.comum;

namespace fentera.entity
{
    [Serializable]
    public class tb_seg_usuario
    {
        public Nullable<Int64> ID_USUARIO { get; set; }
        public Nullable<Int64> ID_DOMINIO { get; set; }
        public string DS_NOME { get; set; }
        public string CD_LOGIN { get; set; }
        public Nullable<Int64> CD_CPF { get; set; }
        public string CD_CPF_TEXT { get; set; }
        public Nullable<Int64> ID_SITUACAO { get; set; }
        public string DS_SITUACAO { get; set; }
        public string DS_EMAIL { get; set; }
        public string DS_TELEFONE { get; set; }
        /// <summary>
        /// Raw value of DH_ULT_ACESSO; DH_ULT_ACESSO_TEXT holds the same column as text from
        /// getDBDateString.
        /// </summary>
        public DateTime? DH_ULT_ACESSO { get; set; }
        public string DH_ULT_ACESSO_TEXT { get; set; }
        public Nullable<Int64> ID_USU_ATU { get; set; }
        public Nullable<Int64> ID_PAR { get; set; }
        public Nullable<Int64> ID_CLIENTE { get; set; }
        public Nullable<Int64> ID_LOJA { get; set; }
        public bool FL_ADMINISTRATOR { get; set; }
        public bool FL_COMERCIAL { get; set; }
        public bool FL_EXCLUIDO { get; set; }
        public bool FL_ATIVO { get; set; }
        /// <summary>
        /// Create never reads it, so it stays false after mapping even if the row has a
        /// FL_TROCARSENHA column.
        /// </summary>
        public bool FL_TROCARSENHA { get; set; }
        /// <summary>
        /// Create never fills it; it is null unless a caller sets it.
        /// </summary>
        public string DS_SENHA { get; set; }

        /// <summary>
        /// CD_CPF feeds both CD_CPF and CD_CPF_TEXT (via getDBCpfCnpj), and DH_ULT_ACESSO feeds
        /// both the DateTime and its text. The four flags go through getDBBool into plain bools.
        /// FL_TROCARSENHA and DS_SENHA are left unset.
        /// </summary>
        public static tb_seg_usuario Create(System.Data.DataRow dr)
        {
            return new tb_seg_usuario
            {
                ID_USUARIO = FormataDados.getDBInt64(dr, "ID_USUARIO"),
                ID_DOMINIO = FormataDados.getDBInt64(dr, "ID_DOMINIO"),
                DS_NOME = FormataDados.getDBString(dr, "DS_NOME"),
                CD_LOGIN = FormataDados.getDBString(dr, "CD_LOGIN"),
                CD_CPF = FormataDados.getDBInt64(dr, "CD_CPF"),
                CD_CPF_TEXT = FormataDados.getDBCpfCnpj(dr, "CD_CPF"),
                ID_SITUACAO = FormataDados.getDBInt64(dr, "ID_SITUACAO"),
                DS_SITUACAO = FormataDados.getDBString(dr, "DS_SITUACAO"),
                DS_EMAIL = FormataDados.getDBString(dr, "DS_EMAIL"),
                DS_TELEFONE = FormataDados.getDBString(dr, "DS_TELEFONE"),
                DH_ULT_ACESSO = FormataDados.getDBDate(dr, "DH_ULT_ACESSO"),
                DH_ULT_ACESSO_TEXT = FormataDados.getDBDateString(dr, "DH_ULT_ACESSO"),
                ID_USU_ATU = FormataDados.getDBInt64(dr, "ID_USU_ATU"),
                ID_PAR = FormataDados.getDBInt64(dr, "ID_PAR"),
                ID_CLIENTE = FormataDados.getDBInt64(dr, "ID_CLIENTE"),
                ID_LOJA = FormataDados.getDBInt64(dr, "ID_LOJA"),
                FL_ADMINISTRATOR = FormataDados.getDBBool(dr, "FL_ADMINISTRATOR"),
                FL_COMERCIAL = FormataDados.getDBBool(dr, "FL_COMERCIAL"),
                FL_EXCLUIDO = FormataDados.getDBBool(dr, "FL_EXCLUIDO"),
                FL_ATIVO = FormataDados.getDBBool(dr, "FL_ATIVO")                
            };
        }

        /// <summary>
        /// Returns a blank user, not null, for an empty table; later rows are ignored.
        /// </summary>
        public static tb_seg_usuario Create(System.Data.DataTable DT)
        {
            if (DT.Rows.Count > 0)
            {
                return Create(DT.Rows[0]);
            }
            return new tb_seg_usuario();
        }

        /// <summary>
        /// Maps each row in order; an empty table gives an empty list.
        /// </summary>
        public static List<tb_seg_usuario> CreateList(System.Data.DataTable DT)
        {
            List<tb_seg_usuario> lista = new List<tb_seg_usuario>();
            foreach (DataRow dr in DT.Rows)
            {
                tb_seg_usuario objetoModel = Create(dr);
                lista.Add(objetoModel);
            }
            return lista;
        }
    }
}
