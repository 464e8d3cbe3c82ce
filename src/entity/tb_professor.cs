/*
 * Maps rows into tb_professor through FormataDados readers. A single-row factory does the mapping,
 * the DataTable overload applies it to the first row only, and CreateList applies it to each row
 * in order. The CPF is kept both as a number and as formatted text taken from the same column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using fentera.comum;

namespace fentera.entity
{
    [Serializable]
    public class tb_professor
    {
        #region Campos
        public Nullable<Int64> ID_PROFESSOR { get; set; }
        public string DS_NOME { get; set; }
        public Nullable<Int64> FL_ATIVO { get; set; }
        /// <summary>
        /// A plain bool rather than nullable, so a blank instance reads false here.
        /// </summary>
        public bool FL_COORDENADOR { get; set; }
        public string CD_MATRICULA { get; set; }
        /// <summary>
        /// Holds the numeric form of the same CD_CPF column that CD_CPF_TEXT holds as text.
        /// </summary>
        public Nullable<Int64> CD_CPF { get; set; }
        public string CD_CPF_TEXT { get; set; }
        public string DS_EMAIL { get; set; }
        public Nullable<Int64> ID_USUARIO { get; set; }

        public Nullable<Int64> ID_SITUACAO { get; set; }
        public string DS_SITUACAO { get; set; }

        public DateTime? DH_INCL { get; set; }
        public Nullable<Int64> ID_USU_INCL { get; set; }
        public DateTime? DH_ALT { get; set; }
        public Nullable<Int64> ID_USU_ALT { get; set; }

        #endregion

        #region Funcoes

        /// <summary>
        /// Each property reads the column of its own name, except CD_CPF_TEXT, which formats the
        /// CD_CPF column with getDBCpfCnpj. Both CPF fields therefore always come from one column.
        /// The audit fields DH_INCL, ID_USU_INCL, DH_ALT and ID_USU_ALT are copied as stored.
        /// </summary>
        public static tb_professor Create(System.Data.DataRow dr)
        {
            return new tb_professor
            {
                ID_PROFESSOR = FormataDados.getDBInt64(dr, "ID_PROFESSOR"),
                DS_NOME = FormataDados.getDBString(dr, "DS_NOME"),
                CD_MATRICULA = FormataDados.getDBString(dr, "CD_MATRICULA"),
                CD_CPF = FormataDados.getDBInt64(dr, "CD_CPF"),
                CD_CPF_TEXT = FormataDados.getDBCpfCnpj(dr, "CD_CPF"),
                DS_EMAIL = FormataDados.getDBString(dr, "DS_EMAIL"),
                ID_USUARIO = FormataDados.getDBInt64(dr, "ID_USUARIO"),
                FL_ATIVO = FormataDados.getDBInt64(dr, "FL_ATIVO"),
                ID_SITUACAO = FormataDados.getDBInt64(dr, "ID_SITUACAO"),
                DS_SITUACAO = FormataDados.getDBString(dr, "DS_SITUACAO"),
                DH_INCL = FormataDados.getDBDate(dr, "DH_INCL"),
                ID_USU_INCL = FormataDados.getDBInt64(dr, "ID_USU_INCL"),
                DH_ALT = FormataDados.getDBDate(dr, "DH_ALT"),
                ID_USU_ALT = FormataDados.getDBInt64(dr, "ID_USU_ALT"),
                FL_COORDENADOR = FormataDados.getDBBool(dr, "FL_COORDENADOR")
            };
        }

        /// <summary>
        /// Returns a blank tb_professor, not null, when there are no rows; only the first row is
        /// read otherwise.
        /// </summary>
        public static tb_professor Create(System.Data.DataTable DT)
        {
            if (DT.Rows.Count > 0)
            {
                return Create(DT.Rows[0]);
            }
            return new tb_professor();
        }

        /// <summary>
        /// One object per row in table order; empty input gives an empty list.
        /// </summary>
        public static List<tb_professor> CreateList(System.Data.DataTable DT)
        {
            List<tb_professor> lista = new List<tb_professor>();
            foreach (DataRow dr in DT.Rows)
            {
                tb_professor objetoModel = Create(dr);
                lista.Add(objetoModel);
            }
            return lista;
        }

        #endregion
    }

}
