/*
 * A row shape with column-style names. Every field except the key is nullable, so absent values
 * stay null.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class tb_video_recorgind_classes
    {
        public Int64 ID_VIDEO_RECORDING_CLASS { get; set; }
        public Int64? ID_VIDEO_RECORDING { get; set; }
        public int? ACCESS_CLASS { get; set; }
        public DateTime? CREATED_AT { get; set; }
        public DateTime? UPDATED_AT { get; set; }
    }
}
