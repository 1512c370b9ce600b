/*
 * Fills a compact match row: team names and logos, kick-off time, and, by match status, either the
 * time with an alarm icon for favorite teams or the score with any penalty result. The constructor
 * finds the views once, sends taps with the row's position at tap time, and sets fonts. Bind
 * resets every optional view to hidden before the status switch, so a recycled row keeps nothing
 * from its previous match. MarkWinner and DrawPenaltyScore are helpers of Bind.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;
using GalneVel.Shared.ExtensionMethods;
using System.Linq;

using Square.Picasso;

namespace Base.Droid
{
    public class MatchUnitSimpleItemViewHolder : RecyclerView.ViewHolder
    {
        public ImageView Logo1 { get; private set; }

        public ImageView Logo2 { get; private set; }

        public ImageView Alarm { get; private set; }

        public TextView Team1Title { get; private set; }

        public TextView Team2Title { get; private set; }

        public TextView Date { get; private set; }

        public TextView Score1 { get; private set; }

        public TextView Score2 { get; private set; }

        public TextView PenaltyScore { get; private set; }

        public MatchUnitSimpleItemViewHolder(View itemView, System.Action<ClickParameters> listener) : base(itemView)
        {
            Logo1 = itemView.FindViewById<ImageView>(Resource.Id.imageViewTeam1Logo);
            Team1Title = itemView.FindViewById<TextView>(Resource.Id.textViewTeam1Title);
            Logo2 = itemView.FindViewById<ImageView>(Resource.Id.imageViewTeam2Logo);
            Team2Title = itemView.FindViewById<TextView>(Resource.Id.textViewTeam2Title);
            Date = itemView.FindViewById<TextView>(Resource.Id.textViewDate);
            Alarm = itemView.FindViewById<ImageView>(Resource.Id.imageViewAlarm);
            Score1 = itemView.FindViewById<TextView>(Resource.Id.textViewScore1);
            Score2 = itemView.FindViewById<TextView>(Resource.Id.textViewScore2);
            PenaltyScore = itemView.FindViewById<TextView>(Resource.Id.textViewPenaltyScore);
            // LayoutPosition is read when the tap happens, so the reported position follows the
            // holder when it is reused for another row.
            itemView.Click += (sender, e) => listener(new ClickParameters() {Position = LayoutPosition});

            Team1Title.SetTypeface(Font.RobotoRegular, Android.Graphics.TypefaceStyle.Normal);
            Team2Title.SetTypeface(Font.RobotoRegular, Android.Graphics.TypefaceStyle.Normal);
            Date.SetTypeface(Font.DinDisplayProMedium, Android.Graphics.TypefaceStyle.Normal);
            Score1.SetTypeface(Font.DinDisplayProMedium, Android.Graphics.TypefaceStyle.Normal);
            Score2.SetTypeface(Font.DinDisplayProMedium, Android.Graphics.TypefaceStyle.Normal);
            PenaltyScore.SetTypeface(Font.RobotoRegular, Android.Graphics.TypefaceStyle.Normal);
        }

        public void Bind(Match match)
        {
            Team1Title.Text = match.Team1Name;
            // A logo value that does not parse falls back to the default team drawable, replacing
            // any image the recycled view still shows.
            var photo1 = Photo.ParseOne(match.Logo1);
            if (photo1 != null && Logo1 != null)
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
            if (photo2 != null && Logo2 != null)
            {
                Picasso.With(Logo2.Context)
                    .Load(photo2.ImageUrl)
                    .Into(Logo2);
            }
            else
            {
                Logo2.SetImageResource(Resource.Drawable.ic_team_default_50dp);
            }

            // Only the hours and minutes of the local kick-off time are shown, and the text is
            // hidden below unless the match is a fixture.
            Date.Text = DateUtility.Format(DateUtility.ConvertToLocalTimeZone(match.Date), DateUtility.DateFormat.HoursMinutes);

            MarkWinner(match);

            // Scores, penalty line, time and alarm are all hidden first. Any status other than
            // fixture, live or played shows only names and logos.
            Score1.Visibility = ViewStates.Gone;
            Score2.Visibility = ViewStates.Gone;

            PenaltyScore.Visibility = ViewStates.Gone;
            Date.Visibility = ViewStates.Gone;
            Alarm.Visibility = ViewStates.Gone;

            switch (match.Status)
            {
                case MatchStatus.Fixture:
                    Date.Visibility = ViewStates.Visible;
                    // The alarm icon appears when either team's alias is in the favorite team list
                    // from Settings.
                    var favoriteTeams = Settings.FavoriteTeams;
                    if (favoriteTeams.Contains(match.Team1Alias) || favoriteTeams.Contains(match.Team2Alias))
                    {
                        Alarm.Visibility = ViewStates.Visible;
                    }
                    break;
                case MatchStatus.Live:
                    // Live and played rows show the same scores and differ only in the small
                    // circle drawable behind them.
                    Score1.Text = $"{match.Goals1}";
                    Score1.Visibility = ViewStates.Visible;
                    Score1.SetBackgroundResource(Resource.Drawable.score_live_circle_small);
                    Score2.Text = $"{match.Goals2}";
                    Score2.Visibility = ViewStates.Visible;
                    Score2.SetBackgroundResource(Resource.Drawable.score_live_circle_small);
                    DrawPenaltyScore(match);
                    break;
                case MatchStatus.Played:
                    Score1.Text = $"{match.Goals1}";
                    Score1.Visibility = ViewStates.Visible;
                    Score1.SetBackgroundResource(Resource.Drawable.score_finished_circle_small);
                    Score2.Text = $"{match.Goals2}";
                    Score2.Visibility = ViewStates.Visible;
                    Score2.SetBackgroundResource(Resource.Drawable.score_finished_circle_small);
                    DrawPenaltyScore(match);
                    break;
            }
        }

        /// <summary>
        /// The constructor's font is set again first and the winner's bold is made from it, so
        /// the team titles keep that font on every bind.
        /// </summary>
        private void MarkWinner(Match item)
        {
            Team1Title.SetTypeface(Font.RobotoRegular, Android.Graphics.TypefaceStyle.Normal);
            Team2Title.SetTypeface(Font.RobotoRegular, Android.Graphics.TypefaceStyle.Normal);

            // A draw leaves both titles regular; for example, 1-3 bolds only team 2.
            if (item.Goals1 > item.Goals2)
            {
                Team1Title.SetTypeface(Team1Title.Typeface, Android.Graphics.TypefaceStyle.Bold);
            }

            if (item.Goals2 > item.Goals1)
            {
                Team2Title.SetTypeface(Team2Title.Typeface, Android.Graphics.TypefaceStyle.Bold);
            }
        }

        private void DrawPenaltyScore(Match item)
        {
            // The line is shown only when either side has a penalty goal; otherwise it stays
            // hidden from Bind's reset. For example, 5 and 4 give "5 - 4" followed by the
            // localized penalty word.
            if (item.PenaltyGoals1 > 0 || item.PenaltyGoals2 > 0)
            {
                PenaltyScore.Text = $"{item.PenaltyGoals1} - {item.PenaltyGoals2} {Localization.Get("pen")}";
                PenaltyScore.Visibility = ViewStates.Visible;
            }
        }
    }
}
