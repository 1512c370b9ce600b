/*
 * Six cell styles, each paired with an Initial variant, numbered 0 to 5.
 */
namespace GalneVel.Shared
{
	public enum FavoritesCellStyle
	{
		Header,
		HeaderInitial,
		Team,
		TeamInitial,
		Competition,
		CompetitionInitial
	}
}
