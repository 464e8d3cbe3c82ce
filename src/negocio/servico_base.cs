using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Reflection;
using Npgsql;
using NpgsqlTypes;
using fentera.entity;

namespace fentera.negocio
{
    /// <summary>
    /// Base of every service: keeps the session handed in by setsessao and runs SQL against the
    /// FENTERA database. Values go in as the public properties of an object, named as the @
    /// parameters of the SQL (new { ID_ALUNO = id }).
    /// </summary>
    public abstract class servico_base
    {
        protected tb_seg_sessao sessao;

        public void setsessao(tb_seg_sessao _tb_seg_sessao)
        {
            sessao = _tb_seg_sessao;
        }

        /// <summary>
        /// The user of the session, for ID_USU_ALT and ID_USU_INCL; null without a session.
        /// </summary>
        protected Int64? usuario_sessao
        {
            get { return sessao == null ? null : sessao.ID_USUARIO; }
        }

        protected static NpgsqlConnection abrir()
        {
            NpgsqlConnection conexao = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["FENTERA"].ConnectionString);
            conexao.Open();
            return conexao;
        }

        /// <summary>
        /// The @ parameters of an object's public properties; a null value is typed from the
        /// property, so that PostgreSQL knows it.
        /// </summary>
        protected static List<NpgsqlParameter> parametros(object param)
        {
            List<NpgsqlParameter> lista = new List<NpgsqlParameter>();
            if (param == null)
                return lista;
            foreach (PropertyInfo p in param.GetType().GetProperties())
            {
                object valor = p.GetValue(param);
                if (valor != null)
                {
                    lista.Add(new NpgsqlParameter(p.Name, valor));
                    continue;
                }
                Type tipo = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                NpgsqlDbType dbtipo = tipo == typeof(long) ? NpgsqlDbType.Bigint
                    : tipo == typeof(int) ? NpgsqlDbType.Integer
                    : tipo == typeof(DateTime) ? NpgsqlDbType.Timestamp
                    : tipo == typeof(double) ? NpgsqlDbType.Double
                    : tipo == typeof(bool) ? NpgsqlDbType.Boolean
                    : NpgsqlDbType.Text;
                lista.Add(new NpgsqlParameter(p.Name, dbtipo) { Value = DBNull.Value });
            }
            return lista;
        }

        private static NpgsqlCommand comando(NpgsqlConnection conexao, string sql, object param)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(sql, conexao);
            cmd.Parameters.AddRange((param as List<NpgsqlParameter> ?? parametros(param)).ToArray());
            return cmd;
        }

        /// <summary>
        /// Runs a query and returns its rows.
        /// </summary>
        protected static DataTable consultar(string sql, object param = null)
        {
            using (NpgsqlConnection conexao = abrir())
            using (NpgsqlCommand cmd = comando(conexao, sql, param))
            using (NpgsqlDataReader dr = cmd.ExecuteReader())
            {
                DataTable dt = new DataTable();
                dt.Load(dr);
                return dt;
            }
        }

        /// <summary>
        /// Runs a command and returns the rows it affected.
        /// </summary>
        protected static int executar(string sql, object param = null)
        {
            using (NpgsqlConnection conexao = abrir())
            using (NpgsqlCommand cmd = comando(conexao, sql, param))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs a query and returns the first column of its first row (null when there is none).
        /// </summary>
        protected static object escalar(string sql, object param = null)
        {
            using (NpgsqlConnection conexao = abrir())
            using (NpgsqlCommand cmd = comando(conexao, sql, param))
            {
                object valor = cmd.ExecuteScalar();
                return valor == DBNull.Value ? null : valor;
            }
        }

        /// <summary>
        /// The list of a listar(pag, filtro, template): the rows of sql filtered by the template's
        /// non-null fields that are columns of the query (text by part, the rest by equality),
        /// ordered by filtro.ordenacao when it is one of ordenacoes (else by ordem_padrao), and cut
        /// to rows primeiro..primeiro+quantidade-1 when pag is given, with pag.total counted.
        /// </summary>
        protected static WISELista<T> listar_paginado<T>(string sql, object param, WISEPaginacao pag, WISEFiltro filtro,
            object template, WISESelect ordenacoes, string ordem_padrao, Func<DataTable, List<T>> criar)
        {
            string where = "";
            Dictionary<string, object> filtros = new Dictionary<string, object>();
            if (template != null)
            {
                DataTable colunas = consultar("SELECT * FROM (" + sql + ") q LIMIT 0", param);
                foreach (PropertyInfo p in template.GetType().GetProperties())
                {
                    object valor = p.GetValue(template);
                    if (valor == null || !(valor is string || Nullable.GetUnderlyingType(p.PropertyType) != null) || !colunas.Columns.Contains(p.Name))
                        continue;
                    string coluna = "q.\"" + colunas.Columns[p.Name].ColumnName + "\"";
                    string nome = "f_" + p.Name;
                    where += valor is string ? " AND " + coluna + "::text ILIKE '%' || @" + nome + " || '%'" : " AND " + coluna + " = @" + nome;
                    filtros[nome] = valor;
                }
            }

            Func<List<NpgsqlParameter>> todos = () => parametros(param).Concat(filtros.Select(f => new NpgsqlParameter(f.Key, f.Value))).ToList();
            string ordem = ordem_padrao;
            if (filtro != null && ordenacoes != null && ordenacoes.Any(o => o.value == filtro.ordenacao))
                ordem = filtro.ordenacao;

            string baseSql = "SELECT * FROM (" + sql + ") q WHERE 1 = 1" + where;
            string sqlLista = baseSql + " ORDER BY " + ordem;
            if (pag != null)
            {
                pag.total = Convert.ToInt32(escalar("SELECT COUNT(*) FROM (" + baseSql + ") c", todos()));
                sqlLista += " LIMIT " + pag.quantidade + " OFFSET " + Math.Max(pag.primeiro - 1, 0);
                pag.ultimo = Math.Min(pag.primeiro + pag.quantidade - 1, pag.total);
            }

            return new WISELista<T>
            {
                paginacao = pag,
                listOrdenacao = ordenacoes,
                list = criar(consultar(sqlLista, todos()))
            };
        }
    }
}
