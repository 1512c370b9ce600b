// Test helper: a replacement-API server started in-process on a free loopback port, with the app's options and its own SQLite file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GalneVel.Shared;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNetCore.Builder;

namespace Droid.PrivaRel.Free.Tests
{
    sealed class ServerRun : IConstants, IAsyncDisposable
    {
        public readonly WebApplication App = Server.Program.Build("--urls", "http://127.0.0.1:0");
        public ApplicationOptions Options;
        readonly string _db = Path.Combine(Path.GetTempPath(), "server-test-" + Guid.NewGuid().ToString("N") + ".db3");

        public string Url => App.Urls.First();

        public static async Task<ServerRun> Start()
        {
            var run = new ServerRun();
            await run.App.StartAsync();
            // ApiUrl set after construction: the API_URL a test of the app may have left in the environment names another server.
            run.Options = new ApplicationOptions(new List<string> { "en" }, AppTypes.Club, true, 0, "", "7.00.65", "rma", run.Url, "", "", "", "Real Live", "PrivaRel") { ApiUrl = run.Url };
            return run;
        }

        // A connection to the chat hub as the app opens it, signed in when a session token is given.
        public HubConnection Hub(string token, out IHubProxy hub)
        {
            var query = new Dictionary<string, string> { { "language", "en" }, { "app", "rma" }, { "deviceid", "device" } };
            if (token != null)
                query.Add("token", token);
            var connection = new HubConnection(Url + "/messenger", query, false);
            hub = connection.CreateHubProxy("ChatHub");
            return connection;
        }

        public string GetDbPath() => _db;

        public string GetRequestPayload() => "rma:en:7.00.65:test";

        public SQLite.SQLiteAsyncConnection Db => new SQLite.SQLiteAsyncConnection(_db);

        public async ValueTask DisposeAsync()
        {
            await App.StopAsync();
            await App.DisposeAsync();
        }
    }
}
