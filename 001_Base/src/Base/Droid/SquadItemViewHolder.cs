/*
 * Holds the views of one squad member row. They are looked up once, when SharedSquadAdapter
 * inflates the row, so binding only fills in the text and the photo.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace Base.Droid
{
	public class SquadItemViewHolder : RecyclerView.ViewHolder
	{
        public TextView Number { get; private set; }
        public ImageView Photo { get; private set; }
        public TextView Name { get; private set; }
        public TextView Weight { get; private set; }
        public TextView Height { get; private set; }

		public SquadItemViewHolder (View itemView) : base (itemView)
		{
            Number = itemView.FindViewById<TextView>(Resource.Id.textViewNumber);
            Photo = itemView.FindViewById<ImageView>(Resource.Id.imageViewPhoto);
            Name = itemView.FindViewById<TextView>(Resource.Id.textViewName);
            Weight = itemView.FindViewById<TextView>(Resource.Id.textViewWeight);
            Height = itemView.FindViewById<TextView>(Resource.Id.textViewHeight);
            // Only the text views get the Roboto font, and the ImageView has no typeface. Setting
            // the font here once means recycled rows keep it across binds.
            Number.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            Name.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            Weight.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            Height.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
		}
	}
}
