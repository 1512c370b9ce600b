// Rules the jobs rest on, through the app's repositories against the replacement API (stubs/Server).
using System;
using System.Linq;
using System.Threading.Tasks;
using GalneVel.Shared;
using Xunit;

namespace Droid.PrivaRel.Free.Tests
{
    /// <summary>
    /// Each test starts its own server with its own SQLite file through ServerRun. The run is
    /// passed as each repository's third argument, so downloads go to that server and the cache
    /// goes to that file.
    /// </summary>
    public class ServerApiTests
    {
        [Fact]
        public async Task EveryDownloadFillsTheCacheAndReadsBack()
        {
            await using var run = await ServerRun.Start();
            IApplicationOptions o = run.Options;
            // Fills runs the download, requires at least one row, and then expects the cached read
            // to return the same count. An empty download fails the test even if the cache would
            // match.
            async Task Fills(Func<Task<int>> download, Func<Task<int>> read)
            {
                var count = await download();
                Assert.True(count > 0);
                Assert.Equal(count, await read());
            }
            var adverts = await AdvertRepository.Create(o, null, run);
            // Reading back every advert type at once covers all cached adverts, whatever type each
            // one has.
            await Fills(async () => (await adverts.DownloadAllAsync()).Count, async () => (await adverts.GetByTypeAsync(Enum.GetValues<AdvertType>().ToList())).Count);
            var broadcast = await BroadcastRepository.Create(o, null, run);
            await Fills(async () => (await broadcast.DownloadMatchTextBroadcastByMatchIdAsync(207)).Count, async () => (await broadcast.GetMatchTextBroadcastByMatchIdAsync(207)).Count);
            var competitions = await CompetitionRepository.Create(o, null, run);
            await Fills(async () => (await competitions.DownloadTopCompetitionsAsync()).Count, async () => (await competitions.GetTopCompetitionsAsync()).Count);
            var pages = await ContentPageRepository.Create(o, null, run);
            await Fills(async () => (await pages.DownloadAllAsync()).Count, async () => (await pages.GetAllAsync()).Count);
            var homepage = await HomepageRepository.Create(o, null, run);
            await Fills(async () => (await homepage.DownloadAsync()).Count, async () => (await homepage.GetAsync()).Count);
            var bench = await MatchBenchRepository.Create(o, null, run);
            await Fills(async () => (await bench.DownloadMatchBenchByMatchIdAsync(201)).Count, async () => (await bench.GetMatchBenchByMatchIdAsync(201)).Count);
            var events = await MatchEventRepository.Create(o, null, run);
            await Fills(async () => (await events.DownloadMatchEventsByMatchIdAsync(201)).Count, async () => (await events.GetMatchEventsByMatchIdAsync(201)).Count);
            var lineups = await MatchLineupRepository.Create(o, null, run);
            await Fills(async () => (await lineups.DownloadMatchLineupsByMatchIdAsync(201)).Count, async () => (await lineups.GetMatchLineupsByMatchIdAsync(201)).Count);
            var statistics = await MatchStatisticRepository.Create(o, null, run);
            await Fills(async () => (await statistics.DownloadMatchStatisticsByMatchIdAsync(201)).Count, async () => (await statistics.GetMatchStatisticsByMatchIdAsync(201)).Count);
            var matches = await MatchRepository.Create(o, null, run);
            await Fills(async () => (await matches.DownloadAllMatchesBySeasonRoundAndGameweekAsync(10, 1, 4)).Count, async () => (await matches.GetAllMatchesBySeasonRoundAndGameweekAsync(10, 1, 4)).Count);
            await Fills(async () => (await matches.DownloadMatchesForTeamInSeasonAsync(20, 1)).Count, async () => (await matches.GetMatchesForTeamInSeasonAsync(20, 1)).Count);
            var menu = await MenuItemRepository.Create(o, null, run);
            await Fills(async () => (await menu.DownloadAllAsync()).Count, async () => (await menu.GetAllAsync()).Count);
            var periods = await PeriodTypeRepository.Create(o, null, run);
            await Fills(async () => (await periods.DownloadForSeasonAsync(10)).Count, async () => (await periods.GetForSeasonAsync(10)).Count);
            var players = await PlayerStatisticRepository.Create(o, null, run);
            await Fills(async () => (await players.DownloadPlayerStatisticsForSeasonAsync(10, PlayerStatisticType.Assists)).Count, async () => (await players.GetPlayerStatisticsForSeasonAsync(10, PlayerStatisticType.Assists)).Count);
            var promo = await PromoApplicationRepository.Create(o, null, run);
            await Fills(async () => (await promo.DownloadAllAsync()).Count, async () => (await promo.GetAllAsync()).Count);
            var rounds = await RoundRepository.Create(o, null, run);
            await Fills(async () => (await rounds.DownloadAllRoundsForSeasonAsync(10)).Count, async () => (await rounds.GetAllRoundsForSeasonAsync(10)).Count);
            var seasons = await SeasonRepository.Create(o, null, run);
            await Fills(async () => (await seasons.DownloadAllSeasonsForCompetitionAsync(1)).Count, async () => (await seasons.GetAllSeasonsForCompetitionAsync(1)).Count);
            // A season fetched by id is a single object, not a list, so it is checked by name
            // instead of through Fills.
            Assert.Equal("Champions Cup 2025/26", (await seasons.DownloadSeasonByIdAsync(20)).Name);
            var members = await TeamMemberRepository.Create(o, null, run);
            // Members are downloaded for the club code "rma", the code in the run's options, and
            // read back without any code.
            await Fills(async () => (await members.DownloadAllAsync("rma")).Count, async () => (await members.GetAllAsync()).Count);
            var squad = await TeamSquadMemberRepository.Create(o, null, run);
            await Fills(async () => (await squad.DownloadTeamSquadSeasonAsync(10, 1)).Count, async () => (await squad.GetTeamSquadForSeasonAsync(10, 1)).Count);
            var teamStats = await TeamStatisticRepository.Create(o, null, run);
            await Fills(async () => (await teamStats.DownloadTeamStatisticsForSeasonAsync(10, (TeamStatisticType)1)).Count, async () => (await teamStats.GetTeamStatisticsForSeasonAsync(10, (TeamStatisticType)1)).Count);
            // The share download is checked directly by its text and by the length of its image
            // data, 70 bytes.
            var share = await (await ShareRepository.Create(o, null, run)).DownloadShareAsync(ShareType.News, 101, ShareSocialNetwork.All);
            Assert.Equal(("Real beat Barcelona in the Clasico", 70), (share.Text, share.ImageData.Length));
        }

