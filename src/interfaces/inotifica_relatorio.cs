/*
 * Declares report reads: a table and a list overall, and a table and a list for one id, all typed
 * tb_notifica_relatorio.
 */
using System.Collections.Generic;
using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    public interface inotifica_relatorio
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        tb_notifica_relatorio tabela();
        List<tb_notifica_relatorio> listar();
        tb_notifica_relatorio tabelaDetalhe(long id);
        List<tb_notifica_relatorio> listarDetalhe(long id);

    }
}
