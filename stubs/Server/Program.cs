// Replacement of the club API and the chat service: starts both on 127.0.0.1 (port from --urls or ASPNETCORE_URLS, else 5080).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args) => Build(args).Run();

        /// <summary>The API and the chat hub over a fresh copy of data.json (tests start one each).</summary>
        public static WebApplication Build(params string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            // Only warnings, and the "Now listening on: ..." line a start script can wait for.
            builder.Logging.SetMinimumLevel(LogLevel.Warning).AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);
            var store = new Store(System.IO.Path.Combine(System.AppContext.BaseDirectory, "data.json"));
            // Tests read what the app sent (app.Services).
            builder.Services.AddSingleton(store);
            var app = builder.Build();
            Api.Map(app, store);
            Chat.Map(app, store);
            return app;
        }
    }
}
