using System;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Android.App;
using Android.Support.V7.Widget;
using Base.Droid;
using GalneVel.Shared;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Droid.PrivaRel.Free.Tests
{
    public class StartTests
    {
        [Fact]
        public async Task StartOpensTheFeedWithTheServersNews()
        {
            await using var app = await AppRun.Start();
            Assert.Contains("== MainActivity", app.Screen);
            Assert.Contains("Real beat Barcelona in the Clasico", app.Screen);
            Assert.Contains("[textViewCountdown] 7 days", app.Screen);
            Assert.Single(app.Server.App.Services.GetRequiredService<Server.Store>().DeviceSettings);

            // Every drawer row (the app-name header is row 1, so the n-th title is row n + 1) opens its screen.
            var screens = new[]
            {
                "== MainActivity: Real Live", "== MainActivity: Matches", "== MainActivity: Groups", "== MainActivity: Teams",
                "menu: La Liga 2025/26", "== MainActivity: Favourites", "== MainActivity: Team", "== MainActivity: Statistics",
                "== MainActivity: Real Madrid", "== MainActivity: Fan chat", "-- dialog", "== MainActivity: Settings",
                "== MainActivity: Our apps", "<https://tickets.example/real>", "== MainActivity: Log in",
            };
            for (var n = 1; n <= screens.Length; n++)
            {
                Assert.Contains(screens[n - 1], app.Do("drawer", "tap textViewTitle " + n));
                if (n == 11)
                    app.Do("tap imageViewCloseBtn");
            }
        }

        [Theory]
        [InlineData("https://news.clubportal.example/privarel/en/news/110/", "A 3-1 win opens the group stage.")]
        [InlineData("rmaisportfancom://news/110", "A 3-1 win opens the group stage.")]
        // A link without an id opens the feed.
        [InlineData("rmaisportfancom://news/", "Real beat Barcelona in the Clasico")]
        [InlineData("https://news.clubportal.example/privarel/en/news/", "Real beat Barcelona in the Clasico")]
        public async Task NewsLinkOpensTheArticle(string link, string text)
        {
            await using var app = await AppRun.Start(link);
            Assert.Contains("== MainActivity", app.Screen);
            Assert.Contains(text, app.Screen);
            Assert.DoesNotContain("error:", app.Screen);
        }

        [Fact]
        public async Task FeedRefreshesAndLoadsOlderNewsAtTheEnd()
        {
            await using var app = await AppRun.Start();
            Assert.Contains("[textViewPollCount] 365", app.Screen);
            Assert.DoesNotContain("part 39", app.Screen);

            // Another fan votes; pull to refresh shows it. The first page holds 50 news, the end of the list asks for older ones.
            await (await NewsRepository.Create(app.Server.Options, null, app.Server)).SendPollAnswerToServer(PollType.Feed, 104, 2);
            Assert.Contains("[textViewPollCount] 366", app.Do("refresh"));
            // The hot-match strip, bound again on each redraw, keeps one scroll handler.
            var strip = AndroidHost.Run(() => AndroidHost.CurrentActivity.FindViewById<SnappyRecyclerView>(Resource.Id.recyclerViewHotMatches));
            Assert.Single(((Delegate)typeof(SnappyRecyclerView).GetField("ScrollStateChanged", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(strip)).GetInvocationList());

            // An older news item the app has not stored yet comes with the page the server gives at the end of the list.
            var store = app.Server.App.Services.GetRequiredService<Server.Store>();
            store.Add("news", new JsonObject { ["Id"] = 153, ["HistoryCounter"] = "n53", ["Type"] = 10, ["Title"] = "From the archive, part 41",
                ["Date"] = Server.Store.Iso(Server.Store.D(store.L("news").Last(), "Date").AddHours(-12)), ["IsMain"] = true });
            var screen = app.Do("scroll");
            Assert.Contains("[textViewTitle] From the archive, part 40", screen);
            Assert.Contains("[textViewTitle] From the archive, part 41", screen);
            // The adverts stay every tenth row from the fourth: the appended rows get theirs, the older rows no more.
            var ads = AndroidHost.Run(() =>
            {
                var list = AndroidHost.CurrentActivity.FindViewById<RecyclerView>(Resource.Id.recyclerView);
                return Enumerable.Range(0, list.ChildCount).Where(i => list.GetChildAt(i) is MoPubBigNativeAdView).ToList();
            });
            Assert.Equal(Enumerable.Range(0, 7).Select(i => 3 + 10 * i), ads);
        }

        [Fact]
        public async Task BackReturnsAndTheRootGoesHome()
        {
            await using var app = await AppRun.Start();
            Assert.Contains("== MainActivity: Matches", app.Do("drawer", "tap textViewTitle 2", "drawer", "tap textViewTitle 3", "back"));
            Assert.Contains("menu: Share with friends", app.Do("back", "tap textViewTitle 1"));
            Assert.Contains("[textViewPollCount] 365", app.Do("up"));
            Assert.Contains("-- drawer", app.Do("up"));
            Assert.EndsWith("opened outside the app: home screen", app.Do("drawer", "back"));
        }
    }
}
