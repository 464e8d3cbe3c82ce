/*
 * Serializable video entity; CreateList builds one Video per DataTable row, reading fixed
 * upper-case column names. A text column that is DBNull becomes "". DBNull in any numeric, date or
 * boolean column makes Convert throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace fentera.entity
{
    [Serializable]
    public class Video
    {
        public Int64 videoRecordingId { get; set; }

        public string titulo { get; set; }

        public string video_path { get; set; }

        public string nivel { get; set; }

        public string turma { get; set; }

        public DateTime criadaAt { get; set; }

        public int viewCount { get; set; }

        public int completeViewCount { get; set; }

        public int rowCount { get; set; }

        public int total_video { get; set; }

        public Int64 id_professor { get; set; }

        public int orderBy { get; set; }

        public bool is_publish { get; set; }

        public bool is_admin { get; set; }

        /// <summary>
        /// video_path, turma, total_video, id_professor and orderBy are never read and keep their
        /// defaults; ROW_NUM fills rowCount.
        /// </summary>
        public static List<Video> CreateList(DataTable dt)
        {
            var lstVideosAdmin = from DataRow dr in dt.Rows
                               select new Video()
                               {
                                   videoRecordingId = Convert.ToInt64(dr["ID_VIDEO_RECORDING"]),
                                   titulo = Convert.ToString(dr["DS_TITULO"]),
                                   nivel = Convert.ToString(dr["NIVEL"]),
                                   criadaAt = Convert.ToDateTime(dr["CRIADA_AT"]),
                                   viewCount = Convert.ToInt32(dr["VIEW_COUNT"]),
                                   completeViewCount = Convert.ToInt32(dr["COMPLETE_VIEW_COUNT"]),
                                   is_publish = Convert.ToBoolean(dr["IS_PUBLISH"]),
                                   rowCount = Convert.ToInt32(dr["ROW_NUM"]),
                                   is_admin = Convert.ToBoolean(dr["IS_ADMIN"]),
                               };

            // ToList runs the query here, so any failed conversion throws here.
            return lstVideosAdmin.ToList();
        }
    }
}
