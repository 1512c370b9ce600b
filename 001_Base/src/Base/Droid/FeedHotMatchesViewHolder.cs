/*
 * Holds the ViewPager found under the viewPager id in the item view and exposes it to whoever
 * binds this holder; the constructor does no other setup.
 */
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using GalneVel.Shared;
using System;

namespace Base.Droid
{
    public class FeedHotMatchesViewHolder : RecyclerView.ViewHolder
    {
        public ViewPager ViewPager { get; private set; }

        public FeedHotMatchesViewHolder(View itemView, Action<ClickParameters> listener) : base(itemView)
        {
            ViewPager = itemView.FindViewById<ViewPager>(Resource.Id.viewPager);
        }
    }
}
