/*
 * Manages the platform's users. Both listar overloads read from SQL_USUARIO, which already
 * excludes deleted users. salvar inserts or updates and hashes the password inside the database
 * with md5. trocarsenha replaces the password only when the current one matches. resetarsenha
 * stores a random temporary password and mails it, and enviarsenha reaches it only for e-mail
 * delivery.
 */
using System;
using System.Configuration;
using System.Net.Mail;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// Users of the platform; passwords are kept as MD5 hex.
    /// </summary>
    public class seg_usuario : servico_base, iseg_usuario
    {
        /// <summary>
        /// DS_SITUACAO is null for any code other than 1 or 2. Because the WHERE is already
        /// present, listar(ID) appends its condition with AND.
        /// </summary>
        private const string SQL_USUARIO = @"SELECT u.ID_USUARIO, u.ID_DOMINIO, u.DS_NOME, u.CD_LOGIN, u.CD_CPF, u.ID_SITUACAO,
                   CASE u.ID_SITUACAO WHEN 1 THEN 'Ativo' WHEN 2 THEN 'Inativo' END AS DS_SITUACAO,
                   u.DS_EMAIL, u.DS_TELEFONE, u.DH_ULT_ACESSO, u.ID_USU_ATU, u.ID_PAR, u.ID_CLIENTE, u.ID_LOJA,
                   u.FL_ADMINISTRATOR, u.FL_COMERCIAL, u.FL_EXCLUIDO, u.FL_ATIVO
              FROM TB_SEG_USUARIO u WHERE u.FL_EXCLUIDO = 0";

        public WISESelect selectlist(tb_seg_usuario param = null)
        {
            // A null param or a null ID_DOMINIO takes the @ID_DOMINIO IS NULL branch and lists
            // non-deleted users of every domain.
            return SelectValue.CreateList(consultar(@"SELECT ID_USUARIO, DS_NOME FROM TB_SEG_USUARIO
                 WHERE FL_EXCLUIDO = 0 AND (@ID_DOMINIO IS NULL OR ID_DOMINIO = @ID_DOMINIO) ORDER BY DS_NOME",
                new { ID_DOMINIO = param == null ? null : param.ID_DOMINIO }), "ID_USUARIO", "DS_NOME");
        }

        public WISESelect selectlistUsuarioSituacao()
        {
            // The values are the ID_SITUACAO codes written as strings.
            return new WISESelect(new SelectValue { value = "1", text = "Ativo" }, new SelectValue { value = "2", text = "Inativo" });
        }

        public WISESelect selectlistOrdenacao()
        {
            // The values are matched exactly by listar_paginado. Anything else falls back to
            // DS_NOME.
            return new WISESelect(new SelectValue { value = "DS_NOME", text = "Nome" },
                                  new SelectValue { value = "CD_LOGIN", text = "Login" },
                                  new SelectValue { value = "DH_ULT_ACESSO DESC", text = "Último acesso" });
        }

        public WISELista<tb_seg_usuario> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_seg_usuario param = null)
        {
            // Takes no base parameters. Only the template fields filter the rows.
            return listar_paginado(SQL_USUARIO, null, pag, filtro, param, selectlistOrdenacao(), "DS_NOME", tb_seg_usuario.CreateList);
        }

        public tb_seg_usuario listar(long ID)
        {
            return tb_seg_usuario.Create(consultar(SQL_USUARIO + " AND u.ID_USUARIO = @ID", new { ID }));
        }

        public long salvar(tb_seg_usuario param)
        {
            // The bool flags are stored as 1 or 0, and a null ID_SITUACAO becomes 1.
            var valores = new
            {
                param.ID_USUARIO, param.ID_DOMINIO, param.DS_NOME, param.CD_LOGIN, param.CD_CPF,
                ID_SITUACAO = param.ID_SITUACAO ?? 1, param.DS_EMAIL, param.DS_TELEFONE, param.ID_PAR, param.ID_CLIENTE, param.ID_LOJA,
                FL_ADMINISTRATOR = param.FL_ADMINISTRATOR ? 1 : 0, FL_COMERCIAL = param.FL_COMERCIAL ? 1 : 0,
                FL_ATIVO = param.FL_ATIVO ? 1 : 0, DS_SENHA = param.DS_SENHA, ID_USU_ATU = usuario_sessao
            };
            // A null id inserts the user. The stored password is md5 of DS_SENHA, and PostgreSQL's
            // md5 of NULL is NULL.
            if (param.ID_USUARIO == null)
                return Convert.ToInt64(escalar(@"INSERT INTO TB_SEG_USUARIO (ID_DOMINIO, DS_NOME, CD_LOGIN, CD_CPF, ID_SITUACAO, DS_EMAIL,
                       DS_TELEFONE, ID_PAR, ID_CLIENTE, ID_LOJA, FL_ADMINISTRATOR, FL_COMERCIAL, FL_ATIVO, DS_SENHA, ID_USU_ATU)
                     VALUES (@ID_DOMINIO, @DS_NOME, @CD_LOGIN, @CD_CPF, @ID_SITUACAO, @DS_EMAIL, @DS_TELEFONE, @ID_PAR, @ID_CLIENTE,
                       @ID_LOJA, @FL_ADMINISTRATOR, @FL_COMERCIAL, @FL_ATIVO, md5(@DS_SENHA), @ID_USU_ATU)
                     RETURNING ID_USUARIO", valores));
            // Because md5(NULL) is NULL, a null DS_SENHA keeps the stored hash. An empty string
            // would be hashed and replace it.
            executar(@"UPDATE TB_SEG_USUARIO SET ID_DOMINIO = @ID_DOMINIO, DS_NOME = @DS_NOME, CD_LOGIN = @CD_LOGIN, CD_CPF = @CD_CPF,
                       ID_SITUACAO = @ID_SITUACAO, DS_EMAIL = @DS_EMAIL, DS_TELEFONE = @DS_TELEFONE, ID_PAR = @ID_PAR,
                       ID_CLIENTE = @ID_CLIENTE, ID_LOJA = @ID_LOJA, FL_ADMINISTRATOR = @FL_ADMINISTRATOR,
                       FL_COMERCIAL = @FL_COMERCIAL, FL_ATIVO = @FL_ATIVO, DS_SENHA = COALESCE(md5(@DS_SENHA), DS_SENHA),
                       ID_USU_ATU = @ID_USU_ATU, DH_ALT = now()
                 WHERE ID_USUARIO = @ID_USUARIO", valores);
            // Returns the id that was passed in.
            return param.ID_USUARIO.Value;
        }

        public bool trocarsenha(long ID_USUARIO, string SENHA_ATUAL, string SENHA_NOVA)
        {
            // The row matches only when the stored hash equals md5 of SENHA_ATUAL. A wrong current
            // password changes nothing and returns false. A match also clears FL_TROCARSENHA.
            return executar(@"UPDATE TB_SEG_USUARIO SET DS_SENHA = md5(@SENHA_NOVA), FL_TROCARSENHA = 0, DH_ALT = now()
                 WHERE ID_USUARIO = @ID_USUARIO AND DS_SENHA = md5(@SENHA_ATUAL)", new { ID_USUARIO, SENHA_ATUAL, SENHA_NOVA }) > 0;
        }

        /// <summary>
        /// Gives the user a new temporary password, to be changed at the next sign-in, and mails it.
        /// </summary>
        public bool resetarsenha(long ID_USUARIO)
        {
            // The first 8 hex characters of a new GUID.
            string senha = Guid.NewGuid().ToString("N").Substring(0, 8);
            // One statement stores the hash, sets FL_TROCARSENHA and returns the address. There is
            // no row when the user is missing or deleted, or has an empty or NULL e-mail, because
            // NULL <> '' is not true.
            object email = escalar(@"UPDATE TB_SEG_USUARIO SET DS_SENHA = md5(@senha), FL_TROCARSENHA = 1, DH_ALT = now()
                 WHERE ID_USUARIO = @ID_USUARIO AND FL_EXCLUIDO = 0 AND DS_EMAIL <> '' RETURNING DS_EMAIL", new { ID_USUARIO, senha });
            // Without a row, nothing was changed.
            if (email == null)
                return false;
            // Host, port and sender come from appSettings. The password is stored before the mail
            // is sent, so an exception from Send leaves the new hash in place and propagates.
            using (SmtpClient smtp = new SmtpClient(ConfigurationManager.AppSettings["smtpHost"], Convert.ToInt32(ConfigurationManager.AppSettings["smtpPort"])))
            {
                smtp.Send(ConfigurationManager.AppSettings["smtpFrom"], email.ToString(), "Nova senha",
                    "Sua senha temporária é " + senha + ". Troque-a no próximo acesso.");
            }
            return true;
        }

        /// <summary>
        /// Sends the user a new temporary password; tipoenvio 1 is e-mail, the only way there is.
        /// </summary>
        public bool enviarsenha(long ID_USUARIO, long tipoenvio)
        {
            // Because && stops early, any tipoenvio other than 1 returns false without touching
            // the password.
            return tipoenvio == 1 && resetarsenha(ID_USUARIO);
        }
    }
}
