/*
 * This is the row model for FENTERA table TB_MEMO_MESSENGER, with a four-part primary key, plain
 * [_Field] columns, properties marked [_SearchForIt], and two extension properties tagged to
 * TB_MEMO_MESSENGER_ANEXO.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    /// <summary>
    /// This is the only _ForeignTable in these models that passes "LEFT" as its last argument.
    /// </summary>
    [_Table("FENTERA", "TB_MEMO_MESSENGER")]
    [_ForeignTable("TB_MEMO_MESSENGER_ANEXO", "ID_MSG", "TB_MEMO_MESSENGER", "ID_MSG", "LEFT")]
    public class tb_memo_messenger : ModelBase<tb_memo_messenger>
    {
        #region PrimaryKeys

        /// <summary>
        /// ID_ALUNO, ID_MSG, TP_ORIGEM and ID_ORIGEM all carry [_PrimaryKey], so the key is the
        /// four taken together.
        /// </summary>
        [_PrimaryKey]
        public Int64? ID_ALUNO { get; set; }
        [_PrimaryKey]
        public Int64? ID_MSG { get; set; }
        [_PrimaryKey]
        public Int64? TP_ORIGEM { get; set; }
        [_PrimaryKey]
        public Int64? ID_ORIGEM { get; set; }

        #endregion

        #region Fields

        [_Field]
        public String DS_MSG { get; set; }

        [_SearchForIt(SearchForIt.DATE)]
        public DateTime? DH_MSG { get; set; }
        /// <summary>
        /// DH_MSG_TEXT has no attribute, unlike DH_MSG above it.
        /// </summary>
        public String DH_MSG_TEXT { get; set; }

        [_Field]
        public Int64? FL_DIR { get; set; }
        [_SearchForIt(SearchForIt.INT)]
        public Int64? FL_ENVIADO { get; set; }
        [_Field]
        public Int64? ID_SEQ { get; set; }

        #endregion

        #region Extensions

        [_Field("TB_MEMO_MESSENGER_ANEXO")]
        public Int64? TP_ANEXO { get; set; }
        [_Field("TB_MEMO_MESSENGER_ANEXO")]
        public String DS_ANEXO { get; set; }

        #endregion

    }
}
