/*
 * Shows another user's chat message in a list row and passes taps on to callbacks. The constructor
 * looks up the views once, sets their typefaces and mirrors the reply arrow for right-to-left. It
 * also wires click and focus handlers that report the row's LayoutPosition. Bind fills the views
 * from a ChatMessage and keeps it in _message. It then starts DrawLikesCount, which loads the
 * stored like state into _likedThisMessage and styles the likes badge. The likes tap handler reads
 * both fields.
 */
using System;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Square.Picasso;
using GalneVel.Shared;
using Color = Android.Graphics.Color;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;
using Task = System.Threading.Tasks.Task;

namespace Base.Droid
{
	public class ChatFeedIncomingMessageViewHolder : RecyclerView.ViewHolder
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

		public TextView Reply { get; private set; }

		public ImageView ReplyToArrow { get; private set; }

		/// <summary>
		/// The message handlers call listener without a null check, so it must be non-null; the
		/// user-name and likes handlers are attached only when their callbacks are given. Each
		/// handler reads LayoutPosition when it fires, so it reports the row's current position
		/// even after the holder is recycled for another item.
		/// </summary>
		public ChatFeedIncomingMessageViewHolder(View itemView, Action<ClickParameters> listener, Action<ClickParameters> userNameClickListener, Action<ClickParameters, bool> likesClickListener)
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
			Reply = itemView.FindViewById<TextView>(Resource.Id.textViewReply);
			ReplyToArrow = itemView.FindViewById<ImageView>(Resource.Id.imageViewReplyToArrow);

			UserName.SetTypeface(Font.RobotoMedium, TypefaceStyle.Normal);
			LikesCount.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			ReplyToTitle.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			ReplyToMessage.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			Message.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			Date.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
			Reply.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

			if (Device.Instance.IsRightToLeft)
			{
				// Flips the arrow horizontally so it points the other way in right-to-left
				// layouts.
				ReplyToArrow.ScaleX = -1;
			}

			if (likesClickListener != null)
			{
				LikesCount.Click += (sender, e) =>
				{
					// _message stays null until the first Bind, so a likes tap before then does
					// nothing.
					if (_message != null)
					{
						// The callback receives the new liked value; the row shows it once the
						// server took it and the row is bound again (a tap without a session changes nothing).
						likesClickListener(new ClickParameters { Position = LayoutPosition }, !_likedThisMessage);
					}
				};
			}

			if (userNameClickListener != null)
			{
				UserName.Click += (sender, e) =>
				{
					// A tap that ends a text selection in the name is not treated as a click.
					if (UserName != null && UserName.HasSelection)
						return;

					userNameClickListener(new ClickParameters { Position = LayoutPosition });
				};
				UserName.FocusChange += (sender, e) =>
				{
					// Gaining focus also fires the callback, so both a click and a focus change on
					// the name report this row.
					if (e.HasFocus == true)
					{
						userNameClickListener(new ClickParameters { Position = LayoutPosition });
					}
				};
				Reply.Click += (sender, e) =>
				{
					userNameClickListener(new ClickParameters { Position = LayoutPosition });
				};
			}

