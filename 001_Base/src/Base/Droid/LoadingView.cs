/*
 * Shows a placeholder panel with a background image, a bold header and a description, plus a
 * progress bar, for screens that are loading or have nothing to show. Every constructor except the
 * JNI handle one inflates the layout into this view and caches the four child views. Each ShowNo
 * method first makes the image and both texts visible through Show, then sets a drawable and two
 * localized strings. Hide and HideLoader work separately: Hide hides the image and texts, and
 * HideLoader hides only the progress bar, so a caller that wants an empty view calls both.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;

namespace Base.Droid
{
    public class LoadingView : LinearLayout
    {
        private ProgressBar _progressBar;
        private ImageView _bgImage;
        private TextView _header;
        private TextView _description;

		/// <summary>
		/// Used when the runtime wraps an existing Java object. It skips Initialize, so the cached
		/// child fields stay null on this path.
		/// </summary>
		public LoadingView(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public LoadingView(Context context) : base(context)
        {
            Initialize();
        }

        public LoadingView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public LoadingView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        public LoadingView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) 
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize();
        }

        /// <summary>
        /// Inflate attaches the layout to this view as its root, which is why FindViewById on this
        /// view finds the children right afterwards. This must run before any Show or Hide method.
        /// </summary>
        private void Initialize()
        {
            Inflate(Context, Resource.Layout.LoadingView, this);
            
            _progressBar = FindViewById<ProgressBar>(Resource.Id.bgProgressBar);
            _bgImage = FindViewById<ImageView>(Resource.Id.imageViewLoadingBg);
            _header = FindViewById<TextView>(Resource.Id.textViewLoadingHeader);
            _description = FindViewById<TextView>(Resource.Id.textViewLoadingDescription);
            _header.SetTypeface(Font.RobotoRegular, TypefaceStyle.Bold);
            _description.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
        }
        
        public void Hide()
        {
            _bgImage.Visibility = ViewStates.Gone;
            _header.Visibility = ViewStates.Gone;
            _description.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// The null check lets this run even when Initialize never ran. The other methods do not
        /// check.
        /// </summary>
        public void HideLoader()
        {
            if (_progressBar != null)
            {
                _progressBar.Visibility = ViewStates.Gone;
            }
        }

        public void ShowNoConnection()
        {
            Show();
            _bgImage.SetImageResource(Resource.Drawable.ic_bg_noconnect);
            _header.Text = Localization.Get("no_connection_title");
            _description.Text = Localization.Get("no_connection_text");
        }

        public void ShowNoSquad()
        {
            Show();
            _bgImage.SetImageResource(Resource.Drawable.ic_bg_squad);
            _header.Text = Localization.Get("lineups");
            _description.Text = Localization.Get("no_data_live_commentary");
        }

        /// <summary>
        /// Goals, assists and cards share one description string and differ only in image and
        /// header.
        /// </summary>
        public void ShowNoGoals()
        {
            Show();
            _bgImage.SetImageResource(Resource.Drawable.ic_bg_goals);
            _header.Text = Localization.Get("goals_count");
            _description.Text = Localization.Get("no_data_completition_stats");
        }

        public void ShowNoAssists()
        {
            Show();
            _bgImage.SetImageResource(Resource.Drawable.ic_bg_assists);
            _header.Text = Localization.Get("assists_count");
            _description.Text = Localization.Get("no_data_completition_stats");
        }

        public void ShowNoCards()
        {
            Show();
            _bgImage.SetImageResource(Resource.Drawable.ic_bg_cards);
            _header.Text = Localization.Get("bookings_count");
            _description.Text = Localization.Get("no_data_completition_stats");
        }

        public void ShowNoStats()
        {
            Show();
            _bgImage.SetImageResource(Resource.Drawable.ic_bg_stats);
            _header.Text = Localization.Get("stats");
            _description.Text = Localization.Get("no_data_match_stats");
        }

        /// <summary>
        /// Makes visible only the elements that Hide turns off, and leaves the progress bar's state
        /// as it is.
        /// </summary>
        private void Show()
        {
            _bgImage.Visibility = ViewStates.Visible;
            _header.Visibility = ViewStates.Visible;
            _description.Visibility = ViewStates.Visible;
        }
    }
}
