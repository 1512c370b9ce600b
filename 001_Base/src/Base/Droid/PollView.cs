using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;
using Plugin.CurrentActivity;

namespace Base.Droid
{
    /// <summary>
    /// A news poll: one PollAnswerItemView per answer (a vote button, or the result bars once the
    /// poll is answered), the vote count label and the share button of the answered poll.
    /// </summary>
    public class PollView : LinearLayout
    {
        private News _item;
        private PollViewModel _poll;
        private PollType _pollType;
        private TextView _countLabel;
        private ImageView _shareButton;
        private string _screenName;

        public PollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
        }

        public void Initialize(ImageView shareButton, News item, PollViewModel poll, PollType pollType, bool withAnimation, TextView countLabel, string screenName)
        {
            _item = item;
            _poll = poll;
            _pollType = pollType;
            _countLabel = countLabel;
            _screenName = screenName;

            // A recycled row calls this again; the click handler reads the fields bound last.
            if (_shareButton != shareButton)
            {
                _shareButton = shareButton;
                _shareButton.Click += (sender, e) =>
                {
                    var activity = CrossCurrentActivity.Current.Activity as MainActivity;
                    if (activity != null)
                    {
                        var answerId = PollViewModel.GetPollAnswerIdFromSettings(_pollType, _item.Id);
                        var fragment = ShareDialogFragment.NewInstance(ShareType.News, _item.Id, answerId, _screenName);
                        fragment.Show(activity.SupportFragmentManager, BaseActivity.GenerateFragmentTag(fragment));
                    }
                };
            }

            DrawPollData(item, poll, pollType, withAnimation, countLabel);
        }

        /// <summary>
        /// Binds every answer row. The rounding totals of the percentages are carried from one row
        /// to the next. A null label means the one given to Initialize.
        /// </summary>
        public void DrawPollData(News item, PollViewModel poll, PollType pollType, bool withAnimation, TextView countLabel)
        {
            if (ChildCount != poll.Answers.Count)
            {
                RemoveAllViews();
                foreach (var answer in poll.Answers)
                {
                    var answerView = new PollAnswerItemView(Context);
                    answerView.Initialize();
                    AddView(answerView);
                }
            }

            var totalSum = 0f;
            var cnt = 0;
            for (var i = 0; i < poll.Answers.Count; i++)
            {
                var answerView = (PollAnswerItemView)GetChildAt(i);
                // Answer ids are 1-based positions in the list.
                answerView.BindData(item, pollType, poll, poll.Answers[i], i + 1, this, withAnimation, totalSum, cnt);
                totalSum = answerView.TotalSum;
                cnt = answerView.Cnt;
            }

            (countLabel ?? _countLabel).Text = StringUtil.DivideDigits(poll.Answers.Sum(i => i.Count).ToString());
            _shareButton.Visibility = PollViewModel.IsPollAnswered(pollType, item.Id) ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
