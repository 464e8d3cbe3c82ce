/*
 * Class contract: option lists, lookups, full, paged or per-teacher listing, and a per-teacher
 * report returned as bytes.
 */
using fentera.entity;

namespace fentera.interfaces
{
    public interface iturma
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        WISESelect selectlistSituacao();
        WISESelect selectlistOrdenacao();
        tb_turma listar(long ID);
        WISELista<tb_turma> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_turma turma = null);
        /// <summary>
        /// A call to listar() with no arguments binds here, not to the paged overload whose
        /// parameters are all optional.
        /// </summary>
        WISELista<tb_turma> listar();
        WISELista<tb_turma> listarByProfessor(long ID_PROFESSOR);
        byte[] relatorio_turmas(long ID_PROFESSOR);
    }
}
