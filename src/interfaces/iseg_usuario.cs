/*
 * User contract covering dropdown lists, lookup by ID or paged filtered listing, saving, and
 * changing, resetting and sending passwords.
 */
using fentera.entity;

namespace fentera.interfaces
{
    public interface iseg_usuario
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        WISESelect selectlist(tb_seg_usuario param = null);
        WISESelect selectlistUsuarioSituacao();
        WISESelect selectlistOrdenacao();
        /// <summary>
        /// A call to listar() with no arguments binds to this overload and passes null for paging,
        /// filter and sample user.
        /// </summary>
        WISELista<tb_seg_usuario> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_seg_usuario param = null);
        tb_seg_usuario listar(long ID);

        long salvar(tb_seg_usuario param);

        bool trocarsenha(long ID_USUARIO, string SENHA_ATUAL, string SENHA_NOVA);
        bool resetarsenha(long ID_USUARIO);
        bool enviarsenha(long ID_USUARIO, long tipoenvio);
    }
}
