// Stand-in for the Support library's ItemTouchHelper: the app imports its namespace and calls nothing in it.
namespace Android.Support.V7.Widget.Helper
{
	public class ItemTouchHelper : Java.Lang.Object
	{
	}
}
