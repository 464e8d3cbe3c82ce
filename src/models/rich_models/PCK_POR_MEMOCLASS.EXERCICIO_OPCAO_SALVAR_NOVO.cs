/*
 * This model is tied by _Procedure to PCK_POR_MEMOCLASS.EXERCICIO_OPCAO_SALVAR_NOVO. Its
 * properties are identical to those of proc_memoclass_exercicio_opcao_salvar, so the two classes
 * differ only in the procedure they name.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Procedure("FENTERA", "PCK_POR_MEMOCLASS.EXERCICIO_OPCAO_SALVAR_NOVO")]
    public class proc_memoclass_exercicio_opcao_salvar_novo : ModelBaseProcedure<Int32>
    {
        public Int64? ID_EXERCICIO { get; set; }
        public Int64? ID_OPCAO { get; set; }
        public string DS_TEXTO { get; set; }
        public string DS_IMAGEM { get; set; }
        public string DS_TEXTO2 { get; set; }
    }

}
