/*
 * This is the row model for FENTERA table TB_PACOTE_EXERCICIO, keyed on ID_PACOTE. NIVEL is tagged
 * to TB_ACCESS_NIVEIS, which the _ForeignTable names by CODIGO against this table's ID_NIVEL.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Table("FENTERA", "TB_PACOTE_EXERCICIO")]
    [_ForeignTable("TB_ACCESS_NIVEIS", "CODIGO", "TB_PACOTE_EXERCICIO", "ID_NIVEL", "")]
    public class tb_pacote_exercicio : ModelBase<tb_pacote_exercicio>
    {
        [_PrimaryKey]
        public Int64? ID_PACOTE { get; set; }
        [_Field]
        public string DS_PACOTE { get; set; }
        [_Field]
        public Int64? ID_NIVEL { get; set; }
        [_Field]
        public DateTime? DT_LIBERACAO { get; set; }
        [_Field]
        public Int64? FL_LIBERADO { get; set; }

        #region Extensions

        [_Field("TB_ACCESS_NIVEIS")]
        public String NIVEL { get; set; }
        /// <summary>
        /// CK_CHECKPOINT is a plain bool with no attribute, so it defaults to false. It is separate
        /// from the nullable FL_CHECKPOINT below, and nothing here keeps the two in step.
        /// </summary>
        public bool CK_CHECKPOINT { get; set; }
        [_Field]
        public Int64? FL_CHECKPOINT { get; set; }

        #endregion
    }
}
