/*
 * This model is tied by _Procedure to PCK_POR_MEMOCLASS.EXERCICIO_SALVAR_NOVO. Compared with
 * proc_memoclass_exercicio_salvar, it has no ID_EXERCICIO and adds ID_PACOTE, the primary key name
 * of tb_pacote_exercicio.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Procedure("FENTERA", "PCK_POR_MEMOCLASS.EXERCICIO_SALVAR_NOVO")]
    public class proc_memoclass_exercicio_salvar_novo : ModelBaseProcedure<Int32>
    {
        public Int64? ID_TIPO { get; set; }
        public string DS_TITULO { get; set; }
        public string DS_TEXTO { get; set; }
        public string DS_IMAGEM { get; set; }
        public string DS_AUDIO { get; set; }
        public string DS_VIDEO { get; set; }
        public Int64? ID_NIVEL { get; set; }
        public Int64? ID_PACOTE { get; set; }
    }

}
