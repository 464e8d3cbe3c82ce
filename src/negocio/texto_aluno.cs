using System;
using System.Collections.Generic;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// Release of texts to classes and students, and the correction: the student sends the text
    /// (2 Enviado), the teacher captures it (3), saves a correction (4), sends it (5) and closes
    /// it (6), teacher and student exchanging messages (TB_MEMO_MESSENGER, TP_ORIGEM 1).
    /// </summary>
    public class texto_aluno : servico_base, itexto_aluno
    {
        /// <summary>
        /// Active texts of the level of class @CODIGO_TURMA whose title holds @TITULO (null: all).
        /// </summary>
        private const string SQL_NIVEL_TURMA = @" t.ID_SITUACAO = 1 AND t.ID_NIVEL = (SELECT NIVEL FROM TB_ACCESS_TURMAS WHERE CODIGO = @CODIGO_TURMA)
               AND t.DS_TITULO ILIKE '%' || COALESCE(@TITULO, '') || '%'";

        /// <summary>
        /// The teacher of the session's user.
        /// </summary>
        internal const string SQL_PROFESSOR = "(SELECT ID_PROFESSOR FROM TB_PROFESSOR WHERE ID_USUARIO = @ID_USUARIO ORDER BY ID_PROFESSOR LIMIT 1)";

        private const string SQL_MSG = @"SELECT m.ID_MSG, m.ID_ORIGEM AS ID_MEMO_TEXTO, t.DS_TITULO, m.ID_ALUNO, a.DS_NOME AS NM_ALUNO,
                   p.ID_PROFESSOR, p.DS_NOME AS NM_PROFESSOR, to_char(m.DH_MSG, 'DD/MM/YYYY HH24:MI') AS DH_MSG, m.DS_MSG, m.FL_DIR,
                   an.TP_ANEXO, an.DS_ANEXO, ta.ID_SITUACAO, ta.ID_TURMA AS CODIGO_TURMA, ta.NT_S, ta.NT_CC, ta.NT_V, ta.NT_TC, ta.NT_TT
              FROM TB_MEMO_MESSENGER m
              JOIN TB_MEMO_TEXTOS_ALUNO ta ON ta.ID_ALUNO = m.ID_ALUNO AND ta.ID_MEMO_TEXTO = m.ID_ORIGEM AND ta.ID_TURMA = m.ID_TURMA
              JOIN TB_MEMO_TEXTOS t ON t.ID_MEMO_TEXTO = m.ID_ORIGEM
              JOIN TB_ALUNO a ON a.ID_ALUNO = m.ID_ALUNO
              LEFT JOIN TB_PROFESSOR p ON p.ID_PROFESSOR = COALESCE(m.ID_PROFESSOR, ta.ID_PROFESSOR)
              LEFT JOIN TB_MEMO_MESSENGER_ANEXO an ON an.ID_MSG = m.ID_MSG
             WHERE m.TP_ORIGEM = 1";

        /// <summary>
        /// Returns the ID_SEQ of the student's text (the one already there when released before).
        /// The class is the student's active class of the text's level, else the latest active one.
        /// </summary>
        public long liberar_aluno(tb_mytext_aluno mytext_aluno)
        {
            return Convert.ToInt64(escalar(@"INSERT INTO TB_MEMO_TEXTOS_ALUNO (ID_ALUNO, ID_MEMO_TEXTO, ID_TURMA)
                SELECT at.ID_ALUNO, t.ID_MEMO_TEXTO, at.ACCESS_TURMA
                  FROM TB_ALUNO_TURMA at JOIN TB_ACCESS_TURMAS tu ON tu.CODIGO = at.ACCESS_TURMA, TB_MEMO_TEXTOS t
                 WHERE at.ID_ALUNO = @ID_ALUNO AND at.FL_ATIVO = 1 AND t.ID_MEMO_TEXTO = @ID_MEMO_TEXTO
                 ORDER BY tu.NIVEL IS NOT DISTINCT FROM t.ID_NIVEL DESC, at.DH_INCL DESC LIMIT 1
                ON CONFLICT (ID_ALUNO, ID_MEMO_TEXTO, ID_TURMA) DO UPDATE SET ID_SEQ = TB_MEMO_TEXTOS_ALUNO.ID_SEQ
                RETURNING ID_SEQ", new { mytext_aluno.ID_ALUNO, mytext_aluno.ID_MEMO_TEXTO }) ?? 0L);
        }

        /// <summary>
        /// Releases the text to the class and to each of its active students; returns how many
        /// students received it now.
        /// </summary>
        public long liberar_turma(long id_memo_texto, long codigo_turma)
        {
            return executar(@"WITH l AS (INSERT INTO TB_MEMO_TEXTOS_TURMA (ID_MEMO_TEXTO, CODIGO_TURMA, ID_USU_INCL)
                     VALUES (@id_memo_texto, @codigo_turma, @ID_USUARIO) ON CONFLICT DO NOTHING)
                INSERT INTO TB_MEMO_TEXTOS_ALUNO (ID_ALUNO, ID_MEMO_TEXTO, ID_TURMA)
                SELECT ID_ALUNO, @id_memo_texto, ACCESS_TURMA FROM TB_ALUNO_TURMA WHERE ACCESS_TURMA = @codigo_turma AND FL_ATIVO = 1
                ON CONFLICT DO NOTHING", new { id_memo_texto, codigo_turma, ID_USUARIO = usuario_sessao });
        }

        public WISELista<tb_mytext> listar(long codigo_turma, string descricao)
        {
            return new WISELista<tb_mytext>
            {
                list = tb_mytext.CreateList(consultar(texto.SQL_TEXTO + " WHERE" + SQL_NIVEL_TURMA + " ORDER BY t.DS_TITULO",
                    new { CODIGO_TURMA = codigo_turma, TITULO = descricao, ID_ALUNO = (long?)null, ID_TURMA = codigo_turma }))
            };
        }

        /// <summary>
        /// The student's texts sent and not yet given back (situations 2 to 4), with their messages.
        /// </summary>
        public WISELista<tb_mytext> listar_correcao(long id_aluno, long id_turma, string titulo)
        {
            return new WISELista<tb_mytext>
            {
                list = tb_mytext.CreateList(consultar(texto.SQL_TEXTO + @" WHERE ta.ID_SITUACAO BETWEEN 2 AND 4
                       AND t.DS_TITULO ILIKE '%' || COALESCE(@titulo, '') || '%' ORDER BY ta.DH_REF",
                    new { ID_ALUNO = id_aluno, ID_TURMA = id_turma, titulo }))
            };
        }

        public WISELista<tb_mytext_turma> listar_liberacao(long codigo_turma)
        {
            return listar_liberacao(codigo_turma, null);
        }

        public WISELista<tb_mytext_turma> listar_liberacao(long codigo_turma, string titulo)
        {
            return new WISELista<tb_mytext_turma>
            {
                list = tb_mytext_turma.CreateList(consultar(@"SELECT t.ID_MEMO_TEXTO, t.DS_TITULO,
                       CASE WHEN l.ID_MEMO_TEXTO IS NULL THEN 0 ELSE 1 END AS FL_LIBERADO
                  FROM TB_MEMO_TEXTOS t
                  LEFT JOIN TB_MEMO_TEXTOS_TURMA l ON l.ID_MEMO_TEXTO = t.ID_MEMO_TEXTO AND l.CODIGO_TURMA = @CODIGO_TURMA
                 WHERE" + SQL_NIVEL_TURMA + " ORDER BY t.DS_TITULO", new { CODIGO_TURMA = codigo_turma, TITULO = titulo }))
            };
        }

        /// <summary>
        /// The text to correct: the teacher's saved correction when there is one, else the
        /// student's latest text.
        /// </summary>
        public tb_mytext_mensagem obtem_texto_corrigir(long id_aluno, long id_memo_texto)
        {
            return tb_mytext_mensagem.Create(consultar(SQL_MSG + @" AND m.ID_ALUNO = @id_aluno AND m.ID_ORIGEM = @id_memo_texto
                   AND (m.FL_DIR = 1 OR m.FL_ENVIADO = 0) ORDER BY m.FL_ENVIADO, m.ID_MSG DESC LIMIT 1", new { id_aluno, id_memo_texto }));
        }

        public tb_mytext_mensagem obtem_texto_corrigir(long id_msg)
        {
            return tb_mytext_mensagem.Create(consultar(SQL_MSG + " AND m.ID_MSG = @id_msg", new { id_msg }));
        }

        public List<tb_mytext_mensagem> obtem_lista_mensagens_texto(long id_aluno, long id_memo_texto, long id_turma)
        {
            return tb_mytext_mensagem.CreateList(consultar(SQL_MSG + @" AND m.ID_ALUNO = @id_aluno AND m.ID_ORIGEM = @id_memo_texto
                   AND m.ID_TURMA = @id_turma AND m.FL_ENVIADO = 1 ORDER BY m.DH_MSG, m.ID_MSG", new { id_aluno, id_memo_texto, id_turma }));
        }

        /// <summary>
        /// Saves the correction (DS_MSG, attachment, marks) as the teacher's message not sent yet
        /// (a new one, or the one of ID_MSG); returns its ID_MSG.
        /// </summary>
        public long salvar_texto_corrigido(tb_mytext_mensagem texto)
        {
            return gravar(texto, 4, 0, 2);
        }

        public long enviar_texto_corrigido(tb_mytext_mensagem texto)
        {
            return gravar(texto, 5, 1, 2);
        }

        /// <summary>
        /// A message on the student's text, from the teacher unless FL_DIR is 1; the student's
        /// first message sends the text (1 Liberado to 2 Enviado).
        /// </summary>
        public long enviar_mensagem(tb_mytext_mensagem texto)
        {
            return gravar(texto, null, 1, texto.FL_DIR ?? 2);
        }

        public long finalizar_texto_mensagem(tb_mytext_mensagem texto)
        {
            return gravar(texto, 6, 1, 2);
        }

        /// <summary>
        /// The session's teacher takes the student's sent text for correction.
        /// </summary>
        public void capturar(long id_aluno, long id_memo_texto)
        {
            executar(@"UPDATE TB_MEMO_TEXTOS_ALUNO SET ID_SITUACAO = 3, DH_REF = now(), ID_PROFESSOR = COALESCE(" + SQL_PROFESSOR + @", ID_PROFESSOR)
                 WHERE ID_ALUNO = @id_aluno AND ID_MEMO_TEXTO = @id_memo_texto AND ID_SITUACAO = 2",
                new { id_aluno, id_memo_texto, ID_USUARIO = usuario_sessao });
        }

        /// <summary>
        /// In one statement: moves the student's text (ID_ALUNO, ID_MEMO_TEXTO, CODIGO_TURMA) to
        /// situacao with the marks given, and writes the message (new, or the unsent one of ID_MSG)
        /// with its attachment; returns the ID_MSG, 0 (and nothing changed) when the text isn't the
        /// student's or ID_MSG isn't its unsent message.
        /// </summary>
        private long gravar(tb_mytext_mensagem x, long? situacao, int fl_enviado, long fl_dir)
        {
            return Convert.ToInt64(escalar(@"WITH ta AS (
                    UPDATE TB_MEMO_TEXTOS_ALUNO SET DH_REF = now(),
                           ID_SITUACAO = CASE WHEN @ID_SITUACAO IS NOT NULL THEN @ID_SITUACAO WHEN @FL_DIR = 1 AND ID_SITUACAO = 1 THEN 2 ELSE ID_SITUACAO END,
                           ID_PROFESSOR = COALESCE(" + SQL_PROFESSOR + @", ID_PROFESSOR),
                           NT_S = COALESCE(@NT_S, NT_S), NT_CC = COALESCE(@NT_CC, NT_CC), NT_V = COALESCE(@NT_V, NT_V),
                           NT_TC = COALESCE(@NT_TC, NT_TC), NT_TT = COALESCE(@NT_TT, NT_TT)
                     WHERE ID_ALUNO = @ID_ALUNO AND ID_MEMO_TEXTO = @ID_MEMO_TEXTO AND ID_TURMA = @CODIGO_TURMA
                       AND (@ID_MSG IS NULL OR EXISTS (SELECT 1 FROM TB_MEMO_MESSENGER m WHERE m.ID_MSG = @ID_MSG AND m.FL_ENVIADO = 0
                             AND m.TP_ORIGEM = 1 AND m.ID_ALUNO = @ID_ALUNO AND m.ID_ORIGEM = @ID_MEMO_TEXTO AND m.ID_TURMA = @CODIGO_TURMA))
                    RETURNING ID_ALUNO, ID_MEMO_TEXTO, ID_TURMA),
                novo AS (
                    INSERT INTO TB_MEMO_MESSENGER (ID_ALUNO, TP_ORIGEM, ID_ORIGEM, ID_TURMA, ID_PROFESSOR, DS_MSG, FL_DIR, FL_ENVIADO)
                    SELECT ID_ALUNO, 1, ID_MEMO_TEXTO, ID_TURMA, CASE WHEN @FL_DIR = 2 THEN COALESCE(@ID_PROFESSOR, " + SQL_PROFESSOR + @") END,
                           @DS_MSG, @FL_DIR, @FL_ENVIADO
                      FROM ta WHERE @ID_MSG IS NULL
                    RETURNING ID_MSG),
                alterada AS (
                    UPDATE TB_MEMO_MESSENGER m SET DS_MSG = @DS_MSG, FL_ENVIADO = @FL_ENVIADO, DH_MSG = now()
                      FROM ta WHERE m.ID_MSG = @ID_MSG
                    RETURNING m.ID_MSG),
                msg AS (SELECT ID_MSG FROM novo UNION ALL SELECT ID_MSG FROM alterada),
                anexo AS (
                    INSERT INTO TB_MEMO_MESSENGER_ANEXO (ID_MSG, TP_ANEXO, DS_ANEXO) SELECT ID_MSG, @TP_ANEXO, @DS_ANEXO FROM msg WHERE @DS_ANEXO IS NOT NULL
                    ON CONFLICT (ID_MSG) DO UPDATE SET TP_ANEXO = EXCLUDED.TP_ANEXO, DS_ANEXO = EXCLUDED.DS_ANEXO)
                SELECT ID_MSG FROM msg",
                new
                {
                    x.ID_MSG, x.ID_ALUNO, x.ID_MEMO_TEXTO, x.CODIGO_TURMA, x.ID_PROFESSOR, x.DS_MSG, x.TP_ANEXO, x.DS_ANEXO,
                    x.NT_S, x.NT_CC, x.NT_V, x.NT_TC, x.NT_TT, ID_SITUACAO = situacao, FL_ENVIADO = fl_enviado, FL_DIR = fl_dir,
                    ID_USUARIO = usuario_sessao
                }) ?? 0L);
        }
    }
}
