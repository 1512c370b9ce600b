/*
 * Settings screen built from the Settings preference XML, mapping notification switches, a match
 * announcement interval, the language choice and a cache size readout onto
 * GalneVel.Shared.Settings and Device. Preferences are not read when the view is created. Instead,
 * each OnResume starts a 150 ms timer whose callback, on the UI thread, loads the current values
 * with SetupPreferences and then subscribes the change and click handlers. OnPause unsubscribes
 * them again. Change handlers write the new values straight back to the shared settings, and a
 * language change restarts the app. Click handlers clear the cache, open the store page, compose a
 * support email or push the about screen.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Timers;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Preferences;
using Android.Support.V7.Widget;
using Android.Views;
using Java.IO;
using Plugin.CurrentActivity;
using GalneVel.Shared;
using C = GalneVel.Shared.C;
using Color = GalneVel.Shared.Color;
using Resource = Base.Droid.Resource;
using ErrorLog = GalneVel.Shared.ErrorLog;

namespace Base.Droid
{
    public class SettingsFragment : PreferenceFragmentCompat
    {
        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, which is why the callback
        /// hops to the UI thread before touching preferences.
        /// </summary>
        private Timer _delayTimer;

        private Toolbar _toolbar;

        /// <summary>
        /// The preference fields below stay null until the first timer callback runs
        /// SetupPreferences; UnbindHandlers uses this one as the sign that they were filled.
        /// </summary>
        private SwitchPreferenceCompat _prefHotNews;

        private SwitchPreferenceCompat _prefChat;

        /// <summary>
        /// Stores its choice as the strings "1" to "4", mapped to minutes in
        /// SetupMatchAnnouncementPreference.
        /// </summary>
        private ListPreference _prefMatchAnnouncement;

        private SwitchPreferenceCompat _prefMatchStart;

        private SwitchPreferenceCompat _prefGoals;

        private SwitchPreferenceCompat _prefCards;

        private SwitchPreferenceCompat _prefResult;

        private SwitchPreferenceCompat _prefNightMode;

        /// <summary>
        /// May be absent or hidden, in which case SetupLanguagePreference leaves it unfilled.
        /// </summary>
        private ListPreference _prefLanguage;

        private Preference _prefClearCache;

        private Preference _prefRateApp;

        private Preference _prefContactDevelopers;

        private Preference _prefAboutApp;

        /// <summary>
        /// Loads the whole hierarchy from the XML resource; rootKey is not used.
        /// </summary>
        public override void OnCreatePreferences(Bundle savedInstanceState, string rootKey)
        {
            AddPreferencesFromResource(Resource.Xml.Settings);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            // PreferenceFragmentCompat reads its preference theme from the activity theme during
            // OnCreate, so the theme is applied before base.OnCreate.
            Activity.SetTheme(Resource.Style.AppTheme_Settings);

            base.OnCreate(savedInstanceState);

            _delayTimer = new Timer();
            // Intervals are in milliseconds. The Elapsed handler stops the timer, so each Start
            // yields one callback.
            _delayTimer.Interval = 150;
            _delayTimer.Elapsed += DelayTimerElapsed;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (Activity != null)
            {
                Activity.SetTitle(Resource.String.settings);
            }

            var result = base.OnCreateView(inflater, container, savedInstanceState);

            result.SetBackgroundColor(Color.White);

            return result;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Toolbar handling mirrors BaseFragment.SetupToolbar, except that the icon here is
            // always the back arrow, with no right-to-left check.
            _toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);

            var activityCompat = Activity as AppCompatActivity;
            if (_toolbar != null && activityCompat != null)
            {
                activityCompat.SetSupportActionBar(_toolbar);
                activityCompat.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                activityCompat.SupportActionBar.SetHomeButtonEnabled(true);
                if (activityCompat is MainActivity)
                {
                    _toolbar.SetNavigationIcon(Resource.Drawable.ic_arrow_back_white_24dp);
                    _toolbar.SetNavigationOnClickListener(new SettingsNavigationOnClickListener());
                }
            }

            // Reported once per view creation with the fixed alias "settings", while GAnalytics
            // tracking happens on every resume.
            YandexMetrikaHelper.ReportScreenView("settings");
        }

        public override void OnResume()
        {
            base.OnResume();

            if (_delayTimer != null)
            {
                // Restarted on every resume, so preferences are re-read from Settings and handlers
                // rebound each time the screen comes back.
                _delayTimer.Start();
            }

            GAnalytics.Instance.TrackAppPage("settings");
        }

        public override void OnPause()
        {
            base.OnPause();

            // Handlers are attached only after the timer fires; a pause before that has none to
            // detach.
            UnbindHandlers();
        }

        /// <summary>
        /// Stopping first keeps the timer from firing again 150 ms later.
        /// </summary>
        private void DelayTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (_delayTimer != null)
            {
                _delayTimer.Stop();
            }

            // If the fragment has been detached in the meantime, Activity is null and nothing is
            // set up.
            if (Activity != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    // Paused since the timer fired: OnPause has unbound already, the next resume binds.
                    if (!IsResumed) return;
                    SetupPreferences();
                    BindHandlers();
                });
            }
        }

        /// <summary>
        /// The three helper setups run first and return early on a missing key. The switch and
        /// button lookups that follow cast directly and expect each key to exist in the XML.
        /// </summary>
        private void SetupPreferences()
        {
            SetupMatchAnnouncementPreference();
            SetupLanguagePreference();
            SetupClearCachePreference();

            _prefHotNews = (SwitchPreferenceCompat) FindPreference("prefHotNews");
            // Each switch shows its matching GalneVel.Shared.Settings flag; the change handlers
            // write it back.
            _prefHotNews.Checked = GalneVel.Shared.Settings.IsNotifyAboutNews;

            _prefChat = (SwitchPreferenceCompat) FindPreference("prefChat");
            _prefChat.Checked = GalneVel.Shared.Settings.IsNotifyAboutChatReplies;

            _prefMatchStart = (SwitchPreferenceCompat) FindPreference("prefMatchStart");
            _prefMatchStart.Checked = GalneVel.Shared.Settings.IsNotifyAboutMatchStart;

            _prefGoals = (SwitchPreferenceCompat) FindPreference("prefGoals");
            _prefGoals.Checked = GalneVel.Shared.Settings.IsNotifyAboutGoals;

            _prefCards = (SwitchPreferenceCompat) FindPreference("prefCards");
            _prefCards.Checked = GalneVel.Shared.Settings.IsNotifyAboutCards;

            _prefResult = (SwitchPreferenceCompat) FindPreference("prefResult");
            _prefResult.Checked = GalneVel.Shared.Settings.IsNotifyAboutResult;

            _prefNightMode = (SwitchPreferenceCompat) FindPreference("prefNightMode");
            _prefNightMode.Checked = GalneVel.Shared.Settings.IsNotifyNightMode;

            _prefRateApp = FindPreference("prefRateApp");
            // SetupPreferences runs again on each resume, so ToUpper is applied to an already
            // upper-case title and changes nothing.
            _prefRateApp.Title = _prefRateApp.Title.ToUpper();

            _prefContactDevelopers = FindPreference("prefContactDevelopers");
            _prefContactDevelopers.Title = _prefContactDevelopers.Title.ToUpper();

            _prefAboutApp = FindPreference("prefAboutApp");
            _prefAboutApp.Title = _prefAboutApp.Title.ToUpper();
        }

        /// <summary>
        /// Entries and values pair by index: off to "1", fifteen minutes to "2", thirty minutes to
        /// "3", one hour to "4". A stored NotifyMatchAnnouncement of 3 becomes Value "3", and the
        /// summary shows the thirty-minute label. A stored number outside 1 to 4 matches no entry.
        /// </summary>
        private void SetupMatchAnnouncementPreference()
        {
            _prefMatchAnnouncement = (ListPreference) FindPreference("prefMatchAnnouncement");
            if (_prefMatchAnnouncement == null)
            {
                return;
            }

            var matchAnnouncementEntries = new[]
            {
                Localization.Get("off"),
                Localization.Get("fifteen_minutes"),
                Localization.Get("thirty_minutes"),
                Localization.Get("one_hour")
            };

            var matchAnnouncementEntryValues = new[]
            {
                "1",
                "2",
                "3",
                "4"
            };

            _prefMatchAnnouncement.SetEntries(matchAnnouncementEntries);
            _prefMatchAnnouncement.SetEntryValues(matchAnnouncementEntryValues);
            _prefMatchAnnouncement.Value = GalneVel.Shared.Settings.NotifyMatchAnnouncement.ToString();
            _prefMatchAnnouncement.Summary = _prefMatchAnnouncement.Entry;
        }

        private void SetupLanguagePreference()
        {
            _prefLanguage = (ListPreference) FindPreference("prefLanguage");
            if (_prefLanguage == null || !_prefLanguage.Visible)
            {
                return;
            }

            var supportedLanguages = ApplicationOptions.Current.SupportedLanguages;
            // With a single language there is nothing to choose.
            if (supportedLanguages.Count == 1)
            {
                // Localization is only supported for one language
                _prefLanguage.Visible = false;
                return;
            }

            var entries = new List<string>();
            // Display names and language codes come from the same list in the same order, so entry
            // i and value i always describe the same language.
            foreach (var language in supportedLanguages)
            {
                entries.Add(Localization.GetLanguageName(language));
            }

            _prefLanguage.SetEntries(entries.ToArray());
            _prefLanguage.SetEntryValues(supportedLanguages.ToArray());
            // Selects the device's current language code, and the summary shows its display name.
            _prefLanguage.Value = Device.Instance.Language;
            _prefLanguage.Summary = _prefLanguage.Entry;
        }

        /// <summary>
        /// Sums the cache directory in bytes and shows megabytes with at most two decimals. For
        /// example, 1,572,864 bytes becomes 1.5 and shows "1.5 MB", and 1,048,576 bytes shows "1
        /// MB". The summary is left as is when AppContext is null or the cache path is not a
        /// directory.
        /// </summary>
        private void SetupClearCachePreference()
        {
            _prefClearCache = FindPreference("prefClearCache");
            if (_prefClearCache == null) return;

            if (SportApplication.AppContext != null)
            {
                var directory = SportApplication.AppContext.CacheDir;
                if (directory != null && directory.IsDirectory)
                {
                    var dirSizeBytes = CalculateDirSize(directory, 0);
                    var cacheSizeMB = dirSizeBytes / 1024.0 / 1024.0;
                    _prefClearCache.Summary = string.Format("{0:0.##} MB", cacheSizeMB);
                }
            }
        }

        /// <summary>
        /// Deletes depth-first, children before their parent, because a directory must be empty to
        /// delete. It stops at the first child that fails and returns false without deleting the
        /// rest or the directory. A plain file skips the loop and is deleted directly. Called on
        /// the cache directory, it removes the directory itself too.
        /// </summary>
        private static bool DeleteDir(File dir)
        {
            if (dir != null && dir.IsDirectory)
            {
                foreach (var child in dir.ListFiles())
                {
                    if (!DeleteDir(child))
                    {
                        return false;
                    }
                }
            }
            return dir.Delete();
        }

        /// <summary>
        /// The running total is threaded through the recursion. Directories add nothing themselves
        /// and files add their length. For example, files of 100 and 200 bytes plus a subfolder
        /// holding 50 bytes give 350.
        /// </summary>
        private static long CalculateDirSize(File dir, long size)
        {
            if (dir != null && dir.IsDirectory)
            {
                foreach (var file in dir.ListFiles())
                {
                    size = CalculateDirSize(file, size);
                }
            }
            var sizeFile = dir.IsFile ? dir.Length() : 0;
            return size + sizeFile;
        }

        /// <summary>
        /// Builds the device details placed in the support email body. Any failure is logged and an
        /// empty string returned, so the email still opens.
        /// </summary>
        private string ComposeDeviceDescription()
        {
            try
            {
                var options = ApplicationOptions.Current;
                var device = Device.Instance;

                var deviceDescriptionBuilder = new StringBuilder();
                // Four empty lines at the top leave room before the device details in the email
                // body.
                deviceDescriptionBuilder.AppendLine();
                deviceDescriptionBuilder.AppendLine();
                deviceDescriptionBuilder.AppendLine();
                deviceDescriptionBuilder.AppendLine();

                deviceDescriptionBuilder.AppendLine($"App: {options.AppName} ({options.PackageName}) v. {options.AppVersion}");
                deviceDescriptionBuilder.AppendLine($"Device: {Build.Manufacturer} {Build.Model}");
                // device.OsVersion is printed in the API slot, after the release string from
                // Build.VERSION.
                deviceDescriptionBuilder.AppendLine($"OS: {device.OsName} {Build.VERSION.Release} (API {device.OsVersion})");
                deviceDescriptionBuilder.AppendLine($"Screen: {device.ScreenWidth}x{device.ScreenHeight} px");

                return deviceDescriptionBuilder.ToString();
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ex);
                return string.Empty;
            }
        }

        #region Handlers

        /// <summary>
        /// Runs only from the timer callback, right after SetupPreferences, and expects every field
        /// to be non-null. Paired with UnbindHandlers in OnPause; without that pairing, each resume
        /// would add another subscription and each change would be handled several times.
        /// </summary>
        private void BindHandlers()
        {
            _prefHotNews.PreferenceChange += PrefHotNews_PreferenceChange;
            _prefChat.PreferenceChange += PrefChat_PreferenceChange;

            _prefMatchAnnouncement.PreferenceChange += PrefMatchAnnouncement_PreferenceChange;
            _prefMatchStart.PreferenceChange += PrefMatchStart_PreferenceChange;
            _prefGoals.PreferenceChange += PrefGoals_PreferenceChange;
            _prefCards.PreferenceChange += PrefCards_PreferenceChange;
            _prefResult.PreferenceChange += PrefResult_PreferenceChange;

            _prefNightMode.PreferenceChange += PrefNightMode_PreferenceChange;

            _prefLanguage.PreferenceChange += PrefLanguage_PreferenceChange;

            _prefClearCache.PreferenceClick += PrefClearCache_PreferenceClick;

            _prefRateApp.PreferenceClick += PrefRateApp_PreferenceClick;
            _prefContactDevelopers.PreferenceClick += PrefContactDevelopers_PreferenceClick;
            _prefAboutApp.PreferenceClick += PrefAboutApp_PreferenceClick;
        }

        /// <summary>
        /// A null _prefHotNews means SetupPreferences never ran.
        /// </summary>
        private void UnbindHandlers()
        {
            if (_prefHotNews == null)
            {
                return;
            }

            _prefHotNews.PreferenceChange -= PrefHotNews_PreferenceChange;
            _prefChat.PreferenceChange -= PrefChat_PreferenceChange;

            _prefMatchAnnouncement.PreferenceChange -= PrefMatchAnnouncement_PreferenceChange;
            _prefMatchStart.PreferenceChange -= PrefMatchStart_PreferenceChange;
            _prefGoals.PreferenceChange -= PrefGoals_PreferenceChange;
            _prefCards.PreferenceChange -= PrefCards_PreferenceChange;
            _prefResult.PreferenceChange -= PrefResult_PreferenceChange;

            _prefNightMode.PreferenceChange -= PrefNightMode_PreferenceChange;

            _prefLanguage.PreferenceChange -= PrefLanguage_PreferenceChange;

            _prefClearCache.PreferenceClick -= PrefClearCache_PreferenceClick;

            _prefRateApp.PreferenceClick -= PrefRateApp_PreferenceClick;
            _prefContactDevelopers.PreferenceClick -= PrefContactDevelopers_PreferenceClick;
            _prefAboutApp.PreferenceClick -= PrefAboutApp_PreferenceClick;
        }

        private void PrefHotNews_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {
            // NewValue holds the switch state, whose string form "true" or "false"
            // Convert.ToBoolean parses; the other switch handlers follow the same pattern.
            GalneVel.Shared.Settings.IsNotifyAboutNews = Convert.ToBoolean(e.NewValue.ToString());
        }

        private void PrefChat_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {
            GalneVel.Shared.Settings.IsNotifyAboutChatReplies = Convert.ToBoolean(e.NewValue.ToString());
        }

        private void PrefMatchAnnouncement_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {
            // Turns the selected value string, "1" to "4", back into the stored integer.
            GalneVel.Shared.Settings.NotifyMatchAnnouncement = Convert.ToInt32(e.NewValue.ToString());

            // Value and Summary are updated by hand so the summary shows the newly chosen label at
            // once.
            _prefMatchAnnouncement.Value = e.NewValue.ToString();
            _prefMatchAnnouncement.Summary = _prefMatchAnnouncement.Entry;
        }

        private void PrefMatchStart_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {
            GalneVel.Shared.Settings.IsNotifyAboutMatchStart = Convert.ToBoolean(e.NewValue.ToString());
        }

        private void PrefGoals_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {
            GalneVel.Shared.Settings.IsNotifyAboutGoals = Convert.ToBoolean(e.NewValue.ToString());
        }

        private void PrefCards_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {
            GalneVel.Shared.Settings.IsNotifyAboutCards = Convert.ToBoolean(e.NewValue.ToString());
        }

        private void PrefResult_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {
            GalneVel.Shared.Settings.IsNotifyAboutResult = Convert.ToBoolean(e.NewValue.ToString());
        }

        private void PrefNightMode_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {
            GalneVel.Shared.Settings.IsNotifyNightMode = Convert.ToBoolean(e.NewValue.ToString());
        }

        private void PrefLanguage_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {
            // The old code is captured before Value is overwritten, so the app restarts only when
            // the code actually changes; reselecting the current language just refreshes the
            // summary.
            var oldLanguage = _prefLanguage.Value;
            Device.Instance.Language = e.NewValue.ToString();
            _prefLanguage.Value = e.NewValue.ToString();
            _prefLanguage.Summary = _prefLanguage.Entry;

            if (e.NewValue.ToString() != oldLanguage)
            {
                // The locale user property is reported before the restart is requested.
                YandexMetrikaHelper.ReportUserProperty("locale", Device.Instance.Language);

                var application = Activity?.Application as SportApplication;
                application?.RestartApp();
            }
        }

        private void PrefClearCache_PreferenceClick(object sender, Preference.PreferenceClickEventArgs e)
        {
            // The event is reported even if no deletion happens below.
            YandexMetrikaHelper.ReportEvent("clear_cache", string.Empty, "settings");

            if (SportApplication.AppContext != null)
            {
                var directory = SportApplication.AppContext.CacheDir;
                if (directory != null && directory.IsDirectory)
                {
                    DeleteDir(directory);

                    // Size is recomputed on the same File object. After a full delete the path is
                    // neither a directory nor a file, giving 0 bytes and "0 MB"; after a partial
                    // delete, the remaining bytes are counted.
                    var dirSizeBytes = CalculateDirSize(directory, 0);
                    var cacheSizeMB = dirSizeBytes/1024.0/1024.0;
                    _prefClearCache.Summary = $"{cacheSizeMB:0.##} MB";
                }
            }
        }

        private void PrefRateApp_PreferenceClick(object sender, Preference.PreferenceClickEventArgs e)
        {
            if (SportApplication.AppContext != null)
            {
                // Builds the store page address for this package. If no app can open it,
                // StartActivity throws ActivityNotFoundException, which is logged and shown as a
                // toast.
                var uri = Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + SportApplication.AppContext.PackageName);
                var intent = new Intent(Intent.ActionView, uri);
                try
                {
                    StartActivity(intent);
                }
                catch (ActivityNotFoundException ex)
                {
                    ErrorLog.Log(ex);
                    Android.Widget.Toast.MakeText(Android.App.Application.Context,
                        "Couldn't launch the market", Android.Widget.ToastLength.Long).Show();
                }
            }
        }

        private void PrefContactDevelopers_PreferenceClick(object sender, Preference.PreferenceClickEventArgs e)
        {
            YandexMetrikaHelper.ReportEvent("support", string.Empty, "settings");

            var emailIntent = new Intent(Intent.ActionSend);
            // The message/rfc822 type narrows the chooser to apps that handle email, and the
            // chooser lets the user pick one.
            emailIntent.SetType("message/rfc822");
            // The recipient comes from C.Instance.SupportEmail, and the subject is the app name
            // followed by "support".
            emailIntent.PutExtra(Intent.ExtraEmail, new[] { C.Instance.SupportEmail });
            emailIntent.PutExtra(Intent.ExtraSubject, $"{ApplicationOptions.Current.AppName} support");
            emailIntent.PutExtra(Intent.ExtraText, ComposeDeviceDescription());

            StartActivity(Intent.CreateChooser(emailIntent, "Select email application."));
        }

        private void PrefAboutApp_PreferenceClick(object sender, Preference.PreferenceClickEventArgs e)
        {
            // Does nothing outside MainActivity. Otherwise the about screen is pushed with a tag
            // from BaseActivity.GenerateFragmentTag.
            var mainActivity = Activity as MainActivity;
            if (mainActivity != null)
            {
                var fragment = new AboutAppFragment();
                var tag = BaseActivity.GenerateFragmentTag(fragment);
                mainActivity.PushFragment(fragment, tag);
            }
        }

        #endregion
    }
    /// <summary>
    /// Resolves the current activity at click time and sends a back press only to a MainActivity.
    /// </summary>
    public class SettingsNavigationOnClickListener : Java.Lang.Object, View.IOnClickListener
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
}
