/*
 * This is the row model for FENTERA table TB_EXERCICIO_OPCAO, keyed on ID_EXERCICIO and ID_OPCAO,
 * with three string columns. The same five names make up proc_memoclass_exercicio_opcao_salvar.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Table("FENTERA", "TB_EXERCICIO_OPCAO")]
    public class tb_memo_exercicio_opcao : ModelBase<tb_memo_exercicio_opcao>
    {
        public tb_memo_exercicio_opcao()
        {
        }
        /// <summary>
        /// The object argument is ignored, giving the same empty instance as the parameterless
        /// constructor.
        /// </summary>
        public tb_memo_exercicio_opcao(object obj)
        {
        }

        #region PrimaryKeys

        [_PrimaryKey]
        public Int64? ID_EXERCICIO { get; set; }
        [_PrimaryKey]
        public Int64? ID_OPCAO { get; set; }

        #endregion

        #region Fields

        [_Field]
        public String DS_TEXTO { get; set; }
        [_Field]
        public String DS_IMAGEM { get; set; }
        [_Field]
        public String DS_TEXTO2 { get; set; }
        #endregion
    }
}
