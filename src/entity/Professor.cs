/*
 * Reads a Professor from the first row of a DataTable. An empty table makes Rows[0] throw, and
 * extra rows are ignored. DBNull in ID_PROFESSOR throws, while a DBNull name or email becomes "".
 */
using System;
using System.Data;

namespace fentera.entity
{
    public class Professor
    {
        public Int64 id_professor { get; set; }
        public string ds_nome { get; set; }
        public string ds_email { get; set; }

        public static Professor Create(DataTable dt) 
        {
            try
            {
                Professor prof = new Professor();
                prof.id_professor = Convert.ToInt64(dt.Rows[0]["ID_PROFESSOR"]);
                prof.ds_nome = Convert.ToString(dt.Rows[0]["DS_NOME"]);
                prof.ds_email = Convert.ToString(dt.Rows[0]["DS_EMAIL"]);
                return prof;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
