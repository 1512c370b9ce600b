/*
 * Shows hot matches as a horizontal snapping carousel inside one feed cell, with a line page
 * indicator under it. Each Bind builds a fresh HotMatchesAdapter and wraps its per-match clicks
 * into ClickParameters that carry the outer cell position. It then scrolls to the nearest match
 * and keeps the indicator in step with the page reached once scrolling stops, reporting page
 * changes to analytics.
 */
using Android.Support.V7.Widget;
using Android.Views;
using GalneVel.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Util;

namespace Base.Droid
{
    public class FeedMatchesViewHolder : RecyclerView.ViewHolder
    {
        public SnappyRecyclerView PagerRecyclerView { get; private set; }
        public LinePageIndicator PageIndicator { get; private set; }

        /// <summary>
        /// Kept so the next Bind can unsubscribe it; it holds the listener captured at the previous
        /// bind.
        /// </summary>
        private EventHandler<int> _scrollStateChangedHandler;

        public FeedMatchesViewHolder(View itemView) : base(itemView)
        {
            PagerRecyclerView = itemView.FindViewById<SnappyRecyclerView>(Resource.Id.recyclerViewHotMatches);
            PageIndicator = itemView.FindViewById<LinePageIndicator>(Resource.Id.pageIndicator);

            // The layout manager is set once here; Bind only swaps adapters, so a recycled holder
            // keeps it.
            PagerRecyclerView.HasFixedSize = true;
            var layoutManager = new LinearLayoutManager(itemView.Context, LinearLayoutManager.Horizontal, false);
            PagerRecyclerView.SetLayoutManager(layoutManager);
        }

        public void Bind(IList<Match> hotMatches, Action<ClickParameters> clickListener, Action<int> scrollStateChangedListener)
        {
            var adapter = new HotMatchesAdapter(hotMatches);
            // LayoutPosition is read when the click happens, so the outer position is where the
            // cell is at that moment; e is the inner match index from HotMatchesAdapter.
            adapter.ItemClick += (sender, e) => clickListener(new ClickParameters
            {
                Position = base.LayoutPosition,
                ItemId = e
            });
            // SwapAdapter replaces the inner adapter, and with false the existing views are not
            // forced through removal and recycling.
            PagerRecyclerView.SwapAdapter(adapter, false);
            // The start page is the last match unless FindNearestMatch returns one. With 4 matches
            // and the nearest at index 1, the carousel and the indicator both start at 1.
            var index = hotMatches.Count - 1;
            var nearestMatch = Match.FindNearestMatch(hotMatches);
            if (nearestMatch != null)
            {
                index = hotMatches.IndexOf(nearestMatch);
            }
            PagerRecyclerView.ScrollToPosition(index);

            PageIndicator.SetItems(hotMatches.Count);
            PageIndicator.CurrentItem = index;

            var scale = Device.Instance.ScreenScale;
            PageIndicator.SelectedColor = GalneVel.Shared.Color.FromResource(Resource.Color.ColorPrimary);
            PageIndicator.UnselectedColor = Android.Graphics.Color.Argb(255, 201, 207, 219);
            // Indicator sizes are multiplied by ScreenScale; at scale 2 the stroke is 4, the line
            // is 24 and the gap is 6.
            PageIndicator.StrokeWidth = 2 * scale;
            PageIndicator.LineWidth = 12 * scale;
            PageIndicator.GapWidth = 3 * scale;

            // The previous bind's handler is removed first, so a recycled holder reports each
            // scroll once, to the listener of its current bind.
            PagerRecyclerView.ScrollStateChanged -= _scrollStateChangedHandler;
            _scrollStateChangedHandler = (sender, state) =>
            {
                // Every state goes to the feed's listener first; page tracking runs only once
                // scrolling has settled.
                scrollStateChangedListener(state);
                if (state == RecyclerView.ScrollStateIdle)
                {
                    var scrollOffset = PagerRecyclerView.ComputeHorizontalScrollOffset();
                    var width = Device.Instance.ScreenWidth;
                    // The page is the offset divided by the full screen width, then rounded. An
                    // offset of 2100 at width 1080 gives 1.94, so page 2. This treats each page as
                    // one screen wide.
                    var newValue = (int)Math.Round(scrollOffset / (double) width);
                    var oldValue = PageIndicator.CurrentItem;
                    PageIndicator.CurrentItem = newValue;
                    if (newValue != oldValue)
                    {
                        // Only a real page change is reported, as left or right by comparing with
                        // the indicator's previous item.
                        YandexMetrikaHelper.ReportEvent("match_change", newValue < oldValue ? "left" : "right", "feed");
                    }
                }
            };
            PagerRecyclerView.ScrollStateChanged += _scrollStateChangedHandler;
        }
    }
}
