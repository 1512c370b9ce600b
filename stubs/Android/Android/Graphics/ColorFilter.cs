// Stand-in for Android's ColorFilter.
namespace Android.Graphics
{
	public class ColorFilter : Java.Lang.Object
	{
	}
}
