/*
 * Lets the user predict a match winner in a list row, then shows the poll result. Bind reads the
 * match's stored prediction poll. For an unanswered fixture it shows the question, with team one
 * on the left button, draw in the centre and team two on the right; otherwise it hands the poll to
 * PredictionResultView. A button press reports an analytics event, records the vote through
 * AnswerPoll and replaces the question with the result at once. Bind must run before any press,
 * because the press handler uses the match, poll and answer-count flag that Bind sets.
 */
using System;
using Android.Widget;
using Android.Support.V7.Text;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Content;
using Android.Views;
using Android.App;
using GalneVel.Shared;
using Android.Graphics;
using GalneVel.Shared.Models;
using GalneVel.Business;
using System.Linq;

namespace Base.Droid
{
    public class MatchPredictionViewHolder : RecyclerView.ViewHolder
    {
        public FrameLayout PredictionContainer { get; private set; }
        public LinearLayout QuestionContainer { get; private set; }
        public TextView PredictQuestion { get; private set; }
        public ImageButton PredictionButtonLeft { get; private set; }
        public TextView PredictionAnswerL { get; private set; }
        public ImageButton PredictionButtonCenter { get; private set; }
        public TextView PredictionAnswerC { get; private set; }
        public ImageButton PredictionButtonRight { get; private set; }
        public TextView PredictionAnswerR { get; private set; }

        public PredictionResultView PredictionResult { get; private set; }

        /// <summary>
        /// Answer ids double as 1-based positions in the poll's answer list, so the left, centre
        /// and right buttons map to answers one, two and three in that order.
        /// </summary>
        private const int answer1Id = 1;
        private const int answer2Id = 2;
        private const int answer3Id = 3;

        /// <summary>
        /// Set by Bind. While it is false, as before the first Bind, a press hides both the
        /// question and the result instead of voting.
        /// </summary>
        private bool hasRequiredAnswerCount = false;

        private Match _match = null;
        private PollType _pollType;
        private PollViewModel _poll;

        public MatchPredictionViewHolder(View itemView) : base(itemView)
        {
            PredictionContainer = itemView.FindViewById<FrameLayout>(Resource.Id.predictContainer);
            QuestionContainer = itemView.FindViewById<LinearLayout>(Resource.Id.questionContainer);

            PredictQuestion = itemView.FindViewById<TextView>(Resource.Id.predictionQuestion);
            PredictionButtonLeft = itemView.FindViewById<ImageButton>(Resource.Id.predictionButton1);
            PredictionAnswerL = itemView.FindViewById<TextView>(Resource.Id.predictAnswerL);
            PredictionButtonCenter = itemView.FindViewById<ImageButton>(Resource.Id.predictionButton2);
            PredictionAnswerC = itemView.FindViewById<TextView>(Resource.Id.predictAnswerC);
            PredictionButtonRight = itemView.FindViewById<ImageButton>(Resource.Id.predictionButton3);
            PredictionAnswerR = itemView.FindViewById<TextView>(Resource.Id.predictAnswerR);

            PredictionResult = itemView.FindViewById<PredictionResultView>(Resource.Id.predictionResultView);

            PredictionButtonLeft.SetImageResource(Resource.Drawable.ic_predict_vote);
            PredictionButtonCenter.SetImageResource(Resource.Drawable.ic_predict_draw);
            PredictionButtonRight.SetImageResource(Resource.Drawable.ic_predict_vote);

            PredictionButtonLeft.Click += (sender, e) => OnClickPredictionButton(answer1Id);
            PredictionButtonCenter.Click += (sender, e) => OnClickPredictionButton(answer2Id);
            PredictionButtonRight.Click += (sender, e) => OnClickPredictionButton(answer3Id);
        }
        public void Bind(Match item)
        {
            _match = item;
            _pollType = PollType.MatchPrediction;
            _poll = PollViewModel.Get(item.ResultPredictionPoll);
            bool isFixture = item.Status == MatchStatus.Fixture;
            // A recycled row may still show another match's result; only the result branch below
            // shows it again.
            PredictionResult.Visibility = ViewStates.Gone;

            hasRequiredAnswerCount = _poll.Answers.Count == 3;
            if (hasRequiredAnswerCount && !string.IsNullOrEmpty(item.Team1Name) && !string.IsNullOrEmpty(item.Team2Name))
            {
                // A match that is no longer a fixture and has zero votes in total has nothing to
                // show, so the question is hidden and the result stays hidden too.
                if (_poll.Answers.Sum((i) => i.Count) == 0 && !isFixture) QuestionContainer.Visibility = ViewStates.Gone;
                else
                {
                    // The question is asked only when both conditions hold: the poll is not yet
                    // answered for this poll type and match, and the match is still a fixture. An
                    // answered fixture, or any started match with votes, goes to the result
                    // branch.
                    if (!PollViewModel.IsPollAnswered(_pollType, _match.Id) & isFixture)
                    {
                        QuestionContainer.Visibility = ViewStates.Visible;

                        PredictQuestion.Text = Localization.Get("who_will_win").ToUpper();
                        PredictionAnswerL.Text = item.Team1Name;
                        PredictionAnswerR.Text = item.Team2Name;
                        PredictionAnswerC.Text = Localization.Get("draw");
                    }
                    else
                    {
                        if (hasRequiredAnswerCount)
                        {
                            string predictAlias = $"match/{item.Id}/info";
                            PredictionResult.Initialize(predictAlias);
                            // The answer id stored for this match is passed to the result view.
                            // The view is bound with false here, and with true right after a press
                            // in OnClickPredictionButton.
                            int result = PollViewModel.GetPollAnswerIdFromSettings(PollType.MatchPrediction, _match.Id);
                            PredictionResult.BindData(_match, _pollType, _poll,false, result);
                            PredictionResult.Visibility = ViewStates.Visible;
                            QuestionContainer.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            PredictionResult.Visibility = ViewStates.Gone;
                        }
                    }
                }
            }
            else
            {
                QuestionContainer.Visibility = ViewStates.Gone;
            }
        }

