/*
 * Displays one news-style feed cell: title or subtitle, date, source, comment count, and either an
 * embedded video in a WebView or a title photo with a photo-count badge. The constructor looks up
 * the views, wires three click targets to the listener with different ItemId values, and sets
 * fonts and a 16:9 image height. Bind then resets the recycled views and fills them from a News
 * item. FeedAdapter calls PauseVideo and ResumeVideo through IVideoViewHolder as the cell leaves
 * and re-enters the window.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;
using Square.Picasso;
using System;
using System.Linq;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using static GalneVel.Shared.Color;

namespace Base.Droid
{
    public class FeedNewsViewHolder : RecyclerView.ViewHolder, IVideoViewHolder
    {
        /// <summary>
        /// The HTML this holder last loaded into WebView. It changes only on video binds, so a
        /// rebind with identical HTML skips reloading the page.
        /// </summary>
        private string _currentVideoHtml;

        public FrameLayout ImageContainer { get; private set; }
        public ImageView Image { get; private set; }
        public ImageView PhotoIcon { get; private set; }
        public TextView PhotosCount { get; private set; }
        public VideoWebView WebView { get; private set; }
        public TextView Title { get; private set; }
        public TextView Subtitle { get; private set; }
        public TextView Date { get; private set; }
        public TextView Source { get; private set; }
        public Button CommentsCount { get; private set; }

        public FeedNewsViewHolder(View itemView, Action<ClickParameters> listener) : base(itemView)
        {
            ImageContainer = itemView.FindViewById<FrameLayout>(Resource.Id.imageViewContainer);
            Image = itemView.FindViewById<ImageView>(Resource.Id.imageView);
            PhotoIcon = itemView.FindViewById<ImageView>(Resource.Id.imageViewPhotoIcon);
            PhotosCount = itemView.FindViewById<TextView>(Resource.Id.textViewPhotosCount);
            WebView = itemView.FindViewById<VideoWebView>(Resource.Id.webView);
            Title = itemView.FindViewById<TextView>(Resource.Id.textViewTitle);
            Subtitle = itemView.FindViewById<TextView>(Resource.Id.textViewSubtitle);
            Date = itemView.FindViewById<TextView>(Resource.Id.textViewDate);
            Source = itemView.FindViewById<TextView>(Resource.Id.textViewSource);
            CommentsCount = itemView.FindViewById<Button>(Resource.Id.buttonCommentsCount);

            // Whole-cell clicks leave ItemId at 0, which is ClickedItem.Default; LayoutPosition is
            // read when the click happens.
            itemView.Click += (sender, e) => listener(new ClickParameters
            {
                Position = base.LayoutPosition
            });

            Image.Click += (sender, e) => listener(new ClickParameters
            {
                Position = base.LayoutPosition,
                ItemId = (int)FeedAdapter.ClickedItem.Image
            });

            CommentsCount.Click += (sender, e) => listener(new ClickParameters
            {
                Position = base.LayoutPosition,
                ItemId = (int)FeedAdapter.ClickedItem.CommentsCount
            });

            PhotosCount.SetTypeface(Font.RobotoMedium, TypefaceStyle.Normal);
            Title.SetTypeface(Font.RobotoMedium, TypefaceStyle.Normal);
            Subtitle.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            Date.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            Source.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            CommentsCount.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

            ViewHelper.TintButtonDrawables(CommentsCount, FromResource(Resource.Color.ColorPrimary));

            // Height is 180/320 of the screen width with integer division: a width of 1080 gives
            // 194400 / 320 = 607.
            Image.LayoutParameters.Height = Device.Instance.ScreenWidth * 180 / 320;
        }

        public void Bind(News item)
        {
            // Everything is reset first because holders are reused; without this, an earlier
            // item's image, video or title would stay visible when the new item lacks them.
            ImageContainer.Visibility = ViewStates.Gone;
            Image.SetImageDrawable(null);
            WebView.Visibility = ViewStates.Gone;
            Title.Visibility = ViewStates.Gone;
            Subtitle.Visibility = ViewStates.Gone;

            if (!string.IsNullOrEmpty(item.Title))
            {
                // Types 10, 210 and 110 put the title in Title and all other types put it in
                // Subtitle; an empty title leaves both hidden.
                if (item.Type == 10 || item.Type == 210 || item.Type == 110)
                {
                    Title.Visibility = ViewStates.Visible;
                    Title.Text = item.Title;
                }
                else
                {
                    Subtitle.Visibility = ViewStates.Visible;
                    Subtitle.Text = item.Title;
                }
            }

            CommentsCount.Text = StringUtil.FormatCommentsCount(item.CommentsCount);

            var date = item.Date.ConvertToLocalTimeZone();
            Date.Text = DateUtility.Format(date, DateUtility.DateFormat.NewsDateTime);

            ViewHelper.DisplayNewsSource(Source, item);

            if (item.HasVideo)
            {
                // The player size is in dp with the same 180/320 ratio: a width of 360 dp gives a
                // height of 202 dp.
                var html = C.VideoHtmlTemplate(item.VideoUrl, Device.Instance.ScreenWidthDp, Device.Instance.ScreenWidthDp * 180 / 320, item.Id);

                WebView.Visibility = ViewStates.Visible;
                VideoHelper.SetupWebView(WebView);

                if (_currentVideoHtml != html)
                {
                    _currentVideoHtml = html;

                    // Twitter URLs load with a twitter.com base URL so the page has that origin;
                    // all other URLs load with no base.
                    if (item.VideoUrl.ToLower().Contains("//twitter.com"))
                    {
                        WebView.LoadDataWithBaseURL("https://twitter.com", html, "text/html; charset=UTF-8", "UTF-8", "");
                    }
                    else
                    {
                        WebView.LoadData(html, "text/html; charset=UTF-8", "UTF-8");
                    }
                }
            }
            else
            {
                // The photo path runs only when there is no video. TitlePhoto wins, otherwise the
                // first photo of the parsed list is used, and with neither the image container
                // stays hidden.
                var list = Photo.ParseList(item.Photos);
                var titlePhoto = string.IsNullOrEmpty(item.TitlePhoto) ? list.FirstOrDefault() : Photo.ParseOne(item.TitlePhoto);

                if (titlePhoto != null)
                {
                    ImageContainer.Visibility = ViewStates.Visible;

                    Picasso.With(Image.Context)
                        .Load(titlePhoto.ImageUrl)
                        .Into(Image);

                    // The photo icon is shown only for type 40.
                    PhotoIcon.Visibility = item.Type == 40 ? ViewStates.Visible : ViewStates.Gone;

                    // The count badge appears only when there is more than one photo.
                    if (list.Count > 1)
                    {
                        // The span covers character 0 only, so the gallery icon replaces the first
                        // space and the two remaining spaces separate it from the count and the
                        // localized word.
                        string photosCountText = $"   {list.Count} {Localization.Get("photos")}";
                        var imageSpan = new ImageSpan(PhotosCount.Context, Resource.Drawable.ic_news_gallery_22dp);
                        SpannableString spannableString = new SpannableString(photosCountText);
                        spannableString.SetSpan(imageSpan, 0, 1, 0);
                        PhotosCount.TextFormatted = spannableString;
                        PhotosCount.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        PhotosCount.Visibility = ViewStates.Gone;
                    }
                }
            }
        }

        public void PauseVideo()
        {
            // The null check covers a layout without the webView id; OnPause pauses the WebView
            // while the cell is off screen.
            if (WebView != null)
            {
                WebView.OnPause();
            }
        }

        public void ResumeVideo()
        {
            if (WebView != null)
            {
                WebView.OnResume();
            }
        }
    }
}
