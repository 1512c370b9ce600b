/*
 * Most tests start the app against its test server with AppRun.Start, drive it through app.Do
 * commands (drawer taps, tabs, menu items, back) and assert on the screen text each command
 * returns. Screens the drawer cannot reach are pushed onto MainActivity on the UI thread through
 * AndroidHost.Run, and private fields are read by reflection. Two tests run without the app: one
 * builds SharedStandingsAdapter from rows in memory, the other talks to ServerRun through
 * TeamRepository alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Base.Droid;
using GalneVel.Shared;
using Xunit;

namespace Droid.PrivaRel.Free.Tests
{
	// Standings, teams, a team, the competition, player statistics and the club roster (drawer rows 3, 4, 9, 5, 8, 7).
	public class TeamsTests
	{
		[Fact]
		public async Task StandingsShowEveryGroup()
		{
			await using var app = await AppRun.Start();
			var screen = app.Do("drawer", "tap textViewTitle 3");
			Assert.Contains("== MainActivity: Groups", screen);
			// Juventus must sit between the Group A and Group B headers. A positive goal
			// difference shows its plus sign.
			Assert.True(screen.IndexOf("Group A") < screen.IndexOf("Juventus") && screen.IndexOf("Juventus") < screen.IndexOf("Group B"));
			Assert.Contains("[textViewDifference] +2", screen);
		}

		[Fact]
		public async Task TeamsFollowSendsALikeAndATapOpensTheTeam()
		{
			await using var app = await AppRun.Start();
			// Following the second team shows the notification icon. The refresh then shows the
			// count with a space between thousands, and the team page shows the same count.
			app.Do("drawer", "tap textViewTitle 4", "tap imageFav 2");
			Assert.Contains("<ic_notifications_white_24dp>", app.Screen);
			Assert.Contains("[textViewFavCount] 1 311", app.Do("refresh"));
			var screen = app.Do("tap textViewTeamName 2");
			Assert.Contains("[toolbar] Barcelona", screen);
			Assert.Contains("[textViewFavBtn] 1 311", screen);
		}

		[Fact]
		public async Task TeamShowsItsTabsAndFollowToggles()
		{
			await using var app = await AppRun.Start();
			app.Do("drawer", "tap textViewTitle 9");
			// Each tap toggles the follow, so the count goes from 1 520 to 1 521 and back.
			Assert.Contains("[textViewFavBtn] 1 521", app.Do("tap textViewFavBtn"));
			Assert.Contains("[textViewFavBtn] 1 520", app.Do("tap textViewFavBtn"));
			Assert.Contains("Matchday 1", app.Do("tab 2"));
			Assert.Contains("[textViewPoints] 9", app.Do("tab 3"));
			var screen = app.Do("tab 4");
			Assert.True(screen.IndexOf("Goalkeepers") < screen.IndexOf("T. Courtois") && screen.IndexOf("Forwards") < screen.IndexOf("K. Mbappe"));
		}

		// Left before the team is read: the screen no longer there builds no pages.
		[Fact]
		public async Task TeamLeftBeforeItLoadsBuildsNoPages()
		{
			await using var app = await AppRun.Start();
			var team = TeamItemFragment.NewInstance(1);
			// PushFragment runs on the UI thread, and Back follows at once, before the team's data
			// arrives.
			AndroidHost.Run(() => ((MainActivity)AndroidHost.CurrentActivity).PushFragment(team, "team-1"));
			AndroidHost.Back();
			Assert.DoesNotContain("error:", app.Do("screen"));
			// The private _adapter is read by reflection; it stays null when no pages are built.
			Assert.Null(typeof(TeamItemFragment).GetField("_adapter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(team));
		}

		[Fact]
		public async Task CompetitionTabsSpinnerAndSeasonMenu()
		{
			await using var app = await AppRun.Start();
			var screen = app.Do("drawer", "tap textViewTitle 5");
			Assert.Contains("[toolbar] La Liga", screen);
			// The selected tab is the one wrapped in asterisks.
			Assert.Contains("[tabs] *<ic_match_44dp>* | <ic_trophy_44dp> | <ic_tables_44dp> | <ic_stats_44dp>", screen);
			Assert.Contains("[spinner] Matchday 4", app.Do("tab 2"));
			// The spinner's second entry switches the statistics type. The season menu item then
			// reloads the competition, whose standings show 88 points.
			app.Do("tab 4", "tap spinner 2");
			Assert.Contains("J. Bellamy", app.Screen);
			Assert.Contains("[textViewPoints] 88", app.Do("menu La Liga 2024/25", "tab 3"));
		}

		// The Champions Cup has goals only: assists show none, not the goals left from before.
		[Fact]
		public async Task CompetitionTypeWithoutRowsShowsNoneOfThePreviousType()
		{
			await using var app = await AppRun.Start();
			AndroidHost.Run(() => ((MainActivity)AndroidHost.CurrentActivity).PushFragment(CompetitionFragment.NewInstance(20), "competition-20"));
			Assert.Contains("K. Mbappe", app.Do("screen", "tab 4"));
			Assert.DoesNotContain("K. Mbappe", app.Do("tap spinner 2"));
		}

		[Fact]
		public async Task PlayerStatsHaveThreeTypes()
		{
			await using var app = await AppRun.Start();
			var screen = app.Do("drawer", "tap textViewTitle 8");
			// Drawer row 8 opens the first statistics type with no spinner; tabs 2 and 3 show the
			// other two types.
			Assert.Contains("[textViewCount] 4+1", screen);
			Assert.DoesNotContain("[spinner]", screen);
			Assert.Contains("J. Bellamy", app.Do("tab 2"));
			Assert.Contains("S. Ramos", app.Do("tab 3"));
		}

		[Fact]
		public async Task RosterOpensAProfileItsPhotosAndBiography()
		{
			await using var app = await AppRun.Start();
			Assert.Contains("[textView] Goalkeepers", app.Do("drawer", "tap textViewTitle 7"));
			var screen = app.Do("tap textView 2");
			Assert.Contains("[textViewPlayerType] Coach", screen);
			Assert.Contains("[textViewBornValue] 10.06.1959", screen);
			Assert.Contains("[textViewCountryValue] Italy", screen);
			Assert.Contains("[textViewHeightValue] 179", screen);
			// The second image opens the gallery. Back returns to the profile, whose Wikipedia
			// menu opens the biography link in a web view.
			Assert.Contains("== GalleryActivity", app.Do("tap imageView 2"));
			Assert.Contains("[webView] <https://wiki.example/ancelotti>", app.Do("back", "menu Wikipedia"));
			// No biography, no menu item.
			Assert.DoesNotContain("menu: Wikipedia", app.Do("back", "back", "tap textView 3"));

			// A member not stored: an empty profile, whose menu takes a tap too.
			AndroidHost.Run(() => ((MainActivity)AndroidHost.CurrentActivity).PushFragment(TeamMemberFragment.NewInstance(999), "member-999"));
			Assert.DoesNotContain("error:", app.Do("screen"));
			Assert.DoesNotContain("error:", app.Do("menu Wikipedia"));
		}

		// The club's group comes first, the others by name; rows keep their rank order.
		[Fact]
		public void OwnGroupFirst()
		{
			Environment.SetEnvironmentVariable("ANDROID_DATA", AppRun.NewData());
			// ApplicationTeamId 1 marks team 1 as the club's, which puts its group B first.
			Standing Row(string group, int team, int rank) => new Standing { GroupName = group, TeamId = team, Rank = rank, ApplicationTeamId = 1 };
			var adapter = new SharedStandingsAdapter(new List<Standing> { Row("C", 5, 1), Row("B", 2, 1), Row("A", 3, 1), Row("B", 1, 2) });
			// Entity is a group name for a header and a Standing for a row. Mapping both to text
			// gives B, 2, 1, A, 3, C, 5.
			var rows = Enumerable.Range(0, adapter.ItemCount).Select(i => adapter.Find(i).Entity).Select(e => e as string ?? ((Standing)e).TeamId.ToString());
			Assert.Equal(new[] { "B", "2", "1", "A", "3", "C", "5" }, rows);
		}

		// A like and its withdrawal leave the count where it was; a withdrawal never takes it below zero.
		[Fact]
		public async Task LikesNeverGoBelowZero()
		{
			await using var run = await ServerRun.Start();
			var teams = await TeamRepository.Create(run.Options, null, run);
			// This first download stores season 10's teams, so GetAsync can read team 4.
			await teams.DownloadForSeasonAsync(10);
			// The stored count, then the server's.
			async Task<int[]> Likes(int change)
			{
				// True sends a like; false withdraws it.
				await teams.IncrementLikesAsync(4, change > 0);
				return new[] { (await teams.GetAsync(4)).LikesCount, (await teams.DownloadForSeasonAsync(10)).Single(t => t.Id == 4).LikesCount };
			}
			// Starting from 0, a like gives 1 and a withdrawal gives 0. A second withdrawal keeps
			// 0 on both sides.
			Assert.Equal(new[] { 1, 1 }, await Likes(1));
			Assert.Equal(new[] { 0, 0 }, await Likes(-1));
			Assert.Equal(new[] { 0, 0 }, await Likes(-1));
		}
	}
}
