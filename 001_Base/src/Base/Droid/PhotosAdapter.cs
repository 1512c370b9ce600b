/*
 * Shows a list of photos in a RecyclerView, one image per row, loaded by Picasso from each photo's
 * ImageUrl. The adapter builds TeamItemPhotoViewHolder rows and hands each one its OnClick method.
 * A tapped row reports its layout position, and OnClick passes it on to ItemClick subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;
using Square.Picasso;

namespace Base.Droid
{
    public class PhotosAdapter : RecyclerView.Adapter
	{
		List<Photo> _items;

		public event EventHandler<ClickParameters> ItemClick;

		public PhotosAdapter(List<Photo> photos)
		{
			_items = photos;
			HasStableIds = true;
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			return new TeamItemPhotoViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.TeamItemPhotoUnit, parent, false), OnClick);
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			var photo = Find(position);
			var viewHolder = holder as TeamItemPhotoViewHolder;
			if (photo != null)
			{
				Picasso.With(viewHolder.Image.Context).Load(photo.ImageUrl).Into(viewHolder.Image);
			}
			else
			{
				// Clearing the image keeps a recycled row from still showing the previous photo.
				viewHolder.Image.SetImageDrawable(null);
			}
		}

		public override int ItemCount
		{
            get
			{
                return _items.Count;
			}
		}

		// With stable ids each photo needs an id of its own; its position gives one.
		public override long GetItemId(int position)
		{
			return position;
		}

		void OnClick(ClickParameters clickParameters)
		{
			if (ItemClick != null)
				ItemClick(this, clickParameters);
		}

		/// <summary>
		/// Skip plus FirstOrDefault return null for a position at or past the end instead of
		/// throwing, and Skip treats a negative position as zero, so it returns the first photo.
		/// </summary>
		private Photo Find(int position)
		{
			return _items.Skip(position).FirstOrDefault();
		}
    }

    public class TeamItemPhotoViewHolder : RecyclerView.ViewHolder
	{
        public ImageView Image { get; private set; }

        public TeamItemPhotoViewHolder(View itemView, Action<ClickParameters> listener) : base(itemView)
		{
			Image = itemView.FindViewById<ImageView>(Resource.Id.imageView);

			// LayoutPosition is read when the tap happens, so the reported position matches where
			// the row sits in the list at that moment.
			itemView.Click += (sender, e) => listener(new ClickParameters
			{
				Position = base.LayoutPosition
			});

		}

    }
}
