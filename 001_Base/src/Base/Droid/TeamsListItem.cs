/*
 * Pairs a row in the teams list with its cell style and the entity it shows.
 */
using GalneVel.Shared;

namespace Base.Droid
{
	public class TeamsListItem
	{
		public TeamsCellStyle CellStyle { get; set; }

		public object Entity { get; set; }
	}
}
