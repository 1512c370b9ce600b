/*
 * An sqlite-net row keyed by Id, with SeasonId indexed for filtering by season.
 */
using SQLite;

namespace GalneVel.Shared
{
	public class PeriodType
	{
		[PrimaryKey]
		public int Id { get; set; }

		public string HistoryCounter { get; set; }

		[Indexed]
		public int SeasonId { get; set; }

		public int DisplayOrder { get; set; }
	}
}
