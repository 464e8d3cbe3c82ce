/*
 * Stores the buttons of notifications and lists them for admin pages and for the app. Saving a
 * button first restamps its notification. The app's next query by reference time then returns that
 * notification and, through the same SQL_ENTREGUE filter, all of its buttons again.
 */
using System;
using System.Collections.Generic;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// The buttons of a notification; saving one marks its notification changed for the app.
    /// </summary>
    public class notificacao_acao : servico_base, inotificacao_acao
    {
        private const string SQL_ACAO = @"SELECT a.ID_ACAO, a.ID_NOTIFICACAO, a.CD_NIVEL, a.DS_TEXTO_PT, a.DS_TEXTO_EN, a.ID_TIPO,
                   a.DS_ICON, a.CD_PRX_NIVEL, a.ID_POSICAO
              FROM TB_NOTIFICACAO_ACAO a";

        /// <summary>
        /// These are the ID_TIPO values; 1 is also what salvar stores when none is given.
        /// </summary>
        public WISESelect selectlistTipoAcao()
        {
            return new WISESelect(new SelectValue { value = "1", text = "Resposta" }, new SelectValue { value = "2", text = "Fechar" });
        }

        /// <summary>
        /// Each value is stored as DS_ICON; the text is what the page shows.
        /// </summary>
        public WISESelect selectlistIcone()
        {
            return new WISESelect(new SelectValue { value = "check", text = "Confirmar" }, new SelectValue { value = "close", text = "Fechar" },
                                  new SelectValue { value = "thumb_up", text = "Gostei" }, new SelectValue { value = "thumb_down", text = "Não gostei" },
                                  new SelectValue { value = "help", text = "Ajuda" });
        }

        public tb_notificacao_acao listar(long ID)
        {
            return tb_notificacao_acao.Create(consultar(SQL_ACAO + " WHERE a.ID_ACAO = @ID", new { ID }));
        }

        public WISELista<tb_notificacao_acao> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_notificacao_acao notificacao_acao = null)
        {
            return listar_paginado(SQL_ACAO, null, pag, filtro, notificacao_acao, null, "ID_NOTIFICACAO, ID_POSICAO, ID_ACAO", tb_notificacao_acao.CreateList);
        }

        /// <summary>
        /// The actions of the student's delivered notifications changed since DH_REF.
        /// </summary>
        public List<tb_notificacao_acao> listar(long ID_ALUNO, DateTime DH_REF)
        {
            // The subquery reuses SQL_ENTREGUE with DH_REF, so only buttons of notifications
            // delivered to the student and changed since then come back. A button edit counts
            // because salvar restamps the notification's DH_ALT.
            return tb_notificacao_acao.CreateList(consultar(SQL_ACAO + " WHERE a.ID_NOTIFICACAO IN (SELECT n.ID_NOTIFICACAO"
                + notificacao.SQL_ENTREGUE + ") ORDER BY a.ID_NOTIFICACAO, a.ID_POSICAO, a.ID_ACAO", new { ID_ALUNO, DH_REF }));
        }

        public long salvar(tb_notificacao_acao notificacao_acao)
        {
            // A missing ID_TIPO becomes 1, and the session's user is recorded as the author.
            var valores = new
            {
                notificacao_acao.ID_ACAO, notificacao_acao.ID_NOTIFICACAO, notificacao_acao.CD_NIVEL, notificacao_acao.DS_TEXTO_PT,
                notificacao_acao.DS_TEXTO_EN, ID_TIPO = notificacao_acao.ID_TIPO ?? 1, notificacao_acao.DS_ICON,
                notificacao_acao.CD_PRX_NIVEL, notificacao_acao.ID_POSICAO, ID_USU_ALT = usuario_sessao
            };
            // The notification changes with its buttons.
            executar("UPDATE TB_NOTIFICACAO SET DH_ALT = now() WHERE ID_NOTIFICACAO = @ID_NOTIFICACAO", valores);
            // The restamp runs before both the insert and the update, so it happens even when the
            // action row itself ends up unchanged.
            if (notificacao_acao.ID_ACAO == null)
                return Convert.ToInt64(escalar(@"INSERT INTO TB_NOTIFICACAO_ACAO (ID_NOTIFICACAO, CD_NIVEL,
                       DS_TEXTO_PT, DS_TEXTO_EN, ID_TIPO, DS_ICON, CD_PRX_NIVEL, ID_POSICAO, ID_USU_ALT)
                     VALUES (@ID_NOTIFICACAO, @CD_NIVEL, @DS_TEXTO_PT, @DS_TEXTO_EN, @ID_TIPO, @DS_ICON, @CD_PRX_NIVEL, @ID_POSICAO, @ID_USU_ALT)
                     RETURNING ID_ACAO", valores));
            // An update can move the action to another notification through ID_NOTIFICACAO. The
            // method returns the given id whether or not a row matched.
            executar(@"UPDATE TB_NOTIFICACAO_ACAO SET ID_NOTIFICACAO = @ID_NOTIFICACAO, CD_NIVEL = @CD_NIVEL, DS_TEXTO_PT = @DS_TEXTO_PT,
                       DS_TEXTO_EN = @DS_TEXTO_EN, ID_TIPO = @ID_TIPO, DS_ICON = @DS_ICON, CD_PRX_NIVEL = @CD_PRX_NIVEL,
                       ID_POSICAO = @ID_POSICAO, ID_USU_ALT = @ID_USU_ALT, DH_ALT = now()
                 WHERE ID_ACAO = @ID_ACAO", valores);
            return notificacao_acao.ID_ACAO.Value;
        }
    }
}
