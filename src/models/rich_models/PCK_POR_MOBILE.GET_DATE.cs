/*
 * This model for FENTERA's PCK_POR_MOBILE.GET_DATE holds only ID_PASSAPORTE. It is closed over
 * proc_getdate_ret, whose single non-nullable DateTime defaults to DateTime.MinValue until
 * assigned.
 */
using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    public class proc_getdate_ret
    {
        [_Field]
        public DateTime _DATE_NOW_ { get; set; }
    }

    [_Procedure("FENTERA", "PCK_POR_MOBILE.GET_DATE")]
    public class proc_getdate : ModelBaseProcedure<proc_getdate_ret>
    {
        public string ID_PASSAPORTE { get; set; }
    }

}
