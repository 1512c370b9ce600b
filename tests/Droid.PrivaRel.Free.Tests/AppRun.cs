// Test helper: the app as the README starts it: the replacement server on a free loopback port, the app's settings
// pointing at it, a storage folder of its own, and the launcher's phone taking the user's commands.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Droid.PrivaRel.Free.Tests
{
    sealed class AppRun : IAsyncDisposable
    {
        public ServerRun Server;
        public readonly Launcher.Phone Phone = new Launcher.Phone();
        public string Screen;

        // Starts the server and the app (with a tapped link when uri is given); Screen is the first screen.
        public static async Task<AppRun> Start(string uri = null, string data = null)
        {
            var run = new AppRun { Server = await ServerRun.Start() };
            Environment.SetEnvironmentVariable("API_URL", run.Server.Url);
            Environment.SetEnvironmentVariable("CHAT_URL", run.Server.Url + "/messenger");
            Environment.SetEnvironmentVariable("ANDROID_DATA", data ?? NewData());
            run.Screen = run.Phone.Start(uri);
            return run;
        }

        // A new, empty storage folder for the app (ANDROID_DATA).
        public static string NewData() => Path.Combine(Path.GetTempPath(), "app-test-" + Guid.NewGuid().ToString("N"));

        // Carries out the commands one after the other; returns the last screen.
        public string Do(params string[] commands)
        {
            foreach (var command in commands)
                Screen = Phone.Command(command);
            return Screen;
        }

        public async ValueTask DisposeAsync()
        {
            Phone.Command("quit");
            await Server.DisposeAsync();
        }
    }
}
