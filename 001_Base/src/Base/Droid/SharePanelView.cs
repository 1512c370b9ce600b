/*
 * A row of four share buttons that build a send intent for the item set by Initialize. Each button
 * reports its network and calls Share with a package name, except the last, which passes none.
 * Share fills ShareData from the server when the dialog has not, then adds the text and link, plus
 * a PNG handed over through a FileProvider when ShareData holds a picture. The buttons stay
 * disabled until EnableButtons runs.
 */
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;

namespace Base.Droid
{
    /// <summary>
    /// Row of share buttons (Facebook, Twitter, WhatsApp, more). A tap hands the share text and
    /// link of the item, with its share picture when the dialog downloaded one, to that app, or to
    /// the system chooser when the app is not installed.
    /// </summary>
    public class SharePanelView : LinearLayout
    {
        private const string FACEBOOK_PACKAGE = "com.facebook.katana";
        private const string TWITTER_PACKAGE = "com.twitter.android";
        private const string WHATSAPP_PACKAGE = "com.whatsapp";

        private ShareType _shareType;
        private int _itemId;
        private int _pollAnswerId;
        private string _screenName;
        /// <summary>
        /// The constructor fixes the order: Facebook, Twitter, WhatsApp, more.
        /// </summary>
        private View[] _buttons;

        /// <summary>
        /// Set by the share dialog once downloaded; otherwise a tap downloads it.
        /// </summary>
        public ShareData ShareData { get; set; }

        public SharePanelView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var view = Inflate(context, Resource.Layout.SharePanel, this);
            _buttons = new[]
            {
                view.FindViewById(Resource.Id.fbButton),
                view.FindViewById(Resource.Id.twButton),
                view.FindViewById(Resource.Id.waButton),
                view.FindViewById(Resource.Id.amButton)
            };
            _buttons[0].Click += async (sender, e) => await Share("facebook", FACEBOOK_PACKAGE);
            _buttons[1].Click += async (sender, e) => await Share("twitter", TWITTER_PACKAGE);
            _buttons[2].Click += async (sender, e) => await Share("whatsapp", WHATSAPP_PACKAGE);
            // With no package, the last button always goes to the chooser.
            _buttons[3].Click += async (sender, e) => await Share("more", null);
            // Taps are off until EnableButtons is called.
            foreach (var button in _buttons)
            {
                button.Enabled = false;
            }
        }

        /// <summary>
        /// Stores what a download needs; call it before a tap can reach Share while ShareData is
        /// still null.
        /// </summary>
        public void Initialize(ShareType shareType, int itemId, int pollAnswerId, string screenName)
        {
            _shareType = shareType;
            _itemId = itemId;
            _pollAnswerId = pollAnswerId;
            _screenName = screenName;
        }

        public void EnableButtons()
        {
            foreach (var button in _buttons)
            {
                button.Enabled = true;
            }
        }

        private async Task Share(string network, string package)
        {
            YandexMetrikaHelper.ReportEvent("share", network, _screenName);

            // The downloaded result is kept in ShareData, so later taps reuse it; it carries no
            // picture, so those shares are text only.
            if (ShareData == null)
            {
                var shareRepository = await ShareRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
                ShareData = new ShareData
                {
                    Data = await shareRepository.DownloadShareAsync(_shareType, _itemId, ShareSocialNetwork.All, _pollAnswerId)
                };
            }

            var intent = new Intent(Intent.ActionSend);
            intent.SetType("text/plain");
            // Text and link are joined by a space and trimmed: a text "Goal" with an empty link
            // gives "Goal".
            intent.PutExtra(Intent.ExtraText, $"{ShareData.Data.Text} {ShareData.Data.Url}".Trim());
            if (ShareData.Image != null)
            {
                // As the gallery shares a photo: a PNG in the cache's images folder, read through
                // the package's FileProvider.
                var imagePath = new Java.IO.File(Context.CacheDir, "images");
                // The same file is overwritten on every share that has a picture.
                imagePath.Mkdirs();
                var imageFile = new Java.IO.File(imagePath, "image.png");
                using (var stream = new FileStream(imageFile.AbsolutePath, FileMode.Create))
                {
                    // PNG is lossless, so the quality value 100 is ignored.
                    ShareData.Image.Compress(Bitmap.CompressFormat.Png, 100, stream);
                }
                // The authority must match the one the FileProvider is registered under, or
                // GetUriForFile throws.
                var authority = ApplicationOptions.Current.PackageName + ".fileprovider";
                // The read grant lets the receiving app open the content URI.
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                // The type becomes image/png, and the text extra stays on the intent.
                intent.SetType("image/png");
                intent.PutExtra(Intent.ExtraStream, Android.Support.V4.Content.FileProvider.GetUriForFile(Context, authority, imageFile));
            }
            // A named app gets the intent directly when it is installed; otherwise, and always for
            // "more", the system chooser opens with a localized title.
            if (package != null && UrlScheme.IsAppInstalledOnDevice(package))
            {
                intent.SetPackage(package);
                Context.StartActivity(intent);
            }
            else
            {
                Context.StartActivity(Intent.CreateChooser(intent, Localization.Get("share_with_friends")));
            }
        }
    }
}
