using System;
using ralvelin.plataforma.comum.models;
using ralvelin.plataforma.comum.models.servicos;
using ralvelin.plataforma.comum.paramWC;
using ralvelin.plataforma.comum.refleaction;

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
