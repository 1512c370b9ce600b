/*
 * Stores one season as a sqlite-net row keyed by HistoryCounter. SeasonId and CompetitionId are
 * indexed because the repository finds seasons by each of them.
 */
using System;

namespace GalneVel.Shared
{
    public class Season
    {
        [SQLite.PrimaryKey]
        public string HistoryCounter { get; set; }

        [SQLite.Indexed]
        public int SeasonId { get; set; }

        public string Name { get; set; }

        [SQLite.Indexed]
        public int CompetitionId { get; set; }

        public string CompetitionName { get; set; }

        public DateTime EndDate { get; set; }

        public bool HasTable { get; set; }
    }
}
