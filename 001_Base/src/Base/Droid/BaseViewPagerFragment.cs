using Android.Views;
using Android.Widget;

namespace Base.Droid
{
    /// <summary>
    /// Base of the pages shown inside another screen (a tab of a ViewPager or a child fragment).
    /// A page is never a navigation root: the hosting screen owns the toolbar.
    /// </summary>
    public abstract class BaseViewPagerFragment : BaseFragment
    {
        public override bool IsNavigationRootFragment => false;

        /// <summary>
        /// Hides the page's loading spinner. Loads finish on timer threads, so this goes through
        /// the UI thread.
        /// </summary>
        protected void HideLoader()
        {
            if (Activity != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    var progressBar = View?.FindViewById<ProgressBar>(Resource.Id.bgProgressBar);
                    if (progressBar != null)
                    {
                        progressBar.Visibility = ViewStates.Gone;
                    }
                });
            }
        }
    }
}
