using System;
using System.Collections.Generic;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// Chat channels: one between a student and a teacher, or one a class (the group); each keeps
    /// its last message and when it came.
    /// </summary>
    public class chat : servico_base, ichat
    {
        /// <summary>
        /// Channels with their display name: the class for a group, else the other party (o: ID, DS_NOME).
        /// </summary>
        private const string SQL_CANAL = @"SELECT ch.ID AS ID_CHANNEL, ch.CHANNEL_NAME, ch.IS_GROUP, ch.LAST_MESSAGE AS DURAR_MESSAGE,
                   ch.UPDATED_AT AS ATUALIZADA_AT, CASE WHEN ch.IS_GROUP = 1 THEN t.DESCRICAO ELSE o.DS_NOME END AS DISPLAYNAME,
                   COALESCE(CASE WHEN ch.IS_GROUP = 1 THEN ch.ID_TURMA ELSE o.ID END, 0) AS ID_RECEPTOR
              FROM TB_CHAT_CHANNEL ch LEFT JOIN TB_ACCESS_TURMAS t ON t.CODIGO = ch.ID_TURMA ";

        /// <summary>
        /// The student's channels with teachers, and the groups of the student's active classes.
        /// </summary>
        public List<chatChannelList> listar_aluno_chatChannel(long alunoId)
        {
            return chatChannelList.CreateAlunoChatChannelList(consultar(SQL_CANAL + @"
              LEFT JOIN (SELECT ID_PROFESSOR AS ID, DS_NOME FROM TB_PROFESSOR) o ON o.ID = ch.ID_PROFESSOR
             WHERE CASE WHEN ch.IS_GROUP = 1
                        THEN ch.ID_TURMA IN (SELECT ACCESS_TURMA FROM TB_ALUNO_TURMA WHERE ID_ALUNO = @alunoId AND FL_ATIVO = 1)
                        ELSE ch.ID_ALUNO = @alunoId END
             ORDER BY ch.UPDATED_AT DESC", new { alunoId }));
        }

        /// <summary>
        /// The channels of the teacher whose user is usuarioId, in domain dominio: those with students,
        /// and the groups of the teacher's classes.
        /// </summary>
        public List<chatChannelList> listar_professor_chatChannel(long usuarioId, long dominio)
        {
            return chatChannelList.CreateAlunoChatChannelList(consultar(SQL_CANAL + @"
              LEFT JOIN (SELECT ID_ALUNO AS ID, DS_NOME FROM TB_ALUNO) o ON o.ID = ch.ID_ALUNO
              JOIN TB_PROFESSOR p ON p.ID_PROFESSOR = ch.ID_PROFESSOR OR (ch.IS_GROUP = 1 AND p.ID_PROFESSOR = t.ID_PROFESSOR)
              JOIN TB_SEG_USUARIO u ON u.ID_USUARIO = p.ID_USUARIO
             WHERE p.ID_USUARIO = @usuarioId AND u.ID_DOMINIO = @dominio
             ORDER BY ch.UPDATED_AT DESC", new { usuarioId, dominio }));
        }

        /// <summary>
        /// The channel's id; an existing channel (same name) is returned rather than doubled.
        /// </summary>
        public string criar_chat_channel(criarChatChannel _model)
        {
            return Convert.ToString(escalar(@"INSERT INTO TB_CHAT_CHANNEL (CHANNEL_NAME, ID_TURMA, ID_PROFESSOR, ID_ALUNO, IS_GROUP)
                VALUES (@nome, NULLIF(@ID_TURMA, 0), NULLIF(@ID_PROFESSOR, 0), NULLIF(@ID_ALUNO, 0), @grupo)
                ON CONFLICT (CHANNEL_NAME) DO UPDATE SET CHANNEL_NAME = EXCLUDED.CHANNEL_NAME RETURNING ID",
                new
                {
                    nome = _model.IS_GROUP ? "turma_" + _model.ID_TURMA : "aluno_" + _model.ID_ALUNO + "_professor_" + _model.ID_PROFESSOR,
                    _model.ID_TURMA, _model.ID_PROFESSOR, ID_ALUNO = _model.IS_GROUP ? 0 : _model.ID_ALUNO, grupo = _model.IS_GROUP ? 1 : 0
                }));
        }

        /// <summary>
        /// Records the channel's last message, the channel found by ID_CHANNEL, or by CHANNEL_NOME when
        /// the id is 0.
        /// </summary>
        public void atualizar_last_message(atualizarLastMsg _model)
        {
            executar(@"UPDATE TB_CHAT_CHANNEL SET LAST_MESSAGE = @MESSAGE, UPDATED_AT = now()
                 WHERE CASE WHEN @ID_CHANNEL = 0 THEN CHANNEL_NAME = @CHANNEL_NOME ELSE ID = @ID_CHANNEL END", _model);
        }
    }
}
