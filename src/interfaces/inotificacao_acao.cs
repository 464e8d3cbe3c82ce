using System;
using System.Collections.Generic;
using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    /// <summary>
    /// Actions attached to notifications.
    /// </summary>
    public interface inotificacao_acao
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        //Pegar listas
        WISESelect selectlistTipoAcao();
        WISESelect selectlistIcone();

        // Pegar informações da ação
        tb_notificacao_acao listar(long ID);
        //Pegar uma lista de ações
        WISELista<tb_notificacao_acao> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_notificacao_acao notificacao_acao = null);
        /// <summary>
        /// Actions for a student since DH_REF.
        /// </summary>
        List<tb_notificacao_acao> listar(long ID_ALUNO, DateTime DH_REF);

        //Salva alterações em ação
        long salvar(tb_notificacao_acao notificacao_acao);

    }
}
