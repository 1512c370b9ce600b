/*
 * Fills one match row of a recycled list: teams and logos, local kick-off date, competition and
 * round, then status, countdown, scores and penalty result by match status, and optionally each
 * team's goal scorers. The constructor finds the views once, sends taps to the listener with the
 * row's position at tap time, and sets fonts. Bind runs on each reuse. It hides every optional
 * view first and turns on only what the current status needs, so nothing from the previous match
 * stays visible. MarkWinner and DrawPenaltyScore are helpers of Bind, and the scorer lists are
 * rebuilt from scratch on each bind that gets events and an activity.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Square.Picasso;
using GalneVel.Shared;
using GalneVel.Shared.ExtensionMethods;
using Color = GalneVel.Shared.Color;
using DateTime = System.DateTime;
using Exception = System.Exception;
using Math = System.Math;
using String = System.String;
using StringBuilder = System.Text.StringBuilder;

namespace Base.Droid
{
    public class MatchUnitItemViewHolder : RecyclerView.ViewHolder
    {
        public ImageView Background { get; private set; }

        public ImageView Logo1 { get; private set; }

        public ImageView Logo2 { get; private set; }

        public TextView Team1Title { get; private set; }

        public TextView Team2Title { get; private set; }

        public TextView Status { get; private set; }

        public TextView Date { get; private set; }

        public TextView Round { get; private set; }

        public TextView Countdown { get; private set; }
        
        public TextView Season { get; private set; }

        public TextView Score1 { get; private set; }

        public TextView Score2 { get; private set; }

        public TextView PenaltyScore { get; private set; }

        public FrameLayout MatchScorerContainer { get; private set; }

        public LinearLayout Team1ScorersContainer { get; private set; }
        public LinearLayout Team2ScorersContainer { get; private set; }

        /// <summary>
        /// The tap handler reads LayoutPosition when the tap happens, so a holder reused for
        /// another row reports that row rather than the one it was created for.
        /// </summary>
        public MatchUnitItemViewHolder(View itemView, System.Action<ClickParameters> listener) : base(itemView)
        {
            Background = itemView.FindViewById<ImageView>(Resource.Id.imageViewBg);
            Logo1 = itemView.FindViewById<ImageView>(Resource.Id.imageViewTeam1Logo);
            Team1Title = itemView.FindViewById<TextView>(Resource.Id.textViewTeam1Title);
            Logo2 = itemView.FindViewById<ImageView>(Resource.Id.imageViewTeam2Logo);
            Team2Title = itemView.FindViewById<TextView>(Resource.Id.textViewTeam2Title);
            Date = itemView.FindViewById<TextView>(Resource.Id.textViewDate);
            Status = itemView.FindViewById<TextView>(Resource.Id.textViewStatus);
            Round = itemView.FindViewById<TextView>(Resource.Id.textViewRound);
            Countdown = itemView.FindViewById<TextView>(Resource.Id.textViewCountdown);
            Season = itemView.FindViewById<TextView>(Resource.Id.textViewSeason);
            Score1 = itemView.FindViewById<TextView>(Resource.Id.textViewScore1);
            Score2 = itemView.FindViewById<TextView>(Resource.Id.textViewScore2);
            PenaltyScore = itemView.FindViewById<TextView>(Resource.Id.textViewPenaltyScore);
            MatchScorerContainer = itemView.FindViewById<FrameLayout>(Resource.Id.matchScorersContainer);
            Team1ScorersContainer = itemView.FindViewById<LinearLayout>(Resource.Id.team1ScorerContainer);
            Team2ScorersContainer = itemView.FindViewById<LinearLayout>(Resource.Id.team2ScorerContainer);
            itemView.Click += (sender, e) => listener(new ClickParameters() {Position = LayoutPosition});

            // Fonts are set once here. MarkWinner sets the team title font again on every bind
            // before it applies bold.
            Team1Title.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            Team2Title.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            Date.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            Status.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            Round.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            Countdown.SetTypeface(Font.RobotoMedium, TypefaceStyle.Normal);
            Season.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            Score1.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
            Score2.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
            PenaltyScore.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
        }

        /// <summary>
        /// withBg toggles the background image. activity supplies the context for the scorer text
        /// views and the screen density for their padding; without it, or with no goal events, the
        /// scorer area is hidden. match is read without a null check, so it must not be null.
        /// </summary>
        public void Bind(Match match, bool withBg = false, FragmentActivity activity = null, IList<MatchEvent> goalMatchEvents = null)
        {
            Background.Visibility = withBg ? ViewStates.Visible : ViewStates.Gone;

            Team1Title.Text = match.Team1Name;
            // If the logo value does not parse into a photo, the default team drawable is set.
            // This also replaces a logo left on this recycled view by an earlier match.
            var photo1 = Photo.ParseOne(match.Logo1);
            if (photo1 != null)
            {
                Picasso.With(Logo1.Context)
                    .Load(photo1.ImageUrl)
                    .Into(Logo1);
            }
            else
            {
                Logo1.SetImageResource(Resource.Drawable.ic_team_default_50dp);
            }

            Team2Title.Text = match.Team2Name;
            var photo2 = Photo.ParseOne(match.Logo2);
            if (photo2 != null)
            {
                Picasso.With(Logo2.Context)
                    .Load(photo2.ImageUrl)
                    .Into(Logo2);
            }
            else
            {
                Logo2.SetImageResource(Resource.Drawable.ic_team_default_50dp);
            }

            // The stored date is converted to local time before it is formatted as a match date
            // and time.
            Date.Text = DateUtility.Format(DateUtility.ConvertToLocalTimeZone(match.Date), DateUtility.DateFormat.MatchDateTime);
            Season.Text = match.CompetitionName;
            Round.Text = match.RoundName;

            MarkWinner(match);

            // Every status-dependent view is hidden and the status color is reset to grey here, so
            // only the matching case below turns its views back on. A status not listed in the
            // switch leaves them all hidden.
            Status.Visibility = ViewStates.Gone;
            Status.SetTextColor(Color.FromHex(0xb2b2b2));

            Countdown.Visibility = ViewStates.Gone;

            Score1.Visibility = ViewStates.Gone;
            Score2.Visibility = ViewStates.Gone;

            PenaltyScore.Visibility = ViewStates.Gone;
            switch (match.Status)
            {
                case MatchStatus.Fixture:
                    // An empty countdown text leaves the countdown hidden.
                    var countdownText = StringUtil.CalculateMatchCountdownText(match, Device.Instance);
                    if (!String.IsNullOrEmpty(countdownText))
                    {
                        Countdown.Text = countdownText;
                        Countdown.Visibility = ViewStates.Visible;
                    }
                    break;
                case MatchStatus.Live:
                    var matchPeriod = (MatchPeriod) match.Period;
                    // The live minute starts as the stored minute and, when its update time is
                    // known, is advanced by the time elapsed since then. The subtraction uses
                    // UtcNow, so MinuteLastUpdated is treated as UTC. For example, minute 30
                    // updated 2.4 minutes ago gives 32.4.
                    var minute = (double) match.Minute;
                    if (match.MinuteLastUpdated != null)
                    {
                        var delta = DateTime.UtcNow - (DateTime) match.MinuteLastUpdated;
                        minute = match.Minute + delta.TotalMinutes;
                    }
                    var minuteExtra = String.Empty;
                    // Added time is appended only when it is positive, for example "+2" for
                    // MinuteExtra 2.
                    if (match.MinuteExtra > 0)
                    {
                        minuteExtra = $"+{match.MinuteExtra}";
                    }
                    // The estimate is capped at 45 in the first half and at 90 in the second, so
                    // elapsed time cannot push it past the period. At half time and full time it
                    // is set to 0, which leaves only the live word. For example, 47.3 in the first
                    // half shows 45.
                    if (minute > 45.0 && matchPeriod == MatchPeriod.FirstHalf)
                    {
                       minute = 45.0;
                    }
                    else if (matchPeriod == MatchPeriod.HalfTime)
                    {
                        minute = 0.0;
                    }
                    else if (minute > 90.0 && matchPeriod == MatchPeriod.SecondHalf)
                    {
                        minute = 90.0;
                    }
                    else if (matchPeriod == MatchPeriod.FullTime)
                    {
                        minute = 0.0;
                    }
                    // With a positive minute, the status reads the localized live word, a comma,
                    // the minute rounded to a whole number, the added time and an apostrophe. For
                    // example, minute 45 with MinuteExtra 2 gives the live word followed by ",
                    // 45+2'".
                    if (minute > 0)
                    {
                        Status.Text = $"{Localization.Get("live")}, {(minute):0.}{minuteExtra}\'";
                    }
                    else
                    {
                        Status.Text = $"{Localization.Get("live")}";
                    }
                    // Live rows recolor the status with the primary color, replacing the grey set
                    // before the switch.
                    Status.SetTextColor(Color.FromResource(Resource.Color.ColorPrimary));
                    Status.Visibility = ViewStates.Visible;
                    Score1.Text = $"{match.Goals1}";
                    Score1.Visibility = ViewStates.Visible;
                    // Live and finished scores differ only in the circle drawable behind them.
                    Score1.SetBackgroundResource(Resource.Drawable.score_live_circle);
                    Score2.Text = $"{match.Goals2}";
                    Score2.Visibility = ViewStates.Visible;
                    Score2.SetBackgroundResource(Resource.Drawable.score_live_circle);
                    // DrawPenaltyScore only turns the penalty line on; it was already hidden
                    // before the switch.
                    DrawPenaltyScore(match);
                    break;
                case MatchStatus.Played:
                    Status.Text = Localization.Get("finished");
                    Status.Visibility = ViewStates.Visible;
                    Score1.Text = $"{match.Goals1}";
                    Score1.Visibility = ViewStates.Visible;
                    Score1.SetBackgroundResource(Resource.Drawable.score_finished_circle);
                    Score2.Text = $"{match.Goals2}";
                    Score2.Visibility = ViewStates.Visible;
                    Score2.SetBackgroundResource(Resource.Drawable.score_finished_circle);
                    DrawPenaltyScore(match);
                    break;
                // Abandoned, cancelled and postponed matches show only a status word, with no
                // scores.
                case MatchStatus.Suspended:
                    Status.Text = Localization.Get("abandoned");
                    Status.Visibility = ViewStates.Visible;
                    break;
                case MatchStatus.Cancelled:
                    Status.Text = Localization.Get("cancelled");
                    Status.Visibility = ViewStates.Visible;
                    break;
                case MatchStatus.Postponed:
                    Status.Text = Localization.Get("postponed");
                    Status.Visibility = ViewStates.Visible;
                    break;
            }

            // A row bound without events or without an activity hides the container, so a
            // recycled row never shows the scorers of its previous match.
            if (goalMatchEvents != null && goalMatchEvents.Any() && activity != null)
            {
                // Old scorer rows are removed first, because the containers are reused across
                // binds and would otherwise keep adding rows.
                Team1ScorersContainer.RemoveAllViews();
                Team2ScorersContainer.RemoveAllViews();
                MatchScorerContainer.Visibility = ViewStates.Visible;

                var ownGoalTypes = new List<int> { (int)MatchEventType.OwnGoal };

                // Own goals count for the opposing side: an own goal carrying team 2's TeamId is
                // listed under team 1, and every other event is listed under the team whose TeamId
                // it carries. Events are grouped by Title1, so each group becomes one line of
                // text. Every event passed in is treated as a goal, and an event with neither
                // team's id is listed under neither.
                var team1GroupsGoals = goalMatchEvents.Where(i => (ownGoalTypes.Contains(i.Type) && i.TeamId == match.Team2Id) || (!ownGoalTypes.Contains(i.Type) && i.TeamId == match.Team1Id)).GroupBy(i => i.Title1);
                var team2GroupsGoals = goalMatchEvents.Where(i => (ownGoalTypes.Contains(i.Type) && i.TeamId == match.Team1Id) || (!ownGoalTypes.Contains(i.Type) && i.TeamId == match.Team2Id)).GroupBy(i => i.Title1);

                var black = Android.Graphics.Color.ParseColor("#000000");
                var margin = 2;

                var density = activity.Resources.DisplayMetrics.Density;
                // The 2 dp bottom padding between scorer lines is converted to pixels; for
                // example, density 3 gives 6 pixels, and the cast drops any fraction.
                var marginPx = (int)(margin * density);

                foreach (var team1Goal in team1GroupsGoals)
                {
                    // A player's goals are sorted by minute and joined with commas. Each minute is
                    // followed by an apostrophe and, for penalties or own goals, the localized
                    // tag. For example, minutes 12 and 40, the second a penalty, give "12', 40' "
                    // followed by the penalty tag.
                    var playerOnMinute = team1Goal.OrderBy(i => i.Minute).ToList();

                    var minutes = string.Empty;

                    var goalCount = 0;
                    foreach (var matchEvent in playerOnMinute)
                    {
                        var additionalInfo = string.Empty;
                        if (matchEvent.Type == (int)MatchEventType.PenaltyGoal)//pen
                        {
                            additionalInfo = Localization.Get("pen");
                        }
                        if (matchEvent.Type == (int)MatchEventType.OwnGoal)//own
                        {
                            additionalInfo = Localization.Get("own");
                        }
                        goalCount++;
                        // Comparing goalCount with the list length finds the last entry, which
                        // gets no trailing comma.
                        if (goalCount == playerOnMinute.Count)
                        {
                            minutes += string.IsNullOrEmpty(additionalInfo)
                                ? $"{matchEvent.Minute}'"
                                : $"{matchEvent.Minute}' {additionalInfo}";
                        }
                        else
                        {
                            minutes += string.IsNullOrEmpty(additionalInfo)
                                ? $"{matchEvent.Minute}', "
                                : $"{matchEvent.Minute}' {additionalInfo}, ";
                        }
                    }
                    

                    var textView = new TextView(activity)
                    {
                        LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                    };
                    textView.SetPadding(0, 0, 0, marginPx);
                    textView.SetTextSize(ComplexUnitType.Sp, 12);
                    // Team 1 lines put the minutes first in the primary color, then a space, then
                    // the name in black.
                    var text = new SpannableStringBuilder();

                    //add minutes
                    var minutesSpan = new SpannableString(minutes);
                    minutesSpan.SetSpan(new ForegroundColorSpan(Color.FromResource(Resource.Color.ColorPrimary)), 0, minutes.Length, 0);
                    text.Append(minutesSpan);


                    text.Append(" ");

                    //add player(s) name
                    var nameSpan = new SpannableString(team1Goal.Key);
                    nameSpan.SetSpan(new ForegroundColorSpan(black), 0, team1Goal.Key.Length, 0);
                    text.Append(nameSpan);

                    // The Spannable buffer type keeps the color spans when the text is set.
                    textView.SetText(text, TextView.BufferType.Spannable);
                    Team1ScorersContainer.AddView(textView);
                }

                foreach (var team2Goal in team2GroupsGoals)
                {
                    var playerOnMinute = team2Goal.OrderBy(i => i.Minute).ToList();

                    var minutes = string.Empty;

                    var goalCount = 0;
                    foreach (var matchEvent in playerOnMinute)
                    {
                        var additionalInfo = string.Empty;
                        if (matchEvent.Type == (int)MatchEventType.PenaltyGoal)//pen
                        {
                            additionalInfo = Localization.Get("pen");
                        }
                        if (matchEvent.Type == (int)MatchEventType.OwnGoal)//own
                        {
                            additionalInfo = Localization.Get("own");
                        }
                        goalCount++;
                        if (goalCount == playerOnMinute.Count)
                        {
                            minutes += string.IsNullOrEmpty(additionalInfo)
                                ? $"{matchEvent.Minute}'"
                                : $"{matchEvent.Minute}' {additionalInfo}";
                        }
                        else
                        {
                            minutes += string.IsNullOrEmpty(additionalInfo)
                                ? $"{matchEvent.Minute}', "
                                : $"{matchEvent.Minute}' {additionalInfo}, ";
                        }
                    }

                    var textView = new TextView(activity)
                    {
                        LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                    };
                    textView.SetPadding(0, 0, 0, marginPx);
                    textView.SetTextSize(ComplexUnitType.Sp, 12);
                    // Team 2 lines put the name first, then a space and the minutes, the reverse
                    // of the team 1 order.
                    var text = new SpannableStringBuilder();
                    
                    //add player(s) name
                    var nameSpan = new SpannableString(team2Goal.Key);
                    nameSpan.SetSpan(new ForegroundColorSpan(black), 0, team2Goal.Key.Length, 0);
                    text.Append(nameSpan);

                    text.Append(" ");

                    //add minutes
                    var minutesSpan = new SpannableString(minutes);
                    minutesSpan.SetSpan(new ForegroundColorSpan(Color.FromResource(Resource.Color.ColorPrimary)), 0, minutes.Length, 0);
                    text.Append(minutesSpan);

                    textView.SetText(text, TextView.BufferType.Spannable);
                    Team2ScorersContainer.AddView(textView);
                }

                
            }
            else
            {
                MatchScorerContainer.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// The constructor's font is set again first, so a bold face left by a previous match is
        /// dropped; the winner's bold is then made from that font.
        /// </summary>
        private void MarkWinner(Match item)
        {
            Team1Title.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            Team2Title.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

            // Only a strictly higher score is shown in bold. Equal goals, including 0-0 on an
            // unplayed fixture, leave both titles regular. For example, 2-1 bolds team 1 only.
            if (item.Goals1 > item.Goals2)
            {
                Team1Title.SetTypeface(Team1Title.Typeface, TypefaceStyle.Bold);
            }

            if (item.Goals2 > item.Goals1)
            {
                Team2Title.SetTypeface(Team2Title.Typeface, TypefaceStyle.Bold);
            }
        }

        /// <summary>
        /// Shows the shootout result only when either side scored a penalty; with 0 and 0 the line
        /// stays hidden from Bind's reset. For example, 4 and 3 give "4 - 3" followed by the
        /// localized penalty word.
        /// </summary>
        private void DrawPenaltyScore(Match item)
        {
            if (item.PenaltyGoals1 > 0 || item.PenaltyGoals2 > 0)
            {
                PenaltyScore.Text = $"{item.PenaltyGoals1} - {item.PenaltyGoals2} {Localization.Get("pen")}";
                PenaltyScore.Visibility = ViewStates.Visible;
            }
        }
    }
}
