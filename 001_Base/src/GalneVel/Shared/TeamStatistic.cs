using SQLite;

namespace GalneVel.Shared
{
	/// <summary>
	/// Type holds the integer value of TeamStatisticType.
	/// </summary>
	public class TeamStatistic
	{
		[PrimaryKey]
		public int Id { get; set; }

		public string HistoryCounter { get; set; }

		[Indexed]
		public int SeasonId { get; set; }

		[Indexed]
		public int Type { get; set; }
	}
}
