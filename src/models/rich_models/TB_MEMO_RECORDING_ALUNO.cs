/*
 * This is the row model for FENTERA table TB_MEMO_RECORDING_ALUNO, keyed on ID_ALUNO,
 * ID_MEMO_RECORDING and ID_TURMA. Three _ForeignTable attributes name TB_MEMO_RECORDING_ALUNO_SIT,
 * TB_MEMO_RECORDING and TB_ACCESS_NIVEIS, and each extension property's [_Field] names one of
 * them. The third attribute names CODIGO on TB_ACCESS_NIVEIS together with TB_MEMO_RECORDING and
 * its ID_NIVEL, rather than a column of this table.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Table("FENTERA", "TB_MEMO_RECORDING_ALUNO")]
    [_ForeignTable("TB_MEMO_RECORDING_ALUNO_SIT", "ID_SITUACAO", "", "", "")]
    [_ForeignTable("TB_MEMO_RECORDING", "ID_MEMO_RECORDING", "", "", "")]
    [_ForeignTable("TB_ACCESS_NIVEIS", "CODIGO", "TB_MEMO_RECORDING", "ID_NIVEL", "")]
    public class tb_memo_recording_aluno : ModelBase<tb_memo_recording_aluno>
    {
        public tb_memo_recording_aluno()
        {
        }
        /// <summary>
        /// The object argument is never read, so this constructor yields the same empty instance as
        /// the parameterless one.
        /// </summary>
        public tb_memo_recording_aluno(object obj)
        {
        }

        #region PrimaryKeys

        [_PrimaryKey]
        public Int64? ID_ALUNO { get; set; }
        [_PrimaryKey]
        public Int64? ID_MEMO_RECORDING { get; set; }
        [_PrimaryKey]
        public Int64? ID_TURMA { get; set; }

        #endregion

        #region SearchForIt

        [_SearchForIt(SearchForIt.DATE)]
        public DateTime? DH_REF { get; set; }
        /// <summary>
        /// DH_REF_TEXT has no attribute, unlike DH_REF above it.
        /// </summary>
        public String DH_REF_TEXT { get; set; }

        #endregion

        #region Fields

        [_Field]
        public Int64? ID_SEQ { get; set; }
        [_Field]
        public Int64? ID_SITUACAO { get; set; }

        #endregion

        #region Extensions

        [_Field("TB_MEMO_RECORDING_ALUNO_SIT")]
        public String DS_SITUACAO { get; set; }
        /// <summary>
        /// ID_NIVEL is tagged to TB_MEMO_RECORDING, the table the third _ForeignTable pairs with
        /// TB_ACCESS_NIVEIS.
        /// </summary>
        [_Field("TB_MEMO_RECORDING")]
        public Int64? ID_NIVEL { get; set; }
        [_Field("TB_MEMO_RECORDING")]
        public String DS_TITULO { get; set; }
        [_Field("TB_MEMO_RECORDING")]
        public String DS_INTRO { get; set; }
        [_Field("TB_MEMO_RECORDING")]
        public String DS_AUDIO { get; set; }
        [_Field("TB_MEMO_RECORDING")]
        public String DS_VIDEO { get; set; }
        [_Field("TB_ACCESS_NIVEIS")]
        public String NIVEL { get; set; }

        #endregion
    }
}
