/*
 * Turns a list of player statistics into rows for an Android RecyclerView: one header row, then
 * one row per statistic sorted by DisplayOrder. The adapter builds its row list once, in its
 * constructor. GetItemViewType reports each row's cell style, OnCreateViewHolder inflates the
 * layout for that style, and OnBindViewHolder fills the holder from the row's entity. The header's
 * count column title follows the statistic type given at construction. Stat rows load the player
 * and team logos with Picasso and fall back to bundled default images when a logo does not parse.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;
using Square.Picasso;
using Picasso = Square.Picasso.Picasso;

namespace Base.Droid
{
     /// <summary>
     /// Pairs a row's cell style with the object it shows: header rows carry a null Entity, stat
     /// rows a PlayerStatistic.
     /// </summary>
     public class PlayerStatsListItem
    {
        public PlayerStatsCellStyle CellStyle { get; set; }

        public object Entity { get; set; }
    }

    public class PlayerStatsAdapter : RecyclerView.Adapter
    {
        private readonly PlayerStatisticType _statType;

        private readonly List<PlayerStatsListItem> _items;

        /// <summary>
        /// Builds the row list once: index 0 is always the header and the sorted statistics fill
        /// 1..n, so three statistics give four rows and an empty list gives only the header.
        /// </summary>
        public PlayerStatsAdapter(IList<PlayerStatistic> stats, PlayerStatisticType statType)
        {
            // OrderBy and ToList produce a new list assigned to the parameter, so the caller's
            // list keeps its own order.
            stats = stats.OrderBy(i => i.DisplayOrder).ToList();
            _statType = statType;

            _items = new List<PlayerStatsListItem>();
            _items.Add(new PlayerStatsListItem { CellStyle = PlayerStatsCellStyle.Header, Entity = null});
            foreach (var stat in stats)
            {
                _items.Add(new PlayerStatsListItem { CellStyle = PlayerStatsCellStyle.Stat, Entity = stat });
            }
        }

        /// <summary>
        /// The cell style is returned as an int and OnCreateViewHolder casts it back, so the two
        /// must agree; a position past the end yields 0.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            var item = Find(position);
            if (item == null)
            {
                return 0;
            }

            return (int)item.CellStyle;
        }

        /// <summary>
        /// A view type matching neither style gets a bare, empty View, so such a row shows nothing.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            switch ((PlayerStatsCellStyle)viewType)
            {
                case PlayerStatsCellStyle.Header:
                    return new PlayerStatsHeaderViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PlayerStatsUnitHeader, parent, false));

                case PlayerStatsCellStyle.Stat:
                    return new PlayerStatsViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PlayerStatsUnitItem, parent, false));

                default:
                    return new DefaultEmptyViewHolder(new View(parent.Context));
            }
        }

        /// <summary>
        /// The holder is cast with as to the type for the row's style; this matches because
        /// OnCreateViewHolder created it from the same style value.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = Find(position);
            if (item == null)
            {
                return;
            }

            switch (item.CellStyle)
            {
                case PlayerStatsCellStyle.Header:
                    var headerViewHolder = holder as PlayerStatsHeaderViewHolder;
                    headerViewHolder.Title.Text = Localization.Get("player");
                    // For a type not listed below, the count title stays empty; yellow and red
                    // cards share the bookings title.
                    var countTitle = string.Empty;
                    switch (_statType)
                    {
                        case PlayerStatisticType.Goals:
                            countTitle = Localization.Get("goals_count");
                            break;
                        case PlayerStatisticType.Assists:
                            countTitle = Localization.Get("assists_count");
                            break;
                        case PlayerStatisticType.YellowCards:
                            countTitle = Localization.Get("bookings_count");
                            break;
                        case PlayerStatisticType.RedCards:
                            countTitle = Localization.Get("bookings_count");
                            break;
                    }
                    headerViewHolder.Count.Text = countTitle;
                    break;

                case PlayerStatsCellStyle.Stat:
                    var viewHolder = holder as PlayerStatsViewHolder;
                    var playerStatistic = (PlayerStatistic)item.Entity;
                    viewHolder.Rank.Text = playerStatistic.Rank.ToString();
                    viewHolder.Title.Text = playerStatistic.PlayerName;
                    // A second count above zero is appended after a plus sign, so Count 5 and
                    // Count2 2 show "5+2"; otherwise only Count is shown.
                    viewHolder.Count.Text = playerStatistic.Count2 > 0 ? $"{playerStatistic.Count}+{playerStatistic.Count2}" : playerStatistic.Count.ToString();
                    // When the logo does not parse into a photo, the default player image is set,
                    // so a recycled row does not keep a previous player's picture.
                    var photoPlayer = Photo.ParseOne(playerStatistic.PersonLogo);
                    if (photoPlayer != null && viewHolder.PlayerLogo != null)
                    {
                        Picasso.With(viewHolder.PlayerLogo.Context).Load(photoPlayer.ImageUrl).Into(viewHolder.PlayerLogo);
                    }
                    else
                    {
                        viewHolder.PlayerLogo.SetImageResource(Resource.Drawable.ic_player_default);
                    }
                    // The team logo follows the same rule, falling back to the team default image.
                    var teamPhoto = Photo.ParseOne(playerStatistic.TeamLogo);
                    if (teamPhoto != null && viewHolder.TeamLogo != null)
                    {
                        Picasso.With(viewHolder.TeamLogo.Context).Load(teamPhoto.ImageUrl).Into(viewHolder.TeamLogo);
                    }
                    else
                    {
                        viewHolder.TeamLogo?.SetImageResource(Resource.Drawable.ic_team_default_50dp);
                    }
                    break;

                default:
                    break;
            }
        }

        public override int ItemCount
        {
            get
            {
                return _items.Count;
            }
        }

        /// <summary>
        /// Skip followed by FirstOrDefault returns null for a position at or past the end instead
        /// of throwing; callers treat null as no row.
        /// </summary>
        public PlayerStatsListItem Find(int position)
        {
            return _items.Skip(position).FirstOrDefault();
        }
    }

    /// <summary>
    /// Looks up the stat row's views once per inflated layout and sets their fonts, so binding only
    /// changes text and images.
    /// </summary>
    public class PlayerStatsViewHolder : RecyclerView.ViewHolder
    {
        public TextView Rank { get; private set; }
        public ImageView PlayerLogo { get; private set; }
        public ImageView TeamLogo { get; private set; }
        public TextView Title { get; private set; }
        public TextView Count { get; private set; }

        public PlayerStatsViewHolder(View itemView) : base(itemView)
        {
            Rank = itemView.FindViewById<TextView>(Resource.Id.textViewRank);
            PlayerLogo = itemView.FindViewById<ImageView>(Resource.Id.imageViewPlayerLogo);
            TeamLogo = itemView.FindViewById<ImageView>(Resource.Id.imageViewTeamLogo);
            Title = itemView.FindViewById<TextView>(Resource.Id.textViewTitle);
            Count = itemView.FindViewById<TextView>(Resource.Id.textViewCount);

            Rank.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            Title.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            Count.SetTypeface(Font.RobotoMedium, TypefaceStyle.Normal);
        }
    }

    /// <summary>
    /// Header counterpart of PlayerStatsViewHolder, with both columns set in the
    /// DinDisplayProMedium font.
    /// </summary>
    public class PlayerStatsHeaderViewHolder : RecyclerView.ViewHolder
    {
        public TextView Title { get; private set; }
        public TextView Count { get; private set; }

        public PlayerStatsHeaderViewHolder(View itemView) : base(itemView)
        {
            Title = itemView.FindViewById<TextView>(Resource.Id.textViewTitle);
            Count = itemView.FindViewById<TextView>(Resource.Id.textViewCount);

            Title.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
            Count.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
        }
    }
}