        [Fact]
        public async Task CacheSyncDeletesAndReplacesByHistoryCounter()
        {
            await using var run = await ServerRun.Start();
            var standings = await StandingRepository.Create(run.Options, null, run);
            Assert.Equal(4, (await standings.DownloadStandingsForSeasonAsync(10)).Count);
            var db = run.Db;
            // The cached rows are changed through a second connection to the same file, outside
            // the repository. This sets up three sync cases for the next download.
            var rows = await standings.GetStandingsForSeasonAsync(10);
            var stale = rows.First(i => i.TeamId == 1);
            // Team 1's row gets a HistoryCounter the server never sent, so the download must
            // replace the row and bring back its points.
            stale.HistoryCounter = "old";
            stale.Points = 0;
            var unchanged = rows.First(i => i.TeamId == 2);
            // Team 2's row keeps the server's counter but gets 99 points. Because the counter
            // still matches, the row must be left alone, which shows the sync compares counters
            // and not content.
            unchanged.Points = 99;
            await db.UpdateAsync(stale);
            await db.UpdateAsync(unchanged);
            // Row 799 belongs to season 10 but is not on the server, so the download must delete
            // it.
            await db.InsertAsync(new Standing { Id = 799, SeasonId = 10, HistoryCounter = "gone" });

            await standings.DownloadStandingsForSeasonAsync(10);

            rows = await standings.GetStandingsForSeasonAsync(10);
            // Only the four server ids remain, so row 799 was removed.
            Assert.Equal(new[] { 701, 702, 703, 704 }, rows.Select(i => i.Id).OrderBy(i => i));
            // The value 9 comes from the server and replaces the 0 written above.
            Assert.Equal(9, rows.First(i => i.TeamId == 1).Points);
            // Still 99: the row whose counter matched was not rewritten.
            Assert.Equal(99, rows.First(i => i.TeamId == 2).Points);

            // A like changes the team's HistoryCounter on the server, so the next download replaces the cached row.
            var teams = await TeamRepository.Create(run.Options, null, run);
            // The like count is taken from the server first, so the check below does not depend on
            // a fixed number.
            var likes = (await teams.DownloadForSeasonAsync(10)).First(i => i.Id == 3).LikesCount;
            // true adds one like to team 3. After the call with false, team 4 is expected to read
            // 0 likes.
            await teams.IncrementLikesAsync(3, true);
            await teams.IncrementLikesAsync(4, false);
            await teams.DownloadForSeasonAsync(10);
            // The cached team shows the new count only because the server changed its counter and
            // the download replaced the row.
            Assert.Equal(likes + 1, (await teams.GetAsync(3)).LikesCount);
            Assert.Equal(0, (await teams.GetAsync(4)).LikesCount);

            // The members table holds the app's own club: another club's squad leaves a stored member it lacks in place.
            var members = await TeamMemberRepository.Create(run.Options, null, run);
            // With no club code the download fetches the app's own club, and this count is the
            // baseline.
            var own = (await members.DownloadAllAsync()).Count;
            // Member 999 is stored locally with a counter the server does not know.
            await db.InsertAsync(new TeamMember { Id = 999, HistoryCounter = "own" });
            // The "fcb" download returns as many members as the app's own club.
            Assert.Equal(own, (await members.DownloadAllAsync("fcb")).Count);
            // The cache still holds the club's members plus 999, so the other club's download
            // neither removed nor replaced them.
            Assert.Equal(own + 1, (await members.GetAllAsync()).Count);
        }

