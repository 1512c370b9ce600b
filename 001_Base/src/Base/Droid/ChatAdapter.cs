/*
 * Turns a list of chat messages into the rows of an Android RecyclerView, adding day headers and
 * an optional "new messages" marker, and builds the matching view holders. Each row is a
 * ChatListItem whose CellStyle also serves as the RecyclerView view type, so GetItemViewType,
 * OnCreateViewHolder and OnBindViewHolder must agree on the style and on the display type fixed at
 * construction. After the constructor, every method that edits the row list tells RecyclerView the
 * exact insert, remove or change once the list is updated. The constructor and each AddMessage
 * save the id of the last message row on a pool thread. Clicks on incoming rows are passed on as
 * events that carry the row position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Square.Picasso;
using GalneVel.Shared;

namespace Base.Droid
{
    /// <summary>
    /// One adapter row. Entity depends on CellStyle: a local DateTime for DateHeader, a ChatMessage
    /// for message and notification rows, and null for the NewMessages marker.
    /// </summary>
    public class ChatListItem
    {
        public ChatCellStyle CellStyle { get; set; }

        public object Entity { get; set; }
    }

    public class LikesClickEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the row position that the holder read from LayoutPosition at click time.
        /// </summary>
        public ClickParameters ClickParameters { get; set; }
        /// <summary>
        /// Passed through unchanged from the feed holder's likes callback.
        /// </summary>
        public bool IsLiked { get; set; }
    }

    public class ChatAdapter : RecyclerView.Adapter
    {
        public event EventHandler<ClickParameters> ItemClick;
        public event EventHandler<ClickParameters> ItemUsernameClick;
        public event EventHandler<LikesClickEventArgs> ItemLikesClick;
        public event EventHandler NewMessagesItemVisible;

        /// <summary>
        /// Row list in display order, oldest first. An index here is the RecyclerView adapter
        /// position.
        /// </summary>
        private readonly List<ChatListItem> _items;
        /// <summary>
        /// Fixed for the adapter's life. It decides whether day headers are created and which
        /// holder classes are inflated.
        /// </summary>
        private ChatDisplayType _chatDisplayType;
        private ChatRoomType _chatRoomType;
        /// <summary>
        /// Used with _chatRoomType only as the key under which the last seen message id is stored.
        /// </summary>
        private int _chatRoomItemId;

        public ChatAdapter(IList<ChatMessage> messages, ChatDisplayType chatDisplayType, ChatRoomType chatRoomType, int chatRoomItemId)
        {
            _items = new List<ChatListItem>();
            _chatDisplayType = chatDisplayType;
            _chatRoomType = chatRoomType;
            _chatRoomItemId = chatRoomItemId;

            // A null or empty list leaves the adapter empty and skips saving a last seen id.
            if (messages == null || !messages.Any())
            {
                return;
            }

            // Sorting by Date puts each day's header directly above that day's first message,
            // because a header is added only the first time its day value appears.
            messages = messages.OrderBy(i => i.Date).ToList();

            var dateHeaders = new List<int>();

            foreach (var message in messages)
            {
                if (_chatDisplayType == ChatDisplayType.Messages)
                {
                    var localTime = DateUtility.ConvertToLocalTimeZone(message.Date);
                    // Packs the local calendar day into one integer. For example, day 5 of month 3
                    // gives year×10000 + 305. Two times on the same local day get the same value,
                    // and different days cannot collide because month×100+day stays below 10000.
                    var value = localTime.Year * 10000 + localTime.Month * 100 + localTime.Day;

                    if (!dateHeaders.Contains(value))
                    {
                        dateHeaders.Add(value);
                        _items.Add(new ChatListItem
                        {
                            CellStyle = ChatCellStyle.DateHeader,
                            Entity = localTime
                        });
                    }
                }

                // Message types other than Notification and Message keep the Default style, which
                // OnCreateViewHolder turns into an empty view.
                var style = ChatCellStyle.Default;

                if (message.Type == ChatMessageType.Notification)
                {
                    style = ChatCellStyle.Notification;
                }

                if (message.Type == ChatMessageType.Message)
                {
                    style = IsOutgoingMessage(message) ? ChatCellStyle.OutgoingMessage : ChatCellStyle.IncomingMessage;
                }

                _items.Add(new ChatListItem
                {
                    CellStyle = style,
                    Entity = message
                });
            }

            // Runs after all rows are built so that the newest message row is the one recorded.
            SaveLastSeenMessage();
        }

        public override int GetItemViewType(int position)
        {
            // Find returns null past the end. Unknown then makes OnCreateViewHolder fall through
            // to an empty view.
            var item = Find(position);

            if (item == null)
            {
                return (int)ChatCellStyle.Unknown;
            }

            return (int)item.CellStyle;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The view type is the int cast of CellStyle from GetItemViewType, so the cast
            // restores the style.
            var itemStyle = (ChatCellStyle)viewType;

            switch (itemStyle)
            {
                // The holder class depends on the display type as well as the style.
                // OnBindViewHolder casts with the same pairing, so both switches must change
                // together.
                case ChatCellStyle.IncomingMessage:
                    if (_chatDisplayType == ChatDisplayType.Messages)
                    {
                        return new ChatIncomingMessageViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ChatUnitIncoming, parent, false), OnClick, OnUsernameClick);
                    }
                    else if (_chatDisplayType == ChatDisplayType.Comments)
                    {
                        return new ChatFeedIncomingMessageViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ChatUnitFeedIncoming, parent, false), OnClick, OnUsernameClick, OnLikesClick);
                    }
                    // A display type that is neither Messages nor Comments gets a blank
                    // placeholder view.
                    return new DefaultEmptyViewHolder(new View(parent.Context));

                case ChatCellStyle.OutgoingMessage:
                    if (_chatDisplayType == ChatDisplayType.Messages)
                    {
                        return new ChatOutgoingMessageViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ChatUnitOutgoing, parent, false));
                    }
                    else if (_chatDisplayType == ChatDisplayType.Comments)
                    {
                        // The second argument is the click callback. Null means outgoing feed rows
                        // raise no adapter events.
                        return new ChatFeedOutgoingMessageViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ChatUnitFeedOutgoing, parent, false), null);
                    }
                    return new DefaultEmptyViewHolder(new View(parent.Context));

                case ChatCellStyle.Notification:
                    return new ChatSystemNotificationViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ChatUnitNotification, parent, false));

                case ChatCellStyle.DateHeader:
                    return new ChatDateHeaderViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ChatUnitDateHeader, parent, false));

                case ChatCellStyle.NewMessages:
                    return new ChatNewMessagesViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ChatUnitNewMessages, parent, false));
            }

            return new DefaultEmptyViewHolder(new View(parent.Context));
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Each branch binds only when the holder has the class expected for this style and
            // display type and the entity is a ChatMessage. Otherwise the row is left as last
            // bound.
            var item = Find(position);

            if (item == null)
            {
                return;
            }

            switch (item.CellStyle)
            {
                case ChatCellStyle.IncomingMessage:
                    if (_chatDisplayType == ChatDisplayType.Messages)
                    {
                        var incomingHolder = holder as ChatIncomingMessageViewHolder;
                        var message = item.Entity as ChatMessage;

                        if (message != null)
                        {
                            incomingHolder.Bind(message);
                        }
                    }
                    else if (_chatDisplayType == ChatDisplayType.Comments)
                    {
                        var feedIncomingHolder = holder as ChatFeedIncomingMessageViewHolder;
                        var message = item.Entity as ChatMessage;

                        if (message != null)
                        {
                            feedIncomingHolder.Bind(message);
                        }
                    }
                    break;

                case ChatCellStyle.OutgoingMessage:
                    if (_chatDisplayType == ChatDisplayType.Messages)
                    {
                        var outgoingHolder = holder as ChatOutgoingMessageViewHolder;
                        var message = item.Entity as ChatMessage;

                        if (message != null)
                        {
                            outgoingHolder.Bind(message);
                        }
                    }
                    else if (_chatDisplayType == ChatDisplayType.Comments)
                    {
                        var feedOutgoingHolder = holder as ChatFeedOutgoingMessageViewHolder;
                        var message = item.Entity as ChatMessage;

                        if (message != null)
                        {
                            feedOutgoingHolder.Bind(message);
                        }
                    }
                    break;

                case ChatCellStyle.Notification:
                    {
                        var notificationHolder = holder as ChatSystemNotificationViewHolder;
                        var message = item.Entity as ChatMessage;

                        if (message != null)
                        {
                            notificationHolder.Bind(message);
                        }
                    }
                    break;

                case ChatCellStyle.DateHeader:
                    {
                        var dateHeaderHolder = holder as ChatDateHeaderViewHolder;
                        // Unboxing assumes every DateHeader row stores a DateTime, which every
                        // place that adds a header does.
                        var date = (DateTime)item.Entity;
                        dateHeaderHolder.Bind(date);
                    }
                    break;

                case ChatCellStyle.NewMessages:
                    // Raised each time RecyclerView binds the marker row. Rebinding after
                    // scrolling raises it again, so handlers must tolerate repeats.
                    OnNewMessagesItemVisible(EventArgs.Empty);
                    break;
            }
        }

        public override int ItemCount
        {
            get { return _items.Count; }
        }

        public ChatListItem Find(int position)
        {
            // Walks the list to the position. A position at or past the end yields null.
            return _items.Skip(position).FirstOrDefault();
        }

        public ChatListItem FindFirstMessageItem()
        {
            // Skips day headers and the new-messages marker and returns the oldest real row, or
            // null if there is none.
            return _items.FirstOrDefault(i => i.CellStyle == ChatCellStyle.IncomingMessage || i.CellStyle == ChatCellStyle.OutgoingMessage || i.CellStyle == ChatCellStyle.Notification);
        }

        public ChatListItem FindLastMessageItem()
        {
            return _items.LastOrDefault(i => i.CellStyle == ChatCellStyle.IncomingMessage || i.CellStyle == ChatCellStyle.OutgoingMessage || i.CellStyle == ChatCellStyle.Notification);
        }

        public int GetNewMessagesItemPosition()
        {
            // The marker is only ever appended by AddNewMessagesItem, which adds it only when none
            // exists, so at most one is present.
            var item = _items.LastOrDefault(i => i.CellStyle == ChatCellStyle.NewMessages);

            if (item != null)
            {
                return _items.IndexOf(item);
            }

            // -1 means no marker is in the list.
            return -1;
        }

        public int GetMessagePosition(int messageId)
        {
            // Matches on Id and takes the last match. Headers and the marker never hold a
            // ChatMessage, so they are skipped. Returns -1 when no row has that id.
            var item = _items.LastOrDefault(i => i.Entity is ChatMessage && ((ChatMessage)i.Entity).Id == messageId);

            if (item != null)
            {
                return _items.IndexOf(item);
            }

            return -1;
        }

        /// <summary>
        /// Appends the marker after the current last row, so later AddMessage rows appear below it.
        /// Does nothing if a marker already exists.
        /// </summary>
        public void AddNewMessagesItem()
        {
            var item = _items.LastOrDefault(i => i.CellStyle == ChatCellStyle.NewMessages);

            if (item == null)
            {
                _items.Add(new ChatListItem
                {
                    CellStyle = ChatCellStyle.NewMessages,
                    Entity = null
                });

                NotifyItemInserted(_items.Count - 1);
            }
        }

        /// <summary>
        /// Removes the marker and reports its position, so rows below it shift up by one.
        /// </summary>
        public void RemoveNewMessagesItem()
        {
            var item = _items.LastOrDefault(i => i.CellStyle == ChatCellStyle.NewMessages);

            if (item != null)
            {
                var position = _items.IndexOf(item);
                _items.RemoveAt(position);
                NotifyItemRemoved(position);
            }
        }

        public void AddMessage(ChatMessage message)
        {
            // Only the newest header is compared, because a new message is always appended at the
            // end of the list. In Comments mode no header is added.
            if (_chatDisplayType == ChatDisplayType.Messages)
            {
                var dateHeader = _items.LastOrDefault(i => i.CellStyle == ChatCellStyle.DateHeader);

                // When the list has no header yet, the message's day starts one. This is the case
                // for an adapter built from an empty list.
                if (dateHeader == null)
                {
                    var localTime = DateUtility.ConvertToLocalTimeZone(message.Date);

                    _items.Add(new ChatListItem
                    {
                        CellStyle = ChatCellStyle.DateHeader,
                        Entity = localTime
                    });

                    NotifyItemInserted(_items.Count - 1);
                }
                else
                {
                    var localTime = DateUtility.ConvertToLocalTimeZone(message.Date);
                    var dateValue = localTime.Year * 10000 + localTime.Month * 100 + localTime.Day;

                    var storedDate = (DateTime)dateHeader.Entity;
                    var storedValue = storedDate.Year * 10000 + storedDate.Month * 100 + storedDate.Day;

                    // A new header is added only when the message falls on a different local day
                    // than the last header.
                    if (dateValue != storedValue)
                    {
                        _items.Add(new ChatListItem
                        {
                            CellStyle = ChatCellStyle.DateHeader,
                            Entity = localTime
                        });

                        NotifyItemInserted(_items.Count - 1);
                    }
                }
            }

            // Appended rows are always Incoming or Outgoing. A notification passed here is not
            // given the Notification style.
            var style = IsOutgoingMessage(message) ? ChatCellStyle.OutgoingMessage : ChatCellStyle.IncomingMessage;

            _items.Add(new ChatListItem
            {
                CellStyle = style,
                Entity = message
            });

            NotifyItemInserted(_items.Count - 1);

            // Runs after every appended message, and each call queues its own background save.
            SaveLastSeenMessage();
        }

        public void UpdateMessage(ChatMessage message)
        {
            // Matches on UniqueKey, unlike GetMessagePosition which uses Id, and replaces only the
            // first match.
            var item = _items.FirstOrDefault(i => i.Entity is ChatMessage && ((ChatMessage)i.Entity).UniqueKey == message.UniqueKey);

            if (item != null)
            {
                var position = _items.IndexOf(item);
                // Only the entity is replaced. The row keeps its CellStyle, so a message whose
                // sender changed stays in its old incoming or outgoing layout.
                _items[position].Entity = message;
                NotifyItemChanged(position);
            }
        }

        public void InsertRange(List<ChatMessage> messages, bool toBeginning = true)
        {
            // A null list is not handled here. An empty list returns before any rows change.
            if (messages.Count == 0)
            {
                return;
            }

            // Day values are tracked only within this batch. A header goes before the first
            // message of each day in the order given, and the batch is not sorted here.
            var dateHeaders = new List<int>();
            var insertList = new List<ChatListItem>();

            foreach (var message in messages)
            {
                if (_chatDisplayType == ChatDisplayType.Messages)
                {
                    var localTime = DateUtility.ConvertToLocalTimeZone(message.Date);
                    var value = localTime.Year * 10000 + localTime.Month * 100 + localTime.Day;

                    if (!dateHeaders.Contains(value))
                    {
                        dateHeaders.Add(value);
                        insertList.Add(new ChatListItem
                        {
                            CellStyle = ChatCellStyle.DateHeader,
                            Entity = localTime
                        });
                    }
                }

                var style = IsOutgoingMessage(message) ? ChatCellStyle.OutgoingMessage : ChatCellStyle.IncomingMessage;

                insertList.Add(new ChatListItem
                {
                    CellStyle = style,
                    Entity = message
                });
            }

            if (toBeginning && _chatDisplayType == ChatDisplayType.Messages)
            {
                // Only the first header in the current list is checked, because only a batch going
                // in front joins the list at its start.
                var dateHeader = _items.FirstOrDefault(i => i.CellStyle == ChatCellStyle.DateHeader);

                if (dateHeader != null)
                {
                    // The last header in the batch is the day nearest to the existing rows when
                    // the batch is in ascending date order. If it matches the current first
                    // header, that header is dropped so the day has a single header.
                    var beginningValue = dateHeaders[dateHeaders.Count - 1];

                    var storedDate = (DateTime)dateHeader.Entity;
                    var storedValue = storedDate.Year * 10000 + storedDate.Month * 100 + storedDate.Day;

                    if (beginningValue == storedValue)
                    {
                        var position = _items.IndexOf(dateHeader);
                        // The removal is reported before the insert, so the positions RecyclerView
                        // holds match the list at each step.
                        _items.RemoveAt(position);
                        NotifyItemRemoved(position);
                    }
                }
            }

            if (toBeginning)
            {
                // In Comments mode no headers were built, so only message rows are inserted.
                _items.InsertRange(0, insertList);
                NotifyItemRangeInserted(0, insertList.Count);
            }
            else
            {
                // The count is taken before appending so the reported range starts at the first
                // new row.
                var currentCount = _items.Count;
                _items.AddRange(insertList);
                NotifyItemRangeInserted(currentCount, insertList.Count);
            }
        }

        private void SaveLastSeenMessage()
        {
            // Picks the newest row whose entity is a Message or Notification and skips headers and
            // the marker.
            var lastMessageItem = _items.LastOrDefault(i => i.Entity is ChatMessage && (((ChatMessage)i.Entity).Type == ChatMessageType.Message || ((ChatMessage)i.Entity).Type == ChatMessageType.Notification));

            if (lastMessageItem != null)
            {
                var message = lastMessageItem.Entity as ChatMessage;

                if (message != null)
                {
                    var lastMessageId = message.Id;
                    Log.WriteLine("Last message ID to save: {0}", lastMessageId);

                    // The save runs on a pool thread. The STARTED log below is written on the
                    // calling thread and may appear after FINISHED.
                    ThreadPool.QueueUserWorkItem(async state =>
                    {
                        try
                        {
                            // A settings repository is created for each save.
                            var repo = await DbSettingsRepository.Create(C.Instance);
                            await repo.SetChatLastSeenMessageId(_chatRoomType, _chatRoomItemId, lastMessageId);
                        }
                        catch (Exception e)
                        {
                            // Nothing on this pool thread would catch it, and the app would crash.
                            ErrorLog.Log(e);
                            return;
                        }

                        Log.WriteLine("Save last message {0}: FINISHED", lastMessageId);

                        // Only app rooms redraw the main menu. RunOnUiThread is needed because
                        // view changes are not allowed from this pool thread.
                        if (_chatRoomType == ChatRoomType.App)
                        {
                            // Null when the current activity is not MainActivity, and the
                            // null-conditional call then skips the redraw.
                            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity as MainActivity;
                            activity?.RunOnUiThread(() =>
                            {
                                activity.RedrawMenu();
                            });
                        }
                    });

                    Log.WriteLine("Save last message {0}: STARTED", lastMessageId);
                }
            }
        }

        private bool IsOutgoingMessage(ChatMessage message)
        {
            // A message counts as outgoing only when its sender id equals the signed-in user's id,
            // so the check depends on the session state at the moment each row is built.
            return message.UserId == SessionManager.Instance.GetCurrentUserId();
        }

        private void OnClick(ClickParameters clickParameters)
        {
            if (ItemClick != null)
            {
                ItemClick(this, clickParameters);
            }
        }

        private void OnUsernameClick(ClickParameters clickParameters)
        {
            if (ItemUsernameClick != null)
            {
                ItemUsernameClick(this, clickParameters);
            }
        }

        /// <summary>
        /// The args are built even when nobody subscribes.
        /// </summary>
        private void OnLikesClick(ClickParameters clickParameters, bool isLiked)
        {
            var args = new LikesClickEventArgs { ClickParameters = clickParameters, IsLiked = isLiked };

            if (ItemLikesClick != null)
            {
                ItemLikesClick(this, args);
            }
        }

        private void OnNewMessagesItemVisible(EventArgs e)
        {
            // Copying the delegate first keeps a handler removed on another thread from causing a
            // null call between the check and the call.
            EventHandler handler = NewMessagesItemVisible;
            if (handler != null) handler(this, e);
        }
    }

    /// <summary>
    /// Holds the views of one incoming chat row. Click callbacks read LayoutPosition at the time of
    /// the click, so a recycled holder reports its current row and not the row it was created for.
    /// </summary>
    public class ChatIncomingMessageViewHolder : RecyclerView.ViewHolder
    {
        public ImageView ProfileImage { get; private set; }
        public ViewGroup MessageBubbleLayout { get; private set; }
        public TextView UserName { get; private set; }
        public ImageView ReplyToArrowImage { get; private set; }
        public TextView ReplyToUserName { get; private set; }
        public TextView Message { get; private set; }
        public TextView Date { get; private set; }

        public ChatIncomingMessageViewHolder(View itemView, Action<ClickParameters> listener, Action<ClickParameters> userNameClickListener)
            : base(itemView)
        {
            ProfileImage = itemView.FindViewById<ImageView>(Resource.Id.imageViewLogo);
            MessageBubbleLayout = itemView.FindViewById<ViewGroup>(Resource.Id.layoutMessageBubble);
            UserName = itemView.FindViewById<TextView>(Resource.Id.textViewUserName);
            ReplyToArrowImage = itemView.FindViewById<ImageView>(Resource.Id.imageViewReplyToArrow);
            ReplyToUserName = itemView.FindViewById<TextView>(Resource.Id.textViewReplyToUserName);
            Message = itemView.FindViewById<TextView>(Resource.Id.textViewMessage);
            Date = itemView.FindViewById<TextView>(Resource.Id.textViewDate);

            UserName.SetTypeface(Font.RobotoMedium, TypefaceStyle.Normal);
            ReplyToUserName.SetTypeface(Font.RobotoMedium, TypefaceStyle.Normal);
            Message.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            Date.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

            // Mirrors the reply arrow horizontally so that it points the other way in
            // right-to-left layouts.
            if (Device.Instance.IsRightToLeft)
            {
                ReplyToArrowImage.ScaleX = -1.0f;
            }

            if (userNameClickListener != null)
            {
                UserName.Click += (sender, e) =>
                {
                    // A tap that ends a text selection is ignored so that selecting text does not
                    // open the message.
                    if (UserName != null && UserName.HasSelection)
                    {
                        return;
                    }

                    userNameClickListener(new ClickParameters { Position = LayoutPosition });
                };

                UserName.FocusChange += (sender, e) =>
                {
                    // A tap that moves focus to the view is also treated as a click, so the first
                    // tap on a focusable text view is not lost.
                    if (e.HasFocus)
                    {
                        userNameClickListener(new ClickParameters { Position = LayoutPosition });
                    }
                };
            }

            Message.Click += (sender, e) =>
            {
                if (Message != null && Message.HasSelection)
                {
                    return;
                }

                // The click callback is required here and is called without a null check, unlike
                // the username callback.
                listener(new ClickParameters { Position = LayoutPosition });
            };

            Message.FocusChange += (sender, e) =>
            {
                if (e.HasFocus)
                {
                    listener(new ClickParameters { Position = LayoutPosition });
                }
            };

            // Taps on the bubble outside the text have no selection check.
            MessageBubbleLayout.Click += (sender, e) =>
            {
                listener(new ClickParameters { Position = LayoutPosition });
            };
        }

        public void Bind(ChatMessage message)
        {
            // Cancelling in the else branch stops an earlier Picasso load for this recycled holder
            // from replacing the default image later.
            if (!string.IsNullOrWhiteSpace(message.UserLogoUrl))
            {
                Picasso.With(ProfileImage.Context).Load(message.UserLogoUrl).Into(ProfileImage);
            }
            else
            {
                Picasso.With(ProfileImage.Context).CancelRequest(ProfileImage);
                ProfileImage.SetImageResource(Resource.Drawable.ic_player_default);
            }

            UserName.Text = message.UserName;
            Message.Text = message.Text;
            Date.Text = DateUtility.Format(DateUtility.ConvertToLocalTimeZone(message.Date), DateUtility.DateFormat.HoursMinutes);

            // Visibility is set in both branches because holders are reused, and a row without a
            // reply must hide what an earlier row showed.
            if (!string.IsNullOrEmpty(message.ReplyTo))
            {
                ReplyToUserName.Text = message.ReplyTo;
                ReplyToUserName.Visibility = ViewStates.Visible;
                ReplyToArrowImage.Visibility = ViewStates.Visible;
            }
            else
            {
                ReplyToUserName.Visibility = ViewStates.Gone;
                ReplyToArrowImage.Visibility = ViewStates.Gone;
            }
        }
    }

    /// <summary>
    /// Outgoing row holder. It has no user name view and no click handlers, so taps on outgoing
    /// rows in Messages mode raise no adapter events.
    /// </summary>
    public class ChatOutgoingMessageViewHolder : RecyclerView.ViewHolder
    {
        public ImageView ProfileImage { get; private set; }
        public ImageView ReplyToArrowImage { get; private set; }
        public TextView ReplyToUserName { get; private set; }
        public TextView Message { get; private set; }
        public TextView Date { get; private set; }

        public ChatOutgoingMessageViewHolder(View itemView)
            : base(itemView)
        {
            ProfileImage = itemView.FindViewById<ImageView>(Resource.Id.imageViewLogo);
            ReplyToArrowImage = itemView.FindViewById<ImageView>(Resource.Id.imageViewReplyToArrow);
            ReplyToUserName = itemView.FindViewById<TextView>(Resource.Id.textViewReplyToUserName);
            Message = itemView.FindViewById<TextView>(Resource.Id.textViewMessage);
            Date = itemView.FindViewById<TextView>(Resource.Id.textViewDate);

            ReplyToUserName.SetTypeface(Font.RobotoMedium, TypefaceStyle.Normal);
            Message.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            Date.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

            // Mirrors the reply arrow for right-to-left layouts, as the incoming holder does.
            if (Device.Instance.IsRightToLeft)
            {
                ReplyToArrowImage.ScaleX = -1.0f;
            }
        }

        /// <summary>
        /// Same binding as the incoming holder except for the user name. The cancel-and-default and
        /// visibility branches exist for the same recycling reasons.
        /// </summary>
        public void Bind(ChatMessage message)
        {
            if (!string.IsNullOrWhiteSpace(message.UserLogoUrl))
            {
                Picasso.With(ProfileImage.Context).Load(message.UserLogoUrl).Into(ProfileImage);
            }
            else
            {
                Picasso.With(ProfileImage.Context).CancelRequest(ProfileImage);
                ProfileImage.SetImageResource(Resource.Drawable.ic_player_default);
            }

            Message.Text = message.Text;
            Date.Text = DateUtility.Format(DateUtility.ConvertToLocalTimeZone(message.Date), DateUtility.DateFormat.HoursMinutes);

            if (!string.IsNullOrEmpty(message.ReplyTo))
            {
                ReplyToUserName.Text = message.ReplyTo;
                ReplyToUserName.Visibility = ViewStates.Visible;
                ReplyToArrowImage.Visibility = ViewStates.Visible;
            }
            else
            {
                ReplyToUserName.Visibility = ViewStates.Gone;
                ReplyToArrowImage.Visibility = ViewStates.Gone;
            }
        }
    }
}