        public void OnClickPredictionButton(int answerId)
        {
            if (hasRequiredAnswerCount)
            {
                var answerType = "";
                // The analytics label is relative to the application's own team. If that team is
                // Team2, the right button (answer 3) reports "win" and the left button reports
                // "lose"; the centre button always reports "draw". When the application team is
                // neither side, a left or right press reports an empty label.
                if (_match.ApplicationTeamId == _match.Team1Id && answerId == answer1Id)
                    answerType = "win";
                else if (_match.ApplicationTeamId == _match.Team1Id && answerId == answer3Id)
                    answerType = "lose";
                else if (_match.ApplicationTeamId == _match.Team2Id && answerId == answer3Id)
                    answerType = "win";
                else if (_match.ApplicationTeamId == _match.Team2Id && answerId == answer1Id)
                    answerType = "lose";
                else if (answerId == answer2Id)
                    answerType = "draw";
                YandexMetrikaHelper.ReportEvent("vote", answerType, $"match/{_match.Id}/info");

                // AnswerPoll is not awaited, but it increments the chosen answer's count before
                // its first await. The BindData call below therefore already sees the new vote.
                AnswerPoll(_match, _pollType, _poll, answerId);
                PredictionResult.Initialize($"match/{_match.Id}/info");
                PredictionResult.BindData(_match, _pollType, _poll, true, answerId);
                PredictionResult.Visibility = ViewStates.Visible;
                QuestionContainer.Visibility = ViewStates.Gone;
            }
            else
            {
                QuestionContainer.Visibility = ViewStates.Gone;
                PredictionResult.Visibility = ViewStates.Gone;
            }
        }

        private async void AnswerPoll(Match item, PollType pollType, PollViewModel poll, int answerId)
        {
            // The chosen id is stored first, keyed by poll type and match id, so it is kept even
            // when the poll has no answer at that position.
            PollViewModel.SavePollAnswerIdToSettings(pollType, item.Id, answerId);
            // Skip(answerId - 1) picks the answer at that 1-based position: answer 3 skips two
            // answers and takes the third. If the poll has fewer answers, the result is null and
            // nothing further happens.
            var answer = poll.Answers.Skip(answerId - 1).FirstOrDefault();
            if (answer != null)
            {
                answer.Count++;
                // The updated poll is written back into the match, which is then saved to the
                // local database and afterwards sent to the server, in that order.
                item.ResultPredictionPoll = PollViewModel.Set(poll);
                await (await MatchRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance)).UpdateItemInDb(item);
                await (await NewsRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance)).SendPollAnswerToServer(pollType, item.Id, answerId);
            }
        }
    }
}
