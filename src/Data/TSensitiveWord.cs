using System.Data.Linq.Mapping;

namespace Selravan.YouYTube.Data
{
    /// <summary>
    /// A sensitive word and its replacement: a row of table TSensitiveWord.
    /// </summary>
    [Table(Name = "TSensitiveWord")]
    public class TSensitiveWord
    {
        [Column(IsPrimaryKey = true)]
        public string Source { get; set; }

        [Column]
        public string Destination { get; set; }
    }
}
