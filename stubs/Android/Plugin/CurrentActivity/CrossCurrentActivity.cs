// Stand-in for Plugin.CurrentActivity: holds the activity in front, as the app's Application sets it.
using Android.App;

namespace Plugin.CurrentActivity
{
	public static class CrossCurrentActivity
	{
		public static CurrentActivityImplementation Current { get; } = new CurrentActivityImplementation();
	}

	public class CurrentActivityImplementation
	{
		public Activity Activity { get; set; }
	}
}
