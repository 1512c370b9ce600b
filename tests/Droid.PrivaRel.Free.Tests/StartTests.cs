using System.Threading.Tasks;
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
            Assert.Contains("[textViewTitle] From the archive, part 40", app.Do("scroll"));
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
