/*
 * Row type for the player statistics table, keyed by Id, with indexes on Type and SeasonId, the
 * two columns the repository filters on.
 */
using System;

using SQLite;

namespace GalneVel.Shared
{
	public class PlayerStatistic
	{
		[PrimaryKey]
		public int Id { get; set; }

		[Indexed]
		public int Type { get; set; }

		public string HistoryCounter { get; set; }

		[Indexed]
		public int SeasonId { get; set; }

		public int TeamId { get; set; }

		public string PersonLogo { get; set; }

		public string TeamLogo { get; set; }

		public string TeamName { get; set; }

		public int PlayerId { get; set; }

		public string PlayerName { get; set; }

		public int Rank { get; set; }

		public int Count { get; set; }

		public int Count2 { get; set; }

		public int DisplayOrder { get; set; }
	}
}
