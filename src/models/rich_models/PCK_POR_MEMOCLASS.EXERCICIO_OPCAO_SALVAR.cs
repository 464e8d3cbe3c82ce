/*
 * This model is tied by _Procedure to FENTERA's PCK_POR_MEMOCLASS.EXERCICIO_OPCAO_SALVAR over
 * ModelBaseProcedure<Int32>. Its five properties match by name the keys and columns of
 * tb_memo_exercicio_opcao.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Procedure("FENTERA", "PCK_POR_MEMOCLASS.EXERCICIO_OPCAO_SALVAR")]
    public class proc_memoclass_exercicio_opcao_salvar : ModelBaseProcedure<Int32>
    {
        public Int64? ID_EXERCICIO { get; set; }
        public Int64? ID_OPCAO { get; set; }
        public string DS_TEXTO { get; set; }
        public string DS_IMAGEM { get; set; }
        public string DS_TEXTO2 { get; set; }
    }

}
