/*
 * Maps ADO.NET data rows onto cdb_boletim objects, which are flat records of nullable integer
 * codes, nullable doubles and text, each read column by column through FormataDados.
 * Create(DataRow) is the single mapping point. Create(DataTable) applies it to the first row only,
 * and CreateList applies it to every row in table order. DS_DATA is the only derived value: it is
 * built from the MES and ANO columns, which are read through the DataRow indexer and are not kept
 * as properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using fentera.comum;

namespace fentera.entity
{
    /// <summary>
    /// Data holder with no behaviour beyond its static factories. Every property except DS_DATA is
    /// filled from the column whose name matches the string literal in Create.
    /// </summary>
    [Serializable]
    public class cdb_boletim
    {
        public Int64? CGM { get; set; }
        public Int64? UNIDADE { get; set; }
        public Int64? PERFIL { get; set; }
        public Int64? BIMESTRE { get; set; }
        public Int64? NIVEL { get; set; }
        public Int64? TURMA { get; set; }
        public string DS_TURMA { get; set; }
        public Int64? FLAG2 { get; set; }
        public string TIPO { get; set; }
        public string CURSO { get; set; }
        public string OBSERVACAO { get; set; }
        public Double? MEDIAESCRITA1 { get; set; }
        public Double? MEDIAESCRITA2 { get; set; }
        public Double? MEDIAESCRITAF { get; set; }
        public Double? TESTEORAL1 { get; set; }
        public Double? TESTEORAL2 { get; set; }
        public Double? TESTEORALF { get; set; }
        public Double? TESTEESCRITO1 { get; set; }
        public Double? TESTEESCRITO2 { get; set; }
        public Double? TESTEESCRITOF { get; set; }
        public Double? MEDIAFINAL1 { get; set; }
        public Double? MEDIAFINAL2 { get; set; }
        public Double? MEDIAFINALF { get; set; }
        public Double? FALTAS1 { get; set; }
        public Double? FALTAS2 { get; set; }
        public Double? FALTASF { get; set; }
        public string PROFESSOR { get; set; }
        public string TITULO { get; set; }
        public string DESCRICAO { get; set; }
        public string OBJETIVO { get; set; }
        public string DESCPROJETO { get; set; }
        public string ORALVOCABULARY1 { get; set; }
        public string ORALVOCABULARY2 { get; set; }
        public string ORALGRAMMAR1 { get; set; }
        public string ORALGRAMMAR2 { get; set; }
        public string ORALPRON1 { get; set; }
        public string ORALPRON2 { get; set; }
        public string ORALFLUENCY1 { get; set; }
        public string ORALFLUENCY2 { get; set; }
        public string ORALPART1 { get; set; }
        public string ORALPART2 { get; set; }
        public Double? NOTASPEAK { get; set; }
        public string ORALOBS1 { get; set; }
        public string ORALOBS2 { get; set; }
        public string FLAGORAL1 { get; set; }
        public string FLAGORAL2 { get; set; }
        public string DESCRICAOSPEECH { get; set; }
        public Double? NOTASPEECH { get; set; }
        public Double? FREQONLINE { get; set; }
        /// <summary>
        /// DATA is the only DateTime property here. data_criacao and data_termino are read with
        /// getDBString and stay text, so any comparison or sorting on them is textual rather than
        /// chronological.
        /// </summary>
        public DateTime? DATA { get; set; }
        public string PAPER { get; set; }
        public Double? RESULTPAPER { get; set; }
        public string YLE { get; set; }
        /// <summary>
        /// Not read from a column of its own: Create builds it from the MES and ANO columns.
        /// </summary>
        public string DS_DATA { get; set; }
        public string data_criacao { get; set; }
        public string data_termino { get; set; }

        /// <summary>
        /// Copies one row into a new object, filling each property with the FormataDados reader
        /// that matches its type. The result depends only on the row passed in, so the same method
        /// serves both single-row and list callers.
        /// </summary>
        public static cdb_boletim Create(DataRow dr)
        {
            // DS_DATA splits the year at month 8. A MES of 1 to 8 gives "1.Sem", anything above
            // gives "2.Sem", and then "/" and the text of ANO follow. For example, MES 3 with ANO
            // 24 yields "1.Sem/24", and MES 9 yields "2.Sem/24". Convert.ToUInt32 throws on a
            // DBNull or negative MES, and the DataRow indexer throws if either column is missing,
            // so in those cases the whole Create fails.
            return new cdb_boletim()
            {
                CGM = FormataDados.getDBInt64(dr, "CGM"),
                UNIDADE = FormataDados.getDBInt64(dr, "UNIDADE"),
                PERFIL = FormataDados.getDBInt64(dr, "PERFIL"),
                BIMESTRE = FormataDados.getDBInt64(dr, "BIMESTRE"),
                NIVEL = FormataDados.getDBInt64(dr, "NIVEL"),
                TURMA = FormataDados.getDBInt64(dr, "TURMA"),
                DS_TURMA = FormataDados.getDBString(dr, "DS_TURMA"),
                FLAG2 = FormataDados.getDBInt64(dr, "FLAG2"),
                TIPO = FormataDados.getDBString(dr, "TIPO"),
                CURSO = FormataDados.getDBString(dr, "CURSO"),
                OBSERVACAO = FormataDados.getDBString(dr, "OBSERVACAO"),
                MEDIAESCRITA1 = FormataDados.getDBDouble(dr, "MEDIAESCRITA1"),
                MEDIAESCRITA2 = FormataDados.getDBDouble(dr, "MEDIAESCRITA2"),
                MEDIAESCRITAF = FormataDados.getDBDouble(dr, "MEDIAESCRITAF"),
                TESTEORAL1 = FormataDados.getDBDouble(dr, "TESTEORAL1"),
                TESTEORAL2 = FormataDados.getDBDouble(dr, "TESTEORAL2"),
                TESTEORALF = FormataDados.getDBDouble(dr, "TESTEORALF"),
                TESTEESCRITO1 = FormataDados.getDBDouble(dr, "TESTEESCRITO1"),
                TESTEESCRITO2 = FormataDados.getDBDouble(dr, "TESTEESCRITO2"),
                TESTEESCRITOF = FormataDados.getDBDouble(dr, "TESTEESCRITOF"),
                MEDIAFINAL1 = FormataDados.getDBDouble(dr, "MEDIAFINAL1"),
                MEDIAFINAL2 = FormataDados.getDBDouble(dr, "MEDIAFINAL2"),
                MEDIAFINALF = FormataDados.getDBDouble(dr, "MEDIAFINALF"),
                FALTAS1 = FormataDados.getDBDouble(dr, "FALTAS1"),
                FALTAS2 = FormataDados.getDBDouble(dr, "FALTAS2"),
                FALTASF = FormataDados.getDBDouble(dr, "FALTASF"),
                PROFESSOR = FormataDados.getDBString(dr, "PROFESSOR"),
                TITULO = FormataDados.getDBString(dr, "TITULO"),
                DESCRICAO = FormataDados.getDBString(dr, "DESCRICAO"),
                OBJETIVO = FormataDados.getDBString(dr, "OBJETIVO"),
                DESCPROJETO = FormataDados.getDBString(dr, "DESCPROJETO"),
                ORALVOCABULARY1 = FormataDados.getDBString(dr, "ORALVOCABULARY1"),
                ORALVOCABULARY2 = FormataDados.getDBString(dr, "ORALVOCABULARY2"),
                ORALGRAMMAR1 = FormataDados.getDBString(dr, "ORALGRAMMAR1"),
                ORALGRAMMAR2 = FormataDados.getDBString(dr, "ORALGRAMMAR2"),
                ORALPRON1 = FormataDados.getDBString(dr, "ORALPRON1"),
                ORALPRON2 = FormataDados.getDBString(dr, "ORALPRON2"),
                ORALFLUENCY1 = FormataDados.getDBString(dr, "ORALFLUENCY1"),
                ORALFLUENCY2 = FormataDados.getDBString(dr, "ORALFLUENCY2"),
                ORALPART1 = FormataDados.getDBString(dr, "ORALPART1"),
                ORALPART2 = FormataDados.getDBString(dr, "ORALPART2"),
                NOTASPEAK = FormataDados.getDBDouble(dr, "NOTASPEAK"),
                ORALOBS1 = FormataDados.getDBString(dr, "ORALOBS1"),
                ORALOBS2 = FormataDados.getDBString(dr, "ORALOBS2"),
                FLAGORAL1 = FormataDados.getDBString(dr, "FLAGORAL1"),
                FLAGORAL2 = FormataDados.getDBString(dr, "FLAGORAL2"),
                DESCRICAOSPEECH = FormataDados.getDBString(dr, "DESCRICAOSPEECH"),
                NOTASPEECH = FormataDados.getDBDouble(dr, "NOTASPEECH"),
                FREQONLINE = FormataDados.getDBDouble(dr, "FREQONLINE"),
                DATA = FormataDados.getDBDate(dr, "DATA"),
                PAPER = FormataDados.getDBString(dr, "PAPER"),
                RESULTPAPER = FormataDados.getDBDouble(dr, "RESULTPAPER"),
                YLE = FormataDados.getDBString(dr, "YLE"),
                data_criacao = FormataDados.getDBString(dr, "data_criacao"),
                data_termino = FormataDados.getDBString(dr, "data_termino"),
                DS_DATA = (Convert.ToUInt32(dr["MES"]) <= 8 ? "1.Sem" : "2.Sem") + "/" + dr["ANO"].ToString()
            };
        }
        /// <summary>
        /// Single-record lookup: only the first row is mapped and any further rows are ignored, so
        /// the query decides which record comes back.
        /// </summary>
        public static cdb_boletim Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
            {
                return cdb_boletim.Create(DT.Rows[0]);
            }

            // An empty table yields a blank object rather than null. Callers can tell that no row
            // was found only by checking a property such as CGM, not the returned reference.
            return new cdb_boletim();
        }
        /// <summary>
        /// Maps every row in DT.Rows order into a new list; an empty table yields an empty list. A
        /// row that makes Create throw, such as one with a DBNull MES, aborts the whole list.
        /// </summary>
        public static List<cdb_boletim> CreateList(DataTable DT)
        {
            List<cdb_boletim> lista = new List<cdb_boletim>();
            foreach (DataRow dr in DT.Rows)
            {
                cdb_boletim obj = cdb_boletim.Create(dr);
                lista.Add(obj);
            }
            return lista;
        }
    }
}
