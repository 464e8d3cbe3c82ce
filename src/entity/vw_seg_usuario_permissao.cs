/*
 * Maps user permission rows into vw_seg_usuario_permissao. Each row carries an id pair, a
 * description and two parallel sets of six action flags: the _ATIVO set and the plain set. All
 * twelve flags are read with getDBBool, and the factories follow the usual single-row, first-row
 * and whole-table pattern.
 */
using System;
using System.Collections.Generic;
using System.Data;
using fentera.comum;

namespace fentera.entity
{
    [Serializable]
    public class vw_seg_usuario_permissao
    {
        public Nullable<Int64> ID_USUARIO { get; set; }
        public Nullable<Int64> ID_PERMISSAO { get; set; }
        public string DS_PERMISSAO { get; set; }
        /// <summary>
        /// The six _ATIVO flags form a separate set from the plain flags starting at FL_CONSULTAR;
        /// each is read from its own column and neither set is derived from the other.
        /// </summary>
        public bool FL_CONSULTAR_ATIVO { get; set; }
        public bool FL_INCLUIR_ATIVO { get; set; }
        public bool FL_ALTERAR_ATIVO { get; set; }
        public bool FL_APROVAR_ATIVO { get; set; }
        public bool FL_ENCAMINHAR_ATIVO { get; set; }
        public bool FL_CHECAR_DOC_ATIVO { get; set; }
        
        public bool FL_CONSULTAR { get; set; }
        public bool FL_INCLUIR { get; set; }
        public bool FL_ALTERAR { get; set; }
        public bool FL_APROVAR { get; set; }
        public bool FL_ENCAMINHAR { get; set; }
        public bool FL_CHECAR_DOC { get; set; }

        /// <summary>
        /// Maps column to property one for one and never combines the two flag sets. Code that
        /// checks access decides itself how an _ATIVO flag and its plain twin relate.
        /// </summary>
        public static vw_seg_usuario_permissao Create(System.Data.DataRow dr)
        {
            return new vw_seg_usuario_permissao
            {
                ID_USUARIO = FormataDados.getDBInt64(dr, "ID_USUARIO"),
                ID_PERMISSAO = FormataDados.getDBInt64(dr, "ID_PERMISSAO"),
                DS_PERMISSAO = FormataDados.getDBString(dr, "DS_PERMISSAO"),
                FL_CONSULTAR_ATIVO = FormataDados.getDBBool(dr, "FL_CONSULTAR_ATIVO"),
                FL_INCLUIR_ATIVO = FormataDados.getDBBool(dr, "FL_INCLUIR_ATIVO"),
                FL_ALTERAR_ATIVO = FormataDados.getDBBool(dr, "FL_ALTERAR_ATIVO"),
                FL_APROVAR_ATIVO = FormataDados.getDBBool(dr, "FL_APROVAR_ATIVO"),
                FL_ENCAMINHAR_ATIVO = FormataDados.getDBBool(dr, "FL_ENCAMINHAR_ATIVO"),
                FL_CHECAR_DOC_ATIVO = FormataDados.getDBBool(dr, "FL_CHECAR_DOC_ATIVO"),
                FL_CONSULTAR = FormataDados.getDBBool(dr, "FL_CONSULTAR"),
                FL_INCLUIR = FormataDados.getDBBool(dr, "FL_INCLUIR"),
                FL_ALTERAR = FormataDados.getDBBool(dr, "FL_ALTERAR"),
                FL_APROVAR = FormataDados.getDBBool(dr, "FL_APROVAR"),
                FL_ENCAMINHAR = FormataDados.getDBBool(dr, "FL_ENCAMINHAR"),
                FL_CHECAR_DOC = FormataDados.getDBBool(dr, "FL_CHECAR_DOC")
            };
        }

        /// <summary>
        /// Gives a blank permission with every flag false, not null, for an empty table; only row 0
        /// is used otherwise.
        /// </summary>
        public static vw_seg_usuario_permissao Create(System.Data.DataTable DT)
        {
            if (DT.Rows.Count > 0)
            {
                return Create(DT.Rows[0]);
            }
            return new vw_seg_usuario_permissao();
        }

        /// <summary>
        /// One permission per row in table order, so a user's full permission set needs all rows;
        /// empty input gives an empty list.
        /// </summary>
        public static List<vw_seg_usuario_permissao> CreateList(System.Data.DataTable DT)
        {
            List<vw_seg_usuario_permissao> lista = new List<vw_seg_usuario_permissao>();
            foreach (DataRow dr in DT.Rows)
            {
                vw_seg_usuario_permissao objetoModel = Create(dr);
                lista.Add(objetoModel);
            }
            return lista;
        }

    }
}
