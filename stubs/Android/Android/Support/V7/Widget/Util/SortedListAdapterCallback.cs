// Stand-in for the Support library's SortedListAdapterCallback: the app imports its namespace and calls nothing in it.
namespace Android.Support.V7.Widget.Util
{
	public abstract class SortedListAdapterCallback : Java.Lang.Object
	{
	}
}
