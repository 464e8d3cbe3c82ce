using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    /// <summary>
    /// Recording assignments.
    /// </summary>
    public interface irecording
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        // Pegar informações do recording
        tb_recording listar(long ID);
        //Pegar uma lista de recordings
        WISELista<tb_recording> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_recording texto = null);

        //Salva alterações em recording
        long salvar(tb_recording recording);
        WISESelect selectlistNivel();

        /// <summary>
        /// Loads a recording so it can be reviewed.
        /// </summary>
        tb_recording alterar_corrigir(long ID);

    }
}
