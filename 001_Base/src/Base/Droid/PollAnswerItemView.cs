/*
 * Shows one answer row of a poll attached to a news item, either as a vote button or, once the
 * poll is answered, as a result bar with a percentage. Callers call Initialize once to inflate the
 * layout and wire the button, then BindData per row, passing the running TotalSum and Cnt from row
 * to row so the last row can make the shown percentages add up to 100. A click records the vote
 * through AnswerPoll and asks the owning PollView to redraw the rows with animation.
 */
using Android.Support.Percent;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Linq;
using GalneVel.Shared;

namespace Base.Droid
{
    public class PollAnswerItemView : FrameLayout
    {

        private View _view;
        private bool _isInitialized;

        private Button _answerButton;
        private PercentFrameLayout _layoutAnswered;
        private View _resultBg;
        private ImageView _icAnswerVote;
        private TextView _answerTitle;
        private TextView _answerPercent;

        private GalneVel.Shared.News _item;
        private GalneVel.Shared.PollType _pollType;
        private GalneVel.Shared.PollViewModel _poll;
        private int _answerId;
        private PollView _pollController;

        private float _remain;
        private float _valueWithCorrection;
        private string _result;
        private float _roundedValue;

        /// <summary>
        /// Running sum of rounded answer fractions and count of rows formatted so far for one poll;
        /// BindData seeds them and CutAwayFractionAndCorrectFinalValue advances them.
        /// </summary>
        public float TotalSum { get; private set; }
        public int Cnt { get; private set; }


        public PollAnswerItemView(Android.Content.Context context) : base(context)
        {

        }

        public PollAnswerItemView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {

        }

        public PollAnswerItemView(Android.Content.Context context, IAttributeSet attrs) : base(context, attrs)
        {

        }

