/*
 * Applies the school system's cdb_* staging rows to the tables the services read. APLICAR maps
 * each staging table to SQL that applies one row, given as @id. copiar builds that SQL for plain
 * tables, and it is written out by hand for students, enrolments and transfers. sync_triggered
 * reads the last applied id from cdb_triggered, queues the newer rows of every staging table
 * ordered by id alone, so tables are interleaved, and applies them one by one while advancing that
 * marker.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// The school-system sync: the rows the school system leaves in the cdb_* staging tables are
    /// applied, in id order, to the tables the services read (ACTION codes in 07_encontro_video.sql).
    /// </summary>
    public class dbsite : servico_base, idbsite
    {
        /// <summary>
        /// The same list serves as copiar's insert columns, select columns and update assignments
        /// for report cards.
        /// </summary>
        private const string BOLETIM = @"CGM, UNIDADE, PERFIL, BIMESTRE, NIVEL, TURMA, FLAG2, OBSERVACAO, MEDIAESCRITA1, MEDIAESCRITA2,
            MEDIAESCRITAF, TESTEORAL1, TESTEORAL2, TESTEORALF, TESTEESCRITO1, TESTEESCRITO2, TESTEESCRITOF, MEDIAFINAL1, MEDIAFINAL2,
            MEDIAFINALF, FALTAS1, FALTAS2, FALTASF, PROFESSOR, TITULO, DESCRICAO, OBJETIVO, DESCPROJETO, ORALVOCABULARY1,
            ORALVOCABULARY2, ORALGRAMMAR1, ORALGRAMMAR2, ORALPRON1, ORALPRON2, ORALFLUENCY1, ORALFLUENCY2, ORALPART1, ORALPART2,
            NOTASPEAK, ORALOBS1, ORALOBS2, FLAGORAL1, FLAGORAL2, DESCRICAOSPEECH, NOTASPEECH, FREQONLINE, DATA, PAPER, RESULTPAPER, YLE";

        /// <summary>
        /// The SQL that applies staging row @id of each table.
        /// </summary>
        private static readonly Dictionary<string, string> APLICAR = new Dictionary<string, string>
        {
            { "cdb_unidades", copiar("cdb_unidades", "TB_ACCESS_UNIDADES", "CODIGO", "CODIGO, UNIDADE") },
            { "cdb_idiomas", copiar("cdb_idiomas", "TB_ACCESS_IDIOMAS", "CODIGO", "CODIGO, IDIOMA, UNIDADE") },
            { "cdb_niveis", copiar("cdb_niveis", "TB_ACCESS_NIVEIS", "CODIGO", "CODIGO, NIVEL, IDIOMA, UNIDADE") },
            { "cdb_turmas", copiar("cdb_turmas", "TB_ACCESS_TURMAS", "CODIGO",
                "CODIGO, DESCRICAO, NIVEL, DATA_CRIACAO, DATA_TERMINO, UNIDADE, STATUS, LOGIN_TURMAS, PEC, LOGIN_CURSO") },
            { "cdb_diario", copiar("cdb_diario", "TB_DIARIO", "CGM, DATA", "CGM, DATA, SITUACAO, DATAATUALIZACAO, DESCRICAO") },
            { "cdb_boletim", copiar("cdb_boletim", "TB_BOLETIM", "CGM, TURMA, BIMESTRE", BOLETIM, ", DH_ALT = now()") },
            { "cdb_alunos", @"INSERT INTO TB_ALUNO (CD_MATRICULA, DS_NOME, DS_EMAIL, SENHA_MD5, DT_ANIVERSARIO, UNIDADE)
                SELECT CGM::text, NOME, EMAIL, SENHA_MD5, DATANASCIMENTO, UNIDADE FROM cdb_alunos WHERE id = @id AND ACTION <> 3
                ON CONFLICT (CD_MATRICULA) DO UPDATE SET DS_NOME = EXCLUDED.DS_NOME, DS_EMAIL = EXCLUDED.DS_EMAIL,
                       SENHA_MD5 = EXCLUDED.SENHA_MD5, DT_ANIVERSARIO = EXCLUDED.DT_ANIVERSARIO, UNIDADE = EXCLUDED.UNIDADE,
                       FL_ATIVO = 1, DH_ALT = now();
                UPDATE TB_ALUNO SET FL_ATIVO = 0, DH_ALT = now()
                 WHERE CD_MATRICULA = (SELECT CGM::text FROM cdb_alunos WHERE id = @id AND ACTION = 3)" },
            { "cdb_usuariosturmas", @"INSERT INTO TB_ALUNO_TURMA (ID_ALUNO, ACCESS_TURMA, FL_ATIVO, FL_TIPOMATRICULA)
                SELECT a.ID_ALUNO, c.TURMA, CASE WHEN c.ACTION = 3 THEN 0 ELSE 1 END,
                       CASE WHEN c.TIPOMATRICULA ~ '^[0-9]+$' THEN c.TIPOMATRICULA::smallint END
                  FROM cdb_usuariosturmas c JOIN TB_ALUNO a ON a.CD_MATRICULA = c.CGM::text
                 WHERE c.id = @id AND c.TIPO IS DISTINCT FROM 'P'
                ON CONFLICT (ID_ALUNO, ACCESS_TURMA) DO UPDATE SET FL_ATIVO = EXCLUDED.FL_ATIVO, FL_TIPOMATRICULA = EXCLUDED.FL_TIPOMATRICULA;
                UPDATE TB_ACCESS_TURMAS t SET ID_PROFESSOR = CASE WHEN c.ACTION = 3 THEN NULL ELSE p.ID_PROFESSOR END
                  FROM cdb_usuariosturmas c JOIN TB_PROFESSOR p ON p.CD_MATRICULA = c.CGM::text
                 WHERE c.id = @id AND c.TIPO = 'P' AND t.CODIGO = c.TURMA AND (c.ACTION <> 3 OR t.ID_PROFESSOR = p.ID_PROFESSOR)" },
            { "cdb_transferencias", @"WITH c AS (
                    SELECT a.ID_ALUNO, CASE WHEN t.ACTION = 3 THEN t.TURMA_ATUAL ELSE t.TURMA_ANTERIOR END AS DE,
                           CASE WHEN t.ACTION = 3 THEN t.TURMA_ANTERIOR ELSE t.TURMA_ATUAL END AS PARA
                      FROM cdb_transferencias t JOIN TB_ALUNO a ON a.CD_MATRICULA = t.CGM::text WHERE t.id = @id),
                n AS (INSERT INTO TB_ALUNO_TURMA (ID_ALUNO, ACCESS_TURMA, FL_ATIVO, FL_TIPOMATRICULA)
                    SELECT c.ID_ALUNO, c.PARA, 1, at.FL_TIPOMATRICULA FROM c
                      LEFT JOIN TB_ALUNO_TURMA at ON at.ID_ALUNO = c.ID_ALUNO AND at.ACCESS_TURMA = c.DE
                     WHERE c.PARA IS NOT NULL
                    ON CONFLICT (ID_ALUNO, ACCESS_TURMA) DO UPDATE SET FL_ATIVO = 1)
                UPDATE TB_ALUNO_TURMA at SET FL_ATIVO = 0 FROM c
                 WHERE at.ID_ALUNO = c.ID_ALUNO AND at.ACCESS_TURMA = c.DE AND c.DE IS DISTINCT FROM c.PARA" }
        };

        /// <summary>
        /// Insert or update of the staging row into destino by its key (ACTION 1, 2), or its delete (3).
        /// </summary>
        private static string copiar(string origem, string destino, string chave, string colunas, string extra = "")
        {
            // Builds the update assignments, e.g. "CODIGO, UNIDADE" becomes "CODIGO =
            // EXCLUDED.CODIGO, UNIDADE = EXCLUDED.UNIDADE"; Trim removes the spaces after the
            // commas.
            string atualizar = string.Join(", ", colunas.Split(',').Select(c => c.Trim() + " = EXCLUDED." + c.Trim()));
            // Two statements share @id. The upsert skips a row with ACTION 3, and the DELETE's
            // subquery finds only a row with ACTION 3, so exactly one of them acts. The row-value
            // comparison lets composite keys such as "CGM, DATA" work, and ON CONFLICT needs a
            // unique constraint on chave. extra is added only to the update's SET, as with the
            // report card's DH_ALT.
            return "INSERT INTO " + destino + " (" + colunas + ") SELECT " + colunas + " FROM " + origem + " WHERE id = @id AND ACTION <> 3"
                + " ON CONFLICT (" + chave + ") DO UPDATE SET " + atualizar + extra + ";"
                + " DELETE FROM " + destino + " WHERE (" + chave + ") = (SELECT " + chave + " FROM " + origem + " WHERE id = @id AND ACTION = 3)";
        }

        /// <summary>
        /// Applies every staging row newer than cdb_triggered.id, one at a time in id order, each in one
        /// command with its record as the last applied; returns how many it applied.
        /// </summary>
        public long sync_triggered()
        {
            // COALESCE gives 0 when cdb_triggered has no rows, so every staging row is newer.
            long ultimo = Convert.ToInt64(escalar("SELECT COALESCE(MAX(id), 0) FROM cdb_triggered"));
            // Table names come only from APLICAR's keys, and each queued id is tagged with its
            // table.
            DataTable fila = consultar(string.Join(" UNION ALL ", APLICAR.Keys.Select(t => "SELECT id, '" + t + "' AS tabela FROM " + t + " WHERE id > @ultimo"))
                + " ORDER BY id", new { ultimo });
            foreach (DataRow r in fila.Rows)
            {
                long id = Convert.ToInt64(r["id"]);
                // For students, ACTION 3 deactivates the row rather than deleting it. For
                // enrolments, TIPO 'P' sets or clears the class's teacher, and other rows upsert
                // TB_ALUNO_TURMA. A transfer activates the target class, copying the old
                // FL_TIPOMATRICULA, and deactivates the source; ACTION 3 swaps the two. An
                // exception ends the loop, and rows applied before it keep their marker.
                executar(APLICAR[Convert.ToString(r["tabela"])] + "; UPDATE cdb_triggered SET id = @id", new { id });
            }
            // Counts the queued rows; this equals the number applied when the loop finishes.
            return fila.Rows.Count;
        }
    }
}
