/*
 * This is the row model for FENTERA table TB_MEMO_TEXTOS_ALUNO, keyed on ID_ALUNO, ID_MEMO_TEXTO
 * and ID_TURMA. It is laid out like tb_memo_recording_aluno, with TB_MEMO_TEXTOS in place of
 * TB_MEMO_RECORDING. The extension properties are tagged to TB_MEMO_TEXTOS_ALUNO_SIT,
 * TB_MEMO_TEXTOS and TB_ACCESS_NIVEIS. The third _ForeignTable names TB_ACCESS_NIVEIS.CODIGO with
 * TB_MEMO_TEXTOS and its ID_NIVEL.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Table("FENTERA", "TB_MEMO_TEXTOS_ALUNO")]
    [_ForeignTable("TB_MEMO_TEXTOS_ALUNO_SIT", "ID_SITUACAO", "", "", "")]
    [_ForeignTable("TB_MEMO_TEXTOS", "ID_MEMO_TEXTO", "", "", "")]
    [_ForeignTable("TB_ACCESS_NIVEIS", "CODIGO", "TB_MEMO_TEXTOS", "ID_NIVEL", "")]
    public class tb_memo_textos_aluno : ModelBase<tb_memo_textos_aluno>
    {
        public tb_memo_textos_aluno()
        {
        }
        /// <summary>
        /// The constructor ignores its argument, so the instance is as empty as one from the
        /// parameterless constructor.
        /// </summary>
        public tb_memo_textos_aluno(object obj)
        {
        }

        #region PrimaryKeys

        [_PrimaryKey]
        public Int64? ID_ALUNO { get; set; }
        [_PrimaryKey]
        public Int64? ID_MEMO_TEXTO { get; set; }
        [_PrimaryKey]
        public Int64? ID_TURMA { get; set; }

        #endregion

        #region SearchForIt

        [_SearchForIt(SearchForIt.DATE)]
        public DateTime? DH_REF { get; set; }
        public String DH_REF_TEXT { get; set; }

        #endregion

        #region Fields

        [_Field]
        public Int64? ID_SEQ { get; set; }
        [_Field]
        public Int64? ID_SITUACAO { get; set; }
        /// <summary>
        /// The five NT_ string columns are plain [_Field] values, and no format or range is
        /// enforced on them here.
        /// </summary>
        [_Field]
        public String NT_S { get; set; }
        [_Field]
        public String NT_CC { get; set; }
        [_Field]
        public String NT_V { get; set; }
        [_Field]
        public String NT_TC { get; set; }
        [_Field]
        public String NT_TT { get; set; }

        #endregion

        #region Extensions

        [_Field("TB_MEMO_TEXTOS_ALUNO_SIT")]
        public String DS_SITUACAO { get; set; }
        [_Field("TB_MEMO_TEXTOS")]
        public Int64? ID_NIVEL { get; set; }
        [_Field("TB_MEMO_TEXTOS")]
        public String DS_TITULO { get; set; }
        [_Field("TB_MEMO_TEXTOS")]
        public String DS_INTRO { get; set; }
        [_Field("TB_ACCESS_NIVEIS")]
        public String NIVEL { get; set; }

        #endregion

    }
}
