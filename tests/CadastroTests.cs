/*
 * Tests for sign-up and listing of students, student updates, classes with their CSV report,
 * teachers, levels, the general lookup lists and postcode lookup, number formatting, and devices.
 * Most services here run without a session, and staff services run as admin. Each test makes its
 * own rows through Base, so lookups by school number, email or uuid return only that test's data.
 */
using System;
using System.Linq;
using System.Text;
using Xunit;
using fentera.comum;
using fentera.entity;
using fentera.negocio;

namespace fentera.Tests
{
    public class CadastroTests
    {
        private static long dispositivo_novo()
        {
            return Base.servico<dispositivo>().fcm_salvar(new DeviceDetails { uuid = "uuid-" + Base.novo(), devmodel = "X1", fcm_token = "t1" });
        }

        [Fact]
        public void aluno_register_login_e_listar()
        {
            long turma = Base.turma(Base.nivel());
            long id = Base.aluno(turma);
            aluno servico = Base.servico<aluno>();
            string cgm = servico.listar(id).CD_MATRICULA, email = "app" + cgm + "@teste.local";
            long disp = dispositivo_novo();

            Assert.Null(servico.register_aluno(int.Parse(cgm), "errada", email, "app1", disp).ID_ALUNO);
            Assert.Null(banco.valor("SELECT ID_USUARIO FROM TB_ALUNO WHERE ID_ALUNO = @id", new { id }));

            // With the school password, register links a new app user. It returns the student with
            // the class from Base.aluno and the language passed in, and that user can then log in
            // with the email and app password.
            tb_aluno a = servico.register(int.Parse(cgm), "escola", email, "app1", disp, "en");
            Assert.Equal(id, a.ID_ALUNO);
            Assert.Equal(turma, a.ACCESS_TURMA);
            Assert.Equal("en", a.DS_LINGUA);
            Assert.Equal(a.ID_USUARIO, new seg_sessao().login(email, "app1", "127.0.0.1", 1).ID_USUARIO);
            // The device records the login email and time and is attached to the student.
            tb_dispositivo d = Base.servico<dispositivo>().listar(disp);
            Assert.Equal(email, d.DS_ULT_LOGIN);
            Assert.NotEmpty(d.DT_ULT_LOGIN);
            Assert.Equal(id, Convert.ToInt64(banco.valor("SELECT ID_ALUNO FROM TB_DISPOSITIVO WHERE ID_DISPOSITIVO = @disp", new { disp })));

            // Registering again refreshes the same user.
            Assert.Equal(a.ID_USUARIO, servico.register_aluno(int.Parse(cgm), "escola", email, "app2", disp).ID_USUARIO);
            Assert.NotNull(new seg_sessao().login(email, "app2", "127.0.0.1", 1));

            WISELista<tb_aluno> lista = servico.listar(new WISEPaginacao { primeiro = 1, quantidade = 10 }, new WISEFiltro { ordenacao = "DS_NOME" }, new tb_aluno { CD_MATRICULA = cgm });
            Assert.Equal(1, lista.paginacao.total);
            Assert.Equal(0, lista.list[0].EX_TOTAL);
            // update_lingua returns the number of rows changed.
            Assert.Equal(1, servico.update_lingua(id, "pt"));
            // Saving back the record that listar gives keeps the stored birthday.
            tb_aluno registro = servico.listar(id);
            registro.DT_ANIVERSARIO = new DateTime(2011, 7, 8);
            servico.salvar(registro);
            // Saving an unchanged record loaded by listar must not clear the birthday set just
            // before.
            servico.salvar(servico.listar(id));
            Assert.Equal("2011-07-08", banco.valor("SELECT DT_ANIVERSARIO::text FROM TB_ALUNO WHERE ID_ALUNO = @id", new { id }));
            Assert.Equal(turma, servico.listarTurmas(id).Single().CODIGO);
            // The level from registration leads back to the student's class in the level's select
            // list.
            Assert.Contains(servico.turmaListNivalwise((int)a.NIVEL.Value), s => s.value == turma.ToString());
        }

