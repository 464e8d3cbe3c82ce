using System;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;

namespace fentera.models.rich_models
{
    /// <summary>
    /// Maps to the cdb_triggered table in the FENTERA source.
    /// </summary>
    [_Table("FENTERA", "cdb_triggered")]
	public class cdb_triggered : ModelBase<cdb_triggered>
	{
        [_Field] public Int64 id { get; set; }
	}
}
