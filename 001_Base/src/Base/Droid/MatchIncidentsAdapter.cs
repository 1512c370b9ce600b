/*
 * Feeds a RecyclerView with one match's text-broadcast rows. SetDataItems adds bet-offer,
 * countdown and advert rows to the incidents and sorts them by date in the direction
 * IsReverseTranslationOrder picks. The result is stored in _items, and every position lookup goes
 * through Find. GetItemViewType maps each row's broadcast type to a cell style, OnCreateViewHolder
 * inflates a holder for that style, and OnBindViewHolder fills it. The countdown holder's timer is
 * started on bind and stopped on detach, and each tick redraws through the activity's UI thread.
 * Clicks from holders are raised as ItemClick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;
using static Android.Views.View;
using System.Diagnostics;
using System.Timers;
using Activity = Android.App.Activity;

namespace Base.Droid
{
    public class MatchIncidentsAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        /// <summary>
        /// Match passed to every bind and read by countdown ticks; each SetDataItems call replaces
        /// it.
        /// </summary>
        private Match _match;
        /// <summary>
        /// Sorted rows plus the inserted advert rows; an index in this list is the adapter
        /// position.
        /// </summary>
        private List<MatchBroadcast> _items;

        /// <summary>
        /// Held weakly so a pending countdown tick does not keep a closed activity alive.
        /// </summary>
        private WeakReference<Activity> _activity;

        /// <summary>
        /// Raised with the holder's ClickParameters; a subscriber maps its Position back to a row
        /// through Find.
        /// </summary>
        public event EventHandler<ClickParameters> ItemClick;

        public MatchIncidentsAdapter(Match match, IList<MatchBroadcast> incidents, Activity activity)
        {
            _activity = new WeakReference<Activity>(activity);
            SetDataItems(match, incidents);
        }

        /// <summary>
        /// The synthetic rows are added to the caller's list itself before it is sorted into a new
        /// list.
        /// </summary>
        public void SetDataItems(Match match, IList<MatchBroadcast> incidents)
        {
            _match = match;
            bool isReverseOrder = IsReverseTranslationOrder(match);

            if (!string.IsNullOrEmpty(match.BetUrl))
                incidents.Add(new MatchBroadcast { MatchId = match.Id, Date = isReverseOrder ? match.Date.AddHours(12) : match.Date.AddHours(-12), Minute = 0, Type = (int)MatchBroadcastType.BetOffers });

            // Only fixtures get a countdown row. It is dated ten hours before kickoff, and the
            // sort decides where it lands.
            if (match.Status == MatchStatus.Fixture)
                incidents.Add(new MatchBroadcast { MatchId = match.Id, Date = match.Date.AddHours(-10), Minute = 0, Type = (int)MatchBroadcastType.CountdownTimer });

            // OrderBy and OrderByDescending are stable, so rows with equal dates keep the order in
            // which they were added.
            _items = isReverseOrder ? incidents.OrderByDescending(i => i.Date).ToList() : incidents.OrderBy(i => i.Date).ToList();

            if (ApplicationOptions.Current.IsAdvertsActive)
            {
                // One advert is placed every 13 positions (0, 13, 26 and on), leaving 12 other
                // rows between adverts. The loop rereads Count after each insert: with 20 rows,
                // the insert at 0 makes 21, the insert at 13 makes 22, and 26 is past the end,
                // giving 2 adverts.
                int offset = 13;

                for (int i = 0; i < _items.Count; i += offset)
                    _items.Insert(i, new MatchBroadcast { MatchId = match.Id, Type = (int)MatchBroadcastType.MoPubSmallAdvert });
            }
        }

        /// <summary>
        /// Newest first, except for a Played match more than 180 minutes past its start, which
        /// reads oldest first. A null match also gives newest first.
        /// </summary>
        bool IsReverseTranslationOrder(Match match)
        {

            if (match != null)
            {
                if (match.Status == MatchStatus.Played)
                {
                    // Kickoff is converted to local time before subtracting. A kickoff still in
                    // the future gives a negative span, which never exceeds 180 minutes.
                    var matchTimeSpan = DateUtility.NSNow - DateUtility.ConvertToLocalTimeZone(match.Date);
                    if (matchTimeSpan > TimeSpan.FromMinutes(180))
                        return false;
                }
            }

            return true;
        }


        public override int GetItemViewType(int position)
        {
            // Find returns null past the end of the list, and such a position gets view type 0.
            var appIncident = Find(position);
            if (appIncident == null)
                return 0;

            return (int)GetBroadcastCellStyle(appIncident);
        }


        BroadcastCellStyle GetBroadcastCellStyle(MatchBroadcast item)
        {
            // Type is stored as an int and cast here. Any value without a case, including values
            // outside the enum, maps to Default.
            switch ((MatchBroadcastType)item.Type)
            {
                case MatchBroadcastType.Advert:
                    return BroadcastCellStyle.RotationAdvert;
                case MatchBroadcastType.MoPubSmallAdvert:
                    return BroadcastCellStyle.MoPubSmallAdvert;
                case MatchBroadcastType.CountdownTimer:
                    return BroadcastCellStyle.Countdown;
                case MatchBroadcastType.BetOffers:
                    return BroadcastCellStyle.Bet;
                case MatchBroadcastType.Goal:
                case MatchBroadcastType.OwnGoal:
                case MatchBroadcastType.PenaltyGoal:
                    return BroadcastCellStyle.Goal;
                case MatchBroadcastType.YellowCard:
                case MatchBroadcastType.SecondYellowCard:
                case MatchBroadcastType.RedCard:
                    return BroadcastCellStyle.Card;
                case MatchBroadcastType.Substitution:
                    return BroadcastCellStyle.Substitution;
                case MatchBroadcastType.Comment:
                    return BroadcastCellStyle.Comment;
                case MatchBroadcastType.FirstHalf:
                case MatchBroadcastType.SecondHalf:
                case MatchBroadcastType.MatchEnd:
                case MatchBroadcastType.HalfTime:
                    return BroadcastCellStyle.StartEnd;
                default:
                    return BroadcastCellStyle.Default;
            }
        }


        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // viewType is the int from GetItemViewType cast back. Styles without a case here, such
            // as Bet, RotationAdvert and Default, get a bare empty View.
            switch ((BroadcastCellStyle)viewType)
            {
                case BroadcastCellStyle.MoPubSmallAdvert:
                    // Inflated with attachToRoot false because RecyclerView attaches the item view
                    // itself.
                    return new MatchItemMoPubSmallNativeViewHolder(Android.Views.LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MoPubSmallNativeAd, parent, false), OnClick);
                case BroadcastCellStyle.Goal:
                    return new MatchItemIncidentGoalViewHolder(Android.Views.LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MatchItemIncidentUnitGoal, parent, false), OnClick);
                case BroadcastCellStyle.Card:
                    return new MatchItemIncidentCardViewHolder(Android.Views.LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MatchItemIncidentUnitCard, parent, false), OnClick);
                case BroadcastCellStyle.Substitution:
                    return new MatchItemIncidentSubstitutionViewHolder(Android.Views.LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MatchItemIncidentUnitSubstitution, parent, false), OnClick);
                case BroadcastCellStyle.Comment:
                    return new MatchItemIncidentCommentViewHolder(Android.Views.LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MatchItemIncidentUnitComment, parent, false), OnClick);
                case BroadcastCellStyle.StartEnd:
                    return new MatchItemIncidentStartViewHolder(Android.Views.LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MatchItemIncidentUnitStart, parent, false), OnClick);
                case BroadcastCellStyle.Countdown:
                    var vhCountdown = new MatchItemIncidentCountdownViewHolder(Android.Views.LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MatchItemIncidentUnitCountdown, parent, false), OnClick);
                    // The handler goes on the holder's timer once, when the holder is made, so
                    // binding it again adds none; a bind only starts the timer.
                    vhCountdown.Timer.Elapsed += (object sender, ElapsedEventArgs e) =>
                    {
                        Activity activity;
                        // TryGetTarget yields null once the activity has been collected, and the
                        // tick is then dropped.
                        _activity.TryGetTarget(out activity);
                        if (activity != null)
                            activity.RunOnUiThread(() =>
                            {
                                // Timer.Elapsed fires on a thread-pool thread, so the rebind is
                                // posted to the UI thread. It reads the adapter's current _match
                                // at that moment.
                                vhCountdown.Bind(_match);
                            });

                    };
                    return vhCountdown;
                default:
                    return new DefaultEmptyViewHolder(new View(parent.Context));
            }
        }



        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {

            // A null row, past the end of the list, binds nothing.
            MatchBroadcast matchBroadcast = Find(position);
            if (matchBroadcast != null)
            {
                switch ((MatchBroadcastType)matchBroadcast.Type)
                {
                    // Bet-offer and Advert rows are left unbound because their holders are empty
                    // placeholder views.
                    case MatchBroadcastType.BetOffers:
                    case MatchBroadcastType.Advert:
                        break;
                    default:
                        switch (GetBroadcastCellStyle(matchBroadcast))
                        {
                            case BroadcastCellStyle.MoPubSmallAdvert:
                                var vhMoPubNativeSmallAd = holder as MatchItemMoPubSmallNativeViewHolder;
                                // Only the row at the very top asks for top padding. When adverts
                                // are active and there are rows, position 0 is always an advert.
                                var withTopPaddings = position == 0;
                                // The ad loads without being awaited, so binding returns at once.
                                vhMoPubNativeSmallAd.AdView.ShowAd(withTopPaddings).Forget();

                                break;
                            case BroadcastCellStyle.Goal:
                                var vhGoal = holder as MatchItemIncidentGoalViewHolder;
                                // Gives, for example, "45+2'", or the local clock time for minute
                                // 0.
                                var minuteG = FormatMinute(matchBroadcast);
                                vhGoal.Bind(matchBroadcast, minuteG, _match);

                                break;
                            case BroadcastCellStyle.Card:
                                var vhCard = holder as MatchItemIncidentCardViewHolder;
                                var minuteC = FormatMinute(matchBroadcast);
                                vhCard.Bind(matchBroadcast, minuteC, _match);
                                break;
                            case BroadcastCellStyle.Substitution:
                                var vhSubstitution = holder as MatchItemIncidentSubstitutionViewHolder;
                                var minuteS = FormatMinute(matchBroadcast);
                                vhSubstitution.Bind(matchBroadcast, minuteS, _match);
                                break;
                            case BroadcastCellStyle.Comment:
                                var vhComment = holder as MatchItemIncidentCommentViewHolder;
                                var minuteComment = FormatMinute(matchBroadcast);
                                vhComment.Bind(matchBroadcast, minuteComment, _match);
                                break;
                            case BroadcastCellStyle.StartEnd:
                                var vhStart = holder as MatchItemIncidentStartViewHolder;
                                var minute = FormatMinute(matchBroadcast);
                                // Start and end rows bind without the match.
                                vhStart.Bind(matchBroadcast, minute);
                                break;
                            case BroadcastCellStyle.Countdown:
                                var vhCountdown = holder as MatchItemIncidentCountdownViewHolder;
                                vhCountdown.Bind(_match);
                                // Binds the current state once; after that, the handler attached
                                // in OnCreateViewHolder redraws on each tick.
                                vhCountdown.Timer.Start();
                                break;
         
                        }
                        break;
                }
            }
        }

        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            base.OnViewDetachedFromWindow(holder);
            // Video holders pause when scrolled off and resume in OnViewAttachedToWindow.
            if (holder is IVideoViewHolder vh)
                vh.PauseVideo();
            // Pairs with the Start in OnBindViewHolder. Attaching the view again does not restart
            // the timer; binding it again does.
            if (holder is MatchItemIncidentCountdownViewHolder countdown)
                countdown.Timer.Stop();
        }

        public override void OnViewAttachedToWindow(Java.Lang.Object holder)
        {
            base.OnViewAttachedToWindow(holder);
            if (holder is IVideoViewHolder vh)
                vh.ResumeVideo();
        }

        public override int ItemCount
        {
            get
            {
                return _items.Count;
            }
        }

        public MatchBroadcast Find(int position)
        {
            // Skip and FirstOrDefault return null instead of throwing when position is past the
            // end.
            return _items.Skip(position).FirstOrDefault();
        }

        /// <summary>
        /// A positive Minute gives the match minute with optional stoppage time: 45 and 2 give
        /// "45+2'", while 90 and 0 give "90'". Minute 0, as on synthetic rows, gives the local
        /// clock time of the row's Date. A negative Minute gives an empty string.
        /// </summary>
        string FormatMinute(MatchBroadcast item)
        {
            var minute = string.Empty;

            if (item.Minute > 0)
            {
                if (item.ExtraMinute > 0)
                    minute = $"{item.Minute}+{item.ExtraMinute}'";
                else
                    minute = $"{item.Minute}'";
            }
            else if(item.Minute == 0)
            {
                // The clock time is formatted for the device language.
                minute = DateUtility.Format(DateUtility.ConvertToLocalTimeZone(item.Date), DateUtility.DateFormat.HoursMinutes, Device.Instance.Language);
            }


            return minute;
        }

        /// <summary>
        /// Holders call this with their ClickParameters. With no subscriber, the click is ignored.
        /// </summary>
        void OnClick(ClickParameters clickParameters) => ItemClick?.Invoke(this, clickParameters);
    }


    /// <summary>
    /// Holds the ad view that OnBindViewHolder asks to show an ad.
    /// </summary>
    public class MatchItemMoPubSmallNativeViewHolder : RecyclerView.ViewHolder
    {
        public MoPubSmallNativeAdView AdView { get; private set; }

        public MatchItemMoPubSmallNativeViewHolder(View itemView, Action<ClickParameters> listener) : base(itemView)
        {
            AdView = itemView.FindViewById<MoPubSmallNativeAdView>(Resource.Id.moPubNativeAdView);
        }
    }
}
