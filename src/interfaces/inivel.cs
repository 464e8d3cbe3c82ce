using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    /// <summary>
    /// Levels.
    /// </summary>
    public interface inivel
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        // Pegar informações do nivel
        tb_nivel listar(long ID);
        //Pegar uma lista de niveis
        WISELista<tb_nivel> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_mytext texto = null);

        //Salva alterações em nivel
        long salvar(tb_nivel texto);

    }
}
