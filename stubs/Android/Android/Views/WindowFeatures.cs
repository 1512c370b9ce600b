// Stand-in for Android's WindowFeatures.
namespace Android.Views
{
	public enum WindowFeatures
	{
		NoTitle = 1
	}
}
