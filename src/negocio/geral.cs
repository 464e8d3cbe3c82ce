/*
 * Builds the select lists the screens share and looks up an address by postal code. Domains and
 * addresses are read from tables. States and person types are fixed lists built in code, and the
 * states come from a flat array of pairs.
 */
using System;
using System.Data;
using System.Linq;
using fentera.comum;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// Lookups shared by the screens: domains, states, person types and postal codes.
    /// </summary>
    public class geral : servico_base, igeral
    {
        /// <summary>
        /// Abbreviation and name alternate, so the 54 entries hold 27 pairs, and the length must
        /// stay even.
        /// </summary>
        private static readonly string[] UF =
        {
            "AC", "Acre", "AL", "Alagoas", "AP", "Amapá", "AM", "Amazonas", "BA", "Bahia", "CE", "Ceará",
            "DF", "Distrito Federal", "ES", "Espírito Santo", "GO", "Goiás", "MA", "Maranhão", "MT", "Mato Grosso",
            "MS", "Mato Grosso do Sul", "MG", "Minas Gerais", "PA", "Pará", "PB", "Paraíba", "PR", "Paraná",
            "PE", "Pernambuco", "PI", "Piauí", "RJ", "Rio de Janeiro", "RN", "Rio Grande do Norte",
            "RS", "Rio Grande do Sul", "RO", "Rondônia", "RR", "Roraima", "SC", "Santa Catarina",
            "SP", "São Paulo", "SE", "Sergipe", "TO", "Tocantins"
        };

        public WISESelect selectlistDominio()
        {
            return SelectValue.CreateList(consultar("SELECT ID_DOMINIO, DS_DOMINIO FROM TB_DOMINIO ORDER BY DS_DOMINIO"), "ID_DOMINIO", "DS_DOMINIO");
        }

        /// <summary>
        /// The 27 Brazilian states: value the abbreviation, text the name.
        /// </summary>
        public WISESelect selectlistUF()
        {
            // Index i picks the pair at 2i and 2i+1. For example, i = 1 gives value "AL" with text
            // "Alagoas", and i = 26 gives the last pair, "TO" and "Tocantins".
            return new WISESelect(Enumerable.Range(0, UF.Length / 2).Select(i => new SelectValue { value = UF[2 * i], text = UF[2 * i + 1] }).ToArray());
        }

        public WISESelect selectlistTipoPessoa()
        {
            return new WISESelect(new SelectValue { value = "F", text = "Pessoa física" }, new SelectValue { value = "J", text = "Pessoa jurídica" });
        }

        /// <summary>
        /// The address of a CEP (with or without the dash); an unknown CEP gives an empty address.
        /// </summary>
        public WISEEndereco getCEP(string cd_cep)
        {
            // The argument is passed through FormataDados.getCep before the comparison, so
            // differently written forms of one code can match the stored CD_CEP.
            DataTable dt = consultar(@"SELECT CD_CEP, DS_LOGRADOURO, DS_COMPLEMENTO, DS_BAIRRO, DS_CIDADE, CD_UF FROM TB_CEP WHERE CD_CEP = @CD_CEP",
                new { CD_CEP = FormataDados.getCep(cd_cep) });
            // A missing CEP gives an empty WISEEndereco rather than null, so callers can read its
            // fields directly.
            if (dt.Rows.Count == 0)
                return new WISEEndereco();
            DataRow dr = dt.Rows[0];
            // id holds the numeric CEP, while cep is formatted again from the same column for
            // display.
            return new WISEEndereco
            {
                id = Convert.ToInt64(dr["CD_CEP"]), cep = FormataDados.getDBCep(dr, "CD_CEP"), end = FormataDados.getDBString(dr, "DS_LOGRADOURO"),
                complemento = FormataDados.getDBString(dr, "DS_COMPLEMENTO"), bairro = FormataDados.getDBString(dr, "DS_BAIRRO"),
                cidade = FormataDados.getDBString(dr, "DS_CIDADE"), uf = FormataDados.getDBString(dr, "CD_UF")
            };
        }
    }
}
