/*
 * Holds the views of a betting row in a match list. The row has a make-a-bet caption, three
 * outcome buttons (home, draw and away), each with an odds value and a label, and a bookmaker
 * button with its icon. The constructor looks up each view once and attaches the click handlers,
 * so a recycled holder keeps them. Bind then only writes text, setting fixed captions and odds
 * strings for each match it receives.
 */
using Android.Widget;
using Android.Support.V7.Text;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Content;
using Android.Views;
using Android.App;
using GalneVel.Shared;
using Android.Graphics;
using GalneVel.Business;
using Android.Net;
using Android.Support.V7.Widget.Util;
using Square.Picasso;

namespace Base.Droid
{
	public class MatchBetItemViewHolder : RecyclerView.ViewHolder
	{
		public TextView TextMakeBet { get; set; }
		public LinearLayout ButtonBetHome { get; set; }
		public TextView TextBetHomeValue { get; set; }
		public TextView TextBetHome { get; set; }
		public LinearLayout ButtonBetDraw { get; set; }
		public TextView TextBetDrawValue { get; set; }
		public TextView TextBetDraw { get; set; }
		public LinearLayout ButtonBetAway { get; set; }
		public TextView TextBetAwayValue { get; set; }
		public TextView TextBetAway { get; set; }
        public Button ButtonBetCompany { get; set; }
        public ImageView IconBetCompany { get; set; }

		/// <summary>
		/// The lookups assume the inflated layout has every one of these ids. If one is missing,
		/// its property stays null and the Click subscription or SetTypeface call on it throws
		/// here.
		/// </summary>
		public MatchBetItemViewHolder (View itemView) : base (itemView)
		{
			TextMakeBet = itemView.FindViewById<TextView> (Resource.Id.textViewMakeBet);
			ButtonBetHome = itemView.FindViewById<LinearLayout> (Resource.Id.buttonBetHome);
			TextBetHomeValue = itemView.FindViewById<TextView> (Resource.Id.textViewBetHomeValue);
			TextBetHome = itemView.FindViewById<TextView> (Resource.Id.textViewBetHome);

			ButtonBetDraw = itemView.FindViewById<LinearLayout> (Resource.Id.buttonBetDraw);
			TextBetDrawValue = itemView.FindViewById<TextView> (Resource.Id.textViewBetDrawValue);
			TextBetDraw = itemView.FindViewById<TextView> (Resource.Id.textViewBetDraw);

			ButtonBetAway = itemView.FindViewById<LinearLayout> (Resource.Id.buttonBetAway);
			TextBetAwayValue = itemView.FindViewById<TextView> (Resource.Id.textViewBetAwayValue);
			TextBetAway = itemView.FindViewById<TextView> (Resource.Id.textViewBetAway);

            ButtonBetCompany = itemView.FindViewById<Button>(Resource.Id.buttonBetCompany);
            IconBetCompany = itemView.FindViewById<ImageView>(Resource.Id.iconBetCompany);

			ButtonBetHome.Click += (sender, e) => {

			};

			ButtonBetDraw.Click += (sender, e) => {

			};

			ButtonBetAway.Click += (sender, e) => {

			};

            ButtonBetCompany.Click += (sender, e) => {

            };

			// The caption's bold Roboto typeface is set once per holder, so Bind does not repeat
			// it when the row is reused.
			TextMakeBet.SetTypeface (Font.RobotoRegular, TypefaceStyle.Bold);
		}

		/// <summary>
		/// Each call writes all six texts, so rebinding a recycled row overwrites whatever the
		/// previous match left in them.
		/// </summary>
		public void Bind (Match item)
		{
			TextMakeBet.Text = "make a bet";
			TextBetHomeValue.Text = "5.10";
			TextBetHome.Text = "home";

			TextBetDrawValue.Text = "2.30";
			TextBetDraw.Text = "draw";

			TextBetAwayValue.Text = "3.50";
			TextBetAway.Text = "away";
		}
	}
}
