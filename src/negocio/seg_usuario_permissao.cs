/*
 * Reads and stores the permissions a user holds, through the view VW_SEG_USUARIO_PERMISSAO. Reads
 * can list all of a user's permissions ordered by ID_PERMISSAO or fetch a single one. salvar
 * upserts the six action flags, each one masked by whether the permission offers that action.
 */
using System;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// The permissions a user holds, beside the actions each permission offers.
    /// </summary>
    public class seg_usuario_permissao : servico_base, iseg_usuario_permissao
    {
        /// <summary>
        /// Both listar overloads append their conditions to this query.
        /// </summary>
        private const string SQL_PERMISSAO = "SELECT * FROM VW_SEG_USUARIO_PERMISSAO WHERE ID_USUARIO = @ID_USUARIO";

        public WISELista<vw_seg_usuario_permissao> listar(long ID_USUARIO)
        {
            return new WISELista<vw_seg_usuario_permissao>
            {
                list = vw_seg_usuario_permissao.CreateList(consultar(SQL_PERMISSAO + " ORDER BY ID_PERMISSAO", new { ID_USUARIO }))
            };
        }

        public vw_seg_usuario_permissao listar(long ID_USUARIO, long ID_PERMISSAO)
        {
            return vw_seg_usuario_permissao.Create(consultar(SQL_PERMISSAO + " AND ID_PERMISSAO = @ID_PERMISSAO", new { ID_USUARIO, ID_PERMISSAO }));
        }

        /// <summary>
        /// Stores what the user holds of a permission, only among the actions it offers.
        /// </summary>
        public long salvar(vw_seg_usuario_permissao seg_usuario_permissao)
        {
            // Each requested flag (0 or 1) is multiplied by the permission's _ATIVO column, so
            // asking for FL_APROVAR 1 where FL_APROVAR_ATIVO is 0 stores 0. An unknown
            // ID_PERMISSAO selects no row, so nothing is written. On conflict, all six flags are
            // replaced, so a false clears an action the user held.
            executar(@"INSERT INTO TB_SEG_USUARIO_PERMISSAO (ID_USUARIO, ID_PERMISSAO, FL_CONSULTAR, FL_INCLUIR, FL_ALTERAR,
                       FL_APROVAR, FL_ENCAMINHAR, FL_CHECAR_DOC)
                SELECT @ID_USUARIO, ID_PERMISSAO, @FL_CONSULTAR * FL_CONSULTAR_ATIVO, @FL_INCLUIR * FL_INCLUIR_ATIVO,
                       @FL_ALTERAR * FL_ALTERAR_ATIVO, @FL_APROVAR * FL_APROVAR_ATIVO, @FL_ENCAMINHAR * FL_ENCAMINHAR_ATIVO,
                       @FL_CHECAR_DOC * FL_CHECAR_DOC_ATIVO
                  FROM TB_SEG_PERMISSAO WHERE ID_PERMISSAO = @ID_PERMISSAO
                ON CONFLICT (ID_USUARIO, ID_PERMISSAO) DO UPDATE SET FL_CONSULTAR = EXCLUDED.FL_CONSULTAR,
                       FL_INCLUIR = EXCLUDED.FL_INCLUIR, FL_ALTERAR = EXCLUDED.FL_ALTERAR, FL_APROVAR = EXCLUDED.FL_APROVAR,
                       FL_ENCAMINHAR = EXCLUDED.FL_ENCAMINHAR, FL_CHECAR_DOC = EXCLUDED.FL_CHECAR_DOC",
                new
                {
                    seg_usuario_permissao.ID_USUARIO, seg_usuario_permissao.ID_PERMISSAO,
                    FL_CONSULTAR = seg_usuario_permissao.FL_CONSULTAR ? 1 : 0, FL_INCLUIR = seg_usuario_permissao.FL_INCLUIR ? 1 : 0,
                    FL_ALTERAR = seg_usuario_permissao.FL_ALTERAR ? 1 : 0, FL_APROVAR = seg_usuario_permissao.FL_APROVAR ? 1 : 0,
                    FL_ENCAMINHAR = seg_usuario_permissao.FL_ENCAMINHAR ? 1 : 0, FL_CHECAR_DOC = seg_usuario_permissao.FL_CHECAR_DOC ? 1 : 0
                });
            // Returns the permission id, not the user's, even when nothing was written.
            return seg_usuario_permissao.ID_PERMISSAO.Value;
        }
    }
}
