/*
 * Stores and lists the messages of each student's conversation about a notification, joined to the
 * student's name and the notification's Portuguese title. A new message takes its side from
 * FL_USUARIO or, when that is missing, from whether the session's user is the student's own app
 * user. An edit keeps the message's notification, student and side as first saved. The app reads
 * its thread through listar_message, which finds the student from the session's user rather than
 * from a parameter.
 */
using System;
using System.Collections.Generic;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// A student's conversation about a notification: FL_USUARIO 1 from the student, 2 from staff.
    /// </summary>
    public class notifica_msg : servico_base, inotifica_msg
    {
        /// <summary>
        /// The inner joins leave out any message whose student or notification row is not found.
        /// </summary>
        private const string SQL_MSG = @"SELECT m.ID_MENSAGEM, m.ID_NOTIFICACAO, m.ID_ALUNO, m.DS_MENSAGEM, m.DS_MENSAGEM_EN, m.FL_USUARIO,
                   m.ID_ACAO, m.DH_ALT, m.ID_USU_ALT, a.DS_NOME, n.DS_TITULO_PT
              FROM TB_NOTIFICA_MSG m JOIN TB_ALUNO a ON a.ID_ALUNO = m.ID_ALUNO
              JOIN TB_NOTIFICACAO n ON n.ID_NOTIFICACAO = m.ID_NOTIFICACAO";

        public tb_notifica_msg listar(long ID)
        {
            return tb_notifica_msg.Create(consultar(SQL_MSG + " WHERE m.ID_MENSAGEM = @ID", new { ID }));
        }

        public WISELista<tb_notifica_msg> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_notifica_msg notifica_msg = null)
        {
            return listar_paginado(SQL_MSG, null, pag, filtro, notifica_msg, null, "ID_NOTIFICACAO, ID_ALUNO, ID_MENSAGEM", tb_notifica_msg.CreateList);
        }

        /// <summary>
        /// The student's messages written since DH_REF.
        /// </summary>
        public List<tb_notifica_msg> listar(long ID_ALUNO, DateTime DH_REF)
        {
            // The comparison is strict, so a message stamped exactly at DH_REF is not returned
            // again when the caller passes back the last stamp it saw.
            return tb_notifica_msg.CreateList(consultar(SQL_MSG + " WHERE m.ID_ALUNO = @ID_ALUNO AND m.DH_ALT > @DH_REF ORDER BY m.ID_MENSAGEM",
                new { ID_ALUNO, DH_REF }));
        }

        /// <summary>
        /// Without FL_USUARIO, a message is the student's when the session's user is the student's
        /// app user, else staff's.
        /// </summary>
        public long salvar(tb_notifica_msg notifica_msg)
        {
            // One parameter object serves both the insert and the update, with the session's user
            // recorded as the author of the change.
            var valores = new
            {
                notifica_msg.ID_MENSAGEM, notifica_msg.ID_NOTIFICACAO, notifica_msg.ID_ALUNO, notifica_msg.DS_MENSAGEM,
                notifica_msg.DS_MENSAGEM_EN, notifica_msg.FL_USUARIO, notifica_msg.ID_ACAO, ID_USU_ALT = usuario_sessao
            };
            // Example: with FL_USUARIO empty, student 8 whose ID_USUARIO is 15 and a session user
            // of 15, the CASE gives 1; any other session user gives 2.
            if (notifica_msg.ID_MENSAGEM == null)
                return Convert.ToInt64(escalar(@"INSERT INTO TB_NOTIFICA_MSG (ID_NOTIFICACAO, ID_ALUNO, DS_MENSAGEM, DS_MENSAGEM_EN, FL_USUARIO,
                       ID_ACAO, ID_USU_ALT)
                     SELECT @ID_NOTIFICACAO, @ID_ALUNO, @DS_MENSAGEM, @DS_MENSAGEM_EN, COALESCE(@FL_USUARIO,
                            CASE WHEN EXISTS (SELECT 1 FROM TB_ALUNO WHERE ID_ALUNO = @ID_ALUNO AND ID_USUARIO = @ID_USU_ALT) THEN 1 ELSE 2 END),
                            @ID_ACAO, @ID_USU_ALT
                     RETURNING ID_MENSAGEM", valores));
            // The update leaves ID_NOTIFICACAO, ID_ALUNO and FL_USUARIO as first saved, and the
            // method returns the given id whether or not a row matched.
            executar(@"UPDATE TB_NOTIFICA_MSG SET DS_MENSAGEM = @DS_MENSAGEM, DS_MENSAGEM_EN = @DS_MENSAGEM_EN, ID_ACAO = @ID_ACAO,
                       ID_USU_ALT = @ID_USU_ALT, DH_ALT = now()
                 WHERE ID_MENSAGEM = @ID_MENSAGEM", valores);
            return notifica_msg.ID_MENSAGEM.Value;
        }

        /// <summary>
        /// The messages of one notification since dt_ref in the conversation of the session's
        /// student (the student whose app user is the session's user).
        /// </summary>
        public List<NotificacaoMessage> listar_message(long id_notificacao, DateTime dt_ref)
        {
            // With no student linked to the session's user the list is empty; DH_ALT comes back as
            // DD/MM/YYYY HH24:MI:SS text.
            return NotificacaoMessage.CreateList(consultar(@"SELECT m.ID_MENSAGEM, m.FL_USUARIO, to_char(m.DH_ALT, 'DD/MM/YYYY HH24:MI:SS') AS DH_ALT,
                   m.DS_MENSAGEM, m.DS_MENSAGEM_EN, m.ID_ACAO
              FROM TB_NOTIFICA_MSG m JOIN TB_ALUNO a ON a.ID_ALUNO = m.ID_ALUNO
             WHERE m.ID_NOTIFICACAO = @id_notificacao AND a.ID_USUARIO = @usuario AND m.DH_ALT > @dt_ref ORDER BY m.ID_MENSAGEM",
                new { id_notificacao, dt_ref, usuario = usuario_sessao }));
        }
    }
}
