using System;
using System.Collections.Generic;
using System.Data;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// Events (TB_EVENTO) and the students' sign-ups (TB_EVENTO_ALUNO).
    /// </summary>
    public class evento : servico_base, ievento
    {
        private const string SQL_EVENTO = @"SELECT e.ID_EVENTO, e.DS_TITULO, e.DS_EVENTO, e.DT_EVENTO, e.HR_EVENTO, e.DH_ATU, e.ID_USU_ATU,
                   e.FL_SITUACAO, e.NR_VAGAS, e.NR_INSCRITOS, e.ID_NIVEL
              FROM TB_EVENTO e";

        /// <summary>
        /// The active events from the day of @DT_REF on, of a level of one of student @ID_ALUNO's
        /// current classes or of every level.
        /// </summary>
        private const string SQL_ABERTOS = @" WHERE e.FL_SITUACAO = 1 AND e.DT_EVENTO >= @DT_REF::date
               AND (e.ID_NIVEL IS NULL OR e.ID_NIVEL IN (SELECT t.NIVEL FROM TB_ALUNO_TURMA at
                    JOIN TB_ACCESS_TURMAS t ON t.CODIGO = at.ACCESS_TURMA WHERE at.ID_ALUNO = @ID_ALUNO AND at.FL_ATIVO = 1))";

        private const string SQL_INSCRICAO = @"SELECT ea.ID_EVENTO, ea.ID_ALUNO, ea.FL_SITUACAO, ea.DH_ATU, a.DS_NOME
              FROM TB_EVENTO_ALUNO ea JOIN TB_ALUNO a ON a.ID_ALUNO = ea.ID_ALUNO";

        public WISESelect selectlistSituacao()
        {
            return new WISESelect(new SelectValue { value = "1", text = "Ativo" }, new SelectValue { value = "2", text = "Inativo" },
                                  new SelectValue { value = "3", text = "Encerrado" });
        }

        public WISESelect selectlistOrdenacao()
        {
            return new WISESelect(new SelectValue { value = "DT_EVENTO DESC", text = "Data" },
                                  new SelectValue { value = "DS_TITULO", text = "Título" });
        }

        public tb_evento listar(long ID)
        {
            return tb_evento.Create(consultar(SQL_EVENTO + " WHERE e.ID_EVENTO = @ID", new { ID }));
        }

        /// <summary>
        /// The events open to the student of user ID_USUARIO from the day of DT_REF on.
        /// </summary>
        public List<tb_evento> listar(long ID_USUARIO, DateTime DT_REF)
        {
            object ID_ALUNO = escalar("SELECT ID_ALUNO FROM TB_ALUNO WHERE ID_USUARIO = @ID_USUARIO ORDER BY ID_ALUNO LIMIT 1", new { ID_USUARIO });
            if (ID_ALUNO == null)
                return new List<tb_evento>();
            return tb_evento.CreateList(consultar(SQL_EVENTO + SQL_ABERTOS + " ORDER BY e.DT_EVENTO, e.HR_EVENTO, e.ID_EVENTO",
                new { ID_ALUNO = Convert.ToInt64(ID_ALUNO), DT_REF }));
        }

        public WISELista<tb_evento> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_evento evento = null)
        {
            return listar_paginado(SQL_EVENTO, null, pag, filtro, evento, selectlistOrdenacao(), "DT_EVENTO DESC", tb_evento.CreateList);
        }

        /// <summary>
        /// The event's sign-ups, registered and cancelled, with the student's name.
        /// </summary>
        public WISELista<tb_evento_aluno> listarAlunos(long ID_EVENTO)
        {
            return new WISELista<tb_evento_aluno> { list = tb_evento_aluno.CreateList(consultar(SQL_INSCRICAO + " WHERE ea.ID_EVENTO = @ID_EVENTO ORDER BY a.DS_NOME", new { ID_EVENTO })) };
        }

        /// <summary>
        /// The student's sign-ups changed (made or cancelled) since DH_REF.
        /// </summary>
        public List<tb_evento_aluno> listarEventosInscritos(long ID_ALUNO, DateTime DH_REF)
        {
            return tb_evento_aluno.CreateList(consultar(SQL_INSCRICAO + " WHERE ea.ID_ALUNO = @ID_ALUNO AND ea.DH_ATU >= @DH_REF ORDER BY ea.DH_ATU", new { ID_ALUNO, DH_REF }));
        }

        /// <summary>
        /// Saves the event; NR_INSCRITOS is kept by inscrever and cancelar only.
        /// </summary>
        public long salvar(tb_evento evento)
        {
            var valores = new
            {
                evento.ID_EVENTO, evento.DS_TITULO, evento.DS_EVENTO, evento.DT_EVENTO, evento.HR_EVENTO, evento.ID_NIVEL,
                NR_VAGAS = evento.NR_VAGAS ?? 0, FL_SITUACAO = evento.FL_SITUACAO ?? 1, ID_USU_ATU = usuario_sessao
            };
            if (evento.ID_EVENTO == null)
                return Convert.ToInt64(escalar(@"INSERT INTO TB_EVENTO (DS_TITULO, DS_EVENTO, DT_EVENTO, HR_EVENTO, ID_NIVEL, NR_VAGAS, FL_SITUACAO, ID_USU_ATU)
                     VALUES (@DS_TITULO, @DS_EVENTO, @DT_EVENTO::date, @HR_EVENTO, @ID_NIVEL, @NR_VAGAS, @FL_SITUACAO, @ID_USU_ATU)
                     RETURNING ID_EVENTO", valores));
            executar(@"UPDATE TB_EVENTO SET DS_TITULO = @DS_TITULO, DS_EVENTO = @DS_EVENTO, DT_EVENTO = @DT_EVENTO::date, HR_EVENTO = @HR_EVENTO,
                       ID_NIVEL = @ID_NIVEL, NR_VAGAS = @NR_VAGAS, FL_SITUACAO = @FL_SITUACAO, ID_USU_ATU = @ID_USU_ATU, DH_ATU = now()
                 WHERE ID_EVENTO = @ID_EVENTO", valores);
            return evento.ID_EVENTO.Value;
        }

        /// <summary>
        /// Signs the student up for an active event while places remain (NR_INSCRITOS &lt; NR_VAGAS).
        /// Result: 1 signed up; 0 already signed up; -1 no place left; -2 no such active event.
        /// Only 1 changes anything.
        /// </summary>
        public long inscrever(long ID_EVENTO, long ID_ALUNO)
        {
            return Convert.ToInt64(escalar(@"WITH vaga AS (
                    UPDATE TB_EVENTO SET NR_INSCRITOS = NR_INSCRITOS + 1
                     WHERE ID_EVENTO = @ID_EVENTO AND FL_SITUACAO = 1 AND NR_INSCRITOS < NR_VAGAS
                       AND NOT EXISTS (SELECT 1 FROM TB_EVENTO_ALUNO WHERE ID_EVENTO = @ID_EVENTO AND ID_ALUNO = @ID_ALUNO AND FL_SITUACAO = 1)
                    RETURNING ID_EVENTO),
                  inscrito AS (
                    INSERT INTO TB_EVENTO_ALUNO (ID_EVENTO, ID_ALUNO, FL_SITUACAO) SELECT ID_EVENTO, @ID_ALUNO, 1 FROM vaga
                    ON CONFLICT (ID_EVENTO, ID_ALUNO) DO UPDATE SET FL_SITUACAO = 1, DH_ATU = now()
                    RETURNING 1)
                SELECT CASE WHEN EXISTS (SELECT 1 FROM inscrito) THEN 1
                            WHEN EXISTS (SELECT 1 FROM TB_EVENTO_ALUNO WHERE ID_EVENTO = @ID_EVENTO AND ID_ALUNO = @ID_ALUNO AND FL_SITUACAO = 1) THEN 0
                            WHEN EXISTS (SELECT 1 FROM TB_EVENTO WHERE ID_EVENTO = @ID_EVENTO AND FL_SITUACAO = 1) THEN -1
                            ELSE -2 END", new { ID_EVENTO, ID_ALUNO }));
        }

        /// <summary>
        /// Cancels the student's sign-up and frees its place. Result: 1 cancelled; 0 no sign-up to cancel.
        /// </summary>
        public long cancelar(long ID_EVENTO, long ID_ALUNO)
        {
            return executar(@"WITH cancelado AS (
                    UPDATE TB_EVENTO_ALUNO SET FL_SITUACAO = 2, DH_ATU = now()
                     WHERE ID_EVENTO = @ID_EVENTO AND ID_ALUNO = @ID_ALUNO AND FL_SITUACAO = 1 RETURNING ID_EVENTO)
                UPDATE TB_EVENTO SET NR_INSCRITOS = NR_INSCRITOS - 1 WHERE ID_EVENTO IN (SELECT ID_EVENTO FROM cancelado)", new { ID_EVENTO, ID_ALUNO });
        }

        /// <summary>
        /// The events open to the student from the day of dataRef2 on, with his sign-up state
        /// FL_INSCRICAO (0 none, 1 registered, 2 cancelled).
        /// </summary>
        public DataTable listar_events(int ID_ALUNO, DateTime dataRef2)
        {
            return consultar(@"SELECT e.ID_EVENTO, e.DS_TITULO, e.DS_EVENTO, e.DT_EVENTO, e.HR_EVENTO, e.DH_ATU, e.FL_SITUACAO, e.NR_VAGAS,
                   e.NR_INSCRITOS, e.ID_NIVEL, COALESCE(ea.FL_SITUACAO, 0) AS FL_INSCRICAO
              FROM TB_EVENTO e LEFT JOIN TB_EVENTO_ALUNO ea ON ea.ID_EVENTO = e.ID_EVENTO AND ea.ID_ALUNO = @ID_ALUNO"
                + SQL_ABERTOS + " ORDER BY e.DT_EVENTO, e.HR_EVENTO, e.ID_EVENTO", new { ID_ALUNO = (long)ID_ALUNO, DT_REF = dataRef2 });
        }
    }
}
