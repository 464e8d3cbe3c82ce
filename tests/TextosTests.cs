/*
 * Tests the writing-text services against a live database through the Base helpers, with banco
 * used for raw SQL where no service call sets up or reads back the needed rows. The tests cover
 * saving and listing texts, releasing them to classes and students, and the student–teacher
 * message exchange with the situation values each step leaves. They also cover per-teacher pending
 * counts and the QR session store keyed by IP and code. Each test creates its own level, class and
 * students, so exact totals rely on that level holding only the rows the test adds.
 */
using System;
using System.Linq;
using Xunit;
using fentera.entity;
using fentera.negocio;

namespace fentera.Tests
{
    public class TextosTests
    {
        /// <summary>
        /// The level is appended to the title, so level 5 gives "Carta 5"; later filters pass
        /// "carta" in lower case and still find it.
        /// </summary>
        private static long novo_texto(long nivel, string titulo = "Carta")
        {
            return Base.servico<texto>(Base.admin()).salvar(new tb_mytext { ID_NIVEL = nivel, DS_TITULO = titulo + " " + nivel, DS_INTRO = "Escreva" });
        }

        /// <summary>
        /// Reads the student's situation for one text straight from the release table, so a test
        /// can check the value each service call leaves behind.
        /// </summary>
        private static long situacao(long aluno, long id)
        {
            return Convert.ToInt64(banco.valor("SELECT ID_SITUACAO FROM TB_MEMO_TEXTOS_ALUNO WHERE ID_ALUNO = @aluno AND ID_MEMO_TEXTO = @id", new { aluno, id }));
        }

        [Fact]
        public void texto_salvar_listar_e_alterar_corrigir()
        {
            texto s = Base.servico<texto>(Base.admin());
            long nivel = Base.nivel();
            long id = novo_texto(nivel);
            // Saving with an existing ID_MEMO_TEXTO updates in place: the same id comes back and
            // the listing then shows the new title.
            Assert.Equal(id, s.salvar(new tb_mytext { ID_MEMO_TEXTO = id, ID_NIVEL = nivel, DS_TITULO = "Férias" }));
            // First page of up to five rows for this level only, newest first; the total of 1
            // shows the update did not add a row.
            WISELista<tb_mytext> lista = s.listar(new WISEPaginacao { primeiro = 1, quantidade = 5 }, new WISEFiltro { ordenacao = "DT_INCL DESC" }, new tb_mytext { ID_NIVEL = nivel });
            Assert.Equal(1, lista.paginacao.total);
            Assert.Equal("Férias", lista.list.Single().DS_TITULO);
            Assert.Equal(0, lista.list.Single().NR_MSG);
            Assert.Contains(s.selectlistNivel(), v => v.value == nivel.ToString());
            // alterar_corrigir hands back the text with ID_SITUACAO 2.
            Assert.Equal(2, s.alterar_corrigir(id).ID_SITUACAO);
            // A text to correct is no longer offered for release.
            Assert.Empty(Base.servico<texto_aluno>(Base.admin()).listar(Base.turma(nivel), null).list);
        }

