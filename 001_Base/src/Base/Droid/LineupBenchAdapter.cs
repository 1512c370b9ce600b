/*
 * Turns a match's bench players into a two-column RecyclerView list. The constructor splits bench
 * entries by side, sorts each side by player name and pairs them index by index into rows, with
 * one header entry in front. GetItemViewType and OnCreateViewHolder map each entry's cell style to
 * a header or item layout. OnBindViewHolder fills the header with a localized title or passes the
 * row to the item view holder. Positions are resolved through Find, so an index past the end
 * yields the Undefined style and an empty placeholder view.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android;
using Android.OS;
using Android.Runtime;
using Android.Content;
using Android.Widget;
using Android.Graphics;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;

using GalneVel.Shared;

namespace Base.Droid
{
    /// <summary>
    /// Values are cast to and from int as RecyclerView view types; Undefined (0) marks a position
    /// with no entry.
    /// </summary>
    public enum LineupBenchCellStyle
    {
        Undefined = 0,
        Header,
        Item
    }

    public class LineupBenchListItem
    {
        public LineupBenchCellStyle CellStyle { get; set; }

        /// <summary>
        /// Null for the header; a LineupBenchRow for item cells.
        /// </summary>
        public object Entity { get; set; }
    }

    /// <summary>
    /// Either side may be null when one team has fewer bench players than the other.
    /// </summary>
    public class LineupBenchRow
    {
        public MatchBench HomeItem { get; set; }

        public MatchBench AwayItem { get; set; }
    }

    public class LineupBenchAdapter : RecyclerView.Adapter
    {
        private readonly List<LineupBenchListItem> _items;

        public LineupBenchAdapter(Match match, IList<MatchBench> items)
        {
            _items = new List<LineupBenchListItem>();

            // A null or empty bench produces no header either, so ItemCount is 0 and the list
            // shows nothing.
            if (items != null && items.Any())
            {
                _items.Add(new LineupBenchListItem { CellStyle = LineupBenchCellStyle.Header, Entity = null });

                // Entries with neither flag set are left out, and an entry with both flags set
                // appears on both sides.
                var homeItems = items.Where(i => i.IsHomeTeam == true).OrderBy(i => i.PlayerName).ToList();
                var awayItems = items.Where(i => i.IsAwayTeam == true).OrderBy(i => i.PlayerName).ToList();

                // Rows run to the longer side. With 5 home and 3 away players there are 5 rows,
                // and rows 4 and 5 get a null AwayItem because FirstOrDefault finds nothing past
                // the end.
                var counts = Math.Max(homeItems.Count, awayItems.Count);
                var rows = new List<LineupBenchRow>();
                for (int i = 0; i < counts; i++)
                {
                    var homeItem = homeItems.Skip(i).FirstOrDefault();
                    var awayItem = awayItems.Skip(i).FirstOrDefault();
                    rows.Add(new LineupBenchRow { HomeItem = homeItem, AwayItem = awayItem });
                }

                foreach (var item in rows)
                {
                    _items.Add(new LineupBenchListItem { CellStyle = LineupBenchCellStyle.Item, Entity = item });
                }
            }
        }

        public override int GetItemViewType(int position)
        {
            var item = this.Find(position);
            if (item == null)
            {
                return (int)LineupBenchCellStyle.Undefined;
            }

            return (int)item.CellStyle;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            switch ((LineupBenchCellStyle)viewType)
            {
                case LineupBenchCellStyle.Header:
                    {
                        return new LineupBenchHeaderViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.LineupBenchUnitHeader, parent, false));
                    }

                case LineupBenchCellStyle.Item:
                    {
                        return new LineupBenchItemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.LineupBenchUnitItem, parent, false));
                    }
            }

            // Reached for the Undefined (0) view type, which GetItemViewType returns when Find has
            // no entry.
            return new DefaultEmptyViewHolder(new View(parent.Context));
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = this.Find(position);
            if (item == null)
            {
                return;
            }

            switch (item.CellStyle)
            {
                case LineupBenchCellStyle.Header:
                    {
                        var viewHolder = holder as LineupBenchHeaderViewHolder;
                        viewHolder.Title.Text = Localization.Get("reserve");
                        break;
                    }

                case LineupBenchCellStyle.Item:
                    {
                        var viewHolder = holder as LineupBenchItemViewHolder;
                        viewHolder.Bind((LineupBenchRow)item.Entity);
                        break;
                    }
            }
        }

        public override int ItemCount => _items.Count;

        /// <summary>
        /// Walks the list with Skip, so a position at or beyond the count returns null rather than
        /// throwing.
        /// </summary>
        public LineupBenchListItem Find(int position)
        {
            return _items.Skip(position).FirstOrDefault();
        }
    }

    public class LineupBenchHeaderViewHolder : RecyclerView.ViewHolder
    {
        public TextView Title { get; private set; }

        public LineupBenchHeaderViewHolder(View itemView) : base(itemView)
        {
            this.Title = itemView.FindViewById<TextView>(Resource.Id.textViewTitle);
            this.Title.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
        }
    }
}
