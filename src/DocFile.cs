/*
 * Maps one SQLite table row: an auto-numbered key, a parent id, and length-capped local path,
 * local name and server name strings.
 */
using SQLite;

namespace CaltaVan
{
    public class DocFile
    {

        [AutoIncrement, PrimaryKey]
        public int id { get; set; }

        public int id_parent { get; set; }

        [MaxLength(2000)]
        public string local_FilePath { get; set; }

        [MaxLength(500)]
        public string local_FileName { get; set; }
        [MaxLength(500)]
        public string server_FileName { get; set; }
    }
}
