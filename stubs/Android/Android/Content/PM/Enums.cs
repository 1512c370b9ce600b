// Stand-in for the Android.Content.PM enums the app's [Activity] attributes use.
namespace Android.Content.PM
{
	public enum ScreenOrientation
	{
		Portrait = 1,
	}

	public enum LaunchMode
	{
		Multiple = 0,
		SingleTop = 1,
	}
}
