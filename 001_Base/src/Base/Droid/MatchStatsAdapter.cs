/*
 * Backs an Android RecyclerView that shows match statistics as a flat list of rows. The
 * constructor builds that list once: one stat row per statistic sorted by DisplayOrder, then a
 * small advert row if adverts are on, then a divider row that is always last. Each row's cell
 * style, cast to int, is its view type, and OnCreateViewHolder maps it back to a view holder. For
 * stat rows, MatchStatItemViewHolder.Bind fills in the title and both team values, and sizes two
 * bars by each team's share of the total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content.Res;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using GalneVel.Shared;
using Android.Graphics;
using Android.Support.Percent;
using Android.Widget;
using Color=Android.Graphics.Color;
using Button=Android.Widget.Button;

namespace Base.Droid
{
    public class MatchStatsAdapter: RecyclerView.Adapter
    {
        /// <summary>
        /// Rows in display order; position N in the RecyclerView is index N here.
        /// </summary>
        private readonly List<MatchStatListItem> _items;

        public event EventHandler<ClickParameters> ItemClick;

        public MatchStatsAdapter(IList<MatchStatistic> items)
        {
            // OrderBy is stable, so statistics with equal DisplayOrder keep their input order;
            // ToList makes a new list, so the caller's list is not reordered.
            items = items.OrderBy(i => i.DisplayOrder).ToList();

            _items = new List<MatchStatListItem>();

            foreach (var statistic in items)
	        {
                _items.Add(new MatchStatListItem
                          {
                              CellStyle = MatchStatCellStyle.Stat,
                              Entity = statistic
                          });
	        }

            // The advert row sits after every stat row and before the divider.
            if (ApplicationOptions.Current.IsAdvertsActive)
            {
                _items.Add(new MatchStatListItem()
                {
                    CellStyle = MatchStatCellStyle.MoPubAdvertSmall,
                    Entity = null
                });
            }

            // Because the divider is always added, ItemCount is at least 1 even when no statistics
            // are passed.
            _items.Add(new MatchStatListItem()
            {
                CellStyle = MatchStatCellStyle.Divider,
                Entity = null
            });
        }

        /// <summary>
        /// An out-of-range position makes Find return null, and this method then reports view type
        /// 0.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            var item = Find(position);
            if (item == null)
            {
                return 0;
            }

            return (int) item.CellStyle;
        }

        #region implemented abstract members of Adapter

        /// <summary>
        /// Any view type that matches no case gets an empty view holder rather than an exception.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            switch ((MatchStatCellStyle) viewType)
            {
                case MatchStatCellStyle.Stat:
                    return new MatchStatItemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MatchStatUnit, parent, false));
                case MatchStatCellStyle.MoPubAdvertSmall:
                    return new MoPubSmallNativeViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MoPubSmallNativeAd, parent, false));
                case MatchStatCellStyle.Divider:
                    return new DividerViewHolder(new View(parent.Context));
                default:
                    return new DefaultEmptyViewHolder(new View(parent.Context));
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Skip binding when Find returns null for the position.
            var item = Find(position);
            if (item == null)
            {
                return;
            }

            switch (item.CellStyle)
            {
                case MatchStatCellStyle.Stat:
                    var viewHolder = holder as MatchStatItemViewHolder;
                    // Bind runs only when the row's Entity really is a MatchStatistic; advert and
                    // divider rows carry a null Entity.
                    var model = item.Entity as MatchStatistic;

                    if (model != null)
                    {
                        bool isLast = (position == _items.Count - 1);
                        viewHolder.Bind(model, position, isLast);
                    }
                    break;
                case MatchStatCellStyle.MoPubAdvertSmall:
                    (holder as MoPubSmallNativeViewHolder).AdView.ShowAd(true).Forget();
                    break;
            }
        }

        public override int ItemCount
        {
            get { return _items.Count; }
        }

        #endregion

        public MatchStatListItem Find(int position)
        {
            // Skip and FirstOrDefault return null rather than throwing when the position is past
            // the end, e.g. position 5 in a 5-row list.
            return _items.Skip(position).FirstOrDefault();
        }

        private void OnClick(ClickParameters clickParameters)
        {
            if (ItemClick != null)
            {
                ItemClick(this, clickParameters);
            }
        }
    }

    public class MatchStatItemViewHolder : RecyclerView.ViewHolder
    {
        public ViewGroup Container { get; private set; }

        public View BgLeft { get; private set; }

        public View BgRight { get; private set; }

        public TextView Title { get; private set; }

        public TextView TextLeft { get; private set; }

        public TextView TextRight { get; private set; }

        /// <summary>
        /// Subviews are looked up once per holder and reused for every later Bind.
        /// </summary>
        public MatchStatItemViewHolder(View itemView)
            : base(itemView)
        {
            Container = itemView.FindViewById<ViewGroup>(Resource.Id.container);
            BgLeft  = itemView.FindViewById<View>(Resource.Id.bgLeft);
            BgRight  = itemView.FindViewById<View>(Resource.Id.bgRight);
            Title = itemView.FindViewById<TextView>(Resource.Id.textViewTitle);
            TextLeft = itemView.FindViewById<TextView>(Resource.Id.textViewLeft);
            TextRight = itemView.FindViewById<TextView>(Resource.Id.textViewRight);

            Title.SetTypeface(Font.DinDisplayProRegular, TypefaceStyle.Normal);
            TextLeft.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
            TextRight.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
        }


        public void Bind(MatchStatistic item, int position, bool isLast)
        {
            Title.Text = Localization.GetForMatchStatisticType((MatchStatisticType)item.StatisticType);

            // The first row is twice as tall, 150dp against 75dp; ApplyDimension converts dp to
            // pixels using the system display metrics.
            int height = position == 0 ? 150 : 75;

            // Height is set on every bind, so a recycled holder never keeps a previous row's
            // height.
            this.Container.LayoutParameters.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, height, Resources.System.DisplayMetrics);

            var valueString = string.Empty;
            // Only possession values get a percent sign, e.g. 55 becomes "55%".
            if (item.StatisticType == (int)MatchStatisticType.Possession)
            {
                valueString = "%";
            }

            this.TextLeft.Text = $"{item.Team1Value}{valueString}";
            this.TextRight.Text = $"{item.Team2Value}{valueString}";

            var width1 = 0f;
            var width2 = 0f;
            // Each bar's width is that team's share of the total, e.g. 3 and 1 give a total of 4,
            // so the widths are 0.75 and 0.25. With a total of 0, both bars stay at width 0 and no
            // division happens.
            var full = item.Team1Value + item.Team2Value;

            if (full > 0)
            {
                // The float cast keeps the share fractional.
                width1 = (float)item.Team1Value / full;
                width2 = (float)item.Team2Value / full;
            }

            var layoutParams1 = (PercentRelativeLayout.LayoutParams)this.BgLeft.LayoutParameters;
            // Rows at positions 0 to 3 get bars that fill the row's height, and later rows get a
            // thin 8dp bar.
            layoutParams1.Height = position <= 3 ? LinearLayout.LayoutParams.MatchParent : (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 8, Resources.System.DisplayMetrics);
            layoutParams1.PercentLayoutInfo.WidthPercent = width1;
            // Assigning the layout parameters back to the view makes it lay out again with the new
            // width and height.
            this.BgLeft.LayoutParameters = layoutParams1;

            var layoutParams2 = (PercentRelativeLayout.LayoutParams)this.BgRight.LayoutParameters;
            layoutParams2.Height = position <= 3 ? LinearLayout.LayoutParams.MatchParent : (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 8, Resources.System.DisplayMetrics);
            layoutParams2.PercentLayoutInfo.WidthPercent = width2;
            this.BgRight.LayoutParameters = layoutParams2;
        }
    }
}
