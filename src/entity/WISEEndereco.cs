/*
 * Plain serializable address holder: string fields for each address part plus a long id, with no
 * logic or validation.
 */
using System;

namespace fentera.entity
{
	[Serializable]
	public class WISEEndereco
	{
        public string bairro { get; set; }

        public string cep { get; set; }

        public string cidade { get; set; }

        public string complemento { get; set; }

        public string complemento2 { get; set; }

        public string end { get; set; }

        public long id { get; set; }
        
        public string uf { get; set; }
    }
}
