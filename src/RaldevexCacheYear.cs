using System;
using SQLite;

namespace CaltaVan
{
    /// <summary>
    /// As RaldevexCache, plus Year; SaveItem keeps (Year, Cache_key, MemberNo) unique and refuses years
    /// before 2013.
    /// </summary>
    public class RaldevexCacheYear
    {
        [AutoIncrement, PrimaryKey]
        public int id { get; set; }

        [Indexed]
        public int Year { get; set; }

        [MaxLength(250), Indexed]
        public string Cache_key { get; set; }

        [MaxLength(250), Indexed]
        public string MemberNo { get; set; }

        [MaxLength(1024)]
        public string Cache_value { get; set; }

        public DateTime CreateDate { get; set; }


    }
}
