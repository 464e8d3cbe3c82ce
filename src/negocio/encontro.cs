/*
 * Stores and queries live meetings. salvar writes the meeting row, then replaces its class links
 * and its occurrence rows in one batch. The list queries derive each meeting's status from its
 * start and end times. The student-facing queries find invitees through SQL_CONVIDADOS, that is,
 * active enrolments in the classes linked to the meeting. Replies are kept as one row per meeting
 * and student, and they are upserted. The teacher select list yields user ids, which
 * professor_detalhe turns back into a teacher.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// Live meetings held on Zoom: each arrives already created there (zoom id and urls), and is
    /// kept here with its classes, its occurrences and the students' replies.
    /// </summary>
    public class encontro : servico_base, iencontro
    {
        /// <summary>
        /// Meetings (and videos) a page.
        /// </summary>
        internal const int PAGINA = 10;

        /// <summary>
        /// Whether the user @usuario (the session's) is an administrator.
        /// </summary>
        internal const string SQL_IS_ADMIN = "COALESCE((SELECT FL_ADMINISTRATOR = 1 FROM TB_SEG_USUARIO WHERE ID_USUARIO = @usuario), false) AS IS_ADMIN";

        /// <summary>
        /// The meeting's end is DT_TERMINO when set, else the start plus DURACION minutes; e.g. a
        /// 14:00 start with DURACION 90 and no DT_TERMINO ends at 15:30. listar uses it for the
        /// status and encotro_detalhe returns it as DT_TERMINO.
        /// </summary>
        private const string SQL_TERMINO = "COALESCE(e.DT_TERMINO, e.DT_INICIAR + e.DURACION * interval '1 minute')";

        /// <summary>
        /// The active students of the meeting's classes (ID_ALUNO, ID_ENCONTRO, ID_TURMA).
        /// </summary>
        private const string SQL_CONVIDADOS = @"SELECT at.ID_ALUNO, et.ID_ENCONTRO, et.ID_TURMA FROM TB_ENCONTRO_TURMA et
              JOIN TB_ALUNO_TURMA at ON at.ACCESS_TURMA = et.ID_TURMA AND at.FL_ATIVO = 1";

        /// <summary>
        /// salvar writes this SET list for both new and existing meetings, so every column takes
        /// the model's value and a null field clears the stored one. DH_ALT is stamped here, and
        /// listar_aluno shows it as the date of a student without a reply.
        /// </summary>
        private const string SQL_CAMPOS = @"DS_TITULO = @ds_titulo, DS_DESCR = @ds_descr, ID_NIVEL = @id_nivel,
              ID_ZOOM_ENCONTRO = @id_zoom_encontro, DT_INICIAR = @dt_iniciar, DT_TERMINO = @dt_termino, INICIAR_URL = @iniciar_url,
              JUNTAR_URL = @juntar_url, TIPO = @tipo, SITUACAO = @situacao, RECURRENCE_TIPO = @recurrence_tipo,
              WEEKLY_RECURRENCE = @weekly_recurrence, ID_USUARIO = @id_usuario, ID_PROFESSOR = @id_professor, ID_CRIAR = @id_criar,
              ID_DOMINIO = @id_dominio, DURACION = @duracao, TIMEZONE = @timezone, DH_ALT = now()";

        /// <summary>
        /// A page of meetings, newest first, filtered by the title, the level's name and the teacher
        /// (id_professor, when not 0) of the filter.
        /// </summary>
        public WISELista<Encontro> listar(Encontro encontro, int page_no)
        {
            // The status checks the end before the start: a past end gives Encerrado even though
            // the start is also past. ROW_NUM breaks equal starts by id so rows keep one order
            // across pages. A null title or level, or professor 0, turns that filter off. Paging
            // example: page_no 3 gives primeiro 21 and quantidade 10, and page_no 0 or below is
            // read as page 1.
            return listar_paginado(@"SELECT e.ID_ENCONTRO, e.DS_TITULO, n.NIVEL, e.DT_INICIAR, e.ID_ZOOM_ENCONTRO, e.TIPO, e.TIMEZONE,
                   CASE WHEN " + SQL_TERMINO + @" < now() THEN 'Encerrado' WHEN e.DT_INICIAR <= now() THEN 'Em andamento'
                        ELSE 'Agendado' END AS STATUS,
                   ROW_NUMBER() OVER (ORDER BY e.DT_INICIAR DESC, e.ID_ENCONTRO DESC) AS ROW_NUM, " + SQL_IS_ADMIN + @"
              FROM TB_ENCONTRO e LEFT JOIN TB_ACCESS_NIVEIS n ON n.CODIGO = e.ID_NIVEL
             WHERE (@titulo IS NULL OR e.DS_TITULO ILIKE '%' || @titulo || '%')
               AND (@nivel IS NULL OR n.NIVEL ILIKE '%' || @nivel || '%')
               AND (@professor = 0 OR e.ID_PROFESSOR = @professor)",
                new { titulo = encontro.ds_titulo, nivel = encontro.ds_nivel, professor = encontro.id_professor, usuario = usuario_sessao },
                new WISEPaginacao { primeiro = (Math.Max(page_no, 1) - 1) * PAGINA + 1, quantidade = PAGINA }, null, null, null, "ROW_NUM", Encontro.CreateList);
        }

        public int delete_encontro(long id)
        {
            return executar("DELETE FROM TB_ENCONTRO WHERE ID_ENCONTRO = @id", new { id });
        }

        /// <summary>
        /// A page of the meetings of the student's classes (of id_turma only, when not 0) whose
        /// title holds search_text, newest first, with the student's reply.
        /// </summary>
        public List<EncontroAluno> listar_encontro_aluno(long id_aluno, int id_turma, string search_text, int page)
        {
            // id_turma 0 matches any of the student's classes, and r.SITUACAO is null where the
            // student has not replied. COUNT(*) OVER () is evaluated before LIMIT, so
            // TOTAL_ENCONTROS is the full number of matches, not the page size. Page 2 gives
            // OFFSET 10.
            return EncontroAluno.CreateAlunoEncontros(consultar(@"SELECT e.ID_ENCONTRO, e.DS_TITULO, e.DS_DESCR, e.DT_INICIAR, p.DS_NOME,
                   e.JUNTAR_URL, r.SITUACAO, COUNT(*) OVER () AS TOTAL_ENCONTROS
              FROM TB_ENCONTRO e LEFT JOIN TB_PROFESSOR p ON p.ID_PROFESSOR = e.ID_PROFESSOR
              LEFT JOIN TB_ENCONTRO_ALUNO r ON r.ID_ENCONTRO = e.ID_ENCONTRO AND r.ID_ALUNO = @id_aluno
             WHERE e.ID_ENCONTRO IN (SELECT c.ID_ENCONTRO FROM (" + SQL_CONVIDADOS + @") c
                                      WHERE c.ID_ALUNO = @id_aluno AND (@id_turma = 0 OR c.ID_TURMA = @id_turma))
               AND (@search_text IS NULL OR e.DS_TITULO ILIKE '%' || @search_text || '%')
             ORDER BY e.DT_INICIAR DESC, e.ID_ENCONTRO DESC LIMIT @PAGINA OFFSET @inicio",
                new { id_aluno, id_turma, search_text, PAGINA, inicio = (Math.Max(page, 1) - 1) * PAGINA }));
        }

        public int respond_encontro_invitar(long id_encontro, RespondInvitar model)
        {
            // A repeated reply to the same meeting overwrites the situation and the device and
            // stamps DH_ATU. Where DH_ATU is null, listar_aluno shows the meeting's DH_ALT
            // instead.
            return executar(@"INSERT INTO TB_ENCONTRO_ALUNO (ID_ENCONTRO, ID_ALUNO, SITUACAO, ID_DISPOSITIVO)
                VALUES (@id_encontro, @id_aluno, @situacao, @id_device)
                ON CONFLICT (ID_ENCONTRO, ID_ALUNO) DO UPDATE SET SITUACAO = EXCLUDED.SITUACAO,
                       ID_DISPOSITIVO = EXCLUDED.ID_DISPOSITIVO, DH_ATU = now()",
                new { id_encontro, model.id_aluno, model.situacao, model.id_device });
        }

        /// <summary>
        /// Zoom's recurrence types.
        /// </summary>
        public WISESelect selectlist_recurrence()
        {
            return new WISESelect(new SelectValue { value = "1", text = "Diária" }, new SelectValue { value = "2", text = "Semanal" },
                                  new SelectValue { value = "3", text = "Mensal" });
        }

        /// <summary>
        /// The time zones (Zoom's IANA ids) of Brazil, and UTC.
        /// </summary>
        public WISESelect selectlist_timezone()
        {
            // Each option uses the zone id as both value and text.
            string[] zonas = { "America/Sao_Paulo", "America/Manaus", "America/Cuiaba", "America/Rio_Branco", "America/Noronha", "UTC" };
            return new WISESelect(zonas.Select(z => new SelectValue { value = z, text = z }).ToArray());
        }

        /// <summary>
        /// Stores the meeting, its classes (ut_turma: column ID_TURMA, else the first) and its
        /// occurrences (ut_encontro: occurrence_id, start_time, duration); an update replaces both.
        /// </summary>
        public long salvar(ZoomEncontro model)
        {
            // id_criar 0 is replaced by the session's user. id is the nullable id_encontro, which
            // is null for a new meeting.
            var valores = new
            {
                model.ds_titulo, model.ds_descr, model.id_nivel, model.id_zoom_encontro, model.dt_iniciar, model.dt_termino,
                model.iniciar_url, model.juntar_url, model.tipo, model.situacao, model.recurrence_tipo, model.weekly_recurrence,
                model.id_usuario, model.id_professor, id_criar = model.id_criar == 0 ? usuario_sessao : model.id_criar,
                model.id_dominio, model.duracao, model.timezone, id = model.id_encontro
            };
            // A new meeting first gets a minimal row carrying only the title and start, which
            // supplies the generated id. The UPDATE on the next line then fills every column, for
            // new and existing meetings alike.
            long id = model.id_encontro ?? Convert.ToInt64(escalar("INSERT INTO TB_ENCONTRO (DS_TITULO, DT_INICIAR) VALUES (@ds_titulo, @dt_iniciar) RETURNING ID_ENCONTRO", valores));
            // The with expression copies valores with id set to the resolved id, so the UPDATE
            // targets the row that was just inserted.
            executar("UPDATE TB_ENCONTRO SET " + SQL_CAMPOS + " WHERE ID_ENCONTRO = @id", valores with { id = (long?)id });

            // A null table becomes an empty sequence, so the batch below still deletes the old
            // links and inserts none.
            IEnumerable<DataRow> turmas = model.ut_turma == null ? new DataRow[0] : model.ut_turma.Rows.Cast<DataRow>();
            IEnumerable<DataRow> ocorrencias = model.ut_encontro == null ? new DataRow[0] : model.ut_encontro.Rows.Cast<DataRow>();
            // Both child sets are deleted and rebuilt, so the given tables replace what was stored
            // rather than adding to it. DISTINCT drops repeated class ids. The three occurrence
            // arrays come from the same rows, so unnest pairs them by position; e.g. two
            // occurrence rows give two TB_ENCONTRO_OCORRENCIA rows.
            executar(@"DELETE FROM TB_ENCONTRO_TURMA WHERE ID_ENCONTRO = @id;
                DELETE FROM TB_ENCONTRO_OCORRENCIA WHERE ID_ENCONTRO = @id;
                INSERT INTO TB_ENCONTRO_TURMA (ID_ENCONTRO, ID_TURMA) SELECT DISTINCT @id, unnest(@turma);
                INSERT INTO TB_ENCONTRO_OCORRENCIA (ID_ENCONTRO, ID_OCORRENCIA, DT_INICIAR, DURACAO)
                SELECT @id, o.i, o.d, o.m FROM unnest(@ocorrencia, @inicio, @duracao) AS o(i, d, m)",
                new
                {
                    id,
                    turma = turmas.Select(r => Convert.ToInt64(model.ut_turma.Columns.Contains("ID_TURMA") ? r["ID_TURMA"] : r[0])).ToArray(),
                    ocorrencia = ocorrencias.Select(r => Convert.ToString(r["occurrence_id"])).ToArray(),
                    inicio = ocorrencias.Select(r => Convert.ToDateTime(r["start_time"])).ToArray(),
                    duracao = ocorrencias.Select(r => Convert.ToInt32(r["duration"])).ToArray()
                });
            // The id is the one passed in, or the one generated by the insert.
            return id;
        }

        public EncontroDetalhe encotro_detalhe(long id_encontro)
        {
            // ID_TURMA comes back as the class ids joined in ascending order; e.g. classes 7 and 3
            // give "3,7", and a meeting with no classes gives null. A null level, user or domain
            // is returned as 0.
            return EncontroDetalhe.CreateEncontro(consultar(@"SELECT e.ID_ENCONTRO, e.DS_TITULO, e.DS_DESCR, COALESCE(e.ID_NIVEL, 0) AS ID_NIVEL,
                   (SELECT string_agg(ID_TURMA::text, ',' ORDER BY ID_TURMA) FROM TB_ENCONTRO_TURMA t WHERE t.ID_ENCONTRO = e.ID_ENCONTRO) AS ID_TURMA,
                   e.DT_INICIAR, " + SQL_TERMINO + @" AS DT_TERMINO, e.TIPO, e.WEEKLY_RECURRENCE, e.RECURRENCE_TIPO,
                   COALESCE(e.ID_USUARIO, 0) AS ID_USUARIO, COALESCE(e.ID_DOMINIO, 0) AS ID_DOMINIO, e.TIMEZONE, e.DURACION, e.ID_ZOOM_ENCONTRO
              FROM TB_ENCONTRO e WHERE e.ID_ENCONTRO = @id_encontro", new { id_encontro }));
        }

        /// <summary>
        /// Active teachers with a user; the value is the teacher's user (as professor_detalhe takes).
        /// </summary>
        public WISESelect selectlist_professor()
        {
            // The option value is the teacher's user id, not ID_PROFESSOR.
            return SelectValue.CreateList(consultar("SELECT ID_USUARIO, DS_NOME FROM TB_PROFESSOR WHERE FL_ATIVO = 1 AND ID_USUARIO IS NOT NULL ORDER BY DS_NOME"),
                "ID_USUARIO", "DS_NOME");
        }

        public Professor professor_detalhe(long id_usuario)
        {
            // When several teacher rows share the user, the lowest ID_PROFESSOR is taken.
            return Professor.Create(consultar("SELECT ID_PROFESSOR, DS_NOME, DS_EMAIL FROM TB_PROFESSOR WHERE ID_USUARIO = @id_usuario ORDER BY ID_PROFESSOR LIMIT 1",
                new { id_usuario }));
        }

        /// <summary>
        /// The active students of the meeting's classes and those who replied, with the reply
        /// (Sem resposta, and the meeting's date, where there is none).
        /// </summary>
        public List<EncontroInvitarRespond> listar_aluno(long id_encontro)
        {
            // The student set is the union of active invitees and anyone who replied, so a student
            // who replied and later left the class still appears; UNION lists each student once.
            // Replies 1, 2 and 3 map to Aceito, Recusado and Talvez, and any other value, or no
            // reply, maps to Sem resposta.
            return EncontroInvitarRespond.Create(consultar(@"SELECT a.DS_NOME, COALESCE(r.DH_ATU, e.DH_ALT) AS DH_ATU,
                   CASE r.SITUACAO WHEN 1 THEN 'Aceito' WHEN 2 THEN 'Recusado' WHEN 3 THEN 'Talvez' ELSE 'Sem resposta' END AS SITUACAO
              FROM TB_ENCONTRO e JOIN TB_ALUNO a ON a.ID_ALUNO IN (SELECT c.ID_ALUNO FROM (" + SQL_CONVIDADOS + @") c WHERE c.ID_ENCONTRO = e.ID_ENCONTRO
                                                               UNION SELECT ID_ALUNO FROM TB_ENCONTRO_ALUNO WHERE ID_ENCONTRO = e.ID_ENCONTRO)
              LEFT JOIN TB_ENCONTRO_ALUNO r ON r.ID_ENCONTRO = e.ID_ENCONTRO AND r.ID_ALUNO = a.ID_ALUNO
             WHERE e.ID_ENCONTRO = @id_encontro ORDER BY a.DS_NOME", new { id_encontro }));
        }
    }
}
