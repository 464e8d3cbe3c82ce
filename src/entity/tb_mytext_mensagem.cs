/*
 * Maps message rows for a text item into tb_mytext_mensagem objects. Create(DataRow) reads a fixed
 * set of columns and then the optional DS_TITULO column. Create(DataTable) keeps only the first
 * row, and CreateList keeps every row in order; both depend on Create(DataRow). The five NT_
 * values are carried as strings, so any numeric handling of them happens outside this type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using fentera.comum;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class tb_mytext_mensagem
    {

        public Int64? ID_MEMO_TEXTO { get; set; }
        public string DS_TITULO { get; set; }
        public Int64? ID_ALUNO { get; set; }
        public string DS_ANEXO { get; set; }
        public Int64? ID_PROFESSOR { get; set; }
        public Int64? ID_MSG { get; set; }
        public string DH_MSG { get; set; }
        public string DS_MSG { get; set; }
        public string NM_ALUNO { get; set; }
        public Int64? TP_ANEXO { get; set; }
        public string NM_PROFESSOR { get; set; }
        public Int64? ID_SITUACAO { get; set; }
        public Int64? CODIGO_TURMA { get; set; }        
        public Int64? FL_DIR { get; set; }
        /// <summary>
        /// NT_S, NT_CC, NT_V, NT_TC and NT_TT are read through getDBString, with no conversion to a
        /// number here.
        /// </summary>
        public string NT_S { get; set; }
        public string NT_CC { get; set; }
        public string NT_V { get; set; }
        public string NT_TC { get; set; }
        public string NT_TT { get; set; }




        /// <summary>
        /// ID_MEMO_TEXTO and ID_SITUACAO are read unconditionally from same-named columns. TP_ANEXO
        /// is not read and stays null. DS_TITULO is deliberately left out of the initializer and
        /// handled by the optional step below.
        /// </summary>
        public static tb_mytext_mensagem Create(DataRow dr)
        {
            tb_mytext_mensagem iP = new tb_mytext_mensagem
            {
                ID_MEMO_TEXTO = FormataDados.getDBInt64(dr, "ID_MEMO_TEXTO"),
                DS_ANEXO = FormataDados.getDBString(dr, "DS_ANEXO"),
                ID_ALUNO = FormataDados.getDBInt64(dr, "ID_ALUNO"),
                ID_PROFESSOR = FormataDados.getDBInt64(dr, "ID_PROFESSOR"),
                ID_MSG = FormataDados.getDBInt64(dr, "ID_MSG"),
                DH_MSG = FormataDados.getDBString(dr, "DH_MSG"),
                DS_MSG = FormataDados.getDBString(dr, "DS_MSG"),
                NM_ALUNO = FormataDados.getDBString(dr, "NM_ALUNO"),
                NM_PROFESSOR = FormataDados.getDBString(dr, "NM_PROFESSOR"),                
                ID_SITUACAO = FormataDados.getDBInt64(dr, "ID_SITUACAO"),
                CODIGO_TURMA = FormataDados.getDBInt64(dr, "CODIGO_TURMA"),
                FL_DIR = FormataDados.getDBInt64(dr, "FL_DIR"),
                NT_S = FormataDados.getDBString(dr, "NT_S"),
                NT_CC = FormataDados.getDBString(dr, "NT_CC"),
                NT_V = FormataDados.getDBString(dr, "NT_V"),
                NT_TC = FormataDados.getDBString(dr, "NT_TC"),
                NT_TT = FormataDados.getDBString(dr, "NT_TT"),                
            };

            // DS_TITULO is read only when the result set includes that column. Queries that return
            // messages without a title still map, and the title stays null.
            if (dr.Table.Columns.Contains("DS_TITULO"))
            {
                iP.DS_TITULO = FormataDados.getDBString(dr, "DS_TITULO");
            }

            return iP;
        }

        /// <summary>
        /// Only row 0 is mapped. An empty table returns a new object with all properties null, not
        /// a null reference.
        /// </summary>
        public static tb_mytext_mensagem Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_mytext_mensagem();
        }

        /// <summary>
        /// The list matches the table row for row; an empty table gives an empty list.
        /// </summary>
        public static List<tb_mytext_mensagem> CreateList(DataTable DT)
        {
            List<tb_mytext_mensagem> Lst = new List<tb_mytext_mensagem>();
            foreach (DataRow _dr in DT.Rows)
            {
                tb_mytext_mensagem _item = tb_mytext_mensagem.Create(_dr);
                Lst.Add(_item);
            }
            return Lst;
        }


    }
}
