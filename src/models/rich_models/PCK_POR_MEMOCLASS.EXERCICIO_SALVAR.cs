/*
 * This model is tied by _Procedure to FENTERA's PCK_POR_MEMOCLASS.EXERCICIO_SALVAR over
 * ModelBaseProcedure<Int32>. It carries ID_EXERCICIO with ID_TIPO, five DS_ strings and ID_NIVEL,
 * each null until set.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    [_Procedure("FENTERA", "PCK_POR_MEMOCLASS.EXERCICIO_SALVAR")]
    public class proc_memoclass_exercicio_salvar : ModelBaseProcedure<Int32>
    {
        public Int64? ID_EXERCICIO { get; set; }
        public Int64? ID_TIPO { get; set; }
        public string DS_TITULO { get; set; }
        public string DS_TEXTO { get; set; }
        public string DS_IMAGEM { get; set; }
        public string DS_AUDIO { get; set; }
        public string DS_VIDEO { get; set; }
        public Int64? ID_NIVEL { get; set; }
    }

}
