/*
 * Hosts a small MoPub native ad along the same path as the big ad view, but without sizing a main
 * image. OnFinishInflate styles the text views and collapses the view. ShowAd requests a
 * MoPubNativeSmall container from AdvertManager. It expands the view and renders the ad only when
 * the container carries a MoPub NativeAd, and collapses the view otherwise.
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
	using AdvertType = GalneVel.Shared.AdvertType;

	public class MoPubSmallNativeAdView : LinearLayout
	{
		public MoPubSmallNativeAdView(Context context)
			: base(context)
		{
		}

		public MoPubSmallNativeAdView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		public MoPubSmallNativeAdView(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
		}

		public MoPubSmallNativeAdView(Context context, IAttributeSet attrs, int defStyleAttr)
			: base(context, attrs, defStyleAttr)
		{
		}

		public MoPubSmallNativeAdView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
			: base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		protected override void OnFinishInflate()
		{
			base.OnFinishInflate();
			var textViewSponsored = FindViewById<TextView>(Resource.Id.textViewSponsored);
			var textViewTitle = FindViewById<TextView>(Resource.Id.native_ad_title);
			var textViewText = FindViewById<TextView>(Resource.Id.native_ad_text);
			var buttonAction = FindViewById<Button>(Resource.Id.native_ad_button);

			textViewTitle.SetTypeface(Font.RobotoMedium, TypefaceStyle.Normal);
			textViewSponsored.SetTypeface(Font.RobotoRegular, TypefaceStyle.Bold);
			textViewText.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			buttonAction.SetTypeface(Font.RobotoRegular, TypefaceStyle.Bold);

			HideView();
		}

		/// <summary>
		/// addTopMargin chooses whether the expanded view gets the global block margin above it or
		/// none. It has no effect when the ad cannot be shown.
		/// </summary>
		public async Task ShowAd(bool addTopMargin = true)
		{
			// Returns early when adverts are off or there is no current activity, leaving the
			// layout as it was, which after inflation is collapsed.
			if (!ApplicationOptions.Current.IsAdvertsActive)
			{
				return;
			}

			if (CrossCurrentActivity.Current.Activity != null)
			{
				var manager = AdvertManager.Instance;
				var list = new List<AdvertType>();
				list.Add(AdvertType.MoPubNativeSmall);
				var container = await manager.GetAdvertContainer(list);

				if (container == null)
				{
					HideView();
					return;
				}

				// A container whose ad object is missing or is not a MoPub NativeAd is treated
				// like no container at all.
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
					nativeLayoutParams.TopMargin = addTopMargin ? (int)Resources.GetDimension(Resource.Dimension.global_block_margin) : 0;
				}

				adObject.RenderAdView(this);
				adObject.Prepare(this);
			}
		}

		private void HideView()
		{
			// Collapsing sets width, height and top margin to zero so the view takes no space in
			// its parent.
			LayoutParameters.Width = LayoutParameters.Height = 0;
			if (this.LayoutParameters is ViewGroup.MarginLayoutParams nativeLayoutParams)
			{
				nativeLayoutParams.TopMargin = 0;
			}

			this.Visibility = ViewStates.Gone;
		}
	}
}
