/*
 * Shows a two-answer poll attached to a match broadcast as an Android view. Initialize inflates
 * the layout once and looks up the container, labels and answer item, so it has to run before
 * BindData is given a non-null item, because BindData reads those fields. BindData hides the whole
 * view when the item is null. Otherwise it shows the poll only when the broadcast has a title,
 * shows the total vote count, and hands drawing of the answers to the answer item.
 */
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;

namespace Base.Droid
{
    public class BinaryPollView : LinearLayout
    {
        LinearLayout _binaryPollContainer;
        BinaryPollAnswerItemView _answerItem;
        TextView _pollTitleLabel;
        TextView _pollCountLabel;

        /// <summary>
        /// Makes repeated Initialize calls harmless, so the layout is never inflated a second time
        /// into this view.
        /// </summary>
        private bool _isInitialized;

        public BinaryPollView(Context context) : base(context)
        {
        }

        public BinaryPollView(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public BinaryPollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public BinaryPollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public BinaryPollView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        public void Initialize()
        {
            if (!_isInitialized)
            {
                // Passing this as the root attaches the inflated views to this view, so the
                // lookups below search this view's children.
                var view = Inflate(this.Context, Resource.Layout.BinaryPollView, this);

                _binaryPollContainer = view.FindViewById<LinearLayout>(Resource.Id.binaryPollContainer);
                _answerItem = view.FindViewById<BinaryPollAnswerItemView>(Resource.Id.answerItem);
                _pollTitleLabel = view.FindViewById<TextView>(Resource.Id.textViewPollTitle);
                _pollCountLabel = view.FindViewById<TextView>(Resource.Id.textViewPollCount);

                // The answer item has its own one-time setup, which must finish before its
                // BindData is called.
                _answerItem.Initialize();

                _isInitialized = true;
            }
        }

        public void BindData(MatchBroadcast item, Match match, bool withAnimation = false)
        {
            if (item == null)
            {
                this.Visibility = ViewStates.Gone;
                return;
            }

            this.Visibility = ViewStates.Visible;

            var voteType = PollType.Match;

            var poll = PollViewModel.Get(item.Poll);

            if (!string.IsNullOrEmpty(item.PollTitle))
            {
                _binaryPollContainer.Visibility = ViewStates.Visible;
                _pollTitleLabel.Text = item.PollTitle;

                // The total is the sum of every answer's count; for example, answers with 12 and
                // 30 votes show 42.
                var votedCount = poll.Answers.Sum(i => i.Count);
                if (!Device.Instance.IsRTL)
                {
                    _pollCountLabel.Text = votedCount.ToString().DivideDigits();
                }
                else
                {
                    _pollCountLabel.Text = votedCount.ToString().DivideOnlyAndroidArabicDigits();
                }

                _answerItem.BindData(item, match, voteType, poll, this, withAnimation);
                return;
            }

            // Without a title, only the poll container is hidden and this view stays visible.
            _binaryPollContainer.Visibility = ViewStates.Gone;
        }

        public void Hide() => Visibility = ViewStates.Gone;
    }
}
