namespace GalneVel.Shared
{
	public enum ChatRoomType
	{
		App,
		News
	}
}
