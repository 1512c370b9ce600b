// Stand-in for Android's Orientation (LinearLayout).
namespace Android.Widget
{
	public enum Orientation
	{
		Horizontal = 0,
		Vertical = 1
	}
}