        public PollAnswerItemView(Android.Content.Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {

        }

        public PollAnswerItemView(Android.Content.Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {

        }


        public void Initialize()
        {
            // The guard keeps repeated calls from inflating the layout twice and from adding a
            // second click handler to the button.
            if (!_isInitialized)
            {
                _view = Inflate(Context, Resource.Layout.PollAnswerItem, this);
                _answerButton = _view.FindViewById<Button>(Resource.Id.answerButton);
                _layoutAnswered = _view.FindViewById<PercentFrameLayout>(Resource.Id.answerBg);
                _resultBg = _view.FindViewById<View>(Resource.Id.resultBg);
                _icAnswerVote = _view.FindViewById<ImageView>(Resource.Id.icAnswerVote);
                _answerTitle = _view.FindViewById<TextView>(Resource.Id.answerTitle);
                _answerPercent = _view.FindViewById<TextView>(Resource.Id.answerPercent);

                _answerButton.SetTypeface(Font.RobotoCondensedLight, Android.Graphics.TypefaceStyle.Normal);
                _answerTitle.SetTypeface(Font.RobotoCondensedLight, Android.Graphics.TypefaceStyle.Normal);
                _answerPercent.SetTypeface(Font.RobotoCondensedRegular, Android.Graphics.TypefaceStyle.Normal);

                // The handler reads the fields stored by the latest BindData, so BindData must run
                // before the button can be clicked.
                _answerButton.Click += (sender, e) =>
                {
                    // Statements in AnswerPoll before its first await run before it returns here,
                    // so the saved answer id and incremented count are already in place when
                    // DrawPollData redraws.
                    AnswerPoll(_item, _pollType, _poll, _answerId);
                    _pollController.DrawPollData(_item, _poll, _pollType, true, null);
                };

                _isInitialized = true;
            }
        }

        public void BindData(GalneVel.Shared.News item, GalneVel.Shared.PollType pollType, GalneVel.Shared.PollViewModel poll, GalneVel.Shared.PollAnswerViewModel answer, int answerId, PollView pollController, bool withAnimation, float totalSum, int cnt)
        {
            _item = item;
            _pollType = pollType;
            _poll = poll;
            _answerId = answerId;
            _pollController = pollController;
            TotalSum = totalSum;
            Cnt = cnt;

            if (GalneVel.Shared.PollViewModel.IsPollAnswered(pollType, item.Id) == false)
            {
                _layoutAnswered.Visibility = Android.Views.ViewStates.Gone;
                _answerButton.Visibility = Android.Views.ViewStates.Visible;
                _answerButton.Text = answer.Title;
            }
            else
            {
                _layoutAnswered.Visibility = Android.Views.ViewStates.Visible;
                _answerButton.Visibility = Android.Views.ViewStates.Gone;
                _answerTitle.Text = answer.Title;
                var answerPercent = 0f;

                var totalCount = poll.Answers.Sum(i => i.Count);
                if (totalCount > 0)
                {
                    // Fraction between 0 and 1; it stays 0 when nobody has voted, which avoids
                    // dividing by zero.
                    answerPercent = (float)answer.Count / totalCount;
                }

                // This call also sets _roundedValue, which the width code below reads, so it must
                // come first.
                _answerPercent.Text = CutAwayFractionAndCorrectFinalValue(answerPercent);

                if (withAnimation)
                {
                    // Grows the bar from 0 to the final fraction over 700 ms; WidthPercent is a
                    // fraction of the parent PercentFrameLayout's width, so 0.34 fills 34 percent.
                    var anim = Android.Animation.ValueAnimator.OfFloat(0, _roundedValue);
                    anim.Update += (sender, e) =>
                    {
                        var param = (PercentFrameLayout.LayoutParams)_resultBg.LayoutParameters;
                        param.PercentLayoutInfo.WidthPercent = (float)e.Animation.AnimatedValue;
                        _resultBg.LayoutParameters = param;
                    };
                    anim.SetDuration(700);
                    anim.Start();
                }
                else
                {
                    var param = (PercentFrameLayout.LayoutParams)_resultBg.LayoutParameters;
                    param.PercentLayoutInfo.WidthPercent = _roundedValue;
                    _resultBg.LayoutParameters = param;
                }

                // Invisible rather than Gone keeps the icon's space, so rows stay aligned whether
                // or not they hold the user's vote.
                _icAnswerVote.Visibility = answerId == GalneVel.Shared.PollViewModel.GetPollAnswerIdFromSettings(pollType, item.Id)
                    ? ViewStates.Visible
                    : ViewStates.Invisible;

                _resultBg.SetBackgroundResource(Resource.Drawable.poll_answer_percent);

                // Every answer tied for the highest count is highlighted; when one answer holds
                // all votes, a different drawable is used.
                if (answer.Count > 0 && answer.Count == poll.Answers.Max(i => i.Count))
                {
                    var lyBgResId = answer.Count != totalCount
                        ? Resource.Drawable.poll_answer_percent_max
                        : Resource.Drawable.poll_answer_percent_max_allrounds;

                    _resultBg.SetBackgroundResource(lyBgResId);
                }
            }
        }

        private async void AnswerPoll(GalneVel.Shared.News item, GalneVel.Shared.PollType pollType, GalneVel.Shared.PollViewModel poll, int answerId)
        {
            GalneVel.Shared.PollViewModel.SavePollAnswerIdToSettings(pollType, item.Id, answerId);
            // answerId is a 1-based position in Answers, so answer 1 is the first element.
            poll.Answers.Skip(answerId - 1).FirstOrDefault().Count++;
            // The updated poll is written back onto the item before the item is stored and the
            // vote is sent to the server.
            item.Poll = GalneVel.Shared.PollViewModel.Set(poll);
            var newsRepository = await GalneVel.Shared.NewsRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
            await newsRepository.UpdateItemInDb(item);

            await newsRepository.SendPollAnswerToServer(pollType, item.Id, answerId);
        }

        /// <summary>
        /// Rounds a fraction to two decimals and formats it as a whole percentage; on the poll's
        /// last row it adds the rounding remainder so the shown values total 100. With three
        /// answers of 1/3 each, the first two give 0.33 and "33%"; the third sees TotalSum 0.99,
        /// remainder about 0.01, and shows 0.3333 plus 0.01, "34%".
        /// </summary>
        private string CutAwayFractionAndCorrectFinalValue(float answerOfFloat)
        {
            Cnt++;
            _roundedValue = (float)Math.Round(answerOfFloat, 2);

            TotalSum += _roundedValue;

            // Cnt reaching the number of answers marks the last row of this poll.
            if (Cnt == _poll.Answers.Count)
            {
                _remain = 1 - TotalSum;
                if (!_remain.Equals(0f))
                {
                    // The remainder is added to the unrounded fraction, and the bar width below
                    // uses this corrected value too.
                    _valueWithCorrection = answerOfFloat + _remain;
                    _result = String.Format("{0:0}%", _valueWithCorrection * 100);

                    _roundedValue = _valueWithCorrection;
                    // State is cleared here so the next poll bound with these views starts from
                    // zero.
                    _remain = 0;
                    _valueWithCorrection = 0;
                    TotalSum = 0;
                    Cnt = 0;
                    return _result;
                }
            }
            _result = String.Format("{0:0}%", _roundedValue * 100);
            return _result;
        }
    }
}
