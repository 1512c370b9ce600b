/*
 * Row type for squad members, keyed by Id. The repository selects rows by SeasonId and TeamId and
 * reconciles them by HistoryCounter.
 */
using SQLite;

namespace GalneVel.Shared
{
	public class TeamSquadMember
	{
		[PrimaryKey]
		public int Id { get; set; }

		public string HistoryCounter { get; set; }

		public int SeasonId { get; set; }

		public int TeamId { get; set; }

		public string Name { get; set; }

		public int Number { get; set; }

		public string Logo { get; set; }

		public int Position { get; set; }

		public int Height { get; set; }

		public int Weight { get; set; }
	}
}
