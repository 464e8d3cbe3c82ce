/*
 * This is the row model for FENTERA table TB_EXERCICIO_ALUNO, keyed on ID_ALUNO and ID_EXERCICIO.
 * Its extension properties are tagged to TB_EXERCICIO and TB_PACOTE_EXERCICIO, each named by a
 * _ForeignTable through ID_EXERCICIO or ID_PACOTE. Several properties carry [_SearchForIt] without
 * [_Field], while ID_NIVEL and FL_CHECKPOINT carry both. All properties are nullable or strings,
 * so an unset instance holds only nulls.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Table("FENTERA", "TB_EXERCICIO_ALUNO")]
    [_ForeignTable("TB_EXERCICIO", "ID_EXERCICIO", "", "", "")]
    [_ForeignTable("TB_PACOTE_EXERCICIO", "ID_PACOTE", "", "", "")]
    public class tb_memo_exercicio_aluno : ModelBase<tb_memo_exercicio_aluno>
    {
        public tb_memo_exercicio_aluno()
        {
        }
        /// <summary>
        /// The argument goes unused, so this constructor yields the same empty instance as the
        /// parameterless one.
        /// </summary>
        public tb_memo_exercicio_aluno(object obj)
        {
        }

        #region PrimaryKeys

        [_PrimaryKey]
        public Int64? ID_ALUNO { get; set; }
        [_PrimaryKey]
        public Int64? ID_EXERCICIO { get; set; }

        #endregion

        #region SearchForIt

        [_SearchForIt]
        public Int64? ID_TURMA { get; set; }
        /// <summary>
        /// ID_EXERCICIO_DIFER is not a key. Its attribute passes DIFFERENT together with the column
        /// name ID_EXERCICIO, so it is a second property naming the same column as the key above.
        /// </summary>
        [_SearchForIt(SearchForIt.DIFFERENT, "ID_EXERCICIO")]
        public Int64? ID_EXERCICIO_DIFER { get; set; }
        [_SearchForIt(SearchForIt.DATE)]
        public DateTime? DH_REF { get; set; }
        /// <summary>
        /// Like the other _TEXT properties in these models, DH_REF_TEXT has no attribute.
        /// </summary>
        public String DH_REF_TEXT { get; set; }
        [_SearchForIt]
        public Int64? ID_SITUACAO { get; set; }

        #endregion

        #region Fields

        [_Field]
        public Int64? ID_SEQ { get; set; }

        #endregion

        #region Extensions

        [_Field("TB_EXERCICIO")]
        public Int64? ID_TIPO { get; set; }
        [_Field("TB_EXERCICIO")]
        public String DS_TITULO { get; set; }
        [_Field("TB_EXERCICIO")]
        public String DS_TEXTO { get; set; }
        [_Field("TB_EXERCICIO")]
        public String DS_IMAGEM { get; set; }
        [_Field("TB_EXERCICIO")]
        public String DS_AUDIO { get; set; }
        [_Field("TB_EXERCICIO")]
        public String DS_VIDEO { get; set; }
        [_Field("TB_PACOTE_EXERCICIO")]
        public String DS_PACOTE { get; set; }
        [_Field("TB_PACOTE_EXERCICIO")]
        [_SearchForIt]
        public Int64? ID_NIVEL { get; set; }
        /// <summary>
        /// ID_PACOTE is tagged to TB_PACOTE_EXERCICIO, which the second _ForeignTable names by
        /// ID_PACOTE.
        /// </summary>
        [_Field("TB_PACOTE_EXERCICIO")]
        public Int64? ID_PACOTE { get; set; }
        /// <summary>
        /// FL_CHECKPOINT is the same nullable column that tb_pacote_exercicio declares, here also
        /// marked [_SearchForIt].
        /// </summary>
        [_Field("TB_PACOTE_EXERCICIO")]
        [_SearchForIt]
        public Int64? FL_CHECKPOINT { get; set; }
        /// <summary>
        /// Null while the package has no release date, as in tb_pacote_exercicio.
        /// </summary>
        [_Field("TB_PACOTE_EXERCICIO")]
        public DateTime? DT_LIBERACAO { get; set; }

        #endregion


    }
}
