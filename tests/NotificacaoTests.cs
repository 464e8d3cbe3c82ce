/*
 * Exercises the notification service against the database: notifications are saved, scheduled for
 * students by id list or by class, delivered by enviar_nadata once their time has come, then
 * listed, marked read, answered with actions and messages, and summarized in reports. Each test
 * builds its own level, class and students through Base. The helpers entregue and FL_ENVIADO share
 * the admin-session servico field, so a test can start from a delivered notification and check the
 * per-student sent flag directly. Scheduling alone delivers nothing: enviar must be followed by
 * enviar_nadata with a send time already past.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;
using fentera.entity;
using fentera.negocio;

namespace fentera.Tests
{
    public class NotificacaoTests
    {
        /// <summary>
        /// Lower bound for the per-student listings, so anything delivered during a test is
        /// included; being static, it is fixed once when the type is initialized, not per test.
        /// </summary>
        private static readonly DateTime ontem = DateTime.Now.AddDays(-1);
        /// <summary>
        /// Service under an administrator session; xUnit builds a new instance of the class for
        /// each test, so each test gets its own.
        /// </summary>
        private readonly notificacao servico = Base.servico<notificacao>(Base.admin());

        /// <summary>
        /// A student in a class of a level made just for the caller.
        /// </summary>
        private static long novo_aluno() { return Base.aluno(Base.turma(Base.nivel())); }

        /// <summary>
        /// Saves a notification with Portuguese title and text and the English title "Notice",
        /// which acoes_e_xml_de_duas_acoes later reads back as ds_title_en; returns the new id.
        /// </summary>
        private long nova() { return servico.salvar(new tb_notificacao { DS_TITULO_PT = "Aviso " + Base.novo(), DS_TEXTO_PT = "Texto", DS_TITULO_EN = "Notice" }); }

        /// <summary>
        /// A new notification delivered (due a minute ago) to a new student.
        /// </summary>
        private long entregue(out long aluno)
        {
            aluno = novo_aluno();
            long id = nova();
            // Due a minute ago, so the enviar_nadata right after finds it already due and delivers
            // it in the same call.
            servico.enviar(id, aluno.ToString(), DateTime.Now.AddMinutes(-1));
            servico.enviar_nadata();
            return id;
        }

        /// <summary>
        /// Reads the per-student sent flag straight from TB_NOTIFICA_ALUNO, not through the
        /// service, so tests see what enviar_nadata wrote: 0 before delivery, 1 after.
        /// </summary>
        private static int FL_ENVIADO(long id, long aluno)
        {
            return Convert.ToInt32(banco.valor("SELECT FL_ENVIADO FROM TB_NOTIFICA_ALUNO WHERE ID_NOTIFICACAO = @id AND ID_ALUNO = @aluno", new { id, aluno }));
        }

        [Fact]
        public void notificacao_salvar_listar_enviar_e_lida()
        {
            long n = Base.novo();
            // FL_BOASVINDAS is set so the round trip through listar(id) can be checked for a
            // boolean flag.
            long id = servico.salvar(new tb_notificacao { DS_TITULO_PT = "Aviso " + n, DS_TEXTO_PT = "Texto", FL_BOASVINDAS = true });
            tb_notificacao salva = servico.listar(id);
            Assert.True(salva.FL_BOASVINDAS);
            salva.DS_TITULO_EN = "Notice";
            // Saving a row that already has an id updates it: the same id comes back.
            Assert.Equal(id, servico.salvar(salva));
            // Filtering by this test's own title leaves one row, which must show the English title
            // added by the second save and the situation text "Ativo".
            var lista = servico.listar(new WISEPaginacao { primeiro = 1, quantidade = 5 }, new WISEFiltro { ordenacao = "DS_TITULO_PT" }, new tb_notificacao { DS_TITULO_PT = "Aviso " + n });
            Assert.Equal("Notice", lista.list.Single().DS_TITULO_EN);
            Assert.Equal("Ativo", lista.list.Single().DS_SITUACAO);

            // Of the class, only the current students; the list may hold spaces.
            long turma = Base.turma(Base.nivel());
            // a1 stays in the class, saiu is enrolled and then made inactive on the next line, and
            // a2 sits in another class, reached only by id.
            long a1 = Base.aluno(turma), saiu = Base.aluno(turma), a2 = novo_aluno();
            banco.comando("UPDATE TB_ALUNO_TURMA SET FL_ATIVO = 0 WHERE ID_ALUNO = @saiu", new { saiu });
            // The return is the number of students scheduled: three enrolled minus the inactive
            // saiu leaves a1 alone, so 1; the extra ", 0" entry adds no one.
            Assert.Equal(1, servico.enviar_porturma(id, turma + ", 0", DateTime.Now.AddMinutes(-1)));
            // An id list with a leading space and a trailing comma still schedules exactly one
            // student.
            Assert.Equal(1, servico.enviar(id, " " + a2 + ",", DateTime.Now.AddMinutes(-1)));
            // Scheduled but not yet delivered, so the per-student listing is still empty for a1.
            Assert.Empty(servico.listar(a1, ontem));
            servico.enviar_nadata();

            // FL_LIDO comes back as the string "N" or "S", not as a boolean.
            Assert.Equal("N", servico.listar(a1, ontem).Single().FL_LIDO);
            // lida returns the rows it changed: 1 for this student and notification.
            Assert.Equal(1, servico.lida(a1, id));
            Assert.Equal("S", servico.listar(a1, ontem).Single().FL_LIDO);
            // Reading is per student: a2's copy stays unread.
            Assert.Equal("N", servico.listar(a2, ontem).Single().FL_LIDO);
            // A date a minute in the future excludes what was delivered just now, so the date
            // argument acts as a lower bound on delivery time.
            Assert.Empty(servico.listar(a1, DateTime.Now.AddMinutes(1)));
        }

        [Fact]
        public void enviar_nadata_entrega_so_quando_chega_a_data()
        {
            long aluno = novo_aluno(), id = nova();
            string token = "token-" + Base.novo();
            // A device row for the student; the token serves as device id too and is distinct, so
            // the push log can be searched for it below.
            banco.comando("INSERT INTO TB_DISPOSITIVO (DEV_UUID, DS_FCM_TOKEN, ID_ALUNO) VALUES (@token, @token, @aluno)", new { token, aluno });
            // Scheduled an hour ahead, so the next enviar_nadata must leave it unsent and
            // unlisted.
            servico.enviar(id, aluno.ToString(), DateTime.Now.AddHours(1));
            servico.enviar_nadata();
            Assert.Equal(0, FL_ENVIADO(id, aluno));
            Assert.Empty(servico.listar(aluno, ontem));

            // Moves the due time one second into the past directly in the database instead of
            // waiting an hour.
            banco.comando("UPDATE TB_NOTIFICA_ALUNO SET DH_ENVIO = now() - interval '1 second' WHERE ID_NOTIFICACAO = @id", new { id });
            // At least one rather than exactly one, since other due rows in the database may go
            // out in the same pass.
            Assert.True(servico.enviar_nadata() >= 1);
            // A second pass must not change the outcome: the row stays sent and the student still
            // sees exactly one notification.
            servico.enviar_nadata();
            Assert.Equal(1, FL_ENVIADO(id, aluno));
            Assert.Single(servico.listar(aluno, ontem));

            // Pushed once, with the notification's title, to the student's device.
            Uri push = new Uri(ConfigurationManager.AppSettings["pushUrl"]);
            using (HttpClient cliente = new HttpClient())
            {
                // The push service at pushUrl answers /fcm/sent with a JSON array of the requests
                // it received; .Result blocks because the test is synchronous.
                JArray enviados = JArray.Parse(cliente.GetStringAsync(new Uri(push, "/fcm/sent")).Result);
                // Single on the token shows the device was pushed exactly once despite the two
                // enviar_nadata passes.
                JToken pedido = enviados.Single(e => e["registration_ids"].Any(t => (string)t == token));
                Assert.Equal(servico.listar(id).DS_TITULO_PT, (string)pedido["notification"]["title"]);
            }
        }

        [Fact]
        public void sendNotification_so_com_dispositivo()
        {
            long aluno = novo_aluno();
            // With no device row the call returns false; after one is inserted for the student,
            // the same call returns true.
            Assert.False(servico.sendNotification(aluno, "Olá"));
            string token = "token-" + Base.novo();
            banco.comando("INSERT INTO TB_DISPOSITIVO (DEV_UUID, DS_FCM_TOKEN, ID_ALUNO) VALUES (@token, @token, @aluno)", new { token, aluno });
            Assert.True(servico.sendNotification(aluno, "Olá"));
        }

        [Fact]
        public void acoes_e_xml_de_duas_acoes()
        {
            // Starts from a notification already delivered to aluno, so the per-student action
            // listing has something to show.
            long id = entregue(out long aluno);
            notificacao_acao acoes = Base.servico<notificacao_acao>(Base.admin());
            // "Sim" gets an English label, icon, position 2 and level codes, but no ID_TIPO.
            long sim = acoes.salvar(new tb_notificacao_acao { ID_NOTIFICACAO = id, DS_TEXTO_PT = "Sim", DS_TEXTO_EN = "Yes", DS_ICON = "check", ID_POSICAO = 2, CD_NIVEL = "1", CD_PRX_NIVEL = "2" });
            // "Não" gets type 2 and position 1, but no English label, icon or level codes.
            long nao = acoes.salvar(new tb_notificacao_acao { ID_NOTIFICACAO = id, DS_TEXTO_PT = "Não", ID_TIPO = 2, ID_POSICAO = 1 });
            tb_notificacao_acao salva = acoes.listar(sim);
            salva.DS_ICON = "thumb_up";
            acoes.salvar(salva);
            Assert.Equal(2, acoes.listar(new WISEPaginacao { primeiro = 1, quantidade = 5 }, null, new tb_notificacao_acao { ID_NOTIFICACAO = id }).paginacao.total);
            // Listed by student, the actions come in ID_POSICAO order: nao (1) before sim (2), the
            // reverse of the order they were saved.
            Assert.Equal(new[] { nao, sim }, acoes.listar(aluno, ontem).Select(a => a.ID_ACAO.Value));

            // With 1 as the third argument the delivered notification is returned; with 2, as the
            // last line checks, nothing is.
            Notificacao n = servico.listar_notificacao(aluno, ontem, 1).Single();
            Assert.Equal(1, n.total_notificacao);
            Assert.Equal("Notice", n.ds_title_en);
            Assert.Equal(new[] { nao, sim }, n.lista_acao.Select(a => a.id_acao));
            NotificacaoAcao x = n.lista_acao[1];
            // The sim action maps to its English label, the icon as updated, tipo 1 although
            // ID_TIPO was never set, its position, both level codes and the owning notification.
            Assert.Equal(("Yes", "thumb_up", 1, 2, "1", "2", id), (x.ds_label_en, x.ds_icon, x.tipo, x.posicao, x.ds_nivel, x.ds_prx_nivel, x.id_notificacao));
            // For nao the unset fields come back as an empty English label and a next level of
            // "0".
            Assert.Equal(("", 2, "0"), (n.lista_acao[0].ds_label_en, n.lista_acao[0].tipo, n.lista_acao[0].ds_prx_nivel));
            Assert.Empty(servico.listar_notificacao(aluno, ontem, 2));
        }

        [Fact]
        public void mensagens_do_aluno_e_da_equipe()
        {
            long id = entregue(out long aluno);
            // The student gets a user of their own, linked to TB_ALUNO on the next line, so a
            // session with that user can post as the student.
            long usuario = Convert.ToInt64(banco.valor("INSERT INTO TB_SEG_USUARIO (ID_DOMINIO, CD_LOGIN) VALUES (1, @login) RETURNING ID_USUARIO", new { login = "aluno" + aluno }));
            banco.comando("UPDATE TB_ALUNO SET ID_USUARIO = @usuario WHERE ID_ALUNO = @aluno", new { usuario, aluno });
            // A session carrying only ID_USUARIO acts as the student: its messages get FL_USUARIO
            // 1, while the admin's reply m2 gets 2.
            notifica_msg do_aluno = Base.servico<notifica_msg>(new tb_seg_sessao { ID_USUARIO = usuario });
            long m1 = do_aluno.salvar(new tb_notifica_msg { ID_NOTIFICACAO = id, ID_ALUNO = aluno, DS_MENSAGEM = "Sim" });
            long m2 = Base.servico<notifica_msg>(Base.admin()).salvar(new tb_notifica_msg { ID_NOTIFICACAO = id, ID_ALUNO = aluno, DS_MENSAGEM = "Obrigado" });
            tb_notifica_msg salva = do_aluno.listar(m1);
            Assert.Equal(1, salva.FL_USUARIO);
            // listar fills DS_NOME with the sender's name, which begins "Aluno ".
            Assert.StartsWith("Aluno ", salva.DS_NOME);
            salva.DS_MENSAGEM_EN = "Yes";
            do_aluno.salvar(salva);

            Assert.Equal(2, do_aluno.listar(new WISEPaginacao { primeiro = 1, quantidade = 5 }, null, new tb_notifica_msg { ID_NOTIFICACAO = id }).paginacao.total);
            // The per-student listing returns the student's message and then the team's reply, in
            // the order they were saved.
            Assert.Equal(new long?[] { 1, 2 }, do_aluno.listar(aluno, ontem).Select(m => m.FL_USUARIO));
            var conversa = do_aluno.listar_message(id, ontem);
            // The conversation marks the student's message "S" and the team's "R", and the first
            // carries the English text added by the update.
            Assert.Equal(new[] { "S", "R" }, conversa.Select(m => m.dir));
            Assert.Equal(("Yes", m2), (conversa[0].text_en, conversa[1].id));
        }

        [Fact]
        public void relatorio_resume_e_detalha_por_aluno()
        {
            long id = entregue(out long aluno);
            long outro = novo_aluno();
            // outro is scheduled an hour ahead and so stays unsent and unread, while aluno has the
            // notification delivered and then read.
            servico.enviar(id, outro.ToString(), DateTime.Now.AddHours(1));
            servico.lida(aluno, id);
            notifica_relatorio relatorio = Base.servico<notifica_relatorio>(Base.admin());
            Assert.Equal(id, relatorio.tabela().ID_NOTIFICACAO);
            // Summary rows are per notification, so ID_ALUNO is null there.
            Assert.Null(relatorio.listar().Single(r => r.ID_NOTIFICACAO == id).ID_ALUNO);
            var detalhe = relatorio.listarDetalhe(id).OrderBy(r => r.ID_ALUNO).ToList();
            // Detail has one row per scheduled student, sorted by student id so the order is
            // fixed: aluno sent and read (1, 1), outro neither (0, 0).
            Assert.Equal(new[] { (aluno, 1L, 1L), (outro, 0L, 0L) }, detalhe.Select(r => (r.ID_ALUNO.Value, r.FL_ENVIADO.Value, r.FL_LIDO.Value)));
            Assert.Equal(id, relatorio.tabelaDetalhe(id).ID_NOTIFICACAO);
            Assert.NotNull(detalhe[0].DS_NOME);
        }

        [Fact]
        public void relatorio_detalhe_lista_todas()
        {
            long id = entregue(out long aluno);
            notifica_relatorio_detalhe detalhe = Base.servico<notifica_relatorio_detalhe>(Base.admin());
            // The detail service's tabela() must give this test's pair, and listar() must contain
            // that pair flagged as sent.
            Assert.Equal((id, aluno), (detalhe.tabela().ID_NOTIFICACAO.Value, detalhe.tabela().ID_ALUNO.Value));
            Assert.Contains(detalhe.listar(), r => r.ID_NOTIFICACAO == id && r.ID_ALUNO == aluno && r.FL_ENVIADO == 1);
        }
    }
}
