/*
 * Declares chat channel listing for a student or for a teacher within a domain, channel creation
 * returning a string, and last-message updates.
 */
using System.Collections.Generic;
using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    public interface ichat
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        List<chatChannelList> listar_aluno_chatChannel(long alunoId);
        List<chatChannelList> listar_professor_chatChannel(long usuarioId, long dominio);
        string criar_chat_channel(criarChatChannel _model);
        void atualizar_last_message(atualizarLastMsg _model);
    }
}
