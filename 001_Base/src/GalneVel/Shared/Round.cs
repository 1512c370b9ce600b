/*
 * Stores one round of a season as a sqlite-net row keyed by HistoryCounter. SeasonId, RoundId and
 * Gameweek are indexed because lookups filter on them.
 */
using System;

namespace GalneVel.Shared
{
    public class Round
    {
        [SQLite.PrimaryKey]
        public string HistoryCounter { get; set; }

        [SQLite.Indexed]
        public int SeasonId { get; set; }

        [SQLite.Indexed]
        public int RoundId { get; set; }

        [SQLite.Indexed]
        public int Gameweek { get; set; }

        public string Name { get; set; }

        public DateTime EndDate { get; set; }
    }
}
