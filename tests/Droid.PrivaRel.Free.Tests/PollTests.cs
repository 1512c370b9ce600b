/*
 * Checks the news poll in two ways. The first test runs the app against the test server, taps an
 * answer and checks the shown percentage, the total, the counts the server stored, and that the
 * poll stays answered after a restart. The theory builds a PollView directly from given counts and
 * checks that the rounded whole percentages add up to 100 and that the label shows the sum of the
 * counts.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Widget;
using Base.Droid;
using GalneVel.Shared;
using Xunit;

namespace Droid.PrivaRel.Free.Tests
{
    // News polls: the vote from the feed, and the results the poll shows.
    public class PollTests
    {
        [Fact]
        public async Task VoteOnceIsSentShownInPercentAndRemembered()
        {
            // await using disposes the run when the test ends, including when an assertion fails.
            await using var app = await AppRun.Start();
            app.Do("tap answerButton 2");
            // After the tap the counts are 210, 96 and 60, which sum to 366. The second answer's
            // 96 votes are 26.2%, shown as 26%, and the answer buttons are gone.
            Assert.Contains("[answerTitle] L. Modric" + Environment.NewLine + "   [answerPercent] 26%", app.Screen);
            Assert.Contains("[textViewPollCount] 366", app.Screen);
            Assert.DoesNotContain("[answerButton]", app.Screen);

            var news = Newtonsoft.Json.JsonConvert.DeserializeObject<News>(await new System.Net.Http.HttpClient().GetStringAsync(app.Server.Url + "/news?id=104"));
            // The stored counts are read back over HTTP from the same server, so this checks that
            // the vote was saved and not only drawn.
            Assert.Equal(new[] { 210, 96, 60 }, PollViewModel.Get(news.Poll).Answers.Select(a => a.Count));

            // Started again: the poll stays answered.
            app.Screen = app.Phone.Start();
            Assert.Contains("[answerPercent] 26%", app.Screen);
            Assert.DoesNotContain("[answerButton]", app.Screen);
        }

        [Theory]
        [InlineData(new[] { 1, 1, 1 }, "33% 33% 34%", "3")]
        [InlineData(new[] { 210, 96, 60 }, "57% 26% 17%", "366")]
        [InlineData(new[] { 15, 85 }, "15% 85%", "100")]
        [InlineData(new[] { 27, 0, 73 }, "27% 0% 73%", "100")]
        public void AnsweredPollShowsWholePercentagesAddingUpTo100(int[] counts, string percents, string total)
        {
            Environment.SetEnvironmentVariable("ANDROID_DATA", AppRun.NewData());
            // Saving an answer id for news 7 before the view is built makes it draw results, not
            // buttons. The News passed below has the same id, 7.
            PollViewModel.SavePollAnswerIdToSettings(PollType.Feed, 7, 1);
            var context = Application.Context;
            var view = new PollView(context, null);
            var label = new TextView(context);
            var poll = new PollViewModel { Answers = counts.Select(c => new PollAnswerViewModel { Title = "a", Count = c }).ToList() };
            view.Initialize(new ImageView(context), new News { Id = 7 }, poll, PollType.Feed, false, label, "");

            // Worked case: counts 1, 1 and 1 are 33.3% each, and rounding each one alone would
            // give 99. The expected 33 33 34 puts the missing point on the last answer.
            Assert.Equal(percents, string.Join(" ", Enumerable.Range(0, view.ChildCount).Select(i => view.GetChildAt(i).FindViewById<TextView>(Resource.Id.answerPercent).Text)));
            // The label gets the sum of the counts. For example, 27 + 0 + 73 = 100, and a zero
            // count still takes its place as 0%.
            Assert.Equal(total, label.Text);
        }
    }
}
