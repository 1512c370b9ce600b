/*
 * Shows an in-app notification with an icon, a message and a close button. Initialize inflates a
 * layout into this view and caches those child views; BindData then loads the icon from a URL with
 * Picasso, or uses a default drawable, and sets the text. Initialize must run before BindData,
 * because the cached views stay null until then.
 */
namespace Base.Droid
{
    using System;

    using Android.Content;
    using Android.Util;
    using Android.Views;
    using Android.Widget;

    public class InAppReplyNotificationView : LinearLayout
    {
        private View _view;
        /// <summary>
        /// Guards Initialize so that repeated calls don't inflate the layout into this view a
        /// second time.
        /// </summary>
        private bool _isInitialized;
        private ImageView _userIcon;
        private TextView _textViewContent;
        private Button _buttonClose;

        public InAppReplyNotificationView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Used when a managed wrapper is created for an existing Java object; like the other
        /// constructors it does no setup.
        /// </summary>
        public InAppReplyNotificationView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(
            javaReference,
            transfer)
        {
        }

        public InAppReplyNotificationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public InAppReplyNotificationView(Context context, IAttributeSet attrs, int defStyleAttr) : base(
            context,
            attrs,
            defStyleAttr)
        {
        }

        public InAppReplyNotificationView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(
            context,
            attrs,
            defStyleAttr,
            defStyleRes)
        {
        }

        public void Initialize()
        {
            if (!_isInitialized)
            {
                // Passing this as the root attaches the inflated content as children of this
                // layout, so the lookups below search within it.
                this._view = View.Inflate(Context, Resource.Layout.InAppReplyNotificationUnit, this);
                this._userIcon = _view.FindViewById<ImageView>(Resource.Id.inAppNotificationIcon);
                this._textViewContent = _view.FindViewById<TextView>(Resource.Id.inAppNotificationText);
                this._buttonClose = _view.FindViewById<Button>(Resource.Id.inAppNotificationClose);
                this._buttonClose.Click += (sender, e) =>
                                               {
                                               };

                _isInitialized = true;
            }
        }

        public void BindData(string alert, int messageId, string userIconUrl, int roomType, int roomItemId)
        {
            // A null, empty or whitespace-only URL shows the bundled default image instead of
            // trying a load.
            if (!string.IsNullOrWhiteSpace(userIconUrl))
            {
                // Picasso loads the image asynchronously and sets it on the view once it is ready.
                Square.Picasso.Picasso.With(this._userIcon.Context).Load(userIconUrl).Into(this._userIcon);
            }
            else
            {
                _userIcon.SetImageResource(Resource.Drawable.ic_player_default);
            }

            this._textViewContent.Text = alert;
        }
    }
}
