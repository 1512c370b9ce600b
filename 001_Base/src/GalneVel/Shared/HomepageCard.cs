/*
 * An sqlite-net table row whose only column is its Id primary key.
 */
using SQLite;

namespace GalneVel.Shared
{
	public class HomepageCard
	{
		[PrimaryKey]
		public int Id { get; set; }
	}
}
