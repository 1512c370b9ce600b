// Settings (job 20) and partner apps (job 22), then the rules they rest on: the language falls back to a supported one, the
// phone's screen counts as retina above 300 dpi, the cache size is the sum of every file under the cache folder.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Base.Droid;
using GalneVel.Shared;
using Microsoft.Extensions.DependencyInjection;
using Plugin.Settings;
using Xunit;

namespace Droid.PrivaRel.Free.Tests
{
    /// <summary>
    /// The app tests drive the settings screen through the app. The unit tests build their own
    /// Device on a fresh data folder.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// Any missing folders on the path are created before the file is written.
        /// </summary>
        static void Write(string data, string file, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(data, file)));
            File.WriteAllText(Path.Combine(data, file), text);
        }

        [Fact]
        public async Task ChoicesAreSavedTheLanguageRestartsTheAppAndTheRestOpensOutside()
        {
            var data = AppRun.NewData();
            // 1572864 bytes is 1.5 × 1048576, so the cache shows 1.5 MB.
            Write(data, "cache/images/image.png", new string('x', 1572864));
            await using var app = await AppRun.Start(data: data);
            try
            {
                // Drawer entry 12 is the settings screen.
                Assert.Contains("[prefClearCache] Clear cache: 1.5 MB", app.Do("drawer", "tap textViewTitle 12"));
                Assert.Contains("[prefClearCache] Clear cache: 0 MB", app.Do("tap prefClearCache"));
                Assert.EndsWith("VIEW https://play.google.com/store/apps/details?id=droid.privarel.free", app.Do("tap prefRateApp").Trim());
                Assert.Contains("SEND type=message/rfc822 EMAIL=support@sportsfeed.example", app.Do("tap prefContactDevelopers"));
                Assert.Contains("[webView] Real Live News, matches and chat of your club.", app.Do("tap prefAboutApp"));

                // Cards on, reminder an hour before, Russian: the app starts again in Russian and sends the new settings.
                app.Do("back", "tap prefCards", "tap prefMatchAnnouncement 4", "tap prefLanguage 6");
                // The language change restarted the app, so the current screen is already in
                // Russian.
                Assert.Contains("[textViewPollLabel] ОПРОС", app.Screen);
                Assert.Contains("[textViewDate] Вчера", app.Screen);
                // The server's store holds the device's settings, and one value must start with
                // what the taps above produced.
                Assert.Contains(app.Server.App.Services.GetRequiredService<Server.Store>().DeviceSettings.Values, s => s.StartsWith("1111111:4:"));

                // Started again: the choices stay.
                app.Screen = app.Phone.Start();
                // After the restart the settings are opened again, to read the saved values.
                var screen = app.Do("drawer", "tap textViewTitle 12");
                Assert.Contains("[prefCards] Карточки (on)", screen);
                Assert.Contains("[prefMatchAnnouncement] Напоминание о матче: За 1 час", screen);
                Assert.Contains("[prefLanguage] Язык: Русский", screen);
            }
            finally
            {
                // The device object outlives the app in this process: the next test starts in English.
                Device.Instance.Language = "en";
            }
        }

        [Fact]
        public async Task PartnerAppOpensWhenInstalledElseItsStorePage()
        {
            var data = AppRun.NewData();
            // The phone has one of them installed (Android lists installed apps in /data/system/packages.list).
            Write(data, "system/packages.list", "com.example.livescores 10123 0 /data/user/0/com.example.livescores\n");
            await using var app = await AppRun.Start(data: data);

            // Drawer entry 13 lists the partner apps.
            var screen = app.Do("drawer", "tap textViewTitle 13");
            // An app found in packages.list shows Installed, and one that is not installed shows
            // its price.
            Assert.Contains("[textViewTitle] Live Scores" + Environment.NewLine + "   [textViewSecondary] Every league, live." + Environment.NewLine + "   [textViewButtonText] Installed", screen);
            Assert.Contains("[textViewTitle] Fantasy Manager" + Environment.NewLine + "   [textViewSecondary] Build your team." + Environment.NewLine + "   [textViewButtonText] 1.99", screen);
            // An installed app is launched by its package name, and one that is not installed
            // opens its store page.
            Assert.EndsWith("opened outside the app: MAIN package=com.example.livescores", app.Do("tap textViewTitle 1").Trim());
            Assert.EndsWith("opened outside the app: VIEW https://store.example/apps/fantasy", app.Do("tap textViewTitle 2").Trim());
        }

        /// <summary>
        /// Worked rows: a supported choice such as de wins over the phone's ru. An unsupported
        /// choice such as pt falls to the first supported language, en, even though the phone's ru
        /// is supported.
        /// </summary>
        [Theory]
        [InlineData(new[] { "en", "ru", "de" }, null, "ru", "ru")]
        [InlineData(new[] { "en", "ru", "de" }, null, "pt", "en")]
        [InlineData(new[] { "en", "ru", "de" }, "de", "ru", "de")]
        [InlineData(new[] { "en", "ru", "de" }, "pt", "ru", "en")]
        [InlineData(new[] { "ru" }, "en", "en", "ru")]
        public void LanguageIsTheChosenOrThePhonesElseTheFirstSupported(string[] supported, string chosen, string phone, string language)
        {
            // A fresh data folder keeps settings saved by an earlier case out of this one.
            Environment.SetEnvironmentVariable("ANDROID_DATA", AppRun.NewData());
            // A null choice leaves the setting unsaved, as if the user never picked a language.
            if (chosen != null)
                CrossSettings.Current.AddOrUpdateValue("DeviceLanguageCode", chosen);
            var phoneBefore = Java.Util.Locale.Default;
            // The phone's locale is swapped for this case and put back after the assertion.
            Java.Util.Locale.Default = new Java.Util.Locale(phone);
            // A device of its own (the app's one is made once per process).
            var options = new ApplicationOptions(supported.ToList(), AppTypes.Club, true, 0, "", "1.0", "rma", "", "", "", "", "Test", "Test");
            // Device's constructor is not public, so reflection builds one from these options.
            var device = (Device)Activator.CreateInstance(typeof(Device), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { options }, null);
            Assert.Equal(language, device.Language);
            Java.Util.Locale.Default = phoneBefore;
        }

        [Fact]
        public void TheStandInPhonesScreenOf480DpiIsRetina()
        {
            Environment.SetEnvironmentVariable("ANDROID_DATA", AppRun.NewData());
            var options = new ApplicationOptions(new[] { "en" }.ToList(), AppTypes.Club, true, 0, "", "1.0", "rma", "", "", "", "", "Test", "Test");
            var device = (Device)Activator.CreateInstance(typeof(Device), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { options }, null);
            // The test phone reports 480 dpi, which is above 300, so IsRetina is true.
            Assert.True(device.IsRetina);
        }

        [Fact]
        public async Task CacheSizeCountsEveryFileInMegabytes()
        {
            var data = AppRun.NewData();
            await using var app = await AppRun.Start(data: data);
            // The files add up: 1234567 bytes is 1.18 MB, and adding 2435449 gives 3670016, which
            // is exactly 3.5 MB. The second file sits three folders deep and still counts.
            foreach (var (file, bytes, size) in new[] { ("", 0, "0 MB"), ("cache/a", 1234567, "1.18 MB"), ("cache/b/c/d", 2435449, "3.5 MB") })
            {
                // The first row writes nothing, so an empty cache shows 0 MB.
                if (bytes > 0)
                    Write(data, file, new string('x', bytes));
                Assert.Contains("[prefClearCache] Clear cache: " + size, app.Do("drawer", "tap textViewTitle 12"));
            }
        }
    }
}
