/*
 * Holds one competition as a sqlite-net row keyed by Id. HistoryCounter is an ordinary column
 * here, unlike in Round and Season, where it is the key.
 */
namespace GalneVel.Shared
{
    public class Competition
    {
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        public string HistoryCounter { get; set; }

        public string Name { get; set; }
        public string Alias { get; set; }
        public string AreaName { get; set; }
        public int ActiveSeasonId { get; set; }
        public string Logo { get; set; }
        public int DisplayOrder { get; set; }
    }
}