        /// <summary>
        /// Sets up two class-released texts, three exercises and two recordings for one student,
        /// then checks paging, percentages and badges before and after the fetch dates are saved.
        /// </summary>
        [Fact]
        public void app_lista_percentuais_e_novidades_desde_a_ultima_busca()
        {
            texto s = Base.servico<texto>(Base.admin());
            long nivel = Base.nivel(), turma = Base.turma(nivel), aluno = Base.aluno(turma);
            long t1 = novo_texto(nivel), t2 = novo_texto(nivel);
            texto_aluno ta = Base.servico<texto_aluno>(Base.admin());
            ta.liberar_turma(t1, turma);
            ta.liberar_turma(t2, turma);
            // Only t1 is moved to situation 2; t2 keeps the situation the release gave it.
            banco.comando("UPDATE TB_MEMO_TEXTOS_ALUNO SET ID_SITUACAO = 2 WHERE ID_ALUNO = @aluno AND ID_MEMO_TEXTO = @t1", new { aluno, t1 });
            // Each tuple adds one package and exercise with the given checkpoint flag and
            // situation. The r and ra steps insert a recording only when chk is 0, so this yields
            // two recordings at situations 2 and 1 and one checkpoint exercise.
            foreach (var (chk, sit) in new[] { (0, 2), (0, 1), (1, 1) })
            {
                banco.comando(@"WITH p AS (INSERT INTO TB_PACOTE_EXERCICIO (DS_PACOTE, ID_NIVEL, FL_CHECKPOINT) VALUES ('p', @nivel, @chk) RETURNING ID_PACOTE),
                      e AS (INSERT INTO TB_EXERCICIO (DS_TITULO) VALUES ('e') RETURNING ID_EXERCICIO),
                      r AS (INSERT INTO TB_MEMO_RECORDING (ID_NIVEL, DS_TITULO) SELECT @nivel, 'r' WHERE @chk = 0 RETURNING ID_MEMO_RECORDING),
                      ra AS (INSERT INTO TB_MEMO_RECORDING_ALUNO (ID_ALUNO, ID_MEMO_RECORDING, ID_TURMA, ID_SITUACAO) SELECT @aluno, ID_MEMO_RECORDING, @turma, @sit FROM r)
                    INSERT INTO TB_EXERCICIO_ALUNO (ID_ALUNO, ID_EXERCICIO, ID_PACOTE, ID_TURMA, ID_SITUACAO) SELECT @aluno, ID_EXERCICIO, ID_PACOTE, @turma, @sit FROM p, e",
                    new { nivel, chk, aluno, turma, sit });
            }

            // Page 1 holds both texts with total_texto 2, and page 2 is empty.
            var pagina = s.listar_my_text(aluno, 1, (int)turma);
            Assert.Equal(2, pagina.Count);
            Assert.Equal(2, pagina[0].total_texto);
            Assert.Empty(s.listar_my_text(aluno, 2, (int)turma));

            MemoClassPercent p = s.memo_class_percent(aluno, (int)turma);
            // For texts and recordings, one of two rows is at situation 2, which gives 50.
            Assert.Equal((50, 50, 50), (p.texto_percent, p.recording_percent, p.homework_percent));
            MemoClassBadge b = s.memo_class_badge(aluno, (int)turma);
            // Before any fetch date is saved, the badges match every row: two texts, two
            // recordings, two non-checkpoint exercises and one checkpoint.
            Assert.Equal((2, 2, 2, 1), (b.texto_badge, b.recording_badge, b.homework_badge, b.checkpoint_badge));

            // One call per type 1 to 4, each returning 1, after which every badge drops to 0.
            for (int tipo = 1; tipo <= 4; tipo++)
                Assert.Equal(1, s.salvar_last_fetched_date(aluno, (int)turma, tipo));
            b = s.memo_class_badge(aluno, (int)turma);
            Assert.Equal((0, 0, 0, 0), (b.texto_badge, b.recording_badge, b.homework_badge, b.checkpoint_badge));
            // Pushing t2's DH_REF past the saved fetch time brings the text badge back to 1.
            banco.comando("UPDATE TB_MEMO_TEXTOS_ALUNO SET DH_REF = clock_timestamp() WHERE ID_ALUNO = @aluno AND ID_MEMO_TEXTO = @t2", new { aluno, t2 });
            Assert.Equal(1, s.memo_class_badge(aluno, (int)turma).texto_badge);
            // A student added after the releases has no rows and gets 0.
            Assert.Equal(0, s.memo_class_percent(Base.aluno(turma), (int)turma).texto_percent);
        }