			Message.Click += (sender, e) =>
			{
				if (Message != null && Message.HasSelection)
					return;

				listener(new ClickParameters { Position = LayoutPosition });
			};
			Message.FocusChange += (sender, e) =>
			{
				if (e.HasFocus == true)
				{
					listener(new ClickParameters { Position = LayoutPosition });
				}
			};
			// Taps on the surrounding container report the row too, with no selection check.
			MessageContainerLayout.Click += (sender, e) =>
			{
				listener(new ClickParameters { Position = LayoutPosition });
			};
			// Tapping the title row or the title text shows or hides the quoted message; each Bind
			// collapses it again.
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
		/// Liked state of the bound message as loaded by DrawLikesCount; the likes tap handler
		/// sends its negation.
		/// </summary>
		private bool _likedThisMessage;
		/// <summary>
		/// Last message passed to Bind. DrawLikesCount compares against it by reference, so a load
		/// that started for an earlier message is not applied.
		/// </summary>
		private ChatMessage _message;
		/// <summary>
		/// message must be non-null. The reply block appears only when ReplyToMessageId is
		/// positive.
		/// </summary>
		public void Bind(ChatMessage message)
		{
			_message = message;
			if (!string.IsNullOrWhiteSpace(message.UserLogoUrl))
			{
				Picasso.With(ProfileImage.Context).Load(message.UserLogoUrl).Into(ProfileImage);
			}
			else
			{
				// A load still pending for the message this row showed before would replace the default image.
				Picasso.With(ProfileImage.Context).CancelRequest(ProfileImage);
				ProfileImage.SetImageResource(Resource.Drawable.ic_player_default);
			}
			UserName.Text = message.UserName;
			Message.Text = message.Text;
			// The date is converted to local time before formatting, and a " ·" separator is
			// appended after it.
			Date.Text = $"{DateUtility.Format(DateUtility.ConvertToLocalTimeZone(message.Date), DateUtility.DateFormat.ChatCommentDate)} ·";

			DrawLikesCount(message.LikeCount);

			if (message.ReplyToMessageId > 0)
			{
				string replyToText = $"{Localization.Get("reply_to_comment_by1")} {message.ReplyTo} {Localization.Get("reply_to_comment_by2")}";
				// IndexOf takes the first ordinal match of the name. With parts "A", "Bo" and "C"
				// the text is "A Bo C", the name starts at 2, and indices 2 to 4 are bold. If the
				// first localized part also held the name, the bold would fall there instead.
				int userNameStartIndex = replyToText.IndexOf(message.ReplyTo, StringComparison.Ordinal);
				var text = new Android.Text.SpannableString(replyToText);
				text.SetSpan(new Android.Text.Style.StyleSpan(TypefaceStyle.Bold), userNameStartIndex, userNameStartIndex + message.ReplyTo.Length, 0);
				ReplyToTitle.SetText(text, TextView.BufferType.Spannable);
				ReplyToMessage.Text = message.ReplyToMessageText;
				ReplyToTitleLayout.Visibility = ViewStates.Visible;
				// The quoted message starts collapsed on every bind, which also resets a toggle
				// made while the holder showed another message.
				ReplyToMessageLayout.Visibility = ViewStates.Gone;
			}
			else
			{
				// Both reply views are hidden for plain messages, so a reused row does not keep
				// the previous reply block.
				ReplyToTitleLayout.Visibility = ViewStates.Gone;
				ReplyToMessageLayout.Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// async void: the count is shown at once, but the liked styling is applied after the
		/// stored like state loads; a load that ends after the holder was rebound to another
		/// message is dropped.
		/// </summary>
		async void DrawLikesCount(int likesCount)
		{
			if (LikesCount != null && _message != null)
			{
				LikesCount.Text = likesCount.ToString();

				var message = _message;
				bool liked;
				try
				{
					var settings = await DbSettingsRepository.Create(C.Instance);
					liked = await settings.GetChatMessageLike(message.Id);
				}
				catch (Exception e)
				{
					// When the load fails, the new count stays shown, but the badge styling and
					// _likedThisMessage keep their previous values.
					ErrorLog.Log(e);
					return;
				}
				if (message != _message)
					return;
				_likedThisMessage = liked;

				// The like icon goes in the start slot: the left slot in left-to-right layouts,
				// the right slot in right-to-left. A 0 leaves a slot empty.
				bool isRightToLeft = LikesCount.LayoutDirection == LayoutDirection.Rtl;
				if (_likedThisMessage)
				{
					LikesCount.SetTextColor(global::Android.Graphics.Color.White);
					LikesCount.SetBackgroundResource(Resource.Drawable.chat_likes_active_bg);
					LikesCount.SetCompoundDrawablesWithIntrinsicBounds(isRightToLeft ? 0 : Resource.Drawable.ic_like_active_12dp, 0, isRightToLeft ? Resource.Drawable.ic_like_active_12dp : 0, 0);
					ViewHelper.TintTextViewDrawables(LikesCount, Color.White);
				}
				else
				{
					// The unliked state uses the primary colour for both the text and the icon
					// tint.
					Color color = GalneVel.Shared.Color.FromResource(Resource.Color.ColorPrimary);
					LikesCount.SetTextColor(color);
					LikesCount.SetBackgroundResource(Resource.Drawable.chat_likes_inactive_bg);
					LikesCount.SetCompoundDrawablesWithIntrinsicBounds(isRightToLeft ? 0 : Resource.Drawable.ic_like_inactive_12dp, 0, isRightToLeft ? Resource.Drawable.ic_like_inactive_12dp : 0, 0);
					ViewHelper.TintTextViewDrawables(LikesCount, color);
				}
			}
		}
	}
}
