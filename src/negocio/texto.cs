/*
 * Reads and writes a level's writing texts for staff, and serves the students' app views of their
 * own texts. SQL_TEXTO is the shared base query, and callers append a WHERE clause and bind
 * ID_ALUNO and ID_TURMA. The student's own situation overrides the text's situation whenever a
 * student row matches. Saving inserts or updates depending on whether the id is set. The app side
 * pages a student's texts, computes completion shares and counts changes since each area's last
 * fetch, and salvar_last_fetched_date moves that mark forward.
 */
using System;
using System.Collections.Generic;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// Writing texts (MyText) of a level, for staff and for the students' app.
    /// </summary>
    public class texto : servico_base, itexto
    {
        /// <summary>
        /// Texts with their messages (NR_MSG) and the unanswered ones (NR_MSG_ABERTAS); with
        /// @ID_TURMA, the messages of that class; with @ID_ALUNO too, the situation and the
        /// messages of that student's text.
        /// </summary>
        internal const string SQL_TEXTO = @"SELECT t.ID_MEMO_TEXTO, t.ID_NIVEL, n.NIVEL AS DS_NIVEL, t.DS_TITULO, t.DS_INTRO,
                   COALESCE(ta.ID_SITUACAO, t.ID_SITUACAO) AS ID_SITUACAO, t.DT_INCL, c.NR_MSG, c.NR_MSG_ABERTAS
              FROM TB_MEMO_TEXTOS t
              LEFT JOIN TB_ACCESS_NIVEIS n ON n.CODIGO = t.ID_NIVEL
              LEFT JOIN TB_MEMO_TEXTOS_ALUNO ta ON ta.ID_MEMO_TEXTO = t.ID_MEMO_TEXTO AND ta.ID_ALUNO = @ID_ALUNO AND ta.ID_TURMA = @ID_TURMA
             CROSS JOIN LATERAL (SELECT COUNT(*) AS NR_MSG, COUNT(*) FILTER (WHERE " + mensagem.SQL_SEM_RESPOSTA + @") AS NR_MSG_ABERTAS
                     FROM TB_MEMO_MESSENGER m WHERE m.TP_ORIGEM = 1 AND m.ID_ORIGEM = t.ID_MEMO_TEXTO
                      AND (ta.ID_ALUNO IS NULL OR m.ID_ALUNO = ta.ID_ALUNO) AND (@ID_TURMA IS NULL OR m.ID_TURMA = @ID_TURMA)) c";

        /// <summary>
        /// Binds both ids to null. Then `ta.ID_ALUNO = NULL` never matches, so ID_SITUACAO falls
        /// back to the text's own, and the lateral count takes every message of the text across all
        /// students and classes.
        /// </summary>
        private static readonly object TODOS = new { ID_ALUNO = (long?)null, ID_TURMA = (long?)null };

        /// <summary>
        /// Texts a page in the app.
        /// </summary>
        private const int POR_PAGINA = 10;

        public WISESelect selectlistOrdenacao()
        {
            // Each value is a column of SQL_TEXTO's select list. The third carries its own DESC,
            // so the newest inclusion comes first.
            return new WISESelect(new SelectValue { value = "DS_TITULO", text = "Título" },
                                  new SelectValue { value = "DS_NIVEL", text = "Nível" },
                                  new SelectValue { value = "DT_INCL DESC", text = "Mais recentes" });
        }

        public tb_mytext listar(long ID)
        {
            // With both ids null, the single row shows the text's own situation and the message
            // counts of all students and classes.
            return tb_mytext.Create(consultar(SQL_TEXTO + " WHERE t.ID_MEMO_TEXTO = @ID", new { ID, ID_ALUNO = (long?)null, ID_TURMA = (long?)null }));
        }

        public WISELista<tb_mytext> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_mytext texto = null)
        {
            return listar_paginado(SQL_TEXTO, TODOS, pag, filtro, texto, selectlistOrdenacao(), "DS_TITULO", tb_mytext.CreateList);
        }

        public long salvar(tb_mytext texto)
        {
            // An unset situation becomes 1, so a new text starts active. The session user is
            // written as both creator and changer on insert, and only as changer on update.
            var valores = new { texto.ID_MEMO_TEXTO, texto.ID_NIVEL, texto.DS_TITULO, texto.DS_INTRO, ID_SITUACAO = texto.ID_SITUACAO ?? 1, ID_USU = usuario_sessao };
            // A null id means a new row, and RETURNING hands back the generated ID_MEMO_TEXTO as a
            // long.
            if (texto.ID_MEMO_TEXTO == null)
                return Convert.ToInt64(escalar(@"INSERT INTO TB_MEMO_TEXTOS (ID_NIVEL, DS_TITULO, DS_INTRO, ID_SITUACAO, ID_USU_INCL, ID_USU_ALT)
                     VALUES (@ID_NIVEL, @DS_TITULO, @DS_INTRO, @ID_SITUACAO, @ID_USU, @ID_USU) RETURNING ID_MEMO_TEXTO", valores));
            // ID_USU_INCL is left untouched here, and DH_ALT takes the database's current time.
            executar(@"UPDATE TB_MEMO_TEXTOS SET ID_NIVEL = @ID_NIVEL, DS_TITULO = @DS_TITULO, DS_INTRO = @DS_INTRO,
                       ID_SITUACAO = @ID_SITUACAO, ID_USU_ALT = @ID_USU, DH_ALT = now()
                 WHERE ID_MEMO_TEXTO = @ID_MEMO_TEXTO", valores);
            return texto.ID_MEMO_TEXTO.Value;
        }

        public WISESelect selectlistNivel()
        {
            // Only active levels (FL_ATIVO = 1) are offered, sorted by name, with CODIGO as the
            // value and NIVEL as the shown text.
            return SelectValue.CreateList(consultar("SELECT CODIGO, NIVEL FROM TB_ACCESS_NIVEIS WHERE FL_ATIVO = 1 ORDER BY NIVEL"), "CODIGO", "NIVEL");
        }

        /// <summary>
        /// Marks the text "A corrigir" (2): it leaves the release lists until saved active again.
        /// </summary>
        public tb_mytext alterar_corrigir(long ID)
        {
            // Sets situation 2 whatever the current situation is, and records the session user and
            // time of the change.
            executar("UPDATE TB_MEMO_TEXTOS SET ID_SITUACAO = 2, ID_USU_ALT = @ID_USU, DH_ALT = now() WHERE ID_MEMO_TEXTO = @ID",
                new { ID, ID_USU = usuario_sessao });
            // Re-reads through listar(ID), so the caller gets the row with the new situation and
            // the all-student message counts.
            return listar(ID);
        }

        /// <summary>
        /// The student's texts of the class, latest change first, page 1 the first.
        /// </summary>
        public List<Texto> listar_my_text(long id_aluno, int page, int id_turma)
        {
            // Offset example: page 3 gives (3 - 1) * 10 = 20, so rows 21 to 30; page 0 or a
            // negative page clamps to offset 0, like page 1. COUNT(*) OVER () is computed before
            // LIMIT, so each row carries the student's total in the class. A page past the end
            // returns no rows and therefore no total.
            return Texto.CreateList(consultar(@"SELECT t.ID_NIVEL, t.ID_MEMO_TEXTO, ta.ID_TURMA, to_char(ta.DH_REF, 'DD/MM/YYYY HH24:MI') AS DH_REF,
                       ta.ID_SITUACAO, t.DS_INTRO, t.DS_TITULO, ta.ID_SEQ, n.NIVEL, ta.NT_S, ta.NT_CC, ta.NT_V, ta.NT_TC, ta.NT_TT,
                       COUNT(*) OVER () AS TOTAL_MEMO_TEXT
                  FROM TB_MEMO_TEXTOS_ALUNO ta
                  JOIN TB_MEMO_TEXTOS t ON t.ID_MEMO_TEXTO = ta.ID_MEMO_TEXTO
                  LEFT JOIN TB_ACCESS_NIVEIS n ON n.CODIGO = t.ID_NIVEL
                 WHERE ta.ID_ALUNO = @id_aluno AND ta.ID_TURMA = @id_turma
                 ORDER BY ta.DH_REF DESC, ta.ID_SEQ DESC LIMIT @POR_PAGINA OFFSET @inicio",
                new { id_aluno, id_turma = (long)id_turma, POR_PAGINA, inicio = Math.Max(page - 1, 0) * POR_PAGINA }));
        }

        /// <summary>
        /// Shares done: texts sent (situation 2 on), recordings with the audio sent (2 on),
        /// homework exercises answered (2, packages not checkpoint).
        /// </summary>
        public MemoClassPercent memo_class_percent(long id_aluno, int id_turma)
        {
            // Each share is an integer percent with 100 multiplied before the division, so 2 done
            // of 3 gives 200 / 3 = 66. NULLIF turns a zero total into NULL to avoid dividing by
            // zero, and COALESCE then reports 0. Homework counts only exercises of non-checkpoint
            // packages in situation exactly 2.
            return MemoClassPercent.Create(consultar(@"SELECT
                   (SELECT COALESCE(100 * COUNT(*) FILTER (WHERE ID_SITUACAO >= 2) / NULLIF(COUNT(*), 0), 0)
                      FROM TB_MEMO_TEXTOS_ALUNO WHERE ID_ALUNO = @id_aluno AND ID_TURMA = @id_turma) AS TEXTO_PERCENT,
                   (SELECT COALESCE(100 * COUNT(*) FILTER (WHERE ID_SITUACAO >= 2) / NULLIF(COUNT(*), 0), 0)
                      FROM TB_MEMO_RECORDING_ALUNO WHERE ID_ALUNO = @id_aluno AND ID_TURMA = @id_turma) AS RECORDING_PERCENT,
                   (SELECT COALESCE(100 * COUNT(*) FILTER (WHERE e.ID_SITUACAO = 2) / NULLIF(COUNT(*), 0), 0)
                      FROM TB_EXERCICIO_ALUNO e JOIN TB_PACOTE_EXERCICIO p ON p.ID_PACOTE = e.ID_PACOTE AND p.FL_CHECKPOINT = 0
                     WHERE e.ID_ALUNO = @id_aluno AND e.ID_TURMA = @id_turma) AS HOMEWORK_PERCENT",
                new { id_aluno, id_turma = (long)id_turma }));
        }

        /// <summary>
        /// What changed (DH_REF) since the last fetch of each area (TB_ALUNO_ULT_BUSCA): texts,
        /// recordings, and homework and checkpoint packages; never fetched, all count.
        /// </summary>
        public MemoClassBadge memo_class_badge(long id_aluno, int id_turma)
        {
            // CTE u yields one row per area 1 to 4 via generate_series. It uses -infinity where no
            // fetch was recorded, so every DH_REF counts. Texts and recordings count rows, and
            // homework and checkpoint count distinct changed packages. The outer aggregate has no
            // GROUP BY, so one row comes back even for a student with no exercises.
            return MemoClassBadge.Create(consultar(@"WITH u AS (
                   SELECT a.TP_AREA, COALESCE(b.DH_BUSCA, '-infinity') AS DH_BUSCA FROM generate_series(1, 4) a(TP_AREA)
                     LEFT JOIN TB_ALUNO_ULT_BUSCA b ON b.TP_AREA = a.TP_AREA AND b.ID_ALUNO = @id_aluno AND b.ID_TURMA = @id_turma)
                SELECT (SELECT COUNT(*) FROM TB_MEMO_TEXTOS_ALUNO WHERE ID_ALUNO = @id_aluno AND ID_TURMA = @id_turma
                           AND DH_REF > (SELECT DH_BUSCA FROM u WHERE TP_AREA = 1)) AS TEXTO_BADGE,
                       (SELECT COUNT(*) FROM TB_MEMO_RECORDING_ALUNO WHERE ID_ALUNO = @id_aluno AND ID_TURMA = @id_turma
                           AND DH_REF > (SELECT DH_BUSCA FROM u WHERE TP_AREA = 2)) AS RECORDING_BADGE,
                       COUNT(DISTINCT e.ID_PACOTE) FILTER (WHERE p.FL_CHECKPOINT = 0 AND e.DH_REF > (SELECT DH_BUSCA FROM u WHERE TP_AREA = 3)) AS HOMEWORK_BADGE,
                       COUNT(DISTINCT e.ID_PACOTE) FILTER (WHERE p.FL_CHECKPOINT = 1 AND e.DH_REF > (SELECT DH_BUSCA FROM u WHERE TP_AREA = 4)) AS CHECKPOINT_BADGE
                  FROM TB_EXERCICIO_ALUNO e JOIN TB_PACOTE_EXERCICIO p ON p.ID_PACOTE = e.ID_PACOTE
                 WHERE e.ID_ALUNO = @id_aluno AND e.ID_TURMA = @id_turma",
                new { id_aluno, id_turma = (long)id_turma }));
        }

        /// <summary>
        /// Records now as the last fetch of area tipo (TB_ALUNO_ULT_BUSCA.TP_AREA).
        /// </summary>
        public int salvar_last_fetched_date(long id_aluno, int id_turma, int tipo)
        {
            // An upsert keyed on student, class and area. The first call inserts without naming
            // DH_BUSCA, and a repeat call sets DH_BUSCA to now(). The returned count is the
            // affected row count.
            return executar(@"INSERT INTO TB_ALUNO_ULT_BUSCA (ID_ALUNO, ID_TURMA, TP_AREA) VALUES (@id_aluno, @id_turma, @tipo)
                ON CONFLICT (ID_ALUNO, ID_TURMA, TP_AREA) DO UPDATE SET DH_BUSCA = now()", new { id_aluno, id_turma = (long)id_turma, tipo });
        }
    }
}
