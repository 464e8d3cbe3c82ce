/*
 * Declares homework release and correction for students: release to a student, a class or one
 * package exercise, listings of homework and releases, package exercises, items and grades to
 * correct, a summary, and correction messages.
 */
using System.Collections.Generic;
using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    public interface ihomework_aluno
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        long liberar_aluno(tb_homework_aluno mytext_aluno);

        long liberar_homework_turma(long id_memo_homework, long codigo_turma);

        long liberar_homework_aluno(tb_homework_aluno homework_aluno);

        WISELista<tb_homework> listar(long codigo_turma, string descricao);

        WISELista<tb_homework_turma> listar_liberacao(long codigo_turma);

        /// <summary>
        /// Same name as the previous overload, with an added titulo argument.
        /// </summary>
        WISELista<tb_homework_turma> listar_liberacao(long codigo_turma, string titulo);

        WISELista<tb_homework_pacote_exercicio> listar_exercicio_pacote(long id_pacote);

        long liberar_homework_aluno_exercicio(long id_pacote, long id_exercicio, long id_aluno);

        tb_homework_aluno obtem_homework_corrigir(long id_aluno, long id_memo_homework, long id_turma);

        /// <summary>
        /// Returns a nullable long, so callers must handle null.
        /// </summary>
        long? obtem_homework_nota_corrigir(long id_aluno, long id_memo_homework, long id_turma);

        tb_memoclass_aluno_resumo buscar_resumo_aluno(long ID_ALUNO, long ID_TURMA);

        WISELista<tb_homework> listar_homework_correcao(long id_aluno, long id_turma, string titulo);

        List<tb_homework_mensagem> obtem_lista_mensagens_homework(long id_aluno, long id_memo_homework, long id_turma);

        long enviar_mensagem(tb_homework_mensagem recording);
    }
}
