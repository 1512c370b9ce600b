/*
 * Shows how a poll's votes split over three match outcomes as three circular gauges with percent
 * labels, a line with the total vote count and, once the user has picked, a sentence naming that
 * pick plus a share button. Initialize inflates the layout and wires the share click once, and
 * BindData needs it first because it uses the found child views. BindData turns vote counts into
 * fractions and passes them, first to third, to CutAwayLastZeroAndCorrectFinalValue. That method
 * keeps a running sum across calls so the third label takes up the rounding leftover.
 */
using System;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Plugin.CurrentActivity;
using GalneVel.Shared;

using Math = System.Math;
using StringBuilder = Android.Text.SpannableStringBuilder;

namespace Base.Droid
{
	public class PredictionResultView : LinearLayout
	{
		/// <summary>
		/// Numbered from 1 to line up with the answerId values 1, 2 and 3 that BindData switches
		/// on.
		/// </summary>
		public enum SelectedAnswer
		{
			FirstAnswer = 1,
			SecondAnswer,
			ThirdAnswer
		}

		private LinearLayout _resultContainer;
		private TextView _predictionCountLine;
		private TextView _predictionAnswerLeft;
		private TextView _predictionAnswerCenter;
		private TextView _predictionAnswerRight;
		private TextView _userPredictionResult;
		private Button _sharePredictionButton;
		private bool _isInitialized;
		private CircleProgressView _circleProgress;
		private CircleProgressView _circleProgress2;
		private CircleProgressView _circleProgress3;
		/// <summary>
		/// Running state of CutAwayLastZeroAndCorrectFinalValue, shared by every call and cleared
		/// after each third call, so the three calls per binding must come in order.
		/// </summary>
		private float _totalSum = 0;
		private int _cnt = 0;
		private float _remain = 0;
		private float _valueWithCorrection = 0;
		/// <summary>
		/// Set by BindData and read later by the share click handler.
		/// </summary>
		private Match _match;
		private int _answerId;

		public PredictionResultView(Context context) : base(context)
		{
		}

		public PredictionResultView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public PredictionResultView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public PredictionResultView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		public PredictionResultView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		/// <summary>
		/// Joins the count, digit-grouped by DivideDigits or, in right-to-left layouts,
		/// DivideOnlyAndroidArabicDigits, with the localized noun form that DateUtility.GetCase
		/// picks for that count.
		/// </summary>
		private string GetLocalizationForPredictionCountLine(int allAnswerCount)
		{
			var language = Device.Instance.Language;
			string answerCountTitle = string.Empty;
			if (!Device.Instance.IsRTL)
				answerCountTitle = string.Format("{0} {1}", allAnswerCount.ToString().DivideDigits(), Localization.Get(DateUtility.GetCase(language, "prediction", allAnswerCount)));
			else
				answerCountTitle = string.Format("{0} {1}", allAnswerCount.ToString().DivideOnlyAndroidArabicDigits(), Localization.Get(DateUtility.GetCase(language, "prediction", allAnswerCount)));

			return answerCountTitle;
		}

		/// <summary>
		/// The _isInitialized guard makes inflating and click wiring happen once, so screenName
		/// from the first call is the one the handler keeps.
		/// </summary>
		public void Initialize(string screenName = "")
		{
			if (!_isInitialized)
			{
				var view = View.Inflate(Context, Resource.Layout.PredictionResultView, this);
				_resultContainer = view.FindViewById<LinearLayout>(Resource.Id.resultContainer);
				_predictionCountLine = view.FindViewById<TextView>(Resource.Id.predictionCount);
				_predictionAnswerLeft = view.FindViewById<TextView>(Resource.Id.predictionAnswerLeft);
				_predictionAnswerCenter = view.FindViewById<TextView>(Resource.Id.predictionAnswerCenter);
				_predictionAnswerRight = view.FindViewById<TextView>(Resource.Id.predictionAnswerRight);
				_userPredictionResult = view.FindViewById<TextView>(Resource.Id.userPredictionResult);
				_sharePredictionButton = view.FindViewById<Button>(Resource.Id.sharePredictionButton);
				_circleProgress = view.FindViewById<CircleProgressView>(Resource.Id.circleView);
				_circleProgress.Initialize();
				_circleProgress2 = view.FindViewById<CircleProgressView>(Resource.Id.circleView2);
				_circleProgress2.Initialize();
				_circleProgress3 = view.FindViewById<CircleProgressView>(Resource.Id.circleView3);
				_circleProgress3.Initialize();
				_sharePredictionButton.Click += (sender, e) =>
				{
					var activity = CrossCurrentActivity.Current.Activity as MainActivity;
					// Sharing opens only when the current activity is a MainActivity and a match
					// with a positive answer id has been bound.
					if (activity != null && _match != null && _answerId > 0)
					{
						var fragment = ShareDialogFragment.NewInstance(ShareType.Prediction, _match.Id, _answerId, screenName);
						fragment.Show(activity.SupportFragmentManager, BaseActivity.GenerateFragmentTag(fragment));
					}
				};
				_isInitialized = true;
			}
		}

