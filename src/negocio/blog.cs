/*
 * Blog post service over TB_BLOG. Administration reads a post by id or as a paged list, while the
 * app reads active posts changed since a reference time, either as entities or as a raw DataTable
 * through the shared SQL_ATIVOS. salvar either inserts or updates, depending on whether ID_BLOG is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// Blog posts (TB_BLOG) for the app.
    /// </summary>
    public class blog : servico_base, iblog
    {
        /// <summary>
        /// There is no WHERE clause, so each caller appends its own.
        /// </summary>
        private const string SQL_BLOG = @"SELECT b.ID_BLOG, b.FL_ATIVO, b.DS_TITULO, b.DS_TITULO_EN, b.DS_DESCR, b.DS_DESCR_EN, b.DS_CONTENT,
                   b.DS_CONTENT_EN, b.QT_COMMENTS, b.QT_LIKES, b.DS_THUMBNAIL, b.DS_FULLIMAGE, b.DH_ALT, b.ID_USU_ALT
              FROM TB_BLOG b";

        /// <summary>
        /// The active posts changed since @DH_REF, newest first.
        /// </summary>
        private const string SQL_ATIVOS = SQL_BLOG + " WHERE b.FL_ATIVO = 1 AND b.DH_ALT >= @DH_REF ORDER BY b.DH_ALT DESC";

        public tb_blog listar(long ID)
        {
            return tb_blog.Create(consultar(SQL_BLOG + " WHERE b.ID_BLOG = @ID", new { ID }));
        }

        /// <summary>
        /// The blog has no choice of order: always newest first.
        /// </summary>
        public WISELista<tb_blog> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_blog blog = null)
        {
            return listar_paginado(SQL_BLOG, null, pag, filtro, blog, null, "DH_ALT DESC", tb_blog.CreateList);
        }

        public List<tb_blog> listar(DateTime DH_REF)
        {
            // The comparison is >=, so a post changed exactly at DH_REF is returned again when the
            // same DH_REF is used.
            return tb_blog.CreateList(consultar(SQL_ATIVOS, new { DH_REF }));
        }

        public long salvar(tb_blog blog)
        {
            // FL_ATIVO defaults to 1, so a new or updated post is active unless the caller sets
            // otherwise.
            var valores = new
            {
                blog.ID_BLOG, FL_ATIVO = blog.FL_ATIVO ?? 1, blog.DS_TITULO, blog.DS_TITULO_EN, blog.DS_DESCR, blog.DS_DESCR_EN,
                blog.DS_CONTENT, blog.DS_CONTENT_EN, blog.QT_COMMENTS, blog.QT_LIKES, blog.DS_THUMBNAIL, blog.DS_FULLIMAGE,
                ID_USU_ALT = usuario_sessao
            };
            // A new post gets 0 for null counters, and RETURNING gives its id, so the update below
            // is skipped.
            if (blog.ID_BLOG == null)
                return Convert.ToInt64(escalar(@"INSERT INTO TB_BLOG (FL_ATIVO, DS_TITULO, DS_TITULO_EN, DS_DESCR, DS_DESCR_EN, DS_CONTENT, DS_CONTENT_EN,
                       QT_COMMENTS, QT_LIKES, DS_THUMBNAIL, DS_FULLIMAGE, ID_USU_ALT)
                     VALUES (@FL_ATIVO, @DS_TITULO, @DS_TITULO_EN, @DS_DESCR, @DS_DESCR_EN, @DS_CONTENT, @DS_CONTENT_EN,
                       COALESCE(@QT_COMMENTS, 0), COALESCE(@QT_LIKES, 0), @DS_THUMBNAIL, @DS_FULLIMAGE, @ID_USU_ALT)
                     RETURNING ID_BLOG", valores));
            // Null counters keep their stored counts, but other null fields overwrite. Setting
            // DH_ALT to now() makes the post show up in the next listar(DH_REF).
            executar(@"UPDATE TB_BLOG SET FL_ATIVO = @FL_ATIVO, DS_TITULO = @DS_TITULO, DS_TITULO_EN = @DS_TITULO_EN, DS_DESCR = @DS_DESCR,
                       DS_DESCR_EN = @DS_DESCR_EN, DS_CONTENT = @DS_CONTENT, DS_CONTENT_EN = @DS_CONTENT_EN,
                       QT_COMMENTS = COALESCE(@QT_COMMENTS, QT_COMMENTS), QT_LIKES = COALESCE(@QT_LIKES, QT_LIKES),
                       DS_THUMBNAIL = @DS_THUMBNAIL, DS_FULLIMAGE = @DS_FULLIMAGE, ID_USU_ALT = @ID_USU_ALT, DH_ALT = now()
                 WHERE ID_BLOG = @ID_BLOG", valores);
            // The given id is returned even if no row matched.
            return blog.ID_BLOG.Value;
        }

        public DataTable listar_blogs(DateTime dtRef)
        {
            // Same rows as listar(DateTime), left as a DataTable.
            return consultar(SQL_ATIVOS, new { DH_REF = dtRef });
        }
    }
}
