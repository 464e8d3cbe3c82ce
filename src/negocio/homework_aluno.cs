using System;
using System.Collections.Generic;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// Homework: exercise packages (TB_PACOTE_EXERCICIO) released to classes and students, one
    /// TB_EXERCICIO_ALUNO row an exercise (ID_SITUACAO 1 released, 2 answered with NR_GOALS_OK of
    /// NR_GOALS_TOT), and their messages (TB_MEMO_MESSENGER, TP_ORIGEM 3).
    /// </summary>
    public class homework_aluno : servico_base, ihomework_aluno
    {
        /// <summary>
        /// Releases exercises to the students of @alunos (ID_ALUNO, ID_TURMA); an exercise a student
        /// has already stays as it is. Returns the rows added.
        /// </summary>
        private static long liberar(string alunos, object param)
        {
            return executar(@"INSERT INTO TB_EXERCICIO_ALUNO (ID_ALUNO, ID_EXERCICIO, ID_PACOTE, ID_TURMA)
                 SELECT a.ID_ALUNO, i.ID_EXERCICIO, i.ID_PACOTE, a.ID_TURMA
                   FROM (" + alunos + @") a JOIN TB_PACOTE_EXERCICIO_ITENS i ON i.ID_PACOTE = @ID_PACOTE
                  WHERE @ID_EXERCICIO IS NULL OR i.ID_EXERCICIO = @ID_EXERCICIO
                 ON CONFLICT DO NOTHING", param);
        }

        /// <summary>
        /// The current class of @ID_ALUNO where the package goes: the one at the package's level if
        /// any (an exercise is released to a student once, in one class).
        /// </summary>
        private const string SQL_CLASSES_ALUNO = @"SELECT at.ID_ALUNO, at.ACCESS_TURMA AS ID_TURMA FROM TB_ALUNO_TURMA at
                   JOIN TB_ACCESS_TURMAS t ON t.CODIGO = at.ACCESS_TURMA
                  WHERE at.ID_ALUNO = @ID_ALUNO AND at.FL_ATIVO = 1
                  ORDER BY t.NIVEL IS NOT DISTINCT FROM (SELECT ID_NIVEL FROM TB_PACOTE_EXERCICIO WHERE ID_PACOTE = @ID_PACOTE) DESC, at.ACCESS_TURMA LIMIT 1";

        /// <summary>
        /// Packages released to students of @ID_TURMA (to @ID_ALUNO alone when given), by title, with
        /// NR_MSG_ABERTAS the students' messages on them waiting for a teacher's reply.
        /// </summary>
        private const string SQL_PACOTES = @"SELECT p.ID_PACOTE, p.ID_NIVEL AS NIVEL, n.NIVEL AS DS_NIVEL, p.DS_PACOTE,
                   (SELECT COUNT(*) FROM TB_MEMO_MESSENGER m WHERE m.TP_ORIGEM = 3 AND m.ID_ORIGEM = p.ID_PACOTE AND m.ID_TURMA = @ID_TURMA
                       AND (@ID_ALUNO IS NULL OR m.ID_ALUNO = @ID_ALUNO) AND " + mensagem.SQL_SEM_RESPOSTA + @") AS NR_MSG_ABERTAS
              FROM TB_PACOTE_EXERCICIO p LEFT JOIN TB_ACCESS_NIVEIS n ON n.CODIGO = p.ID_NIVEL
             WHERE EXISTS (SELECT 1 FROM TB_EXERCICIO_ALUNO ea WHERE ea.ID_PACOTE = p.ID_PACOTE AND ea.ID_TURMA = @ID_TURMA
                       AND (@ID_ALUNO IS NULL OR ea.ID_ALUNO = @ID_ALUNO))
               AND (@titulo IS NULL OR p.DS_PACOTE ILIKE '%' || @titulo || '%')
             ORDER BY p.DS_PACOTE";

        /// <summary>
        /// The same release as liberar_homework_aluno.
        /// </summary>
        public long liberar_aluno(tb_homework_aluno mytext_aluno)
        {
            return liberar_homework_aluno(mytext_aluno);
        }

        /// <summary>
        /// Records the release to the class and gives each of its current students the package's
        /// exercises; returns the student rows added.
        /// </summary>
        public long liberar_homework_turma(long id_memo_homework, long codigo_turma)
        {
            executar(@"INSERT INTO TB_PACOTE_EXERCICIO_TURMA (ID_PACOTE, CODIGO_TURMA, ID_USU_INCL) VALUES (@ID_PACOTE, @ID_TURMA, @ID_USU_INCL)
                 ON CONFLICT DO NOTHING", new { ID_PACOTE = id_memo_homework, ID_TURMA = codigo_turma, ID_USU_INCL = usuario_sessao });
            return liberar("SELECT ID_ALUNO, ACCESS_TURMA AS ID_TURMA FROM TB_ALUNO_TURMA WHERE ACCESS_TURMA = @ID_TURMA AND FL_ATIVO = 1",
                new { ID_PACOTE = id_memo_homework, ID_TURMA = codigo_turma, ID_EXERCICIO = (long?)null });
        }

        /// <summary>
        /// Gives the student the package's exercises in the student's current class; returns the rows
        /// added.
        /// </summary>
        public long liberar_homework_aluno(tb_homework_aluno homework_aluno)
        {
            return liberar(SQL_CLASSES_ALUNO, new { homework_aluno.ID_ALUNO, ID_PACOTE = homework_aluno.ID_MEMO_HOMEWORK, ID_EXERCICIO = (long?)null });
        }

        public long liberar_homework_aluno_exercicio(long id_pacote, long id_exercicio, long id_aluno)
        {
            return liberar(SQL_CLASSES_ALUNO, new { ID_ALUNO = id_aluno, ID_PACOTE = id_pacote, ID_EXERCICIO = (long?)id_exercicio });
        }

        /// <summary>
        /// The packages released to the class's students, by description.
        /// </summary>
        public WISELista<tb_homework> listar(long codigo_turma, string descricao)
        {
            return new WISELista<tb_homework>
            {
                list = tb_homework.CreateList(consultar(SQL_PACOTES, new { ID_TURMA = codigo_turma, ID_ALUNO = (long?)null, titulo = descricao }))
            };
        }

        public WISELista<tb_homework_turma> listar_liberacao(long codigo_turma)
        {
            return listar_liberacao(codigo_turma, null);
        }

        /// <summary>
        /// The packages of the class's level, by title, with FL_LIBERADO 1 where released to the class.
        /// </summary>
        public WISELista<tb_homework_turma> listar_liberacao(long codigo_turma, string titulo)
        {
            return new WISELista<tb_homework_turma>
            {
                list = tb_homework_turma.CreateList(consultar(@"SELECT p.ID_PACOTE AS ID_MEMO_HOMEWORK, p.DS_PACOTE AS DS_TITULO,
                       CASE WHEN pt.ID_PACOTE IS NULL THEN 0 ELSE 1 END AS FL_LIBERADO
                  FROM TB_ACCESS_TURMAS t
                  JOIN TB_PACOTE_EXERCICIO p ON p.ID_NIVEL = t.NIVEL
                  LEFT JOIN TB_PACOTE_EXERCICIO_TURMA pt ON pt.ID_PACOTE = p.ID_PACOTE AND pt.CODIGO_TURMA = t.CODIGO
                 WHERE t.CODIGO = @codigo_turma AND (@titulo IS NULL OR p.DS_PACOTE ILIKE '%' || @titulo || '%')
                 ORDER BY p.DS_PACOTE", new { codigo_turma, titulo }))
            };
        }

        public WISELista<tb_homework_pacote_exercicio> listar_exercicio_pacote(long id_pacote)
        {
            return new WISELista<tb_homework_pacote_exercicio>
            {
                list = tb_homework_pacote_exercicio.CreateList(consultar(@"SELECT ID_PACOTE, ID_EXERCICIO FROM TB_PACOTE_EXERCICIO_ITENS
                 WHERE ID_PACOTE = @id_pacote ORDER BY ID_SEQ, ID_EXERCICIO", new { id_pacote }))
            };
        }

        /// <summary>
        /// The package as released to the student in the class (empty when it wasn't).
        /// </summary>
        public tb_homework_aluno obtem_homework_corrigir(long id_aluno, long id_memo_homework, long id_turma)
        {
            return tb_homework_aluno.Create(consultar(@"SELECT p.ID_PACOTE, p.DS_PACOTE, ea.ID_ALUNO
                  FROM TB_PACOTE_EXERCICIO p JOIN TB_EXERCICIO_ALUNO ea ON ea.ID_PACOTE = p.ID_PACOTE
                 WHERE ea.ID_ALUNO = @id_aluno AND p.ID_PACOTE = @id_memo_homework AND ea.ID_TURMA = @id_turma LIMIT 1",
                new { id_aluno, id_memo_homework, id_turma }));
        }

        /// <summary>
        /// The grade 0..100: goals achieved over the goals of the answered exercises of the package;
        /// null while nothing is answered or when the answers hold no goals (a zero total).
        /// </summary>
        public long? obtem_homework_nota_corrigir(long id_aluno, long id_memo_homework, long id_turma)
        {
            object nota = escalar(@"SELECT SUM(COALESCE(NR_GOALS_OK, 0)) * 100 / NULLIF(SUM(COALESCE(NR_GOALS_TOT, 0)), 0)
                  FROM TB_EXERCICIO_ALUNO
                 WHERE ID_ALUNO = @id_aluno AND ID_PACOTE = @id_memo_homework AND ID_TURMA = @id_turma AND ID_SITUACAO = 2",
                new { id_aluno, id_memo_homework, id_turma });
            return nota == null ? (long?)null : Convert.ToInt64(nota);
        }

        /// <summary>
        /// The student's counts in the class: texts (done once sent, situation 2 up; corrected from
        /// 4), recordings (done once the audio is sent) and exercises (done once answered).
        /// </summary>
        public tb_memoclass_aluno_resumo buscar_resumo_aluno(long ID_ALUNO, long ID_TURMA)
        {
            return tb_memoclass_aluno_resumo.Create(consultar(@"SELECT * FROM
                   (SELECT COUNT(*) AS QTD_TEXTO_TOTAL, COUNT(*) FILTER (WHERE ID_SITUACAO >= 2) AS QTD_TEXTO_FEITO,
                           COUNT(*) FILTER (WHERE ID_SITUACAO >= 4) AS QTD_TEXTO_CORRIGIDO
                      FROM TB_MEMO_TEXTOS_ALUNO WHERE ID_ALUNO = @ID_ALUNO AND ID_TURMA = @ID_TURMA) t,
                   (SELECT COUNT(*) AS QTD_RECORD_TOTAL, COUNT(*) FILTER (WHERE ID_SITUACAO >= 2) AS QTD_RECORD_FEITO
                      FROM TB_MEMO_RECORDING_ALUNO WHERE ID_ALUNO = @ID_ALUNO AND ID_TURMA = @ID_TURMA) r,
                   (SELECT COUNT(*) AS QTD_EXERCICIO_TOTAL, COUNT(*) FILTER (WHERE ID_SITUACAO = 2) AS QTD_EXERCICIO_FEITO
                      FROM TB_EXERCICIO_ALUNO WHERE ID_ALUNO = @ID_ALUNO AND ID_TURMA = @ID_TURMA) e",
                new { ID_ALUNO, ID_TURMA }));
        }

        /// <summary>
        /// The packages released to the student in the class, by title, with the student's messages
        /// waiting for a reply.
        /// </summary>
        public WISELista<tb_homework> listar_homework_correcao(long id_aluno, long id_turma, string titulo)
        {
            return new WISELista<tb_homework>
            {
                list = tb_homework.CreateList(consultar(SQL_PACOTES, new { ID_TURMA = id_turma, ID_ALUNO = (long?)id_aluno, titulo }))
            };
        }

        public List<tb_homework_mensagem> obtem_lista_mensagens_homework(long id_aluno, long id_memo_homework, long id_turma)
        {
            return tb_homework_mensagem.CreateList(consultar(recording_aluno.SQL_MENSAGENS,
                new { TP_ORIGEM = 3, ID_ORIGEM = id_memo_homework, ID_ALUNO = id_aluno, ID_TURMA = id_turma }));
        }

        /// <summary>
        /// Sends a message on a package (FL_DIR 2 from the teacher unless given); returns its ID_MSG.
        /// </summary>
        public long enviar_mensagem(tb_homework_mensagem recording)
        {
            return Convert.ToInt64(escalar(recording_aluno.SQL_ENVIAR, new
            {
                recording.ID_ALUNO, TP_ORIGEM = 3, ID_ORIGEM = recording.ID_MEMO_HOMEWORK, ID_TURMA = recording.CODIGO_TURMA,
                ID_USUARIO = usuario_sessao, recording.DS_MSG, FL_DIR = recording.FL_DIR ?? 2, recording.TP_ANEXO, recording.DS_ANEXO
            }));
        }
    }
}
