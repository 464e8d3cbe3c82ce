/*
 * Integration tests for the calendar, event, blog and report-card services, all run against the
 * one shared database. Each test makes its own rows through Base and raw SQL in banco, calls a
 * service built with an admin session, and checks the models it returns. Every code, name and
 * title comes from Base.novo, so rows from earlier runs stay in place, and assertions filter down
 * to the test's own ids or titles. Events default to dates in 2031, and the calendar and meeting
 * rows use 2031 as well.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;
using fentera.comum;
using fentera.entity;
using fentera.negocio;

namespace fentera.Tests
{
    public class AgendaTests
    {
        /// <summary>
        /// Diary and report-card rows are keyed by the school number (column CGM), not by ID_ALUNO,
        /// so tests read it here before inserting those rows.
        /// </summary>
        private static long cgm(long aluno)
        {
            return Convert.ToInt64(banco.valor("SELECT CD_MATRICULA FROM TB_ALUNO WHERE ID_ALUNO = @aluno", new { aluno }));
        }

        /// <summary>
        /// Saves through the event service as admin and returns the new id. The event falls on 10
        /// May of the given year at "19:00". A null nivel is an event with no level, which test 149
        /// expects any student to see. Situacao 1 reads back as "ATIVO", and inscrever turns down
        /// situacao 2 with -2.
        /// </summary>
        private static long novo_evento(long vagas, long? nivel = null, long situacao = 1, int ano = 2031)
        {
            return Base.servico<evento>(Base.admin()).salvar(new tb_evento { DS_TITULO = "Evento", DT_EVENTO = new DateTime(ano, 5, 10), HR_EVENTO = "19:00", NR_VAGAS = vagas, ID_NIVEL = nivel, FL_SITUACAO = situacao });
        }

        [Fact]
        public void calendario_salvar_e_listar()
        {
            long aluno = Base.aluno(Base.turma(Base.nivel()));
            calendario s = Base.servico<calendario>(Base.admin());
            // listar(id) splits DT_EVENTO into day, month and year: 17 May 2031 becomes NR_DIA 17,
            // NR_MES 5, NR_ANO 2031.
            long id = s.salvar(new tb_calendario { ID_ALUNO = aluno, CD_TIPO = (int)CalendarEventTipo.evento, DT_EVENTO = new DateTime(2031, 5, 17, 9, 0, 0), DS_EVENTO = "Prova" });
            tb_calendario c = s.listar(id);
            Assert.Equal(new long?[] { 17, 5, 2031 }, new[] { c.NR_DIA, c.NR_MES, c.NR_ANO });
            c.DT_EVENTO = new DateTime(2031, 6, 2, 10, 0, 0);
            s.salvar(c);
            // A second June entry with ID_SITUACAO 2. The month and day listings below leave it
            // out (they return only the first entry), while the paged list counts it.
            s.salvar(new tb_calendario { ID_ALUNO = aluno, CD_TIPO = (int)CalendarEventTipo.aula, DT_EVENTO = new DateTime(2031, 6, 20), DS_EVENTO = "Inativo", ID_SITUACAO = 2 });

            Assert.Equal(2, s.listar(id).NR_DIA);
            Assert.Equal(id, s.listar(aluno, 6L, 2031L).Single().ID_CALENDARIO);
            Assert.Equal(id, s.listarFromSQL(aluno, 6, 2031).Single().ID_CALENDARIO);
            // The day lookup ignores the time: 18:00 on 2 June still finds the 10:00 entry, and 3
            // June finds nothing.
            Assert.Single(s.listar(aluno, new DateTime(2031, 6, 2, 18, 0, 0)));
            Assert.Empty(s.listar(aluno, new DateTime(2031, 6, 3)));
            // One row per page, ordered by DS_EVENTO. "Inativo" sorts before "Prova", so the first
            // page holds the inactive entry and the total is still 2.
            WISELista<tb_calendario> lista = s.listar(new WISEPaginacao { primeiro = 1, quantidade = 1 }, new WISEFiltro { ordenacao = "DS_EVENTO" }, new tb_calendario { ID_ALUNO = aluno });
            Assert.Equal(2, lista.paginacao.total);
            Assert.Equal("Inativo", lista.list.Single().DS_EVENTO);
            // Three types are expected, matching the evento, aula and encontro values used in
            // these tests.
            Assert.Equal(3, s.selectlistTipo().Count);
        }

        [Fact]
        public void calendario_mes_com_aula_e_encontro()
        {
            long turma = Base.turma(Base.nivel()), aluno = Base.aluno(turma), professor = Base.professor();
            // One diary row in March and one in April. listar_aula for March returns only the
            // first, with 'Presente' read as situacao 1.
            banco.comando(@"INSERT INTO TB_DIARIO (CGM, DATA, SITUACAO, DESCRICAO) VALUES (@c, '2031-03-10', 'Presente', 'Unit 3'),
                (@c, '2031-04-01', 'F', 'Unit 4')", new { c = cgm(aluno) });
            // Inserts a live meeting of the given type and start time, links it to class t, and
            // returns its id.
            Func<int, string, long, long> encontro = (tipo, inicio, t) =>
            {
                long e = Convert.ToInt64(banco.valor(@"INSERT INTO TB_ENCONTRO (DS_TITULO, DT_INICIAR, TIPO, ID_PROFESSOR, JUNTAR_URL)
                    VALUES ('Ao vivo', @inicio::timestamp, @tipo, @professor, 'http://zoom') RETURNING ID_ENCONTRO", new { inicio, tipo, professor }));
                banco.comando("INSERT INTO TB_ENCONTRO_TURMA VALUES (@e, @t)", new { e, t });
                return e;
            };
            // A scheduled meeting in March for the student's class.
            long agendado = encontro((int)EncontroTipo.scheduled, "2031-03-12 19:00", turma);
            long recorrente = encontro((int)EncontroTipo.recurring, "2031-02-01 19:00", turma);
            // A meeting for another class, which must not show up for this student.
            encontro((int)EncontroTipo.scheduled, "2031-03-13 19:00", Base.turma(Base.nivel()));
            banco.comando(@"INSERT INTO TB_ENCONTRO_OCORRENCIA (ID_ENCONTRO, ID_OCORRENCIA, DT_INICIAR) VALUES (@recorrente, 'a', '2031-03-05 19:00'),
                (@recorrente, 'b', '2031-03-19 19:00'), (@recorrente, 'c', '2031-04-02 19:00')", new { recorrente });
            // The student's answer (situacao 1) to the scheduled meeting only.
            banco.comando("INSERT INTO TB_ENCONTRO_ALUNO (ID_ENCONTRO, ID_ALUNO, SITUACAO) VALUES (@agendado, @aluno, 1)", new { agendado, aluno });
            calendario s = Base.servico<calendario>(Base.admin());

            CalendarAluno aula = s.listar_aula(aluno, 3, 2031).Single();
            Assert.Equal((10, 1, "Unit 3", (int)CalendarEventTipo.aula), (aula.dia, aula.situacao, aula.descr, aula.event_tipo));

            var encontros = s.listar_encontro(aluno, 3, 2031);
            // March holds the two recurring occurrences (5, 19) and the scheduled meeting (12),
            // sorted by day. The 2 April occurrence falls outside the month.
            Assert.Equal(new[] { 5, 12, 19 }, encontros.Select(e => e.dia));
            // Every entry carries the month's meeting count, 3 here.
            Assert.All(encontros, e => Assert.Equal((3, 2031, (int)CalendarEventTipo.encontro, 3), (e.mes, e.ano, e.event_tipo, e.total_encontros)));
            // Only the day-12 meeting has an answer, so the occurrences of the recurring one
            // report null.
            Assert.Equal(new int?[] { null, 1, null }, encontros.Select(e => e.invitar_situacao));
            Assert.StartsWith("Professor", encontros[1].ds_professor_nome);
        }

        [Fact]
        public void evento_salvar_listar_e_inscricoes()
        {
            long nivel = Base.nivel(), aluno = Base.aluno(Base.turma(nivel));
            // listar(usuario, date) takes an app user id, so the student gets a user of domain 1
            // and is linked to it on the next line.
            long usuario = Convert.ToInt64(banco.valor("INSERT INTO TB_SEG_USUARIO (ID_DOMINIO, CD_LOGIN) VALUES (1, @l) RETURNING ID_USUARIO", new { l = "ev" + Base.novo() }));
            banco.comando("UPDATE TB_ALUNO SET ID_USUARIO = @usuario WHERE ID_ALUNO = @aluno", new { usuario, aluno });
            long[] meus = { novo_evento(5, nivel), novo_evento(5), novo_evento(5, Base.nivel()), novo_evento(5, nivel, 2), novo_evento(5, nivel, 1, 2030) };
            evento s = Base.servico<evento>(Base.admin());
            tb_evento ev = s.listar(meus[0]);
            // A fresh event has no registrations, and its date text is dd/MM/yyyy.
            Assert.Equal(("ATIVO", 0L, "10/05/2031"), (ev.DS_SITUACAO, ev.NR_INSCRITOS.Value, ev.DT_EVENTO_TEXT));
            ev.DS_TITULO = "Festa";
            s.salvar(ev);
            Assert.Equal("Festa", s.listar(new WISEPaginacao { primeiro = 1, quantidade = 5 }, null, new tb_evento { ID_EVENTO = meus[0] }).list.Single().DS_TITULO);

            // Other tests' events are in the database too, so the result is cut down to this
            // test's ids before it is compared in order.
            Assert.Equal(meus.Take(2), s.listar(usuario, new DateTime(2031, 1, 1)).Select(e => e.ID_EVENTO.Value).Where(meus.Contains));
            DateTime antes = DateTime.Today.AddDays(-1);
            // inscrever returns 1 when a registration is made.
            Assert.Equal(1, s.inscrever(meus[0], aluno));
            tb_evento_aluno inscrito = s.listarAlunos(meus[0]).list.Single();
            Assert.Equal(("REGISTRADO", aluno), (inscrito.DS_SITUACAO, inscrito.ID_ALUNO.Value));
            Assert.StartsWith("Aluno", inscrito.DS_ALUNO);
            // The only event the student is registered for is meus[0], listed from yesterday
            // onward.
            Assert.Equal(meus[0], s.listarEventosInscritos(aluno, antes).Single().ID_EVENTO);
            var estado = s.listar_events((int)aluno, new DateTime(2031, 1, 1)).Rows.Cast<DataRow>().Where(r => meus.Contains(Convert.ToInt64(r["ID_EVENTO"])));
            // Of the two visible events, only the registered one has FL_INSCRICAO 1.
            Assert.Equal(new[] { 1, 0 }, estado.Select(r => Convert.ToInt32(r["FL_INSCRICAO"])));
        }

        [Fact]
        public void inscrever_em_evento_lotado_nada_muda()
        {
            long turma = Base.turma(Base.nivel()), a1 = Base.aluno(turma), a2 = Base.aluno(turma), ev = novo_evento(1);
            evento s = Base.servico<evento>(Base.admin());
            // With one place: 1 for a new registration, 0 for repeating it, -1 once the event is
            // full, -2 for an event with situacao 2.
            Assert.Equal(1, s.inscrever(ev, a1));
            Assert.Equal(0, s.inscrever(ev, a1));
            Assert.Equal(-1, s.inscrever(ev, a2));
            Assert.Equal(-2, s.inscrever(novo_evento(1, null, 2), a2));
            // The failed calls leave exactly one registration and a count of 1.
            Assert.Equal(1, s.listar(ev).NR_INSCRITOS);
            Assert.Single(s.listarAlunos(ev).list);
        }

        [Fact]
        public void cancelar_e_inscrever_de_novo()
        {
            long turma = Base.turma(Base.nivel()), a1 = Base.aluno(turma), a2 = Base.aluno(turma), ev = novo_evento(1);
            evento s = Base.servico<evento>(Base.admin());
            s.inscrever(ev, a1);
            // cancelar returns 1 the first time and 0 when nothing is left to cancel.
            Assert.Equal(1, s.cancelar(ev, a1));
            Assert.Equal(0, s.cancelar(ev, a1));
            // Cancelling keeps the registration row as "CANCELADO" and takes it out of
            // NR_INSCRITOS.
            Assert.Equal(("CANCELADO", 0L), (s.listarAlunos(ev).list.Single().DS_SITUACAO, s.listar(ev).NR_INSCRITOS.Value));
            // Registering again reuses that row (the list still has one item) and fills the single
            // place, so the second student gets -1.
            Assert.Equal(1, s.inscrever(ev, a1));
            Assert.Equal("REGISTRADO", s.listarAlunos(ev).list.Single().DS_SITUACAO);
            Assert.Equal(-1, s.inscrever(ev, a2));
            Assert.Equal(1, s.listar(ev).NR_INSCRITOS);
        }

        [Fact]
        public void blog_salvar_e_listar()
        {
            blog s = Base.servico<blog>(Base.admin());
            string titulo = "Post " + Base.novo();
            // Saved without FL_ATIVO or QT_LIKES, it reads back with 1 and 0.
            long ativo = s.salvar(new tb_blog { DS_TITULO = titulo, DS_TITULO_EN = "Post", DS_CONTENT = "Texto" });
            long inativo = s.salvar(new tb_blog { DS_TITULO = titulo + " velho", FL_ATIVO = 0 });
            tb_blog b = s.listar(ativo);
            Assert.Equal((1L, 0L), (b.FL_ATIVO.Value, b.QT_LIKES.Value));
            b.QT_LIKES = 4;
            s.salvar(b);
            // The title filter may match both posts, so the active one is picked out by id.
            Assert.Equal(4, s.listar(new WISEPaginacao { primeiro = 1, quantidade = 10 }, null, new tb_blog { DS_TITULO = titulo }).list.Single(x => x.ID_BLOG == ativo).QT_LIKES);

            DateTime ontem = DateTime.Today.AddDays(-1);
            // Listing from yesterday finds the active post and leaves out the inactive one, in
            // both the model list and the DataTable form.
            Assert.Equal(new[] { ativo }, s.listar(ontem).Select(x => x.ID_BLOG.Value).Where(id => id == ativo || id == inativo));
            Assert.Equal(new[] { ativo }, s.listar_blogs(ontem).Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r["ID_BLOG"])).Where(id => id == ativo || id == inativo));
            // A start two days ahead leaves out a post saved today.
            Assert.DoesNotContain(s.listar(DateTime.Today.AddDays(2)), x => x.ID_BLOG == ativo);
        }

        /// <summary>
        /// A student with report cards of two classes (one of a level of language "Inglês"); the
        /// result's second class's only card changed in 2023.
        /// </summary>
        private static long aluno_com_boletins(out long turma)
        {
            // A new language code and a level whose name starts with "Teens". The next two lines
            // name the language "Inglês" and attach it to the level.
            long idioma = Base.novo(), nivel = Base.nivel("Teens");
            banco.comando("INSERT INTO TB_ACCESS_IDIOMAS (CODIGO, IDIOMA) VALUES (@idioma, 'Inglês')", new { idioma });
            banco.comando("UPDATE TB_ACCESS_NIVEIS SET IDIOMA = @idioma WHERE CODIGO = @nivel", new { idioma, nivel });
            turma = Base.turma(nivel);
            banco.comando("UPDATE TB_ACCESS_TURMAS SET DATA_CRIACAO = '2024-02-01' WHERE CODIGO = @turma", new { turma });
            long aluno = Base.aluno(turma);
            // Two cards in the student's class (bimester 1 dated 31 Aug 2024 with average 8.5, and
            // bimester 3 with none) plus one bimester-1 card of 2023 in another class of the same
            // level.
            banco.comando(@"INSERT INTO TB_BOLETIM (CGM, TURMA, BIMESTRE, NIVEL, DATA, PROFESSOR, MEDIAFINAL1, DH_ALT) VALUES
                (@c, @turma, 1, @nivel, '2024-08-31', 'Ana', 8.5, now()), (@c, @turma, 3, @nivel, '2024-09-01', 'Ana', NULL, now()),
                (@c, @outra, 1, @nivel, '2023-05-01', 'Bia', 7, '2023-05-02')", new { c = cgm(aluno), turma, nivel, outra = Base.turma(nivel) });
            return aluno;
        }

        [Fact]
        public void nota_aluno_boletins_e_notas_por_turma()
        {
            long aluno = aluno_com_boletins(out long turma);
            nota_aluno s = Base.servico<nota_aluno>(Base.admin());
            // The card's class text, the language as TIPO and the class creation date all come
            // from joined tables.
            cdb_boletim b = s.listar_nota(aluno).Single(x => x.BIMESTRE == 1 && x.TURMA == turma);
            Assert.Equal(("Turma " + turma, "Inglês", "01/02/2024", 8.5), (b.DS_TURMA, b.TIPO, b.data_criacao, b.MEDIAFINAL1.Value));
            Assert.StartsWith("Teens", b.CURSO);
            Assert.Equal(3, s.listar_nota(aluno).Count);
            // From 1 Jan 2024 only the two 2024 cards are listed; the third card's date and change
            // time are both in 2023.
            Assert.Equal(2, s.listar((int)aluno, new DateTime(2024, 1, 1)).list.Count);

            // A card without a level of its own takes its class's, course name and id alike.
            banco.comando("UPDATE TB_BOLETIM SET NIVEL = NULL WHERE TURMA = @turma", new { turma });
            // One entry per class, newest first. The student's class has two cards, and its latest
            // (bimester 3) gives "2.Sem/2024". The 2023 class gives "1.Sem/2023".
            var notas = s.listar_aluno_nota(aluno, 1);
            // With NIVEL cleared on the cards, the level id must come from TB_ACCESS_TURMAS.
            Assert.Equal(banco.valor("SELECT NIVEL FROM TB_ACCESS_TURMAS WHERE CODIGO = @turma", new { turma }), (long)notas[0].id_nivel);
            Assert.StartsWith("Teens", notas[0].ds_curso);
            Assert.Equal(new[] { "2.Sem/2024", "1.Sem/2023" }, notas.Select(n => n.ds_data));
            Assert.Equal(("Ana", 2, "Inglês"), (notas[0].ds_professor, notas[0].total_nota, notas[0].tipo));
            // The second argument set to 2 gives nothing for this student.
            Assert.Empty(s.listar_aluno_nota(aluno, 2));
        }

        [Fact]
        public void boletim_texto_do_semestre()
        {
            long aluno = aluno_com_boletins(out long turma);
            var boletins = Base.servico<nota_aluno>(Base.admin()).listar_nota(aluno).Where(x => x.TURMA == turma).OrderBy(x => x.BIMESTRE);
            // The semester follows the bimester, not the date: bimester 1 dated 31 Aug 2024 still
            // reads "1.Sem/2024", and bimester 3 reads "2.Sem/2024".
            Assert.Equal(new[] { "1.Sem/2024", "2.Sem/2024" }, boletins.Select(x => x.DS_DATA));
        }
    }
}
