/*
 * Signs users in and resolves their passports. login matches login, domain, active state and the
 * md5 of the password, checks the asked permission, and then opens a passport. login2 turns a
 * passport back into its user through SQL_SESSAO, checks the permission and refreshes the session.
 * impersonate opens a passport for another user of an administrator's domain. permitido is the
 * shared permission gate, and abrir_sessao is shared by login and impersonate. getMenu lists the
 * menu entries the user may consult.
 */
using System;
using System.Collections.Generic;
using System.Data;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// Sign-in: a passport (TB_SEG_SESSAO) a session, resolved again by login2.
    /// </summary>
    public class seg_sessao : servico_base, iseg_sessao
    {
        /// <summary>
        /// The join keeps only active, non-deleted users. Once a user is disabled, a read of that
        /// user's passport returns no row.
        /// </summary>
        private const string SQL_SESSAO = @"SELECT s.ID_PASSAPORTE, u.ID_USUARIO, u.ID_DOMINIO, u.ID_PAR, u.ID_CLIENTE, u.CD_LOGIN,
                   u.DH_ULT_ACESSO, u.FL_TROCARSENHA
              FROM TB_SEG_SESSAO s JOIN TB_SEG_USUARIO u ON u.ID_USUARIO = s.ID_USUARIO
             WHERE s.ID_PASSAPORTE = @ID_PASSAPORTE AND u.FL_ATIVO = 1 AND u.FL_EXCLUIDO = 0";

        /// <summary>
        /// The position maps cd_acao to a column. For example, cd_acao 2 gives ACOES[1],
        /// FL_INCLUIR, and the query also needs FL_INCLUIR_ATIVO = 1. Column names come only from
        /// this array.
        /// </summary>
        private static readonly string[] ACOES = { "FL_CONSULTAR", "FL_INCLUIR", "FL_ALTERAR", "FL_APROVAR", "FL_ENCAMINHAR", "FL_CHECAR_DOC" };

        /// <summary>
        /// Whether the user may do action cd_acao (1 consultar .. 6 checar documento) of permission
        /// cd_acesso; no permission asked (0) always may, and an administrator may everything.
        /// </summary>
        private static bool permitido(long ID_USUARIO, int cd_acesso, int cd_acao)
        {
            // A cd_acesso of 0 or below skips the check.
            if (cd_acesso <= 0)
                return true;
            // Values outside 1..6 are refused before the array is indexed.
            if (cd_acao < 1 || cd_acao > ACOES.Length)
                return false;
            // Yields a row when the user is an administrator, or when the view holds both the
            // action flag and its _ATIVO flag set to 1 for this permission.
            object ok = escalar(@"SELECT 1 FROM TB_SEG_USUARIO u
                 WHERE u.ID_USUARIO = @ID_USUARIO AND (u.FL_ADMINISTRATOR = 1 OR EXISTS (
                       SELECT 1 FROM VW_SEG_USUARIO_PERMISSAO p WHERE p.ID_USUARIO = u.ID_USUARIO
                          AND p.ID_PERMISSAO = @ID_PERMISSAO AND p." + ACOES[cd_acao - 1] + " = 1 AND p." + ACOES[cd_acao - 1] + "_ATIVO = 1))",
                new { ID_USUARIO, ID_PERMISSAO = (long)cd_acesso });
            // escalar returns null when there is no row, which means refused.
            return ok != null;
        }

        /// <summary>
        /// A new passport for a user, with DH_ULT_ACESSO set.
        /// </summary>
        private static tb_seg_sessao abrir_sessao(long ID_USUARIO, string _ip)
        {
            // Format "N" gives 32 hex digits without hyphens.
            string ID_PASSAPORTE = Guid.NewGuid().ToString("N");
            executar("INSERT INTO TB_SEG_SESSAO (ID_PASSAPORTE, ID_USUARIO, DS_IP) VALUES (@ID_PASSAPORTE, @ID_USUARIO, @DS_IP)",
                new { ID_PASSAPORTE, ID_USUARIO, DS_IP = _ip });
            executar("UPDATE TB_SEG_USUARIO SET DH_ULT_ACESSO = now() WHERE ID_USUARIO = @ID_USUARIO", new { ID_USUARIO });
            // Re-reads through SQL_SESSAO so the result has the same shape as login2's.
            return tb_seg_sessao.Create(consultar(SQL_SESSAO, new { ID_PASSAPORTE }));
        }

        public tb_seg_sessao login(string _userlogin, string _password, string _ip, long _dominio, int cd_acesso = 0, int cd_acao = 0)
        {
            // id is null when no active user of the domain has this login and password hash.
            object id = escalar(@"SELECT ID_USUARIO FROM TB_SEG_USUARIO
                 WHERE CD_LOGIN = @CD_LOGIN AND ID_DOMINIO = @ID_DOMINIO AND FL_ATIVO = 1 AND FL_EXCLUIDO = 0
                   AND DS_SENHA = md5(@DS_SENHA)",
                new { CD_LOGIN = _userlogin, ID_DOMINIO = _dominio, DS_SENHA = _password });
            // A wrong password and a missing permission both return null, so the caller cannot
            // tell them apart.
            if (id == null || !permitido(Convert.ToInt64(id), cd_acesso, cd_acao))
                return null;
            return abrir_sessao(Convert.ToInt64(id), _ip);
        }

        public tb_seg_sessao login2(string _idpassaporte, string _ip, int cd_acesso, int cd_acao, string json)
        {
            tb_seg_sessao encontrada = tb_seg_sessao.Create(consultar(SQL_SESSAO, new { ID_PASSAPORTE = _idpassaporte }));
            if (encontrada == null || !permitido(encontrada.ID_USUARIO.Value, cd_acesso, cd_acao))
                return null;
            // COALESCE keeps the stored IP when _ip is null. This DH_ULT_ACESSO is the session's.
            executar("UPDATE TB_SEG_SESSAO SET DH_ULT_ACESSO = now(), DS_IP = COALESCE(@DS_IP, DS_IP) WHERE ID_PASSAPORTE = @ID_PASSAPORTE",
                new { ID_PASSAPORTE = _idpassaporte, DS_IP = _ip });
            // The returned DH_ULT_ACESSO is the user's, set at sign-in, not the time of this
            // refresh.
            return encontrada;
        }

        /// <summary>
        /// The administrator _userlogin, signed in on this session, opens a session as the user
        /// _userimp of the same domain.
        /// </summary>
        public tb_seg_sessao impersonate(string _userlogin, string _userimp, string _ip)
        {
            // Requires a session given through setsessao, whose login is _userlogin.
            if (sessao == null || sessao.CD_LOGIN != _userlogin)
                return null;
            // The self-join yields a row only when the session user is an administrator and the
            // target login is active, not deleted, and in the same domain.
            object id = escalar(@"SELECT i.ID_USUARIO FROM TB_SEG_USUARIO a
                  JOIN TB_SEG_USUARIO i ON i.ID_DOMINIO = a.ID_DOMINIO AND i.CD_LOGIN = @CD_LOGIN_IMP AND i.FL_ATIVO = 1 AND i.FL_EXCLUIDO = 0
                 WHERE a.ID_USUARIO = @ID_USUARIO AND a.FL_ADMINISTRATOR = 1",
                new { ID_USUARIO = sessao.ID_USUARIO, CD_LOGIN_IMP = _userimp });
            // Opens a new passport for the target. The administrator's passport stays as it is.
            return id == null ? null : abrir_sessao(Convert.ToInt64(id), _ip);
        }

        public List<tb_seg_menu> getMenu(tb_seg_sessao seg_sessao)
        {
            // The cross join pairs the single user row with every menu entry. Entries without
            // ID_PERMISSAO show to everyone, and the others need FL_CONSULTAR unless the user is
            // an administrator.
            return tb_seg_menu.CreateList(consultar(@"SELECT m.ID_MENU, m.DS_MENU, m.ID_NIVEL, m.ID_MENU_ORIGEM, m.DS_LINK
                  FROM TB_SEG_MENU m, TB_SEG_USUARIO u
                 WHERE u.ID_USUARIO = @ID_USUARIO
                   AND (u.FL_ADMINISTRATOR = 1 OR m.ID_PERMISSAO IS NULL OR EXISTS (
                        SELECT 1 FROM VW_SEG_USUARIO_PERMISSAO p WHERE p.ID_USUARIO = u.ID_USUARIO
                           AND p.ID_PERMISSAO = m.ID_PERMISSAO AND p.FL_CONSULTAR = 1))
                 ORDER BY m.ID_MENU", new { ID_USUARIO = seg_sessao.ID_USUARIO }));
        }
    }
}
