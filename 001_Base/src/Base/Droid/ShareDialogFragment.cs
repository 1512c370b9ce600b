/*
 * Shows a share dialog that cannot be cancelled by back or outside taps. NewInstance packs the
 * share type, item id, poll answer id and screen name into the arguments, and OnCreate restores
 * them. OnViewCreated sets up the share panel with these values and then downloads the share
 * content. When data arrives, the image and data go to the panel and the progress bar is hidden;
 * otherwise the progress bar stays visible, and only the close icon dismisses the dialog.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Support.V4.App;
using GalneVel.Shared;
using Color = Android.Graphics.Color;

namespace Base.Droid
{
	public class ShareDialogFragment : Android.Support.V4.App.DialogFragment
	{
		const string SHARE_TYPE_BUNDLE_KEY = "ShareType";
		const string ITEM_ID_BUNDLE_KEY = "ItemId";
		const string POLL_ANSWER_ID_BUNDLE_KEY = "PollAnswerId";
		const string SCREEN_NAME_BUNDLE_KEY = "ScreenName";

		ShareType _shareType;
		int _itemId;
		int _pollAnswerId;
		string _screenName;

		/// <summary>
		/// Optional arguments default to 0 and an empty screen name; the share type is stored as
		/// its int value.
		/// </summary>
		public static ShareDialogFragment NewInstance(ShareType shareType, int itemId = 0, int pollAnswerId = 0, string screenName = "")
		{
			var fragment = new ShareDialogFragment();
			var args = new Bundle();
			args.PutInt(ShareDialogFragment.SHARE_TYPE_BUNDLE_KEY, (int)shareType);
			args.PutInt(ShareDialogFragment.ITEM_ID_BUNDLE_KEY, itemId);
			args.PutInt(ShareDialogFragment.POLL_ANSWER_ID_BUNDLE_KEY, pollAnswerId);
			args.PutString(ShareDialogFragment.SCREEN_NAME_BUNDLE_KEY, screenName);
			fragment.Arguments = args;
			return fragment;
		}

		/// <summary>
		/// Runs once the dialog exists. It stretches the dialog to full width, wraps its height,
		/// makes the window background transparent and dims what lies behind to 75%.
		/// </summary>
		public override void OnStart()
		{
			base.OnStart();
			if (this.Dialog != null)
			{
				this.Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
				this.Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
				this.Dialog.Window.SetDimAmount(0.75f);
			}
		}

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			var dialog = base.OnCreateDialog(savedInstanceState);
			if (dialog != null)
			{
				// The no-title feature must be requested before content is set, so it is done here
				// rather than in OnStart.
				dialog.Window.RequestFeature(WindowFeatures.NoTitle);
			}
			return dialog;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			if (this.Arguments != null)
			{
				// With no stored share type the value falls back to ShareType.App.
				this._shareType = (ShareType)this.Arguments.GetInt(ShareDialogFragment.SHARE_TYPE_BUNDLE_KEY, (int)ShareType.App);
				this._itemId = this.Arguments.GetInt(ShareDialogFragment.ITEM_ID_BUNDLE_KEY, 0);
				this._pollAnswerId = this.Arguments.GetInt(ShareDialogFragment.POLL_ANSWER_ID_BUNDLE_KEY, 0);
				this._screenName = this.Arguments.GetString(ShareDialogFragment.SCREEN_NAME_BUNDLE_KEY, "");
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.ShareDialogFragment, null);
			// With Cancelable false, back presses and outside taps do not close the dialog; only
			// the close icon's Dismiss does.
			this.Cancelable = false;
			return view;
		}

		public override async void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			var title = view.FindViewById<TextView>(Resource.Id.textViewTitle);
			var image = view.FindViewById<ImageView>(Resource.Id.imageView);
			var progressBar = view.FindViewById<ProgressBar>(Resource.Id.bgProgressBar);
			var sharePanel = view.FindViewById<SharePanelView>(Resource.Id.sharePanelView);
			var cancel = view.FindViewById<ImageView>(Resource.Id.imageViewCloseBtn);

			title.SetTypeface(Font.RobotoMedium, TypefaceStyle.Normal);
			title.Text = Localization.Get("share_with_friends");

			// The panel is initialized and its buttons enabled before any share data exists;
			// ShareData is assigned only after the download.
			sharePanel.Initialize(_shareType, this._itemId, this._pollAnswerId, this._screenName);
			sharePanel.EnableButtons();

			cancel.Click += (sender, e) =>
			{
				this.Dismiss();
			};

			var shareData = await this.GetShareData();
			// Data without an image still reaches the panel, which then shares the text alone.
			if (shareData != null)
			{
				image.SetImageBitmap(shareData.Image);

				sharePanel.ShareData = shareData;
				if (progressBar != null)
				{
					progressBar.Visibility = ViewStates.Gone;
				}

				YandexMetrikaHelper.ReportScreenView("app_share");
			}
		}

		/// <summary>
		/// Returns null on any exception, when the view model is null, or when image bytes exist
		/// but cannot be decoded into a bitmap. In each of those cases the caller leaves the
		/// progress bar showing.
		/// </summary>
		async System.Threading.Tasks.Task<ShareData> GetShareData()
		{
			try
			{
				var shareRepository = await ShareRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
				var shareViewModel = await shareRepository.DownloadShareAsync(this._shareType, this._itemId, ShareSocialNetwork.All, this._pollAnswerId);
				if (shareViewModel != null)
				{
					if (shareViewModel.ImageData != null)
					{
						var image = BitmapFactory.DecodeByteArray(shareViewModel.ImageData, 0, shareViewModel.ImageData.Length);
						if (image != null)
						{
							return new ShareData
							{
								Image = image,
								Data = shareViewModel
							};
						}
					}
					else
					{
						return new ShareData
						{
							Image = null,
							Data = shareViewModel
						};
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ex);
			}
			return null;
		}
	}
}