        [Fact]
        public void texto_liberado_enviado_capturado_corrigido_enviado_e_finalizado()
        {
            long nivel = Base.nivel(), professor = Base.professor(), turma = Base.turma(nivel, professor), aluno = Base.aluno(turma);
            Base.aluno(turma);
            long id = novo_texto(nivel);
            texto_aluno s = Base.servico<texto_aluno>(Base.admin());
            // FL_LIBERADO is 0 before release; liberar_turma returns 2, matching the two students
            // in the class.
            Assert.Equal(0, s.listar_liberacao(turma).list.Single().FL_LIBERADO);
            Assert.Equal(2, s.liberar_turma(id, turma));
            Assert.Equal(1, s.listar_liberacao(turma, "carta").list.Single().FL_LIBERADO);
            Assert.Single(s.listar(turma, "carta").list);
            // outro also joins a second class of the same level whose NIVEL is then cleared.
            long outro = Base.aluno(turma), sem_nivel = Base.turma(nivel);
            banco.comando("UPDATE TB_ACCESS_TURMAS SET NIVEL = NULL WHERE CODIGO = @sem_nivel", new { sem_nivel });
            banco.comando("INSERT INTO TB_ALUNO_TURMA (ID_ALUNO, ACCESS_TURMA) VALUES (@outro, @sem_nivel)", new { outro, sem_nivel });
            long seq = s.liberar_aluno(new tb_mytext_aluno { ID_ALUNO = outro, ID_MEMO_TEXTO = id });
            // The class of the text's level, before a later class with no level.
            Assert.Equal(turma, Convert.ToInt64(banco.valor("SELECT ID_TURMA FROM TB_MEMO_TEXTOS_ALUNO WHERE ID_SEQ = @seq", new { seq })));
            // Releasing to the same student again returns the existing sequence rather than a new
            // row.
            Assert.Equal(seq, s.liberar_aluno(new tb_mytext_aluno { ID_ALUNO = outro, ID_MEMO_TEXTO = id }));

            // Builds a message from this student on this text in the main class; ds and dir are
            // optional.
            tb_mytext_mensagem msg(string ds = null, long? dir = null) =>
                new tb_mytext_mensagem { ID_ALUNO = aluno, ID_MEMO_TEXTO = id, CODIGO_TURMA = turma, ID_PROFESSOR = professor, DS_MSG = ds, FL_DIR = dir };
            // The steps move the situation through 1 (capture), 2 (student message with FL_DIR 1)
            // and 3 (second capture).
            s.capturar(aluno, id);
            Assert.Equal(1, situacao(aluno, id));
            var enviado = msg("My text", 1);
            enviado.DS_ANEXO = "texto.jpg";
            long m1 = s.enviar_mensagem(enviado);
            Assert.Equal(2, situacao(aluno, id));
            Assert.Equal(1, s.listar_correcao(aluno, turma, null).list.Single().NR_MSG_ABERTAS);
            Assert.Equal(m1, s.obtem_texto_corrigir(aluno, id).ID_MSG);

            s.capturar(aluno, id);
            Assert.Equal(3, situacao(aluno, id));
            // Only the teacher's unsent message can be rewritten; else nothing changes.
            var alheia = msg("Corrected");
            alheia.ID_MSG = m1;
            // m1 is the student's message, so the call returns 0.
            Assert.Equal(0, s.salvar_texto_corrigido(alheia));
            Assert.Equal(3, situacao(aluno, id));
            var correcao = msg("Corrected");
            correcao.NT_S = "8";
            // A new correction carrying grade "8" sets situation 4. While unsent, it is what
            // obtem_texto_corrigir returns, stays out of the conversation list and counts as one
            // pending item for the teacher.
            long c = s.salvar_texto_corrigido(correcao);
            Assert.Equal(4, situacao(aluno, id));
            Assert.Equal(c, s.obtem_texto_corrigir(aluno, id).ID_MSG);
            Assert.Single(s.obtem_lista_mensagens_texto(aluno, id, turma));
            Assert.Equal(1, Base.servico<mensagem>().obtem_qtd_pendentes_mytext(professor));

            // Reusing the saved id sends that same message: situation 5, FL_DIR 2, the edited text
            // and the kept grade. The open-correction list and the pending count then drop to
            // empty and 0.
            correcao.ID_MSG = c;
            correcao.DS_MSG = "Corrected!";
            Assert.Equal(c, s.enviar_texto_corrigido(correcao));
            tb_mytext_mensagem enviada = s.obtem_texto_corrigir(c);
            Assert.Equal((5L, "8", "Corrected!", 2L), (enviada.ID_SITUACAO.Value, enviada.NT_S, enviada.DS_MSG, enviada.FL_DIR.Value));
            Assert.NotNull(enviada.NM_PROFESSOR);
            Assert.Empty(s.listar_correcao(aluno, turma, null).list);
            Assert.Equal(0, Base.servico<mensagem>().obtem_qtd_pendentes_mytext(professor));

            // Finalizing with an empty message sets 6 and adds a third entry. The conversation
            // reads 1, 2, 2 in order, and the first entry keeps its attachment.
            s.finalizar_texto_mensagem(msg());
            Assert.Equal(6, situacao(aluno, id));
            var conversa = s.obtem_lista_mensagens_texto(aluno, id, turma);
            Assert.Equal(new long?[] { 1, 2, 2 }, conversa.Select(m => m.FL_DIR));
            Assert.Equal("texto.jpg", conversa[0].DS_ANEXO);
            // Only a text released to the student in that class takes messages.
            var fora = msg();
            // A new class of the same level never got the release, so sending returns 0.
            fora.CODIGO_TURMA = Base.turma(nivel);
            Assert.Equal(0, s.enviar_mensagem(fora));
        }

