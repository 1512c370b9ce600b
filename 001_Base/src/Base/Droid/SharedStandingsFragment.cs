/*
 * Displays a season's league table, optionally narrowed to one team, as a pull-to-refresh list
 * split by group. Becoming visible starts a one-shot timer. Its handler first draws cached
 * standings from the local store, then downloads fresh ones when DateUtility judges the last
 * download older than ten minutes; a pull-to-refresh always downloads. Each non-empty result is
 * wrapped in a new SharedStandingsAdapter, which sorts by rank and flattens the groups into header
 * and team rows, and is swapped into the RecyclerView on the UI thread. In the complex app type,
 * tapping a team row pushes that team's page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using Square.Picasso;
using Android.Graphics;
using GalneVel.Shared;
using Android.Support.V7.Widget;
using Android.App;
using System.Linq;
using System.Timers;
using Android.Support.V4.Widget;
using Color = Android.Graphics.Color;
using ShColor = GalneVel.Shared.Color;

namespace Base.Droid
{
	public class SharedStandingsFragment : BaseViewPagerFragment
	{
		private const string SEASON_ID_BUNDLE_KEY = "SeasonId";
		private const string TEAM_ID_BUNDLE_KEY = "TeamId";
		private const string UPDATE_DATE_BUNDLE_KEY = "UpdateDate";

		private int _seasonId;
        private int _teamId;

		private SwipeRefreshLayout _swipeRefreshLayout;
        private RecyclerView _recyclerView;
		private RecyclerView.LayoutManager _layoutManager;
		private SharedStandingsAdapter _adapter;

		/// <summary>
		/// Update interval passed to ShouldUpdateDataFromApi for timer-driven loads: 600 seconds,
		/// ten minutes.
		/// </summary>
		private readonly TimeSpan dataUpdateFrequency = TimeSpan.FromSeconds(600);
		/// <summary>
		/// A System.Timers timer raises Elapsed off the UI thread, which is why every view change
		/// below goes through RunOnUiThread.
		/// </summary>
		private Timer _delayTimer;

		private bool _loadingNow;
		/// <summary>
		/// Time of the last API load; it keeps its default until the first API load or a restore
		/// from saved state.
		/// </summary>
		private DateTime lastDataUpdate;
		
		public SharedStandingsFragment() 
		{
			// Gives a 150 ms delay between becoming visible and loading; the handler stops the
			// timer, so each OnBecomeVisible yields a single run.
			_delayTimer = new Timer();
			_delayTimer.Interval = 150;
			_delayTimer.Elapsed += DelayTimerElapsed;
		}
        /// <summary>
        /// A teamId of 0 means the whole season; any positive id switches LoadData to the
        /// team-specific repository calls.
        /// </summary>
        public static SharedStandingsFragment NewInstance(int seasonId, int teamId = 0)
        {
            var result = new SharedStandingsFragment();
            var bundle = new Bundle();
            bundle.PutInt(SEASON_ID_BUNDLE_KEY, seasonId);
            bundle.PutInt(TEAM_ID_BUNDLE_KEY, teamId);
            result.Arguments = bundle;
            return result;
        }

        public override string OnBecomeVisible() {
            if(_delayTimer != null) {
                _delayTimer.Start();
            }

			return string.Format("seasons/{0}/team/{1}/standings", _seasonId, _teamId);
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			// Stored as ticks so that OnCreate can rebuild the same DateTime value; its Kind is
			// not kept.
			outState.PutLong(UPDATE_DATE_BUNDLE_KEY, lastDataUpdate.Ticks);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			if(Arguments != null) {
				_seasonId = Arguments.GetInt(SEASON_ID_BUNDLE_KEY, 0);
                _teamId = Arguments.GetInt(TEAM_ID_BUNDLE_KEY, 0);
			}
			// The ids come from Arguments, and the saved bundle only restores the last download
			// time, so the update interval carries over re-creation.
			if(savedInstanceState != null) {
				var lastUpdateTicks = savedInstanceState.GetLong(UPDATE_DATE_BUNDLE_KEY);
				lastDataUpdate = new DateTime(lastUpdateTicks);
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.SwipeRefreshRecyclerView, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
            base.OnViewCreated(view, savedInstanceState);
			_swipeRefreshLayout = View.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
			_recyclerView = View.FindViewById<RecyclerView>(Resource.Id.recyclerView);
			// Stays invisible until DrawData has an adapter to show.
			_recyclerView.Visibility = ViewStates.Invisible;
			_layoutManager = new LinearLayoutManager(Activity);
			_recyclerView.SetLayoutManager(_layoutManager);

            // Pull-to-refresh skips the local store and always asks the API. If a load is already
            // running, this call returns at once and the spinner is turned off by that load's own
            // ending.
            _swipeRefreshLayout.Refresh += async (sender, e) => {
				YandexMetrikaHelper.ReportEvent("ptr", string.Empty, YandexMetrikaScreenName);
                await LoadData(false, true);
            };
		}

		/// <summary>
		/// The two loads run one after the other, so the cached draw has finished and cleared
		/// _loadingNow before the API check; the guard therefore does not block the second call.
		/// </summary>
		protected async void DelayTimerElapsed(object sender, ElapsedEventArgs e)
		{
			if(_delayTimer != null) {
				_delayTimer.Stop();
			}
			await LoadData(true, false);
			if(DateUtility.ShouldUpdateDataFromApi(lastDataUpdate, dataUpdateFrequency)) {
				await LoadData(false, true);
			}
		}

		/// <summary>
		/// Either source may run. Each draws only when it returns at least one standing, so an
		/// empty or failed result leaves the previous list on screen. lastDataUpdate advances after
		/// every API call that returns, even one that returns nothing.
		/// </summary>
		private async Task LoadData(bool fromDb, bool fromApi) 
		{
			if(_loadingNow) return;
            _loadingNow = true;
            var standingRepository = await StandingRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
			IList<Standing> standings;
			if(fromDb) {
                if(_teamId > 0) {
					standings = await standingRepository.GetStandingsForSeasonAndTeamAsync(_seasonId, _teamId);
				} else {
					standings = await standingRepository.GetStandingsForSeasonAsync(_seasonId);
				}
				if(standings != null && standings.Any()) {
					DrawData(standings);                    
				}
			}
			if(fromApi) {
                if(_teamId > 0) {
					standings = await standingRepository.DownloadStandingsForSeasonAndTeamAsync(_seasonId, _teamId);
				} else {
					standings = await standingRepository.DownloadStandingsForSeasonAsync(_seasonId);
				}
				if(standings != null && standings.Any()) {
					DrawData(standings);
				}
				lastDataUpdate = DateUtility.NSNow;
			}

			// Runs whichever sources were used, ending the refresh spinner and hiding the loader.
			if(Activity != null) {
				Activity.RunOnUiThread(() => {
					if(_swipeRefreshLayout != null) {
						_swipeRefreshLayout.Refreshing = false;
					}
                    HideLoader();
				});
			}
            _loadingNow = false;
		}

		/// <summary>
		/// Builds a new adapter on every draw and re-subscribes the click handler to it.
		/// </summary>
		private void DrawData(IList<Standing> standings) {
			HideLoader();
			if(Activity != null) {
				Activity.RunOnUiThread(() => {
					_adapter = new SharedStandingsAdapter(standings);
					_adapter.ItemClick += OnItemClick;
                    if(_recyclerView != null) {
						_recyclerView.SwapAdapter(_adapter, false);
						_recyclerView.Visibility = ViewStates.Visible;
					}
				});
			}
		}

		private void OnItemClick(object sender, ClickParameters clickParameters) {
			// Only the complex app type navigates; other types ignore taps.
			if(ApplicationOptions.Current.AppType != AppTypes.Complex) return;

			var mainActivity = Activity as MainActivity;
			if(mainActivity != null && _adapter != null) {
				var entity = _adapter.Find(clickParameters.Position);
				// Header rows carry a group name string, so only Standing rows are cast to
				// Standing.
				if(entity != null && entity.CellStyle == StandingCellStyle.Standing) {
					var standing = (Standing)entity.Entity;
					var fragment = TeamItemFragment.NewInstance(standing.TeamId);
					var tag = BaseActivity.GenerateFragmentTag(fragment, standing.TeamId.ToString());
					mainActivity.PushFragment(fragment, tag, false, false, true);
				}
			}
		}

		public override string SetYandexMetricaAlias()
		{
			return string.Format("tournament/{0}/table", _seasonId);
		}
	}

	/// <summary>
	/// One row of the flattened list: Entity holds the group name string for a Header row and a
	/// Standing for a Standing row.
	/// </summary>
	public class StandingListItem
	{
		public StandingCellStyle CellStyle { get; set; }
		public object Entity { get; set; }
	}

	public class SharedStandingsAdapter : RecyclerView.Adapter
	{
		public event EventHandler<ClickParameters> ItemClick;

		private List<StandingListItem> _items;
		private List<string> _favoriteTeams;

		public SharedStandingsAdapter(IList<Standing> standings)
		{
			// Rank order carries through to each group, because the per-group filtering below
			// keeps this order.
			standings = standings.OrderBy(i => i.Rank).ToList();
			_items = new List<StandingListItem>();
            var groups = new List<string>();
			// The app's own club is the row whose TeamId equals a positive ApplicationTeamId. Its
			// group is moved to the top and the others are sorted by name. Example: a club in
			// group B with groups A and C gives B, A, C; with no such row, A, B, C.
			var clubStanding = standings.FirstOrDefault(i => i.ApplicationTeamId > 0 && i.TeamId == i.ApplicationTeamId);
            if(clubStanding != null && !String.IsNullOrEmpty(clubStanding.GroupName)) {
				var topGroupId = clubStanding.GroupName;
                groups = standings.Select(i => i.GroupName).Distinct().Where(i => i != topGroupId).OrderBy(i => i).ToList();
				groups.Insert(0, topGroupId);
			} else {
                groups = standings.Select(i => i.GroupName).Distinct().OrderBy(i => i).ToList();
			}
            // Each group adds one header followed by its teams, so adapter positions mix headers
            // and teams.
            foreach(var groupId in groups) {
				_items.Add(new StandingListItem {
                    CellStyle = StandingCellStyle.Header,
					Entity = groupId
				});
                foreach(var standing in standings.Where(i => i.GroupName == groupId)) {
					_items.Add(new StandingListItem {
                        CellStyle = StandingCellStyle.Standing,
						Entity = standing
					});
				}
			}

            // Read once here, so favourites changed later show only after a new adapter is built.
            _favoriteTeams = Settings.FavoriteTeams;
		}

		public override int GetItemViewType(int position)
		{
			// Positions past the end yield no item and map to the Unknown view type.
			var entity = Find(position);
			if(entity == null) {
				return (int)StandingCellStyle.Unknown;
			}
			return (int)entity.CellStyle;
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			var style = (StandingCellStyle)viewType;

			switch(style) {
				case StandingCellStyle.Header:
					return new StandingHeaderViewHolder(LayoutInflater.From(parent.Context)
														 .Inflate(Resource.Layout.StandingUnitHeader, parent, false));
				case StandingCellStyle.Standing:
					return new StandingItemViewHolder(LayoutInflater.From(parent.Context)
													   .Inflate(Resource.Layout.StandingUnitItem, parent, false), OnClick);
			}
			// Any other view type gets a blank view.
			return new DefaultEmptyViewHolder(new View(parent.Context));
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) 
		{
			var entity = Find(position);
			if(entity != null) 
			{
				var cellStyle = entity.CellStyle;
				switch(cellStyle) {
					case StandingCellStyle.Header:
						var header = (StandingHeaderViewHolder)holder;
						var headerTitle = (string)entity.Entity;
						// A null or empty group name shows the localized team label instead.
						header.ClubTitle.Text = string.IsNullOrEmpty(headerTitle) ? Localization.Get("team") : headerTitle; 
						header.Points.Text = Localization.Get("p");
					header.Games.Text = Localization.Get("mp");
					header.Wins.Text = Localization.Get("w");
					header.Draws.Text = Localization.Get("d");
					header.Losses.Text = Localization.Get("l");
					header.Difference.Text = "+/-";
						break;
					case StandingCellStyle.Standing:
						var item = (StandingItemViewHolder)holder;
						var standing = (Standing)entity.Entity;
						item.Rank.Text = standing.Rank.ToString();

						item.ClubTitle.Text = standing.TeamName;

						// Falls back to the bundled default logo when no photo can be parsed.
						var photo = Photo.ParseOne(standing.Logo);
						if(photo != null && item.Logo != null) {
                            Picasso.With(item.Logo.Context).Load(photo.ImageUrl).Into(item.Logo);
						} else {
							item.Logo.SetImageResource(Resource.Drawable.ic_team_default_50dp);
						}

						// The tag strip colour follows the standing's tag type; any other value
						// gives white.
						switch((StandingTagType)standing.TagType) {
							case StandingTagType.Blue:
								item.Tag.SetBackgroundColor(Color.Rgb(127, 226, 255));
								break;
							case StandingTagType.Green:
								item.Tag.SetBackgroundColor(Color.Rgb(139, 193, 156));
								break;
							case StandingTagType.Yellow:
								item.Tag.SetBackgroundColor(Color.Rgb(255, 235, 127));
								break;
							case StandingTagType.Red:
								item.Tag.SetBackgroundColor(Color.Rgb(238, 127, 127));
								break;
							default:
								item.Tag.SetBackgroundColor(Color.White);
								break;
						}

						item.Points.Text = standing.Points.ToString();
						item.Games.Text = standing.Played.ToString();
						item.Wins.Text = standing.Wins.ToString();
						item.Draws.Text = standing.Draws.ToString();
						item.Losses.Text = standing.Losses.ToString();
						var dif = standing.GoalsFor - standing.GoalsAgainst;
						// Positive differences get an explicit plus sign: 5 goals for and 2
						// against shows +3, while 0 and -2 print as they are.
						item.Difference.Text = dif > 0 ? String.Format("+{0}", dif) : dif.ToString();

						// The app's own club row is tinted with the primary colour at 10% opacity;
						// every other row is set back to white because holders are reused.
						if(standing.ApplicationTeamId > 0 && standing.TeamId == standing.ApplicationTeamId) {
							item.ItemView.SetBackgroundColor(ShColor.WithAlpha(ShColor.FromResource(Resource.Color.ColorPrimary), 0.1f));
						} else {
							item.ItemView.SetBackgroundColor(ShColor.White);
						}

						// The notification icon shows only outside the club app type, and only for
						// teams whose alias is in the favourites snapshot; otherwise it is
						// cleared, because holders are recycled.
						if(ApplicationOptions.Current.AppType == AppTypes.Club) {
							item.AlarmIcon.SetImageDrawable(null);
						} else {
							if(_favoriteTeams.Contains(standing.TeamAlias)) {
								item.AlarmIcon.SetImageResource(Resource.Drawable.ic_notification_12dp);
							} else {
								item.AlarmIcon.SetImageDrawable(null);
							}
						}
						break;
				}
			}
		}

        public override int ItemCount
        {
            get { return _items.Count; }
        }

		public StandingListItem Find(int position) 
		{
			// Walks the list from the start and yields null past the end instead of throwing.
			return _items.Skip(position).FirstOrDefault();
		}

		private void OnClick(ClickParameters clickParameters)
		{
			if(ItemClick != null) {
				ItemClick(this, clickParameters);
			}
		}
	}

	/// <summary>
	/// Holds the views of one team row, each looked up once in the constructor.
	/// </summary>
	public class StandingItemViewHolder : RecyclerView.ViewHolder 
	{
		public View Tag {
			get;
			private set;
		}
		public TextView Rank {
			get;
			private set;
		}
		public ImageView Logo {
			get;
			private set;
		}
		public TextView ClubTitle {
			get;
			private set;
		}
		public TextView Points {
			get;
			private set;
		}
		public TextView Games {
			get;
			private set;
		}
		public TextView Wins {
			get;
			private set;
		}
		public TextView Draws {
			get;
			private set;
		}
		public TextView Losses {
			get;
			private set;
		}
		public TextView Difference {
			get;
			private set;
		}
        public ImageView AlarmIcon
        {
            get;
            private set;
        }

        public StandingItemViewHolder(View itemView, Action<ClickParameters> listener) : base(itemView)
		{
			Tag = itemView.FindViewById<View>(Resource.Id.tagView);
			Rank = itemView.FindViewById<TextView>(Resource.Id.textViewRank);
			ClubTitle = itemView.FindViewById<TextView>(Resource.Id.textViewTitle);
			Logo = itemView.FindViewById<ImageView>(Resource.Id.imageViewClubLogo);
			Points = itemView.FindViewById<TextView>(Resource.Id.textViewPoints);
			Games = itemView.FindViewById<TextView>(Resource.Id.textViewGames);
			Wins = itemView.FindViewById<TextView>(Resource.Id.textViewWins);
			Draws = itemView.FindViewById<TextView>(Resource.Id.textViewDraws);
			Losses = itemView.FindViewById<TextView>(Resource.Id.textViewLosses);
			Difference = itemView.FindViewById<TextView>(Resource.Id.textViewDifference);
            AlarmIcon = itemView.FindViewById<ImageView>(Resource.Id.imageViewAlarm);

            // Reports the holder's layout position at click time; the fragment resolves it through
            // the adapter's Find.
            itemView.Click += (sender, e) => listener(new ClickParameters { Position = base.LayoutPosition });

			Rank.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			ClubTitle.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			Points.SetTypeface(Font.RobotoMedium, TypefaceStyle.Normal);
			Games.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			Wins.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			Draws.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			Losses.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			Difference.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
		}
	}

	/// <summary>
	/// Holds the column titles of a group header row, all set in one font.
	/// </summary>
	public class StandingHeaderViewHolder : RecyclerView.ViewHolder 
	{
		public TextView ClubTitle {
			get;
			private set;
		}
		public TextView Points {
			get;
			private set;
		}
		public TextView Games {
			get;
			private set;
		}
		public TextView Wins {
			get;
			private set;
		}
		public TextView Draws {
			get;
			private set;
		}
		public TextView Losses {
			get;
			private set;
		}
		public TextView Difference {
			get;
			private set;
		}

		public StandingHeaderViewHolder(View itemView) : base(itemView)
		{
			ClubTitle = itemView.FindViewById<TextView>(Resource.Id.textViewTitle);
			Points = itemView.FindViewById<TextView>(Resource.Id.textViewPoints);
			Games = itemView.FindViewById<TextView>(Resource.Id.textViewGames);
			Wins = itemView.FindViewById<TextView>(Resource.Id.textViewWins);
			Draws = itemView.FindViewById<TextView>(Resource.Id.textViewDraws);
			Losses = itemView.FindViewById<TextView>(Resource.Id.textViewLosses);
			Difference = itemView.FindViewById<TextView>(Resource.Id.textViewDifference);

			ClubTitle.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
			Points.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
			Games.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
			Wins.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
			Draws.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
			Losses.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
			Difference.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
		}
	}
}