		/// <summary>
		/// When no votes exist, only the container is shown and earlier gauges and texts stay as
		/// they were. Otherwise poll.Answers must hold at least three entries, since indices 0 to 2
		/// are read.
		/// </summary>
		public void BindData(Match item, PollType pollType, PollViewModel poll, bool withAnimation, int answerId = 0)
		{
			_match = item;
			_answerId = answerId;
			_resultContainer.Visibility = ViewStates.Visible;

			var answers = new float[poll.Answers.Count];
			int allAnswerCount = poll.Answers.Sum(i => i.Count);
			if (allAnswerCount > 0)
			{
				for (int i = 0; i < poll.Answers.Count; i++)
				{
					// Each count becomes a fraction of the total, e.g. counts 1, 1, 1 give 0.3333
					// each.
					answers[i] = (float)poll.Answers[i].Count / allAnswerCount;
				}

				float answer1F = answers[0];
				float answer2F = answers[1];
				float answer3F = answers[2];

				// The gauge gets the truncated percent, the label gets the corrected text. With
				// 1/3 each, the first two labels read 33%, the rounded sum is 0.99, and the third
				// reads (0.3333 + 0.01) × 100 = 34%.
				_circleProgress.SetProgress((int)(answer1F * 100f), CutAwayLastZeroAndCorrectFinalValue(answer1F), withAnimation);
				_circleProgress2.SetProgress((int)(answer2F * 100f), CutAwayLastZeroAndCorrectFinalValue(answer2F), withAnimation);
				_circleProgress3.SetProgress((int)(answer3F * 100f), CutAwayLastZeroAndCorrectFinalValue(answer3F), withAnimation);
				_predictionCountLine.Text = GetLocalizationForPredictionCountLine(allAnswerCount);
				_predictionAnswerLeft.Text = item.Team1Name;
				_predictionAnswerRight.Text = item.Team2Name;
				_predictionAnswerCenter.Text = Localization.Get("draw");
				// A reused view may hold another pick, so its text, share button and bold team are
				// cleared first.
				_userPredictionResult.Visibility = ViewStates.Gone;
				_sharePredictionButton.Visibility = ViewStates.Gone;
				_predictionAnswerLeft.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
				_predictionAnswerCenter.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
				_predictionAnswerRight.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
				if (answerId != 0)
				{
					_userPredictionResult.Visibility = ViewStates.Visible;
					_sharePredictionButton.Visibility = ViewStates.Visible;
					_sharePredictionButton.Text = Localization.Get("share_with_friends");
					var phrase = Localization.Get("i_predict_team_will_win");
					// The "*" in the phrase marks where the bold team name goes.
					int index = phrase.IndexOf("*", System.StringComparison.Ordinal);
					// 1 is the left team, 2 a draw, 3 the right team, matching the left, center
					// and right labels.
					switch (answerId)
					{
						case 1:
							_predictionAnswerLeft.SetTypeface(Font.RobotoRegular, TypefaceStyle.Bold);
							var sb = new StringBuilder();
							sb.Append(phrase);
							var span1 = new SpannableString(item.Team1Name);
							span1.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, item.Team1Name.Length, default(SpanTypes));

							// Swaps the single "*" character for the bolded team name span.
							sb.Replace(index, index + 1, span1);
							_userPredictionResult.SetText(sb, TextView.BufferType.Spannable);
							break;
						case 2:
							_predictionAnswerCenter.SetTypeface(Font.RobotoRegular, TypefaceStyle.Bold);
							_userPredictionResult.Text = Localization.Get("i_predict_draw");
							break;
						case 3:
							_predictionAnswerRight.SetTypeface(Font.RobotoRegular, TypefaceStyle.Bold);
							var sb2 = new StringBuilder();
							sb2.Append(phrase);
							var span2 = new SpannableString(item.Team2Name);
							span2.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, item.Team2Name.Length, default(SpanTypes));

							sb2.Replace(index, index + 1, span2);
							_userPredictionResult.SetText(sb2, TextView.BufferType.Spannable);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Rounds the fraction to two decimals and formats it as a whole percent. On the third call
		/// of a cycle, when the rounded fractions don't sum to 1, it returns the unrounded fraction
		/// plus the leftover instead, so the three labels add up to about 100%.
		/// </summary>
		private string CutAwayLastZeroAndCorrectFinalValue(float answerOfFloat)
		{
			_cnt++;

			var correctedValueShowingInPercent = Math.Round(answerOfFloat, 2);
			// The "0" format drops decimals, so 0.33 × 100 gives "33".
			var correctedValueShowingInPercentString = string.Format("{0:0}", (correctedValueShowingInPercent * 100));
			_totalSum += (float)correctedValueShowingInPercent;

			if (_cnt == 3)
			{
				_remain = 1 - _totalSum;
				// Cleared before any return so the next binding starts a fresh cycle.
				_totalSum = 0;
				_cnt = 0;
				// A leftover of only float error gives a tiny correction, and the label matches
				// the plain rounding.
				if (!_remain.Equals(0))
				{
					_valueWithCorrection = answerOfFloat + _remain;
					var correctionResultValueString = string.Format("{0:0}%", (_valueWithCorrection * 100));
					_valueWithCorrection = 0;
					_remain = 0;
					return correctionResultValueString;
				}
			}

			return string.Format("{0}%", correctedValueShowingInPercentString);
		}
	}
}
