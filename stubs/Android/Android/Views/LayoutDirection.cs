// Stand-in for Android's LayoutDirection.
namespace Android.Views
{
	public enum LayoutDirection
	{
		Ltr = 0,
		Rtl = 1
	}
}
