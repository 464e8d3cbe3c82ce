/*
 * Student calendar service combining three sources: the student's own TB_CALENDARIO entries,
 * lessons from TB_DIARIO and meetings of the student's classes. Own entries store their day, month
 * and year in separate columns filled on save, and the monthly listing of entries filters on those
 * columns. Lessons and meetings are filtered by month with date_trunc and make_date, then mapped
 * into calendar objects tagged with a CalendarEventTipo code.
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
    /// A student's calendar: his own entries (TB_CALENDARIO), his lessons from the class diary
    /// (TB_DIARIO) and the meetings of his classes (TB_ENCONTRO).
    /// </summary>
    public class calendario : servico_base, icalendario
    {
        /// <summary>
        /// WHERE 1 = 1 lets every caller append its conditions with " AND ...".
        /// </summary>
        private const string SQL_CALENDARIO = @"SELECT c.ID_CALENDARIO, c.ID_ALUNO, c.CD_TIPO, c.DT_EVENTO, c.NR_DIA, c.NR_MES, c.NR_ANO,
                   c.DS_EVENTO, c.ID_SITUACAO, c.DH_ALT, c.ID_USU_ALT
              FROM TB_CALENDARIO c WHERE 1 = 1";

        /// <summary>
        /// Only situation 1 is listed, the "Ativo" code of selectlistSituacao.
        /// </summary>
        private const string SQL_ALUNO = SQL_CALENDARIO + " AND c.ID_ALUNO = @ID_ALUNO AND c.ID_SITUACAO = 1";

        public WISESelect selectlistOrdenacao()
        {
            return new WISESelect(new SelectValue { value = "DT_EVENTO", text = "Data" },
                                  new SelectValue { value = "DS_EVENTO", text = "Descrição" },
                                  new SelectValue { value = "DH_ALT DESC", text = "Última alteração" });
        }

        public WISESelect selectlistSituacao()
        {
            return new WISESelect(new SelectValue { value = "1", text = "Ativo" }, new SelectValue { value = "2", text = "Inativo" });
        }

        public WISESelect selectlistTipo()
        {
            // The codes come from CalendarEventTipo, the same enum that sets event_tipo in
            // listar_encontro and listar_aula.
            return new WISESelect(new SelectValue { value = ((int)CalendarEventTipo.aula).ToString(), text = "Aula" },
                                  new SelectValue { value = ((int)CalendarEventTipo.evento).ToString(), text = "Evento" },
                                  new SelectValue { value = ((int)CalendarEventTipo.encontro).ToString(), text = "Encontro" });
        }

        public tb_calendario listar(long ID)
        {
            return tb_calendario.Create(consultar(SQL_CALENDARIO + " AND c.ID_CALENDARIO = @ID", new { ID }));
        }

        public WISELista<tb_calendario> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_calendario calendario = null)
        {
            // Lists entries of all students and situations; the order defaults to DT_EVENTO.
            return listar_paginado(SQL_CALENDARIO, null, pag, filtro, calendario, selectlistOrdenacao(), "DT_EVENTO", tb_calendario.CreateList);
        }

        /// <summary>
        /// The student's active entries from the day of DT_REF on.
        /// </summary>
        public List<tb_calendario> listar(long ID_ALUNO, DateTime DT_REF)
        {
            // The ::date cast drops DT_REF's time of day, so earlier entries of that same day are
            // included.
            return tb_calendario.CreateList(consultar(SQL_ALUNO + " AND c.DT_EVENTO >= @DT_REF::date ORDER BY c.DT_EVENTO", new { ID_ALUNO, DT_REF }));
        }

        /// <summary>
        /// The student's active entries of the month.
        /// </summary>
        public List<tb_calendario> listar(long ID_ALUNO, long MES, long Ano)
        {
            // Depends on the NR_MES and NR_ANO values that salvar derives from DT_EVENTO.
            return tb_calendario.CreateList(consultar(SQL_ALUNO + " AND c.NR_MES = @MES AND c.NR_ANO = @Ano ORDER BY c.DT_EVENTO", new { ID_ALUNO, MES, Ano }));
        }

        public List<tb_calendario> listarFromSQL(long ID_ALUNO, long MES, long Ano)
        {
            // Gives the same result as the monthly listar.
            return listar(ID_ALUNO, MES, Ano);
        }

        public long salvar(tb_calendario calendario)
        {
            // ID_SITUACAO defaults to 1 (active), so a new entry shows up in the student's
            // listings.
            var valores = new
            {
                calendario.ID_CALENDARIO, calendario.ID_ALUNO, calendario.CD_TIPO, calendario.DT_EVENTO, calendario.DS_EVENTO,
                ID_SITUACAO = calendario.ID_SITUACAO ?? 1, ID_USU_ALT = usuario_sessao
            };
            // EXTRACT fills the split columns from DT_EVENTO; an event on the 15th of March gets
            // NR_DIA 15 and NR_MES 3. RETURNING gives the new id, so the update below is skipped.
            if (calendario.ID_CALENDARIO == null)
                return Convert.ToInt64(escalar(@"INSERT INTO TB_CALENDARIO (ID_ALUNO, CD_TIPO, DT_EVENTO, NR_DIA, NR_MES, NR_ANO, DS_EVENTO, ID_SITUACAO, ID_USU_ALT)
                     VALUES (@ID_ALUNO, @CD_TIPO, @DT_EVENTO, EXTRACT(DAY FROM @DT_EVENTO), EXTRACT(MONTH FROM @DT_EVENTO), EXTRACT(YEAR FROM @DT_EVENTO),
                       @DS_EVENTO, @ID_SITUACAO, @ID_USU_ALT)
                     RETURNING ID_CALENDARIO", valores));
            // The split columns are recomputed, so they stay in step with a changed DT_EVENTO; a
            // null DT_EVENTO makes them null as well.
            executar(@"UPDATE TB_CALENDARIO SET ID_ALUNO = @ID_ALUNO, CD_TIPO = @CD_TIPO, DT_EVENTO = @DT_EVENTO, NR_DIA = EXTRACT(DAY FROM @DT_EVENTO),
                       NR_MES = EXTRACT(MONTH FROM @DT_EVENTO), NR_ANO = EXTRACT(YEAR FROM @DT_EVENTO), DS_EVENTO = @DS_EVENTO,
                       ID_SITUACAO = @ID_SITUACAO, ID_USU_ALT = @ID_USU_ALT, DH_ALT = now()
                 WHERE ID_CALENDARIO = @ID_CALENDARIO", valores);
            // The given id is returned even if no row matched.
            return calendario.ID_CALENDARIO.Value;
        }

        /// <summary>
        /// The month's meetings of the student's current classes: a scheduled meeting on its start,
        /// a recurring one on each of its occurrences (on its start when it has none), with his reply.
        /// </summary>
        public List<CalendarEncontroAluno> listar_encontro(long ID_ALUNO, int MES, int Ano)
        {
            // EXISTS keeps each meeting once even when several of the student's active classes
            // share it. A recurring meeting yields one row per occurrence, dated by the
            // occurrence. A scheduled meeting, or a recurring one with no occurrence rows, keeps
            // e.DT_INICIAR. SITUACAO is null until the student replies. COUNT(*) OVER () is
            // computed after the month filter, so every row carries the month's total.
            DataTable dt = consultar(@"SELECT *, COUNT(*) OVER () AS TOTAL_ENCONTROS FROM (
                SELECT e.ID_ENCONTRO, e.DS_TITULO, e.DS_DESCR, COALESCE(o.DT_INICIAR, e.DT_INICIAR) AS DT_INICIAR, p.DS_NOME,
                       e.JUNTAR_URL, ea.SITUACAO
                  FROM TB_ENCONTRO e
                  LEFT JOIN TB_ENCONTRO_OCORRENCIA o ON o.ID_ENCONTRO = e.ID_ENCONTRO AND e.TIPO = @recorrente
                  LEFT JOIN TB_PROFESSOR p ON p.ID_PROFESSOR = e.ID_PROFESSOR
                  LEFT JOIN TB_ENCONTRO_ALUNO ea ON ea.ID_ENCONTRO = e.ID_ENCONTRO AND ea.ID_ALUNO = @ID_ALUNO
                 WHERE EXISTS (SELECT 1 FROM TB_ENCONTRO_TURMA et
                                 JOIN TB_ALUNO_TURMA at ON at.ACCESS_TURMA = et.ID_TURMA AND at.FL_ATIVO = 1
                                WHERE et.ID_ENCONTRO = e.ID_ENCONTRO AND at.ID_ALUNO = @ID_ALUNO)) m
                 WHERE date_trunc('month', m.DT_INICIAR) = make_date(@Ano, @MES, 1)
                 ORDER BY m.DT_INICIAR", new { ID_ALUNO, MES, Ano, recorrente = (int)EncontroTipo.recurring });
            // Day, month and year are taken from dt_iniciar, and event_tipo marks each item as a
            // meeting.
            return EncontroAluno.CreateAlunoEncontros(dt).Select(e => new CalendarEncontroAluno
            {
                id_encontro = e.id_encontro, total_encontros = e.total_encontros, ds_titulo = e.ds_titulo, ds_descr = e.ds_descr,
                ds_professor_nome = e.ds_professor_nome, ds_juntar_url = e.ds_juntar_url, dt_iniciar = e.dt_iniciar,
                invitar_situacao = e.invitar_situacao, dia = e.dt_iniciar.Day, mes = e.dt_iniciar.Month, ano = e.dt_iniciar.Year,
                event_tipo = (int)CalendarEventTipo.encontro
            }).ToList();
        }

        /// <summary>
        /// The month's lessons of the student from the class diary; id is the lesson date as
        /// yyyymmdd, situacao as the comment in db/06_agenda.sql.
        /// </summary>
        public List<CalendarAluno> listar_aula(long ID_ALUNO, int MES, int ANO)
        {
            // Diary rows are matched to the student through CGM as text against CD_MATRICULA. Only
            // SITUACAO's first letter is read, in upper case: 'p…' gives 1, 'F…' gives 2, and
            // anything else, including null, gives 0.
            DataTable dt = consultar(@"SELECT d.DATA::timestamp AS DATA, d.DESCRICAO,
                   CASE upper(left(d.SITUACAO, 1)) WHEN 'P' THEN 1 WHEN 'F' THEN 2 ELSE 0 END AS SITUACAO
              FROM TB_DIARIO d JOIN TB_ALUNO a ON d.CGM::text = a.CD_MATRICULA
             WHERE a.ID_ALUNO = @ID_ALUNO AND date_trunc('month', d.DATA) = make_date(@ANO, @MES, 1)
             ORDER BY d.DATA", new { ID_ALUNO, MES, ANO });
            return dt.Rows.Cast<DataRow>().Select(r =>
            {
                DateTime dia = Convert.ToDateTime(r["DATA"]);
                // id packs the lesson date into one number, Year * 10000 + Month * 100 + Day, so
                // the 7th of March contributes 307 after the year.
                return new CalendarAluno
                {
                    id = dia.Year * 10000 + dia.Month * 100 + dia.Day, tipo = (int)CalendarEventTipo.aula, id_aluno = ID_ALUNO,
                    dia = dia.Day, mes = dia.Month, ano = dia.Year, descr = Convert.ToString(r["DESCRICAO"]),
                    situacao = Convert.ToInt32(r["SITUACAO"]), event_tipo = (int)CalendarEventTipo.aula
                };
            }).ToList();
        }
    }
}
