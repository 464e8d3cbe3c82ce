/*
 * Contract for releasing tb_mytext items to a student or class, listing releases and correction
 * queues, and saving, sending and finishing tb_mytext_mensagem messages.
 */
using System.Collections.Generic;
using fentera.entity;

namespace fentera.interfaces
{
    public interface itexto_aluno
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        long liberar_aluno(tb_mytext_aluno mytext_aluno);
        long liberar_turma(long id_memo_texto, long codigo_turma);

        WISELista<tb_mytext> listar(long codigo_turma, string descricao);

        WISELista<tb_mytext> listar_correcao(long id_aluno, long id_turma, string titulo);
        WISELista<tb_mytext_turma> listar_liberacao(long codigo_turma);
        /// <summary>
        /// This overload adds a title filter; a call with only codigo_turma binds to the other
        /// overload.
        /// </summary>
        WISELista<tb_mytext_turma> listar_liberacao(long codigo_turma, string titulo);


        tb_mytext_mensagem obtem_texto_corrigir(long id_aluno, long id_memo_texto);
        /// <summary>
        /// One argument selects this lookup by message ID; two arguments select the lookup by
        /// student and text IDs.
        /// </summary>
        tb_mytext_mensagem obtem_texto_corrigir(long id_msg);
        List<tb_mytext_mensagem> obtem_lista_mensagens_texto(long id_aluno, long id_memo_texto, long id_turma);


        long salvar_texto_corrigido(tb_mytext_mensagem texto);
        long enviar_texto_corrigido(tb_mytext_mensagem texto);
        long enviar_mensagem(tb_mytext_mensagem texto);
        long finalizar_texto_mensagem(tb_mytext_mensagem texto);
        void capturar(long id_aluno, long id_memo_texto);
    }
}