        [Fact]
        public void mensagens_pendentes_por_turma_e_aluno()
        {
            long nivel = Base.nivel(), professor = Base.professor(), turma = Base.turma(nivel, professor);
            long a1 = Base.aluno(turma), a2 = Base.aluno(turma), id = novo_texto(nivel);
            texto_aluno s = Base.servico<texto_aluno>(Base.admin());
            s.liberar_turma(id, turma);
            // a1 sends two student messages; a2 sends one student message and one with FL_DIR 2.
            foreach (var (aluno, dir) in new[] { (a1, 1L), (a1, 1L), (a2, 1L), (a2, 2L) })
                s.enviar_mensagem(new tb_mytext_mensagem { ID_ALUNO = aluno, ID_MEMO_TEXTO = id, CODIGO_TURMA = turma, DS_MSG = "oi", FL_DIR = dir });
            // This messenger row with TP_ORIGEM 2 for a2 is what the recording count of 1 picks
            // up.
            banco.comando("INSERT INTO TB_MEMO_MESSENGER (ID_ALUNO, TP_ORIGEM, ID_ORIGEM, ID_TURMA, FL_DIR) VALUES (@a2, 2, 1, @turma, 1)", new { a2, turma });
            // A class's text list counts that class's messages only.
            long turma2 = Base.turma(nivel), a3 = Base.aluno(turma2);
            s.liberar_turma(id, turma2);
            s.enviar_mensagem(new tb_mytext_mensagem { ID_ALUNO = a3, ID_MEMO_TEXTO = id, CODIGO_TURMA = turma2, DS_MSG = "oi", FL_DIR = 1 });
            tb_mytext t = s.listar(turma, null).list.Single();
            Assert.Equal((4L, 2L), (t.NR_MSG.Value, t.NR_MSG_ABERTAS.Value));

            mensagem m = Base.servico<mensagem>(Base.admin());
            var lista = m.obtem_lista_mensagens_pendentes(professor);
            // Sorted by student id because the list order is not asserted: a1 has 2 pending and a2
            // has 1.
            Assert.Equal(new[] { (a1, 2L), (a2, 1L) }, lista.Select(x => (x.ID_ALUNO.Value, x.QTDE.Value)).OrderBy(x => x.Item1));
            Assert.Equal(turma.ToString(), lista[0].ACCESS_TURMA);
            Assert.Equal(2, m.obtem_qtd_pendentes_mytext(professor));
            Assert.Equal(1, m.obtem_qtd_pendentes_recording(professor));
        }

        [Fact]
        public void sessao_qr_so_para_o_ip_que_pediu_e_nada_depois_de_cancelada()
        {
            // QR sessions bind to the requesting IP, and a cancelled or unknown code accepts
            // nothing afterwards.
            memo_class s = Base.servico<memo_class>();
            long aluno = Base.aluno(Base.turma(Base.nivel()));
            string code = s.getUUIDCode("10.0.0.1");
            Assert.True(Guid.TryParse(code, out _));
            // Ties the code to the student and origin 99 with a draft. Read from the same IP it
            // shows situation 2; from another IP the result is an object with a null ID_ALUNO
            // rather than null.
            s.enviaSessaoAluno(code, 7, aluno, 1, 99, "Rascunho");
            tb_seg_sessao_aluno b = s.seg_sessao_aluno("10.0.0.1", code);
            Assert.Equal((aluno, 2L, 99L, "Rascunho"), (b.ID_ALUNO.Value, b.ID_SITUACAO.Value, b.ID_ORIGEM.Value, b.DS_TEXTO));
            Assert.Null(s.seg_sessao_aluno("10.0.0.2", code).ID_ALUNO);

            // Text saved by code is readable by the 7, student, 1, 99 keys.
            s.salvaTextoAluno(code, "Da página");
            Assert.Equal("Da página", s.buscaTextoAluno(7, aluno, 1, 99));
            // After backdating the last access by 20 minutes, keepalive must bring it back within
            // a minute.
            banco.comando("UPDATE TB_SEG_SESSAO_ALUNO SET DH_ULT_ACESSO = now() - interval '20 minutes' WHERE DS_UUID = @code", new { code });
            s.keepalive(code);
            Assert.True(Convert.ToBoolean(banco.valor("SELECT DH_ULT_ACESSO > now() - interval '1 minute' FROM TB_SEG_SESSAO_ALUNO WHERE DS_UUID = @code", new { code })));

            // A second code for the same IP writes "Novo" for origin 99, which is then what the
            // lookup returns after the first code is cancelled.
            s.enviaSessaoAluno(s.getUUIDCode("10.0.0.1"), 7, aluno, 1, 99, "Novo");
            s.cancelaSessaoAluno(code);
            Assert.Equal("Novo", s.buscaTextoAluno(7, aluno, 1, 99));
            // Saving and sending on the cancelled code, or sending on an unknown code, leaves
            // situation 3, origin 99 and the earlier text. Nothing is stored for origin 100.
            s.salvaTextoAluno(code, "Depois");
            s.enviaSessaoAluno(code, 7, aluno, 1, 100, "Outro");
            s.enviaSessaoAluno("desconhecido", 7, aluno, 1, 100, "Outro");
            b = s.seg_sessao_aluno("10.0.0.1", code);
            Assert.Equal((3L, 99L, "Da página"), (b.ID_SITUACAO.Value, b.ID_ORIGEM.Value, b.DS_TEXTO));
            Assert.Null(s.buscaTextoAluno(7, aluno, 1, 100));
        }
    }
}
