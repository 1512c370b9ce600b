/*
 * Shows the timeline of one match's events in a pull-to-refresh list, framed by a match header, an
 * ad slot, an optional prediction cell and an info cell. Each time the page becomes visible, a 150
 * ms one-shot timer draws cached data and then downloads fresh data when the last download is
 * older than ten minutes. For a live match, or one played within the last 180 minutes, a
 * one-second timer counts down from 20, fills a progress bar and triggers a download when the
 * count passes zero. LoadData feeds DrawData, which builds a new MatchEventsAdapter that flattens
 * the match and its events into typed rows. MatchEventItemViewHolder renders each event row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Base.Droid;
using Newtonsoft.Json.Linq;
using GalneVel.Shared;
using Android.Support.V4.App;
using Android.Graphics;
using Android.Animation;
using Android.Util;
using Android.Content;
using Android.Views.Animations;
using Android.Content.Res;
using System.Timers;

namespace Base.Droid
{
	public class SharedMatchEventsFragment : BaseViewPagerFragment
	{
		const string MATCH_ID_BUNDLE_KEY = "MatchId";
		/// <summary>
		/// Key under which the ticks of the last successful download survive fragment recreation.
		/// </summary>
		const string UPDATE_DATE = "UpdateDate";

		/// <summary>
		/// Ten minutes. A cached draw is followed by a download only when the last download is
		/// older than this, as judged by DateUtility.ShouldUpdateDataFromApi.
		/// </summary>
		readonly TimeSpan _dataUpdateFrequency = new TimeSpan(0, 10, 0);

		int _matchId;
		/// <summary>
		/// Set once in OnViewCreated and used only to decide whether auto-update applies. Drawing
		/// uses the match that LoadData passes to DrawData.
		/// </summary>
		Match _match;

		/// <summary>
		/// While true, every LoadData call returns at once. A pull-to-refresh that arrives during
		/// an auto-update or delayed load is therefore dropped, not queued.
		/// </summary>
		bool _loadingNow;

		//UI
		SwipeRefreshLayout _swipeRefreshLayout;
		RecyclerView _recyclerView;
		RecyclerView.LayoutManager _layoutManager;
		MatchEventsAdapter _adapter;

		/// <summary>
		/// One-shot in practice: DelayTimerElapsed stops it on its first tick.
		/// </summary>
		System.Timers.Timer _delayTimer;
		const int AUTO_UPDATE_INTERVAL = 20;
		Timer _autoUpdateTimer;

		ProgressBar _autoUpdateProgressBar;
		/// <summary>
		/// Countdown value in seconds. AutoUpdateTimerElapsed lowers it by one per tick; LoadData
		/// and OnBecomeVisible reset it to AUTO_UPDATE_INTERVAL.
		/// </summary>
		float _currentSecond;

		/// <summary>
		/// Stays at default(DateTime) until the first download finishes or a saved value is
		/// restored in OnCreate.
		/// </summary>
		DateTime _lastDataUpdate;

		/// <summary>
		/// System.Timers.Timer raises Elapsed on a thread-pool thread, so every handler here
		/// reaches the views through Activity.RunOnUiThread.
		/// </summary>
		public SharedMatchEventsFragment()
		{
			_delayTimer = new System.Timers.Timer();
			_delayTimer.Interval = 150;
			_delayTimer.Elapsed += DelayTimerElapsed;
		}

		/// <summary>
		/// The id goes into Arguments rather than a field, so Android can recreate the fragment
		/// with the same match after a configuration change.
		/// </summary>
		public static SharedMatchEventsFragment NewInstance(int matchId)
		{
			var fragment = new SharedMatchEventsFragment();
			var bundle = new Bundle();
			bundle.PutInt(MATCH_ID_BUNDLE_KEY, matchId);
			fragment.Arguments = bundle;
			return fragment;
		}

		/// <summary>
		/// Only the countdown is stopped here. The delay timer is not, but it fires once and stops
		/// itself.
		/// </summary>
		public override void OnPause()
		{
			base.OnPause();

			if(_autoUpdateTimer != null)
			{
				_autoUpdateTimer.Stop();			
			}
		}
		/// <summary>
		/// Runs each time the pager shows this page and returns the screen alias
		/// "match/{id}/events". Restarting the delay timer schedules a load 150 ms later on every
		/// visit. The countdown restarts from the full 20 seconds, not from where it paused.
		/// </summary>
		public override string OnBecomeVisible()
		{		
			if(_delayTimer != null)
			{
				_delayTimer.Start();
			}

			if(IsAutoUpdateAllowed(_match) && _autoUpdateTimer != null)
			{
				_currentSecond = AUTO_UPDATE_INTERVAL;
				_autoUpdateTimer.Start();		
			}				

			return string.Format("match/{0}/events", _matchId);
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			// Stored as ticks. OnCreate rebuilds it with new DateTime(ticks), so the restored
			// value has DateTimeKind.Unspecified.
			outState.PutLong(UPDATE_DATE, _lastDataUpdate.Ticks);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			if (Arguments != null)
			{
				// Falls back to 0 when the key is absent.
				_matchId = Arguments.GetInt(MATCH_ID_BUNDLE_KEY, 0);
			}
			if (savedInstanceState != null) 
			{
				long ticks = savedInstanceState.GetLong(UPDATE_DATE);
				_lastDataUpdate = new DateTime (ticks);	
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// attachToRoot is false because the fragment manager attaches the returned view
			// itself.
			return inflater.Inflate(Resource.Layout.SwipeRefreshRecyclerView, container, false);
		}

		public override async void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			_swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
			_recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);

			_autoUpdateProgressBar = view.FindViewById<ProgressBar>(Resource.Id.autoUpdateProgressBar);

			// Kept invisible until DrawData swaps in the first adapter, so an empty list never
			// flashes.
			_recyclerView.Visibility = ViewStates.Invisible; 

			_layoutManager = new LinearLayoutManager(this.Activity);
			_recyclerView.SetLayoutManager(_layoutManager);			
			_recyclerView.SetBackgroundColor(GalneVel.Shared.Color.FromHex(0xEFF2F4));					

			// The timer is created only if the match read here qualifies. If the match is not yet
			// cached, or is not live, there is no auto-update until the fragment is created again.
			// OnBecomeVisible has run while this await was pending, so the timer starts here.
			_match = await (await MatchRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance)).GetMatchByIdAsync(_matchId);

			if(IsAutoUpdateAllowed(_match))
			{				
				_autoUpdateProgressBar.Visibility = ViewStates.Visible;	
				// The timer is created here rather than in OnBecomeVisible, which only restarts it
				// once it exists.
				_autoUpdateTimer = new Timer();
				// One tick per second. Starting from 20, ticks take the count down to 0, and the
				// 21st tick makes it -1 and triggers a download, so one cycle is about 21 seconds.
				_autoUpdateTimer.Interval = 1000;
				_autoUpdateTimer.Elapsed += AutoUpdateTimerElapsed;
				_autoUpdateTimer.Start();
			}
			else
			{
				_autoUpdateProgressBar.Visibility = ViewStates.Gone;
			}

			// Pull-to-refresh skips the cache and only downloads, after logging an analytics
			// event.
			_swipeRefreshLayout.Refresh += async (sender, e) => 
			{
				YandexMetrikaHelper.ReportEvent("ptr", string.Empty, YandexMetrikaScreenName);
				await LoadData(fromDb: false, fromApi:true);    
			};
		}
		/// <summary>
		/// Stops the timer first so each visit loads only once. Cached data is drawn at once for a
		/// fast first paint, and the download follows only if the stored time is stale. The second
		/// LoadData is not blocked by _loadingNow, because the first call has already cleared it.
		/// </summary>
		async void DelayTimerElapsed(object sender, ElapsedEventArgs e)
		{
			if (_delayTimer != null)
			{
				_delayTimer.Stop();
			}
			await LoadData(fromDb: true, fromApi: false);

			if (DateUtility.ShouldUpdateDataFromApi(_lastDataUpdate, _dataUpdateFrequency))
			{
				await LoadData(fromDb: false, fromApi: true);
			}		
		}

		/// <summary>
		/// True for a Live match, or for a Played match whose date, converted to local time, is at
		/// most 180 minutes before now. Example: a Played match dated 120 minutes ago qualifies,
		/// and one dated 200 minutes ago does not. Null gives false.
		/// </summary>
		private bool IsAutoUpdateAllowed(Match match)
		{
			if(match != null)
			{
				if(match.Status == MatchStatus.Played && DateUtility.NSNow - GalneVel.Shared.DateUtility.ConvertToLocalTimeZone(match.Date) <= TimeSpan.FromMinutes(180))
				{
					return true; //ended but not older 180 minutes			
				}
				else if(match.Status == MatchStatus.Live)
				{
					return true; //now
				}
			}
			return false;
		}

		private async void AutoUpdateTimerElapsed(object sender, ElapsedEventArgs e)
		{			
			// Works on a local copy and writes it back at the end, so the reset to
			// AUTO_UPDATE_INTERVAL survives the await below.
			float count = _currentSecond;
			count--;
			if (count < 0)
			{
				count = AUTO_UPDATE_INTERVAL;//refresh interval
				// The timer is stopped while the download is awaited, so ticks do not pile up
				// during a slow request. It is started again afterwards unless OnPause came during
				// the await; the next visit starts it then.
				if (_autoUpdateTimer != null)
				{
					_autoUpdateTimer.Stop();
				}
				await LoadData(fromDb: false, fromApi: true);
				if (_autoUpdateTimer != null && IsResumed)
				{
					_autoUpdateTimer.Start();
				}
			}
			_currentSecond = count;
			// Activity is null once the fragment is detached; the progress update is then skipped.
			if (Activity != null)
			{
				Activity.RunOnUiThread(new System.Action(() =>
													   {
																	if (_autoUpdateProgressBar != null)
																	{
																		// Progress is the elapsed share of the cycle in
																		// percent. With _currentSecond at 15, (20 - 15) / 20
																		// * 100 gives 25. The animator moves the bar there
																		// linearly over 300 ms.
																		var progressCurrentValue = (int)((AUTO_UPDATE_INTERVAL - _currentSecond) / AUTO_UPDATE_INTERVAL * 100);
																		var objectAnimator = ObjectAnimator.OfInt(_autoUpdateProgressBar, "progress", progressCurrentValue);
																		objectAnimator.SetDuration(300);
																		objectAnimator.SetInterpolator(new LinearInterpolator());
																		objectAnimator.Start();
																	}
													   })
					  );
			}
		}

		/// <summary>
		/// fromDb draws repository data first, and fromApi then downloads and draws again. Both may
		/// be set, and they run in that order.
		/// </summary>
		async Task LoadData(bool fromDb, bool fromApi)
		{
			if (_loadingNow)
			{
				return;
			}
			_loadingNow = true;

			// A failed load is logged; the spinner and the flag are still cleared below.
			try
			{
				// Repositories are created anew on each call rather than kept in fields.
				var matchRepository = await MatchRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
				var matchEventRepository = await MatchEventRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);

				IList<MatchEvent> matchEvents;
				Match match;

				//get matchevents and matches from database
				if(fromDb)
				{			

					match = await matchRepository.GetMatchByIdAsync(_matchId);
					matchEvents = await matchEventRepository.GetMatchEventsByMatchIdAsync(_matchId);

					// DrawData ignores a null match or null event list, so a missing cache leaves
					// the list as it was.
					DrawData(matchEvents, match);
				}

				//get matchevents and matches from API
				if(fromApi) {			
			
					match = await matchRepository.DownloadMatchByIdAsync(_matchId);			
					matchEvents = await matchEventRepository.DownloadMatchEventsByMatchIdAsync(_matchId);
					
					DrawData(matchEvents, match);
					// Stamped only after both downloads and the draw have returned without
					// throwing. A failure keeps the old time, so the next visit tries again.
					_lastDataUpdate = DateUtility.NSNow;
				}
			}
			catch (Exception e)
			{
				ErrorLog.Log(e);
			}

			// The spinner and loader are cleared whether or not the load succeeded.
			if (Activity != null)
			{
				Activity.RunOnUiThread(new System.Action(() =>
													   {
						if (_swipeRefreshLayout != null) 
						{
							_swipeRefreshLayout.Refreshing = false;					
						}	

						HideLoader();
					})
				);			
			}

			// Resets the countdown after any load, including pull-to-refresh, so the next
			// auto-update waits a full interval.
			_currentSecond = AUTO_UPDATE_INTERVAL;
			_loadingNow = false;
		}


		/// <summary>
		/// Builds a fresh adapter from the given data on every draw rather than updating the
		/// existing one. Passing false to SwapAdapter keeps the current views instead of
		/// force-recycling them.
		/// </summary>
		void DrawData(IList<MatchEvent> items, Match match)
		{
			if (items == null || match == null)
			{
				return;
			}

			if (Activity != null) 
			{
				Activity.RunOnUiThread (new System.Action (() => {
					
					_adapter = new MatchEventsAdapter(match, items, Activity);
					if(_recyclerView != null)
					{
						_recyclerView.SwapAdapter(_adapter, false);
						_recyclerView.Visibility = ViewStates.Visible;
					}								
					HideLoader();
				})
				);
			}
		}

		public override string SetYandexMetricaAlias()
		{
			// Returns "match/{id}/info", whereas OnBecomeVisible returns "match/{id}/events".
			return string.Format("match/{0}/info", _matchId);
		}
	}

    /// <summary>
    /// One row of the adapter. Entity holds the Match, a MatchEvent or null, depending on
    /// CellStyle. The first and last flags are set only on event rows.
    /// </summary>
    public class MatchEventListItem
    {
		public MatchEventCellStyle CellStyle { get; set;}			

        public object Entity { get; set; }

		public bool IsLastItem { get; set; }
		public bool IsFirstItem { get; set; }
    }

    public class MatchEventsAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Raised only through the OnClick callback handed to the match header holder.
        /// </summary>
        public event EventHandler<ClickParameters> ItemClick;

    	Match _match;        
        readonly List<MatchEventListItem> _items;
        FragmentActivity _activity;

		/// <summary>
		/// Goals, penalty goals and own goals, passed to the header binder.
		/// </summary>
		IList<MatchEvent> _goalMatchEvents;
		List<int> _goalTypes;

        /// <summary>
        /// Row order is: header, events sorted by DisplayOrder, ad, prediction when enabled, info.
        /// Example: a match with three events and predictions enabled gives seven rows. The first
        /// event row is flagged first, and the third is flagged last.
        /// </summary>
        public MatchEventsAdapter(Match match, IList<MatchEvent> events, FragmentActivity activity)
        {
            _activity = activity;
            _items = new List<MatchEventListItem>();
			_match = match;

			_goalTypes = new List<int> { (int)MatchEventType.Goal, (int)MatchEventType.PenaltyGoal, (int)MatchEventType.OwnGoal };
			_goalMatchEvents = events.Where(i => _goalTypes.Contains(i.Type)).ToList();

            if (match != null)
            {
                _items.Add(new MatchEventListItem { CellStyle = MatchEventCellStyle.Match, Entity = match });
            }
            if (events != null && events.Any())
            {
                // LINQ OrderBy is stable, so events with equal DisplayOrder keep their incoming
                // order.
                events = events.OrderBy(i => i.DisplayOrder).ToList();
				// k is the 1-based position among events. With a single event, both flags are set
				// on the same row.
				var k = 0;
				foreach (var ev in events)
				{
					k++;
					var isLast = false;
					if (k == events.Count)
					{
						isLast = true;
					}
					var isFirst = false;
					if (k == 1)
					{
						isFirst = true;
					}
					_items.Add(new MatchEventListItem { CellStyle = MatchEventCellStyle.MatchEvent, Entity = ev, IsLastItem = isLast, IsFirstItem = isFirst });
				}
            }
			if (match != null)
			{
				_items.Add(new MatchEventListItem { CellStyle = MatchEventCellStyle.MoPubAdvertSmall, Entity = null });
				if (GalneVel.Shared.Settings.AreMatchPredictionsEnabled)
				{
					_items.Add(new MatchEventListItem { CellStyle = MatchEventCellStyle.MatchPrediction, Entity = match });
				}

				//Add match info
				_items.Add(new MatchEventListItem { CellStyle = MatchEventCellStyle.MatchInfo, Entity = match });
			}
        }

        /// <summary>
        /// A position past the end yields None, which OnCreateViewHolder maps to an empty
        /// placeholder view.
        /// </summary>
        public override int GetItemViewType(int position)
        {
			var item = Find(position);
			if (item == null)
			{
				return (int)MatchEventCellStyle.None;
			}
			return (int)item.CellStyle;
        }

        /// <summary>
        /// viewType is the CellStyle value from GetItemViewType, so RecyclerView reuses a holder
        /// only for rows of the same style.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            switch ((MatchEventCellStyle)viewType)
            {
				case MatchEventCellStyle.Match:
					var matchItemView = LayoutInflater.From(parent.Context).
						Inflate(Resource.Layout.MatchUnitItem, parent, false);
					return new MatchUnitItemViewHolder(matchItemView, OnClick);

				case MatchEventCellStyle.MatchEvent:
					var eventItemView = LayoutInflater.From(parent.Context).
						Inflate(Resource.Layout.MatchEventUnit, parent, false);
					return new MatchEventItemViewHolder(eventItemView);

				case MatchEventCellStyle.MoPubAdvertSmall:
					var adItemView = LayoutInflater.From(parent.Context).
						Inflate(Resource.Layout.MoPubSmallNativeAd, parent, false);
					return new MoPubSmallNativeViewHolder(adItemView);
				case MatchEventCellStyle.MatchPrediction:
					var predictItemView = LayoutInflater.From(parent.Context).
						Inflate(Resource.Layout.MatchPredictionUnit, parent, false);
					return new MatchPredictionViewHolder(predictItemView);
				case MatchEventCellStyle.MatchInfo:
					var infoItemView = LayoutInflater.From(parent.Context).
						Inflate(Resource.Layout.MatchInfoItem, parent, false);
					return new MatchInfoItemViewHolder(infoItemView);

                default:
					return new DefaultEmptyViewHolder(new View(parent.Context));
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
			var item = Find(position);
			if (item != null)
			{
				switch (item.CellStyle)
				{
					case MatchEventCellStyle.Match:
						var mholder = holder as MatchUnitItemViewHolder;
						mholder.Bind(_match, activity: _activity, goalMatchEvents: _goalMatchEvents);
						break;

					case MatchEventCellStyle.MatchEvent:
						var eholder = holder as MatchEventItemViewHolder;
						var linkedEntity = item.Entity as MatchEvent;
						if (linkedEntity != null) 
						{
							eholder.Bind(linkedEntity, _activity);						
						}
						// The margin is set in both branches because holders are recycled. A
						// holder that received the top margin as the first row would otherwise
						// keep it when reused lower down.
						if (item.IsFirstItem)
						{							
							var lp = (Android.Support.V7.Widget.RecyclerView.LayoutParams)eholder.ItemView.LayoutParameters;
							lp.TopMargin = (int)eholder.ItemView.Context.Resources.GetDimension(Resource.Dimension.global_block_margin);
							eholder.ItemView.LayoutParameters = lp;
						}
						else
						{							
							var lmargin = (Android.Support.V7.Widget.RecyclerView.LayoutParams)eholder.ItemView.LayoutParameters;
							// Zero dip converts to zero pixels, which clears any margin left from
							// an earlier bind.
							lmargin.TopMargin = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 0, Resources.System.DisplayMetrics);
							eholder.ItemView.LayoutParameters = lmargin;
						}
						break;
					case MatchEventCellStyle.MoPubAdvertSmall:
						var biholder = holder as MoPubSmallNativeViewHolder;
						// The ad is requested on every bind, and Forget discards the returned
						// task.
						biholder.AdView.ShowAd(true).Forget();
						break;

					case MatchEventCellStyle.MatchPrediction:
						var pholder = holder as MatchPredictionViewHolder;
						pholder.Bind(_match);
						break;

					case MatchEventCellStyle.MatchInfo:
						var inholder = holder as MatchInfoItemViewHolder;
						inholder.Bind(_match);
						break;

				}
			}
			
        }

        public override int ItemCount
        {
            get { return _items.Count(); }
        }

        public MatchEventListItem Find(int position)
        {
            // Skip with a negative count skips nothing, so a negative position returns the first
            // row. Any position past the end returns null.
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
    /// Holds the views of one event row. Bind decides which of them show, depending on event type
    /// and team side.
    /// </summary>
    public class MatchEventItemViewHolder : RecyclerView.ViewHolder
    {
        /// <summary>
        /// Kept so the next Bind can detach it. Without that, a recycled holder would collect
        /// handlers, and one tap would open the video of every event it had shown.
        /// </summary>
        EventHandler _videoButtonClick;

        public View VerticalLine { get; private set; }

		public TextView Title { get; private set; }

		public ViewGroup EventInfoLayout { get; private set; }

        public TextView TextLeft1 { get; private set; }

        public TextView TextLeft2 { get; private set; }

        public ImageView Icon { get; private set; }

        public TextView TextRight1 { get; private set; }

        public TextView TextRight2 { get; private set; }


        public ImageButton ImageButtonRight { get; private set; }

        public ImageButton ImageButtonLeft { get; private set; }


        /// <summary>
        /// View lookups and typefaces are set once per holder, not on every bind.
        /// </summary>
        public MatchEventItemViewHolder(View itemView) : base(itemView)
        {
			VerticalLine = itemView.FindViewById(Resource.Id.viewVerticalLine);
			Title = itemView.FindViewById<TextView>(Resource.Id.textViewTitle);
			EventInfoLayout = itemView.FindViewById<ViewGroup>(Resource.Id.layoutEventInfo);
            TextLeft1 = itemView.FindViewById<TextView>(Resource.Id.textViewLeft1);
            TextLeft2 = itemView.FindViewById<TextView>(Resource.Id.textViewLeft2);
            Icon = itemView.FindViewById<ImageView>(Resource.Id.imgIcon);
            TextRight1 = itemView.FindViewById<TextView>(Resource.Id.textViewRight1);
            TextRight2 = itemView.FindViewById<TextView>(Resource.Id.textViewRight2);
            ImageButtonRight = itemView.FindViewById<ImageButton>(Resource.Id.imageButtonRight);
            ImageButtonLeft = itemView.FindViewById<ImageButton>(Resource.Id.imageButtonLeft);

			Title.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
			TextLeft1.SetTypeface(Font.RobotoRegular, TypefaceStyle.Bold);
			TextLeft2.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

			TextRight1.SetTypeface(Font.RobotoRegular, TypefaceStyle.Bold);
			TextRight2.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
        }

		/// <summary>
		/// Hides both the title and the event info first, then shows one of them, because the
		/// holder may carry state from an earlier event.
		/// </summary>
		public void Bind(MatchEvent item, FragmentActivity activity)
		{
			var eventType = (MatchEventType)item.Type;
			Title.Visibility = ViewStates.Gone;
			EventInfoLayout.Visibility = ViewStates.Gone;

			switch (eventType)
			{
				case MatchEventType.FirstHalf:
				case MatchEventType.SecondHalf:
				case MatchEventType.MatchEnd:
					VerticalLine.Visibility = ViewStates.Gone;
					Title.Visibility = ViewStates.Visible;
					// SecondHalf gives "second_half_started", FirstHalf gives "match_started", and
					// MatchEnd gives "match_finished".
					Title.Text = eventType == MatchEventType.SecondHalf ? Localization.Get("second_half_started") : eventType == MatchEventType.FirstHalf ? Localization.Get("match_started") : Localization.Get("match_finished");
					break;

				default:
					EventInfoLayout.Visibility = ViewStates.Visible;
					VerticalLine.Visibility = ViewStates.Visible;
					if (IsEventGoal(eventType))
					{
						Icon.SetImageResource(Resource.Drawable.match_goal);
					}
					else if (IsEventCard(eventType))
					{
						var imageId = eventType == MatchEventType.YellowCard ? Resource.Drawable.match_yellow_card :
							eventType == MatchEventType.SecondYellowCard ? Resource.Drawable.match_second_yellow_card : Resource.Drawable.match_red_card;
						Icon.SetImageResource(imageId);
					}
					else if (eventType == MatchEventType.SubstituteIn)
					{
						Icon.SetImageResource(Resource.Drawable.match_substitution);
					}
					// Home events put their texts on the left and the minute in TextRight2. Away
					// events mirror this, with the minute in TextLeft2.
					TextLeft1.Visibility = item.IsHomeTeam ? ViewStates.Visible : ViewStates.Gone;
					// TextLeft2 shows the home subtitle when there is one, and always shows for
					// away rows, where it carries the minute. TextRight2 does the same for the
					// other side.
					TextLeft2.Visibility = item.IsHomeTeam && !string.IsNullOrWhiteSpace(item.Title2) || item.IsAwayTeam ? ViewStates.Visible : ViewStates.Gone;
					TextRight1.Visibility = item.IsAwayTeam ? ViewStates.Visible : ViewStates.Gone;
					TextRight2.Visibility = item.IsAwayTeam && !string.IsNullOrWhiteSpace(item.Title2) || item.IsHomeTeam ? ViewStates.Visible : ViewStates.Gone;

					// The video button sits on the side opposite the event texts: right for home,
					// left for away. It shows only when VideoUrl is set.
					ImageButtonRight.Visibility = item.IsHomeTeam && !string.IsNullOrEmpty(item.VideoUrl) ? ViewStates.Visible : ViewStates.Gone;
					ImageButtonLeft.Visibility = item.IsAwayTeam && !string.IsNullOrEmpty(item.VideoUrl) ? ViewStates.Visible : ViewStates.Gone;

					if (item.IsHomeTeam)
					{
						TextLeft1.Text = item.Title1;
						TextLeft2.Text = item.Title2;
						// MinuteExtra above zero adds stoppage time. For example, Minute 45 with
						// MinuteExtra 2 gives "45+2'", and with 0 it gives "45'".
						TextRight2.Text = item.MinuteExtra > 0 ? $"{item.Minute}+{item.MinuteExtra}'" : $"{item.Minute}'";
					}
					else if (item.IsAwayTeam)
					{
						TextRight1.Text = item.Title1;
						TextRight2.Text = item.Title2;
						TextLeft2.Text = item.MinuteExtra > 0 ? $"{item.Minute}+{item.MinuteExtra}'" : $"{item.Minute}'";
					}
					break;
			}

			if (_videoButtonClick != null)
			{
				ImageButtonLeft.Click -= _videoButtonClick;
				ImageButtonRight.Click -= _videoButtonClick;
			}

			// The closure captures this bind's item and activity, so a recycled holder opens the
			// video of the event it currently shows.
			_videoButtonClick = (sender, e) =>
			{
				ShowVideoOfMatchEvent(activity, item);
			};

			ImageButtonLeft.Click += _videoButtonClick;

			ImageButtonRight.Click += _videoButtonClick;
		}

        private bool IsEventGoal(MatchEventType eventType)
        {
            // Also counts shootout goals, which the adapter's _goalTypes list leaves out.
            return eventType == MatchEventType.Goal || eventType == MatchEventType.OwnGoal
                || eventType == MatchEventType.PenaltyGoal || eventType == MatchEventType.PenaltyShootoutGoal;
        }

        private bool IsEventCard(MatchEventType eventType)
        {
            return eventType == MatchEventType.YellowCard || eventType == MatchEventType.SecondYellowCard
                || eventType == MatchEventType.RedCard;
        }

        /// <summary>
        /// Opens VideoUrl in a FeedWebItemFragment pushed onto MainActivity, tagged with the event
        /// id. Nothing happens when the URL is blank.
        /// </summary>
        private void ShowVideoOfMatchEvent(FragmentActivity activity, MatchEvent item)
        {
            var mainActivity = activity as MainActivity;
            Android.Support.V4.App.Fragment fragment = null;

            if (!string.IsNullOrWhiteSpace(item.VideoUrl))
            {
                fragment = FeedWebItemFragment.NewInstance(item.VideoUrl);
            }

            if (fragment != null)
            {
                var fragmentTag = BaseActivity.GenerateFragmentTag(fragment, item.Id.ToString());

                mainActivity.PushFragment(fragment, fragmentTag, false, false, true);
            }
        }
    }
}
