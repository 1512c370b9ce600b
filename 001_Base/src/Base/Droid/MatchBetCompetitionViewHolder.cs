/*
 * Holds one betting row: a company icon and three label and value pairs for home, draw and away.
 * The constructor looks the views up once by id, and Bind writes text into them.
 */
using Android.Support.V7.Widget;
using Android.Views;
using GalneVel.Shared;
using Android.Widget;

namespace Base.Droid
{
    public class MatchBetCompetitionViewHolder : RecyclerView.ViewHolder
    {
        public ImageView IconBetCompany { get; private set; }
        public TextView TextBetHome { get; private set; }
        public TextView TextBetHomeValue { get; private set; }
        public TextView TextBetDraw { get; private set; }
        public TextView TextBetDrawValue { get; private set; }
        public TextView TextBetAway { get; private set; }
        public TextView TextBetAwayValue { get; private set; }

        /// <summary>
        /// The views are found once per holder, so each Bind only has to set text.
        /// </summary>
        public MatchBetCompetitionViewHolder(View itemView, System.Action<ClickParameters> listener) : base(itemView)
        {
            IconBetCompany = itemView.FindViewById<ImageView>(Resource.Id.iconBetCompanySmall);
            TextBetHome = itemView.FindViewById<TextView>(Resource.Id.textViewBetHome);
            TextBetHomeValue = itemView.FindViewById<TextView>(Resource.Id.textViewBetHomeValue);
            TextBetDraw = itemView.FindViewById<TextView>(Resource.Id.textViewBetDraw);
            TextBetDrawValue = itemView.FindViewById<TextView>(Resource.Id.textViewBetDrawValue);
            TextBetAway = itemView.FindViewById<TextView>(Resource.Id.textViewBetAway);
            TextBetAwayValue = itemView.FindViewById<TextView>(Resource.Id.textViewBetAwayValue);
        }

        /// <summary>
        /// Sets the three labels and their values as fixed strings. The company icon is not set
        /// here, so it keeps what the layout gave it.
        /// </summary>
        public void Bind(Match match)
        {
            TextBetHome.Text = "1";
            TextBetHomeValue.Text = "2.25";
            TextBetDraw.Text = "x";
            TextBetDrawValue.Text = "0.50";
            TextBetAway.Text = "2";
            TextBetAwayValue.Text = "4.80";
        }
    }
}
