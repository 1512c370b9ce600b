/*
 * Wraps a simple header row whose single text view gets a fixed font, and reports taps to the
 * listener with the row's position.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Base.Droid
{
    public class MatchUnitSimpleHeaderViewHolder : RecyclerView.ViewHolder
    {
        public TextView Title { get; private set; }

        public MatchUnitSimpleHeaderViewHolder(View itemView, System.Action<ClickParameters> listener) : base(itemView)
        {
            Title = itemView.FindViewById<TextView>(Resource.Id.textView);
            // LayoutPosition is read at tap time rather than at construction, so the position
            // stays correct after the holder is reused.
            itemView.Click += (sender, e) => listener(new ClickParameters() {Position = LayoutPosition});

            Title.SetTypeface(Font.DinDisplayProMedium, Android.Graphics.TypefaceStyle.Normal);
        }
    }
}
