/*
 * Shows a two-choice poll for one broadcast item. Before the user votes, it shows two buttons
 * titled with the first and last answers. After voting, it shows each side's share as a percentage
 * label and as a bar whose width follows that share. Initialize must run once before BindData,
 * which stores the item, poll and parent controller that the button handlers later use. A click
 * records the vote through AnswerPoll and then asks the parent BinaryPollView to rebind, which
 * brings this view back through BindData in its answered state, animated. The percentage labels
 * come from a helper that keeps state across its two calls per bind so that the pair can add up to
 * 100%.
 */
using System;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.Percent;
using Android.Util;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;
using System.Linq;

namespace Base.Droid
{
    public class BinaryPollAnswerItemView : FrameLayout
    {
        /// <summary>
        /// Answer ids are 1-based and also index the answers list: answer N is found by skipping N
        /// - 1 entries. The second button stands for the last answer, so its id is the answer count.
        /// </summary>
        private const int Answer1Id = 1;

        private View _view;

        /// <summary>
        /// Set at the end of Initialize, so repeated calls neither inflate the layout again nor
        /// attach a second set of click handlers.
        /// </summary>
        private bool _isInitialized;

        private LinearLayout _layoutButtons;

        private Button _answerButton1;
        private Button _answerButton2;

        private PercentFrameLayout _layoutAnswered1;
        private PercentFrameLayout _layoutAnswered2;

        private View _resultBg1;
        private View _resultBg2;

        private ImageView _icAnswerVote1;
        private ImageView _icAnswerVote2;

        private TextView _answerTitle1;
        private TextView _answerTitle2;

        private TextView _answerInPercent1;
        private TextView _answerInPercent2;

        /// <summary>
        /// These are set by every BindData call and read by the button handlers, so a click acts on
        /// the most recently bound item, not on whatever was bound when Initialize ran.
        /// </summary>
        private MatchBroadcast _item;
        private Match _match;
        private PollType _pollType;
        private PollViewModel _poll;
        private BinaryPollView _pollController;

        public BinaryPollAnswerItemView(Context context) : base(context)
        {
        }

        public BinaryPollAnswerItemView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public BinaryPollAnswerItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public BinaryPollAnswerItemView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public BinaryPollAnswerItemView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        /// <summary>
        /// Inflates the layout into this view, caches its children and wires the two buttons.
        /// BindData uses these cached views, so this must be called first.
        /// </summary>
        public void Initialize()
        {
            if (!_isInitialized)
            {
                _view = Inflate(Context, Resource.Layout.BinaryPollAnswerItem, this);

                _layoutButtons = _view.FindViewById<LinearLayout>(Resource.Id.layoutButtons);

                _answerButton1 = _view.FindViewById<Button>(Resource.Id.answerButton1);
                _answerButton2 = _view.FindViewById<Button>(Resource.Id.answerButton2);

                _layoutAnswered1 = _view.FindViewById<PercentFrameLayout>(Resource.Id.answersLayout1);
                _layoutAnswered2 = _view.FindViewById<PercentFrameLayout>(Resource.Id.answersLayout2);

                _resultBg1 = _view.FindViewById<View>(Resource.Id.resultBg1);
                _resultBg2 = _view.FindViewById<View>(Resource.Id.resultBg2);

                _icAnswerVote1 = _view.FindViewById<ImageView>(Resource.Id.icAnswerVote1);
                _icAnswerVote2 = _view.FindViewById<ImageView>(Resource.Id.icAnswerVote2);

                _answerTitle1 = _view.FindViewById<TextView>(Resource.Id.answerTitle1);
                _answerTitle2 = _view.FindViewById<TextView>(Resource.Id.answerTitle2);

                _answerInPercent1 = _view.FindViewById<TextView>(Resource.Id.answerInPercent1);
                _answerInPercent2 = _view.FindViewById<TextView>(Resource.Id.answerInPercent2);
                _answerButton1.SetTypeface(Font.RobotoCondensedLight, TypefaceStyle.Normal);
                _answerButton2.SetTypeface(Font.RobotoCondensedLight, TypefaceStyle.Normal);
                _answerTitle1.SetTypeface(Font.RobotoCondensedLight, TypefaceStyle.Normal);
                _answerTitle2.SetTypeface(Font.RobotoCondensedLight, TypefaceStyle.Normal);
                _answerInPercent1.SetTypeface(Font.RobotoCondensedRegular, TypefaceStyle.Normal);
                _answerInPercent2.SetTypeface(Font.RobotoCondensedRegular, TypefaceStyle.Normal);

                // The rebind right after AnswerPoll sees the new vote because AnswerPoll saves the
                // answer id and increments the count before its first await. The database write
                // and the server call finish later, after this handler has returned.
                _answerButton1.Click += (sender, e) =>
                {
                    AnswerPoll(_item, _pollType, _poll, Answer1Id);
                    _pollController.BindData(_item, _match, withAnimation: true);
                };

                _answerButton2.Click += (sender, e) =>
                {
                    AnswerPoll(_item, _pollType, _poll, _poll.Answers.Count);
                    _pollController.BindData(_item, _match, withAnimation: true);
                };

                _isInitialized = true;
            }
        }

