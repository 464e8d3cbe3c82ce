/*
 * Maps data rows into tb_recording_aluno objects. Create(DataRow) reads the columns,
 * Create(DataTable) applies it to the first row only, and CreateList applies it to each row in
 * order.
 */
using System;
using System.Collections.Generic;
using fentera.comum;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class tb_recording_aluno
    {

        public Int64? ID_MEMO_RECORDING { get; set; }
        public Int64? ID_ALUNO { get; set; }
        public Int64? FL_ATIVO { get; set; }
        public DateTime? DT_INCL { get; set; }
        public string DS_TITULO { get; set; }
        /// <summary>
        /// Unlike the DH_MSG message fields, which are strings, this timestamp is a DateTime read
        /// through getDBDate.
        /// </summary>
        public DateTime? DH_AUDIO_ALUNO { get; set; }
        public string DS_AUDIO_ALUNO { get; set; }
        public Int64? FL_LIBERADO { get; set; }


        /// <summary>
        /// ID_MEMO_RECORDING, ID_ALUNO, DS_TITULO, DH_AUDIO_ALUNO and DS_AUDIO_ALUNO are read from
        /// same-named columns. FL_ATIVO, DT_INCL and FL_LIBERADO stay null, even though
        /// tb_recording_turma does read FL_LIBERADO.
        /// </summary>
        public static tb_recording_aluno Create(DataRow dr)
        {
            tb_recording_aluno iP = new tb_recording_aluno
            {
                ID_MEMO_RECORDING = FormataDados.getDBInt64(dr,"ID_MEMO_RECORDING"),
                ID_ALUNO = FormataDados.getDBInt64(dr,"ID_ALUNO"),
                DS_TITULO = FormataDados.getDBString(dr, "DS_TITULO"),
                DH_AUDIO_ALUNO = FormataDados.getDBDate(dr, "DH_AUDIO_ALUNO"),
                DS_AUDIO_ALUNO = FormataDados.getDBString(dr, "DS_AUDIO_ALUNO"),
            };

            return iP;
        }

        /// <summary>
        /// An empty table yields a new object with all properties null.
        /// </summary>
        public static tb_recording_aluno Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_recording_aluno();
        }

        /// <summary>
        /// Keeps row order; an empty table gives an empty list.
        /// </summary>
        public static List<tb_recording_aluno> CreateList(DataTable DT)
        {
            List<tb_recording_aluno> Lst = new List<tb_recording_aluno>();
            foreach (DataRow _dr in DT.Rows)
            {
                tb_recording_aluno _item = tb_recording_aluno.Create(_dr);
                Lst.Add(_item);
            }
            return Lst;
        }
    }



}
