/*
 * Student service over TB_ALUNO, built on servico_base's consultar, escalar and executar with
 * anonymous-object parameters. Single and paged reads share SQL_ALUNO, which adds the current
 * class, its level and language, and exercise counts. register checks school-system credentials,
 * creates or refreshes the student's TB_SEG_USUARIO row and links it, then calls login, which
 * stamps the device and returns the student. The remaining methods give screen option lists, the
 * areas with new content, a student's classes and the language setting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using fentera.comum;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// Students: the school system's TB_ALUNO, their classes, their app user and devices.
    /// </summary>
    public class aluno : servico_base, ialuno
    {
        /// <summary>
        /// One row a student and current class (a student with none once, without class), with the
        /// exercises released to the student in that class (EX_TOTAL) and those answered (EX_FEITO).
        /// </summary>
        private const string SQL_ALUNO = @"SELECT a.ID_ALUNO, a.DS_NOME, a.CD_MATRICULA, a.CD_CPF, a.DS_EMAIL, a.ID_USUARIO, a.FL_ATIVO,
                   a.ID_SITUACAO, CASE a.ID_SITUACAO WHEN 1 THEN 'Ativo' WHEN 2 THEN 'Inativo' END AS DS_SITUACAO,
                   a.DH_INCL, a.ID_USU_INCL, a.DH_ALT, a.ID_USU_ALT, a.DS_LINGUA, m.ACCESS_TURMA, m.FL_ATIVO AS FL_ATIVO_TURMA,
                   m.FL_TIPOMATRICULA, t.DESCRICAO AS DESCRICAO_TURMA, t.PEC, t.ID_PROFESSOR, t.NIVEL,
                   n.NIVEL AS DESCRICAO_NIVEL, n.IDIOMA, i.IDIOMA AS DESCRICAO_IDIOMA, ex.EX_TOTAL, ex.EX_FEITO
              FROM TB_ALUNO a
              LEFT JOIN TB_ALUNO_TURMA m ON m.ID_ALUNO = a.ID_ALUNO AND m.FL_ATIVO = 1
              LEFT JOIN TB_ACCESS_TURMAS t ON t.CODIGO = m.ACCESS_TURMA
              LEFT JOIN TB_ACCESS_NIVEIS n ON n.CODIGO = t.NIVEL
              LEFT JOIN TB_ACCESS_IDIOMAS i ON i.CODIGO = n.IDIOMA
              LEFT JOIN LATERAL (SELECT COUNT(*) AS EX_TOTAL, COUNT(*) FILTER (WHERE e.ID_SITUACAO = 2) AS EX_FEITO
                                   FROM TB_EXERCICIO_ALUNO e WHERE e.ID_ALUNO = a.ID_ALUNO AND e.ID_TURMA = m.ACCESS_TURMA) ex ON true";

        /// <summary>
        /// A single student's row: the class the student joined last.
        /// </summary>
        private const string SQL_ULTIMA_TURMA = " ORDER BY m.DH_INCL DESC NULLS LAST LIMIT 1";

        /// <summary>
        /// The school system's tables selectlistAccess offers, as (code, text) queries.
        /// </summary>
        private static readonly Dictionary<string, string> ACCESS = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "UNIDADES", "SELECT CODIGO, UNIDADE AS TEXTO FROM TB_ACCESS_UNIDADES ORDER BY UNIDADE" },
            { "IDIOMAS", "SELECT CODIGO, IDIOMA AS TEXTO FROM TB_ACCESS_IDIOMAS ORDER BY IDIOMA" },
            { "NIVEIS", "SELECT CODIGO, NIVEL AS TEXTO FROM TB_ACCESS_NIVEIS WHERE FL_ATIVO = 1 ORDER BY NIVEL" },
            { "TURMAS", "SELECT CODIGO, DESCRICAO AS TEXTO FROM TB_ACCESS_TURMAS ORDER BY DESCRICAO" }
        };

        /// <summary>
        /// The codes match the CASE in SQL_ALUNO that turns ID_SITUACAO 1 and 2 into DS_SITUACAO.
        /// </summary>
        public WISESelect selectlistSituacao()
        {
            return new WISESelect(new SelectValue { value = "1", text = "Ativo" }, new SelectValue { value = "2", text = "Inativo" });
        }

        public WISESelect selectlistTipoMatricula()
        {
            return new WISESelect(new SelectValue { value = "1", text = "Matrícula" }, new SelectValue { value = "2", text = "Rematrícula" },
                                  new SelectValue { value = "3", text = "Transferência" });
        }

        /// <summary>
        /// The courses: the school's languages.
        /// </summary>
        public WISESelect selectlistCurso()
        {
            return selectlistAccess("IDIOMAS");
        }

        public WISESelect selectlistTurma()
        {
            // Every class in TB_ACCESS_TURMAS is listed, with no filter by level or status.
            return selectlistAccess("TURMAS");
        }

        public WISESelect turmaListNivalwise(int nivelId)
        {
            // CreateList takes the value and text column names, here CODIGO and DESCRICAO.
            return SelectValue.CreateList(consultar("SELECT CODIGO, DESCRICAO FROM TB_ACCESS_TURMAS WHERE NIVEL = @nivelId ORDER BY DESCRICAO",
                new { nivelId }), "CODIGO", "DESCRICAO");
        }

        /// <summary>
        /// The options of the school system's table tipo names (UNIDADES, IDIOMAS, NIVEIS, TURMAS, with
        /// or without TB_ACCESS_); none for any other.
        /// </summary>
        public WISESelect selectlistAccess(string tipo)
        {
            string sql;
            // The name is upper-cased before the case-sensitive Replace, so "tb_access_idiomas"
            // becomes "IDIOMAS". Only the four fixed queries can run, because the name itself
            // never reaches SQL; null or any other name gives an empty WISESelect.
            if (tipo == null || !ACCESS.TryGetValue(tipo.ToUpperInvariant().Replace("TB_ACCESS_", ""), out sql))
                return new WISESelect();
            return SelectValue.CreateList(consultar(sql), "CODIGO", "TEXTO");
        }

        public WISESelect selectlistOrdenacao()
        {
            // Each value is a column of SQL_ALUNO's result, one with DESC attached, and the list
            // is handed to listar_paginado by the paged listar.
            return new WISESelect(new SelectValue { value = "DS_NOME", text = "Nome" },
                                  new SelectValue { value = "CD_MATRICULA", text = "Matrícula" },
                                  new SelectValue { value = "DESCRICAO_TURMA", text = "Turma" },
                                  new SelectValue { value = "DH_INCL DESC", text = "Inclusão" });
        }

        public tb_aluno listar(long ID)
        {
            // SQL_ALUNO returns one row for each active enrolment, so SQL_ULTIMA_TURMA keeps the
            // newest by m.DH_INCL. A student with no active class still gives one row, whose class
            // columns are null.
            return tb_aluno.Create(consultar(SQL_ALUNO + " WHERE a.ID_ALUNO = @ID" + SQL_ULTIMA_TURMA, new { ID }));
        }

        public WISELista<tb_aluno> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_aluno aluno = null)
        {
            // Without SQL_ULTIMA_TURMA, a student in two active classes appears twice. The default
            // order ends with ID_ALUNO and ACCESS_TURMA so that rows with the same name keep a
            // fixed order from page to page.
            return listar_paginado(SQL_ALUNO, null, pag, filtro, aluno, selectlistOrdenacao(), "DS_NOME, ID_ALUNO, ACCESS_TURMA", tb_aluno.CreateList);
        }

        /// <summary>
        /// The areas ("texto", "recording", "homework", "checkpoint", "notificacao") holding items
        /// newer than the student's last fetch of that area (TB_ALUNO_ULT_BUSCA, of the item's class
        /// where it has one); a never fetched area counts every item. Notifications count once sent.
        /// </summary>
        public List<string> getUpdates(long ID_ALUNO)
        {
            // TP_AREA is the area's code: homework rows get 3 + FL_CHECKPOINT, so FL_CHECKPOINT 1
            // gives 'checkpoint' with code 4 and any other value gives 'homework' with code 3. An
            // item with a class is compared only with fetches of that same class. For example,
            // fetching homework for class 10 does not hide a newer exercise of class 12.
            // Notifications have no class, so any fetch of area 5 covers them. '-infinity' makes
            // every item of a never-fetched area count. GROUP BY returns each area once, in code
            // order.
            DataTable dt = consultar(@"SELECT i.AREA FROM (
                    SELECT 'texto' AS AREA, 1 AS TP_AREA, ID_TURMA, DH_REF AS DH FROM TB_MEMO_TEXTOS_ALUNO WHERE ID_ALUNO = @ID_ALUNO
                    UNION ALL SELECT 'recording', 2, ID_TURMA, DH_REF FROM TB_MEMO_RECORDING_ALUNO WHERE ID_ALUNO = @ID_ALUNO
                    UNION ALL SELECT CASE p.FL_CHECKPOINT WHEN 1 THEN 'checkpoint' ELSE 'homework' END, 3 + p.FL_CHECKPOINT, e.ID_TURMA, e.DH_REF
                      FROM TB_EXERCICIO_ALUNO e JOIN TB_PACOTE_EXERCICIO p ON p.ID_PACOTE = e.ID_PACOTE WHERE e.ID_ALUNO = @ID_ALUNO
                    UNION ALL SELECT 'notificacao', 5, NULL, DH_ENVIO FROM TB_NOTIFICA_ALUNO WHERE ID_ALUNO = @ID_ALUNO AND FL_ENVIADO = 1) i
                 WHERE i.DH > COALESCE((SELECT MAX(b.DH_BUSCA) FROM TB_ALUNO_ULT_BUSCA b WHERE b.ID_ALUNO = @ID_ALUNO
                          AND b.TP_AREA = i.TP_AREA AND (i.ID_TURMA IS NULL OR b.ID_TURMA = i.ID_TURMA)), '-infinity')
                 GROUP BY i.AREA, i.TP_AREA ORDER BY i.TP_AREA", new { ID_ALUNO });
            // When nothing is new, the list is empty, not null.
            return dt.Rows.Cast<DataRow>().Select(r => r["AREA"].ToString()).ToList();
        }

        /// <summary>
        /// Saves the student, and the enrolment in ACCESS_TURMA when it is given.
        /// </summary>
        public long salvar(tb_aluno aluno)
        {
            // Both the insert and the update use these values. FL_ATIVO and ID_SITUACAO default to
            // 1, and ID_USU is the session user recorded as the author.
            var valores = new
            {
                aluno.ID_ALUNO, aluno.DS_NOME, aluno.CD_MATRICULA, aluno.CD_CPF, aluno.DS_EMAIL, aluno.ID_USUARIO,
                FL_ATIVO = aluno.FL_ATIVO ?? 1, ID_SITUACAO = aluno.ID_SITUACAO ?? 1, aluno.DT_ANIVERSARIO, aluno.DS_LINGUA,
                ID_USU = usuario_sessao
            };
            // The INSERT runs only when ID_ALUNO is null, and RETURNING supplies the new id;
            // otherwise the given id is kept.
            long id = aluno.ID_ALUNO ?? Convert.ToInt64(escalar(@"INSERT INTO TB_ALUNO (DS_NOME, CD_MATRICULA, CD_CPF, DS_EMAIL, ID_USUARIO,
                       FL_ATIVO, ID_SITUACAO, DT_ANIVERSARIO, DS_LINGUA, ID_USU_INCL, ID_USU_ALT)
                     VALUES (@DS_NOME, @CD_MATRICULA, @CD_CPF, @DS_EMAIL, @ID_USUARIO, @FL_ATIVO, @ID_SITUACAO, @DT_ANIVERSARIO,
                       @DS_LINGUA, @ID_USU, @ID_USU) RETURNING ID_ALUNO", valores));
            // A null field overwrites the stored value, except DT_ANIVERSARIO, which COALESCE
            // keeps. An id with no row updates nothing but is still returned.
            if (aluno.ID_ALUNO != null)
                executar(@"UPDATE TB_ALUNO SET DS_NOME = @DS_NOME, CD_MATRICULA = @CD_MATRICULA, CD_CPF = @CD_CPF, DS_EMAIL = @DS_EMAIL,
                           ID_USUARIO = @ID_USUARIO, FL_ATIVO = @FL_ATIVO, ID_SITUACAO = @ID_SITUACAO, DT_ANIVERSARIO = COALESCE(@DT_ANIVERSARIO, DT_ANIVERSARIO),
                           DS_LINGUA = @DS_LINGUA, ID_USU_ALT = @ID_USU, DH_ALT = now()
                     WHERE ID_ALUNO = @ID_ALUNO", valores);
            // Uses id, so it works for a student created just above. The conflict on (ID_ALUNO,
            // ACCESS_TURMA) updates the existing enrolment: FL_ATIVO_TURMA defaults to 1, and a
            // null FL_TIPOMATRICULA keeps the stored one. Other enrolments of the student are left
            // as they are.
            if (aluno.ACCESS_TURMA != null)
                executar(@"INSERT INTO TB_ALUNO_TURMA (ID_ALUNO, ACCESS_TURMA, FL_ATIVO, FL_TIPOMATRICULA)
                     VALUES (@id, @ACCESS_TURMA, @FL_ATIVO, @FL_TIPOMATRICULA)
                     ON CONFLICT (ID_ALUNO, ACCESS_TURMA) DO UPDATE SET FL_ATIVO = EXCLUDED.FL_ATIVO,
                       FL_TIPOMATRICULA = COALESCE(EXCLUDED.FL_TIPOMATRICULA, TB_ALUNO_TURMA.FL_TIPOMATRICULA)",
                    new { id, aluno.ACCESS_TURMA, FL_ATIVO = aluno.FL_ATIVO_TURMA ?? 1, aluno.FL_TIPOMATRICULA });
            return id;
        }

        /// <summary>
        /// The user's student; the device records the sign-in (login, DT_REF, the session's passport)
        /// and the student.
        /// </summary>
        public tb_aluno login(long ID_USUARIO, long ID_DISPOSITIVO, DateTime DT_REF)
        {
            // The join requires a student whose ID_USUARIO is this user, so with no such student,
            // or no such device, no row changes and no error is raised. CD_ULT_PASSPORT is null
            // when there is no session.
            executar(@"UPDATE TB_DISPOSITIVO d SET DS_ULT_LOGIN = u.CD_LOGIN, DT_ULT_LOGIN = @DT_REF, CD_ULT_PASSPORT = @CD_ULT_PASSPORT,
                       ID_ALUNO = a.ID_ALUNO, DH_ALT = now()
                  FROM TB_ALUNO a JOIN TB_SEG_USUARIO u ON u.ID_USUARIO = a.ID_USUARIO
                 WHERE a.ID_USUARIO = @ID_USUARIO AND d.ID_DISPOSITIVO = @ID_DISPOSITIVO",
                new { ID_USUARIO, ID_DISPOSITIVO, DT_REF, CD_ULT_PASSPORT = sessao == null ? null : sessao.ID_PASSAPORTE });
            // Same single-row form as listar(long ID), looked up by user instead of by student id.
            return tb_aluno.Create(consultar(SQL_ALUNO + " WHERE a.ID_USUARIO = @ID_USUARIO" + SQL_ULTIMA_TURMA, new { ID_USUARIO }));
        }

        public tb_aluno register_aluno(int GCM, string GCM_SENHA, string EMAIL, string DS_SENHA, long ID_DISPOSITIVO)
        {
            // LINGUA null makes register keep the stored language.
            return register(GCM, GCM_SENHA, EMAIL, DS_SENHA, ID_DISPOSITIVO, null);
        }

        /// <summary>
        /// When GCM and GCM_SENHA match a student of the school system, creates or refreshes the
        /// student's app user (login EMAIL, password DS_SENHA, in the session's domain or 1), keeps
        /// LINGUA when given and signs the student in on the device; else an empty student.
        /// </summary>
        public tb_aluno register(int GCM, string GCM_SENHA, string EMAIL, string DS_SENHA, long ID_DISPOSITIVO, string LINGUA)
        {
            // GCM is compared as text with CD_MATRICULA, and the password is compared as
            // PostgreSQL's md5 hex digest with SENHA_MD5. A failed match returns an empty
            // tb_aluno, not null. If several rows match, only the first is used.
            DataTable dt = consultar("SELECT ID_ALUNO, ID_USUARIO FROM TB_ALUNO WHERE CD_MATRICULA = @CGM AND SENHA_MD5 = md5(@GCM_SENHA)",
                new { CGM = GCM.ToString(), GCM_SENHA });
            if (dt.Rows.Count == 0)
                return new tb_aluno();
            var valores = new
            {
                ID_ALUNO = FormataDados.getDBInt64(dt.Rows[0], "ID_ALUNO"), ID_USUARIO = FormataDados.getDBInt64(dt.Rows[0], "ID_USUARIO"),
                ID_DOMINIO = sessao == null || sessao.ID_DOMINIO == null ? 1 : sessao.ID_DOMINIO.Value, EMAIL, DS_SENHA, LINGUA
            };
            // A student without a user gets a new TB_SEG_USUARIO row named after the student, with
            // EMAIL as both login and email. An existing user is reactivated, its excluded and
            // change-password flags are cleared, and the new password is set. RETURNING gives the
            // user id in both cases.
            long ID_USUARIO = Convert.ToInt64(escalar(valores.ID_USUARIO == null
                ? @"INSERT INTO TB_SEG_USUARIO (ID_DOMINIO, DS_NOME, CD_LOGIN, DS_EMAIL, DS_SENHA)
                    SELECT @ID_DOMINIO, DS_NOME, @EMAIL, @EMAIL, md5(@DS_SENHA) FROM TB_ALUNO WHERE ID_ALUNO = @ID_ALUNO RETURNING ID_USUARIO"
                : @"UPDATE TB_SEG_USUARIO SET CD_LOGIN = @EMAIL, DS_EMAIL = @EMAIL, DS_SENHA = md5(@DS_SENHA), FL_ATIVO = 1,
                      FL_EXCLUIDO = 0, FL_TROCARSENHA = 0, DH_ALT = now()
                    WHERE ID_USUARIO = @ID_USUARIO RETURNING ID_USUARIO", valores));
            // COALESCE keeps DS_LINGUA when LINGUA is null.
            executar(@"UPDATE TB_ALUNO SET ID_USUARIO = @ID_USUARIO, DS_EMAIL = @EMAIL, DS_LINGUA = COALESCE(@LINGUA, DS_LINGUA), DH_ALT = now()
                 WHERE ID_ALUNO = @ID_ALUNO", new { valores.ID_ALUNO, ID_USUARIO, EMAIL, LINGUA });
            // DT_REF is the server's local time.
            return login(ID_USUARIO, ID_DISPOSITIVO, DateTime.Now);
        }

        /// <summary>
        /// The student's current classes.
        /// </summary>
        public List<tb_turma> listarTurmas(long ID_ALUNO)
        {
            // The join and ORDER BY rely on turma.SQL_TURMA naming the class table t.
            return tb_turma.CreateList(consultar(turma.SQL_TURMA + @" JOIN TB_ALUNO_TURMA j ON j.ACCESS_TURMA = t.CODIGO AND j.FL_ATIVO = 1
                 WHERE j.ID_ALUNO = @ID_ALUNO ORDER BY t.DESCRICAO", new { ID_ALUNO }));
        }

        public int update_lingua(long id_aluno, string lingua)
        {
            // Unlike register, a null lingua clears DS_LINGUA.
            return executar("UPDATE TB_ALUNO SET DS_LINGUA = @lingua, DH_ALT = now() WHERE ID_ALUNO = @id_aluno", new { id_aluno, lingua });
        }
    }
}
