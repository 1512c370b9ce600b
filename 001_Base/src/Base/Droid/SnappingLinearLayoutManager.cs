using Android.Content;
using Android.Support.V7.Widget;

namespace Base.Droid
{
    /// <summary>
    /// Vertical list layout that can bring a row to the top or to the bottom edge of the list
    /// (the chat's anchor message and "new messages" marker).
    /// </summary>
    public class SnappingLinearLayoutManager : LinearLayoutManager
    {
        public SnappingLinearLayoutManager(Context context) : base(context)
        {
        }

        public void SmoothScrollToPositionTopSnapped(RecyclerView recyclerView, int position)
        {
            ScrollToPositionWithOffset(position, 0);
        }

        public void SmoothScrollToPositionBottomSnapped(RecyclerView recyclerView, int position)
        {
            // The row's bottom edge goes to the bottom of the list.
            var rowView = FindViewByPosition(position);
            var rowHeight = rowView?.Height ?? 0;
            ScrollToPositionWithOffset(position, recyclerView.Height - rowHeight);
        }
    }
}
