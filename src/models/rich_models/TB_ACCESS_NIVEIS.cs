/*
 * This is the row model for FENTERA table TB_ACCESS_NIVEIS, keyed on CODIGO. It has one extension
 * property tagged to the TB_ACCESS_IDIOMAS foreign table.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Table("FENTERA", "TB_ACCESS_NIVEIS")]
    [_ForeignTable("TB_ACCESS_IDIOMAS", "CODIGO", "TB_ACCESS_NIVEIS", "IDIOMA", "")]
    public class tb_access_niveis : ModelBase<tb_access_niveis>
    {
        [_PrimaryKey]
        public Int64? CODIGO { get; set; }
        [_Field]
        public string NIVEL { get; set; }
        [_Field]
        public Int64? FL_ATIVO { get; set; }

        #region Extensions
        /// <summary>
        /// The table named here matches the first argument of the class's _ForeignTable, which
        /// names CODIGO on TB_ACCESS_IDIOMAS and IDIOMA on TB_ACCESS_NIVEIS.
        /// </summary>
        [_Field("TB_ACCESS_IDIOMAS")]
        public String IDIOMA { get; set; }
        #endregion
    }
}
