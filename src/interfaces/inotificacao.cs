using System;
using System.Collections.Generic;
using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    /// <summary>
    /// Notifications to students.
    /// </summary>
    public interface inotificacao
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        //Pegar listas
        WISESelect selectlistSituacao();
        WISESelect selectlistOrdenacao();
       
        // Pegar informações da notificação
        tb_notificacao listar(long ID);
        //Pegar uma lista de notificações
        WISELista<tb_notificacao> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_notificacao notificacao = null);
        List<tb_notificacao> listar(long ID_ALUNO, DateTime DH_REF);
        //Salva alterações em notificação
        long salvar(tb_notificacao notificacao);


        // Marca Notificacao como lida
        long lida(long ID_ALUNO, long ID_NOTIFICACAO);
        // Marca Notificação como enviada
        long enviar(long ID_NOTIFICACAO, string IDS_ALUNO, DateTime DH_ENVIO);
        /// <summary>
        /// Same as enviar, targeting classes through IDS_TURMA.
        /// </summary>
        long enviar_porturma(long ID_NOTIFICACAO, string IDS_TURMA, DateTime DH_ENVIO);
        /// <summary>
        /// Sends notifications that are due; takes no arguments.
        /// </summary>
        long enviar_nadata();
        /// <summary>
        /// Returns true or false for a push to one student.
        /// </summary>
        bool sendNotification(long ID_ALUNO, string DS_MENSAGEM);

        /// <summary>
        /// Paged notifications since dt_ref.
        /// </summary>
        List<Notificacao> listar_notificacao(long id_aluno, DateTime dt_ref, int page);
    }
}
