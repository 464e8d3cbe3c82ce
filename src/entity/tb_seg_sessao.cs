/*
 * Builds the session object from the first row of a query result, reading a subset of the session
 * fields through FormataDados readers.
 */
using System;
using System.Data;
using fentera.comum;

namespace fentera.entity
{
    [Serializable]
    public class tb_seg_sessao
    {
        #region Atributos

        public String ID_PASSAPORTE { get; set; }
        public Nullable<Int64> ID_USUARIO { get; set; }
        public Nullable<Int64> ID_DOMINIO { get; set; }
        public Nullable<Int64> ID_PAR { get; set; }
        public Nullable<Int64> ID_CLIENTE { get; set; }
        public String CD_LOGIN { get; set; }
        public String DS_NOME { get; set; }
        public Nullable<Int64> CD_CPF { get; set; }
        public String DS_EMAIL { get; set; }
        public String DS_TELEFONE { get; set; }
        /// <summary>
        /// A string here, while tb_seg_usuario holds the same flags as bool.
        /// </summary>
        public String FL_ADMINISTRATOR { get; set; }
        public String FL_COMERCIAL { get; set; }
        public Nullable<Int64> ID_SITUACAO { get; set; }
        public string DH_ULT_ACESSO_TEXT { get; set; }
        public bool FL_TROCARSENHA { get; set; }

        #endregion

        #region Funcoes

        /// <summary>
        /// Unlike the other entity factories this returns null, not a blank object, for an empty
        /// table, so callers must check for null. Only the first row is read.
        /// </summary>
        public static tb_seg_sessao Create(System.Data.DataTable DT)
        {
            tb_seg_sessao obj = null;
            if (DT.Rows.Count > 0)
            {
                DataRow dr = DT.Rows[0];

                // Fills only ID_PASSAPORTE, ID_USUARIO, ID_DOMINIO, ID_PAR, ID_CLIENTE, CD_LOGIN,
                // DH_ULT_ACESSO_TEXT and FL_TROCARSENHA. DS_NOME, CD_CPF, DS_EMAIL, DS_TELEFONE,
                // FL_ADMINISTRATOR, FL_COMERCIAL and ID_SITUACAO stay null. The access time text
                // comes from getDateTimeString, a different helper from the getDBDateString used
                // in tb_seg_usuario.
                obj = new tb_seg_sessao
                {
                    ID_PASSAPORTE = FormataDados.getDBString(dr, "ID_PASSAPORTE"),
                    ID_USUARIO    = FormataDados.getDBInt64(dr, "ID_USUARIO") ,
                    ID_DOMINIO    = FormataDados.getDBInt64(dr, "ID_DOMINIO"),
                    ID_PAR        = FormataDados.getDBInt64(dr, "ID_PAR") ,
                    ID_CLIENTE    = FormataDados.getDBInt64(dr, "ID_CLIENTE"),
                    CD_LOGIN      = FormataDados.getDBString(dr, "CD_LOGIN"),
                    DH_ULT_ACESSO_TEXT = FormataDados.getDateTimeString(dr, "DH_ULT_ACESSO"),
                    FL_TROCARSENHA = FormataDados.getDBBool(dr, "FL_TROCARSENHA")
                };
            }

            return obj;
        }

        #endregion
    }
}
