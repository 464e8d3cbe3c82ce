/*
 * Plain data shapes with no logic. Zoom groups URLs, an id, timing, a Recurrence and a list of
 * Occurrences. Each occurrence keeps its own id, start and duration as strings.
 */
using System;
using System.Collections.Generic;

namespace fentera.entity
{
    public class Occurrences
    {

        public string occurrence_id { get; set; }

        public string start_time { get; set; }

        public string duration { get; set; }
    }

    public class Zoom
    {
        public string start_url { get; set; }
        public  Recurrence recurrence { get; set; }

        public string join_url { get; set; }

        public List<Occurrences> occurrences { get; set; }

        public string id { get; set; }

        public DateTime start_time { get; set; }

        public string duration { get; set; }

        public string end_date_time { get; set; }     


    }
}
