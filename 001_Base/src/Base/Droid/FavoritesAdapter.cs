/*
 * Turns lists of teams and competitions into one flat list of rows and shows them in a
 * RecyclerView, using the cards from the shared data layer. The constructor sorts each list by
 * name and places the two groups in an order that depends on the page type, adding header or blank
 * spacer rows between them. Each row's CellStyle is the RecyclerView view type, so the same style
 * picks the view holder class and layout when a row is created, and picks the cast of Entity when
 * it is bound. Holders report taps by layout position through the adapter's ItemClick event, and
 * the subscriber turns the position back into a row with Find. The favourite marks are read from
 * Settings each time a row is bound, so a change to Settings only shows once that row is bound
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;
using Square.Picasso;
using Color = Android.Graphics.Color;

namespace Base.Droid
{
    public class FavoritesAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Raised with the tapped row's layout position. Header rows do not raise it, because their
        /// holders attach no click handler.
        /// </summary>
        public event EventHandler<ClickParameters> ItemClick;

        /// <summary>
        /// Rows in display order: RecyclerView position i is _items[i]. The list is filled once in
        /// the constructor and not changed afterwards.
        /// </summary>
        List<FavoritesListItem> _items;
        /// <summary>
        /// Kept for binding, because the team and competition rows draw their action icon
        /// differently on each page type.
        /// </summary>
        private FavoritesPageType _pageType;

        /// <summary>
        /// When isInitial is true, every row uses the Initial variant of its style. A null or empty
        /// list adds no rows, so two empty lists, or a page type other than the three handled
        /// below, give an empty adapter.
        /// </summary>
        public FavoritesAdapter(List<Competition> competitions, List<Team> teams, FavoritesPageType pageType, bool isInitial = false)
        {
            _pageType = pageType;

            _items = new List<FavoritesListItem> ();

            List<FavoritesListItem> teamsItems = new List<FavoritesListItem> ();
            List<FavoritesListItem> competitionsItems = new List<FavoritesListItem> ();

            if (teams != null && teams.Any()) {
                // OrderBy is stable, so teams with equal names keep their input order. ToList
                // makes a new list and assigns it to the parameter, so the caller's list is not
                // reordered.
                teams = teams.OrderBy (i => i.Name).ToList ();

                foreach (Team team in teams) {
                    teamsItems.Add (new FavoritesListItem () {
                        CellStyle = isInitial ? FavoritesCellStyle.TeamInitial : FavoritesCellStyle.Team,
                        Entity = team
                    });
                }
            }

            if (competitions != null && competitions.Any()) {
                competitions = competitions.OrderBy (i => i.Name).ToList ();

                foreach (Competition competition in competitions) {
                    competitionsItems.Add (new FavoritesListItem () {
                        CellStyle = isInitial ? FavoritesCellStyle.CompetitionInitial : FavoritesCellStyle.Competition,
                        Entity = competition
                    });
                }
            }

            // Competitions page: a team header and the teams come first, then the competitions,
            // which get a header only in initial mode. Example: 2 teams and 3 competitions with
            // isInitial give 7 rows (header, 2 teams, header, 3 competitions); without isInitial
            // they give 6 rows.
            if (pageType == FavoritesPageType.CompetitionsList) {
                if (teamsItems.Count > 0) {
                    _items.Add (new FavoritesListItem () {
                        CellStyle = isInitial ? FavoritesCellStyle.HeaderInitial : FavoritesCellStyle.Header,
                        Entity = Localization.Get ("popular_teams")
                    });

                    _items.AddRange (teamsItems);
                }

                if (competitionsItems.Count > 0) {
                    if (isInitial) {
                        _items.Add (new FavoritesListItem () {
                            CellStyle = FavoritesCellStyle.HeaderInitial,
                            Entity = Localization.Get ("all_tournaments_and_teams")
                        });
                    }

                    _items.AddRange (competitionsItems);
                }
            } else if (pageType == FavoritesPageType.TeamsList) {
                // Teams page: the competitions are framed by blank spacer headers, and the teams
                // follow with no header. Example: 1 competition and 4 teams give spacer,
                // competition, spacer and 4 teams, which is 7 rows.
                if (competitionsItems.Count > 0) {
                    // add space between elements
                    _items.Add (new FavoritesListItem () {
                        CellStyle = isInitial ? FavoritesCellStyle.HeaderInitial : FavoritesCellStyle.Header,
                        Entity = string.Empty
                    });

                    _items.AddRange (competitionsItems);

                    // add space between elements
                    _items.Add (new FavoritesListItem () {
                        CellStyle = isInitial ? FavoritesCellStyle.HeaderInitial : FavoritesCellStyle.Header,
                        Entity = string.Empty
                    });
                }
                if (teamsItems.Count > 0) {
                    _items.AddRange (teamsItems);
                }
            } else if (pageType == FavoritesPageType.Tabs) {
                // Tabs page: competitions come first and teams second, each group under its own
                // labelled header and only when it is non-empty.
                if (competitionsItems.Count > 0) {
                    _items.Add (new FavoritesListItem () {
                        CellStyle = isInitial ? FavoritesCellStyle.HeaderInitial : FavoritesCellStyle.Header,
                        Entity = Localization.Get ("tournaments")
                    });

                    _items.AddRange (competitionsItems);
                }

                if (teamsItems.Count > 0) {
                    _items.Add (new FavoritesListItem () {
                        CellStyle = isInitial ? FavoritesCellStyle.HeaderInitial : FavoritesCellStyle.Header,
                        Entity = Localization.Get ("teams")
                    });

                    _items.AddRange (teamsItems);
                }
            }
        }

        /// <summary>
        /// A position with no row reports the Competition type instead of throwing, so the lookup
        /// never fails here.
        /// </summary>
        public override int GetItemViewType (int position)
        {
            FavoritesListItem item = Find (position);
            if (item == null) {
                return (int)FavoritesCellStyle.Competition;
            } else {
                return (int)item.CellStyle;
            }
        }

        /// <summary>
        /// viewType is a CellStyle value from GetItemViewType. Team and Competition rows inflate
        /// the same FavUnitItem layout but use different holder classes. An unknown value gets an
        /// empty placeholder view.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder (ViewGroup parent, int viewType)
        {
            switch ((FavoritesCellStyle)viewType) {
                case FavoritesCellStyle.Header:
                    return new FavoritesHeaderViewHolder (LayoutInflater.From (parent.Context).Inflate (Resource.Layout.FavUnitHeader, parent, false), OnClick);
                case FavoritesCellStyle.HeaderInitial:
                    return new FavoritesHeaderInitialViewHolder (LayoutInflater.From (parent.Context).Inflate (Resource.Layout.FavUnitHeaderInitial, parent, false), OnClick);
                case FavoritesCellStyle.Team:
                    return new FavoritesTeamViewHolder (LayoutInflater.From (parent.Context).Inflate (Resource.Layout.FavUnitItem, parent, false), OnClick);
                case FavoritesCellStyle.TeamInitial:
                    return new FavoritesTeamInitialViewHolder (LayoutInflater.From (parent.Context).Inflate (Resource.Layout.TeamSelectorUnitItem, parent, false), OnClick);
                case FavoritesCellStyle.Competition:
                    return new FavoritesCompetitionViewHolder (LayoutInflater.From (parent.Context).Inflate (Resource.Layout.FavUnitItem, parent, false), OnClick);
                case FavoritesCellStyle.CompetitionInitial:
                    return new FavoritesCompetitionInitialViewHolder (LayoutInflater.From (parent.Context).Inflate (Resource.Layout.FavUnitCompetitionInitial, parent, false), OnClick);
                default:
                    return new DefaultEmptyViewHolder (new View(parent.Context));
            }
        }

        /// <summary>
        /// The holder was created for the same CellStyle, so each as-cast matches its case. If the
        /// styles did not match, the cast would give null and the Bind call would throw.
        /// </summary>
        public override void OnBindViewHolder (RecyclerView.ViewHolder holder, int position)
        {
            FavoritesListItem item = Find (position);

            if (item != null)
            {
                switch (item.CellStyle)
                {
                    case FavoritesCellStyle.Team:
                        var teamViewHolder = holder as FavoritesTeamViewHolder;
                        Team team = (Team)item.Entity;
                        teamViewHolder.Bind(team, _pageType);
                        break;

                    case FavoritesCellStyle.TeamInitial:
                        var teamInitialViewHolder = holder as FavoritesTeamInitialViewHolder;
                        Team teamInitial = (Team)item.Entity;
                        teamInitialViewHolder.Bind(teamInitial);
                        break;

                    case FavoritesCellStyle.Competition:
                        var competitionViewHolder = holder as FavoritesCompetitionViewHolder;
                        Competition competition = (Competition)item.Entity;
                        competitionViewHolder.Bind(competition, _pageType);
                        break;

                    case FavoritesCellStyle.CompetitionInitial:
                        var competitionInitialViewHolder = holder as FavoritesCompetitionInitialViewHolder;
                        Competition competitionInitial = (Competition)item.Entity;
                        // An initial competition row shows the favourite toggle only on the teams
                        // page. On the other pages it shows a navigation arrow instead.
                        competitionInitialViewHolder.Bind(competitionInitial, _pageType == FavoritesPageType.TeamsList);
                        break;

                    case FavoritesCellStyle.Header:
                        var headerViewHolder = holder as FavoritesHeaderViewHolder;
                        String title = (string)item.Entity;
                        headerViewHolder.Bind(title);
                        break;

                    case FavoritesCellStyle.HeaderInitial:
                        var initialHeaderViewHolder = holder as FavoritesHeaderInitialViewHolder;
                        String initialTitle = (string)item.Entity;
                        initialHeaderViewHolder.Bind(initialTitle);
                        break;
                }
            }
        }

        public override int ItemCount
        {
            get { return _items.Count;  }
        }

        /// <summary>
        /// Walks the list with Skip, so a position past the end returns null. A negative position
        /// returns the first row, because Skip treats any count of zero or less as zero.
        /// </summary>
        public FavoritesListItem Find(int position)
        {
            return _items.Skip (position).FirstOrDefault();
        }

        /// <summary>
        /// Passes holder clicks on to ItemClick subscribers, and does nothing when there are none.
        /// </summary>
        void OnClick (ClickParameters clickParameters)
        {
            if (ItemClick != null)
                ItemClick (this, clickParameters);
        }
    }

    /// <summary>
    /// Holder for a normal team row: logo, name, and an action icon that depends on the page type.
    /// </summary>
    public class FavoritesTeamViewHolder : RecyclerView.ViewHolder
    {
        public ImageView Logo { get; private set; }
        public TextView Title { get; private set; }

        public ImageView ImageAction { get; private set; }

        public FavoritesTeamViewHolder (View itemView, Action<ClickParameters> listener) : base (itemView)
        {
            Logo = itemView.FindViewById<ImageView> (Resource.Id.imageLogo);
            Title = itemView.FindViewById<TextView> (Resource.Id.textViewTitle);
            ImageAction = itemView.FindViewById<ImageView> (Resource.Id.imageAction);

            // LayoutPosition is read when the tap happens, not when the holder is built, so a
            // recycled holder reports the row it currently shows.
            itemView.Click += (sender, e) => listener (new ClickParameters(){ Position = LayoutPosition });

            Title.SetTypeface (Font.RobotoRegular, TypefaceStyle.Normal);
        }

        public void Bind (Team team, FavoritesPageType pageType)
        {
            Title.Text = team.Name;

            // A logo that cannot be parsed into a photo falls back to the default team drawable.
            // Otherwise the image is loaded asynchronously into the ImageView.
            Photo photo = Photo.ParseOne (team.Logo);
            if (photo != null && Logo != null) {
                Picasso.With (Logo.Context).Load (photo.ImageUrl).Into (Logo);
            } else {
                Logo.SetImageResource (Resource.Drawable.ic_team_default_50dp);
            }

            // On the Tabs page the action icon is hidden. On any other page it shows whether the
            // team's alias is in Settings.FavoriteTeams, and a null favourites list counts as not
            // a favourite.
            if (pageType != FavoritesPageType.Tabs) {
                ImageAction.Visibility = ViewStates.Visible;

                bool isFavorite = Settings.FavoriteTeams != null && Settings.FavoriteTeams.Contains (team.Alias);

                // Clears any tint before the icon is chosen, so the drawable shows its own colours
                // on either background.
                ImageAction.SetColorFilter (Color.Transparent);

                if (!isFavorite) {
                    ImageAction.SetImageResource (Resource.Drawable.ic_select_favs);
                    ImageAction.SetBackgroundColor (Color.White);
                } else {
                    ImageAction.SetImageResource (Resource.Drawable.ic_select_favs_sel);
                    ImageAction.SetBackgroundResource (Resource.Color.ColorPrimary);
                }
            } else {
                ImageAction.Visibility = ViewStates.Gone;
            }
        }
    }

    /// <summary>
    /// Holder for a team row in initial mode. It shows selection through a tinted row background
    /// and a check icon instead of an action button.
    /// </summary>
    public class FavoritesTeamInitialViewHolder : RecyclerView.ViewHolder
    {
        public ImageView Image { get; private set; }
        public TextView TeamName { get; private set; }
        public ImageView ImageFav { get; private set; }

        public FavoritesTeamInitialViewHolder (View itemView, Action<ClickParameters> listener) : base (itemView)
        {
            Image = itemView.FindViewById<ImageView> (Resource.Id.imageView);
            TeamName = itemView.FindViewById<TextView> (Resource.Id.textView);
            ImageFav = itemView.FindViewById<ImageView> (Resource.Id.imageFav);

            itemView.Click += (sender, e) => listener (new ClickParameters() { Position = LayoutPosition });

            TeamName.SetTypeface (Font.RobotoRegular, TypefaceStyle.Normal);
        }

        public void Bind (Team team)
        {
            TeamName.Text = team.Name;

            Photo photo = Photo.ParseOne (team.Logo);
            if (photo != null && Image != null) {
                Picasso.With (Image.Context).Load (photo.ImageUrl).Into (Image);
            } else {
                Image.SetImageResource (Resource.Drawable.ic_team_default_50dp);
            }

            if (Settings.FavoriteTeams != null && Settings.FavoriteTeams.Contains(team.Alias))
            {
                // The alpha is 51 of 255, about 20%, so a selected team gets a faint white wash.
                // Unselected rows use alpha 25, about 10% black.
                ItemView.SetBackgroundColor(Android.Graphics.Color.Argb(51,255,255,255));
                ImageFav.SetImageResource(Resource.Drawable.ic_select_team_checked_w_22dp);
            } else {
                ItemView.SetBackgroundColor(Android.Graphics.Color.Argb(25,0,0,0));
                ImageFav.SetImageResource(Resource.Drawable.ic_select_team_default_w_22dp);
            }
        }
    }

    /// <summary>
    /// Holder for a normal competition row. Its title joins area and name, so area "England" and
    /// name "Premier League" give "England. Premier League".
    /// </summary>
    public class FavoritesCompetitionViewHolder : RecyclerView.ViewHolder
    {
        public ImageView Logo { get; private set; }
        public TextView Title { get; private set; }

        public ImageView ImageAction { get; private set; }

        public FavoritesCompetitionViewHolder (View itemView, Action<ClickParameters> listener) : base (itemView)
        {
            Logo = itemView.FindViewById<ImageView> (Resource.Id.imageLogo);
            Title = itemView.FindViewById<TextView> (Resource.Id.textViewTitle);
            ImageAction = itemView.FindViewById<ImageView> (Resource.Id.imageAction);

            itemView.Click += (sender, e) => listener (new ClickParameters(){ Position = LayoutPosition });

            Title.SetTypeface (Font.RobotoRegular, TypefaceStyle.Normal);
        }

        public void Bind (Competition item, FavoritesPageType pageType)
        {
            Title.Text = string.Format("{0}. {1}", item.AreaName, item.Name);

            Photo photo = Photo.ParseOne (item.Logo);
            if (photo != null && Logo != null) {
                Picasso.With (Logo.Context).Load (photo.ImageUrl).Into (Logo);
            } else {
                Logo.SetImageResource (Resource.Drawable.ic_team_default_50dp);
            }

            // There are three cases. Tabs hides the icon, CompetitionsList shows a grey-tinted
            // arrow, and TeamsList shows the favourite toggle keyed by the competition alias in
            // Settings.FavoriteCompetitions.
            if (pageType == FavoritesPageType.Tabs) {
                ImageAction.Visibility = ViewStates.Gone;
            } else {
                if (pageType == FavoritesPageType.CompetitionsList) {
                    ImageAction.Visibility = ViewStates.Visible;
                    ImageAction.SetImageResource (Resource.Drawable.ic_keyboard_arrow_right_white_24dp);
                    ImageAction.SetColorFilter ((Color)GalneVel.Shared.Color.FromHex (0xb7b7b7));
                }

                if (pageType == FavoritesPageType.TeamsList) {
                    ImageAction.Visibility = ViewStates.Visible;

                    bool isFavorite = Settings.FavoriteCompetitions != null && Settings.FavoriteCompetitions.Contains (item.Alias);

                    // The tint set on the CompetitionsList branch is cleared here, so the
                    // favourite icons show their own colours.
                    ImageAction.SetColorFilter (Color.Transparent);

                    if (!isFavorite) {
                        ImageAction.SetImageResource (Resource.Drawable.ic_select_favs);
                        ImageAction.SetBackgroundColor (Color.White);
                    } else {
                        ImageAction.SetImageResource (Resource.Drawable.ic_select_favs_sel);
                        ImageAction.SetBackgroundResource (Resource.Color.ColorPrimary);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holder for a competition row in initial mode. It has both a favourite check and an arrow,
    /// and exactly one of them is visible after Bind.
    /// </summary>
    public class FavoritesCompetitionInitialViewHolder : RecyclerView.ViewHolder
    {
        public ImageView Image { get; private set; }
        public TextView Title { get; private set; }
        public ImageView ImageFav { get; private set; }
        public ImageView ImageArrow { get; private set; }

        public FavoritesCompetitionInitialViewHolder (View itemView, Action<ClickParameters> listener) : base (itemView)
        {
            Image = itemView.FindViewById<ImageView> (Resource.Id.imageView);
            Title = itemView.FindViewById<TextView> (Resource.Id.textView);
            ImageFav = itemView.FindViewById<ImageView> (Resource.Id.imageFav);
            ImageArrow = itemView.FindViewById<ImageView> (Resource.Id.imageArrow);

            itemView.Click += (sender, e) => listener (new ClickParameters() { Position = LayoutPosition });

            Title.SetTypeface (Font.RobotoRegular, TypefaceStyle.Normal);
        }

        public void Bind (Competition competition, bool isSelectable)
        {
            Title.Text = string.Format("{0}. {1}", competition.AreaName, competition.Name);

            Photo photo = Photo.ParseOne (competition.Logo);
            if (photo != null && Image != null) {
                Picasso.With (Image.Context).Load (photo.ImageUrl).Into (Image);
            } else {
                Image.SetImageResource (Resource.Drawable.ic_team_default_50dp);
            }

            // A selectable row shows the check and a background based on whether the competition
            // is a favourite. A non-selectable row always gets the unselected background, shows
            // the arrow and hides the check.
            if (isSelectable) {
                ImageFav.Visibility = ViewStates.Visible;
                ImageArrow.Visibility = ViewStates.Gone;

                if (Settings.FavoriteCompetitions != null && Settings.FavoriteCompetitions.Contains (competition.Alias)) {
                    ItemView.SetBackgroundColor (Android.Graphics.Color.Argb (51, 255, 255, 255));
                    ImageFav.SetImageResource (Resource.Drawable.ic_select_team_checked_w_22dp);
                } else {
                    ItemView.SetBackgroundColor (Android.Graphics.Color.Argb (25, 0, 0, 0));
                    ImageFav.SetImageResource (Resource.Drawable.ic_select_team_default_w_22dp);
                }
            } else {
                ItemView.SetBackgroundColor (Android.Graphics.Color.Argb (25, 0, 0, 0));

                ImageFav.Visibility = ViewStates.Gone;
                ImageArrow.Visibility = ViewStates.Visible;
            }
        }
    }

    /// <summary>
    /// Header for initial-mode lists. It reads the textView id and uses the Roboto face, and an
    /// empty title draws a blank spacer.
    /// </summary>
    public class FavoritesHeaderInitialViewHolder : RecyclerView.ViewHolder
    {
        public TextView Title { get; private set; }

        public FavoritesHeaderInitialViewHolder (View itemView, Action<ClickParameters> listener) : base (itemView)
        {
            Title = itemView.FindViewById<TextView> (Resource.Id.textView);

            Title.SetTypeface (Font.RobotoRegular, TypefaceStyle.Normal);
        }

        public void Bind (string title)
        {
            Title.Text = title;
        }
    }

    /// <summary>
    /// Header for normal lists. It reads the textViewTitle id and uses the DIN face, and an empty
    /// title draws a blank spacer.
    /// </summary>
    public class FavoritesHeaderViewHolder : RecyclerView.ViewHolder
    {
        public TextView Title { get; private set; }

        public FavoritesHeaderViewHolder (View itemView, Action<ClickParameters> listener) : base (itemView)
        {
            Title = itemView.FindViewById<TextView> (Resource.Id.textViewTitle);

            Title.SetTypeface (Font.DinDisplayProMedium, TypefaceStyle.Normal);
        }

        public void Bind (string title)
        {
            Title.Text = title;
        }
    }

    /// <summary>
    /// One list row. Entity holds a Team, a Competition or a string title, to match CellStyle. Any
    /// other pairing makes the cast in OnBindViewHolder throw.
    /// </summary>
    public class FavoritesListItem
    {
        public FavoritesCellStyle CellStyle { get; set; }
        public object Entity { get; set; }
    }
}
