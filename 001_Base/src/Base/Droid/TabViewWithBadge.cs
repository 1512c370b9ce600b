using Android.Content;
using Android.Widget;

namespace Base.Droid
{
    /// <summary>
    /// Custom view of a tab: the tab's icon and text (android:id/icon and android:id/text1, which
    /// TabLayout fills) with room for a badge.
    /// </summary>
    public class TabViewWithBadge : FrameLayout
    {
        public TabViewWithBadge(Context context) : base(context)
        {
            Inflate(context, Resource.Layout.TabViewWithBadge, this);
        }
    }
}
