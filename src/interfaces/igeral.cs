/*
 * Declares shared lookups: domain, state and person-type option lists, and an address fetched by
 * postal code string.
 */
using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    public interface igeral
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        //Pegar listas
        WISESelect selectlistDominio();
        WISESelect selectlistUF();
        WISESelect selectlistTipoPessoa();

        WISEEndereco getCEP(string cd_cep);

    }
}
