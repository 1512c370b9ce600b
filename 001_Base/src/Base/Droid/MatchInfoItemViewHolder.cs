/*
 * Shows a match's venue and referee in a list row, each under a localized, upper-cased heading.
 * The constructor finds the container, the two headings and the two value views once, and gives
 * all four text views the regular Roboto face. Bind decides for each match which of them are
 * visible. A row shows anything only when both team names are present and at least one of venue or
 * referee is known, and each heading appears only together with its own value.
 */
using System;
using Android.Widget;
using Android.Support.V7.Text;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Content;
using Android.Views;
using Android.App;
using GalneVel.Shared;
using Android.Graphics;
using Android.Net;

namespace Base.Droid
{
	public class MatchInfoItemViewHolder : RecyclerView.ViewHolder
    {
		public TextView TitleVenue { get; set; }
		public TextView TitleReferee { get; set; }

		public TextView CurrentVenue { get; private set; }
		public TextView CurrentReferee { get; private set; }

		public LinearLayout MatchInfoContainer { get; private set; }

        public MatchInfoItemViewHolder(View itemView) : base(itemView)
        {
			MatchInfoContainer = itemView.FindViewById<LinearLayout> (Resource.Id.info_container);
			TitleVenue = itemView.FindViewById<TextView> (Resource.Id.venueTitleTextView);
			TitleReferee = itemView.FindViewById<TextView> (Resource.Id.refereeTitleTextView);

			CurrentVenue = itemView.FindViewById<TextView> (Resource.Id.venueTextView);
			CurrentReferee = itemView.FindViewById<TextView> (Resource.Id.refereeTextView);

			// Typefaces are set once here because the holder is reused across matches; Bind
			// changes only text and visibility.
			TitleVenue.SetTypeface (Font.RobotoRegular, TypefaceStyle.Normal);
			TitleReferee.SetTypeface (Font.RobotoRegular, TypefaceStyle.Normal);

			CurrentVenue.SetTypeface (Font.RobotoRegular, TypefaceStyle.Normal);
			CurrentReferee.SetTypeface (Font.RobotoRegular, TypefaceStyle.Normal);
        }

        public void Bind(Match item)
        {
            // A recycled row may still show another match's venue and referee, so all is hidden
            // first and only what this match has is shown again.
            MatchInfoContainer.Visibility = ViewStates.Gone;
            TitleVenue.Visibility = ViewStates.Gone;
            CurrentVenue.Visibility = ViewStates.Gone;
            TitleReferee.Visibility = ViewStates.Gone;
            CurrentReferee.Visibility = ViewStates.Gone;
            // A match missing either team name keeps the whole block hidden, even if it has a
            // venue or referee.
            if (!string.IsNullOrEmpty(item.Team1Name) && !string.IsNullOrEmpty(item.Team2Name))
            {
                // With neither venue nor referee, the container stays hidden.
                if (string.IsNullOrEmpty(item.VenueName) && string.IsNullOrEmpty(item.RefereeName))
                {
                    return;
                }
                else
                {
                    // From here each pair is shown on its own terms: for example, a match with a
                    // referee but an empty venue shows only the referee heading and name inside
                    // the container.
                    MatchInfoContainer.Visibility = ViewStates.Visible;

                    if (!string.IsNullOrEmpty(item.VenueName))
                    {
                        TitleVenue.Visibility = ViewStates.Visible;
                        CurrentVenue.Visibility = ViewStates.Visible;

                        TitleVenue.Text = Localization.Get("venue").ToUpper();
                        CurrentVenue.Text = item.VenueName;
                    }
                    if (!string.IsNullOrEmpty(item.RefereeName))
                    {
                        TitleReferee.Visibility = ViewStates.Visible;
                        CurrentReferee.Visibility = ViewStates.Visible;

                        TitleReferee.Text = Localization.Get("referee").ToUpper();
                        CurrentReferee.Text = item.RefereeName;
                    }
                }
            }
        }
    }
}
