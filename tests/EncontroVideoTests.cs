/*
 * Tests for live meetings, recorded videos, chat channels and the sync from the cdb_ source
 * tables, each run through its service as admin. They build teachers with app users and school
 * numbers, classes and students, and pass table-valued input as DataTables. They check how the
 * stored rows, student views and counters change as the tests save, answer, publish, delete and
 * sync. The sync test also checks that the queue is used up once.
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
    public class EncontroVideoTests
    {
        /// <summary>
        /// A teacher with an app user of domain 1 and a school number (CD_MATRICULA = cgm).
        /// </summary>
        private static (long prof, long usuario, long cgm) professor_usuario()
        {
            // The school number is stored as text in CD_MATRICULA and is what the sync test
            // matches source rows of type 'P' against.
            long prof = Base.professor(), cgm = Base.novo();
            long usuario = Convert.ToInt64(banco.valor("INSERT INTO TB_SEG_USUARIO (ID_DOMINIO, CD_LOGIN) VALUES (1, @login) RETURNING ID_USUARIO", new { login = "p" + cgm }));
            banco.comando("UPDATE TB_PROFESSOR SET ID_USUARIO = @usuario, CD_MATRICULA = @m WHERE ID_PROFESSOR = @prof", new { usuario, m = cgm.ToString(), prof });
            return (prof, usuario, cgm);
        }

        [Fact]
        public void encontro_salvar_listar_e_resposta_vista_em_listar_aluno()
        {
            var (prof, usuario, _) = professor_usuario();
            long nivel = Base.nivel(), turma = Base.turma(nivel, prof), aluno = Base.aluno(turma);
            encontro s = Base.servico<encontro>(Base.admin());
            // Table-valued inputs: the classes (ID_TURMA), and the occurrences as text columns for
            // id, ISO start time and minutes.
            DataTable turmas = new DataTable(), ocorrencias = new DataTable();
            turmas.Columns.Add("ID_TURMA", typeof(long));
            turmas.Rows.Add(turma);
            ocorrencias.Columns.Add("occurrence_id");
            ocorrencias.Columns.Add("start_time");
            ocorrencias.Columns.Add("duration");
            ocorrencias.Rows.Add("1", "2030-01-01T10:00:00", "90");
            string titulo = "Encontro " + Base.novo();
            ZoomEncontro m = new ZoomEncontro { ds_titulo = titulo, id_nivel = nivel, dt_iniciar = new DateTime(2030, 1, 1, 10, 0, 0), tipo = (int)EncontroTipo.recurring, duracao = 90,
                juntar_url = "https://zoom.us/j/1", id_professor = prof, id_usuario = usuario, ut_turma = turmas, ut_encontro = ocorrencias };
            // A recurring 90-minute meeting with one occurrence, for one class.
            long id = s.salvar(m);

            // An update replaces the occurrences.
            m.id_encontro = id;
            m.ds_descr = "Revisão";
            // A second occurrence is added before saving again. Two stored rows show the save
            // replaced the occurrences; appending would have left three.
            ocorrencias.Rows.Add("2", "2030-01-08T10:00:00", "90");
            Assert.Equal(id, s.salvar(m));
            Assert.Equal(2L, banco.valor("SELECT COUNT(*) FROM TB_ENCONTRO_OCORRENCIA WHERE ID_ENCONTRO = @id", new { id }));
            EncontroDetalhe d = s.encotro_detalhe(id);
            // The classes come back as comma text, and the 90 minutes split into 1 hour and 30
            // minutes.
            Assert.Equal((turma.ToString(), "Revisão", 1, 30, usuario), (d.id_turmas, d.ds_descr, d.hours, d.minutes, d.id_usuario));

            Encontro e = s.listar(new Encontro { ds_titulo = titulo, id_professor = prof }, 1).list.Single();
            // A new meeting reads "Agendado", and the admin session sees it as admin.
            Assert.Equal((id, "Agendado", true, 1), (e.id_encontro, e.status, e.is_admin, e.row_count));
            Assert.Contains(s.selectlist_professor(), p => p.value == usuario.ToString());
            Assert.Equal(prof, s.professor_detalhe(usuario).id_professor);
            Assert.Equal(3, s.selectlist_recurrence().Count);
            Assert.Contains(s.selectlist_timezone(), z => z.value == "America/Sao_Paulo");

            Assert.Null(s.listar_encontro_aluno(aluno, 0, titulo, 1).Single().invitar_situacao);
            Assert.Equal("Sem resposta", s.listar_aluno(id).Single().ds_situacao);
            // Answer 2 shows as "Recusado" in the teacher's list, and the student still gets the
            // join link.
            Assert.Equal(1, s.respond_encontro_invitar(id, new RespondInvitar { id_aluno = aluno, situacao = 2, id_device = "d1" }));
            EncontroAluno ea = s.listar_encontro_aluno(aluno, (int)turma, null, 1).Single();
            Assert.Equal((2, "https://zoom.us/j/1"), (ea.invitar_situacao, ea.ds_juntar_url));
            Assert.Equal("Recusado", s.listar_aluno(id).Single().ds_situacao);

            // After delete, the student no longer sees the meeting.
            Assert.Equal(1, s.delete_encontro(id));
            Assert.Empty(s.listar_encontro_aluno(aluno, 0, titulo, 1));
        }

        [Fact]
        public void video_publicado_com_link_assinado_e_visualizacoes()
        {
            long turma = Base.turma(Base.nivel()), aluno = Base.aluno(turma);
            video s = Base.servico<video>(Base.admin());
            string titulo = "Vídeo " + Base.novo();
            // The class list is saved with a trailing comma and read back as just the code.
            long id = s.add_video(new tb_video_recordings { TITLE = titulo, MEDIA_NAME = "aula.mp4", ID_TURMA_LIST = turma + "," }).ID_VIDEO_RECORDING.Value;
            Assert.Equal(turma.ToString(), s.detail((int)id).ID_TURMA_LIST);
            // An unpublished video is hidden from the student.
            Assert.Empty(s.listar_video_aluno(aluno, titulo, 1));

            Assert.Equal(1, s.publish_unpublish(id, 1, true));
            // The student's link is an https URL for key video/<media name> with a Signature
            // parameter.
            string link = s.listar_video_aluno(aluno, titulo, 1).Single().ds_video;
            Assert.StartsWith("https://", link);
            Assert.Contains("video/aula.mp4", link);
            Assert.Contains("Signature=", link);
            string[] links = new string[400];
            // 400 links are signed in parallel, and each must keep its own key, so concurrent
            // signing does not mix requests.
            System.Threading.Tasks.Parallel.For(0, links.Length, i => links[i] = VideoAluno.GeneratePreSignedURL("aula" + i + ".mp4", 1));
            Assert.All(Enumerable.Range(0, links.Length), i => Assert.Contains("video/aula" + i + ".mp4?", links[i]));

            // One partial view and one complete view count as viewCount 2 and completeViewCount 1.
            s.update_view_count(id, false, aluno);
            s.update_view_count(id, true, aluno);
            Video v = s.listar(new Video { titulo = titulo }, 1, 3).list.Single();
            Assert.Equal((2, 1, true), (v.viewCount, v.completeViewCount, v.is_publish));
            // delete returns the media name, and null when the video is already gone.
            Assert.Equal("aula.mp4", s.delete(id));
            Assert.Null(s.delete(id));
        }

        [Fact]
        public void chat_canal_criado_duas_vezes_e_listas()
        {
            var (prof, usuario, _) = professor_usuario();
            long turma = Base.turma(Base.nivel(), prof), aluno = Base.aluno(turma);
            chat s = Base.servico<chat>(Base.admin());
            criarChatChannel pedido = new criarChatChannel { ID_ALUNO = aluno, ID_PROFESSOR = prof };
            string id = s.criar_chat_channel(pedido);
            // Asking again for the same student and teacher returns the existing channel.
            Assert.Equal(id, s.criar_chat_channel(pedido));
            string grupo = s.criar_chat_channel(new criarChatChannel { ID_TURMA = turma, IS_GROUP = true });
            Assert.NotEqual(id, grupo);

            s.atualizar_last_message(new atualizarLastMsg { ID_CHANNEL = long.Parse(id), MESSAGE = "olá" });
            // The class's group channel is also found by the name "turma_" + class code.
            s.atualizar_last_message(new atualizarLastMsg { CHANNEL_NOME = "turma_" + turma, MESSAGE = "oi, turma" });
            var doAluno = s.listar_aluno_chatChannel(aluno);
            // The student's channels are listed with the group first, each with its last message.
            // The receiver is the class for the group and the teacher for the direct channel.
            Assert.Equal(new[] { grupo, id }, doAluno.Select(c => c.ID.ToString()));
            Assert.Equal(("oi, turma", turma), (doAluno[0].DURAR_MESSAGE, doAluno[0].ID_RECEPTOR));
            Assert.Equal(("olá", prof), (doAluno[1].DURAR_MESSAGE, doAluno[1].ID_RECEPTOR));

            // The teacher's list is found by user id. With 2 instead of 1 as the second argument
            // it is empty.
            var doProfessor = s.listar_professor_chatChannel(usuario, 1);
            Assert.Equal(new[] { grupo, id }, doProfessor.Select(c => c.ID.ToString()));
            Assert.Equal(aluno, doProfessor[1].ID_RECEPTOR);
            Assert.Empty(s.listar_professor_chatChannel(usuario, 2));
        }

        [Fact]
        public void sync_aplica_a_fila_uma_vez()
        {
            var (prof, _, pcgm) = professor_usuario();
            // The source codes are new numbers. velha is an existing class that the student is
            // moved out of.
            long cgm = Base.novo(), turma = Base.novo(), nivel = Base.novo(), unidade = Base.novo(), velha = Base.turma(Base.nivel());
            var p = new { cgm, turma, nivel, unidade, velha, pcgm };
            // Fills the cdb_ source tables: unit, level, class, student, enrollments in the old
            // class for the student and in the new class for the teacher (type 'P'), a transfer, a
            // diary row and a report card, then an ACTION 3 row for the level.
            int linhas = banco.comando(@"INSERT INTO cdb_unidades (CODIGO, UNIDADE) VALUES (@unidade, 'Centro');
                INSERT INTO cdb_niveis (CODIGO, NIVEL) VALUES (@nivel, 'Básico');
                INSERT INTO cdb_turmas (CODIGO, DESCRICAO, NIVEL, STATUS) VALUES (@turma, 'Turma sync', @nivel, 'ATIVA');
                INSERT INTO cdb_alunos (CGM, NOME, SENHA_MD5) VALUES (@cgm, 'Fulano', md5('x'));
                INSERT INTO cdb_usuariosturmas (CGM, TURMA, TIPO, TIPOMATRICULA) VALUES (@cgm, @velha, 'A', '2'), (@pcgm, @turma, 'P', NULL);
                INSERT INTO cdb_transferencias (CGM, TURMA_ANTERIOR, TURMA_ATUAL) VALUES (@cgm, @velha, @turma);
                INSERT INTO cdb_diario (CGM, DATA, SITUACAO) VALUES (@cgm, '2030-01-01', 'Presente');
                INSERT INTO cdb_boletim (CGM, TURMA, BIMESTRE, MEDIAFINALF) VALUES (@cgm, @turma, 1, 9.5);
                INSERT INTO cdb_niveis (ACTION, CODIGO) VALUES (3, @nivel)", p);
            dbsite s = Base.servico<dbsite>(Base.admin());
            // The first sync must report at least as many changes as the insert returned.
            Assert.True(s.sync_triggered() >= linhas);

            DataRow r = banco.tabela(@"SELECT (SELECT ID_PROFESSOR FROM TB_ACCESS_TURMAS WHERE CODIGO = @turma) AS prof,
                   (SELECT string_agg(at.ACCESS_TURMA || ':' || at.FL_ATIVO || ':' || at.FL_TIPOMATRICULA, ',' ORDER BY at.FL_ATIVO)
                      FROM TB_ALUNO_TURMA at JOIN TB_ALUNO a ON a.ID_ALUNO = at.ID_ALUNO WHERE a.CD_MATRICULA = @cgm::text) AS matriculas,
                   (SELECT SITUACAO FROM TB_DIARIO WHERE CGM = @cgm) AS diario,
                   (SELECT MEDIAFINALF FROM TB_BOLETIM WHERE CGM = @cgm AND TURMA = @turma) AS boletim,
                   (SELECT COUNT(*) FROM TB_ACCESS_NIVEIS WHERE CODIGO = @nivel) + (SELECT COUNT(*) FROM TB_ACCESS_UNIDADES WHERE CODIGO = @unidade) AS codigos", p).Rows[0];
            // The class's teacher is found through the 'P' enrollment, whose number matches the
            // teacher's CD_MATRICULA.
            Assert.Equal(prof, Convert.ToInt64(r["prof"]));
            // After the transfer the old enrollment is inactive (0) and the new one is active (1),
            // and both carry enrollment type 2.
            Assert.Equal(velha + ":0:2," + turma + ":1:2", r["matriculas"]);
            // The diary and report card are copied, and the level and unit counts add up to 1.
            Assert.Equal(("Presente", 9.5, 1L), (r["diario"], r["boletim"], r["codigos"]));
            // A second sync finds nothing left to apply.
            Assert.Equal(0, s.sync_triggered());
        }
    }
}
