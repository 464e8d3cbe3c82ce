/*
 * Per-user permission contract over vw_seg_usuario_permissao: list all for a user, fetch one by
 * user and permission IDs, and save.
 */
using fentera.entity;

namespace fentera.interfaces
{
    public interface iseg_usuario_permissao
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        WISELista<vw_seg_usuario_permissao> listar(long ID_USUARIO);
        vw_seg_usuario_permissao listar(long ID_USUARIO, long ID_PERMISSAO);
        long salvar(vw_seg_usuario_permissao seg_usuario_permissao);
    }
}
