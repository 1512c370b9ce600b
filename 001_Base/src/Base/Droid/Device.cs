/*
 * Android device information, exposed as one lazily created, process-wide instance. Initialize
 * must run with the application options before Instance is read, or Instance throws. Screen, OS
 * and locale values come from Android. Identifiers, tokens, counters, flags and the chosen
 * language are stored through CrossSettings key/value storage, so they outlast the process. Some
 * values (time zone, language, screen scale and width) are cached in fields after the first read,
 * while the rest are read again on every access.
 */
using System;
using System.Linq;
using Java.Util;
using GalneVel.Shared;
using Log = GalneVel.Shared.Log;
using Plugin.Settings;
using Android.App;
using Android.Provider;

namespace Base.Droid
{
    public sealed class Device : IDevice
    {
        #region Singleton

        /// <summary>
        /// Guards only the creation of the instance in Initialize, which uses a check, then the
        /// lock, then a second check.
        /// </summary>
        private static readonly object lockObj = new object();

        private static Device instance = null;

        public static Device Instance
        {
            get
            {
                if (instance == null)
                {
                    throw new ApplicationException("Device singleton instance hasn't been initialized.");
                }

                return instance;
            }
        }

        /// <summary>
        /// Only the first call creates the instance, so later calls, including ones with different
        /// options, are ignored.
        /// </summary>
        public static void Initialize(IApplicationOptions options)
        {
            if (instance == null)
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new Device(options);
                    }
                }
            }
        }

        #endregion

        private readonly IApplicationOptions appOptions;

        private Device(IApplicationOptions options)
        {
            this.appOptions = options;
        }

        /// <summary>
        /// The default time zone is captured on first read, so later changes to the system default
        /// are not seen through this property.
        /// </summary>
        private Java.Util.TimeZone _cachedTimeZone;

        public Java.Util.TimeZone TimeZone
        {
            get
            {
                if (_cachedTimeZone == null)
                    _cachedTimeZone = Java.Util.TimeZone.Default;
                return _cachedTimeZone;
            }
        }

        /// <summary>
        /// When no id is stored, three GUIDs are joined, hyphens are removed and the result is
        /// lowercased. That gives 96 hex characters (3 × 32), which are stored under "DeviceIdKey"
        /// so every later read returns the same value.
        /// </summary>
        public string Id
        {
            get
            {
                string id = CrossSettings.Current.GetValueOrDefault("DeviceIdKey", (string)null);
                if (string.IsNullOrEmpty(id))
                {
                    id = Guid.NewGuid().ToString() + Guid.NewGuid().ToString() + Guid.NewGuid().ToString();
                    id = id.Replace("-", "").ToLower();
                    CrossSettings.Current.AddOrUpdateValue("DeviceIdKey", id);
                    Log.WriteLine("DeviceId: {0}", id);
                }
                return id;
            }
        }

        /// <summary>
        /// Read from Android's secure settings on every access and logged each time; it is not
        /// cached.
        /// </summary>
        public string CloudUserId
        {
            get
            {
                string cloudUserId = Android.Provider.Settings.Secure.GetString(Application.Context.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
                Log.WriteLine("### Android ID: {0}", cloudUserId);
                return cloudUserId;
            }
        }

        private string _cachedLanguage;

        /// <summary>
        /// The language is resolved in this order: a single supported language always wins.
        /// Otherwise a stored code overrides the system locale, and a code outside the supported
        /// list falls back to the first supported one. For example, with supported {en, ar},
        /// nothing stored and a system locale of "fr", the result is "en". An empty supported list
        /// makes First throw.
        /// </summary>
        public string Language
        {
            get
            {
                if (string.IsNullOrEmpty(_cachedLanguage))
                {
                    var languages = this.appOptions.SupportedLanguages;
                    if (languages.Count == 1)
                    {
                        _cachedLanguage = languages.First();
                        return _cachedLanguage;
                    }
                    var settingsLanguageCode = CrossSettings.Current.GetValueOrDefault("DeviceLanguageCode", (string)null);
                    var languageCode = Java.Util.Locale.Default.Language;
                    if (!string.IsNullOrEmpty(settingsLanguageCode))
                    {
                        languageCode = settingsLanguageCode;
                    }
                    if (languages.Contains(languageCode))
                    {
                        _cachedLanguage = languageCode;
                    }
                    else {
                        _cachedLanguage = languages.First();
                    }
                }
                return _cachedLanguage;
            }
            // The setter does not check the value against the supported languages. It updates the
            // cache, the stored code, the Java default locale and the app's resource configuration
            // together, so code that reads resources later gets the new locale.
            set
            {
                _cachedLanguage = value;
                CrossSettings.Current.AddOrUpdateValue("DeviceLanguageCode", value);
                var locale = new Java.Util.Locale(value);
                Java.Util.Locale.Default = locale;
                var configuration = new Android.Content.Res.Configuration { Locale = locale };
                Android.App.Application.Context.Resources.UpdateConfiguration(configuration, Android.Content.Res.Resources.System.DisplayMetrics);
            }
        }

        /// <summary>
        /// Only the exact code "ar" counts here. IsRightToLeft below reads a resource flag instead,
        /// so the two can disagree.
        /// </summary>
        public bool IsRTL
        {
            get
            {
                return this.Language == "ar";
            }
        }

        public bool IsRetina
        {
            // DensityDpi is in dots per inch (Density is only the scale factor): xhdpi (320) and above.
            get { return Android.Content.Res.Resources.System.DisplayMetrics.DensityDpi > 300; }
        }

        /// <summary>
        /// Zero marks "not yet read", so a metric that really is 0 would be read again on every
        /// access.
        /// </summary>
        private float _cachedScreenScale = 0;

        public float ScreenScale
        {
            get
            {
                if (_cachedScreenScale.Equals(0))
                {
                    _cachedScreenScale = Android.Content.Res.Resources.System.DisplayMetrics.ScaledDensity;
                }

                return _cachedScreenScale;
            }
        }

        private int _cachedScreenWidth = 0;

        public int ScreenWidth
        {
            get
            {
                if (_cachedScreenWidth.Equals(0))
                {
                    _cachedScreenWidth = Android.Content.Res.Resources.System.DisplayMetrics.WidthPixels;
                }

                return _cachedScreenWidth;
            }
        }

        /// <summary>
        /// Converts pixels to density-independent units by dividing by the density factor and
        /// truncating. For example, 1080 px at density 3.0 gives 360.
        /// </summary>
        public int ScreenWidthDp
        {
            get
            {
                var displayMetrics = Android.Content.Res.Resources.System.DisplayMetrics;
                return (int)(displayMetrics.WidthPixels / displayMetrics.Density);
            }
        }

        public int ScreenHeightDp
        {
            get
            {
                var displayMetrics = Android.Content.Res.Resources.System.DisplayMetrics;
                return (int)(displayMetrics.HeightPixels / displayMetrics.Density);
            }
        }

        public int ScreenHeight
        {
            get { return Android.Content.Res.Resources.System.DisplayMetrics.HeightPixels; }
        }

        /// <summary>
        /// Estimates the physical diagonal from pixels per inch on each axis. For example, 1080/400
        /// = 2.7 and 1920/400 = 4.8, which gives √(7.29 + 23.04) ≈ 5.5 inches, so the result is
        /// Phone. Seven inches or more is Pad.
        /// </summary>
        public DeviceTypes Type
        {
            get
            {
                var displayMetrics = Android.Content.Res.Resources.System.DisplayMetrics;
                var x = displayMetrics.WidthPixels / displayMetrics.Xdpi;
                var y = displayMetrics.HeightPixels / displayMetrics.Ydpi;
                var diagonalInches = Math.Sqrt(Math.Pow(x, 2) + Math.Pow(y, 2));
                if (diagonalInches >= 7)
                {
                    return DeviceTypes.Pad;
                }
                return DeviceTypes.Phone;
            }
        }

        /// <summary>
        /// Each call recomputes Type from the current display metrics.
        /// </summary>
        public bool IsPad
        {
            get
            {
                return this.Type == DeviceTypes.Pad;
            }
        }

        public bool IsPhone
        {
            get
            {
                return this.Type == DeviceTypes.Phone;
            }
        }

        public string OsName
        {
            get { return "Android"; }
        }

        /// <summary>
        /// Returns the SDK API level as a string, not the release name; OsVersionInt gives the same
        /// level as a number.
        /// </summary>
        public string OsVersion
        {
            get
            {
                return Android.OS.Build.VERSION.Sdk;
            }
        }

        public int OsVersionInt
        {
            get { return (int) Android.OS.Build.VERSION.SdkInt; }
        }

        /// <summary>
        /// Always empty on this platform.
        /// </summary>
        public string AdvertId
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads a boolean resource, so the value follows whichever resource set matches the
        /// current configuration.
        /// </summary>
        public bool IsRightToLeft
        {
            get
            {
                return Application.Context.Resources.GetBoolean(Resource.Boolean.is_right_to_left);
            }
        }

        /// <summary>
        /// Returns an empty string when no token has been stored.
        /// </summary>
        public string PushNotificationsToken
        {
            get
            {
                return CrossSettings.Current.GetValueOrDefault("PushNotificationsTokenKey", string.Empty);
            }
            set
            {
                CrossSettings.Current.AddOrUpdateValue("PushNotificationsTokenKey", value);
            }
        }

        public string ApiAccessToken
        {
            get
            {
                return CrossSettings.Current.GetValueOrDefault("ApiAccessTokenKey", string.Empty);
            }
            set
            {
                CrossSettings.Current.AddOrUpdateValue("ApiAccessTokenKey", value);
            }
        }

		/// <summary>
		/// Stored as raw ticks in a long, so 0 means no creation time has been recorded.
		/// </summary>
		public long ApiAccessTokenCreationDateTicks
        {
            get
            {
                return CrossSettings.Current.GetValueOrDefault("ApiAccessTokenCreationDateTicksKey", 0L);
            }
            set
            {
                CrossSettings.Current.AddOrUpdateValue("ApiAccessTokenCreationDateTicksKey", value);
            }
        }

        /// <summary>
        /// Nothing in this class increments the count; callers read it, change it and write it back
        /// through the setter.
        /// </summary>
        public int LaunchesCount
        {
            get
            {
                return CrossSettings.Current.GetValueOrDefault("LaunchesCount", 0);
            }
            set
            {
                CrossSettings.Current.AddOrUpdateValue("LaunchesCount", value);
            }
        }

        /// <summary>
        /// Reads false until a caller sets it; the value then persists in settings across launches.
        /// </summary>
        public bool IsOpenedFavoriteTeamsSelection
        {
            get
            {
                return CrossSettings.Current.GetValueOrDefault("IsOpenedFavoriteTeamsSelection", false);
            }
            set
            {
                CrossSettings.Current.AddOrUpdateValue("IsOpenedFavoriteTeamsSelection", value);
            }
        }
    }
}
