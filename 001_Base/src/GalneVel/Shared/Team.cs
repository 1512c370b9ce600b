/*
 * SQLite row for a team within one season, keyed by Id. SeasonId is indexed to speed up per-season
 * queries.
 */
using SQLite;

namespace GalneVel.Shared
{
    public class Team
    {
        [PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// A string version marker stored beside each row.
        /// </summary>
        public string HistoryCounter { get; set; }

        [Indexed]
        public int SeasonId { get; set; }

        public string Name { get; set; }

        public string Alias { get; set; }
        public string Logo { get; set; }

        public string RatingFifa { get; set; }

        public int LikesCount { get; set; }
    }
}
