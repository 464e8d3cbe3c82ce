/*
 * Declares the same tabela and listar pair as inotifica_relatorio, without the per-id methods.
 */
using System.Collections.Generic;
using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    public interface inotifica_relatorio_detalhe
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        tb_notifica_relatorio tabela();
        List<tb_notifica_relatorio> listar();
    }
}