        [Fact]
        public async Task HotMatchesAreLatestFinishedThenUpcoming()
        {
            await using var run = await ServerRun.Start();
            var matches = await MatchRepository.Create(run.Options, null, run);

            // The first argument 0 spans every season, as the comment on the sync below also
            // assumes.
            var hot = await matches.DownloadHotMatchesAsync(0, 1);

            // The expected ids are in the server's order, not sorted by id, and the cached read on
            // the next line must give the same order.
            Assert.Equal(new[] { 205, 211, 203, 201, 207, 209, 213 }, hot.Select(i => i.Id));
            Assert.Equal(hot.Select(i => i.Id), (await matches.GetHotMatchesAsync(0, 1)).Select(i => i.Id));
            // For season 10, the entries after the first three are 207, 208, 210 and 209. Since
            // 210 comes before 209, this order is not by id.
            Assert.Equal(new[] { 207, 208, 210, 209 }, (await matches.DownloadHotMatchesAsync(10, 0)).Skip(3).Select(i => i.Id));
            // The server's pick over every season lacks older matches of season 10 that the local pick holds: they stay cached.
            Assert.Equal(10, (await matches.DownloadAllMatchesForSeasonAsync(10)).Count);
            // This sync over every season does not include season 10's older matches, yet they
            // must not be deleted.
            await matches.DownloadHotMatchesAsync(0, 0);
            // All 10 of the season's matches are still cached after the sync.
            Assert.Equal(10, (await matches.GetAllMatchesForSeasonAsync(10)).Count);
            // A single match comes back by id, and 207 is reported as live.
            Assert.Equal(MatchStatus.Live, (await matches.DownloadMatchByIdAsync(207)).Status);
        }

        [Fact]
        public async Task NewsPagesByEndAndFilters()
        {
            await using var run = await ServerRun.Start();
            var news = await NewsRepository.Create(run.Options, null, run);

            // The end date is exclusive, so passing the date of the first page's last item starts
            // the second page at the next older item without repeating 103.
            var first = await news.DownloadDateRangeAsync(DateTime.UtcNow, 4);
            var second = await news.DownloadDateRangeAsync(first.Last().Date, 4);

            // 112 comes before 101, so the pages are ordered by date, newest first, not by id.
            Assert.Equal(new[] { 112, 101, 102, 103 }, first.Select(i => i.Id));
            Assert.Equal(new[] { 104, 105, 106, 107 }, second.Select(i => i.Id));
            // The cache now holds both downloaded pages, and a read of 6 returns their newest six
            // in the same order.
            Assert.Equal(new[] { 112, 101, 102, 103, 104, 105 }, (await news.GetDateRangeAsync(DateTime.UtcNow, 6)).Select(i => i.Id));
            // The team, season and match filters each return only the matching news, and the same
            // item can match several filters.
            Assert.Equal(new[] { 101, 103, 111 }, (await news.DownloadForTeamDateRangeAsync(2, DateTime.UtcNow, 10)).Select(i => i.Id));
            Assert.Equal(new[] { 110 }, (await news.DownloadForSeasonDateRangeAsync(20, DateTime.UtcNow, 10)).Select(i => i.Id));
            Assert.Equal(new[] { 101, 103 }, (await news.DownloadForMatchAllAsync(201)).Select(i => i.Id));
            // News 101 reports 4 comments, the same four that the chat tests page through in news
            // room 101.
            Assert.Equal(4, (await news.DownloadAsync(101)).CommentsCount);
        }

