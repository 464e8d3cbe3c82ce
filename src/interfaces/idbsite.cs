/*
 * Declares a session setter and one sync trigger returning a long.
 */
using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    public interface idbsite
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        long sync_triggered();
    }
}
