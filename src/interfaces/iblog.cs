using System;
using System.Collections.Generic;
using System.Data;
using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    /// <summary>
    /// Blog service; the session is set through setsessao.
    /// </summary>
    public interface iblog
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        //Pegar informações do blog
        tb_blog listar(long ID);
        //Pegar uma lista de blogs
        WISELista<tb_blog> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_blog blog = null);
        /// <summary>
        /// Blogs for a reference date; listar_blogs returns a DataTable instead.
        /// </summary>
        List<tb_blog> listar(DateTime DH_REF);

        //Salva alterações em blog
        long salvar(tb_blog blog);

        DataTable listar_blogs(DateTime dtRef);
    }
}