        /// <summary>
        /// With one answer, the first and last answers are the same object, so both sides show it.
        /// With no answers nothing is changed, and the view keeps whatever it showed before.
        /// </summary>
        public void BindData(MatchBroadcast item, Match match, PollType pollType, PollViewModel poll, BinaryPollView pollController, bool withAnimation)
        {
            _item = item;
            _match = match;
            _pollType = pollType;
            _poll = poll;
            _pollController = pollController;

            var firstAnswer = poll.Answers.FirstOrDefault();
            var lastAnswer = poll.Answers.LastOrDefault();

            if (firstAnswer != null && lastAnswer != null)
            {
                if (!PollViewModel.IsPollAnswered(pollType, item.Id))
                {
                    _layoutButtons.Visibility = ViewStates.Visible;

                    _layoutAnswered1.Visibility = ViewStates.Gone;
                    _layoutAnswered2.Visibility = ViewStates.Gone;

                    _answerButton1.Text = firstAnswer.Title;
                    _answerButton2.Text = lastAnswer.Title;
                }
                else
                {
                    _layoutButtons.Visibility = ViewStates.Gone;

                    _layoutAnswered1.Visibility = ViewStates.Visible;
                    _layoutAnswered2.Visibility = ViewStates.Visible;

                    _answerTitle1.Text = firstAnswer.Title;
                    _answerTitle2.Text = lastAnswer.Title;

                    float answerOfFloat1 = 0;
                    float answerOfFloat2 = 0;
                    // The total includes any answers between the first and last, so the two shares
                    // add to less than 1 when middle answers hold votes. The guard keeps both
                    // shares at 0 when there are no votes instead of dividing by zero. Example:
                    // counts 3 and 1 give 0.75 and 0.25.
                    var totalSum = poll.Answers.Sum(i => i.Count);
                    if (totalSum > 0)
                    {
                        answerOfFloat1 = (float) firstAnswer.Count / totalSum;
                        answerOfFloat2 = (float) lastAnswer.Count / totalSum;
                    }

                    // These two calls must stay paired and in this order. The helper counts its
                    // calls and applies its correction only on the second one, which it treats as
                    // the last answer.
                    _answerInPercent1.Text = CutAwayFractionAndCorrectFinalValue(answerOfFloat1);
                    _answerInPercent2.Text = CutAwayFractionAndCorrectFinalValue(answerOfFloat2);

                    // Bar widths use the share rounded to two places, a fraction from 0 to 1, so
                    // 0.754 becomes 0.75 and the bar spans 75% of its parent.
                    float roundedAnswer1 = (float)Math.Round(answerOfFloat1, 2);
                    float roundedAnswer2 = (float)Math.Round(answerOfFloat2, 2);


                    if (withAnimation)
                    {
                        // Each bar grows from 0 to its share over 700 ms. The layout parameters
                        // are assigned back on every frame so that the view lays out again with
                        // the new width.
                        var answerOfpercent1 = ValueAnimator.OfFloat(0, roundedAnswer1);
                        answerOfpercent1.Update += (sender, e) =>
                        {
                            var param = (PercentFrameLayout.LayoutParams)_resultBg1.LayoutParameters;
                            param.PercentLayoutInfo.WidthPercent = (float)e.Animation.AnimatedValue;
                            _resultBg1.LayoutParameters = param;
                        };
                        answerOfpercent1.SetDuration(700);
                        answerOfpercent1.Start();

                        var answerOfpercent2 = ValueAnimator.OfFloat(0, roundedAnswer2);
                        answerOfpercent2.Update += (sender, e) =>
                        {
                            var param = (PercentFrameLayout.LayoutParams) _resultBg2.LayoutParameters;
                            param.PercentLayoutInfo.WidthPercent = (float)e.Animation.AnimatedValue;
                            _resultBg2.LayoutParameters = param;
                        };
                        answerOfpercent2.SetDuration(700);
                        answerOfpercent2.Start();
                    }
                    else
                    {
                        var param = (PercentFrameLayout.LayoutParams)_resultBg1.LayoutParameters;
                        param.PercentLayoutInfo.WidthPercent = roundedAnswer1;
                        _resultBg1.LayoutParameters = param;

                        var param2 = (PercentFrameLayout.LayoutParams)_resultBg2.LayoutParameters;
                        param2.PercentLayoutInfo.WidthPercent = roundedAnswer2;
                        _resultBg2.LayoutParameters = param2;
                    }

                    // Only the side whose id matches the stored answer shows the vote icon. If the
                    // stored id belongs to a middle answer, neither icon shows.
                    _icAnswerVote1.Visibility = (PollViewModel.GetPollAnswerIdFromSettings(pollType, item.Id) == Answer1Id ? ViewStates.Visible : ViewStates.Invisible);
                    _icAnswerVote2.Visibility = (PollViewModel.GetPollAnswerIdFromSettings(pollType, item.Id) == poll.Answers.Count ? ViewStates.Visible : ViewStates.Invisible);

                    // When both sides have votes, both bars get the normal background and the
                    // larger one (the first on a tie) gets the highlighted one. Otherwise, a side
                    // holding every vote gets the all-rounds background; with no votes at all, the
                    // first count equals the zero total, so the first side gets it.
                    if (firstAnswer.Count != 0 && lastAnswer.Count != 0)
                    {
                        _resultBg1.SetBackgroundResource(Resource.Drawable.poll_answer_percent);
                        _resultBg2.SetBackgroundResource(Resource.Drawable.poll_answer_percent);

                        if (firstAnswer.Count >= lastAnswer.Count)
                        {
                            _resultBg1.SetBackgroundResource(Resource.Drawable.poll_answer_percent_max);
                        }
                        else
                        {
                            _resultBg2.SetBackgroundResource(Resource.Drawable.poll_answer_percent_max);
                        }
                    }
                    else
                    {
                        if (firstAnswer.Count == totalSum)
                        {
                            _resultBg1.SetBackgroundResource(Resource.Drawable.poll_answer_percent_max_allrounds);
                        }
                        else if (lastAnswer.Count == totalSum)
                        {
                            _resultBg2.SetBackgroundResource(Resource.Drawable.poll_answer_percent_max_allrounds);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records the vote in settings, in the in-memory poll and on the item, then saves the item
        /// to the database and sends the answer to the server. The id selects the answer by
        /// position, so id N increments entry N. Being async void, it lets the caller continue at
        /// the first await.
        /// </summary>
        private async void AnswerPoll(MatchBroadcast item, PollType pollType, PollViewModel poll, int answerId)
        {
            PollViewModel.SavePollAnswerIdToSettings(pollType, item.Id, answerId);

            poll.Answers.Skip(answerId - 1).FirstOrDefault().Count++;
            item.Poll = PollViewModel.Set(poll);

            var broadcastRepository = await BroadcastRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
            await broadcastRepository.UpdateItemInDb(item);

            var newsRepository = await NewsRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
            await newsRepository.SendPollAnswerToServer(pollType, item.Id, answerId);
        }

        //Для корректного отображения вычисления десятичных чисел каждого ответа.
        private float _totalSum;
        private float _shareSum;
        private int _cnt;
        private float _roundedValue;
        private float _remain;
        private float _valueWithCorrection;
        /// <summary>
        /// Turns a share into a whole-percent label, e.g. 0.754 gives "75%". The fields above carry
        /// the rounded and unrounded sums from the first call of a pair to the second. On the
        /// second call, if the unrounded shares add to 1 but the rounded ones do not, the second
        /// label is shifted by the difference so that the pair shows 100% in total.
        /// </summary>
        private string CutAwayFractionAndCorrectFinalValue(float answerOfFloat)
        {
            _cnt++;
            _roundedValue = (float)Math.Round(answerOfFloat, 2);
            _totalSum += _roundedValue;
            _shareSum += answerOfFloat;
            if (_cnt == 2)
            {
                // _remain is how far the rounded pair falls short of, or goes over, 1. It is added
                // to the unrounded second share before formatting.
                _remain = 1 - _totalSum;
                // When the rounded pair already adds to 1 no correction is made and the counters
                // are just reset; nor when the two shares are not all the votes (middle answers
                // hold some, or there are none), as each side then shows its own share.
                if (!_remain.Equals(0) && Math.Round(_shareSum, 2) == 1)
                {
                    _valueWithCorrection = answerOfFloat + _remain;
                    // {0:0} rounds to a whole number, so 0.6667 times 100 shows as "67%".
                    string valueInPercents = string.Format("{0:0}%", _valueWithCorrection * 100);
                    // Every field is cleared before returning so that the next bind starts a fresh
                    // pair.
                    _valueWithCorrection = 0; _remain = 0; _totalSum = 0; _shareSum = 0; _cnt = 0;
                    return valueInPercents;
                }
                _totalSum = 0; _shareSum = 0; _cnt = 0;
            }
            // Zero votes give "0%" for both sides, as the shares then add to 0, not 1; the first
            // call returns here before any correction.
            return string.Format("{0:0}%", _roundedValue * 100);
        }
    }
}
