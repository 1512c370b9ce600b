/*
 * Four favourites page kinds, numbered 0 to 3 in declaration order.
 */
namespace GalneVel.Shared
{
	public enum FavoritesPageType
	{
		Tabs,
		TeamsList,
		CompetitionsList,
		FavoritesList
	}
}
