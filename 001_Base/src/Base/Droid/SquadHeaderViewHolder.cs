/*
 * Holds the three text views of a squad section header row. They are found once, when the row is
 * inflated, so SharedSquadAdapter's OnBindViewHolder only has to set their text.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace Base.Droid
{
    public class SquadHeaderViewHolder : RecyclerView.ViewHolder
    {
        public TextView Title { get; private set; }
        public TextView Weight { get; private set; }
        public TextView Height { get; private set; }

        public SquadHeaderViewHolder(View itemView) : base(itemView)
        {
            Title = itemView.FindViewById<TextView>(Resource.Id.textViewTitle);
            Weight = itemView.FindViewById<TextView>(Resource.Id.textViewWeight);
            Height = itemView.FindViewById<TextView>(Resource.Id.textViewHeight);
            // All three get the same medium display font at creation, so a recycled row keeps it
            // when it is bound again.
            Title.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
            Weight.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
            Height.SetTypeface(Font.DinDisplayProMedium, TypefaceStyle.Normal);
        }
    }
}
