using SQLite;
namespace GalneVel.Shared
{
    
	public class MenuItem
	{
		[PrimaryKey]
		public int Id { get; set; }
       
		/// <summary>
		/// Used by the repository as the change key when syncing with the server.
		/// </summary>
		public string HistoryCounter { get; set; }
		public int Type { get; set; }
		public string Title { get; set; }
		public string Icon { get; set; }
		public int DisplayOrder { get; set; }
		public int EntityId { get; set; }
		public string HttpUrl { get; set; }
	}
    
}
