/*
 * Renders a match event in the chat list as an icon, a headline with the event label and minute,
 * and a line naming the player with the team or a second player. Bind reads item.Data, picks a
 * branch by ChatSystemDataType, and builds both lines as SpannableStrings. Every branch follows
 * the same steps. It sets the icon, then builds "LABEL minute", colouring and weighting the label
 * and greying the minute. It builds "name (other)" the same way. The time shown is the item's date
 * in local time as hours and minutes.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DateUtility = GalneVel.Shared.DateUtility;
using Localization = GalneVel.Shared.Localization;
using ChatSystemDataType = GalneVel.Shared.ChatSystemDataType;
using ChatMessage = GalneVel.Shared.ChatMessage;
using Color = Android.Graphics.Color;
using TypefaceStyle = Android.Graphics.TypefaceStyle;

namespace Base.Droid
{
	public class ChatSystemNotificationViewHolder : RecyclerView.ViewHolder
	{
		public ImageView Icon { get; private set; }

		public TextView FirstLine { get; private set; }

		public TextView SecondLine { get; private set; }

		public TextView Date { get; private set; }

		public ChatSystemNotificationViewHolder(View itemView) : base(itemView)
		{
			Icon = itemView.FindViewById<ImageView>(Resource.Id.imageViewLogo);
			FirstLine = itemView.FindViewById<TextView>(Resource.Id.textViewFirstLine);
			SecondLine = itemView.FindViewById<TextView>(Resource.Id.textViewSecondLine);
			Date = itemView.FindViewById<TextView>(Resource.Id.textViewDate);

			// These typefaces are the base style; Bind lays span typefaces over parts of each
			// line.
			FirstLine.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			SecondLine.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			Date.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
		}

		/// <summary>
		/// item and item.Data must be non-null. The date is converted to local time and formatted
		/// as hours and minutes.
		/// </summary>
		public void Bind(ChatMessage item)
		{
			Date.Text = DateUtility.Format(DateUtility.ConvertToLocalTimeZone(item.Date), DateUtility.DateFormat.HoursMinutes);
			// The raw number from Data is cast to the enum. The switch has no default branch, so a
			// value without a case leaves the icon and both lines as they were last set on this
			// holder.
			ChatSystemDataType type = (ChatSystemDataType)item.Data.ChatSystemDataType;
			switch (type)
			{
				// Score and OwnGoal share one branch; only the label's localization key differs.
				case ChatSystemDataType.Score:
				case ChatSystemDataType.OwnGoal:
					Icon.SetImageResource(Resource.Drawable.match_comment_goal);
					string goal = Localization.Get(type == ChatSystemDataType.OwnGoal ? "own_goal_dot" : "goal_dot").ToUpper();
					// Minute text: with Minute 45 and MinuteExtra 2 it is "45+2'"; with
					// MinuteExtra 0 or less it is just "45'".
					string goalMinutes = item.Data.MinuteExtra > 0 ? $"{item.Data.Minute}+{item.Data.MinuteExtra}'" : $"{item.Data.Minute}'";
					// One space joins label and minute, and the spans below leave it unstyled. For
					// a 4-character label and "45+2'", the label span is 0 to 4, index 4 is the
					// space, and the grey span runs 5 to 10.
					string goalText = goal + " " + goalMinutes;
					var goalTextSpannable = new Android.Text.SpannableString(goalText);
					// ExclusiveExclusive keeps the spans from spreading over text inserted at
					// their edges.
					goalTextSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.Rgb(76, 217, 100)), 0, goal.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					// A second span on the same range gives the label the medium typeface on top
					// of its colour.
					goalTextSpannable.SetSpan(new CustomTypefaceSpan(Font.RobotoMedium), 0, goal.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					goalTextSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.Rgb(128, 128, 128)), goal.Length + 1, goalText.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					FirstLine.SetText(goalTextSpannable, TextView.BufferType.Spannable);

					string goalByPlayerName = item.Data.PlayerName;
					// The team name is wrapped in parentheses. With player "Ann" and team "Team"
					// the line is "Ann (Team)". The dark medium span covers 0 to 3 and the lighter
					// span 4 to 10.
					string goalByTeamName = string.Format("({0})", item.Data.TeamName);
					string goalByText = goalByPlayerName + " " + goalByTeamName;
					var goalByTextSpannable = new Android.Text.SpannableString(goalByText);
					goalByTextSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.Rgb(0, 0, 0)), 0, goalByPlayerName.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					goalByTextSpannable.SetSpan(new CustomTypefaceSpan(Font.RobotoMedium), 0, goalByPlayerName.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					goalByTextSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.Rgb(178, 178, 178)), goalByPlayerName.Length + 1, goalByText.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					SecondLine.SetText(goalByTextSpannable, TextView.BufferType.Spannable);
					break;
				// Yellow card: same layout as the goal branch, with its own icon, label key and
				// label colour.
				case ChatSystemDataType.YellowCard:
					Icon.SetImageResource(Resource.Drawable.match_comment_yellow_card);
					string yellowCard = Localization.Get("yellow_card").ToUpper();
					// Same minute format as in the goal branch, including the "+extra" form.
					string yellowCardMinutes = item.Data.MinuteExtra > 0 ? $"{item.Data.Minute}+{item.Data.MinuteExtra}'" : $"{item.Data.Minute}'";
					string yellowCardText = yellowCard + " " + yellowCardMinutes;
					var yellowCardSpannable = new Android.Text.SpannableString(yellowCardText);
					yellowCardSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.Rgb(255, 204, 0)), 0, yellowCard.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					yellowCardSpannable.SetSpan(new CustomTypefaceSpan(Font.RobotoMedium), 0, yellowCard.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					yellowCardSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.Rgb(128, 128, 128)), yellowCard.Length + 1, yellowCardText.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					FirstLine.SetText(yellowCardSpannable, TextView.BufferType.Spannable);

					string yellowCardByPlayerName = item.Data.PlayerName;
					string yellowCardByTeamName = string.Format("({0})", item.Data.TeamName);
					string yellowCardByText = yellowCardByPlayerName + " " + yellowCardByTeamName;
					var yellowCardByTextSpannable = new Android.Text.SpannableString(yellowCardByText);
					yellowCardByTextSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.Rgb(0, 0, 0)), 0, yellowCardByPlayerName.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					yellowCardByTextSpannable.SetSpan(new CustomTypefaceSpan(Font.RobotoMedium), 0, yellowCardByPlayerName.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					yellowCardByTextSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.Rgb(178, 178, 178)), yellowCardByPlayerName.Length + 1, yellowCardByText.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					SecondLine.SetText(yellowCardByTextSpannable, TextView.BufferType.Spannable);
					break;
				// Second yellow card: it has its own icon, but its label uses the same
				// localization key and colour as the red-card branch.
				case ChatSystemDataType.SecondYellowCard:
					Icon.SetImageResource(Resource.Drawable.match_comment_second_yellow_card);
					string secondYellowCard = Localization.Get("red_card").ToUpper();
					string secondYellowCardMinutes = item.Data.MinuteExtra > 0 ? $"{item.Data.Minute}+{item.Data.MinuteExtra}'" : $"{item.Data.Minute}'";
					string secondYellowCardText = secondYellowCard + " " + secondYellowCardMinutes;
					var secondYellowCardSpannable = new Android.Text.SpannableString(secondYellowCardText);
					secondYellowCardSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.Rgb(255, 59, 48)), 0, secondYellowCard.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					secondYellowCardSpannable.SetSpan(new CustomTypefaceSpan(Font.RobotoMedium), 0, secondYellowCard.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					secondYellowCardSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.Rgb(128, 128, 128)), secondYellowCard.Length + 1, secondYellowCardText.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					FirstLine.SetText(secondYellowCardSpannable, TextView.BufferType.Spannable);

					string secondYellowCardByPlayerName = item.Data.PlayerName;
					string secondYellowCardByTeamName = string.Format("({0})", item.Data.TeamName);
					string secondYellowCardByText = secondYellowCardByPlayerName + " " + secondYellowCardByTeamName;
					var secondYellowCardByTextSpannable = new Android.Text.SpannableString(secondYellowCardByText);
					secondYellowCardByTextSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.Rgb(0, 0, 0)), 0, secondYellowCardByPlayerName.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					secondYellowCardByTextSpannable.SetSpan(new CustomTypefaceSpan(Font.RobotoMedium), 0, secondYellowCardByPlayerName.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					secondYellowCardByTextSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.Rgb(178, 178, 178)), secondYellowCardByPlayerName.Length + 1, secondYellowCardByText.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					SecondLine.SetText(secondYellowCardByTextSpannable, TextView.BufferType.Spannable);
					break;
				// Red card: same layout as above, with its own icon.
				case ChatSystemDataType.RedCard:
					Icon.SetImageResource(Resource.Drawable.match_comment_red_card);
					string redCard = Localization.Get("red_card").ToUpper();
					string redCardMinutes = item.Data.MinuteExtra > 0 ? $"{item.Data.Minute}+{item.Data.MinuteExtra}'" : $"{item.Data.Minute}'";
					string redCardText = redCard + " " + redCardMinutes;
					var redCardSpannable = new Android.Text.SpannableString(redCardText);
					redCardSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.Rgb(255, 59, 48)), 0, redCard.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					redCardSpannable.SetSpan(new CustomTypefaceSpan(Font.RobotoMedium), 0, redCard.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					redCardSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.Rgb(128, 128, 128)), redCard.Length + 1, redCardText.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					FirstLine.SetText(redCardSpannable, TextView.BufferType.Spannable);

					string redCardByPlayerName = item.Data.PlayerName;
					string redCardByTeamName = string.Format("({0})", item.Data.TeamName);
					string redCardByText = redCardByPlayerName + " " + redCardByTeamName;
					var redCardByTextSpannable = new Android.Text.SpannableString(redCardByText);
					redCardByTextSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.Rgb(0, 0, 0)), 0, redCardByPlayerName.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					redCardByTextSpannable.SetSpan(new CustomTypefaceSpan(Font.RobotoMedium), 0, redCardByPlayerName.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					redCardByTextSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.Rgb(178, 178, 178)), redCardByPlayerName.Length + 1, redCardByText.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					SecondLine.SetText(redCardByTextSpannable, TextView.BufferType.Spannable);
					break;
				// Substitution: the label takes the same dark colour as the name, and the second
				// line names two players instead of a player and a team.
				case ChatSystemDataType.Substitution:
					Icon.SetImageResource(Resource.Drawable.match_comment_substitution);
					string substitution = Localization.Get("substitution").ToUpper();
					string substitutionMinutes = item.Data.MinuteExtra > 0 ? $"{item.Data.Minute}+{item.Data.MinuteExtra}'" : $"{item.Data.Minute}'";
					string substitutionText = substitution + " " + substitutionMinutes;
					var substitutionSpannable = new Android.Text.SpannableString(substitutionText);
					substitutionSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.Rgb(0, 0, 0)), 0, substitution.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					substitutionSpannable.SetSpan(new CustomTypefaceSpan(Font.RobotoMedium), 0, substitution.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					substitutionSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.Rgb(128, 128, 128)), substitution.Length + 1, substitutionText.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					FirstLine.SetText(substitutionSpannable, TextView.BufferType.Spannable);

					string substitutionByPlayerName1 = item.Data.PlayerName;
					// The second player's name sits in the parentheses where the other branches
					// put the team. The spans are still measured from the first name's length.
					string substitutionByPlayerName2 = string.Format("({0})", item.Data.SecondPlayerName);
					string substitutionByText = substitutionByPlayerName1 + " " + substitutionByPlayerName2;
					var substitutionByTextSpannable = new Android.Text.SpannableString(substitutionByText);
					substitutionByTextSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.Rgb(0, 0, 0)), 0, substitutionByPlayerName1.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					substitutionByTextSpannable.SetSpan(new CustomTypefaceSpan(Font.RobotoMedium), 0, substitutionByPlayerName1.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					substitutionByTextSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(Color.Rgb(178, 178, 178)), substitutionByPlayerName1.Length + 1, substitutionByText.Length, Android.Text.SpanTypes.ExclusiveExclusive);
					SecondLine.SetText(substitutionByTextSpannable, TextView.BufferType.Spannable);
					break;
			}
		}
	}
}
