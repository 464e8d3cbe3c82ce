/*
 * Serves the classes kept in TB_ACCESS_TURMAS. Every read goes through SQL_TURMA, which adds the
 * level and language names and counts the active students. Reads either fetch one class by code or
 * a page through listar_paginado, where an optional tb_turma acts as the filter. listarByProfessor
 * filters on ID_PROFESSOR, and relatorio_turmas turns that list into CSV bytes.
 */
using System;
using System.Linq;
using System.Text;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// Classes: the school system's TB_ACCESS_TURMAS, with level, language and active students.
    /// </summary>
    public class turma : servico_base, iturma
    {
        /// <summary>
        /// Every class with the columns tb_turma reads; aluno.listarTurmas reads it too.
        /// </summary>
        public const string SQL_TURMA = @"SELECT t.CODIGO, t.DESCRICAO, t.NIVEL AS NIVEL_CODIGO, n.NIVEL AS NIVEL_DESCRICAO,
                   n.IDIOMA AS IDIOMA_CODIGO, i.IDIOMA AS IDIOMA_DESCRICAO, t.STATUS, t.PEC, t.ID_PROFESSOR,
                   (SELECT COUNT(*) FROM TB_ALUNO_TURMA m WHERE m.ACCESS_TURMA = t.CODIGO AND m.FL_ATIVO = 1) AS QT_ALUNOS
              FROM TB_ACCESS_TURMAS t
              LEFT JOIN TB_ACCESS_NIVEIS n ON n.CODIGO = t.NIVEL
              LEFT JOIN TB_ACCESS_IDIOMAS i ON i.CODIGO = n.IDIOMA";

        /// <summary>
        /// The situations the school system has given its classes (STATUS).
        /// </summary>
        public WISESelect selectlistSituacao()
        {
            // DISTINCT STATUS serves as both value and text, so the options are only the
            // situations present in the data.
            return SelectValue.CreateList(consultar("SELECT DISTINCT STATUS FROM TB_ACCESS_TURMAS ORDER BY STATUS"), "STATUS", "STATUS");
        }

        public WISESelect selectlistOrdenacao()
        {
            // QT_ALUNOS DESC sorts by the active-student count from SQL_TURMA's subquery, largest
            // first.
            return new WISESelect(new SelectValue { value = "DESCRICAO", text = "Descrição" },
                                  new SelectValue { value = "NIVEL_DESCRICAO", text = "Nível" },
                                  new SelectValue { value = "QT_ALUNOS DESC", text = "Alunos" });
        }

        public tb_turma listar(long ID)
        {
            return tb_turma.Create(consultar(SQL_TURMA + " WHERE t.CODIGO = @ID", new { ID }));
        }

        public WISELista<tb_turma> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_turma turma = null)
        {
            // Parameters are null because SQL_TURMA binds none; "DESCRICAO, CODIGO" breaks ties
            // between equal descriptions by code.
            return listar_paginado(SQL_TURMA, null, pag, filtro, turma, selectlistOrdenacao(), "DESCRICAO, CODIGO", tb_turma.CreateList);
        }

        public WISELista<tb_turma> listar()
        {
            return listar(null, null, null);
        }

        public WISELista<tb_turma> listarByProfessor(long ID_PROFESSOR)
        {
            // The filter entity sets only ID_PROFESSOR, so no other column narrows the list.
            return listar(null, null, new tb_turma { ID_PROFESSOR = ID_PROFESSOR });
        }

        /// <summary>
        /// The teacher's classes as a CSV file (UTF-8, ';' separated, a header line, one line a class).
        /// </summary>
        public byte[] relatorio_turmas(long ID_PROFESSOR)
        {
            Func<object, string> campo = v =>
            {
                string s = Convert.ToString(v);
                // A field holding ';', a quote or a line break is wrapped in quotes with inner
                // quotes doubled, so Ana "B" becomes "Ana ""B""". Null becomes an empty field,
                // because Convert.ToString(null) returns an empty string.
                return s.IndexOfAny(new[] { ';', '"', '\n', '\r' }) < 0 ? s : "\"" + s.Replace("\"", "\"\"") + "\"";
            };
            // The header and every row end in CRLF, and the column order here must match the array
            // built for each class below.
            StringBuilder csv = new StringBuilder("Código;Turma;Nível;Idioma;Situação;PEC;Alunos\r\n");
            foreach (tb_turma t in listarByProfessor(ID_PROFESSOR).list)
                csv.Append(string.Join(";", new object[] { t.CODIGO, t.DESCRICAO, t.NIVEL_DESCRICAO, t.IDIOMA_DESCRICAO, t.STATUS, t.PEC, t.QT_ALUNOS }.Select(campo)) + "\r\n");
            // Encoding.UTF8.GetBytes writes no byte-order mark, so the bytes start directly with
            // the header text.
            return Encoding.UTF8.GetBytes(csv.ToString());
        }
    }
}
