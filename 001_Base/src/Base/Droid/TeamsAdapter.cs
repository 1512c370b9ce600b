/*
 * Binds a list of teams to a RecyclerView in one of two row styles: a plain team row with rating
 * and likes count, or a selector row with a check mark. The constructor sorts the teams by name
 * and wraps each in a TeamsListItem tagged with the style chosen by isTeamSelector, so every row
 * of one adapter shares a style. That style doubles as the view type. GetItemViewType returns it,
 * OnCreateViewHolder picks the layout and holder from it, and OnBindViewHolder casts back to the
 * matching holder. Holders report clicks through a callback, which the adapter forwards as
 * ItemClick with the row's layout position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Square.Picasso;
using GalneVel.Shared;

namespace Base.Droid
{
    public class TeamsAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Raised for clicks from either holder type; with no subscribers, clicks are dropped.
        /// </summary>
        public event EventHandler<ClickParameters> ItemClick;

        private List<TeamsListItem> _items;

        public TeamsAdapter(IList<Team> teams, bool isTeamSelector = false)
        {
            // OrderBy is stable, and ToList builds a new sorted list, so the caller's list keeps
            // its order. For example, names B, A become A, B.
            teams = teams.OrderBy(i => i.Name).ToList();

            _items = new List<TeamsListItem>();

            foreach (var team in teams)
            {
                _items.Add(new TeamsListItem
                {
                    CellStyle = isTeamSelector ? TeamsCellStyle.TeamSelector : TeamsCellStyle.Team,
                    Entity = team
                });
            }
        }

        public override int GetItemViewType(int position)
        {
            var item = Find(position);
            // Empty is returned only when Find gives null, that is, for a position past the end.
            return item == null ? (int)TeamsCellStyle.Empty : (int)item.CellStyle;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            switch ((TeamsCellStyle)viewType)
            {
                case TeamsCellStyle.Team:
                    return new TeamItemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.TeamsUnitItem, parent, false), OnClick);
                case TeamsCellStyle.TeamSelector:
                    return new TeamSelectorItemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.TeamSelectorUnitItem, parent, false), OnClick);
            }
            // Any other view type, including Empty, gets a blank placeholder view.
            return new DefaultEmptyViewHolder(new View(parent.Context));
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = Find(position);

            if (item != null)
            {
                // The style tag decides the cast, so it must match the holder created for the same
                // view type.
                switch (item.CellStyle)
                {
                    case TeamsCellStyle.Team:
                        var teamItemHolder = holder as TeamItemViewHolder;
                        teamItemHolder.Bind((Team)item.Entity);
                        break;
                    case TeamsCellStyle.TeamSelector:
                        var teamSelectorItemHolder = holder as TeamSelectorItemViewHolder;
                        var team = (Team)item.Entity;
                        teamSelectorItemHolder.Bind(team);
                        break;
                }
            }
        }

        public override int ItemCount
        {
            get { return _items.Count; }
        }

        public TeamsListItem Find(int position)
        {
            // Skip with FirstOrDefault returns null instead of throwing when the position is past
            // the end; for example, position 5 in a 3-item list gives null.
            return _items.Skip(position).FirstOrDefault();
        }

        void OnClick(ClickParameters clickParameters)
        {
            if (ItemClick != null)
            {
                ItemClick(this, clickParameters);
            }
        }
    }

    /// <summary>
    /// Holder for plain-style rows: name, rating, likes count, logo and a bell icon.
    /// </summary>
    public class TeamItemViewHolder : RecyclerView.ViewHolder
    {
        public ImageView Image { get; private set; }
        public TextView TeamName { get; private set; }
        public TextView FifaRating { get; private set; }
        public TextView FavCount { get; private set; }
        public ImageView ImageFav { get; private set; }

        public TeamItemViewHolder(View itemView, Action<ClickParameters> listener) : base(itemView)
        {
            Image = itemView.FindViewById<ImageView>(Resource.Id.imageView);
            TeamName = itemView.FindViewById<TextView>(Resource.Id.textViewTeamName);
            FifaRating = itemView.FindViewById<TextView>(Resource.Id.textViewFifaRating);
            FavCount = itemView.FindViewById<TextView>(Resource.Id.textViewFavCount);
            ImageFav = itemView.FindViewById<ImageView>(Resource.Id.imageFav);

            // A tap on the row sends ItemId 1 and a tap on the bell sends ItemId 0, so handlers
            // can tell them apart. LayoutPosition is read at click time, so it is the row's
            // current place.
            itemView.Click += (sender, e) => listener(new ClickParameters
            {
                Position = base.LayoutPosition,
                ItemId = 1
            });

			ImageFav.Click += (sender, e) => listener(new ClickParameters
            {
                Position = base.LayoutPosition,
                ItemId = 0
            });

			TeamName.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			FifaRating.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			FavCount.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
        }

        public void Bind(Team team)
        {
            TeamName.Text = team.Name;
            // A null or empty rating shows a dash after the localized label.
            FifaRating.Text = string.Format("{0}: {1}", Localization.Get("fifa_rating"), !string.IsNullOrEmpty(team.RatingFifa) ? team.RatingFifa : "-");
            FavCount.Text = StringUtil.FormatLikesCount(team.LikesCount);

            // When the logo does not parse to a photo, the default team image is used.
            var logo = Photo.ParseOne(team.Logo);

            if (logo != null && Image != null)
            {
                Picasso.With(Image.Context).Load(logo.ImageUrl).Into(Image);
            }
            else
            {
                Image.SetImageResource(Resource.Drawable.ic_team_default_50dp);
            }

            // A null favourites set counts as not favourite.
            var isFavorite = Settings.FavoriteTeams != null && Settings.FavoriteTeams.Contains(team.Alias);
            if (!isFavorite)
            {
                ImageFav.SetImageResource(Resource.Drawable.ic_notifications_none_white_24dp);
                // Non-favourites get a grey bell, while favourites get a bell tinted with the
                // primary colour.
                ImageFav.SetColorFilter(Android.Graphics.Color.Rgb(183, 183, 183));
            }
            else
            {
                ImageFav.SetImageResource(Resource.Drawable.ic_notifications_white_24dp);
                ImageFav.SetColorFilter(GalneVel.Shared.Color.FromResource(Resource.Color.ColorPrimary));
            }
        }
    }

    /// <summary>
    /// Holder for selector rows; its click carries only the position, with no ItemId.
    /// </summary>
    public class TeamSelectorItemViewHolder : RecyclerView.ViewHolder
    {
        public ImageView Image { get; private set; }
        public TextView TeamName { get; private set; }
        public ImageView ImageFav { get; private set; }

        public TeamSelectorItemViewHolder(View itemView, Action<ClickParameters> listener) : base(itemView)
        {
            Image = itemView.FindViewById<ImageView>(Resource.Id.imageView);
            TeamName = itemView.FindViewById<TextView>(Resource.Id.textView);
            ImageFav = itemView.FindViewById<ImageView>(Resource.Id.imageFav);

            itemView.Click += (sender, e) => listener(new ClickParameters
            {
                Position = base.LayoutPosition
            });

            TeamName.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
        }

        public void Bind(Team team)
        {
            TeamName.Text = team.Name;

            var logo = Photo.ParseOne(team.Logo);

            if (logo != null && Image != null)
            {
                Picasso.With(Image.Context).Load(logo.ImageUrl).Into(Image);
            }
            else
            {
                Image.SetImageResource(Resource.Drawable.ic_team_default_50dp);
            }

            var isFavorite = Settings.FavoriteTeams != null && Settings.FavoriteTeams.Contains(team.Alias);
            if (isFavorite)
            {
                // Favourites get a translucent white background with alpha 51 of 255, about 20
                // percent. Others get black with alpha 25, about 10 percent.
                ItemView.SetBackgroundColor(Android.Graphics.Color.Argb(51, 255, 255, 255));
                ImageFav.SetImageResource(Resource.Drawable.ic_select_team_checked_w_22dp);
            }
            else
            {
                ItemView.SetBackgroundColor(Android.Graphics.Color.Argb(25, 0, 0, 0));
                ImageFav.SetImageResource(Resource.Drawable.ic_select_team_default_w_22dp);
            }
        }
    }
}
