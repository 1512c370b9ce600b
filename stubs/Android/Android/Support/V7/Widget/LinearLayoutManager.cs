// Stand-in for the Support library's LinearLayoutManager: the screen shows the list from its first visible position to the end.
using Android.Content;

namespace Android.Support.V7.Widget
{
	public class LinearLayoutManager : RecyclerView.LayoutManager
	{
		public const int Horizontal = 0;
		public const int Vertical = 1;

		public LinearLayoutManager(Context context) : this(context, Vertical, false) { }

		public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
		{
			Orientation = orientation;
		}

		public int Orientation { get; set; }

		// Pixels are not laid out: the row goes to the top whatever the offset.
		public void ScrollToPositionWithOffset(int position, int offset) => Owner?.MoveTo(position);

		public int FindFirstVisibleItemPosition() => Owner?.FirstVisible ?? RecyclerView.NoPosition;

		public int FindFirstCompletelyVisibleItemPosition() => FindFirstVisibleItemPosition();

		public int FindLastVisibleItemPosition() => Owner?.LastVisible ?? RecyclerView.NoPosition;

		public int FindLastCompletelyVisibleItemPosition() => FindLastVisibleItemPosition();
	}
}
