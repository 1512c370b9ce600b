/*
 * A SQLite row for one navigation menu entry. Type holds one of the integer codes declared at the
 * top, and the repository's sync compares rows by HistoryCounter.
 */
using SQLite;
namespace GalneVel.Shared
{
    
	public class MenuItem
	{
		// Values of Type
		public const int Match = 1;
		public const int Season = 2;
		public const int Result = 3;
		public const int Team = 4;
		public const int Competition = 5;
		public const int FavoriteTeams = 6;
		public const int TeamMembers = 7;
		public const int PlayerStats = 8;
		public const int InternalTeam = 9;
		public const int AppChat = 10;
		public const int Share = 11;
		public const int Settings = 12;
		public const int PartnerBanners = 13;
		public const int Link = 14;
		public const int UserProfile = 15;

		/// <summary>
		/// Id is the key that InsertOrReplaceAsync uses to replace an existing row.
		/// </summary>
		[PrimaryKey]
		public int Id { get; set; }
       
		/// <summary>
		/// The sync matches stored and downloaded rows on this value, not on Id.
		/// </summary>
		public string HistoryCounter { get; set; }
		public int Type { get; set; }
		public string Title { get; set; }
		public string Icon { get; set; }
		/// <summary>
		/// Menu rows read back from the database are sorted by this value.
		/// </summary>
		public int DisplayOrder { get; set; }
		public int EntityId { get; set; }
		public string HttpUrl { get; set; }
	}
    
}
