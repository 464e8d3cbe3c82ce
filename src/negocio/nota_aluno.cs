using System;
using System.Collections.Generic;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// A student's report cards: the TB_BOLETIM rows of his school number (CGM), with the class,
    /// course and type named in db/06_agenda.sql.
    /// </summary>
    public class nota_aluno : servico_base, inota_aluno
    {
        private const int POR_PAGINA = 10;

        private const string SQL_BOLETIM = @"SELECT b.*, t.DESCRICAO AS DS_TURMA, i.IDIOMA AS TIPO, n.NIVEL AS CURSO, n.CODIGO AS ID_NIVEL,
                   to_char(t.DATA_CRIACAO, 'DD/MM/YYYY') AS data_criacao, to_char(t.DATA_TERMINO, 'DD/MM/YYYY') AS data_termino,
                   EXTRACT(MONTH FROM COALESCE(b.DATA, b.DH_ALT))::int AS MES, EXTRACT(YEAR FROM COALESCE(b.DATA, b.DH_ALT))::int AS ANO
              FROM TB_BOLETIM b
              JOIN TB_ALUNO a ON b.CGM::text = a.CD_MATRICULA
              LEFT JOIN TB_ACCESS_TURMAS t ON t.CODIGO = b.TURMA
              LEFT JOIN TB_ACCESS_NIVEIS n ON n.CODIGO = COALESCE(b.NIVEL, t.NIVEL)
              LEFT JOIN TB_ACCESS_IDIOMAS i ON i.CODIGO = n.IDIOMA
             WHERE a.ID_ALUNO = @ID_ALUNO";

        /// <summary>
        /// The student's report cards changed since dataRef.
        /// </summary>
        public WISELista<cdb_boletim> listar(int ID_ALUNO, DateTime dataRef)
        {
            return new WISELista<cdb_boletim> { list = cdb_boletim.CreateList(consultar(SQL_BOLETIM + " AND b.DH_ALT >= @dataRef ORDER BY b.DATA DESC, b.BIMESTRE",
                new { ID_ALUNO = (long)ID_ALUNO, dataRef })) };
        }

        /// <summary>
        /// One entry a class (and its course) the student has report cards of, newest first, from
        /// the class's latest report card; PAGE counts from 1, POR_PAGINA entries a page, TOTAL
        /// the number of entries.
        /// </summary>
        public List<AlunoNota> listar_aluno_nota(long ID_ALUNO, int PAGE)
        {
            return AlunoNota.CreateList(consultar(@"SELECT COALESCE(g.ID_NIVEL, 0) AS NIVEL,
                   CASE WHEN g.MES <= 8 THEN '1.Sem' ELSE '2.Sem' END || '/' || g.ANO AS DS_DATA, g.CURSO AS DS_CURSO, g.TIPO,
                   g.DS_TURMA, g.PROFESSOR AS DS_PROFESSOR, g.data_criacao AS DT_CRIACAO, g.data_termino AS DT_TERMINO,
                   COUNT(*) OVER () AS TOTAL
              FROM (SELECT DISTINCT ON (q.TURMA) q.* FROM (" + SQL_BOLETIM + @") q
                     ORDER BY q.TURMA, q.ANO DESC, q.MES DESC, q.BIMESTRE DESC) g
             ORDER BY g.ANO DESC, g.MES DESC, g.TURMA
             LIMIT @POR_PAGINA OFFSET @inicio", new { ID_ALUNO, POR_PAGINA, inicio = (Math.Max(PAGE, 1) - 1) * POR_PAGINA }));
        }

        public List<cdb_boletim> listar_nota(long ID_ALUNO)
        {
            return cdb_boletim.CreateList(consultar(SQL_BOLETIM + " ORDER BY b.DATA DESC, b.BIMESTRE", new { ID_ALUNO }));
        }
    }
}
