/*
 * Request shapes with no logic. EncontroReq holds a topic, a start, a duration in whole numbers, a
 * type, a timezone and a nested Recurrence rule. Zoom in Occurrences.cs uses the same Recurrence.
 * User holds only an id.
 */
using System;

namespace fentera.entity
{
    public class User
    {
        public string id { get; set; }

    }

    public class EncontroReq
    {
        public string topic { get; set; }

        public DateTime start_time { get; set; }

        public Int32 duration { get; set; }
        
        public Int32 type { get; set; }

        public string timezone { get; set; }

        public Recurrence recurrence { get; set; }
    }

    public class Recurrence
    {

        public Int32 type { get; set; }

        public Int32 repeat_interval { get; set; }

        public string end_date_time { get; set; }

        public string weekly_day { get; set; }

        public Int32 monthly_day { get; set; }        
    }
}
