/*
 * Declares notification message services: lookup by id, paged search, a per-student listing by
 * date, saving, and the messages of one notification from a reference date.
 */
using System;
using System.Collections.Generic;
using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    public interface inotifica_msg
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        // Pegar informações da mensagem
        tb_notifica_msg listar(long ID);
        //Pegar uma lista de mensagens
        WISELista<tb_notifica_msg> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_notifica_msg notifica_msg = null);
        List<tb_notifica_msg> listar(long ID_ALUNO, DateTime DH_REF);
        //Salva alterações em mensagem
        long salvar(tb_notifica_msg notifica_msg);

        /// <summary>
        /// Returns NotificacaoMessage items rather than tb_notifica_msg rows.
        /// </summary>
        List<NotificacaoMessage> listar_message(long id_notificacao, DateTime dt_ref);
    }
}
