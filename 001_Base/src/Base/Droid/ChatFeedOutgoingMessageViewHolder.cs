/*
 * Shows the user's own chat message in a list row. The constructor looks up the views once, sets
 * their typefaces and mirrors the reply arrow for right-to-left. When a listener is given, it
 * wires the message and container taps to it with the row's current LayoutPosition. Bind writes
 * the message fields straight into the views. Unlike the incoming row, the likes count is plain
 * text, with no stored like state or tap handling, and no separator follows the date. The reply-to
 * block is collapsed on each bind and toggled by tapping its title.
 */
using System;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Square.Picasso;
using GalneVel.Shared;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;
using Task = System.Threading.Tasks.Task;

namespace Base.Droid
{
	public class ChatFeedOutgoingMessageViewHolder : RecyclerView.ViewHolder
	{
		public ImageView ProfileImage { get; private set; }

		public ViewGroup MessageContainerLayout { get; private set; }

		public TextView UserName { get; private set; }

		public TextView LikesCount { get; private set; }

		public ViewGroup ReplyToTitleLayout { get; private set; }

		public ViewGroup ReplyToMessageLayout { get; private set; }

		public TextView ReplyToTitle { get; private set; }

		public TextView ReplyToMessage { get; private set; }

		public TextView Message { get; private set; }

		public TextView Date { get; private set; }

		public ImageView ReplyToArrow { get; private set; }

		/// <summary>
		/// listener may be null; then the message and container get no tap handlers. The reply
		/// toggles are attached in every case.
		/// </summary>
		public ChatFeedOutgoingMessageViewHolder(View itemView, Action<ClickParameters> listener)
			: base(itemView)
		{
			ProfileImage = itemView.FindViewById<ImageView>(Resource.Id.imageViewLogo);
			MessageContainerLayout = itemView.FindViewById<ViewGroup>(Resource.Id.layoutMessageContainer);
			UserName = itemView.FindViewById<TextView>(Resource.Id.textViewUserName);
			LikesCount = itemView.FindViewById<TextView>(Resource.Id.textViewLikesCount);
			ReplyToTitleLayout = itemView.FindViewById<ViewGroup>(Resource.Id.layoutLineReplyToTitle);
			ReplyToMessageLayout = itemView.FindViewById<ViewGroup>(Resource.Id.layoutLineReplyToMessage);
			ReplyToTitle = itemView.FindViewById<TextView>(Resource.Id.textViewReplyToTitle);
			ReplyToMessage = itemView.FindViewById<TextView>(Resource.Id.textViewReplyToMessage);
			Message = itemView.FindViewById<TextView>(Resource.Id.textViewMessage);
			Date = itemView.FindViewById<TextView>(Resource.Id.textViewDate);
			ReplyToArrow = itemView.FindViewById<ImageView>(Resource.Id.imageViewReplyToArrow);

			UserName.SetTypeface(Font.RobotoMedium, TypefaceStyle.Normal);
			LikesCount.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			ReplyToTitle.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			ReplyToMessage.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			Message.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			Date.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

			if (Device.Instance.IsRightToLeft)
			{
				ReplyToArrow.ScaleX = -1;
			}

			if (listener != null)
			{
				Message.Click += (sender, e) =>
				{
					// A tap that ends a text selection in the message is not reported.
					if (Message != null && Message.HasSelection)
						return;

					listener(new ClickParameters { Position = LayoutPosition });
				};
				// Gaining focus also reports the row, alongside the click.
				Message.FocusChange += (sender, e) =>
				{
					if (e.HasFocus == true)
					{
						listener(new ClickParameters { Position = LayoutPosition });
					}
				};
				MessageContainerLayout.Click += (sender, e) =>
				{
					listener(new ClickParameters { Position = LayoutPosition });
				};
			}

			// Shows or hides the quoted message; each Bind collapses it again.
			ReplyToTitleLayout.Click += (sender, e) =>
			{
				ReplyToMessageLayout.Visibility = ReplyToMessageLayout.Visibility == ViewStates.Gone ? ViewStates.Visible : ViewStates.Gone;
			};
			ReplyToTitle.Click += (sender, e) =>
			{
				ReplyToMessageLayout.Visibility = ReplyToMessageLayout.Visibility == ViewStates.Gone ? ViewStates.Visible : ViewStates.Gone;
			};
		}

		/// <summary>
		/// message must be non-null. The reply block appears only when ReplyToMessageId is
		/// positive.
		/// </summary>
		public void Bind(ChatMessage message)
		{
			if (!string.IsNullOrWhiteSpace(message.UserLogoUrl))
			{
				Picasso.With(ProfileImage.Context).Load(message.UserLogoUrl).Into(ProfileImage);
			}
			else
			{
				ProfileImage.SetImageResource(Resource.Drawable.ic_player_default);
			}
			UserName.Text = message.UserName;
			LikesCount.Text = message.LikeCount.ToString();
			Message.Text = message.Text;
			Date.Text = DateUtility.Format(DateUtility.ConvertToLocalTimeZone(message.Date), DateUtility.DateFormat.ChatCommentDate);

			if (message.ReplyToMessageId > 0)
			{
				string replyToText = $"{Localization.Get("reply_to_comment_by1")} {message.ReplyTo} {Localization.Get("reply_to_comment_by2")}";
				// The bold span covers the first ordinal match of the name. With parts "A", "Bo"
				// and "C" the text is "A Bo C", and indices 2 to 4 are bold.
				int userNameStartIndex = replyToText.IndexOf(message.ReplyTo, StringComparison.Ordinal);
				var text = new Android.Text.SpannableString(replyToText);
				text.SetSpan(new Android.Text.Style.StyleSpan(TypefaceStyle.Bold), userNameStartIndex, userNameStartIndex + message.ReplyTo.Length, 0);
				ReplyToTitle.SetText(text, TextView.BufferType.Spannable);
				ReplyToMessage.Text = message.ReplyToMessageText;
				ReplyToTitleLayout.Visibility = ViewStates.Visible;
				// The quoted message starts hidden, which resets any toggle left from the holder's
				// previous item.
				ReplyToMessageLayout.Visibility = ViewStates.Gone;
			}
			else
			{
				// Hidden for non-replies, so a reused row drops the previous reply block.
				ReplyToTitleLayout.Visibility = ViewStates.Gone;
				ReplyToMessageLayout.Visibility = ViewStates.Gone;
			}
		}
	}
}
