/*
 * Maps each DataTable row to a meeting as shown to an aluno, by fixed column names. Only SITUACAO
 * is checked for DBNull. DBNull in the id, date or total columns makes Convert throw. DBNull in a
 * text column becomes "".
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using wisecons.plataforma.comum.refleaction;
using fentera.comum;

namespace fentera.entity
{
    public class EncontroAluno
    {
        public Int64 id_encontro { get; set; }

        public Int32 total_encontros { get; set; }

        public string ds_titulo { get; set; }

        public string ds_descr { get; set; }

        public string ds_professor_nome { get; set; }

        public string ds_juntar_url { get; set; }

        public DateTime dt_iniciar { get; set; }

        /// <summary>
        /// Left null when SITUACAO is DBNull; otherwise the column is converted to int, e.g. 2
        /// gives 2. The (int?) cast in CreateAlunoEncontros lets both branches share one type.
        /// </summary>
        public int? invitar_situacao { get; set; }

        public static List<EncontroAluno> CreateAlunoEncontros(DataTable dt)
        {
            try
            {
                var lstEncontrosAluno = from DataRow dr in dt.Rows
                                        select new EncontroAluno()
                                        {
                                            id_encontro = Convert.ToInt64(dr["ID_ENCONTRO"]),
                                            ds_titulo = Convert.ToString(dr["DS_TITULO"]),
                                            ds_descr = Convert.ToString(dr["DS_DESCR"]),
                                            dt_iniciar = Convert.ToDateTime(dr["DT_INICIAR"]),
                                            ds_professor_nome = Convert.ToString(dr["DS_NOME"]),
                                            ds_juntar_url = Convert.ToString(dr["JUNTAR_URL"]),
                                            total_encontros = Convert.ToInt32(dr["TOTAL_ENCONTROS"]),
                                            invitar_situacao = dr["SITUACAO"] != DBNull.Value ? Convert.ToInt32(dr["SITUACAO"]) : (int?)null
                                        };

                // The query runs inside the try, so conversion errors pass through the catch and
                // are thrown again.
                return lstEncontrosAluno.ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
