using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Base.Droid;
using GalneVel.Shared;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Droid.PrivaRel.Free.Tests
{
	// The match centre (job 9), the season's matches (job 10), and the rules they rest on.
	public class MatchTests
	{
		static async Task<List<PollAnswerViewModel>> Answers(AppRun app, string route, int id, string key)
		{
			var json = JToken.Parse(await new HttpClient().GetStringAsync(app.Server.Url + route));
			var item = json is JArray list ? list.First(i => (int)i["Id"] == id) : json;
			return PollViewModel.Get((string)item[key]).Answers;
		}

		[Fact]
		public async Task MatchCentreShowsLiveAndUpcomingMatchesAndCountsVotes()
		{
			await using var app = await AppRun.Start();
			var screen = app.Do("tap textViewTeam1Title 4");
			Assert.Contains("Real Madrid - Sevilla", screen);
			Assert.Contains("[autoUpdateProgressBar]", screen);
			Assert.Contains("K. Mbappe", screen);
			Assert.Contains("M. Ortega", screen);
			screen = app.Do("tab 2", "tap answerButton1");
			Assert.Contains("Real keep the ball.", screen);
			Assert.Contains("[autoUpdateProgressBar] (progress", screen);
			Assert.Contains("[answerInPercent1] 76%", screen);
			Assert.Equal(13, (await Answers(app, "/match/207/textbroadcast", 414, "Poll"))[0].Count);
			Assert.Contains("I. Rakitic", app.Do("tab 3"));
			Assert.Contains("[textViewLeft] 61%", app.Do("tab 4"));
			// Back from a drawer page builds the match centre's tabs again.
			screen = app.Do("drawer", "tap textViewTitle 3", "back");
			Assert.Contains("[tabs] *<ic_match_info_44dp>* | <ic_broadcast_44dp>", screen);
			Assert.DoesNotContain("error:", screen);

			screen = app.Do("back", "tap textViewTeam1Title 5");
			Assert.Contains("Barcelona - Atletico", screen);
			Assert.Contains("C. Moreno", screen);
			Assert.DoesNotContain("[autoUpdateProgressBar]", screen);
			Assert.Contains("I predict a draw", app.Do("tap predictionButton2"));
			Assert.Equal(10, (await Answers(app, "/matches/208", 208, "ResultPredictionPoll"))[1].Count);
			screen = app.Do("tab 2");
			Assert.Contains("[textViewTime]", screen);
			Assert.Contains("Will Barcelona score first?", screen);
			// The second button of a poll with a middle answer votes for the last answer it shows.
			app.Do("tap answerButton2 2");
			Assert.Equal(new[] { 6, 2, 5 }, (await Answers(app, "/match/208/textbroadcast", 422, "Poll")).Select(a => a.Count));
		}

		[Fact]
		public async Task SeasonListsEachRoundsMatchesFromTheCurrentRound()
		{
			await using var app = await AppRun.Start();
			var screen = app.Do("drawer", "tap textViewTitle 2", "screen");
			Assert.Contains("*Matchday 4*", screen);
			Assert.Contains("Sevilla", screen);
			screen = app.Do("tab 1", "tap textViewTeam1Title 2");
			Assert.Contains("Real Madrid - Barcelona", screen);
			Assert.Contains("Match finished", screen);
			Assert.Contains("[percentCircleProgress] 18%", screen);
			Assert.Contains("J. Alvarez", screen);
			Assert.Contains("[toolbar] Matches", app.Do("back"));
		}

		// A match row bound again shows only its new match: the scorers and the winner's bold of the last one go.
		[Fact]
		public void MatchRowBoundAgainKeepsNothingOfTheLastMatch()
		{
			Options();
			var row = new MatchUnitItemViewHolder(Android.Views.LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.MatchUnitItem, null, false), p => { });
			row.Bind(new Match { Team1Id = 1, Team2Id = 2, Goals1 = 1, Status = MatchStatus.Played }, activity: new Android.Support.V4.App.FragmentActivity(),
				goalMatchEvents: new List<MatchEvent> { new MatchEvent { TeamId = 1, Title1 = "K. Mbappe", Minute = 12 } });
			Assert.Equal(Android.Views.ViewStates.Visible, row.MatchScorerContainer.Visibility);
			Assert.Equal(Android.Graphics.TypefaceStyle.Bold, row.Team1Title.Typeface.Style);
			row.Bind(new Match { Team1Id = 3, Team2Id = 4, Goals1 = 2, Goals2 = 2, Status = MatchStatus.Played });
			Assert.Equal(Android.Views.ViewStates.Gone, row.MatchScorerContainer.Visibility);
			Assert.Equal(Android.Graphics.TypefaceStyle.Normal, row.Team1Title.Typeface.Style);
		}

		// The app's options and device without a server, for the rules below.
		static void Options()
		{
			Environment.SetEnvironmentVariable("ANDROID_DATA", AppRun.NewData());
			ApplicationOptions.Current = new ApplicationOptions(new List<string> { "en" }, AppTypes.Club, false, 0,
				"", "1.0", "rma", "http://127.0.0.1:9", "", "", "", "Test", "Test");
			Device.Initialize(ApplicationOptions.Current);
		}

		// Live pages refresh themselves while the match runs and for three hours after its kick-off once played.
		[Theory]
		[InlineData(MatchStatus.Live, 60, true)]
		[InlineData(MatchStatus.Played, 170, true)]
		[InlineData(MatchStatus.Played, 190, false)]
		[InlineData(MatchStatus.Fixture, -60, false)]
		[InlineData(MatchStatus.Suspended, 60, false)]
		public void LivePagesAutoUpdateWhileTheMatchIsOn(int status, int minutesSinceKickOff, bool updates)
		{
			Options();
			var match = new Match { Status = status, Date = DateTime.UtcNow.AddMinutes(-minutesSinceKickOff) };
			foreach (var page in new[] { typeof(SharedMatchEventsFragment), typeof(SharedMatchBroadcastFragment), typeof(SharedMatchLineupsFragment), typeof(SharedMatchStatsFragment) })
				Assert.Equal(updates, page.GetMethod("IsAutoUpdateAllowed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Activator.CreateInstance(page), new object[] { match }));
		}

		// A load that fails (here the stored data cannot be read) lets no error out and leaves the page free to load again;
		// a page paused while its automatic download runs does not start its countdown again (its next visit does).
		[Fact]
		public async Task LivePagesLoadAgainAfterAFailureAndStayStillWhenPaused()
		{
			var flags = BindingFlags.NonPublic | BindingFlags.Instance;
			foreach (var broken in new[] { true, false })
			{
				Options();
				C.Initialize(ApplicationOptions.Current, Device.Instance);
				if (broken)
					File.WriteAllText(C.Instance.GetDbPath(), "not a database");
				foreach (var page in new[] { typeof(SharedMatchEventsFragment), typeof(SharedMatchBroadcastFragment), typeof(SharedMatchLineupsFragment), typeof(SharedMatchStatsFragment) })
				{
					var fragment = Activator.CreateInstance(page);
					var timer = new System.Timers.Timer();
					page.GetField("_autoUpdateTimer", flags).SetValue(fragment, timer);
					if (broken)
						await (Task)page.GetMethod("LoadData", flags).Invoke(fragment, new object[] { true, true });
					else
						page.GetMethod("AutoUpdateTimerElapsed", flags).Invoke(fragment, new object[] { null, null });
					for (var i = 0; i < 50 && (bool)page.GetField("_loadingNow", flags).GetValue(fragment); i++)
						await Task.Delay(20);
					await Task.Delay(100);
					Assert.False((bool)page.GetField("_loadingNow", flags).GetValue(fragment));
					Assert.False(timer.Enabled);
				}
			}
		}

		// Opened while the API is out of reach, the live pages keep their match and show what they have, and draw again once it
		// answers; line-ups of a match gone from storage still show.
		[Fact]
		public async Task LivePagesOutlastAFailedDownload()
		{
			await using var app = await AppRun.Start();
			ApplicationOptions.Current.ApiUrl = "http://127.0.0.1:9";
			foreach (var command in new[] { "tap textViewTeam1Title 4", "tab 2", "refresh", "tab 3", "refresh" })
				Assert.DoesNotContain("error:", app.Do(command));
			ApplicationOptions.Current.ApiUrl = app.Server.Url;
			var screen = app.Do("refresh");
			Assert.Contains("[textViewTeam1Title] Real Madrid", screen);
			Assert.Contains("T. Courtois", screen);
			Assert.DoesNotContain("error:", screen);
			await new SQLite.SQLiteAsyncConnection(C.Instance.GetDbPath()).DeleteAsync<Match>(207);
			screen = app.Do("tab 6", "tab 3");
			Assert.Contains("T. Courtois", screen);
			Assert.DoesNotContain("error:", screen);
		}

		// Newest first while the match is on, oldest first once it is long over; the bet offer leads, the countdown comes before kick-off.
		[Theory]
		[InlineData(MatchStatus.Live, 60, null, "1,9")]
		[InlineData(MatchStatus.Played, 120, null, "1,9")]
		[InlineData(MatchStatus.Played, 300, "https://bets.example", "14,9,1")]
		[InlineData(MatchStatus.Fixture, -60, "https://bets.example", "14,1,9,13")]
		public void BroadcastOrderFollowsTheMatchState(int status, int minutesSinceKickOff, string betUrl, string types)
		{
			Options();
			var match = new Match { Status = status, Date = DateTime.UtcNow.AddMinutes(-minutesSinceKickOff), BetUrl = betUrl };
			var incidents = new List<MatchBroadcast>
			{
				new MatchBroadcast { Type = (int)MatchBroadcastType.FirstHalf, Date = match.Date },
				new MatchBroadcast { Type = (int)MatchBroadcastType.Goal, Date = match.Date.AddMinutes(30) },
			};
			var adapter = new MatchIncidentsAdapter(match, incidents, null);
			Assert.Equal(types, string.Join(",", Enumerable.Range(0, adapter.ItemCount).Select(i => adapter.Find(i).Type)));
		}

		// The labels always add up to 100%, the last one taking the rounding remainder: the prediction's three, a broadcast poll's two.
		[Theory]
		[InlineData("1 1 1", "33% 33% 34%")]
		[InlineData("120 40 65", "53% 18% 29%")]
		[InlineData("67 67 66", "34% 34% 32%")]
		[InlineData("1 0 0", "100% 0% 0%")]
		[InlineData("3 7", "30% 70%")]
		[InlineData("2 1", "67% 33%")]
		public void PollPercentagesAddUpToAHundred(string counts, string labels)
		{
			var n = counts.Split(' ').Select(float.Parse).ToArray();
			object view = n.Length == 3 ? new PredictionResultView(null) : new BinaryPollAnswerItemView(null);
			var label = view.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance).First(m => m.Name.StartsWith("CutAway"));
			Assert.Equal(labels, string.Join(" ", n.Select(c => label.Invoke(view, new object[] { c / n.Sum() }))));
		}

		static Android.Views.View Inflate(int layout) => Android.Views.LayoutInflater.From(Android.App.Application.Context).Inflate(layout, null, false);

		static bool Shown(Android.Views.View view) => view.Visibility == Android.Views.ViewStates.Visible;

		// A row bound again for another match shows that match's venue and referee only, and none without both teams.
		[Theory]
		[InlineData("Atletico", "Estadi del Mar", null, "Estadi del Mar")]
		[InlineData("Atletico", null, "C. Moreno", "C. Moreno")]
		[InlineData("Atletico", null, null, "")]
		[InlineData(null, "Estadi del Mar", "C. Moreno", "")]
		public void RecycledInfoRowShowsOnlyTheNewMatchsVenueAndReferee(string team2, string venue, string referee, string shown)
		{
			Options();
			var row = new MatchInfoItemViewHolder(Inflate(Resource.Layout.MatchInfoItem));
			row.Bind(new Match { Team1Name = "Real Madrid", Team2Name = "Sevilla", VenueName = "Estadio Central", RefereeName = "M. Ortega" });
			row.Bind(new Match { Team1Name = "Barcelona", Team2Name = team2, VenueName = venue, RefereeName = referee });
			Assert.Equal(shown, string.Join(" ", new[] { row.CurrentVenue, row.CurrentReferee }.Where(v => Shown(row.MatchInfoContainer) && Shown(v)).Select(v => v.Text)));
		}

		// A row that showed a match's prediction result, bound again for a match to vote on or without votes, hides that result.
		[Theory]
		[InlineData(MatchStatus.Fixture)]
		[InlineData(MatchStatus.Played)]
		public void RecycledPredictionRowDropsTheOldResult(int status)
		{
			Options();
			var row = new MatchPredictionViewHolder(Inflate(Resource.Layout.MatchPredictionUnit));
			const string poll = "{\"Answers\":[{\"Title\":\"1\",\"Count\":COUNT},{\"Title\":\"X\",\"Count\":0},{\"Title\":\"2\",\"Count\":0}]}";
			row.Bind(new Match { Id = 1, Status = MatchStatus.Played, Team1Name = "Real Madrid", Team2Name = "Sevilla", ResultPredictionPoll = poll.Replace("COUNT", "5") });
			Assert.True(Shown(row.PredictionResult) && Shown(row.PredictionResult.FindViewById(Resource.Id.resultContainer)));
			row.Bind(new Match { Id = 2, Status = status, Team1Name = "Barcelona", Team2Name = "Atletico", ResultPredictionPoll = poll.Replace("COUNT", "0") });
			Assert.False(Shown(row.PredictionResult) && Shown(row.PredictionResult.FindViewById(Resource.Id.resultContainer)));
		}

		// The countdown row's timer carries one handler, however often and by whichever list the row is bound.
		[Fact]
		public void CountdownRowTicksOnceHoweverOftenItIsBound()
		{
			Options();
			var match = new Match { Status = MatchStatus.Fixture, Date = DateTime.UtcNow.AddHours(2) };
			var first = new MatchIncidentsAdapter(match, new List<MatchBroadcast>(), null);
			var second = new MatchIncidentsAdapter(match, new List<MatchBroadcast>(), null);
			var row = (MatchItemIncidentCountdownViewHolder)first.OnCreateViewHolder(new Android.Support.V7.Widget.RecyclerView(Android.App.Application.Context), first.GetItemViewType(0));
			first.OnBindViewHolder(row, 0);
			first.OnBindViewHolder(row, 0);
			second.OnBindViewHolder(row, 0);
			row.Timer.Stop();
			var handlers = (Delegate)typeof(System.Timers.Timer).GetField("_onIntervalElapsed", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(row.Timer);
			Assert.Single(handlers.GetInvocationList());
		}
	}
}
