/*
 * Turns a flat list of squad members into a RecyclerView list grouped by Position, with a header
 * row in front of each non-empty group. The constructor builds the whole row list once.
 * GetItemViewType and OnBindViewHolder both read it through Find. The CellStyle stored on each row
 * picks the view holder made in OnCreateViewHolder and decides how that row is bound.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Support.V7.Widget;
using Android.Views;
using GalneVel.Shared;
using Square.Picasso;
using Localization = GalneVel.Shared.Localization;

namespace Base.Droid
{
    /// <summary>
    /// One row of the list. CellStyle says how to draw it, and Entity holds a string for Header
    /// rows or a TeamSquadMember for SquadMember rows, which OnBindViewHolder casts back.
    /// </summary>
    public class SquadListItem
    {
        public SquadCellStyle CellStyle { get; set; }
        public object Entity { get; set; }
    }

    public class SharedSquadAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Filled only in the constructor, so ItemCount and positions stay fixed for the adapter's
        /// life; new data needs a new adapter.
        /// </summary>
        private List<SquadListItem> _items;

        public SharedSquadAdapter(IList<TeamSquadMember> squadMembers)
        {
            _items = new List<SquadListItem>();

            // Each group keeps the members with one Position value, sorted by Name; Number only
            // orders members with equal names. Members whose Position is not 20, 40, 30 or 10 fall
            // into no group and are not shown.
            IList<TeamSquadMember> goalkeepers = squadMembers.Where(i => i.Position == 20).OrderBy(i => i.Name).ThenBy(i => i.Number).ToList();
            IList<TeamSquadMember> defenders = squadMembers.Where(i => i.Position == 40).OrderBy(i => i.Name).ThenBy(i => i.Number).ToList();
            IList<TeamSquadMember> midfielders = squadMembers.Where(i => i.Position == 30).OrderBy(i => i.Name).ThenBy(i => i.Number).ToList();
            IList<TeamSquadMember> forwards = squadMembers.Where(i => i.Position == 10).OrderBy(i => i.Name).ThenBy(i => i.Number).ToList();

            // Groups are added in the order of these blocks, not by Position value, and an empty
            // group adds no header. Example: 2 goalkeepers, no defenders, 3 midfielders and 1
            // forward give 9 rows: header, 2 members, header, 3 members, header, 1 member.
            if (goalkeepers.Count > 0)
            {
                _items.Add(new SquadListItem() { CellStyle = SquadCellStyle.Header, Entity = Localization.Get("goalkeepers") });
                foreach (var goalkeeper in goalkeepers)
                {
                    _items.Add(new SquadListItem() { CellStyle = SquadCellStyle.SquadMember, Entity = goalkeeper });
                }
            }

            if (defenders.Count > 0)
            {
                _items.Add(new SquadListItem() { CellStyle = SquadCellStyle.Header, Entity = Localization.Get("defenders") });
                foreach (var defender in defenders)
                {
                    _items.Add(new SquadListItem() { CellStyle = SquadCellStyle.SquadMember, Entity = defender });
                }
            }

            if (midfielders.Count > 0)
            {
                _items.Add(new SquadListItem() { CellStyle = SquadCellStyle.Header, Entity = Localization.Get("midfielders") });
                foreach (var midfielder in midfielders)
                {
                    _items.Add(new SquadListItem() { CellStyle = SquadCellStyle.SquadMember, Entity = midfielder });
                }
            }

            if (forwards.Count > 0)
            {
                _items.Add(new SquadListItem() { CellStyle = SquadCellStyle.Header, Entity = Localization.Get("forwards") });
                foreach (var forward in forwards)
                {
                    _items.Add(new SquadListItem() { CellStyle = SquadCellStyle.SquadMember, Entity = forward });
                }
            }
        }

        public override int GetItemViewType(int position)
        {
            // Find returns null for a position past the end, and that case reports view type 0;
            // otherwise the CellStyle value is the view type.
            SquadListItem listItem = Find(position);
            if (listItem == null) return 0;
            return (int)listItem.CellStyle;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            switch ((SquadCellStyle)viewType)
            {
                case SquadCellStyle.Header:
                    return new SquadHeaderViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.SquadUnitHeader, parent, false));
                case SquadCellStyle.SquadMember:
                    return new SquadItemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.SquadUnitItem, parent, false));
                // Any view type other than Header or SquadMember gets a bare empty View, so the
                // list still has a holder to place.
                default:
                    return new DefaultEmptyViewHolder(new View(parent.Context));
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            SquadListItem listItem = Find(position);

            if (listItem != null)
            {
                switch (listItem.CellStyle)
                {
                    case SquadCellStyle.Header:
                        SquadHeaderViewHolder headerHolder = holder as SquadHeaderViewHolder;
                        // Header rows always hold the string added in the constructor, so this
                        // cast matches. The weight and height column titles are localized
                        // one-letter labels.
                        string headerTitle = (string)listItem.Entity;
                        headerHolder.Title.Text = headerTitle;
                        headerHolder.Weight.Text = Localization.Get("weight_one_letter");
                        headerHolder.Height.Text = Localization.Get("height_one_letter");
                        break;
                    case SquadCellStyle.SquadMember:
                        SquadItemViewHolder squadItemViewHolder = holder as SquadItemViewHolder;
                        TeamSquadMember squadMember = (TeamSquadMember)listItem.Entity;
                        // Number, Weight and Height show "-" when zero or negative, and the number
                        // itself otherwise.
                        squadItemViewHolder.Number.Text = squadMember.Number > 0 ? squadMember.Number.ToString() : "-";
                        squadItemViewHolder.Name.Text = squadMember.Name;
                        // When Photo.ParseOne gives a result, Picasso fetches its ImageUrl into
                        // the ImageView; otherwise the default player drawable is set.
                        var logo = Photo.ParseOne(squadMember.Logo);
                        if (logo != null && squadItemViewHolder.Photo != null)
                        {
                            Picasso.With(squadItemViewHolder.Photo.Context).Load(logo.ImageUrl).Into(squadItemViewHolder.Photo);
                        }
                        else
                        {
                            squadItemViewHolder.Photo.SetImageResource(Resource.Drawable.ic_player_default);
                        }
                        squadItemViewHolder.Weight.Text = squadMember.Weight > 0 ? squadMember.Weight.ToString() : "-";
                        squadItemViewHolder.Height.Text = squadMember.Height > 0 ? squadMember.Height.ToString() : "-";
                        break;
                }
            }
        }

        public override int ItemCount
        {
            get { return _items.Count; }
        }

        public SquadListItem Find(int position)
        {
            // Skip walks the list up to position, and FirstOrDefault yields null when position is
            // at or past the end.
            return _items.Skip(position).FirstOrDefault();
        }
    }
}
