/*
 * Holds one match as a SQLite row, with teams, score, timing, odds and feature flags, and picks
 * from a list the match whose Date lies nearest to one hour before the current time.
 */
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;

namespace GalneVel.Shared
{
    public class Match
    {
        [PrimaryKey]
        public int Id { get; set; }

        public string HistoryCounter { get; set; }

        /// <summary>
        /// Indexed so queries filtering by season avoid a full table scan.
        /// </summary>
        [Indexed]
        public int SeasonId { get; set; }

        public string CompetitionName { get; set; }

        public int Status { get; set; }

        public int Period { get; set; }

        public int Minute { get; set; }

        public int MinuteExtra { get; set; }

        /// <summary>
        /// Nullable: a match may have no recorded minute update.
        /// </summary>
        public DateTime? MinuteLastUpdated { get; set; }

        public DateTime Date { get; set; }

        public DateTime LocalDate { get; set;}

        public int ApplicationTeamId { get; set; }

        public int Team1Id { get; set; }

        public string Team1Alias { get; set; }

        public string Team1Name { get; set; }

        public string Logo1 { get; set; }

        public int Team2Id { get; set; }

        public string Team2Alias { get; set; }

        public string Team2Name { get; set; }

        public string Logo2 { get; set; }

        public int Goals1 { get; set; }

        public int Goals2 { get; set; }

        public int PenaltyGoals1 { get; set; }

        public int PenaltyGoals2 { get; set; }

        public int MatchWinner { get; set; }

        public int RoundId { get; set; }

        public string RoundName { get; set; }

        public int Gameweek { get; set; }

        public string VenueName { get; set; }

        public string RefereeName { get; set; }

        public string BetLogo { get; set; }

        public string BetHome { get; set; }

        public string BetDraw { get; set; }

        public string BetAway { get; set; }

        public string BetUrl { get; set; }

        public bool HasBroadcast { get; set; }

        public bool HasLineups { get; set; }

        public bool HasStatistics { get; set; }

        public bool HasNews { get; set; }

        public string ResultPredictionPoll { get; set; }

        /// <summary>
        /// Returns null for an empty list; on equal distances the earlier item in the list wins
        /// because the comparison is strict.
        /// </summary>
        public static Match FindNearestMatch(IList<Match> items)
        {
            Match nearestMatch = null;
            double closestDifference = double.MaxValue;
            // The reference point is one hour before now in UTC, so Date is compared as a UTC
            // value. Example: now 15:00, limit 14:00; a match at 14:30 is 0.5 hours away and beats
            // one at 13:00, which is 1 hour away.
            DateTime timeLimit = DateUtility.NSNow.ToUniversalTime().AddHours(-1d);
            foreach (Match match in items)
            {
                // Absolute distance in hours, whichever side of the limit the match falls.
                double difference = match.Date > timeLimit ? (match.Date - timeLimit).TotalHours : (timeLimit - match.Date).TotalHours;
                if (difference < closestDifference)
                {
                    closestDifference = difference;
                    nearestMatch = match;
                }
            }

            return nearestMatch;
        }
    }
}
