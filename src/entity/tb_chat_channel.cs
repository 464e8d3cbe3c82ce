/*
 * Data shapes for chat channels. tb_chat_Channel mirrors a stored channel and chatChannelList is a
 * listing built from a query result. criarChatChannel and atualizarLastMsg carry input for
 * creating a channel and for updating its last message. Only chatChannelList has logic, which maps
 * query columns by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using fentera.comum;


namespace fentera.entity
{
    [Serializable]
    public class tb_chat_Channel
    {
        public long ID { get; set; }
        public string CHANNEL_NAME { get; set; }
        public int ID_TURMA { get; set; }
        public int ID_PROFESSOR { get; set; }
        public int ID_ALUNO { get; set; }
        public bool IS_GROUP { get; set; }
        public DateTime? CREATED_AT { get; set; }
        public DateTime? UPDATED_AT { get; set; }
    }

    public class chatChannelList
    {
        public long ID { get; set; }
        public string CHANNEL_NAME { get; set; }
        public string DISPLAY_NAME { get; set; }
        public long ID_RECEPTOR { get; set; }
        /// <summary>
        /// An int here, unlike the bool in tb_chat_Channel, because it is read with
        /// Convert.ToInt32.
        /// </summary>
        public int IS_GROUP { get; set; }
        public string DURAR_MESSAGE { get; set; }
        public DateTime ATUALIZADA_AT { get; set; }

        /// <summary>
        /// Maps each row in order; all seven columns (ID_CHANNEL, CHANNEL_NAME, DISPLAYNAME,
        /// ID_RECEPTOR, IS_GROUP, DURAR_MESSAGE, ATUALIZADA_AT) must exist. Convert turns DBNull
        /// into an empty string for the text fields but throws InvalidCastException for DBNull in
        /// the numeric or date columns, so one bad row fails the whole list.
        /// </summary>
        public static List<chatChannelList> CreateAlunoChatChannelList(DataTable dt)
        {
            try
            {
                return (from DataRow dr in dt.Rows
                        select new chatChannelList()
                        {
                            ID = Convert.ToInt64(dr["ID_CHANNEL"]),
                            CHANNEL_NAME = Convert.ToString(dr["CHANNEL_NAME"]),
                            DISPLAY_NAME = Convert.ToString(dr["DISPLAYNAME"]),
                            ID_RECEPTOR = Convert.ToInt64(dr["ID_RECEPTOR"]),
                            IS_GROUP = Convert.ToInt32(dr["IS_GROUP"]),
                            DURAR_MESSAGE = Convert.ToString(dr["DURAR_MESSAGE"]),
                            ATUALIZADA_AT = Convert.ToDateTime(dr["ATUALIZADA_AT"])
                        }).ToList();
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }        
    }

    public class criarChatChannel
    {
        public long ID_ALUNO { get; set; }
        public long ID_PROFESSOR { get; set; }
        public long ID_TURMA { get; set; }
        public bool IS_GROUP { get; set; }
    }

    public class atualizarLastMsg
    {
        /// <summary>
        /// Starts ID_CHANNEL at 0 and CHANNEL_NOME at empty so an unset instance has no null name;
        /// MESSAGE still starts null.
        /// </summary>
        public atualizarLastMsg()
        {
            ID_CHANNEL = 0;
            CHANNEL_NOME = String.Empty;
        }

        public long ID_CHANNEL { get; set; }
        public String CHANNEL_NOME { get; set; }
        public string MESSAGE { get; set; }
    }

}
