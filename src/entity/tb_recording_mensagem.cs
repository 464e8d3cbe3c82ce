/*
 * Maps message rows for a recording into tb_recording_mensagem objects through the usual three
 * factories. Create(DataRow) reads the columns, Create(DataTable) keeps only the first row, and
 * CreateList keeps every row in order. Its field set matches tb_homework_mensagem, but it keys on
 * the ID_MEMO_RECORDING column and reads ID_SITUACAO unconditionally.
 */
using System;
using System.Collections.Generic;
using fentera.comum;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class tb_recording_mensagem
    {

        public Int64? ID_MEMO_RECORDING { get; set; }
        public Int64? ID_ALUNO { get; set; }
        public string DS_ANEXO { get; set; }
        public Int64? ID_PROFESSOR { get; set; }
        public Int64? ID_MSG { get; set; }
        /// <summary>
        /// The timestamp is kept as a string, read with getDBString.
        /// </summary>
        public string DH_MSG { get; set; }
        public string DS_MSG { get; set; }
        public string NM_ALUNO { get; set; }
        public Int64? TP_ANEXO { get; set; }
        public string NM_PROFESSOR { get; set; }
        public Int64? ID_SITUACAO { get; set; }
        public Int64? CODIGO_TURMA { get; set; }        
        public Int64? FL_DIR { get; set; }


        /// <summary>
        /// Every property except TP_ANEXO is read from its same-named column. ID_SITUACAO has no
        /// Columns.Contains guard here, unlike in tb_homework_mensagem. TP_ANEXO stays null.
        /// </summary>
        public static tb_recording_mensagem Create(DataRow dr)
        {
            tb_recording_mensagem iP = new tb_recording_mensagem
            {
            ID_MEMO_RECORDING = FormataDados.getDBInt64(dr,"ID_MEMO_RECORDING"),
            DS_ANEXO = FormataDados.getDBString(dr,"DS_ANEXO"),
            ID_ALUNO = FormataDados.getDBInt64(dr,"ID_ALUNO"),
            ID_PROFESSOR = FormataDados.getDBInt64(dr,"ID_PROFESSOR"),
            ID_MSG = FormataDados.getDBInt64(dr,"ID_MSG"),
            DH_MSG = FormataDados.getDBString(dr, "DH_MSG"),
            DS_MSG = FormataDados.getDBString(dr, "DS_MSG"),
            NM_ALUNO = FormataDados.getDBString(dr,"NM_ALUNO"),
            NM_PROFESSOR = FormataDados.getDBString(dr,"NM_PROFESSOR"),            
            ID_SITUACAO = FormataDados.getDBInt64(dr,"ID_SITUACAO"),
            CODIGO_TURMA = FormataDados.getDBInt64(dr,"CODIGO_TURMA"),
            FL_DIR = FormataDados.getDBInt64(dr,"FL_DIR"),
            };

            return iP;
        }

        /// <summary>
        /// Only the first row is mapped. With no rows, all properties of the returned object are
        /// null.
        /// </summary>
        public static tb_recording_mensagem Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_recording_mensagem();
        }

        /// <summary>
        /// One message per row, in table order; an empty table gives an empty list.
        /// </summary>
        public static List<tb_recording_mensagem> CreateList(DataTable DT)
        {
            List<tb_recording_mensagem> Lst = new List<tb_recording_mensagem>();
            foreach (DataRow _dr in DT.Rows)
            {
                tb_recording_mensagem _item = tb_recording_mensagem.Create(_dr);
                Lst.Add(_item);
            }
            return Lst;
        }
    }

}
