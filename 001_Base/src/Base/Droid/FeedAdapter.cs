/*
 * Drives the main feed list. Each FeedItem's CellStyle becomes the RecyclerView view type,
 * OnCreateViewHolder inflates a layout and holder for that type, and OnBindViewHolder casts the
 * holder back and binds the item's Entity to it. Clicks from holders and scroll states from the
 * inner matches carousel come back out as the adapter's ItemClick and MatchesScrollStateChanged
 * events. Binding also reports scroll depth to analytics, and the attach and detach hooks pause
 * and resume video in holders that support it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V7.Widget;
using Android.Views;
using Square.Picasso;
using GalneVel.Shared;
using Android.Graphics;
using Android.Graphics.Drawables;
using Newtonsoft.Json;

namespace Base.Droid
{
    /// <summary>
    /// Position is the clicked holder's layout position in the feed. ItemId is a
    /// FeedAdapter.ClickedItem value for news and poll cells, and 0 when the whole cell is clicked.
    /// For the hot-matches carousel, ItemId instead carries the index of the match inside that
    /// carousel.
    /// </summary>
    public class ClickParameters
    {
        public int Position { get; set; }
        public int ItemId { get; set; }
    }


    public class FeedAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// These numbers travel in ClickParameters.ItemId: Default is 0, Image is 1 and
        /// CommentsCount is 2.
        /// </summary>
        public enum ClickedItem { Default = 0, Image, CommentsCount }

        public event EventHandler<ClickParameters> ItemClick;
        public event EventHandler<int> MatchesScrollStateChanged;

        /// <summary>
        /// The list is held by reference, so a caller who changes it must also notify the adapter.
        /// </summary>
        private List<FeedItem> _items;
        /// <summary>
        /// Both depth fields start at 0, so position 0 is never reported. latestSentScrollDepth
        /// only ever rises, so each depth is reported at most once per adapter.
        /// </summary>
        private int currentScrollDepth;
        private int latestSentScrollDepth;

        public FeedAdapter(List<FeedItem> items)
        {
            _items = items;
        }

        /// <summary>
        /// The item's CellStyle number is the view type. A position with no item gives 0, which
        /// OnCreateViewHolder treats as whatever FeedCellStyle 0 is.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            var item = Find(position);
            return item == null ? 0 : (int) item.CellStyle;
        }

        /// <summary>
        /// The style-to-holder mapping here must match the casts in OnBindViewHolder, because a
        /// holder created for one style is handed back for items of that same style. Styles not
        /// listed get a bare View in an empty holder.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            switch ((FeedCellStyle) viewType)
            {
                case FeedCellStyle.News:
                case FeedCellStyle.Briefly:
                case FeedCellStyle.Photo:
                case FeedCellStyle.Video:
                case FeedCellStyle.AutoPost:
                case FeedCellStyle.AutoInstagram:
                case FeedCellStyle.AutoTwitter:
                case FeedCellStyle.AutoYoutube:
                    {
                        var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.FeedUnitNews, parent, false);
                        return new FeedNewsViewHolder(view, OnClick);
                    }
                case FeedCellStyle.Poll:
                    {
                        var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.FeedUnitPoll, parent, false);
                        return new FeedPollViewHolder(view, OnClick);
                    }
                case FeedCellStyle.Match:
                    {
                        var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MatchUnitItem, parent, false);
                        return new MatchUnitItemViewHolder(view, OnClick);
                    }
                case FeedCellStyle.HotMatches:
                    {
                        var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.FeedUnitMatches, parent, false);
                        // This holder gets no click listener here; OnBindViewHolder passes OnClick
                        // and the scroll callback to it at bind time instead.
                        return new FeedMatchesViewHolder(view);
                    }
                case FeedCellStyle.MoPubAdvertBig:
                    {
                        var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MoPubBigNativeAd, parent, false);
                        return new FeedMoPubBigNativeViewHolder(view);
                    }
                default:
                    {
                        var view = new View(parent.Context);
                        return new DefaultEmptyViewHolder(view);
                    }
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Depth is the bound position, reported only at multiples of 5 above the last report.
            // Binding positions 1 to 12 in order sends 5 and 10; scrolling back up to 5 later
            // sends nothing.
            currentScrollDepth = position;
            if (currentScrollDepth > latestSentScrollDepth && currentScrollDepth % 5 == 0)
            {
                Log.WriteLine("scroll: {0}", currentScrollDepth);
                YandexMetrikaHelper.ReportEvent("scroll", currentScrollDepth.ToString(), "feed");
                latestSentScrollDepth = currentScrollDepth;
            }

            var item = Find(position);
            if (item != null)
            {
                switch (item.CellStyle)
                {
                    case FeedCellStyle.News:
                    case FeedCellStyle.Briefly:
                    case FeedCellStyle.Photo:
                    case FeedCellStyle.Video:
                    case FeedCellStyle.AutoPost:
                    case FeedCellStyle.AutoInstagram:
                    case FeedCellStyle.AutoTwitter:
                    case FeedCellStyle.AutoYoutube:
                    {
                        // Each as-cast relies on OnCreateViewHolder having created this holder
                        // type for the same CellStyle.
                        var newsHolder = holder as FeedNewsViewHolder;
                        var news = item.Entity as News;
                        newsHolder.Bind(news);
                        break;
                    }
                    case FeedCellStyle.Poll:
                    {
                        var pollHolder = holder as FeedPollViewHolder;
                        var news = item.Entity as News;
                        pollHolder.Bind(news);
                        break;
                    }
                    case FeedCellStyle.Match:
                    {
                        var itemViewHolder = holder as MatchUnitItemViewHolder;
                        var match = item.Entity as Match;
                        itemViewHolder.Bind(match, false);
                        break;
                    }
                    case FeedCellStyle.HotMatches:
                    {
                        var matchesHolder = holder as FeedMatchesViewHolder;
                        var hotMatches = item.Entity as List<Match>;
                        matchesHolder.Bind(hotMatches, OnClick, OnMatchesScrollStateChanged);
                        break;
                    }
                    case FeedCellStyle.MoPubAdvertBig:
                    {
                        var viewHolder = holder as FeedMoPubBigNativeViewHolder;
                        // The result of ShowAd is passed to Forget, so binding does not wait for
                        // the ad.
                        viewHolder.AdView.ShowAd().Forget();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Only holders implementing IVideoViewHolder react, FeedNewsViewHolder among them: video
        /// pauses as the cell leaves the window and resumes when it comes back.
        /// </summary>
        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            base.OnViewDetachedFromWindow(holder);
            (holder as IVideoViewHolder)?.PauseVideo();
        }

        public override void OnViewAttachedToWindow(Java.Lang.Object holder)
        {
            base.OnViewAttachedToWindow(holder);
            (holder as IVideoViewHolder)?.ResumeVideo();
        }

        public override int ItemCount => _items.Count;

        /// <summary>
        /// Returns null instead of throwing when position is past the end of the list;
        /// GetItemViewType and OnBindViewHolder both handle that null.
        /// </summary>
        public FeedItem Find(int position)
        {
            return _items.Skip(position).FirstOrDefault();
        }

        /// <summary>
        /// Raises ItemClick with the holder's parameters unchanged; with no subscriber the click is
        /// dropped.
        /// </summary>
        private void OnClick(ClickParameters clickParameters)
        {
            ItemClick?.Invoke(this, clickParameters);
        }

        /// <summary>
        /// Passes RecyclerView scroll-state values from the inner carousel straight through to
        /// subscribers.
        /// </summary>
        private void OnMatchesScrollStateChanged(int state)
        {
            MatchesScrollStateChanged?.Invoke(this, state);
        }
    }
}
