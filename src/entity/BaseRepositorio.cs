/*
 * Turns ADO.NET query results into plain objects for notifications, messages, calendar entries,
 * events, event registrations, texts, progress figures, notes and video recordings. The tb_
 * classes share one pattern: Create(DataRow) maps one row through the comum.FormataDados helpers
 * into nullable properties, Create(DataTable) maps only the first row, and CreateList maps every
 * row. The other classes either read rows with Convert and LINQ, stop on the first bad value and
 * pass the exception to the caller, or only carry values and have no mapping code. No state is
 * shared between classes or calls, so each method can be called on its own in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml.Linq;

namespace fentera.entity
{
    #region "Classe notifica_aluno"
    /// <summary>
    /// Classe notifica_aluno
    /// </summary>
    [Serializable()]
    public class tb_notifica_aluno
    {
        #region "Atributos"
        /// <summary>
        /// Atributo ID_NOTIFICACAO
        /// </summary>
        public Int64? ID_NOTIFICACAO { get; set; }
        /// <summary>
        /// Atributo ID_ALUNO
        /// </summary>
        public Int64? ID_ALUNO { get; set; }
        /// <summary>
        /// Atributo ID_MENSAGEM
        /// </summary>
        public Int64? ID_MENSAGEM { get; set; }
        /// <summary>
        /// Atributo FL_USUARIO
        /// </summary>
        public Int64? FL_USUARIO { get; set; }
        /// <summary>
        /// Atributo DH_ENVIO
        /// </summary>
        public DateTime? DH_ENVIO { get; set; }
        #endregion
        #region "Métodos" 
        /// <summary>
        /// Reads each column by name through the FormataDados helpers and sets one property per
        /// column. Every property is nullable, so whatever the helper returns for an empty database
        /// value can be stored without conversion. The returned object is new and unconnected to
        /// the row.
        /// </summary>
        public static tb_notifica_aluno Create(DataRow dr)
        {
            return new tb_notifica_aluno
            {
                ID_NOTIFICACAO = comum.FormataDados.getDBInt64(dr, "ID_NOTIFICACAO"),
                ID_ALUNO = comum.FormataDados.getDBInt64(dr, "ID_ALUNO"),
                ID_MENSAGEM = comum.FormataDados.getDBInt64(dr, "ID_MENSAGEM"),
                FL_USUARIO = comum.FormataDados.getDBInt64(dr, "FL_USUARIO"),
                DH_ENVIO = comum.FormataDados.getDBDate(dr, "DH_ENVIO"),


            };
        }

        /// <summary>
        /// Only the first row is mapped and any further rows are ignored. An empty table gives a
        /// new instance with every property null, never a null reference, so callers detect "no
        /// row" by testing a key such as ID_NOTIFICACAO.HasValue rather than comparing the result
        /// with null.
        /// </summary>
        public static tb_notifica_aluno Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_notifica_aluno();
        }

        /// <summary>
        /// Builds one object per row through Create(DataRow), keeping the table's row order. A
        /// table with zero rows gives an empty list, not null, so callers can loop over the result
        /// without a check.
        /// </summary>
        public static List<tb_notifica_aluno> CreateList(DataTable DT)
        {
            List<tb_notifica_aluno> lista = new List<tb_notifica_aluno>();
            foreach (DataRow dr in DT.Rows)
            {
                tb_notifica_aluno todisplay = Create(dr);
                lista.Add(todisplay);
            }
            return lista;
        }
        #endregion
    }
    #endregion 

    #region "Classe notifica_relatorio"
    /// <summary>
    /// Classe notifica_relatorio
    /// </summary>
    [Serializable()]
    public class tb_notifica_relatorio
    {
        #region "Atributos"
        /// <summary>
        /// Atributo ID_NOTIFICACAO
        /// </summary>
        public Int64? ID_NOTIFICACAO { get; set; }
        /// <summary>
        /// Atributo ID_ALUNO
        /// </summary>
        public Int64? ID_ALUNO { get; set; }
        /// <summary>
        /// Atributo FL_ENVIADO
        /// </summary>
        public Int64? FL_ENVIADO { get; set; }

        /// <summary>
        /// Atributo FL_LIDO
        /// </summary>
        public Int64? FL_LIDO { get; set; }

        /// <summary>
        /// Atributo DS_TITULO_PT
        /// </summary>
        public string DS_TITULO_PT { get; set; }

        /// <summary>
        /// Atributo DS_NOME
        /// </summary>
        public string DS_NOME { get; set; }

        /// <summary>
        /// Atributo DH_ALT
        /// </summary>
        public DateTime? DH_ALT { get; set; }
        #endregion
        #region "Métodos" 
        /// <summary>
        /// Accepts two row shapes. ID_NOTIFICACAO and DS_TITULO_PT are always read. The five
        /// per-student fields are read only when the result set has an ID_ALUNO column, so one
        /// mapper serves both a per-notification query and a per-student query.
        /// </summary>
        public static tb_notifica_relatorio Create(DataRow dr)
        {
            tb_notifica_relatorio classe = new tb_notifica_relatorio
            {
                ID_NOTIFICACAO = comum.FormataDados.getDBInt64(dr, "ID_NOTIFICACAO"),
                DS_TITULO_PT = comum.FormataDados.getDBString(dr, "DS_TITULO_PT")
            };
            // The check is on the table's schema, not on the row's value. A column that exists but
            // holds a database null still enters the block. A result set without ID_ALUNO leaves
            // ID_ALUNO, FL_ENVIADO, FL_LIDO, DS_NOME and DH_ALT null. Any new per-student column
            // added here must also be present whenever ID_ALUNO is.
            if(dr.Table.Columns.Contains("ID_ALUNO"))
            {
                classe.ID_ALUNO = comum.FormataDados.getDBInt64(dr, "ID_ALUNO");
                classe.FL_ENVIADO = comum.FormataDados.getDBInt64(dr, "FL_ENVIADO");
                classe.FL_LIDO = comum.FormataDados.getDBInt64(dr, "FL_LIDO");
                classe.DS_NOME = comum.FormataDados.getDBString(dr, "DS_NOME");
                classe.DH_ALT = comum.FormataDados.getDBDate(dr, "DH_ALT");
            }

            return classe;
        }

        /// <summary>
        /// The first row wins and an empty table yields an instance whose properties are all null,
        /// including the per-student ones, whichever query shape produced the table.
        /// </summary>
        public static tb_notifica_relatorio Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_notifica_relatorio();
        }

        /// <summary>
        /// Each row goes through the same schema check, so in one list either every item carries
        /// the per-student fields or none do.
        /// </summary>
        public static List<tb_notifica_relatorio> CreateList(DataTable DT)
        {
            List<tb_notifica_relatorio> lista = new List<tb_notifica_relatorio>();
            foreach (DataRow dr in DT.Rows)
            {
                tb_notifica_relatorio todisplay = Create(dr);
                lista.Add(todisplay);
            }
            return lista;
        }
        #endregion
    }


    #endregion

    #region "Classe notifica_msg"
    /// <summary>
    /// Classe notifica_msg
    /// </summary>
    [Serializable()]
    public class tb_notifica_msg
    {
        #region "Atributos"
        /// <summary>
        /// Atributo ID_MENSAGEM
        /// </summary>
        public Int64? ID_MENSAGEM { get; set; }
        /// <summary>
        /// Atributo ID_NOTIFICACAO
        /// </summary>
        public Int64? ID_NOTIFICACAO { get; set; }
        /// <summary>
        /// Atributo ID_ALUNO
        /// </summary>
        public Int64? ID_ALUNO { get; set; }
        /// <summary>
        /// Atributo DS_MENSAGEM
        /// </summary>
        public string DS_MENSAGEM { get; set; }
        /// <summary>
        /// Atributo DS_MENSAGEM_EN
        /// </summary>
        public string DS_MENSAGEM_EN { get; set; }
        /// <summary>
        /// Atributo FL_USUARIO
        /// </summary>
        public Int64? FL_USUARIO { get; set; }
        /// <summary>
        /// Atributo ID_ACAO
        /// </summary>
        public Int64? ID_ACAO { get; set; }
        /// <summary>
        /// Atributo DH_ALT
        /// </summary>
        public DateTime? DH_ALT { get; set; }
        /// <summary>
        /// Atributo OUT DH_ALT Formatiado
        /// </summary>
        public string DH_ALT_TEXT { get; set; }

        /// <summary>
        /// Atributo ID_USU_ALT
        /// </summary>
        public Int64? ID_USU_ALT { get; set; }

        /// <summary>
        /// Atributo DS_NOME
        /// </summary>
        public string DS_NOME { get; set; }

        /// <summary>
        /// Atributo DS_TITULO_PT
        /// </summary>
        public string DS_TITULO_PT { get; set; }
        #endregion
        #region "Métodos" 
        public static tb_notifica_msg Create(DataRow dr)
        {
            // DH_ALT is read twice from the same column, once as a typed date into DH_ALT and once
            // as text through getDBDateString into DH_ALT_TEXT. A change to that column therefore
            // affects both properties. Every column listed here must exist in the row passed in,
            // because, unlike the report mapper, there is no Contains check.
            return new tb_notifica_msg
            {
                ID_MENSAGEM = comum.FormataDados.getDBInt64(dr, "ID_MENSAGEM"),
                DS_MENSAGEM = comum.FormataDados.getDBString(dr, "DS_MENSAGEM"),
                ID_NOTIFICACAO = comum.FormataDados.getDBInt64(dr, "ID_NOTIFICACAO"),
                ID_ALUNO = comum.FormataDados.getDBInt64(dr, "ID_ALUNO"),
                DS_MENSAGEM_EN = comum.FormataDados.getDBString(dr, "DS_MENSAGEM_EN"),
                FL_USUARIO = comum.FormataDados.getDBInt64(dr, "FL_USUARIO"),
                DH_ALT = comum.FormataDados.getDBDate(dr, "DH_ALT"),
                DH_ALT_TEXT = comum.FormataDados.getDBDateString(dr, "DH_ALT"),
                ID_USU_ALT = comum.FormataDados.getDBInt64(dr,"ID_USU_ALT"),
                ID_ACAO = comum.FormataDados.getDBInt64(dr, "ID_ACAO"),
                DS_NOME = comum.FormataDados.getDBString(dr, "DS_NOME"),
                DS_TITULO_PT = comum.FormataDados.getDBString(dr, "DS_TITULO_PT")

            };
        }

        /// <summary>
        /// Maps the first row only. A zero-row table returns an empty message object whose
        /// ID_MENSAGEM is null.
        /// </summary>
        public static tb_notifica_msg Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_notifica_msg();
        }

        /// <summary>
        /// One message object per row in table order. An empty table gives an empty list.
        /// </summary>
        public static List<tb_notifica_msg> CreateList(DataTable DT)
        {
            List<tb_notifica_msg> lista = new List<tb_notifica_msg>();
            foreach (DataRow dr in DT.Rows)
            {
                tb_notifica_msg todisplay = Create(dr);
                lista.Add(todisplay);
            }
            return lista;
        }
        #endregion
    }
    #endregion 


    #region "Classe calendario"
    /// <summary>
    /// Classe calendario
    /// </summary>
    [Serializable()]
    public class tb_calendario
    {
        #region "Atributos"
        /// <summary>
        /// Atributo ID_CALENDARIO
        /// </summary>
        public Int64? ID_CALENDARIO { get; set; }
        /// <summary>
        /// Atributo ID_ALUNO
        /// </summary>
        public Int64? ID_ALUNO { get; set; }
        /// <summary>
        /// Atributo CD_TIPO
        /// </summary>
        public Int64? CD_TIPO { get; set; }
        /// <summary>
        /// Atributo DT_EVENTO
        /// </summary>
        public DateTime? DT_EVENTO { get; set; }
        /// <summary>
        /// Atributo DT_EVENTO retorna o texto no formato especificado
        /// </summary>
        public string DT_EVENTO_TEXT { get; set; }
        /// <summary>
        /// Atributo NR_DIA
        /// </summary>
        public Int64? NR_DIA { get; set; }
        /// <summary>
        /// Atributo NR_MES
        /// </summary>
        public Int64? NR_MES { get; set; }
        /// <summary>
        /// Atributo NR_ANO
        /// </summary>
        public Int64? NR_ANO { get; set; }
        /// <summary>
        /// Atributo DS_EVENTO
        /// </summary>
        public string DS_EVENTO { get; set; }
        /// <summary>
        /// Atributo ID_SITUACAO
        /// </summary>
        public Int64? ID_SITUACAO { get; set; }
        /// <summary>
        /// Atributo DH_ALT
        /// </summary>
        public DateTime? DH_ALT { get; set; }
        /// <summary>
        /// Atributo DH_ALT formatado
        /// </summary>
        public string DH_ALT_TEXT { get; set; }

        /// <summary>
        /// Atributo ID_USU_ALT
        /// </summary>
        public Int64? ID_USU_ALT { get; set; }

        #endregion
        #region "Métodos" 
        public static tb_calendario Create(DataRow dr)
        {
            // DT_EVENTO and DT_EVENTO_TEXT both come from the DT_EVENTO column, and DH_ALT and
            // DH_ALT_TEXT both come from DH_ALT. NR_DIA, NR_MES and NR_ANO are read as separate
            // columns and are not derived from DT_EVENTO here, so the two representations only
            // agree if the query keeps them consistent.
            return new tb_calendario
            {
                ID_CALENDARIO = comum.FormataDados.getDBInt64(dr, "ID_CALENDARIO"),
                DT_EVENTO = comum.FormataDados.getDBDate(dr, "DT_EVENTO"),
                DT_EVENTO_TEXT = comum.FormataDados.getDBDateString(dr, "DT_EVENTO"),
                NR_DIA = comum.FormataDados.getDBInt64(dr, "NR_DIA"),
                NR_MES = comum.FormataDados.getDBInt64(dr, "NR_MES"),
                NR_ANO = comum.FormataDados.getDBInt64(dr, "NR_ANO"),
                DS_EVENTO = comum.FormataDados.getDBString(dr, "DS_EVENTO"),
                ID_SITUACAO = comum.FormataDados.getDBInt64(dr, "ID_SITUACAO"),
                DH_ALT = comum.FormataDados.getDBDate(dr, "DH_ALT"),
                DH_ALT_TEXT = comum.FormataDados.getDBDateString(dr, "DH_ALT"),
                ID_USU_ALT = comum.FormataDados.getDBInt64(dr, "ID_USU_ALT"),
                CD_TIPO = comum.FormataDados.getDBInt64(dr, "CD_TIPO"),
                ID_ALUNO = comum.FormataDados.getDBInt64(dr, "ID_ALUNO")


            };
        }

        /// <summary>
        /// First row only. An empty table gives a calendar entry whose ID_CALENDARIO and every
        /// other field are null.
        /// </summary>
        public static tb_calendario Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_calendario();
        }

        /// <summary>
        /// Maps every row with the single-row Create in table order. An empty table gives an empty
        /// list.
        /// </summary>
        public static List<tb_calendario> CreateList(DataTable DT)
        {
            List<tb_calendario> lista = new List<tb_calendario>();
            foreach (DataRow dr in DT.Rows)
            {
                tb_calendario todisplay = Create(dr);
                lista.Add(todisplay);
            }
            return lista;
        }
        #endregion
    }
    #endregion

    #region "Classe evento"
    /// <summary>
    /// Classe evento
    /// </summary>
    [Serializable()]
    public class tb_evento
    {
        #region "Atributos"
        public Int64? ID_EVENTO { get; set; }
        public string DS_TITULO { get; set; }
        public string DS_EVENTO { get; set; }
        public DateTime? DT_EVENTO  { get; set; }
        /// <summary>
        /// Text form of DT_EVENTO, filled from the same column by getDBDateString in Create.
        /// </summary>
        public string DT_EVENTO_TEXT { get; set; }
        /// <summary>
        /// Kept as a string copied from the row, so no time parsing or validation happens here.
        /// </summary>
        public string HR_EVENTO { get; set; }
        public DateTime? DH_ATU  { get; set; }
        public Int64? ID_USU_ATU { get; set; }
        /// <summary>
        /// Source code for DS_SITUACAO. Create translates it into a label after the initializer
        /// runs.
        /// </summary>
        public Int64? FL_SITUACAO { get; set; }
        /// <summary>
        /// NR_VAGAS and NR_INSCRITOS are both read straight from the row. This class does no
        /// arithmetic or capacity check with them.
        /// </summary>
        public Int64? NR_VAGAS { get; set; }
        public Int64? NR_INSCRITOS { get; set; }

        public Int64? ID_NIVEL { get; set; }


        /// <summary>
        /// Atributo com texto da situação
        /// </summary>
        public string DS_SITUACAO { get; set; }
        #endregion
        #region "Métodos" 
        /// <summary>
        /// Fills the properties from the row first, then sets DS_SITUACAO from the FL_SITUACAO
        /// value that was just read. The switch has to stay after the initializer because it reads
        /// cro.FL_SITUACAO.
        /// </summary>
        public static tb_evento Create(DataRow dr)
        {
            tb_evento cro = new tb_evento
            {
                ID_EVENTO = comum.FormataDados.getDBInt64(dr, "ID_EVENTO"),
                DS_TITULO = comum.FormataDados.getDBString(dr, "DS_TITULO"),
                DS_EVENTO = comum.FormataDados.getDBString(dr, "DS_EVENTO"),
                DT_EVENTO = comum.FormataDados.getDBDate(dr, "DT_EVENTO"),
                DT_EVENTO_TEXT = comum.FormataDados.getDBDateString(dr, "DT_EVENTO"),
                HR_EVENTO = comum.FormataDados.getDBString(dr, "HR_EVENTO"),
                DH_ATU = comum.FormataDados.getDBDate(dr, "DH_ATU"),
                ID_USU_ATU = comum.FormataDados.getDBInt64(dr, "ID_USU_ATU"),
                FL_SITUACAO = comum.FormataDados.getDBInt64(dr, "FL_SITUACAO"),
                NR_VAGAS = comum.FormataDados.getDBInt64(dr, "NR_VAGAS"),
                NR_INSCRITOS = comum.FormataDados.getDBInt64(dr, "NR_INSCRITOS"),
                ID_NIVEL = comum.FormataDados.getDBInt64(dr, "ID_NIVEL"),
            };

            
            // Switches on a nullable Int64. Value 1 gives "ATIVO" and 2 gives "INATIVO". Every
            // other value, such as 0, 3 or a null from an empty column, falls to the default
            // branch.
            switch(cro.FL_SITUACAO)
            {
                case 1:
                    cro.DS_SITUACAO = "ATIVO";
                    break;
                case 2:
                    cro.DS_SITUACAO = "INATIVO";
                    break;
                // Catches null as well as any unlisted code. For example, FL_SITUACAO 5 and
                // FL_SITUACAO null both give "ENCERRADO". A new status code needs its own case, or
                // it will show as ENCERRADO.
                default:
                    cro.DS_SITUACAO = "ENCERRADO";
                    break;

            }

            
            return cro;
        }

        /// <summary>
        /// First row only. An empty table returns a blank event. Its DS_SITUACAO is null rather
        /// than "ENCERRADO", because the label is set only inside Create(DataRow).
        /// </summary>
        public static tb_evento Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_evento();
        }

        /// <summary>
        /// Each row is mapped independently, so each item gets its own DS_SITUACAO label.
        /// </summary>
        public static List<tb_evento> CreateList(DataTable DT)
        {
            List<tb_evento> lista = new List<tb_evento>();
            foreach (DataRow dr in DT.Rows)
            {
                tb_evento todisplay = Create(dr);
                lista.Add(todisplay);
            }
            return lista;
        }
        #endregion
    }
    #endregion 

    #region "Classe evento_aluno"
    /// <summary>
    /// Classe evento_aluno
    /// </summary>
    [Serializable()]
    public class tb_evento_aluno
    {
        #region "Atributos"
        public Int64? ID_EVENTO { get; set; }
        public Int64? ID_ALUNO { get; set; }
        /// <summary>
        /// Filled from the DS_NOME column, not a DS_ALUNO column, and only when the result set has
        /// that column.
        /// </summary>
        public string DS_ALUNO { get; set; }
        /// <summary>
        /// Raw registration status. Create turns it into the DS_SITUACAO label.
        /// </summary>
        public Int64? FL_SITUACAO { get; set; }
        public DateTime? DH_ATU  { get; set; }
        /// <summary>
        /// Text form of DH_ATU, read from the same DH_ATU column.
        /// </summary>
        public string DH_ATU_TEXT { get; set; }
        
        /// <summary>
        /// Atributo com texto da situação
        /// </summary>
        public string DS_SITUACAO { get; set; }
        #endregion
        #region "Métodos" 
        public static tb_evento_aluno Create(DataRow dr)
        {
            // Five fields are always read, so ID_EVENTO, ID_ALUNO, FL_SITUACAO and DH_ATU must
            // exist in every row passed in. The student name is optional and added afterwards.
            tb_evento_aluno cro = new tb_evento_aluno
            {
                ID_EVENTO = comum.FormataDados.getDBInt64(dr, "ID_EVENTO"),
                ID_ALUNO = comum.FormataDados.getDBInt64(dr, "ID_ALUNO"),
                FL_SITUACAO = comum.FormataDados.getDBInt64(dr, "FL_SITUACAO"),
                DH_ATU = comum.FormataDados.getDBDate(dr, "DH_ATU"),
                DH_ATU_TEXT = comum.FormataDados.getDBDateString(dr, "DH_ATU")


            };

            // A schema check lets queries that do not join the student name reuse this mapper.
            // Without DS_NOME, DS_ALUNO stays null.
            if (dr.Table.Columns.Contains("DS_NOME"))
            {
                cro.DS_ALUNO = comum.FormataDados.getDBString(dr, "DS_NOME");

            }


            // A two-way label: only FL_SITUACAO equal to 1 gives "REGISTRADO". 0, 2, any other
            // value and null all give "CANCELADO", so a registration with an empty status column
            // shows as cancelled.
            if (cro.FL_SITUACAO == 1)
                cro.DS_SITUACAO = "REGISTRADO";
            else
                cro.DS_SITUACAO = "CANCELADO";

            return cro;
        }

        /// <summary>
        /// Maps the first row. A zero-row table gives an instance with null fields and a null
        /// DS_SITUACAO, since the label is only set by the row mapper.
        /// </summary>
        public static tb_evento_aluno Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_evento_aluno();
        }

        /// <summary>
        /// One registration object per row, in the table's order. An empty table gives an empty
        /// list.
        /// </summary>
        public static List<tb_evento_aluno> CreateList(DataTable DT)
        {
            List<tb_evento_aluno> lista = new List<tb_evento_aluno>();
            foreach (DataRow dr in DT.Rows)
            {
                tb_evento_aluno todisplay = Create(dr);
                lista.Add(todisplay);
            }
            return lista;
        }
        #endregion
    }
    #endregion

    #region "Classes PHP"

    /// <summary>
    /// Plain value carrier with no mapping code. Its properties are non-nullable, so any value not
    /// assigned by the caller reads as 0 or, for descr, null.
    /// </summary>
    public class CalendarAluno
    {
        public Int64 id { get; set; }
        public int tipo { get; set; }
        public Int64 id_aluno { get; set; }
        public int dia { get; set; }
        public int mes { get; set; }
        public int ano { get; set; }
        public string descr { get; set; }
        public int situacao { get; set; }
        public int event_tipo { get; set; }

    }

    /// <summary>
    /// Adds day, month, year and an event type to the members it inherits from EncontroAluno. It
    /// has no mapping logic of its own, and the int properties default to 0.
    /// </summary>
    public class CalendarEncontroAluno: EncontroAluno
    {
        public int dia { get; set; }
        public int mes { get; set; }
        public int ano { get; set; }
        public int event_tipo { get; set; }
    
    }




    /// <summary>
    /// Notificacao
    /// </summary>
    public class Notificacao
    {
        public Int64 id_notificacao { get; set; }
        /// <summary>
        /// Filled from DH_ALT with Convert.ToString, so it keeps whatever text that conversion
        /// gives and is not a typed date.
        /// </summary>
        public string dt_notificacao { get; set; }
        public string ds_title_pt { get; set; }
        public string ds_content_pt { get; set; }
        public string ds_title_en { get; set; }
        public string ds_content_en { get; set; }
        /// <summary>
        /// An empty string rather than null when CD_NIVEL is a database null, because of the
        /// explicit DBNull check in CreateList.
        /// </summary>
        public string ds_nivel { get; set; }
        /// <summary>
        /// Same rule as ds_nivel: a database null in FL_LIDO becomes "".
        /// </summary>
        public string ds_lido { get; set; }
        public int situacao { get; set; }
        /// <summary>
        /// Read from the TOTAL_NOTIFICACAO column of each row, so every item carries its own copy
        /// of the value.
        /// </summary>
        public Int64 total_notificacao { get; set; }
        /// <summary>
        /// Built from XML held in the ACAO column: each ACAO child of the document's root becomes
        /// one NotificacaoAcao. A database null gives an empty list, never null.
        /// </summary>
        public List<NotificacaoAcao> lista_acao { get; set; }

        /// <summary>
        /// Projects every row into a Notificacao with LINQ over dt.Rows. Convert.ToInt64 and
        /// Convert.ToInt32 throw on a database null, so ID_NOTIFICACAO, ID_SITUACAO and
        /// TOTAL_NOTIFICACAO must never be null. A null in one of those columns, or badly formed
        /// ACAO XML, stops the whole list and the exception reaches the caller.
        /// </summary>
        public static List<Notificacao> CreateList(DataTable dt)
        {
            try
            {
                //Monta os objetos com os dados trazidos do banco
                List<Notificacao> lista = (
                    from dr
                    in dt.Rows.Cast<DataRow>()
                    select new Notificacao
                    {
                        // Text columns go through Convert.ToString, which turns a database null
                        // into an empty string, so the title and content fields are "" rather than
                        // null when empty. Inside the ACAO XML, ID_ACAO, ID_NOTIFICACAO,
                        // DS_TEXTO_PT, DS_TEXTO_EN, DS_ICON and ID_TIPO elements must be present,
                        // because .Value is read on them directly. ID_POSICAO, CD_NIVEL and
                        // CD_PRX_NIVEL are optional.
                        id_notificacao = Convert.ToInt64(dr["ID_NOTIFICACAO"]),
                        dt_notificacao = Convert.ToString(dr["DH_ALT"]),
                        ds_title_pt = Convert.ToString(dr["DS_TITULO_PT"]),
                        ds_content_pt = Convert.ToString(dr["DS_TEXTO_PT"]),
                        ds_title_en = Convert.ToString(dr["DS_TITULO_EN"]),
                        ds_content_en = Convert.ToString(dr["DS_TEXTO_EN"]),
                        ds_nivel = dr["CD_NIVEL"] == DBNull.Value ? "" : Convert.ToString(dr["CD_NIVEL"]),
                        ds_lido = dr["FL_LIDO"] == DBNull.Value ? "" : Convert.ToString(dr["FL_LIDO"]),
                        situacao = Convert.ToInt32(dr["ID_SITUACAO"]),
                        total_notificacao = Convert.ToInt64(dr["TOTAL_NOTIFICACAO"]),
                        lista_acao = dr["ACAO"] == DBNull.Value ? new List<NotificacaoAcao>():XDocument.Parse(Convert.ToString(dr["ACAO"])).Root.Elements("ACAO")
							.Select(n => new NotificacaoAcao()
								{
									id_acao = Convert.ToInt64(n.Element("ID_ACAO").Value),
                                    id_notificacao = Convert.ToInt64(n.Element("ID_NOTIFICACAO").Value),
                                    ds_label_pt = n.Element("DS_TEXTO_PT").Value,
                                    ds_label_en = n.Element("DS_TEXTO_EN").Value,
                                    ds_icon = n.Element("DS_ICON").Value,
                                    tipo = Convert.ToInt32(n.Element("ID_TIPO").Value),
                                    posicao = n.Element("ID_POSICAO") == null ? 0 : Convert.ToInt32(n.Element("ID_POSICAO").Value),

                                    ds_nivel = n.Element("CD_NIVEL") == null ? "0" : n.Element("CD_NIVEL").Value,
                                    ds_prx_nivel = n.Element("CD_PRX_NIVEL") == null ? "0" : n.Element("CD_PRX_NIVEL").Value

                                }).ToList()
                    }
                ).ToList();

                // The list is fully built by ToList before returning, so every conversion has
                // already run and no deferred query remains.
                return lista;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

    /// <summary>
    /// NotificacaoAcao
    /// </summary>
    public class NotificacaoAcao
    {
        /// <summary>
        /// ID of one action element inside a notification's ACAO XML.
        /// </summary>
        public Int64 id_acao { get; set; }
        public Int64 id_notificacao { get; set; }
        public string ds_label_pt { get; set; }
        public string ds_label_en { get; set; }
        public string ds_icon { get; set; }
        public int tipo { get; set; }
        /// <summary>
        /// 0 when the action's XML has no ID_POSICAO element, otherwise that element's value as an
        /// int.
        /// </summary>
        public int posicao { get; set; }

        /// <summary>
        /// The string "0", not "", when CD_NIVEL is missing from the action XML. CD_PRX_NIVEL
        /// follows the same rule for ds_prx_nivel. This differs from Notificacao.ds_nivel, which
        /// uses "" for a missing value.
        /// </summary>
        public string ds_nivel { get; set; }
        public string ds_prx_nivel { get; set; }
    }

    /// <summary>
    /// One message per row, built by CreateList from the message columns.
    /// </summary>
    public class NotificacaoMessage
    {
        public Int64 id { get; set; }
        /// <summary>
        /// Holds "S" when the row's FL_USUARIO converts to 1 and "R" for any other value. For
        /// example, FL_USUARIO 0 or 2 both give "R".
        /// </summary>
        public string dir { get; set; }
        
        public string date { get; set; }
        public string text_pt { get; set; }
        public string text_en { get; set; }
        public int situacao { get; set; }
        /// <summary>
        /// 0 when ID_ACAO is a database null, so callers can treat 0 as "no action".
        /// </summary>
        public int id_acao { get; set; }

        /// <summary>
        /// Projects every row with LINQ. ID_MENSAGEM and FL_USUARIO go through Convert and must not
        /// be database nulls, or the whole call throws. Only ID_ACAO has an explicit null check.
        /// </summary>
        public static List<NotificacaoMessage> CreateList(DataTable dt)
        {
            try
            {
                //Monta os objetos com os dados trazidos do banco
                List<NotificacaoMessage> lista = (
                    from dr
                    in dt.Rows.Cast<DataRow>()
                    select new NotificacaoMessage
                    {
                        // Text fields use Convert.ToString, so a null DH_ALT, DS_MENSAGEM or
                        // DS_MENSAGEM_EN becomes "".
                        id = Convert.ToInt64(dr["ID_MENSAGEM"]),
                        dir = Convert.ToInt32(dr["FL_USUARIO"]) == 1 ? "S":"R",
                        date = Convert.ToString(dr["DH_ALT"]),
                        text_pt = Convert.ToString(dr["DS_MENSAGEM"]),
                        text_en = Convert.ToString(dr["DS_MENSAGEM_EN"]),
                        id_acao = dr["ID_ACAO"] == DBNull.Value?0:Convert.ToInt32(dr["ID_ACAO"])
                    }
                ).ToList();

                return lista;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

    /// <summary>
    /// Row model for a list of texts with their grades, filled by CreateList.
    /// </summary>
    public class Texto
    {
        public int id_nivel { get; set; }
        /// <summary>
        /// Read from the ID_MEMO_TEXTO column, not an ID_TEXTO column.
        /// </summary>
        public int id_texto { get; set; }
        public int id_turma { get; set; }
        public string ds_data { get; set; }
        public int id_situacao { get; set; }
        public string ds_intro { get; set; }
        public string ds_titulo { get; set; }

        public int fl_novo { get; set; }
        public int id_seq { get; set; }

        public string ds_nivel { get; set; }

        /// <summary>
        /// The nt_ fields are kept as strings produced by Convert.ToString from the NT_ columns, so
        /// a database null becomes "" and no number parsing is done here.
        /// </summary>
        public string nt_s { get; set; }
        public string nt_cc { get; set; }
        public string nt_v { get; set; }
        public string nt_tc { get; set; }
        public string nt_tt { get; set; }
        /// <summary>
        /// Read from TOTAL_MEMO_TEXT on every row.
        /// </summary>
        public int total_texto { get; set; }

        /// <summary>
        /// Maps every row with LINQ. The integer columns ID_NIVEL, ID_MEMO_TEXTO, ID_TURMA,
        /// ID_SITUACAO, ID_SEQ and TOTAL_MEMO_TEXT must be non-null in all rows, since
        /// Convert.ToInt32 throws on a database null and one failing row stops the whole list.
        /// </summary>
        public static List<Texto> CreateList(DataTable dt)
        {
            try
            {
                //Monta os objetos com os dados trazidos do banco
                List<Texto> lista = (
                    from dr
                    in dt.Rows.Cast<DataRow>()
                    select new Texto
                    {
                        // The NIVEL column is read as text into ds_nivel, while ID_NIVEL goes into
                        // the int id_nivel. The two are separate columns.
                        id_nivel = Convert.ToInt32(dr["ID_NIVEL"]),
                        id_texto = Convert.ToInt32(dr["ID_MEMO_TEXTO"]),
                        id_turma = Convert.ToInt32(dr["ID_TURMA"]),
                        ds_data = Convert.ToString(dr["DH_REF"]),
                        id_situacao = Convert.ToInt32(dr["ID_SITUACAO"]),
                        ds_intro = Convert.ToString(dr["DS_INTRO"]),
                        ds_titulo = Convert.ToString(dr["DS_TITULO"]),
                        id_seq = Convert.ToInt32(dr["ID_SEQ"]),
                        ds_nivel = Convert.ToString(dr["NIVEL"]),

                        nt_s = Convert.ToString(dr["NT_S"]),
                        nt_cc = Convert.ToString(dr["NT_CC"]),
                        nt_v = Convert.ToString(dr["NT_V"]),
                        nt_tc = Convert.ToString(dr["NT_TC"]),
                        nt_tt = Convert.ToString(dr["NT_TT"]),
                        total_texto = Convert.ToInt32(dr["TOTAL_MEMO_TEXT"])

                    }
                ).ToList();

                return lista;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

    /// <summary>
    /// Three integer figures taken from a single result row.
    /// </summary>
    public class MemoClassPercent
    {
        public int texto_percent { get; set; }
        public int recording_percent { get; set; }
        public int homework_percent { get; set; }

        /// <summary>
        /// Reads only dt.Rows[0]. An empty table makes the row index throw, and the exception
        /// reaches the caller. Any further rows are ignored.
        /// </summary>
        public static MemoClassPercent Create(DataTable dt)
        {
            try
            {
                // Convert.ToInt32 throws on a database null. A fractional value is rounded to the
                // nearest integer with ties going to the even number, so 2.5 becomes 2 and 3.5
                // becomes 4.
                return new MemoClassPercent
                {
                    texto_percent = Convert.ToInt32(dt.Rows[0]["TEXTO_PERCENT"]),
                    recording_percent = Convert.ToInt32(dt.Rows[0]["RECORDING_PERCENT"]),
                    homework_percent = Convert.ToInt32(dt.Rows[0]["HOMEWORK_PERCENT"])

                };
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }



    /// <summary>
    /// Four integer figures taken from a single result row.
    /// </summary>
    public class MemoClassBadge
    {
        public int texto_badge { get; set; }
        public int recording_badge { get; set; }
        public int homework_badge { get; set; }
        public int checkpoint_badge { get; set; }

        /// <summary>
        /// Same contract as MemoClassPercent.Create: the table needs at least one row, and all four
        /// BADGE columns of the first row must be non-null and convertible to int, or an exception
        /// reaches the caller.
        /// </summary>
        public static MemoClassBadge Create(DataTable dt)
        {
            try
            {
                return new MemoClassBadge
                {
                    texto_badge = Convert.ToInt32(dt.Rows[0]["TEXTO_BADGE"]),
                    recording_badge = Convert.ToInt32(dt.Rows[0]["RECORDING_BADGE"]),
                    homework_badge = Convert.ToInt32(dt.Rows[0]["HOMEWORK_BADGE"]),
                    checkpoint_badge = Convert.ToInt32(dt.Rows[0]["CHECKPOINT_BADGE"])
                };
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

    /// <summary>
    /// Row model for a student's notes per course and class, filled by CreateList.
    /// </summary>
    public class AlunoNota
    {
        public int id_nivel { get; set; }
        public string ds_data { get; set; }
        public string ds_curso { get; set; }
        public string ds_turma { get; set; }
        public string tipo { get; set; }
        public string ds_professor { get; set; }
        public string dt_criacao { get; set; }
        public string dt_termino { get; set; }
        public int total_nota { get; set; }

        /// <summary>
        /// Maps every row with LINQ. NIVEL and TOTAL must be non-null numbers in every row. The
        /// other columns go through Convert.ToString and become "" when null.
        /// </summary>
        public static List<AlunoNota> CreateList(DataTable dt)
        {
            try
            {
                //Monta os objetos com os dados trazidos do banco
                List<AlunoNota> lista = (
                    from dr
                    in dt.Rows.Cast<DataRow>()
                    select new AlunoNota
                    {
                        // id_nivel comes from the NIVEL column and total_nota from TOTAL. Both are
                        // integer conversions that throw on a database null.
                        id_nivel = Convert.ToInt32(dr["NIVEL"]),
                        ds_data = Convert.ToString(dr["DS_DATA"]),
                        ds_curso = Convert.ToString(dr["DS_CURSO"]),
                        tipo = Convert.ToString(dr["TIPO"]),
                        ds_turma = Convert.ToString(dr["DS_TURMA"]),
                        ds_professor = Convert.ToString(dr["DS_PROFESSOR"]),
                        dt_criacao = Convert.ToString(dr["DT_CRIACAO"]),
                        dt_termino = Convert.ToString(dr["DT_TERMINO"]),
                        total_nota = Convert.ToInt32(dr["TOTAL"])
                    }
                ).ToList();

                return lista;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

    /// <summary>
    /// Plain value carrier for device data with no mapping code. The string properties are null
    /// until the caller sets them.
    /// </summary>
    public class DeviceDetails
    {
        public string uuid { get; set; }
        public string serial { get; set; }
        public string manufacturer { get; set; }
        public string devmodel { get; set; }
        public string version { get; set; }
        public string platform { get; set; }
        public string fcm_token { get; set; }

        /// <summary>
        /// Non-nullable, so it reads 0 until a caller assigns it.
        /// </summary>
        public int id_aluno { get; set; }
    }


    #endregion
    #region "Classe video_recordings"
    /// <summary>
    /// Classe video_recordings
    /// </summary>
    [Serializable()]
    public class tb_video_recordings
    {
        #region "Atributos"
        /// <summary>
        /// Atributo ID_VIDEO_RECORDING
        /// </summary>
        public Int64? ID_VIDEO_RECORDING { get; set; }
        /// <summary>
        /// Atributo TITLE
        /// </summary>
        public string TITLE { get; set; }
        /// <summary>
        /// Atributo DESCRIPTION
        /// </summary>
        public string DESCRIPTION { get; set; }
        /// <summary>
        /// Atributo ACCESS_LEVEL
        /// </summary>
        public int? ACCESS_LEVEL { get; set; }
        /// <summary>
        /// Atributo MEDIA_NAME
        /// </summary>
        public string MEDIA_NAME { get; set; }
        /// <summary>
        /// Atributo ID_USER
        /// </summary>
        public int? ID_USER { get; set; }
        /// <summary>
        /// Atributo ID_TEACHER
        /// </summary>
        public int? ID_TEACHER { get; set; }
        /// <summary>
        /// Atributo CREATED_AT
        /// </summary>
        public DateTime? CREATED_AT { get; set; }
        /// <summary>
        /// Atributo UPDATED_AT
        /// </summary>
        public DateTime? UPDATED_AT { get; set; }
        /// <summary>
        /// Atributo CREATED_BY
        /// </summary>
        public Int64? CREATED_BY { get; set; }
        /// <summary>
        /// Atributo UPDATED_BY
        /// </summary>
        public Int64? UPDATED_BY { get; set; }

        /// <summary>
        /// Atributo ID_TURMA
        /// </summary>
        public int? ID_TURMA { get; set; }

        /// <summary>
        /// Atributo ID_TURMA_LIST
        /// </summary>
        public string ID_TURMA_LIST { get; set; }

        /// <summary>
        /// Atributo EX_TOTAL
        /// </summary>
        public Int64? EX_TOTAL { get; set; }

        /// <summary>
        /// Atributo EX_FEITO
        /// </summary>
        public Int64? EX_FEITO { get; set; }
        #endregion

        #region "Métodos" 
        /// <summary>
        /// Fills only six properties, and their column names differ from the property names: TITLE
        /// from DS_TITULO, DESCRIPTION from DS_DESCR, ACCESS_LEVEL from ID_NIVEL through getDBInt,
        /// MEDIA_NAME from DS_VIDEO. The ID_TURMA column goes into the string ID_TURMA_LIST, not
        /// into the int ID_TURMA property, which stays null along with the other unmapped
        /// properties.
        /// </summary>
        public static tb_video_recordings Create(DataRow dr)
        {
            return new tb_video_recordings
            {
                ID_VIDEO_RECORDING = comum.FormataDados.getDBInt64(dr, "ID_VIDEO_RECORDING"),
                TITLE = comum.FormataDados.getDBString(dr, "DS_TITULO"),
                DESCRIPTION = comum.FormataDados.getDBString(dr, "DS_DESCR"),
                ACCESS_LEVEL = comum.FormataDados.getDBInt(dr, "ID_NIVEL"),
                ID_TURMA_LIST = comum.FormataDados.getDBString(dr, "ID_TURMA"),
                MEDIA_NAME = comum.FormataDados.getDBString(dr, "DS_VIDEO"),
            };
        }

        /// <summary>
        /// First row only. An empty table gives a recording with every property null.
        /// </summary>
        public static tb_video_recordings Create(DataTable DT)
        {
            if (DT.Rows.Count > 0)
                return Create(DT.Rows[0]);
            else
                return new tb_video_recordings();
        }

        /// <summary>
        /// Maps every row through the single-row Create, keeping the table's row order. An empty
        /// table gives an empty list.
        /// </summary>
        public static List<tb_video_recordings> CreateList(DataTable DT)
        {
            List<tb_video_recordings> lista = new List<tb_video_recordings>();
            foreach (DataRow dr in DT.Rows)
            {
                tb_video_recordings todisplay = Create(dr);
                lista.Add(todisplay);
            }
            return lista;
        }
        #endregion
    }
    #endregion
}
