using Android.App;
using Android.Content;

namespace GalneVel.Shared
{
    public static class UrlScheme
    {
        /// <summary>
        /// The argument is used as an Android package name, not a URL scheme; an installed app with
        /// no launcher activity still reports false.
        /// </summary>
        public static bool IsAppInstalledOnDevice(string appUrlScheme)
        {
            if (string.IsNullOrWhiteSpace(appUrlScheme))
                return false;

            try
            {
                var pm = Application.Context.PackageManager;
                // Gets a launch intent that will allow Android to check whether the app has been installed
                var launchIntent = pm.GetLaunchIntentForPackage(appUrlScheme);
                // Returns null if the app is not installed
                return launchIntent != null;
            }
            catch
            {
            }

            // Reached only when the lookup throws; errors count as not installed.
            return false;
        }
    }
}
