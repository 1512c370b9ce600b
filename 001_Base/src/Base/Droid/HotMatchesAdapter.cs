/*
 * Feeds the hot-matches carousel with one MatchUnitItemViewHolder per match, all using a single
 * view type, and reduces each click to the clicked match's position in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V7.Widget;
using Android.Views;
using GalneVel.Shared;

namespace Base.Droid
{
    public class HotMatchesAdapter : RecyclerView.Adapter
    {
        public event EventHandler<int> ItemClick;

        private IList<Match> _hotMatches;

        public HotMatchesAdapter(IList<Match> hotMatches)
        {
            _hotMatches = hotMatches;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MatchUnitItem, parent, false);
            return new MatchUnitItemViewHolder(view, OnClick);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var match = Find(position);
            if (match != null)
            {
                var viewHolder = holder as MatchUnitItemViewHolder;
                viewHolder.Bind(match);
            }
        }

        public override int ItemCount => _hotMatches.Count;

        /// <summary>
        /// Returns null past the end, in which case OnBindViewHolder binds nothing.
        /// </summary>
        private Match Find(int position)
        {
            return _hotMatches.Skip(position).FirstOrDefault();
        }

        /// <summary>
        /// Only Position is passed on; FeedMatchesViewHolder turns it back into
        /// ClickParameters.ItemId alongside the outer cell's position.
        /// </summary>
        private void OnClick(ClickParameters clickParameters)
        {
            ItemClick?.Invoke(this, clickParameters.Position);
        }
    }
}
