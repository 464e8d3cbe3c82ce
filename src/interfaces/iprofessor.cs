/*
 * Declares teacher services: option lists, lookup by id or by page, saving and registration.
 */
using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    public interface iprofessor
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        //Pegar listas
        WISESelect selectlistOrdenacao();
        WISESelect selectlistSituacao();

        // Pegar informações do professor
        tb_professor listar(long ID);
        //Pegar uma lista de professor
        WISELista<tb_professor> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_professor professor = null);
        long salvar(tb_professor professor);
        /// <summary>
        /// registrar takes an int id, while listar takes a long one.
        /// </summary>
        long registrar(int ID);
    }
}
