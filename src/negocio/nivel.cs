using System;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// Levels: the school system's TB_ACCESS_NIVEIS (CODIGO, NIVEL).
    /// </summary>
    public class nivel : servico_base, inivel
    {
        /// <summary>
        /// The levels under their own names and under those of tb_mytext (ID_NIVEL, DS_NIVEL).
        /// </summary>
        private const string SQL_NIVEL = @"SELECT CODIGO, NIVEL, CODIGO AS ID_NIVEL, NIVEL AS DS_NIVEL, NULL::bigint AS ID_MEMO_TEXTO,
                   NULL AS DS_TITULO, NULL AS DS_INTRO, FL_ATIVO AS ID_SITUACAO, NULL::timestamp AS DT_INCL
              FROM TB_ACCESS_NIVEIS";

        /// <summary>
        /// The level of the code ID.
        /// </summary>
        public tb_nivel listar(long ID)
        {
            return tb_nivel.Create(consultar(SQL_NIVEL + " WHERE CODIGO = @ID", new { ID }));
        }

        /// <summary>
        /// The levels, filtered by the template's ID_NIVEL and DS_NIVEL.
        /// </summary>
        public WISELista<tb_nivel> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_mytext texto = null)
        {
            return listar_paginado(SQL_NIVEL, null, pag, filtro, texto, null, "NIVEL, CODIGO", tb_nivel.CreateList);
        }

        /// <summary>
        /// A new level takes the code after the highest.
        /// </summary>
        public long salvar(tb_nivel texto)
        {
            return Convert.ToInt64(escalar(texto.ID_NIVEL == null
                ? "INSERT INTO TB_ACCESS_NIVEIS (CODIGO, NIVEL) SELECT COALESCE(MAX(CODIGO), 0) + 1, @DS_NIVEL FROM TB_ACCESS_NIVEIS RETURNING CODIGO"
                : "UPDATE TB_ACCESS_NIVEIS SET NIVEL = @DS_NIVEL WHERE CODIGO = @ID_NIVEL RETURNING CODIGO", new { texto.ID_NIVEL, texto.DS_NIVEL }));
        }
    }
}
