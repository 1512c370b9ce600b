/*
 * Recycler view holders for the rows of a match broadcast feed: goals, cards, substitutions, plain
 * comments, period markers and a countdown before kickoff. Each holder looks up its child views
 * and sets their fonts once in its constructor. Bind then refills them every time the row is
 * reused. The goal, card, substitution and comment holders switch the optional comment, photo,
 * embedded video and poll blocks between Visible and Gone on every Bind. This keeps a recycled row
 * from showing the previous item's content. Those four holders also remember the last video HTML
 * they loaded, so the WebView reloads only when the item changes, and expose PauseVideo and
 * ResumeVideo for the owner to forward lifecycle calls.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.Support.V7.Widget;
using Android.Support.V4.Widget;
using Plugin.CurrentActivity;
using Android.Support.V7.App;
using Java.Interop;
using Android.Util;
using Android.Support.V4.App;
using GalneVel.Shared;

namespace Base.Droid
{
	/// <summary>
	/// Goal row. It also has a share button, whose click handler reads the event id and screen name
	/// that the most recent Bind stored in the fields below.
	/// </summary>
	public class MatchItemIncidentGoalViewHolder
		: RecyclerView.ViewHolder
		, IVideoViewHolder
	{
		/// <summary>
		/// Written by Bind and read by the share click handler; before the first Bind they hold 0
		/// and null.
		/// </summary>
		private int _eventId;
		private string _screenName;

		/// <summary>
		/// HTML most recently passed to WebView.LoadData, which Bind compares against to skip a
		/// reload when the same video is bound again.
		/// </summary>
		public string CurrentVideoHtml { get; set; }

		public TextView Minute { get; private set; }

		public TextView Title { get; private set; }

		public TextView PlayerName { get; private set; }

		public TextView TeamName { get; private set; }

		public ImageView Icon { get; private set; }

		public ImageView Image { get; private set; }

		public ImageView ImageShare { get; private set; }

		public TextView Comment { get; private set; }

		public WebView WebView { get; private set; }

		public BinaryPollView BinaryPoll { get; private set; }

		public MatchItemIncidentGoalViewHolder(View itemView, Action<ClickParameters> listener)
			: base(itemView)
		{
			Minute = itemView.FindViewById<TextView>(Resource.Id.textViewMinute);
			Title = itemView.FindViewById<TextView>(Resource.Id.textViewTitle);
			PlayerName = itemView.FindViewById<TextView>(Resource.Id.textViewPlayerName);
			TeamName = itemView.FindViewById<TextView>(Resource.Id.textViewTeamName);
			Icon = itemView.FindViewById<ImageView>(Resource.Id.imageViewIncidentIcon);
			Image = itemView.FindViewById<ImageView>(Resource.Id.imageView);
			ImageShare = itemView.FindViewById<ImageView>(Resource.Id.imageViewShare);
			Comment = itemView.FindViewById<TextView>(Resource.Id.textViewComment);
			WebView = itemView.FindViewById<WebView>(Resource.Id.webView);
			BinaryPoll = itemView.FindViewById<BinaryPollView>(Resource.Id.binaryPollView);
			// LayoutPosition is read when the click happens, not when the handler is attached, so
			// the reported position stays correct after the row is recycled or moved.
			itemView.Click += (sender, e) => listener(new ClickParameters() { Position = base.LayoutPosition });

			Minute.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			Title.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
			PlayerName.SetTypeface(Font.RobotoRegular, TypefaceStyle.Bold);
			TeamName.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			Comment.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

			// The photo box is 180/320 of the screen width, with the multiplication done first so
			// integer division loses only the final fraction, e.g. 1080 px gives 1080*180/320 =
			// 607.
			Image.LayoutParameters.Height = Device.Instance.ScreenWidth * 180 / 320;
			// The share dialog opens only when the current activity is a MainActivity; with any
			// other activity, or none, the tap does nothing.
			ImageShare.Click += (sender, e) =>
			{
				var activity = CrossCurrentActivity.Current.Activity as MainActivity;

				if (activity != null)
				{
					var fragment = ShareDialogFragment.NewInstance(ShareType.MatchGoal, _eventId, 0, _screenName);

					fragment.Show(activity.SupportFragmentManager, BaseActivity.GenerateFragmentTag(fragment));
				}
			};
		}

		public void Bind(MatchBroadcast item, string formattedMinute, Match match)
		{
			_eventId = item.Id;
			// Screen name handed to the share dialog, e.g. match id 42 gives
			// "match/42/broadcasting".
			_screenName = string.Format("match/{0}/broadcasting", match.Id);

			Title.Text = GetGoalText(item, match.ApplicationTeamId);
			Minute.Text = formattedMinute;
			PlayerName.Text = item.PlayerName;
			TeamName.Text = string.Format("({0})", item.TeamName);

			if (!string.IsNullOrEmpty(item.Comment))
			{
				Comment.Text = item.Comment;
				Comment.Visibility = ViewStates.Visible;
			}
			else
			{
				Comment.Visibility = ViewStates.Gone;
			}

			// A null result means the item has no usable photo. The else branch then clears the
			// drawable so a recycled row doesn't keep the previous row's picture.
			var photo = Photo.ParseOne(item.Photo);

			if (photo != null && Image != null)
			{
				// Picasso loads the image asynchronously into the view; visibility is set right
				// away, before the picture arrives.
				Square.Picasso.Picasso.With(Image.Context).Load(photo.ImageUrl).Into(Image);

				Image.Visibility = ViewStates.Visible;
			}
			else
			{
				Image.SetImageDrawable(null);
				Image.Visibility = ViewStates.Gone;
			}

			if (!string.IsNullOrWhiteSpace(item.VideoUrl))
			{
				WebView.Visibility = ViewStates.Visible;
				// The video is sized in dp to the screen width minus 76, at the same 180/320 ratio
				// as the photo, e.g. 360 dp gives 284 wide and 284*180/320 = 159 high.
				var screenWidth = Device.Instance.ScreenWidthDp - 76;
				var html = C.VideoHtmlTemplate(item.VideoUrl, screenWidth, screenWidth * 180 / 320, item.Id);
				// Runs on every bind that has a video, and always before any LoadData call.
				VideoHelper.SetupWebView(WebView);

				// The HTML includes the item id, so an unchanged string means the same video.
				// Skipping LoadData then avoids restarting playback when the row is rebound.
				if (this.CurrentVideoHtml != html)
				{
					this.CurrentVideoHtml = html;
					WebView.LoadData(html, "text/html; charset=UTF-8", "UTF-8");
				}
			}
			else
			{
				WebView.Visibility = ViewStates.Gone;
			}

			// The poll is shown only when both its title and its data are non-empty. Initialize
			// must run before BindData, because the view is reused across items.
			if (!string.IsNullOrEmpty(item.PollTitle) && !string.IsNullOrEmpty(item.Poll))
			{
				BinaryPoll.Initialize();
				BinaryPoll.BindData(item, match);
			}
			else
			{
				BinaryPoll.Hide();
			}
		}

		/// <summary>
		/// Forwards the owner's pause to the WebView so embedded playback stops. The null check
		/// covers layouts without a webView.
		/// </summary>
		public void PauseVideo()
		{
			if (WebView != null)
				WebView.OnPause();
		}

		public void ResumeVideo()
		{
			if (WebView != null)
				WebView.OnResume();
		}

		/// <summary>
		/// Picks the goal title key by event type and by whether the scoring side is "ours".
		/// Competition and Complex apps decide this by team alias against the favourite teams;
		/// other app types compare TeamId with the match's application team. Our goal or penalty
		/// gets the exclamation key and the other side's gets the dot key. Own goals are reversed:
		/// our own goal gets the dot key and the opponent's gets the exclamation key. Types other
		/// than these three return an empty string.
		/// </summary>
		private string GetGoalText(MatchBroadcast item, int applicationTeamId)
		{
			var result = string.Empty;
			var type = (MatchBroadcastType)item.Type;

			if (ApplicationOptions.Current.AppType == AppTypes.Competition || ApplicationOptions.Current.AppType == AppTypes.Complex)
			{
				var favoriteTeamsAlias = Settings.FavoriteTeams;

				// With no favourites every goal is treated as ours: goal_exclamation,
				// own_goal_dot, penalty_exclamation.
				if (favoriteTeamsAlias.Count == 0)
				{
					switch (type)
					{
						case MatchBroadcastType.Goal: result = string.Format("{0}", Localization.Get("goal_exclamation")); break;
						case MatchBroadcastType.OwnGoal: result = string.Format("{0}", Localization.Get("own_goal_dot")); break;
						case MatchBroadcastType.PenaltyGoal: result = string.Format("{0}", Localization.Get("penalty_exclamation")); break;
					}
				}
				else
				{
					switch (type)
					{
						case MatchBroadcastType.Goal: result = string.Format("{0}", favoriteTeamsAlias.Contains(item.TeamAlias) ? Localization.Get("goal_exclamation") : Localization.Get("goal_dot")); break;
						case MatchBroadcastType.OwnGoal: result = string.Format("{0}", favoriteTeamsAlias.Contains(item.TeamAlias) ? Localization.Get("own_goal_dot") : Localization.Get("own_goal_exclamation")); break;
						case MatchBroadcastType.PenaltyGoal: result = string.Format("{0}", favoriteTeamsAlias.Contains(item.TeamAlias) ? Localization.Get("penalty_exclamation") : Localization.Get("penalty_dot")); break;
					}
				}
			}
			else
			{
				switch (type)
				{
					case MatchBroadcastType.Goal: result = string.Format("{0}", applicationTeamId == item.TeamId ? Localization.Get("goal_exclamation") : Localization.Get("goal_dot")); break;
					case MatchBroadcastType.OwnGoal: result = string.Format("{0}", applicationTeamId == item.TeamId ? Localization.Get("own_goal_dot") : Localization.Get("own_goal_exclamation")); break;
					case MatchBroadcastType.PenaltyGoal: result = string.Format("{0}", applicationTeamId == item.TeamId ? Localization.Get("penalty_exclamation") : Localization.Get("penalty_dot")); break;
				}
			}

			return result;
		}
	}

	/// <summary>
	/// Card row. The icon, title text and title colour come from the card type, and a second yellow
	/// shows the red-card title with its own icon.
	/// </summary>
	public class MatchItemIncidentCardViewHolder
		: RecyclerView.ViewHolder
		, IVideoViewHolder
	{
		public string CurrentVideoHtml { get; set; }

		public TextView Minute { get; private set; }

		public TextView Title { get; private set; }

		public TextView PlayerName { get; private set; }

		public TextView TeamName { get; private set; }

		public ImageView Icon { get; private set; }

		public ImageView Image { get; private set; }

		public TextView Comment { get; private set; }

		public WebView WebView { get; private set; }

		public BinaryPollView BinaryPoll { get; private set; }

		public MatchItemIncidentCardViewHolder(View itemView, Action<ClickParameters> listener)
			: base(itemView)
		{
			Minute = itemView.FindViewById<TextView>(Resource.Id.textViewMinute);
			Title = itemView.FindViewById<TextView>(Resource.Id.textViewTitle);
			PlayerName = itemView.FindViewById<TextView>(Resource.Id.textViewPlayerName);
			TeamName = itemView.FindViewById<TextView>(Resource.Id.textViewTeamName);
			Icon = itemView.FindViewById<ImageView>(Resource.Id.imageViewIncidentIcon);
			Image = itemView.FindViewById<ImageView>(Resource.Id.imageView);
			Comment = itemView.FindViewById<TextView>(Resource.Id.textViewComment);
			WebView = itemView.FindViewById<WebView>(Resource.Id.webView);
			BinaryPoll = itemView.FindViewById<BinaryPollView>(Resource.Id.binaryPollView);
			itemView.Click += (sender, e) => listener(new ClickParameters() { Position = base.LayoutPosition });

			Minute.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			Title.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
			PlayerName.SetTypeface(Font.RobotoRegular, TypefaceStyle.Bold);
			TeamName.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			Comment.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

			Image.LayoutParameters.Height = Device.Instance.ScreenWidth * 180 / 320;
		}

		public void Bind(MatchBroadcast item, string formattedMinute, Match match)
		{
			Minute.Text = formattedMinute;
			PlayerName.Text = item.PlayerName;
			TeamName.Text = string.Format("({0})", item.TeamName);

			if (!string.IsNullOrEmpty(item.Comment))
			{
				Comment.Text = item.Comment;
				Comment.Visibility = ViewStates.Visible;
			}
			else
			{
				Comment.Visibility = ViewStates.Gone;
			}

			var eventType = (MatchBroadcastType)item.Type;

			// Only the three card types set the icon, title and colour. Any other type leaves
			// whatever this holder showed for its previous item.
			switch (eventType)
			{
				case MatchBroadcastType.YellowCard:
					{
						Icon.SetImageResource(Resource.Drawable.match_yellow_card);
						Title.Text = Localization.Get("yellow_card");
						Title.SetTextColor(GalneVel.Shared.Color.FromHex(0xFFCC00));
						break;
					}

				case MatchBroadcastType.SecondYellowCard:
					{
						Icon.SetImageResource(Resource.Drawable.match_second_yellow_card);
						Title.Text = Localization.Get("red_card");
						Title.SetTextColor(GalneVel.Shared.Color.FromHex(0xFF3B30));
						break;
					}

				case MatchBroadcastType.RedCard:
					{
						Icon.SetImageResource(Resource.Drawable.match_red_card);
						Title.Text = Localization.Get("red_card");
						Title.SetTextColor(GalneVel.Shared.Color.FromHex(0xFF3B30));
						break;
					}
			}

			var photo = Photo.ParseOne(item.Photo);

			if (photo != null && Image != null)
			{
				Square.Picasso.Picasso.With(Image.Context).Load(photo.ImageUrl).Into(Image);

				Image.Visibility = ViewStates.Visible;
			}
			else
			{
				Image.SetImageDrawable(null);
				Image.Visibility = ViewStates.Gone;
			}

			if (!string.IsNullOrWhiteSpace(item.VideoUrl))
			{
				WebView.Visibility = ViewStates.Visible;
				var screenWidth = Device.Instance.ScreenWidthDp - 76;
				var html = C.VideoHtmlTemplate(item.VideoUrl, screenWidth, screenWidth * 180 / 320, item.Id);
				VideoHelper.SetupWebView(WebView);

				if (this.CurrentVideoHtml != html)
				{
					this.CurrentVideoHtml = html;
					WebView.LoadData(html, "text/html; charset=UTF-8", "UTF-8");
				}
			}
			else
			{
				WebView.Visibility = ViewStates.Gone;
			}

			if (!string.IsNullOrEmpty(item.PollTitle) && !string.IsNullOrEmpty(item.Poll))
			{
				BinaryPoll.Initialize();
				BinaryPoll.BindData(item, match);
			}
			else
			{
				BinaryPoll.Hide();
			}
		}

		public void PauseVideo()
		{
			if (WebView != null)
				WebView.OnPause();
		}

		public void ResumeVideo()
		{
			if (WebView != null)
				WebView.OnResume();
		}
	}

	/// <summary>
	/// Substitution row. PlayerName fills the title line and SecondPlayerName the subtitle, while
	/// the "substitution" title and its icon are fixed for every item.
	/// </summary>
	public class MatchItemIncidentSubstitutionViewHolder
		: RecyclerView.ViewHolder
		, IVideoViewHolder
	{
		public string CurrentVideoHtml { get; set; }

		public TextView Minute { get; private set; }

		public TextView Title { get; private set; }

		public TextView SubstitutionTitle { get; private set; }

		public TextView SubstitutionTeam { get; private set; }

		public TextView SubstitutionSubtitle { get; private set; }

		public ImageView Icon { get; private set; }

		public ImageView Image { get; private set; }

		public TextView Comment { get; private set; }

		public WebView WebView { get; private set; }

		public BinaryPollView BinaryPoll { get; private set; }

		public MatchItemIncidentSubstitutionViewHolder(View itemView, Action<ClickParameters> listener)
			: base(itemView)
		{
			Minute = itemView.FindViewById<TextView>(Resource.Id.textViewMinute);
			Title = itemView.FindViewById<TextView>(Resource.Id.textViewTitle);
			SubstitutionTitle = itemView.FindViewById<TextView>(Resource.Id.textViewSubstitutionTitle);
			SubstitutionTeam = itemView.FindViewById<TextView>(Resource.Id.textViewSubstitutionTeam);
			SubstitutionSubtitle = itemView.FindViewById<TextView>(Resource.Id.textViewSubstitutionSubtitle);
			Icon = itemView.FindViewById<ImageView>(Resource.Id.imageViewIncidentIcon);
			Image = itemView.FindViewById<ImageView>(Resource.Id.imageView);
			Comment = itemView.FindViewById<TextView>(Resource.Id.textViewComment);
			WebView = itemView.FindViewById<WebView>(Resource.Id.webView);
			BinaryPoll = itemView.FindViewById<BinaryPollView>(Resource.Id.binaryPollView);
			itemView.Click += (sender, e) => listener(new ClickParameters() { Position = base.LayoutPosition });

			Minute.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			Title.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
			SubstitutionTitle.SetTypeface(Font.RobotoRegular, TypefaceStyle.Bold);
			SubstitutionTeam.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			SubstitutionSubtitle.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			Comment.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

			Image.LayoutParameters.Height = Device.Instance.ScreenWidth * 180 / 320;
		}

		public void Bind(MatchBroadcast item, string formattedMinute, Match match)
		{
			Minute.Text = formattedMinute;
			Title.Text = Localization.Get("substitution");
			SubstitutionTitle.Text = item.PlayerName;
			SubstitutionTeam.Text = string.Format("({0})", item.TeamName);
			SubstitutionSubtitle.Text = item.SecondPlayerName;

			if (!string.IsNullOrEmpty(item.Comment))
			{
				Comment.Text = item.Comment;
				Comment.Visibility = ViewStates.Visible;
			}
			else
			{
				Comment.Visibility = ViewStates.Gone;
			}

			Icon.SetImageResource(Resource.Drawable.match_substitution);

			var photo = Photo.ParseOne(item.Photo);

			if (photo != null && Image != null)
			{
				Square.Picasso.Picasso.With(Image.Context).Load(photo.ImageUrl).Into(Image);

				Image.Visibility = ViewStates.Visible;
			}
			else
			{
				Image.SetImageDrawable(null);
				Image.Visibility = ViewStates.Gone;
			}

			if (!string.IsNullOrWhiteSpace(item.VideoUrl))
			{
				WebView.Visibility = ViewStates.Visible;
				var screenWidth = Device.Instance.ScreenWidthDp - 76;
				var html = C.VideoHtmlTemplate(item.VideoUrl, screenWidth, screenWidth * 180 / 320, item.Id);
				VideoHelper.SetupWebView(WebView);

				if (this.CurrentVideoHtml != html)
				{
					this.CurrentVideoHtml = html;
					WebView.LoadData(html, "text/html; charset=UTF-8", "UTF-8");
				}
			}
			else
			{
				WebView.Visibility = ViewStates.Gone;
			}

			if (!string.IsNullOrEmpty(item.PollTitle) && !string.IsNullOrEmpty(item.Poll))
			{
				BinaryPoll.Initialize();
				BinaryPoll.BindData(item, match);
			}
			else
			{
				BinaryPoll.Hide();
			}
		}

		public void PauseVideo()
		{
			if (WebView != null)
				WebView.OnPause();
		}

		public void ResumeVideo()
		{
			if (WebView != null)
				WebView.OnResume();
		}
	}

    /// <summary>
    /// Comment row. It has the minute, comment, photo, video and poll blocks of the other media
    /// rows, but no title, icon or player lines.
    /// </summary>
    public class MatchItemIncidentCommentViewHolder
        : RecyclerView.ViewHolder
		, IVideoViewHolder
    {
		public string CurrentVideoHtml { get; set; }

		public TextView Minute { get; private set; }

		public ImageView Image { get; private set; }

		public TextView Comment { get; private set; }

		public WebView WebView { get; private set; }

		public BinaryPollView BinaryPoll { get; private set; }

		public MatchItemIncidentCommentViewHolder(View itemView, Action<ClickParameters> listener)
            : base(itemView)
        {
			Minute = itemView.FindViewById<TextView>(Resource.Id.textViewMinute);
			Image = itemView.FindViewById<ImageView>(Resource.Id.imageView);
			Comment = itemView.FindViewById<TextView>(Resource.Id.textViewComment);
			WebView = itemView.FindViewById<WebView>(Resource.Id.webView);
			BinaryPoll = itemView.FindViewById<BinaryPollView>(Resource.Id.binaryPollView);
			itemView.Click += (sender, e) => listener(new ClickParameters() { Position = base.LayoutPosition });

			Minute.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			Comment.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

			Image.LayoutParameters.Height = Device.Instance.ScreenWidth * 180 / 320;
        }

		public void Bind(MatchBroadcast item, string formattedMinute, Match match)
        {
			Minute.Text = formattedMinute;

			if (!string.IsNullOrEmpty(item.Comment))
			{
				Comment.Text = item.Comment;
				Comment.Visibility = ViewStates.Visible;
			}
			else
			{
				Comment.Visibility = ViewStates.Gone;
			}

			var photo = Photo.ParseOne(item.Photo);

			if (photo != null && Image != null)
			{
				Square.Picasso.Picasso.With(Image.Context).Load(photo.ImageUrl).Into(Image);

				Image.Visibility = ViewStates.Visible;
			}
			else
			{
				Image.SetImageDrawable(null);
				Image.Visibility = ViewStates.Gone;
			}

			if (!string.IsNullOrWhiteSpace(item.VideoUrl))
			{
				WebView.Visibility = ViewStates.Visible;
				var screenWidth = Device.Instance.ScreenWidthDp - 76;
				var html = C.VideoHtmlTemplate(item.VideoUrl, screenWidth, screenWidth * 180 / 320, item.Id);
				VideoHelper.SetupWebView(WebView);

				if (this.CurrentVideoHtml != html)
				{
					this.CurrentVideoHtml = html;
					WebView.LoadData(html, "text/html; charset=UTF-8", "UTF-8");
				}
			}
			else
			{
				WebView.Visibility = ViewStates.Gone;
			}

			if (!string.IsNullOrEmpty(item.PollTitle) && !string.IsNullOrEmpty(item.Poll))
			{
				BinaryPoll.Initialize();
				BinaryPoll.BindData(item, match);
			}
			else
			{
				BinaryPoll.Hide();
			}
        }

		public void PauseVideo()
		{
			if (WebView != null)
				WebView.OnPause();
		}

		public void ResumeVideo()
		{
			if (WebView != null)
				WebView.OnResume();
		}
    }

	/// <summary>
	/// Period marker row: match start, half time, second half and full time. It has no video or
	/// poll, so Bind takes no match.
	/// </summary>
	public class MatchItemIncidentStartViewHolder
		: RecyclerView.ViewHolder
    {
		public TextView Minute { get; private set; }

		public TextView Title { get; private set; }

		public MatchItemIncidentStartViewHolder(View itemView, Action<ClickParameters> listener)
            : base(itemView)
        {
			Minute = itemView.FindViewById<TextView>(Resource.Id.textViewMinute);
			Title = itemView.FindViewById<TextView>(Resource.Id.textViewTitle);
			itemView.Click += (sender, e) => listener(new ClickParameters() { Position = base.LayoutPosition });

			Minute.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			Title.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
        }

		public void Bind(MatchBroadcast item, string formattedMinute)
        {
			Minute.Text = formattedMinute;
			// Types outside these four leave Title as it was for the previous item bound to this
			// holder.
			switch ((MatchBroadcastType)item.Type)
			{
				case MatchBroadcastType.FirstHalf:
					Title.Text = Localization.Get("match_started");
					break;

				case MatchBroadcastType.HalfTime:
					Title.Text = Localization.Get("half_time");
					break;

				case MatchBroadcastType.SecondHalf:
					Title.Text = Localization.Get("second_half_started");
					break;

				case MatchBroadcastType.MatchEnd:
					Title.Text = Localization.Get("match_finished");
					break;
			}
        }
    }

	/// <summary>
	/// Countdown row shown before kickoff, with an optional day count and an hours/minutes/seconds
	/// line.
	/// </summary>
	public class MatchItemIncidentCountdownViewHolder
		: RecyclerView.ViewHolder
	{
		/// <summary>
		/// Created with a one-second interval and disposed in Dispose. Nothing in this class starts
		/// it or subscribes to Elapsed; it is exposed through Timer.
		/// </summary>
		private System.Timers.Timer _timer;

		public System.Timers.Timer Timer
		{
			get { return _timer; }
		}
		public TextView Days { get; private set; }

		public TextView Time { get; private set; }

		public MatchItemIncidentCountdownViewHolder(View itemView, Action<ClickParameters> listener)
			: base(itemView)
		{
			Days = itemView.FindViewById<TextView>(Resource.Id.textViewDays);
			Time = itemView.FindViewById<TextView>(Resource.Id.textViewTime);
			itemView.Click += (sender, e) => listener(new ClickParameters() { Position = base.LayoutPosition });

			Days.SetTypeface(Font.RobotoCondensedLight, TypefaceStyle.Normal);
			Time.SetTypeface(Font.RobotoCondensedLight, TypefaceStyle.Normal);

			_timer = new System.Timers.Timer();
			_timer.Interval = 1000d;
		}

		/// <summary>
		/// Both lines are hidden first and only the ones that apply are shown again. Once kickoff
		/// is in the past, both stay hidden.
		/// </summary>
		public void Bind(Match match)
		{
			Days.Visibility = ViewStates.Gone;
			Time.Visibility = ViewStates.Gone;

			// Kickoff converted to local time minus the current time; a positive value means the
			// match is still ahead.
			var timeSpan = DateUtility.ConvertToLocalTimeZone(match.Date) - DateUtility.NSNow;

			if (timeSpan.TotalSeconds > 0)
			{
				// The day line appears only with at least one whole day left. GetCase picks the
				// localized word form for that count in the device language.
				if (timeSpan.Days > 0)
				{
					Days.Visibility = ViewStates.Visible;
					var language = Device.Instance.Language;
					Days.Text = string.Format("{0} {1}", timeSpan.Days, Localization.Get(DateUtility.GetCase(language, "day", timeSpan.Days)));
				}

				Time.Visibility = ViewStates.Visible;

				// Hours come from TimeSpan.Hours, 0 to 23 with whole days removed, and are not
				// padded; minutes and seconds are padded to two digits. For example, 1 day 3 h 5
				// min 9 s shows "1 …" plus "3h 05m 09s".
				var hours = timeSpan.Hours.ToString();
				var spannableStringHours = new Android.Text.SpannableString(string.Format("{0}{1}", hours, Localization.Get("h")));
				// The span runs from the end of the number to the end of the string, so only the
				// unit suffix is drawn at 30% size.
				spannableStringHours.SetSpan(new Android.Text.Style.RelativeSizeSpan(0.3f), hours.Length, spannableStringHours.Length(), Android.Text.SpanTypes.ExclusiveExclusive);

				var minutes = timeSpan.Minutes.ToString("D2");
				var spannableStringMinutes = new Android.Text.SpannableString(string.Format("{0}{1}", minutes, Localization.Get("m")));
				spannableStringMinutes.SetSpan(new Android.Text.Style.RelativeSizeSpan(0.3f), minutes.Length, spannableStringMinutes.Length(), Android.Text.SpanTypes.ExclusiveExclusive);

				var seconds = timeSpan.Seconds.ToString("D2");
				var spannableStringSeconds = new Android.Text.SpannableString(string.Format("{0}{1}", seconds, Localization.Get("s")));
				spannableStringSeconds.SetSpan(new Android.Text.Style.RelativeSizeSpan(0.3f), seconds.Length, spannableStringSeconds.Length(), Android.Text.SpanTypes.ExclusiveExclusive);

				var spannableStringSpace = new Android.Text.SpannableString(" ");

				// ConcatFormatted keeps the size spans of each part, which plain string
				// concatenation would drop.
				Time.TextFormatted = Android.Text.TextUtils.ConcatFormatted(spannableStringHours, spannableStringSpace, spannableStringMinutes, spannableStringSpace, spannableStringSeconds);
			}
		}

		/// <summary>
		/// Stops and disposes the timer, then nulls it so a second Dispose skips the timer and only
		/// reaches the base class.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (_timer != null)
			{
				_timer.Stop();
				_timer.Dispose();
				_timer = null;
			}

			base.Dispose(disposing);
		}
	}
}
