/*
 * Declares the app's launcher splash screen, which also opens for view links on an https host and
 * on a custom scheme, and sets the shared ApplicationOptions.Current value in its SetAppOptions
 * override. NoHistory keeps the screen out of the back stack, and SingleTop sends a new link to
 * the instance already on top.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Content.PM;
using Android.App;
using Base.Droid;
using GalneVel.Shared;
using Android.Content;

namespace Droid.PrivaRel.Free
{
	/// <summary>
	/// In Android path patterns ".*" after "." means one or more characters, so only links shaped
	/// /privarel/x/news/y/, with the trailing slash, open this screen.
	/// </summary>
	[IntentFilter(new[] { Intent.ActionView },
		Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
		DataScheme = "https", DataHost = "news.clubportal.example", DataPathPattern = "/privarel/..*/news/..*/")]
    [IntentFilter(new[] { Intent.ActionView },
		Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
		DataScheme = "rmaisportfancom", DataHost = "news")]
    [Activity(Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true, Label = "Real Live", Icon = "@drawable/ic_launcher", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
    public class SplashActivity : SplashActivityBase
    {
        // Replaces ApplicationOptions.Current wholesale on each call, so any options set before
        // are discarded, not merged.
        public override void SetAppOptions()
        {
            var enabledLanguages = new List<string>() { "de", "en", "es", "fr", "it", "ru", "ar" };
            // The API base comes from the API_URL environment variable whenever it is not null, so
            // even an empty value is used as is. Only when the variable is absent does the
            // built-in default address apply.
            ApplicationOptions.Current = new ApplicationOptions(enabledLanguages, AppTypes.TaldalinSport, true, 0,
                    "FACEBOOK_APP_ID", "7.00.65", "rma",
                    System.Environment.GetEnvironmentVariable("API_URL") ?? "https://api.sportsfeed.example/api", "ANALYTICS_TRACKING_ID_1", "ANALYTICS_TRACKING_ID_2",
                    "GOOGLE_CLIENT_ID.apps.googleusercontent.com",
                    "Real Live", "PrivaRel");
        }
    }
}
