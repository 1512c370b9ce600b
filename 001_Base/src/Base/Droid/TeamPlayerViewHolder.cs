/*
 * Holds one player row: a photo, the name, an optional shirt number and a trailing arrow. The
 * constructor looks up the views, sets the fonts and wires a tap to report the row's layout
 * position. Bind fills the views from a TeamMember each time the row is reused.
 */
using System;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;
using Square.Picasso;

namespace Base.Droid
{
	public class TeamPlayerViewHolder : RecyclerView.ViewHolder
	{
        public ImageView Image { get; private set; }

        public ViewGroup PlayerNumberContainer { get; private set; }

        public TextView PlayerNumber { get; private set; }

        public TextView Title { get; private set; }

        public ImageView Arrow { get; private set; }

		public TeamPlayerViewHolder(View itemView, Action<ClickParameters> listener) : base(itemView)
		{
            Image = itemView.FindViewById<ImageView>(Resource.Id.imageView);
            PlayerNumberContainer = itemView.FindViewById<ViewGroup>(Resource.Id.playerNumberLayout);
            PlayerNumber = itemView.FindViewById<TextView>(Resource.Id.textViewPlayerNumber);
            Title = itemView.FindViewById<TextView>(Resource.Id.textView);
            Arrow = itemView.FindViewById<ImageView>(Resource.Id.imageViewArrow);

			itemView.Click += (sender, e) => listener(new ClickParameters
			{
				Position = base.LayoutPosition
			});
			
            PlayerNumber.SetTypeface(Font.RobotoCondensedLight, Android.Graphics.TypefaceStyle.Normal);

            Title.SetTypeface(Font.RobotoRegular, Android.Graphics.TypefaceStyle.Normal);

            if (Device.Instance.IsRightToLeft)
			{
				// Mirrors the arrow horizontally in right-to-left layouts.
				Arrow.ScaleX = -1.0f;
			}
        }

		public void Bind(TeamMember item)
		{
            Title.Text = item.Name;

			var logo = Photo.ParseOne(item.Logo);
			if (logo != null && Image != null)
			{
				Picasso.With(Image.Context).Load(logo.ImageUrl).Into(Image);
			}
			else
			{
				// Clearing the image keeps a recycled row from still showing another member's
				// photo.
				Image.SetImageDrawable(null);
			}

			// A number of zero or below hides the whole number container instead of showing 0.
			if (item.Number > 0)
			{
				PlayerNumberContainer.Visibility = ViewStates.Visible;
				PlayerNumber.Text = item.Number.ToString();
			}
			else
			{
				PlayerNumberContainer.Visibility = ViewStates.Gone;
			}
		}
	}
}
