using System;
using System.Collections.Generic;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// Recordings released to classes and students (TB_MEMO_RECORDING_ALUNO: 1 Liberado, 2 Áudio
    /// enviado, 3 Corrigido) and their review messages (TB_MEMO_MESSENGER, TP_ORIGEM 2). The
    /// message SQL here serves homework (TP_ORIGEM 3) too.
    /// </summary>
    public class recording_aluno : servico_base, irecording_aluno
    {
        /// <summary>
        /// The messages of one student, task and class, oldest first; the task id is returned under
        /// the names both message mappers read.
        /// </summary>
        internal const string SQL_MENSAGENS = @"SELECT m.ID_ORIGEM AS ID_MEMO_RECORDING, m.ID_ORIGEM AS ID_PACOTE, m.ID_ALUNO,
                   x.DS_ANEXO, x.TP_ANEXO, m.ID_PROFESSOR, m.ID_MSG, to_char(m.DH_MSG, 'DD/MM/YYYY HH24:MI:SS') AS DH_MSG,
                   m.DS_MSG, a.DS_NOME AS NM_ALUNO, p.DS_NOME AS NM_PROFESSOR, ra.ID_SITUACAO, m.ID_TURMA AS CODIGO_TURMA, m.FL_DIR
              FROM TB_MEMO_MESSENGER m
              JOIN TB_ALUNO a ON a.ID_ALUNO = m.ID_ALUNO
              LEFT JOIN TB_PROFESSOR p ON p.ID_PROFESSOR = m.ID_PROFESSOR
              LEFT JOIN TB_MEMO_MESSENGER_ANEXO x ON x.ID_MSG = m.ID_MSG
              LEFT JOIN TB_MEMO_RECORDING_ALUNO ra ON m.TP_ORIGEM = 2 AND ra.ID_ALUNO = m.ID_ALUNO
                   AND ra.ID_MEMO_RECORDING = m.ID_ORIGEM AND ra.ID_TURMA = m.ID_TURMA
             WHERE m.TP_ORIGEM = @TP_ORIGEM AND m.ID_ORIGEM = @ID_ORIGEM AND m.ID_ALUNO = @ID_ALUNO AND m.ID_TURMA = @ID_TURMA
             ORDER BY m.ID_MSG";

        /// <summary>
        /// Inserts a message, with its attachment when there is one, and returns its ID_MSG; the
        /// teacher is the one whose user is the session's.
        /// </summary>
        internal const string SQL_ENVIAR = @"WITH m AS (
                INSERT INTO TB_MEMO_MESSENGER (ID_ALUNO, TP_ORIGEM, ID_ORIGEM, ID_TURMA, ID_PROFESSOR, DS_MSG, FL_DIR)
                SELECT @ID_ALUNO, @TP_ORIGEM, @ID_ORIGEM, @ID_TURMA, " + texto_aluno.SQL_PROFESSOR + @", @DS_MSG, @FL_DIR
                RETURNING ID_MSG),
              x AS (INSERT INTO TB_MEMO_MESSENGER_ANEXO (ID_MSG, TP_ANEXO, DS_ANEXO)
                SELECT ID_MSG, @TP_ANEXO, @DS_ANEXO FROM m WHERE @DS_ANEXO IS NOT NULL)
            SELECT ID_MSG FROM m";

        /// <summary>
        /// Releases to a student in each of the student's current classes; returns the rows added
        /// (none when it was released already).
        /// </summary>
        public long liberar_recording_aluno(tb_recording_aluno recording_aluno)
        {
            return executar(@"INSERT INTO TB_MEMO_RECORDING_ALUNO (ID_ALUNO, ID_MEMO_RECORDING, ID_TURMA)
                 SELECT ID_ALUNO, @ID_MEMO_RECORDING, ACCESS_TURMA FROM TB_ALUNO_TURMA WHERE ID_ALUNO = @ID_ALUNO AND FL_ATIVO = 1
                 ON CONFLICT DO NOTHING", new { recording_aluno.ID_ALUNO, recording_aluno.ID_MEMO_RECORDING });
        }

        /// <summary>
        /// Records the release to the class and releases to each of its current students; returns
        /// the student rows added.
        /// </summary>
        public long liberar_recording_turma(long id_memo_recording, long codigo_turma)
        {
            return executar(@"WITH t AS (INSERT INTO TB_MEMO_RECORDING_TURMA (ID_MEMO_RECORDING, CODIGO_TURMA, ID_USU_INCL)
                   VALUES (@id_memo_recording, @codigo_turma, @ID_USU_INCL) ON CONFLICT DO NOTHING)
                 INSERT INTO TB_MEMO_RECORDING_ALUNO (ID_ALUNO, ID_MEMO_RECORDING, ID_TURMA)
                 SELECT ID_ALUNO, @id_memo_recording, ACCESS_TURMA FROM TB_ALUNO_TURMA WHERE ACCESS_TURMA = @codigo_turma AND FL_ATIVO = 1
                 ON CONFLICT DO NOTHING", new { id_memo_recording, codigo_turma, ID_USU_INCL = usuario_sessao });
        }

        /// <summary>
        /// The recordings released to the student in the class, by title; ID_SITUACAO is the
        /// student's situation and QTD_MSG the student's messages on it.
        /// </summary>
        public WISELista<tb_recording> listar_recording_correcao(long id_aluno, long id_turma, string titulo)
        {
            return new WISELista<tb_recording>
            {
                list = tb_recording.CreateList(consultar(@"SELECT r.ID_MEMO_RECORDING, r.ID_NIVEL, n.NIVEL AS DS_NIVEL, r.DS_TITULO,
                       r.DS_INTRO, r.DS_AUDIO, r.DS_VIDEO, ra.ID_SITUACAO, r.DT_INCL,
                       (SELECT COUNT(*) FROM TB_MEMO_MESSENGER m WHERE m.TP_ORIGEM = 2 AND m.ID_ORIGEM = r.ID_MEMO_RECORDING
                           AND m.ID_ALUNO = ra.ID_ALUNO AND m.ID_TURMA = ra.ID_TURMA) AS QTD_MSG
                  FROM TB_MEMO_RECORDING_ALUNO ra
                  JOIN TB_MEMO_RECORDING r ON r.ID_MEMO_RECORDING = ra.ID_MEMO_RECORDING
                  LEFT JOIN TB_ACCESS_NIVEIS n ON n.CODIGO = r.ID_NIVEL
                 WHERE ra.ID_ALUNO = @id_aluno AND ra.ID_TURMA = @id_turma
                   AND (@titulo IS NULL OR r.DS_TITULO ILIKE '%' || @titulo || '%')
                 ORDER BY r.DS_TITULO", new { id_aluno, id_turma, titulo }))
            };
        }

        public WISELista<tb_recording_turma> listar_recording_liberacao(long codigo_turma)
        {
            return listar_recording_liberacao(codigo_turma, null);
        }

        /// <summary>
        /// The recordings of the class's level, by title, with FL_LIBERADO 1 where released to the
        /// class.
        /// </summary>
        public WISELista<tb_recording_turma> listar_recording_liberacao(long codigo_turma, string titulo)
        {
            return new WISELista<tb_recording_turma>
            {
                list = tb_recording_turma.CreateList(consultar(@"SELECT r.ID_MEMO_RECORDING, r.DS_TITULO,
                       CASE WHEN rt.ID_MEMO_RECORDING IS NULL THEN 0 ELSE 1 END AS FL_LIBERADO
                  FROM TB_ACCESS_TURMAS t
                  JOIN TB_MEMO_RECORDING r ON r.ID_NIVEL = t.NIVEL
                  LEFT JOIN TB_MEMO_RECORDING_TURMA rt ON rt.ID_MEMO_RECORDING = r.ID_MEMO_RECORDING AND rt.CODIGO_TURMA = t.CODIGO
                 WHERE t.CODIGO = @codigo_turma AND (@titulo IS NULL OR r.DS_TITULO ILIKE '%' || @titulo || '%')
                 ORDER BY r.DS_TITULO", new { codigo_turma, titulo }))
            };
        }

        /// <summary>
        /// The student's recording in the class with the audio sent, to be reviewed.
        /// </summary>
        public tb_recording_aluno obtem_recording_corrigir(long id_aluno, long id_memo_recording, long id_turma)
        {
            return tb_recording_aluno.Create(consultar(@"SELECT ra.ID_MEMO_RECORDING, ra.ID_ALUNO, r.DS_TITULO, ra.DH_AUDIO_ALUNO, ra.DS_AUDIO_ALUNO
                  FROM TB_MEMO_RECORDING_ALUNO ra JOIN TB_MEMO_RECORDING r ON r.ID_MEMO_RECORDING = ra.ID_MEMO_RECORDING
                 WHERE ra.ID_ALUNO = @id_aluno AND ra.ID_MEMO_RECORDING = @id_memo_recording AND ra.ID_TURMA = @id_turma",
                new { id_aluno, id_memo_recording, id_turma }));
        }

        /// <summary>
        /// Sends a message (FL_DIR 2 from the teacher unless given); a teacher's message on a sent
        /// audio marks it Corrigido. Returns the message's ID_MSG.
        /// </summary>
        public long enviar_mensagem(tb_recording_mensagem recording)
        {
            var valores = new
            {
                recording.ID_ALUNO, TP_ORIGEM = 2, ID_ORIGEM = recording.ID_MEMO_RECORDING, ID_TURMA = recording.CODIGO_TURMA,
                ID_USUARIO = usuario_sessao, recording.DS_MSG, FL_DIR = recording.FL_DIR ?? 2, recording.TP_ANEXO, recording.DS_ANEXO
            };
            long id = Convert.ToInt64(escalar(SQL_ENVIAR, valores));
            executar(@"UPDATE TB_MEMO_RECORDING_ALUNO SET ID_SITUACAO = 3, DH_REF = now()
                 WHERE ID_ALUNO = @ID_ALUNO AND ID_MEMO_RECORDING = @ID_ORIGEM AND ID_TURMA = @ID_TURMA AND ID_SITUACAO = 2 AND @FL_DIR = 2", valores);
            return id;
        }

        public List<tb_recording_mensagem> obtem_lista_mensagens_recording(long id_aluno, long id_memo_recording, long id_turma)
        {
            return tb_recording_mensagem.CreateList(consultar(SQL_MENSAGENS,
                new { TP_ORIGEM = 2, ID_ORIGEM = id_memo_recording, ID_ALUNO = id_aluno, ID_TURMA = id_turma }));
        }
    }
}
