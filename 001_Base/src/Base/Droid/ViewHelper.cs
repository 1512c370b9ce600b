using Android.Graphics;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using GalneVel.Shared;
using Color = Android.Graphics.Color;

namespace Base.Droid
{
    public static class ViewHelper
    {
        /// <summary>
        /// Pauses every web view under the given view, so videos stop playing when the screen
        /// goes away.
        /// </summary>
        public static void PauseAllChildWebViews(View view) => ForAllChildWebViews(view, webView => webView.OnPause());

        /// <summary>
        /// Resumes every web view under the given view, the ones paused when the screen went away.
        /// </summary>
        public static void ResumeAllChildWebViews(View view) => ForAllChildWebViews(view, webView => webView.OnResume());

        private static void ForAllChildWebViews(View view, System.Action<WebView> action)
        {
            if (view is WebView webView)
            {
                action(webView);
            }
            else if (view is ViewGroup viewGroup)
            {
                for (var i = 0; i < viewGroup.ChildCount; i++)
                {
                    ForAllChildWebViews(viewGroup.GetChildAt(i), action);
                }
            }
        }

        public static void TintTextViewDrawables(TextView textView, Color color)
        {
            foreach (var drawable in textView.GetCompoundDrawables())
            {
                drawable?.SetColorFilter(color, PorterDuff.Mode.SrcIn);
            }
        }

        public static void TintButtonDrawables(Button button, Color color)
        {
            TintTextViewDrawables(button, color);
        }

        /// <summary>
        /// Shows the news item's source, or hides the label when it has none.
        /// </summary>
        public static void DisplayNewsSource(TextView textView, News news)
        {
            var source = StringUtil.FormatNewsSource(news.Source);
            textView.Text = source;
            textView.Visibility = string.IsNullOrEmpty(source) ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