        [Fact]
        public void getUpdates_antes_e_depois_da_busca()
        {
            long nivel = Base.nivel();
            long turma = Base.turma(nivel);
            long id = Base.aluno(turma);
            aluno servico = Base.servico<aluno>();
            // A new student has no updates.
            Assert.Empty(servico.getUpdates(id));

            // A text for the student's level, then a sent notification. The expected order is
            // "texto" before "notificacao".
            banco.comando(@"WITH t AS (INSERT INTO TB_MEMO_TEXTOS (ID_NIVEL, DS_TITULO) VALUES (@nivel, 'T') RETURNING ID_MEMO_TEXTO)
                INSERT INTO TB_MEMO_TEXTOS_ALUNO (ID_ALUNO, ID_MEMO_TEXTO, ID_TURMA) SELECT @id, ID_MEMO_TEXTO, @turma FROM t", new { id, nivel, turma });
            banco.comando(@"WITH n AS (INSERT INTO TB_NOTIFICACAO (DS_TITULO_PT) VALUES ('N') RETURNING ID_NOTIFICACAO)
                INSERT INTO TB_NOTIFICA_ALUNO (ID_NOTIFICACAO, ID_ALUNO, DH_ENVIO, FL_ENVIADO) SELECT ID_NOTIFICACAO, @id, now(), 1 FROM n", new { id });
            Assert.Equal(new[] { "texto", "notificacao" }, servico.getUpdates(id));

            // Last-search rows for areas 1 and 5, recorded after those items, hide both.
            banco.comando("INSERT INTO TB_ALUNO_ULT_BUSCA (ID_ALUNO, ID_TURMA, TP_AREA) VALUES (@id, @turma, 1), (@id, @turma, 5)", new { id, turma });
            Assert.Empty(servico.getUpdates(id));

            // A checkpoint exercise package assigned after the searches shows up as "checkpoint".
            banco.comando(@"WITH p AS (INSERT INTO TB_PACOTE_EXERCICIO (DS_PACOTE, ID_NIVEL, FL_CHECKPOINT) VALUES ('P', @nivel, 1) RETURNING ID_PACOTE),
                e AS (INSERT INTO TB_EXERCICIO (DS_TITULO) VALUES ('E') RETURNING ID_EXERCICIO)
                INSERT INTO TB_EXERCICIO_ALUNO (ID_ALUNO, ID_EXERCICIO, ID_PACOTE, ID_TURMA) SELECT @id, ID_EXERCICIO, ID_PACOTE, @turma FROM p, e", new { id, nivel, turma });
            Assert.Equal(new[] { "checkpoint" }, servico.getUpdates(id));
            Assert.Equal(1, servico.listar(id).EX_TOTAL);
        }

        [Fact]
        public void turma_listar_e_relatorio_csv()
        {
            long prof = Base.professor();
            long nivel = Base.nivel();
            long t1 = Base.turma(nivel, prof), t2 = Base.turma(nivel, prof);
            Base.aluno(t1);
            Base.aluno(t1);
            turma servico = Base.servico<turma>(Base.admin());
            Assert.Equal(2, servico.listar(t1).QT_ALUNOS);
            // Both classes of the teacher, in creation order; their codes increase because they
            // come from Base.novo.
            Assert.Equal(new long?[] { t1, t2 }, servico.listarByProfessor(prof).list.Select(t => t.CODIGO));
            Assert.Equal(1, servico.listar(new WISEPaginacao { primeiro = 1, quantidade = 5 }, null, new tb_turma { CODIGO = t2 }).paginacao.total);

            // The report is UTF-8 text with CRLF line ends: a header and one line per class, three
            // lines for two classes.
            string[] linhas = Encoding.UTF8.GetString(servico.relatorio_turmas(prof)).Split("\r\n", StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(3, linhas.Length);
            Assert.StartsWith("Código;Turma;Nível", linhas[0]);
            // Fields are separated by ';'. t1 has 2 students, and the empty fields stay empty.
            Assert.Equal(t1 + ";Turma " + t1 + ";Nível " + nivel + ";;ATIVA;;2", linhas[1]);
        }

        [Fact]
        public void professor_salvar_e_registrar()
        {
            professor servico = Base.servico<professor>(Base.admin());
            string email = "prof" + Base.novo() + "@teste.local";
            long id = servico.salvar(new tb_professor { DS_NOME = "Prof", DS_EMAIL = email, FL_COORDENADOR = true });
            tb_professor p = servico.listar(id);
            Assert.True(p.FL_COORDENADOR);
            // A new teacher reads back as "Ativo".
            Assert.Equal("Ativo", p.DS_SITUACAO);

            // registrar creates a user whose login is the teacher's email, flagged to change
            // password, and links it. A second call returns the same user.
            long usuario = servico.registrar((int)id);
            Assert.Equal(usuario, servico.listar(id).ID_USUARIO);
            Assert.Equal(email, banco.valor("SELECT CD_LOGIN FROM TB_SEG_USUARIO WHERE ID_USUARIO = @usuario AND FL_TROCARSENHA = 1", new { usuario }));
            Assert.Equal(usuario, servico.registrar((int)id));
            Assert.Single(servico.listar(null, null, new tb_professor { DS_EMAIL = email }).list);
        }

        [Fact]
        public void nivel_salvar_com_proximo_codigo()
        {
            nivel servico = Base.servico<nivel>(Base.admin());
            // The anonymous object is built before the query runs, so the level made by
            // Base.nivel() already exists when MAX is read. @n > 0 holds for any positive code.
            long maior = Convert.ToInt64(banco.valor("SELECT MAX(CODIGO) FROM TB_ACCESS_NIVEIS WHERE @n > 0", new { n = Base.nivel() }));
            // With no ID_NIVEL, salvar takes the next code: a maximum of 5000 gives 5001.
            long codigo = servico.salvar(new tb_nivel { DS_NIVEL = "Novo " + maior });
            Assert.Equal(maior + 1, codigo);
            Assert.Equal("Novo " + maior, servico.listar(codigo).DS_NIVEL);
            // Create maps the NIVEL column to DS_NIVEL.
            Assert.Equal("Novo " + maior, tb_nivel.Create(banco.tabela("SELECT CODIGO, NIVEL FROM TB_ACCESS_NIVEIS WHERE CODIGO = @codigo", new { codigo })).DS_NIVEL);
            // With ID_NIVEL set, salvar renames the existing level, and the search by the new name
            // finds the same code.
            servico.salvar(new tb_nivel { ID_NIVEL = codigo, DS_NIVEL = "Outro " + maior });
            Assert.Equal(codigo, servico.listar(null, null, new tb_mytext { DS_NIVEL = "Outro " + maior }).list.Single().ID_NIVEL);
        }

        [Fact]
        public void geral_listas_e_cep()
        {
            geral servico = Base.servico<geral>();
            // One entry for each of Brazil's 27 federative units.
            Assert.Equal(27, servico.selectlistUF().Count);
            Assert.Contains(servico.selectlistDominio(), d => d.value == "1");
            // At most six digits, padded to eight and split after the fifth: 123456 becomes
            // "00123-456". ON CONFLICT keeps a repeat postcode from failing.
            long cep = Base.novo() % 1000000;
            banco.comando("INSERT INTO TB_CEP (CD_CEP, DS_LOGRADOURO, DS_CIDADE, CD_UF) VALUES (@cep, 'Rua A', 'Curitiba', 'PR') ON CONFLICT DO NOTHING", new { cep });
            string texto = cep.ToString("00000000").Insert(5, "-");
            WISEEndereco e = servico.getCEP(texto);
            Assert.Equal(texto, e.cep);
            Assert.Equal("Curitiba", e.cidade);
            // An unknown postcode and an empty string both give an address with a null cep.
            Assert.Null(servico.getCEP("99999-999").cep);
            Assert.Null(servico.getCEP("").cep);
        }

        [Fact]
        public void formatadados_decimais_e_documento_vazio()
        {
            // Thousands use '.' and decimals use ','. The digit count defaults to 2, and getDouble
            // reads the text back to the same value.
            Assert.Equal(("1.234", "1.234,5", "1.234,56"), (FormataDados.getStrDouble(1234, 0), FormataDados.getStrDouble(1234.5, 1), FormataDados.getStrDouble(1234.56)));
            Assert.Equal(1234.5, FormataDados.getDouble(FormataDados.getStrDouble(1234.5, 1)));
            Assert.Null(FormataDados.getCnpjCpf(""));
        }

        [Fact]
        public void dispositivo_fcm_e_salvar()
        {
            dispositivo servico = Base.servico<dispositivo>(Base.admin());
            long id = dispositivo_novo();
            tb_dispositivo d = servico.listar(id);
            // The same uuid with a new token returns the same id. It updates the token and keeps
            // the stored model.
            Assert.Equal(id, servico.fcm_salvar(new DeviceDetails { uuid = d.DEV_UUID, fcm_token = "t2" }));
            d = servico.listar(id);
            Assert.Equal("t2", d.DS_FCM_TOKEN);
            Assert.Equal("X1", d.DEV_MODEL);

            d.DEV_MODEL = "X2";
            // salvar returns the id, and the change can be found by a uuid filter.
            Assert.Equal(id, servico.salvar(d));
            Assert.Equal("X2", servico.listar(null, null, new tb_dispositivo { DEV_UUID = d.DEV_UUID }).list.Single().DEV_MODEL);
        }
    }
}
