/*
 * Base class for the app's support-library fragments, tying toolbar setup, analytics and web-view
 * lifecycle to the fragment's callbacks. When the view is created, it finds the toolbar, makes it
 * the activity's action bar and, inside MainActivity, picks a menu or back icon with a matching
 * click listener. It then asks the subclass for a screen alias to report. On each resume it checks
 * analytics initialization, tracks the page name from OnBecomeVisible and resumes child web views
 * paused in OnPause.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Support.V4.App;
using Java.Lang;
using Plugin.CurrentActivity;
using GalneVel.Shared;
using GalneVel.Shared.Managers;
using Fragment = Android.Support.V4.App.Fragment;

namespace Base.Droid
{
    public abstract class BaseFragment : Fragment
    {
        /// <summary>
        /// Stays empty until OnViewCreated stores the subclass alias, so YandexMetrikaScreenName
        /// returns "" before the view exists.
        /// </summary>
        private string _yandexMetricaPageAlias = "";

        public string YandexMetrikaScreenName => _yandexMetricaPageAlias;

        public abstract bool IsNavigationRootFragment { get; }

        /// <summary>
        /// Assigned in OnViewCreated; null when the layout has no view with the toolbar id, in
        /// which case SetupToolbar does nothing.
        /// </summary>
        public Toolbar Toolbar { get; set; }

        /// <summary>
        /// Null when the host is not an AppCompatActivity or the fragment is detached.
        /// </summary>
        public AppCompatActivity ActivityCompat => Activity as AppCompatActivity;

        public override void OnLowMemory()
        {
            base.OnLowMemory();
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Must run before SetupToolbar, which reads this property.
            Toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            SetupToolbar();

            _yandexMetricaPageAlias = SetYandexMetricaAlias();
            YandexMetrikaHelper.ReportScreenView(_yandexMetricaPageAlias);
        }

        /// <summary>
        /// Up and home flags are set for any AppCompatActivity, but the icon and click listener are
        /// only installed under MainActivity. A root fragment gets the menu icon; any other gets a
        /// back arrow.
        /// </summary>
        protected virtual void SetupToolbar()
        {
            if (Toolbar != null && ActivityCompat != null)
            {
                ActivityCompat.SetSupportActionBar(Toolbar);
                ActivityCompat.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                ActivityCompat.SupportActionBar.SetHomeButtonEnabled(true);

                if (ActivityCompat is MainActivity)
                {
                    if (IsNavigationRootFragment)
                    {
                        Toolbar.SetNavigationIcon(Resource.Drawable.ic_menu_white_24dp);
                        Toolbar.SetNavigationOnClickListener(new FragmentNavigationMenuOnClickListener());
                    }
                    else
                    {
                        // In right-to-left layouts, backward points right, so the forward arrow is
                        // used as the back icon.
                        if (!Device.Instance.IsRightToLeft)
                        {
                            Toolbar.SetNavigationIcon(Resource.Drawable.ic_arrow_back_white_24dp);
                        }
                        else
                        {
                            Toolbar.SetNavigationIcon(Resource.Drawable.ic_arrow_forward_white_24dp);
                        }
                        Toolbar.SetNavigationOnClickListener(new FragmentNavigationBackOnClickListener());
                    }
                }
            }
        }

        public abstract string SetYandexMetricaAlias();

        /// <summary>
        /// The returned string is the page name sent to GAnalytics.TrackAppPage on every resume.
        /// </summary>
        public abstract string OnBecomeVisible();

        public override void OnPause()
        {
            base.OnPause();

            if (View != null)
            {
                ViewHelper.PauseAllChildWebViews(View);
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            // After a restart request, execution continues, so OnBecomeVisible and page tracking
            // still run on this pass.
            if (!GAnalytics.IsInitialized())
            {
                Android.Util.Log.Warn(Context.PackageName,
                    "---- APP IS BEGINNING TO RESTART FROM SCRATCH (BaseFragment.OnResume()) ----");
                // Nothing restarts when Activity is null or its application is not a
                // SportApplication.
                var application = Activity?.Application as SportApplication;
                application?.RestartApp();
            }

            var pageName = OnBecomeVisible();
            GAnalytics.Instance.TrackAppPage(pageName);

            // The web views paused in OnPause run again.
            if (View != null)
            {
                ViewHelper.ResumeAllChildWebViews(View);
            }
        }
    }
    
    /// <summary>
    /// The activity is looked up at click time through CrossCurrentActivity, and the click is
    /// ignored unless it is a MainActivity.
    /// </summary>
    public class FragmentNavigationBackOnClickListener : Java.Lang.Object, View.IOnClickListener
    {
        public void OnClick(View v)
        {
            var activity = CrossCurrentActivity.Current.Activity as MainActivity;
            if (activity != null)
            {
                activity.OnBackPressed();
            }
        }
    }

    /// <summary>
    /// Same lookup as the back listener; OpenMenu runs only when the current activity is a
    /// MainActivity.
    /// </summary>
    public class FragmentNavigationMenuOnClickListener : Java.Lang.Object, View.IOnClickListener
    {
        public void OnClick(View v)
        {
            var activity = CrossCurrentActivity.Current.Activity as MainActivity;
            activity?.OpenMenu();
        }
    }
}
