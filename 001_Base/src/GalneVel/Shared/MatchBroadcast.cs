/*
 * Describes one text-broadcast entry of a match as a sqlite-net row keyed by Id. The repository's
 * sync decides what to delete or insert by HistoryCounter, not by Id. MatchId is indexed because
 * local reads filter on it.
 */
using SQLite;
using System;

namespace GalneVel.Shared
{
    public class MatchBroadcast
    {
        [PrimaryKey]
        public int Id { get; set; }

        public string HistoryCounter { get; set; }

        [Indexed]
        public int MatchId { get; set; }
        public int Type { get; set; }
        public DateTime Date { get; set; }
        public int Minute { get; set; }
        public int ExtraMinute { get; set; }
        public int TeamId { get; set; }
        public string TeamAlias { get; set; }
        public string TeamName { get; set; }
        public string PlayerName { get; set; }
        public string SecondPlayerName { get; set; }

        [MaxLength(3000)]
        public string Comment { get; set; }
        public string Photo { get; set; }
        public string VideoUrl { get; set; }
        public string PollTitle { get; set; }
        public string Poll { get; set; }
    }
}
