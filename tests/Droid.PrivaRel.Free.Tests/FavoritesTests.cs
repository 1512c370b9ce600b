// Favourites (job 17) and the first-run favourites (job 18), then the rule they rest on: favourites are kept as aliases
// and the lists find their teams and tournaments by them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Base.Droid;
using GalneVel.Shared;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Droid.PrivaRel.Free.Tests
{
    public class FavoritesTests
    {
        static readonly string NL = Environment.NewLine;

        [Fact]
        public async Task EditTogglesCompetitionAndTeamAndDoneListsThemAfterARestartToo()
        {
            await using var app = await AppRun.Start();
            Assert.DoesNotContain("1. ", app.Do("drawer", "tap textViewTitle 6"));

            // Edit: the top tournaments; La Liga: itself and its teams, each a toggle.
            Assert.Contains("[textViewTitle] Spain. La Liga", app.Do("menu Edit"));
            app.Do("tap textViewTitle 2", "tap textViewTitle 2", "tap textViewTitle 6");
            Assert.Contains("[textViewTitle] Spain. La Liga" + NL + "   [imageAction] <ic_select_favs_sel>", app.Screen);
            Assert.Contains("[textViewTitle] Real Madrid" + NL + "   [imageAction] <ic_select_favs_sel>", app.Screen);
            Assert.Contains("[textViewTitle] Barcelona" + NL + "   [imageAction] <ic_select_favs>", app.Screen);

            var list = "1. [textViewTitle] Tournaments" + NL + "2. [imageLogo] <https://media.example/c/laliga.png>" + NL + "   [textViewTitle] Spain. La Liga" + NL
                + "3. [textViewTitle] Teams" + NL + "4. [imageLogo] <https://media.example/t/rma.png>" + NL + "   [textViewTitle] Real Madrid";
            Assert.EndsWith(list, app.Do("menu Done").Trim());
            app.Screen = app.Phone.Start();
            Assert.EndsWith(list, app.Do("drawer", "tap textViewTitle 6").Trim());

            // A pull to refresh brings what changed on the server.
            app.Server.App.Services.GetRequiredService<Server.Store>().Team(1)["Name"] = "Real Madrid CF";
            Assert.EndsWith("[textViewTitle] Real Madrid CF", app.Do("refresh").Trim());
        }

        [Fact]
        public async Task FirstRunPicksTeamsThenOpensTheFeed()
        {
            await using var app = await AppRun.Start();
            // This flavour's SetAppOptions gives TaldalinSport. A Complex (then a Competition) flavour's gives that app type
            // instead, and its splash then opens MainActivity, as here.
            ApplicationOptions.Current.AppType = AppTypes.Complex;
            // A tournament not stored yet is looked up on the server, and its teams are listed.
            AndroidHost.Run(() => ((MainActivity)AndroidHost.CurrentActivity).PushFragment(InitialFavoriteTeamsFragment.NewInstance(2), "initial-teams"));
            Assert.Contains("[textView] Bayern", app.Do("screen"));
            void OpenMain() => AndroidHost.Run(() => Application.Context.StartActivity(
                new Intent(Application.Context, typeof(MainActivity)).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask)));
            OpenMain();
            Assert.Contains("[doneButton] Next", app.Do("screen"));

            // Popular teams and the tournaments: Atletico picked, then Real Madrid among La Liga's teams.
            Assert.Contains("1. [textView] Popular teams", app.Do("tap doneButton"));
            Assert.Contains("[textView] Atletico" + NL + "   [imageFav] <ic_select_team_checked_w_22dp>", app.Do("tap textView 2"));
            Assert.Contains("[textView] Spain. La Liga", app.Do("tap textView 10"));
            Assert.Contains("[textView] Real Madrid" + NL + "   [imageFav] <ic_select_team_checked_w_22dp>", app.Do("tap textView 6"));
            // Back to the tournaments: the popular teams stay; Done opens the feed.
            Assert.Contains("[textView] Atletico" + NL + "   [imageFav] <ic_select_team_checked_w_22dp>", app.Do("back"));
            Assert.Contains("[textViewTitle] Real beat Barcelona in the Clasico", app.Do("tap doneButton"));
            Assert.Equal(new[] { "atm", "rma" }, Settings.FavoriteTeams);

            // A Competition app: straight to the teams of the app's season, then Done.
            ApplicationOptions.Current.AppType = AppTypes.Competition;
            Device.Instance.IsOpenedFavoriteTeamsSelection = false;
            OpenMain();
            Assert.Contains("[textViewTopLabel] Choose the clubs you follow", app.Do("screen"));
            Assert.Contains("[textView] Sevilla" + NL + "   [imageFav] <ic_select_team_checked_w_22dp>", app.Do("tap textView 4"));
            Assert.Contains("[textViewTitle] Real beat Barcelona in the Clasico", app.Do("tap doneButton"));
        }

        [Fact]
        public async Task ListsFindTheirTeamsAndTournamentsByTheKeptAliases()
        {
            await using var server = await ServerRun.Start();
            var teams = await TeamRepository.Create(server.Options, null, server);
            var competitions = await CompetitionRepository.Create(server.Options, null, server);
            await teams.DownloadForSeasonAsync(10);
            await competitions.DownloadTopCompetitionsAsync();

            // By name and by the server's order; an alias no longer served is left out.
            var aliases = new List<string> { "rma", "gone", "atm", "laliga", "ccup" };
            Assert.Equal(new[] { "Atletico", "Real Madrid" }, (await teams.GetListByAliasesAsync(aliases)).Select(t => t.Name));
            Assert.Equal(new[] { "La Liga", "Champions Cup" }, (await competitions.GetListByAliasesAsync(aliases)).Select(c => c.Name));
            Assert.Empty(await teams.GetListByAliasesAsync(new List<string>()));
        }
    }
}