        [Fact]
        public async Task StandingsOfATeamAreItsGroup()
        {
            await using var run = await ServerRun.Start();
            var standings = await StandingRepository.Create(run.Options, null, run);
            // The whole season is synced before the per-team download.
            await standings.DownloadStandingsForSeasonAsync(20);

            // A team's standings are its whole group, not just its own row: team 3 gets all of
            // Group B.
            var group = await standings.DownloadStandingsForSeasonAndTeamAsync(20, 3);

            Assert.Equal(new[] { "Group B" }, group.Select(i => i.GroupName).Distinct());
            // Sorted by rank, the order is team 3, then 2, then 4.
            Assert.Equal(new[] { 3, 2, 4 }, group.OrderBy(i => i.Rank).Select(i => i.TeamId));
            // The ids are compared sorted, so this checks that the cache holds the same rows
            // whatever order it returns them in.
            Assert.Equal(group.Select(i => i.Id).OrderBy(i => i), (await standings.GetStandingsForSeasonAndTeamAsync(20, 3)).Select(i => i.Id).OrderBy(i => i));
        }

        [Fact]
        public async Task VotesCountOnTheServer()
        {
            await using var run = await ServerRun.Start();
            var news = await NewsRepository.Create(run.Options, null, run);

            // Each send returns the answer's new total. A second vote on the same answer gives 97,
            // so the server counts repeated votes.
            Assert.Equal(96, await news.SendPollAnswerToServer(PollType.Feed, 104, 2));
            Assert.Equal(97, await news.SendPollAnswerToServer(PollType.Feed, 104, 2));
            // Only the second answer grew, and the others keep 210 and 60.
            Assert.Equal(new[] { 210, 97, 60 }, PollViewModel.Get((await news.DownloadAsync(104)).Poll).Answers.Select(i => i.Count));
            // PollType selects which kind of poll the id belongs to, so the same call covers match
            // polls and match predictions.
            Assert.Equal(13, await news.SendPollAnswerToServer(PollType.Match, 414, 1));
            Assert.Equal(52, await news.SendPollAnswerToServer(PollType.MatchPrediction, 209, 3));
        }

        [Fact]
        public async Task SessionsOpenAndClose()
        {
            await using var run = await ServerRun.Start();
            var session = new Session(run.Options);

            var opened = await session.GetSessionTokenAsync(AccountProvider.Google, "account", "device", "device2");

            Assert.Equal(ResponseStatus.Success, opened.Status);
            // Logging out a live token succeeds. A second logout of the same token gives null, not
            // an error response.
            Assert.Equal(ResponseStatus.Success, (await session.LogoutUserAsync(opened.Token, "device", "device2")).Status);
            Assert.Null(await session.LogoutUserAsync(opened.Token, "device", "device2"));
            // With no provider and an empty account, the result is null, not a failed response.
            Assert.Null(await session.GetSessionTokenAsync(AccountProvider.None, "", "device", "device2"));
            // Reserved characters reach the server as they are: "fan+1" and "fan 1" are two accounts.
            var plus = await session.GetSessionTokenAsync(AccountProvider.Google, "fan+1", "device", "device2");
            // Two different user ids for the two names, and the same id when "fan+1" signs in
            // again, show that each account maps to one stable user.
            Assert.NotEqual(plus.UserId, (await session.GetSessionTokenAsync(AccountProvider.Google, "fan 1", "device", "device2")).UserId);
            Assert.Equal(plus.UserId, (await session.GetSessionTokenAsync(AccountProvider.Google, "fan+1", "device", "device2")).UserId);
        }
    }
}
