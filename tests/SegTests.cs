/*
 * Tests sessions and user administration: login by password and domain, login2 by passport, action
 * permissions checked at login, impersonation, the menu shaped by permissions, password change and
 * reset, and the HTTP API with a passport header. novo_usuario makes a fresh user without
 * permissions for each test that needs one, while admin/admin123 in domain 1 is the administrator
 * the tests depend on. The last test starts the web app through WebApplicationFactory and posts
 * JSON, showing that the passport returned by login is what authorizes later calls.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Microsoft.AspNetCore.Mvc.Testing;
using Newtonsoft.Json.Linq;
using Xunit;
using fentera.entity;
using fentera.negocio;

namespace fentera.Tests
{
    public class SegTests
    {
        /// <summary>
        /// A user of domain 1 with password "senha1", no permissions and not an administrator.
        /// </summary>
        private static tb_seg_usuario novo_usuario()
        {
            long n = Base.novo();
            seg_usuario servico = Base.servico<seg_usuario>(Base.admin());
            long id = servico.salvar(new tb_seg_usuario { ID_DOMINIO = 1, DS_NOME = "Usuário " + n, CD_LOGIN = "u" + n, DS_SENHA = "senha1", DS_EMAIL = "u" + n + "@teste.local", FL_ATIVO = true });
            return servico.listar(id);
        }

        [Fact]
        public void login_abre_passaporte_e_login2_o_resolve()
        {
            tb_seg_sessao sessao = new seg_sessao().login("admin", "admin123", "127.0.0.1", 1);
            Assert.Equal("admin", sessao.CD_LOGIN);
            // A successful login also fills the last-access text.
            Assert.NotEmpty(sessao.DH_ULT_ACESSO_TEXT);

            // login2 resolves an existing passport to the same user; an unknown passport gives
            // null.
            tb_seg_sessao outra = new seg_sessao().login2(sessao.ID_PASSAPORTE, "127.0.0.1", 0, 0, "{}");
            Assert.Equal(sessao.ID_USUARIO, outra.ID_USUARIO);
            Assert.Null(new seg_sessao().login2("desconhecido", "127.0.0.1", 0, 0, "{}"));
            // A wrong password fails, and so does the right one in domain 2, so the domain is part
            // of the credential check.
            Assert.Null(new seg_sessao().login("admin", "errada", "127.0.0.1", 1));
            Assert.Null(new seg_sessao().login("admin", "admin123", "127.0.0.1", 2));
        }

        [Fact]
        public void login_com_acesso_exige_a_permissao_da_acao()
        {
            tb_seg_usuario u = novo_usuario();
            // The last two arguments ask for permission 2 and action 3; with no permission
            // granted, login returns null.
            Assert.Null(new seg_sessao().login(u.CD_LOGIN, "senha1", "127.0.0.1", 1, 2, 3));

            seg_usuario_permissao permissao = Base.servico<seg_usuario_permissao>(Base.admin());
            // Granting permission 2 with consultar, alterar and aprovar lets action 3 through.
            permissao.salvar(new vw_seg_usuario_permissao { ID_USUARIO = u.ID_USUARIO, ID_PERMISSAO = 2, FL_CONSULTAR = true, FL_ALTERAR = true, FL_APROVAR = true });
            Assert.NotNull(new seg_sessao().login(u.CD_LOGIN, "senha1", "127.0.0.1", 1, 2, 3));
            // Permission 2 does not offer action 4 (aprovar), so holding it gives nothing.
            Assert.False(permissao.listar(u.ID_USUARIO.Value, 2).FL_APROVAR);
            Assert.Null(new seg_sessao().login(u.CD_LOGIN, "senha1", "127.0.0.1", 1, 2, 4));
            // The per-user permission listing has 13 entries, though only one was granted.
            Assert.Equal(13, permissao.listar(u.ID_USUARIO.Value).list.Count);
        }

        [Fact]
        public void impersonate_so_para_administrador()
        {
            tb_seg_usuario u = novo_usuario();
            tb_seg_usuario v = novo_usuario();
            // The administrator session acts as u: the new session belongs to u.
            tb_seg_sessao como = Base.servico<seg_sessao>(Base.admin()).impersonate("admin", u.CD_LOGIN, "127.0.0.1");
            Assert.Equal(u.ID_USUARIO, como.ID_USUARIO);

            tb_seg_sessao sessao_u = new seg_sessao().login(u.CD_LOGIN, "senha1", "127.0.0.1", 1);
            // A user who is not an administrator gets null when trying to act as another.
            Assert.Null(Base.servico<seg_sessao>(sessao_u).impersonate(u.CD_LOGIN, v.CD_LOGIN, "127.0.0.1"));
        }

        [Fact]
        public void menu_mostra_o_que_as_permissoes_permitem()
        {
            tb_seg_usuario u = novo_usuario();
            // Only permission 5, for viewing.
            Base.servico<seg_usuario_permissao>(Base.admin()).salvar(new vw_seg_usuario_permissao { ID_USUARIO = u.ID_USUARIO, ID_PERMISSAO = 5, FL_CONSULTAR = true });
            tb_seg_sessao sessao = new seg_sessao().login(u.CD_LOGIN, "senha1", "127.0.0.1", 1);
            // Entries without a link are dropped before comparing; only "/textos" remains.
            var menu = new seg_sessao().getMenu(sessao).Select(m => m.DS_LINK).Where(l => l != null).ToList();
            Assert.Equal(new[] { "/textos" }, menu);
            // The administrator's menu has 16 entries, counting those without a link.
            Assert.Equal(16, new seg_sessao().getMenu(Base.admin()).Count);
        }

        [Fact]
        public void usuario_salvar_listar_e_senhas()
        {
            tb_seg_usuario u = novo_usuario();
            seg_usuario servico = Base.servico<seg_usuario>(Base.admin());
            WISELista<tb_seg_usuario> lista = servico.listar(new WISEPaginacao { primeiro = 1, quantidade = 5 }, new WISEFiltro { ordenacao = "CD_LOGIN" }, new tb_seg_usuario { CD_LOGIN = u.CD_LOGIN });
            Assert.Equal(1, lista.paginacao.total);
            Assert.Equal("Ativo", lista.list.Single().DS_SITUACAO);

            // trocarsenha checks the old password, so a wrong one returns false.
            Assert.False(servico.trocarsenha(u.ID_USUARIO.Value, "errada", "nova"));
            // The reset replaces the password, so "senha1" no longer logs in, and sets
            // FL_TROCARSENHA to 1.
            Assert.True(servico.resetarsenha(u.ID_USUARIO.Value));
            Assert.Null(new seg_sessao().login(u.CD_LOGIN, "senha1", "127.0.0.1", 1));
            Assert.Equal(1, Convert.ToInt32(banco.valor("SELECT FL_TROCARSENHA FROM TB_SEG_USUARIO WHERE ID_USUARIO = @id", new { id = u.ID_USUARIO })));

            // Writes a known password directly so trocarsenha can be given a known old one.
            banco.comando("UPDATE TB_SEG_USUARIO SET DS_SENHA = md5('temp') WHERE ID_USUARIO = @id", new { id = u.ID_USUARIO });
            Assert.True(servico.trocarsenha(u.ID_USUARIO.Value, "temp", "nova"));
            // Changing the password clears FL_TROCARSENHA.
            Assert.False(new seg_sessao().login(u.CD_LOGIN, "nova", "127.0.0.1", 1).FL_TROCARSENHA);
            Assert.False(servico.enviarsenha(u.ID_USUARIO.Value, 2));
            // Without an e-mail to send it to, the password stays.
            banco.comando("UPDATE TB_SEG_USUARIO SET DS_EMAIL = NULL WHERE ID_USUARIO = @id", new { id = u.ID_USUARIO });
            Assert.False(servico.resetarsenha(u.ID_USUARIO.Value));
            // "nova" still logs in, so the failed reset left the password as it was.
            Assert.NotNull(new seg_sessao().login(u.CD_LOGIN, "nova", "127.0.0.1", 1));
        }

        [Fact]
        public void rota_http_com_passaporte()
        {
            // WebApplicationFactory hosts the app in a test server, and CreateClient returns a
            // client wired to it.
            using (var fabrica = new WebApplicationFactory<Program>())
            using (HttpClient cliente = fabrica.CreateClient())
            {
                // Posts a JSON body and adds the ID_PASSAPORTE header only when one is given;
                // .Result blocks because the test is synchronous.
                Func<string, string, string, HttpResponseMessage> post = (url, corpo, passaporte) =>
                {
                    var req = new HttpRequestMessage(HttpMethod.Post, url) { Content = new StringContent(corpo, Encoding.UTF8, "application/json") };
                    if (passaporte != null)
                        req.Headers.Add("ID_PASSAPORTE", passaporte);
                    return cliente.SendAsync(req).Result;
                };
                // The login endpoint takes underscore-prefixed fields and wraps its result in
                // "objeto", from which the passport is read.
                JObject login = JObject.Parse(post("/api/seg_sessao/login", "{\"_userlogin\":\"admin\",\"_password\":\"admin123\",\"_ip\":\"x\",\"_dominio\":1}", null).Content.ReadAsStringAsync().Result);
                string passaporte = (string)login["objeto"]["ID_PASSAPORTE"];

                // With the passport, listing users succeeds and includes admin.
                HttpResponseMessage lista = post("/api/seg_usuario/listar", "{\"pag\":{\"primeiro\":1,\"quantidade\":100}}", passaporte);
                Assert.Equal(HttpStatusCode.OK, lista.StatusCode);
                Assert.Contains(JObject.Parse(lista.Content.ReadAsStringAsync().Result)["objeto"]["list"], u => (string)u["CD_LOGIN"] == "admin");

                // An unknown passport gets 401, while a valid passport with an unknown action gets
                // 404.
                Assert.Equal(HttpStatusCode.Unauthorized, post("/api/seg_usuario/listar", "{}", "desconhecido").StatusCode);
                Assert.Equal(HttpStatusCode.NotFound, post("/api/seg_usuario/naoexiste", "{}", passaporte).StatusCode);
            }
        }
    }
}
