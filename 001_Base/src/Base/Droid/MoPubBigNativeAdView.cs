/*
 * Hosts a big MoPub native ad inside a LinearLayout. After inflation it styles the ad's text
 * views, sizes the main image from the screen width and collapses itself to zero size. ShowAd,
 * called later, asks AdvertManager for a MoPubNativeBig container. When that yields a MoPub
 * NativeAd, it gives the view full width and content height and renders the ad into it; otherwise
 * it collapses the view again.
 */
namespace Base.Droid
{
	using System;
	using Android.Content;
	using Android.Util;
	using Android.Views;
	using Android.Widget;
	using Android.Graphics;
	using GalneVel.Shared;
	using LinearLayout = Android.Widget.LinearLayout;
	using System.Threading.Tasks;
	using Plugin.CurrentActivity;
	using System.Collections.Generic;

	public class MoPubBigNativeAdView : LinearLayout
	{
		public MoPubBigNativeAdView(Context context)
			: base(context)
		{
		}

		public MoPubBigNativeAdView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		public MoPubBigNativeAdView(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
		}

		public MoPubBigNativeAdView(Context context, IAttributeSet attrs, int defStyleAttr)
			: base(context, attrs, defStyleAttr)
		{
		}

		public MoPubBigNativeAdView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
			: base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		protected override void OnFinishInflate()
		{
			base.OnFinishInflate();
			var textViewSponsored = FindViewById<TextView>(Resource.Id.textViewSponsored);
			var imageViewImage = FindViewById<ImageView>(Resource.Id.native_ad_main_image);
			var textViewTitle = FindViewById<TextView>(Resource.Id.native_ad_title);
			var textViewText = FindViewById<TextView>(Resource.Id.native_ad_text);
			var buttonAction = FindViewById<Button>(Resource.Id.native_ad_button);

			textViewTitle.SetTypeface(Font.RobotoMedium, TypefaceStyle.Normal);
			textViewSponsored.SetTypeface(Font.RobotoRegular, TypefaceStyle.Bold);
			// Height keeps a 180:320 ratio to the screen width, and multiplying before dividing
			// keeps integer precision: a width of 1080 gives 194400 / 320 = 607.
			imageViewImage.LayoutParameters.Height = Device.Instance.ScreenWidth * 180 / 320;
			textViewText.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			buttonAction.SetTypeface(Font.RobotoRegular, TypefaceStyle.Bold);

			HideView();
		}

		public async Task ShowAd()
		{
			// With adverts off, or with no current activity, the method returns without touching
			// the layout, so the view keeps whatever size it had.
			if (!ApplicationOptions.Current.IsAdvertsActive)
			{
				return;
			}

			if (CrossCurrentActivity.Current.Activity != null)
			{
				var manager = AdvertManager.Instance;
				var list = new List<GalneVel.Shared.AdvertType>();
				list.Add(GalneVel.Shared.AdvertType.MoPubNativeBig);
				var container = await manager.GetAdvertContainer(list);

				if (container == null)
				{
					HideView();
					return;
				}

				Com.Mopub.Nativeads.NativeAd adObject = container.MPNativeAdObject as Com.Mopub.Nativeads.NativeAd;
				if (adObject == null)
				{
					HideView();
					return;
				}

				this.LayoutParameters.Width = LinearLayout.LayoutParams.MatchParent;
				this.LayoutParameters.Height = LinearLayout.LayoutParams.WrapContent;
				if (this.LayoutParameters is ViewGroup.MarginLayoutParams nativeLayoutParams)
				{
					// GetDimension returns pixels as a float, and the cast truncates it.
					nativeLayoutParams.TopMargin = (int)Resources.GetDimension(Resource.Dimension.global_block_margin);
				}

				adObject.RenderAdView(this);
				adObject.Prepare(this);
			}
		}

		private void HideView()
		{
			// Zero width, height and top margin keep the collapsed view from taking space in its
			// parent.
			LayoutParameters.Width = LayoutParameters.Height = 0;
			if (this.LayoutParameters is ViewGroup.MarginLayoutParams nativeLayoutParams)
			{
				nativeLayoutParams.TopMargin = 0;
			}

			this.Visibility = ViewStates.Gone;
		}
	}
}
