/*
 * Builds the list of top comments for a RecyclerView: one header row, one row per message, then
 * one footer row. The constructor turns the messages into ChatListItem entries, and each entry's
 * CellStyle also serves as the RecyclerView view type. GetItemViewType, OnCreateViewHolder and
 * OnBindViewHolder all read that list through Find, and the display type decides which holder
 * class is created and then bound. Clicks from the holders go through OnClick and OnLikesClick out
 * to the ItemClick and ItemLikesClick events. UpdateCommentsCount and UpdateMessage change entries
 * in place and notify only the rows they touched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Java.Lang;
using GalneVel.Shared;

namespace Base.Droid
{
    public class TopCommentsAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Indexed by adapter position and either empty or ordered as header, messages, footer.
        /// Entity holds a boxed int for the header and footer and a ChatMessage for message rows.
        /// </summary>
        private readonly List<ChatListItem> _items;
        /// <summary>
        /// Set only in the constructor. Both OnCreateViewHolder and OnBindViewHolder branch on it,
        /// so the two switches must pick matching holder classes for each style.
        /// </summary>
        private ChatDisplayType _chatDisplayType;
        /// <summary>
        /// The total passed in by the caller, which can differ from the number of messages shown.
        /// </summary>
        private int _commentsCount;
        public event EventHandler<ClickParameters> ItemClick;
        public event EventHandler<LikesClickEventArgs> ItemLikesClick;

        public TopCommentsAdapter(IList<ChatMessage> messages, ChatDisplayType chatDisplayType, ChatRoomType chatRoomType, int chatRoomItemId, int commentsCount)
        {
            _items = new List<ChatListItem>();
            _chatDisplayType = chatDisplayType;
            _commentsCount = commentsCount;
            // Null or empty messages leave the list empty, so there is no header or footer,
            // ItemCount is 0 and UpdateCommentsCount does nothing visible. With 3 messages the
            // list has 5 entries: the header at 0 and the footer at 4.
            if (messages != null && messages.Any())
            {
                //header
                _items.Add(new ChatListItem {CellStyle = ChatCellStyle.TopCommentsHeader, Entity = _commentsCount});
                //messages
                foreach (var message in messages)
                {
                    // Messages whose type is not Message keep the Default style, which
                    // OnCreateViewHolder renders as an empty view and OnBindViewHolder does not
                    // bind.
                    var cellStyle = ChatCellStyle.Default;
                    if (message.Type == ChatMessageType.Message)
                    {
                        // The incoming or outgoing choice is made once, here, against the current
                        // session user. UpdateMessage does not revisit it later.
                        cellStyle = IsOutgoingMessage(message) ? ChatCellStyle.OutgoingMessage : ChatCellStyle.IncomingMessage;
                    }

                    _items.Add(new ChatListItem {CellStyle = cellStyle, Entity = message});
                }

                //footer
                _items.Add(new ChatListItem {CellStyle = ChatCellStyle.TopCommentsFooter, Entity = _commentsCount});
            }
        }

        public override int GetItemViewType(int position)
        {
            var item = Find(position);
            // A position past the end maps to Default, which yields an empty placeholder view.
            return item != null ? (int) item.CellStyle : (int) ChatCellStyle.Default;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder holder;
            // viewType is the int that GetItemViewType produced from ChatCellStyle, cast back to
            // the enum.
            var cellStyle = (ChatCellStyle) viewType;
            switch (cellStyle)
            {
                case ChatCellStyle.IncomingMessage:
                    // Chat uses the bubble layouts and Comments uses the feed layouts. Only the
                    // feed incoming holder receives the likes callback. Any other display type
                    // gets a bare View.
                    if (_chatDisplayType == ChatDisplayType.Chat)
                        holder = new ChatIncomingMessageViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ChatUnitIncoming, parent, false), OnClick, null);
                    else if (_chatDisplayType == ChatDisplayType.Comments)
                        holder = new ChatFeedIncomingMessageViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ChatUnitFeedIncoming, parent, false), OnClick, null, OnLikesClick);
                    else
                        holder = new DefaultEmptyViewHolder(new View(parent.Context));

                    return holder;
                case ChatCellStyle.OutgoingMessage:
                    if (_chatDisplayType == ChatDisplayType.Chat)
                        holder = new ChatOutgoingMessageViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ChatUnitOutgoing, parent, false));
                    else if (_chatDisplayType == ChatDisplayType.Comments)
                        holder = new ChatFeedOutgoingMessageViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ChatUnitFeedOutgoing, parent, false), OnClick);
                    else
                        holder = new DefaultEmptyViewHolder(new View(parent.Context));

                    return holder;
                case ChatCellStyle.TopCommentsHeader:
                    holder = new ChatTopCommentsHeaderViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ChatUnitTopCommentsHeader, parent, false), OnClick);
                    break;
                case ChatCellStyle.TopCommentsFooter:
                    holder = new ChatTopCommentsFooterViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ChatUnitTopCommentsFooter, parent, false), OnClick);
                    break;
                default:
                    holder = new DefaultEmptyViewHolder(new View(parent.Context));
                    break;
            }

            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Find returns null for a position with no entry, and then there is nothing to bind.
            var item = Find(position);
            if (item == null)
            {
                return;
            }

            var cellStyle = item.CellStyle;
            switch (cellStyle)
            {
                // The constructor does not create these styles, and Default has no case at all, so
                // these rows are left unbound.
                case ChatCellStyle.DateHeader:
                case ChatCellStyle.Notification:
                case ChatCellStyle.NewMessages:
                    break;
                case ChatCellStyle.IncomingMessage:
                    // The as cast relies on OnCreateViewHolder having made the matching holder
                    // class for the same style and display type.
                    if (_chatDisplayType == ChatDisplayType.Chat)
                    {
                        var chatIncomingHolder = holder as ChatIncomingMessageViewHolder;
                        var chatIncomingEntity = item.Entity as ChatMessage;
                        // This skips binding when the entry's Entity is not a ChatMessage.
                        if (chatIncomingEntity == null) break;
                        chatIncomingHolder.Bind(chatIncomingEntity);
                        break;
                    }
                    if (_chatDisplayType == ChatDisplayType.Comments)
                    {
                        var chatIncomingHolder = holder as ChatFeedIncomingMessageViewHolder;
                        var chatIncomingEntity = item.Entity as ChatMessage;
                        if (chatIncomingEntity == null) break;
                        chatIncomingHolder.Bind(chatIncomingEntity);
                    }
                    break;
                case ChatCellStyle.OutgoingMessage:
                    if (_chatDisplayType == ChatDisplayType.Chat)
                    {
                        var chatOutgoingHolder = holder as ChatOutgoingMessageViewHolder;
                        var chatOutgoingEntity = item.Entity as ChatMessage;
                        if (chatOutgoingEntity == null) break;
                        chatOutgoingHolder.Bind(chatOutgoingEntity);
                        break;
                    }
                    if (_chatDisplayType == ChatDisplayType.Comments)
                    {
                        var chatOutgoingHolder = holder as ChatFeedOutgoingMessageViewHolder;
                        var chatOutgoingEntity = item.Entity as ChatMessage;
                        if (chatOutgoingEntity == null) break;
                        chatOutgoingHolder.Bind(chatOutgoingEntity);
                    }
                    break;
                case ChatCellStyle.TopCommentsHeader:
                    var headerHolder = holder as ChatTopCommentsHeaderViewHolder;
                    // This unboxes the int that the constructor or UpdateCommentsCount stored, so
                    // the header Entity must stay an int.
                    var commentsCount = (int) item.Entity;
                    headerHolder.Bind(commentsCount);                 
                    break;
                case ChatCellStyle.TopCommentsFooter:
                    var footerHolder = holder as ChatTopCommentsFooterViewHolder;
                    var count = (int) item.Entity;
                    footerHolder.Bind(count);
                    break;
            }
        }

        /// <summary>
        /// The count includes the header and footer entries, so it is the number of messages plus
        /// 2, or 0.
        /// </summary>
        public override int ItemCount => _items.Count;

        public ChatListItem Find(int position)
        {
           // Skip followed by FirstOrDefault walks the list to the position and gives null when
           // the position is at or past the end.
           return _items.Skip(position).FirstOrDefault();
        }
        
        /// <summary>
        /// The new count is stored even when the list is empty. After that, only index 0 and the
        /// last index are touched, and each is checked by style first. For example, with 3 messages
        /// and newCount 10, entries 0 and 4 get 10 and both rows are rebound.
        /// </summary>
        public void UpdateCommentsCount(int newCount)
        {
            _commentsCount = newCount;

            if (_items.Count == 0)
            {
                return;
            }

            //header
            var headerItem = _items[0];
            if (headerItem != null && headerItem.CellStyle == ChatCellStyle.TopCommentsHeader)
            {
                headerItem.Entity = _commentsCount;
                NotifyItemChanged(0);
            }

            //footer
            var footerItem = _items[_items.Count-1];
            if (footerItem != null && footerItem.CellStyle == ChatCellStyle.TopCommentsFooter)
            {
                footerItem.Entity = _commentsCount;
                NotifyItemChanged(_items.Count-1);
            }
        }

        public void UpdateMessage(ChatMessage message)
        {
            // This matches on UniqueKey and replaces only the first matching entry. The entry
            // keeps its position and cell style.
            var item = _items.FirstOrDefault(i => i.Entity is ChatMessage && ((ChatMessage)i.Entity).UniqueKey == message.UniqueKey);
            if (item != null)
            {
                // The index is looked up so that NotifyItemChanged rebinds just that one row
                // instead of the whole list.
                var index = _items.IndexOf(item);
                _items[index].Entity = message;
                NotifyItemChanged(index);
            }
        }

        private bool IsOutgoingMessage(ChatMessage message)
        {
            // This compares the message's UserId against the user returned by SessionManager at
            // the moment of the call.
            return message.UserId == SessionManager.Instance.GetCurrentUserId();
        }

        private void OnClick(ClickParameters clickParameters)
        {
            // If nothing is subscribed, clicks from the holders are dropped.
            if (ItemClick != null)
            {
                ItemClick(this, clickParameters);
            }
        }

        private void OnLikesClick(ClickParameters clickParameters, bool isLiked)
        {
            // This bundles the clicked position and the like state into a single event argument.
            var args = new LikesClickEventArgs { ClickParameters = clickParameters, IsLiked = isLiked };
            if (ItemLikesClick != null)
            {
                ItemLikesClick(this, args);
            }
        }
    }

    /// <summary>
    /// Header row showing either the formatted comment count or a prompt to write a comment, plus
    /// an arrow that is mirrored for right-to-left layouts.
    /// </summary>
    public class ChatTopCommentsHeaderViewHolder : RecyclerView.ViewHolder
    {
        public TextView CommentsCount { get; private set; }
        public ImageView ArrowImage { get; private set; }

        public ChatTopCommentsHeaderViewHolder(View itemView, Action<ClickParameters> listener) : base(itemView)
        {
            CommentsCount = itemView.FindViewById<TextView>(Resource.Id.textViewCommentsCount);
            ArrowImage = itemView.FindViewById<ImageView>(Resource.Id.imageViewArrow);

            CommentsCount.SetTypeface(Font.RobotoRegular, Android.Graphics.TypefaceStyle.Normal);

            // ScaleX of -1 flips the arrow image horizontally so it points the other way in
            // right-to-left layouts.
            if (Device.Instance.IsRightToLeft)
            {
                ArrowImage.ScaleX = -1;
            }
            
            // LayoutPosition is read when the click happens, so it reflects the row's current
            // position rather than its position at creation time.
            itemView.Click += (sender, e) => listener(new ClickParameters { Position = LayoutPosition});
        }

        public void Bind(int count)
        {
            // A count of 0 or less shows the localized write_comment text. A positive count is
            // formatted by CommentHelper.FormatCount.
            CommentsCount.Text = count > 0 ? CommentHelper.FormatCount(count) : Localization.Get("write_comment");
        }
    }

    /// <summary>
    /// Footer row whose whole surface reports clicks with its position, just like the header.
    /// </summary>
    public class ChatTopCommentsFooterViewHolder : RecyclerView.ViewHolder
    {
        public TextView CommentsCount { get; private set; }

        public ChatTopCommentsFooterViewHolder(View itemView, Action<ClickParameters> listener) : base(itemView)
        {
            CommentsCount = itemView.FindViewById<TextView>(Resource.Id.textViewCommentsCount);
            CommentsCount.SetTypeface(Font.RobotoRegular, Android.Graphics.TypefaceStyle.Normal);

            itemView.Click += (sender, e) => listener(new ClickParameters { Position = LayoutPosition });
        }

        public void Bind(int count)
        {
            // The text is the localized all_comments string whatever count is passed, so rebinding
            // after UpdateCommentsCount shows the same text.
            CommentsCount.Text = Localization.Get("all_comments");
        }
    }
}
