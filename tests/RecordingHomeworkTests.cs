/*
 * Tests recordings and homework packages released to students, and the messages between students
 * and teachers about them. Helpers create a teacher with a real login, a recording of a level and
 * an exercise package with a chosen number of exercises, writing straight to the database where no
 * service is used. Release goes by class, creating rows for the active students, or to a single
 * student. The tests then move rows through situations (1 after release, 2 once the student has
 * sent work, 3 after correction) with direct SQL and check listings, open-message counts, the
 * grade and the per-student summary.
 */
using System;
using System.Linq;
using Xunit;
using fentera.entity;
using fentera.negocio;

namespace fentera.Tests
{
    public class RecordingHomeworkTests
    {
        /// <summary>
        /// A session of a new teacher's user; id is the teacher (TB_PROFESSOR).
        /// </summary>
        private static tb_seg_sessao professor(out long id)
        {
            string login = "prof" + Base.novo();
            // The password is stored as md5('senha'), which is what lets the login below with
            // "senha" succeed.
            long usuario = Convert.ToInt64(banco.valor(@"INSERT INTO TB_SEG_USUARIO (ID_DOMINIO, DS_NOME, CD_LOGIN, DS_SENHA)
                VALUES (1, @login, @login, md5('senha')) RETURNING ID_USUARIO", new { login }));
            id = Base.professor();
            // Links the teacher row to the new user, so messages sent through this session carry
            // this teacher's ID_PROFESSOR.
            banco.comando("UPDATE TB_PROFESSOR SET ID_USUARIO = @usuario WHERE ID_PROFESSOR = @id", new { usuario, id });
            // A real login in domain 1, not a hand-built session.
            return new seg_sessao().login(login, "senha", "127.0.0.1", 1);
        }

        private static long gravacao(long nivel)
        {
            // Saves a recording of the level through the admin service, with a title distinct per
            // call; returns its ID_MEMO_RECORDING.
            return Base.servico<recording>(Base.admin()).salvar(new tb_recording { ID_NIVEL = nivel, DS_TITULO = "Gravação " + Base.novo(), DS_INTRO = "Leia" });
        }

        /// <summary>
        /// A package of the level with exercicios new exercises.
        /// </summary>
        private static long pacote(long nivel, int exercicios)
        {
            // Creates the package row, then in one statement creates the exercises with
            // generate_series and links each one to the package, using the exercise id as its
            // sequence number; with exercicios 2 this adds two exercises and two item rows.
            long id = Convert.ToInt64(banco.valor("INSERT INTO TB_PACOTE_EXERCICIO (DS_PACOTE, ID_NIVEL) VALUES (@ds, @nivel) RETURNING ID_PACOTE",
                new { ds = "Pacote " + Base.novo(), nivel }));
            banco.comando(@"WITH e AS (INSERT INTO TB_EXERCICIO (DS_TITULO) SELECT 'Exercício' FROM generate_series(1, @exercicios) RETURNING ID_EXERCICIO)
                INSERT INTO TB_PACOTE_EXERCICIO_ITENS (ID_PACOTE, ID_EXERCICIO, ID_SEQ) SELECT @id, ID_EXERCICIO, ID_EXERCICIO FROM e", new { id, exercicios });
            return id;
        }

        [Fact]
        public void recording_salvar_listar_e_mensagens_abertas()
        {
            recording s = Base.servico<recording>(Base.admin());
            long nivel = Base.nivel();
            long id = gravacao(nivel);
            string titulo = s.listar(id).DS_TITULO;
            // Saving with an existing ID_MEMO_RECORDING updates that recording, as the listar
            // right after shows.
            s.salvar(new tb_recording { ID_MEMO_RECORDING = id, ID_NIVEL = nivel, DS_TITULO = titulo, DS_INTRO = "Ouça", DS_AUDIO = "a.mp3" });
            tb_recording r = s.listar(id);
            // DS_NIVEL is reported as "Nível " followed by the level id.
            Assert.Equal(new[] { "Ouça", "a.mp3", "Nível " + nivel }, new[] { r.DS_INTRO, r.DS_AUDIO, r.DS_NIVEL });
            WISELista<tb_recording> lista = s.listar(new WISEPaginacao { primeiro = 1, quantidade = 5 }, new WISEFiltro { ordenacao = "DT_INCL DESC" }, new tb_recording { ID_NIVEL = nivel });
            Assert.Equal(id, lista.list.Single().ID_MEMO_RECORDING);
            Assert.Equal(1, lista.paginacao.total);
            // The level options use the level id, as a string, for their value.
            Assert.Contains(s.selectlistNivel(), v => v.value == nivel.ToString());

            long turma = Base.turma(nivel);
            long aluno = Base.aluno(turma);
            recording_aluno ra = Base.servico<recording_aluno>(Base.admin());
            // FL_DIR 1 marks a message from the student.
            ra.enviar_mensagem(new tb_recording_mensagem { ID_MEMO_RECORDING = id, ID_ALUNO = aluno, CODIGO_TURMA = turma, DS_MSG = "Dúvida", FL_DIR = 1 });
            // QTD_MSG from alterar_corrigir counts messages still waiting for an answer, while the
            // QTD_MSG from listar at the end (3) counts all of them.
            Assert.Equal(1, s.alterar_corrigir(id).QTD_MSG);
            // Same student and recording but another class, so this message is answered separately
            // from the one in turma.
            ra.enviar_mensagem(new tb_recording_mensagem { ID_MEMO_RECORDING = id, ID_ALUNO = aluno, CODIGO_TURMA = Base.turma(nivel), DS_MSG = "Dúvida", FL_DIR = 1 });
            // A message without FL_DIR is a reply.
            ra.enviar_mensagem(new tb_recording_mensagem { ID_MEMO_RECORDING = id, ID_ALUNO = aluno, CODIGO_TURMA = turma, DS_MSG = "Resposta" });
            // The reply answers only the message of its own class.
            Assert.Equal(1, s.alterar_corrigir(id).QTD_MSG);
            Assert.Equal(3, s.listar(id).QTD_MSG);
        }

        [Fact]
        public void recording_aluno_libera_turma_e_corrige_audio()
        {
            long nivel = Base.nivel();
            long turma = Base.turma(nivel);
            // Three students, one then made inactive, so the class-wide release below reaches two.
            long a1 = Base.aluno(turma), a2 = Base.aluno(turma), saiu = Base.aluno(turma);
            banco.comando("UPDATE TB_ALUNO_TURMA SET FL_ATIVO = 0 WHERE ID_ALUNO = @saiu", new { saiu });
            long id = gravacao(nivel);
            long prof;
            // Runs as a teacher, so the messages sent through s record prof.
            recording_aluno s = Base.servico<recording_aluno>(professor(out prof));

            // Before release, the level's one recording is listed for the class with FL_LIBERADO
            // 0.
            Assert.Equal(0, s.listar_recording_liberacao(turma).list.Single().FL_LIBERADO);
            // The return is the rows created, one per active student: 2; a repeat creates none.
            Assert.Equal(2, s.liberar_recording_turma(id, turma));
            Assert.Equal(0, s.liberar_recording_turma(id, turma));
            // The filter "Grava" matches the start of the recording's title.
            Assert.Equal(1, s.listar_recording_liberacao(turma, "Grava").list.Single().FL_LIBERADO);
            Assert.Equal(2L, banco.valor("SELECT COUNT(*) FROM TB_MEMO_RECORDING_ALUNO WHERE ID_MEMO_RECORDING = @id AND ID_SITUACAO = 1", new { id }));
            long a3 = Base.aluno(Base.turma(nivel));
            // A student of another class can be released one at a time; the return is the one row
            // created.
            Assert.Equal(1, s.liberar_recording_aluno(new tb_recording_aluno { ID_ALUNO = a3, ID_MEMO_RECORDING = id }));

            // a1 sends the audio; the teacher's review marks it Corrigido, a2's untouched (no audio).
            banco.comando(@"UPDATE TB_MEMO_RECORDING_ALUNO SET ID_SITUACAO = 2, DS_AUDIO_ALUNO = 'a1.mp3', DH_AUDIO_ALUNO = now()
                WHERE ID_ALUNO = @a1 AND ID_MEMO_RECORDING = @id", new { a1, id });
            // obtem_recording_corrigir shows the audio the student sent.
            Assert.Equal("a1.mp3", s.obtem_recording_corrigir(a1, id, turma).DS_AUDIO_ALUNO);
            // The same reply, with an audio attachment, goes to a1 and to a2.
            foreach (long a in new[] { a1, a2 })
                s.enviar_mensagem(new tb_recording_mensagem { ID_MEMO_RECORDING = id, ID_ALUNO = a, CODIGO_TURMA = turma, DS_MSG = "Bom", TP_ANEXO = 1, DS_ANEXO = "c.mp3" });
            tb_recording_mensagem m = s.obtem_lista_mensagens_recording(a1, id, turma).Single();
            // a1's message shows situation 3 (a1 had sent audio), FL_DIR 2 for a reply, and the
            // teacher from the session.
            Assert.Equal(new long?[] { 3, 2, prof }, new[] { m.ID_SITUACAO, m.FL_DIR, m.ID_PROFESSOR });
            Assert.Equal("c.mp3", m.DS_ANEXO);
            tb_recording c = s.listar_recording_correcao(a1, turma, "Grava").list.Single();
            // The correction listing shows a1 in situation 3 with one message.
            Assert.Equal(new long?[] { 3, 1 }, new[] { c.ID_SITUACAO, c.QTD_MSG });
            // a2 sent no audio, so a2 stays in situation 1 although a2 got the same reply.
            Assert.Equal(1, s.listar_recording_correcao(a2, turma, null).list.Single().ID_SITUACAO);
        }

        [Fact]
        public void homework_aluno_libera_lista_e_mensagens()
        {
            long nivel = Base.nivel();
            long turma = Base.turma(nivel);
            long a1 = Base.aluno(turma), a2 = Base.aluno(turma);
            // Two packages of two exercises each.
            long p = pacote(nivel, 2), p2 = pacote(nivel, 2);
            long prof;
            homework_aluno s = Base.servico<homework_aluno>(professor(out prof));

            // Release by class makes one row per exercise per student: 2 students × 2 exercises =
            // 4; the repeat adds 0.
            Assert.Equal(4, s.liberar_homework_turma(p, turma));
            Assert.Equal(0, s.liberar_homework_turma(p, turma));
            // Ordered by package id, p (created first, released) shows 1 and p2 shows 0.
            Assert.Equal(new long?[] { 1, 0 }, s.listar_liberacao(turma).list.OrderBy(h => h.ID_MEMO_HOMEWORK).Select(h => h.FL_LIBERADO));
            string t2 = (string)banco.valor("SELECT DS_PACOTE FROM TB_PACOTE_EXERCICIO WHERE ID_PACOTE = @p2", new { p2 });
            // Filtering by p2's title leaves p2 alone.
            Assert.Equal(p2, s.listar_liberacao(turma, t2).list.Single().ID_MEMO_HOMEWORK);
            // The four rows all start in situation 1 and are tied to the class.
            Assert.Equal(4L, banco.valor("SELECT COUNT(*) FROM TB_EXERCICIO_ALUNO WHERE ID_PACOTE = @p AND ID_SITUACAO = 1 AND ID_TURMA = @turma", new { p, turma }));
            // A new student of the class gets the whole package through liberar_aluno: one row per
            // exercise, 2.
            Assert.Equal(2, s.liberar_aluno(new tb_homework_aluno { ID_ALUNO = Base.aluno(turma), ID_MEMO_HOMEWORK = p }));

            var exercicios = s.listar_exercicio_pacote(p2).list;
            Assert.Equal(2, exercicios.Count);
            // Releasing one exercise of p2 to a1 makes one row; releasing the whole package to a1
            // next adds only the missing exercise, so it too returns 1.
            Assert.Equal(1, s.liberar_homework_aluno_exercicio(p2, exercicios[0].ID_EXERCICIO.Value, a1));
            Assert.Equal(1, s.liberar_homework_aluno(new tb_homework_aluno { ID_ALUNO = a1, ID_MEMO_HOMEWORK = p2 }));
            // a1 now has p and p2, while a2 has only p.
            Assert.Equal(2, s.listar_homework_correcao(a1, turma, null).list.Count);
            Assert.Equal(p, s.listar_homework_correcao(a2, turma, null).list.Single().ID_MEMO_HOMEWORK);
            Assert.Equal(p, s.obtem_homework_corrigir(a2, p, turma).ID_MEMO_HOMEWORK);
            // For a package not released to a2, the result is an object with a null id, not null
            // itself.
            Assert.Null(s.obtem_homework_corrigir(a2, p2, turma).ID_MEMO_HOMEWORK);

            string titulo = s.obtem_homework_corrigir(a2, p, turma).DS_TITULO;
            // A student message (FL_DIR 1), sent here through the admin service, shows as one open
            // message on the teacher's listing; the teacher's reply closes it.
            Base.servico<homework_aluno>(Base.admin()).enviar_mensagem(new tb_homework_mensagem { ID_MEMO_HOMEWORK = p, ID_ALUNO = a2, CODIGO_TURMA = turma, DS_MSG = "Dúvida", FL_DIR = 1 });
            Assert.Equal(1, s.listar(turma, titulo).list.Single().NR_MSG_ABERTAS);
            s.enviar_mensagem(new tb_homework_mensagem { ID_MEMO_HOMEWORK = p, ID_ALUNO = a2, CODIGO_TURMA = turma, DS_MSG = "Resposta" });
            Assert.Equal(0, s.listar(turma, titulo).list.Single().NR_MSG_ABERTAS);
            var msgs = s.obtem_lista_mensagens_homework(a2, p, turma);
            // The student's message has FL_DIR 1 and no teacher; the reply gets FL_DIR 2 and the
            // teacher id from the session.
            Assert.Equal(new long?[] { 1, 2 }, msgs.Select(m => m.FL_DIR));
            Assert.Equal(new long?[] { null, prof }, msgs.Select(m => m.ID_PROFESSOR));
        }

        [Fact]
        public void nota_do_homework_e_resumo_do_aluno()
        {
            long nivel = Base.nivel();
            long turma = Base.turma(nivel);
            long aluno = Base.aluno(turma);
            long p = pacote(nivel, 3);
            homework_aluno s = Base.servico<homework_aluno>(Base.admin());
            // Releases p's three exercises to the class, here just this student.
            s.liberar_homework_turma(p, turma);
            // Marks the lowest-id exercise still in situation 1 as answered with ok of tot goals,
            // so each call uses up the next exercise.
            Action<long, long> responder = (ok, tot) => banco.comando(@"UPDATE TB_EXERCICIO_ALUNO SET ID_SITUACAO = 2, NR_GOALS_OK = @ok, NR_GOALS_TOT = @tot
                WHERE ID_ALUNO = @aluno AND ID_EXERCICIO = (SELECT MIN(ID_EXERCICIO) FROM TB_EXERCICIO_ALUNO WHERE ID_ALUNO = @aluno AND ID_PACOTE = @p AND ID_SITUACAO = 1)",
                new { ok, tot, aluno, p });

            // No exercise answered yet, so there is no grade.
            Assert.Null(s.obtem_homework_nota_corrigir(aluno, p, turma));
            responder(0, 0);
            // An answer with 0 goals in total leaves the grade null.
            Assert.Null(s.obtem_homework_nota_corrigir(aluno, p, turma));
            responder(3, 4);
            // Goals over the answered exercises: 3 ok of 4 in total, 3 × 100 / 4 = 75.
            Assert.Equal(75L, s.obtem_homework_nota_corrigir(aluno, p, turma));

            long texto = Convert.ToInt64(banco.valor("INSERT INTO TB_MEMO_TEXTOS (ID_NIVEL, DS_TITULO) VALUES (@nivel, 'Texto') RETURNING ID_MEMO_TEXTO", new { nivel }));
            long texto2 = Convert.ToInt64(banco.valor("INSERT INTO TB_MEMO_TEXTOS (ID_NIVEL, DS_TITULO) VALUES (@nivel, 'Texto') RETURNING ID_MEMO_TEXTO", new { nivel }));
            // Two texts for the student, in situations 2 and 4; the summary counts both as done
            // and one as corrected.
            banco.comando("INSERT INTO TB_MEMO_TEXTOS_ALUNO (ID_ALUNO, ID_MEMO_TEXTO, ID_TURMA, ID_SITUACAO) VALUES (@aluno, @texto, @turma, 2), (@aluno, @texto2, @turma, 4)",
                new { aluno, texto, texto2, turma });
            recording_aluno ra = Base.servico<recording_aluno>(Base.admin());
            // Two recordings released, and below the lower-id one is marked sent: 2 in total, 1
            // done.
            ra.liberar_recording_turma(gravacao(nivel), turma);
            ra.liberar_recording_turma(gravacao(nivel), turma);
            banco.comando("UPDATE TB_MEMO_RECORDING_ALUNO SET ID_SITUACAO = 2 WHERE ID_ALUNO = @aluno AND ID_MEMO_RECORDING = (SELECT MIN(ID_MEMO_RECORDING) FROM TB_MEMO_RECORDING_ALUNO WHERE ID_ALUNO = @aluno)", new { aluno });

            tb_memoclass_aluno_resumo r = s.buscar_resumo_aluno(aluno, turma);
            // Exercises: 3 released, 2 answered by the two responder calls.
            Assert.Equal(new long?[] { 2, 2, 1, 2, 1, 3, 2 }, new[] { r.QTD_TEXTO_TOTAL, r.QTD_TEXTO_FEITO, r.QTD_TEXTO_CORRIGIDO,
                r.QTD_RECORD_TOTAL, r.QTD_RECORD_FEITO, r.QTD_EXERCICIO_TOTAL, r.QTD_EXERCICIO_FEITO });
        }
    }
}
