/*
 * Declares one cache row: an auto id, indexed Cache_key and MemberNo, a text value capped at 1024,
 * and the time it was last saved.
 */
using System;
using SQLite;

namespace CaltaVan
{
    public class RaldevexCache
    {
        [AutoIncrement, PrimaryKey]
        public int id { get; set; }

        [MaxLength(250), Indexed]
        public string Cache_key { get; set; }

        [MaxLength(250), Indexed]
        public string MemberNo { get; set; }

        [MaxLength(1024)]
        public string Cache_value { get; set; }

        public DateTime CreateDate { get; set; }


    }
}
