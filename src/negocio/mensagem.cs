using System;
using System.Collections.Generic;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// A teacher's pending messages: the student messages (FL_DIR 1) of the teacher's classes
    /// with no teacher message sent after them on the same task and class.
    /// </summary>
    public class mensagem : servico_base, imensagem
    {
        /// <summary>
        /// Message m is the student's and no teacher message was sent after it on its task in its class.
        /// </summary>
        internal const string SQL_SEM_RESPOSTA = @"m.FL_DIR = 1 AND NOT EXISTS (SELECT 1 FROM TB_MEMO_MESSENGER r
                 WHERE r.ID_ALUNO = m.ID_ALUNO AND r.ID_TURMA = m.ID_TURMA AND r.TP_ORIGEM = m.TP_ORIGEM AND r.ID_ORIGEM = m.ID_ORIGEM AND r.FL_DIR = 2
                   AND r.FL_ENVIADO = 1 AND (r.DH_MSG, r.ID_MSG) > (m.DH_MSG, m.ID_MSG))";

        private const string SQL_PENDENTES = @" FROM TB_MEMO_MESSENGER m
              JOIN TB_ACCESS_TURMAS tu ON tu.CODIGO = m.ID_TURMA
              JOIN TB_ALUNO a ON a.ID_ALUNO = m.ID_ALUNO
             WHERE tu.ID_PROFESSOR = @ID_PROFESSOR AND " + SQL_SEM_RESPOSTA;

        public List<tb_mensagens_professor> obtem_lista_mensagens_pendentes(long id_profesor)
        {
            return tb_mensagens_professor.CreateList(consultar(@"SELECT tu.DESCRICAO AS TURMA, a.DS_NOME AS ALUNO, tu.CODIGO::text AS ACCESS_TURMA,
                       tu.ID_PROFESSOR, a.ID_ALUNO, COUNT(*) AS QTDE, tu.CODIGO AS ID_TURMA" + SQL_PENDENTES + @"
                 GROUP BY tu.CODIGO, tu.DESCRICAO, tu.ID_PROFESSOR, a.ID_ALUNO, a.DS_NOME ORDER BY tu.DESCRICAO, a.DS_NOME",
                new { ID_PROFESSOR = id_profesor }));
        }

        public long obtem_qtd_pendentes_mytext(long id_professor)
        {
            return pendentes(id_professor, 1);
        }

        public long obtem_qtd_pendentes_recording(long id_professor)
        {
            return pendentes(id_professor, 2);
        }

        /// <summary>
        /// Pending messages of origin TP_ORIGEM (1 texts, 2 recordings).
        /// </summary>
        private static long pendentes(long ID_PROFESSOR, int TP_ORIGEM)
        {
            return Convert.ToInt64(escalar("SELECT COUNT(*)" + SQL_PENDENTES + " AND m.TP_ORIGEM = @TP_ORIGEM", new { ID_PROFESSOR, TP_ORIGEM }));
        }
    }
}
