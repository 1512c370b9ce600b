// Stand-in for the Support library's GridLayoutManager: laid out as a list.
using Android.Content;

namespace Android.Support.V7.Widget
{
	public class GridLayoutManager : LinearLayoutManager
	{
		public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout)
		{
		}
	}
}
