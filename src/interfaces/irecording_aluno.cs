/*
 * Declares recording release and correction: release to a student or a class, correction and
 * release listings, the item to correct, and sending and listing correction messages.
 */
using System.Collections.Generic;
using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    public interface irecording_aluno
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        long liberar_recording_aluno(tb_recording_aluno recording_aluno);

        long liberar_recording_turma(long id_memo_recording, long codigo_turma);

        WISELista<tb_recording> listar_recording_correcao(long id_aluno, long id_turma, string titulo);

        WISELista<tb_recording_turma> listar_recording_liberacao(long codigo_turma);

        /// <summary>
        /// Same name as the previous overload, with an added titulo argument.
        /// </summary>
        WISELista<tb_recording_turma> listar_recording_liberacao(long codigo_turma, string titulo);

        tb_recording_aluno obtem_recording_corrigir(long id_aluno, long id_memo_recording, long id_turma);

        long enviar_mensagem(tb_recording_mensagem recording);

        List<tb_recording_mensagem> obtem_lista_mensagens_recording(long id_aluno, long id_memo_recording, long id_turma);
    }
}
