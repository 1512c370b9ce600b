/*
 * Two holders for native ads, one small and one big, each finding its ad view under the same
 * moPubNativeAdView id in its own layout. FeedAdapter binds the big one by calling ShowAd on its
 * AdView.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;
using Android.Graphics.Drawables;
using View = Android.Views.View;

namespace Base.Droid
{
    public class MoPubSmallNativeViewHolder : RecyclerView.ViewHolder
    {
        public MoPubSmallNativeAdView AdView { get; private set; }

        public MoPubSmallNativeViewHolder(View itemView) : base(itemView)
        {
            AdView = itemView.FindViewById<MoPubSmallNativeAdView>(Resource.Id.moPubNativeAdView);
        }
    }

    public class FeedMoPubBigNativeViewHolder : RecyclerView.ViewHolder
    {
        public MoPubBigNativeAdView AdView { get; private set; }

        public FeedMoPubBigNativeViewHolder(View itemView) : base(itemView)
        {
            AdView = itemView.FindViewById<MoPubBigNativeAdView>(Resource.Id.moPubNativeAdView);
        }
    }
}
