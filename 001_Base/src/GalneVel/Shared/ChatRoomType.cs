/*
 * Room kinds 1 to 3; the chat and settings repositories use the int value in requests and keys.
 */
namespace GalneVel.Shared
{
	public enum ChatRoomType
	{
		App = 1,
		News = 2,
		Match = 3
	}
}
