/*
 * Shows one chat room as a scrolling message list with an input box, loading pages of messages
 * from a repository and receiving live messages over a SignalR hub. NewInstance packs the room,
 * display style and an optional message to open at into Arguments, and OnCreate reads them back;
 * OnViewCreated finds and styles the views and adds scroll paging. When the page becomes visible,
 * OnBecomeVisible starts a 150 ms one-shot timer whose tick runs the first LoadData, opens the hub
 * connection, joins the room and attaches the input handlers; OnPause detaches the handlers and
 * drops the connection again. A full load replaces the adapter through DrawData, while scroll
 * paging, hub broadcasts and sent messages change the existing adapter. News rooms are shown
 * chronologically and page at the list end; other rooms page at the start and open at the bottom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using GalneVel.Shared.ComplexObjects;
using GalneVel.Shared;
using System.Timers;
using Microsoft.AspNet.SignalR.Client;
using Android.Content;
using Android.Util;
using Log = GalneVel.Shared.Log;
using Android.Graphics;

namespace Base.Droid
{
    /// <summary>
    /// Fragment page for one chat room; it is also the keyboard listener, so the list can follow
    /// the keyboard as it opens and closes.
    /// </summary>
    public class SharedChatFragment : BaseViewPagerFragment, IKeyboardVisibilityListener
    {
        /// <summary>
        /// Bundle keys: the first four carry the NewInstance arguments read back in OnCreate, and
        /// the last saves _lastDataUpdate when instance state is saved.
        /// </summary>
        const string CHAT_DISPLAY_TYPE_BUNDLE_KEY = "ChatDisplayType";
        const string CHAT_ROOM_TYPE_BUNDLE_KEY = "ChatRoomType";
        const string CHAT_ROOM_ITEM_ID_BUNDLE_KEY = "ChatRoomItemId";
        const string LOAD_FROM_MESSAGE_ID_BUNDLE_KEY = "LoadFromMessageId";
        const string UPDATE_DATE = "UpdateDate";

        ChatDisplayType _chatDisplayType;
        ChatRoomType _chatRoomType;
        int _chatRoomItemId;
        /// <summary>
        /// Set while LoadData runs, so the timer tick and both scroll-paging events cannot start
        /// overlapping loads; a second call made during a load simply returns.
        /// </summary>
        bool _loadingNow;

        RecyclerView _recyclerView;
        RecyclerView.LayoutManager _layoutManager;
        ChatAdapter _adapter;
        EditText _editTextMessage;
        Button _buttonSend;
        ViewGroup _layoutEmptyChat;
        TextView _textViewEmptyChatMessage;
        Button _buttonNewMessages;
        ViewGroup _replyToContainer;
        TextView _textViewReplyToCaption;
        TextView _textViewReplyToUsername;
        ImageView _imageViewReplyToClose;

        /// <summary>
        /// Id of the message being replied to; 0 means no reply is pending, which
        /// SignalRSendMessage, OnSendClicked and OnFocusChanged test with &gt; 0 or &lt;= 0.
        /// </summary>
        int _replyToMessageId;
        string _replyToUserName;

        /// <summary>
        /// Created on first use in ShowChatMessageActionsBottomSheet and reused for later taps.
        /// </summary>
        ChatMessageActionsDialog _chatMessageActionsDialog;

        /// <summary>
        /// One-shot delay before the first load: it is started in OnBecomeVisible and stopped in
        /// its own Elapsed handler.
        /// </summary>
        Timer _delayTimer;

        HubConnection _hubConnection;
        IHubProxy _chatHubProxy;

        /// <summary>
        /// Subscriptions returned by the hub proxy's On calls; disposing them in OnPause removes
        /// the broadcast and update callbacks.
        /// </summary>
        IDisposable _receiveMessageHandler;
        IDisposable _updateMessageHandler;

        /// <summary>
        /// Time of the last successful load, saved as ticks in OnSaveInstanceState and rebuilt in
        /// OnCreate.
        /// </summary>
        DateTime _lastDataUpdate;
        /// <summary>
        /// Message to open the chat at; 0 loads the latest page instead.
        /// </summary>
        int _loadFromMessageId;

        /// <summary>
        /// Set to true only when SignalRConnect finds a session token and puts it in the query
        /// string; SignalRSendMessage forces a reconnect while this is false.
        /// </summary>
        bool _signalRUserAuthenticated;
        /// <summary>
        /// Guard so that overlapping SignalRConnect calls, such as the one from OnBecomeVisible and
        /// a forced one from a send, do not build two connections.
        /// </summary>
        bool _signalRConnectingNow;

        /// <summary>
        /// News rooms list messages chronologically: paging happens at the list end, and the first
        /// draw scrolls to the target message instead of jumping to the bottom.
        /// </summary>
        bool _displayChronologically => _chatRoomType == ChatRoomType.News;

        public SharedChatFragment()
        {
            // init timer
            _delayTimer = new Timer();
            // 150 ms gives the page time to settle before the first load; the timer is only
            // configured here, and OnBecomeVisible starts it.
            _delayTimer.Interval = 150;
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so LoadData runs off the
            // UI thread and DrawData hands its view work to RunOnUiThread.
            _delayTimer.Elapsed += DelayTimerElapsed;
        }

        #region override

        /// <summary>
        /// Packs the settings into Arguments so Android can recreate the fragment with the same
        /// values; loadFromMessageId defaults to 0, which means open at the latest messages.
        /// </summary>
        public static SharedChatFragment NewInstance(ChatDisplayType chatDisplayType, ChatRoomType chatRoomType, int chatRoomItemId, int loadFromMessageId = 0)
        {
            var fragment = new SharedChatFragment();
            Bundle args = new Bundle();
            args.PutInt(CHAT_DISPLAY_TYPE_BUNDLE_KEY, (int)chatDisplayType);
            args.PutInt(CHAT_ROOM_TYPE_BUNDLE_KEY, (int)chatRoomType);
            args.PutInt(CHAT_ROOM_ITEM_ID_BUNDLE_KEY, chatRoomItemId);
            args.PutInt(LOAD_FROM_MESSAGE_ID_BUNDLE_KEY, loadFromMessageId);
            fragment.Arguments = args;
            return fragment;
        }

        /// <summary>
        /// Undoes what OnBecomeVisible set up: the hub connection, its two message subscriptions
        /// and the click, text and focus handlers.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            // SignalRDisconnect already stops, disposes and clears _hubConnection, so the
            // _hubConnection block below finds it null.
            SignalRDisconnect();

            if (_receiveMessageHandler != null)
            {
                _receiveMessageHandler.Dispose();
            }
            _receiveMessageHandler = null;

            if (_updateMessageHandler != null)
            {
                _updateMessageHandler.Dispose();
            }
            _updateMessageHandler = null;

            if (_hubConnection != null)
            {
                _hubConnection.Dispose();
            }
            _hubConnection = null;

            if (_chatHubProxy != null)
            {
                _chatHubProxy = null;
            }

            // The handlers are removed here because OnBecomeVisible adds them again each time the
            // page is shown.
            if (_buttonSend != null)
            {
                _buttonSend.Click -= OnSendClicked;
            }

            if (_buttonNewMessages != null)
            {
                _buttonNewMessages.Click -= OnNewMessagesClicked;
            }

            if (_editTextMessage != null)
            {
                _editTextMessage.TextChanged -= OnTextChanged;
                _editTextMessage.FocusChange -= OnFocusChanged;
            }

            if (_imageViewReplyToClose != null)
            {
                _imageViewReplyToClose.Click -= OnReplyToCloseClicked;
            }
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// Starts the delayed first load, connects to the hub without forcing a reconnect, hooks up
        /// the input controls and sets the send button from the current text. It returns a path
        /// built from the room item id, for example match/42/comments for id 42.
        /// </summary>
        public override string OnBecomeVisible()
        {
            if (_delayTimer != null)
            {
                _delayTimer.Start();
            }

            // Forget starts the connect without awaiting it here, so the page shows at once while
            // the hub connects in the background.
            SignalRConnect(false).Forget();

            if (_buttonSend != null)
            {
                _buttonSend.Click += OnSendClicked;
            }

            if (_editTextMessage != null)
            {
                _editTextMessage.TextChanged += OnTextChanged;
                _editTextMessage.FocusChange += OnFocusChanged;
            }

            if (_buttonNewMessages != null)
            {
                _buttonNewMessages.Click += OnNewMessagesClicked;
            }

            if (_imageViewReplyToClose != null)
            {
                _imageViewReplyToClose.Click += OnReplyToCloseClicked;
            }

            UpdateSendButtonState();

            return string.Format("match/{0}/comments", _chatRoomItemId);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Stored as ticks because a Bundle can hold a long but not a DateTime.
            outState.PutLong(UPDATE_DATE, _lastDataUpdate.Ticks);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (Arguments != null)
            {
                // A missing key falls back to 0, which casts to the enum member whose value is 0.
                _chatDisplayType = (ChatDisplayType)Arguments.GetInt(CHAT_DISPLAY_TYPE_BUNDLE_KEY, 0);
                _chatRoomType = (ChatRoomType)Arguments.GetInt(CHAT_ROOM_TYPE_BUNDLE_KEY, 0);
                _chatRoomItemId = Arguments.GetInt(CHAT_ROOM_ITEM_ID_BUNDLE_KEY, 0);

                _loadFromMessageId = Arguments.GetInt(LOAD_FROM_MESSAGE_ID_BUNDLE_KEY, 0);
            }

            // Only a recreated fragment has saved state; on first creation _lastDataUpdate keeps
            // DateTime's default value.
            if (savedInstanceState != null)
            {
                var ticks = savedInstanceState.GetLong(UPDATE_DATE);
                _lastDataUpdate = new DateTime(ticks);
            }
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            return inflater.Inflate(Resource.Layout.ChatFragment, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _editTextMessage = view.FindViewById<EditText>(Resource.Id.editTextMessage);
            _buttonSend = view.FindViewById<Button>(Resource.Id.buttonSend);
            _recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            _layoutEmptyChat = view.FindViewById<ViewGroup>(Resource.Id.layoutEmptyChat);
            _textViewEmptyChatMessage = view.FindViewById<TextView>(Resource.Id.textViewEmptyChatMessage);
            _buttonNewMessages = view.FindViewById<Button>(Resource.Id.buttonNewMessages);

            _replyToContainer = view.FindViewById<ViewGroup>(Resource.Id.llReplyToContainer);
            _textViewReplyToCaption = view.FindViewById<TextView>(Resource.Id.textViewReplyToCaption);
            _textViewReplyToUsername = view.FindViewById<TextView>(Resource.Id.textViewReplyToUsername);
            _imageViewReplyToClose = view.FindViewById<ImageView>(Resource.Id.imageViewReplyToClose);

            // Kept hidden until DrawData decides between showing the list and showing the
            // empty-chat layout.
            _recyclerView.Visibility = ViewStates.Gone;

            // layout manager
            _layoutManager = new SnappingLinearLayoutManager(Activity);
            _recyclerView.SetLayoutManager(_layoutManager);

            // HasFixedSize tells the RecyclerView that adapter changes do not alter its own size,
            // so inserts need no full relayout.
            _recyclerView.HasFixedSize = true;

            // In section display the list gets a 12 dp bottom padding, converted to pixels for the
            // screen (24 px at density 2); turning off clipToPadding lets rows scroll through that
            // padding instead of being cut off at its edge.
            if (_chatDisplayType == ChatDisplayType.Section)
            {
                _recyclerView.SetPadding(_recyclerView.PaddingLeft, _recyclerView.PaddingTop, _recyclerView.PaddingRight,
                     (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 12f, Resources.DisplayMetrics));

                _recyclerView.SetClipToPadding(false);
            }

            // Invisible rather than Gone keeps its space in the layout until the first load.
            _layoutEmptyChat.Visibility = ViewStates.Invisible;

            _buttonSend.SetTypeface(Font.RobotoMedium, TypefaceStyle.Normal);
            _textViewEmptyChatMessage.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);

            _textViewReplyToCaption.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            _textViewReplyToUsername.SetTypeface(Font.RobotoRegular, TypefaceStyle.Bold);

            _buttonNewMessages.SetTypeface(Font.RobotoRegular, TypefaceStyle.Normal);
            // The button text is a down arrow followed by the localized new-messages label.
            _buttonNewMessages.Text = string.Format("↓  {0}", Localization.Get("new_messages"));
            _buttonNewMessages.Visibility = ViewStates.Gone;


            // Registers this fragment so that OnKeyboardVisibilityChanged is called when the
            // keyboard opens or closes.
            Keyboard.SetKeyboardVisibilityListener(Activity, this, _recyclerView);

            // Scroll paging: non-chronological rooms fetch older messages when the top is reached,
            // and chronological rooms fetch more when the bottom is reached; each handler checks
            // the mode, so only one direction ever loads.
            var loadMoreScrollListener = new LoadMoreScrollListener();
            _recyclerView.AddOnScrollListener(loadMoreScrollListener);
            loadMoreScrollListener.ScrolledToStart += async (object sender, EventArgs e) =>
            {
                if (!_displayChronologically)
                {
                    await LoadData(true);
                }
            };
            loadMoreScrollListener.ScrolledToEnd += async (object sender, EventArgs e) =>
            {
                if (_displayChronologically)
                {
                    await LoadData(true);
                }
            };
        }

        /// <summary>
        /// Keeps the newest messages in view, animated, whenever the keyboard shows or hides,
        /// without checking where the user is currently reading.
        /// </summary>
        public void OnKeyboardVisibilityChanged(bool keyboardVisible)
        {
            ScrollToBottom(true);
        }

        public override string SetYandexMetricaAlias()
        {
            // Interpolating the enum writes its member name, giving for example chat/News/42.
            return $"chat/{_chatRoomType}/{_chatRoomItemId}";
        }

        #endregion

        #region triggers

        /// <summary>
        /// Runs once per timer start: stopping the timer first keeps AutoReset from firing it again
        /// every 150 ms, and then the initial page is loaded.
        /// </summary>
        async void DelayTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (_delayTimer != null)
            {
                _delayTimer.Stop();
            }

            await LoadData(false);
        }

        #endregion

        #region signalR hub

        /// <summary>
        /// Builds a new connection only when forced, when none exists or when the current one is
        /// Disconnected; a connection in any other state is left alone. The flag is cleared at the
        /// end on every path, because both the start and the room join catch their own exceptions.
        /// </summary>
        async Task SignalRConnect(bool forceReconnect = false)
        {
            if (_signalRConnectingNow)
            {
                return;
            }

            _signalRConnectingNow = true;
            // create 
            if (forceReconnect || _hubConnection == null || _hubConnection.State == ConnectionState.Disconnected)
            {
                // Any old connection is stopped and disposed first, so it no longer receives
                // broadcasts.
                if (_hubConnection != null)
                {
                    SignalRDisconnect();
                }

                try
                {
                    // info
                    var queryString = new Dictionary<string, string>();
                    // The server gets the device language, the club alias and the device id on
                    // every connect; the session token is added only when the user is signed in.
                    queryString.Add("language", Device.Instance.Language);
                    queryString.Add("app", ApplicationOptions.Current.ClubAlias);
                    queryString.Add("deviceid", Device.Instance.Id);

                    // add session
                    var sessionToken = SessionManager.Instance.GetSessionToken();
                    if (!string.IsNullOrWhiteSpace(sessionToken))
                    {
                        queryString.Add("token", sessionToken);
                        _signalRUserAuthenticated = true;
                    }

                    // The hub address comes from the CHAT_URL environment variable when it is set,
                    // with a fixed fallback otherwise; passing false keeps the address as given
                    // instead of appending the library's default /signalr path.
                    _hubConnection = new HubConnection(System.Environment.GetEnvironmentVariable("CHAT_URL") ?? "https://api.chat-service.example/messenger", queryString, false);
                    _chatHubProxy = _hubConnection.CreateHubProxy("ChatHub");

                    // handlers
                    _receiveMessageHandler = _chatHubProxy.On<ChatMessage>("broadcastMessage", (message) =>
                    {
                        // Hub callbacks arrive on a background thread, so the message is handed to
                        // the UI thread before the adapter is touched; when the fragment is
                        // detached and Activity is null, the message is dropped.
                        System.Console.WriteLine("SignalR Received (broadcastMessage): {0} {1}", message.UserName, message.Text);

                        if (Activity != null)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                AddMessage(message);
                            });
                        }
                    });
                    _updateMessageHandler = _chatHubProxy.On<ChatMessage>("updateMessage", (message) =>
                    {
                        // An updated message follows the same route and is passed to the adapter's
                        // UpdateMessage on the UI thread.
                        System.Console.WriteLine("SignalR Received (updateMessage): {0} {1}", message.UserName, message.Text);

                        if (Activity != null)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                UpdateMessage(message);
                            });
                        }
                    });

                    // start connection
                    await _hubConnection.Start();

                    System.Console.WriteLine("[[[ *** SignalR START Connection *** ]]]");
                }
                catch (Exception err)
                {
                    // A failed start is only logged; the connection object stays in place, and
                    // SignalRJoinRoom below sees that it is not Connected and does nothing.
                    System.Console.WriteLine("{0} {1}", err.Message, err.InnerException);
                }

                // A join is attempted after every new connection, whether or not the start
                // succeeded; a connection that is reused is not joined again.
                await SignalRJoinRoom();
            }

            _signalRConnectingNow = false;
        }

        /// <summary>
        /// Asks the hub to add this connection to the room given by the room type and item id. Only
        /// a Connected connection with a proxy tries, and a non-success status or an exception is
        /// logged rather than thrown.
        /// </summary>
        async Task SignalRJoinRoom()
        {
            if (_hubConnection != null && _hubConnection.State == ConnectionState.Connected && _chatHubProxy != null)
            {
                try
                {
                    var resultData = await _chatHubProxy.Invoke<ResponseData>("JoinRoom", _chatRoomType, _chatRoomItemId);
                    switch (resultData.Status)
                    {
                        case ResponseStatus.Success:
                            System.Console.WriteLine("Joined room: {0}", _chatRoomItemId);
                            break;
                        default:
                            System.Console.WriteLine(resultData.ErrorMessage);
                            break;
                    }
                }
                catch (Exception err)
                {
                    System.Console.WriteLine("{0} {1}", err.Message, err.InnerException);
                }
            }
        }

        /// <summary>
        /// Sends one message through the hub, first forcing a reconnect when there is no live
        /// connection or when the connection was opened without a token.
        /// </summary>
        async Task SignalRSendMessage(ChatMessage chatMessage)
        {
            if (_hubConnection == null || _hubConnection.State != ConnectionState.Connected || _chatHubProxy == null || !_signalRUserAuthenticated)
            {
                await SignalRConnect(true);
            }

            // If the reconnect still fails or no token was available, the message is not sent and
            // its text, already cleared from the input in OnSendClicked, is put back.
            if (_hubConnection != null && _hubConnection.State == ConnectionState.Connected && _chatHubProxy != null && _signalRUserAuthenticated)
            {
                try
                {
                    // Sends the room, the text, the client-made UniqueKey and the reply target;
                    // _replyToMessageId is 0 when the message is not a reply.
                    var result = await _chatHubProxy.Invoke<ResponseData>("SendMessage",
                        _chatRoomType,
                        _chatRoomItemId,
                        chatMessage.Text,
                        chatMessage.UniqueKey,
                        _replyToMessageId);

                    switch (result.Status)
                    {
                        case ResponseStatus.Success:
                            if (Activity != null)
                            {
                                // Read before RunOnUiThread because EndReplyTo inside the callback
                                // resets _replyToMessageId to 0, which would otherwise report
                                // every reply as simple.
                                var isReply = _replyToMessageId > 0;
                                Activity.RunOnUiThread(() =>
                                {
                                    UpdateSendButtonState();
                                    // Passing true as the own-message flag stops AddMessage from
                                    // adding the new-messages marker for the user's own post; the
                                    // unconditional scroll that follows brings the post into view
                                    // even if the user had scrolled up.
                                    AddMessage(chatMessage, true);
                                    EndReplyTo();
                                    ScrollToBottom(true);
                                    System.Console.WriteLine("Message sent: {0}", chatMessage.UniqueKey);
                                    YandexMetrikaHelper.ReportEvent("chat_message", isReply ? "reply" : "simple", YandexMetrikaScreenName);
                                });
                            }
                            break;

                        default:
                            // A rejected send puts the text back into the input so the user can
                            // try again.
                            _editTextMessage.Text = chatMessage.Text;
                            System.Console.WriteLine(result.ErrorMessage);
                            break;
                    }
                }
                catch (Exception err)
                {
                    _editTextMessage.Text = chatMessage.Text;
                    System.Console.WriteLine("{0} {1}", err.Message, err.InnerException);
                }
            }
            else
            {
                _editTextMessage.Text = chatMessage.Text;
            }
        }

        /// <summary>
        /// Stops and disposes the connection and clears the field; it leaves the proxy and the
        /// message subscriptions untouched.
        /// </summary>
        void SignalRDisconnect()
        {
            if (_hubConnection != null)
            {
                _hubConnection.Stop();
                _hubConnection.Dispose();
                _hubConnection = null;

                System.Console.WriteLine("[[[ *** SignalR STOP Connection *** ]]]");
            }
        }

        #endregion

        #region data

        /// <summary>
        /// Loads either the first page (loadMore false) or one more page in the current paging
        /// direction, with 50 messages per paging request.
        /// </summary>
        async Task LoadData(bool loadMore = false)
        {
            if (_loadingNow)
            {
                return;
            }
            _loadingNow = true;

            // A new repository is created on each call from the current options and device.
            var messageRepository = ChatMessageRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);

            // load more
            if (loadMore && _adapter != null)
            {
                // Reached only when an adapter exists; a load-more request made before the first
                // DrawData takes the initial-load branch instead.
                if (_displayChronologically)
                {
                    // Chronological paging uses the last message's id as the cursor. For example,
                    // with a last id of 1200 it asks for up to 50 messages relative to 1200 and
                    // appends them, with toBeginning set to false.
                    var lastMessageItem = _adapter.FindLastMessageItem();
                    if (lastMessageItem != null)
                    {
                        var lastMessage = lastMessageItem.Entity as ChatMessage;
                        // Ids of 0 or below are not used as a cursor, so such a last item stops
                        // paging in this direction.
                        if (lastMessage != null && lastMessage.Id > 0)
                        {
                            var messagesResult = await messageRepository.GetChatMessagesForRoomChronologically(
                                Settings.AppId, _chatRoomType, _chatRoomItemId, Device.Instance.Language,
                                lastMessage.Id, 50);

                            // Only a List<ChatMessage> result is used; any other result type, or
                            // an empty list, leaves the adapter unchanged.
                            var items = messagesResult as List<ChatMessage>;
                            if (items != null && items.Any())
                            {
                                Log.WriteLine("Updated messages from api chronologically.");

                                InsertRange(items, false);
                                _lastDataUpdate = DateUtility.NSNow;
                            }
                        }
                    }
                }
                else
                {
                    // Otherwise the first message's id is the cursor, and the page is inserted at
                    // the start, above the messages already shown.
                    var firstMessageItem = _adapter.FindFirstMessageItem();
                    if (firstMessageItem != null)
                    {
                        var firstMessage = firstMessageItem.Entity as ChatMessage;
                        if (firstMessage != null && firstMessage.Id > 0)
                        {
                            var messagesResult = await messageRepository.GetChatMessagesForRoom(
                                Settings.AppId, _chatRoomType, _chatRoomItemId, Device.Instance.Language,
                                firstMessage.Id, 50);

                            var items = messagesResult as List<ChatMessage>;
                            if (items != null && items.Any())
                            {
                                Log.WriteLine("Updated messages from api.");

                                InsertRange(items);
                                _lastDataUpdate = DateUtility.NSNow;
                            }
                        }
                    }
                }
            }
            else
            {
                // The initial load picks one of four calls. With a target message id, the whole
                // range up to it (chronological rooms) or from it (other rooms) is fetched so that
                // DrawData can scroll there; without one, the first 50 messages are fetched with
                // cursor 0.
                var rawData = _loadFromMessageId > 0
                    ? (_displayChronologically
                        ? await messageRepository.GetAllChatMessagesForRoomChronologicallyTo(_loadFromMessageId, Settings.AppId, _chatRoomType, _chatRoomItemId, Device.Instance.Language)
                        : await messageRepository.GetAllChatMessagesForRoomFrom(_loadFromMessageId, Settings.AppId, _chatRoomType, _chatRoomItemId, Device.Instance.Language))
                    : (_displayChronologically
                        ? await messageRepository.GetChatMessagesForRoomChronologically(Settings.AppId, _chatRoomType, _chatRoomItemId, Device.Instance.Language, 0, 50)
                        : await messageRepository.GetChatMessagesForRoom(Settings.AppId, _chatRoomType, _chatRoomItemId, Device.Instance.Language, 0, 50));

                var items = rawData as List<ChatMessage>;
                // Unlike a load-more page, an empty list still reaches DrawData, which then shows
                // the empty-chat layout.
                if (items != null)
                {
                    Log.WriteLine("Updated messages from api.");

                    DrawData(items);
                    _lastDataUpdate = DateUtility.NSNow;
                }
            }

            _loadingNow = false;
        }

        /// <summary>
        /// Replaces the whole list with a new adapter on the UI thread, then chooses between the
        /// empty layout and the list and sets the starting scroll position.
        /// </summary>
        void DrawData(List<ChatMessage> items)
        {
            if (Activity != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    if (_recyclerView != null && _layoutEmptyChat != null)
                    {
                        // A fresh adapter is built for each draw. Its click events are wired here,
                        // along with a new-messages callback that hides the jump button once the
                        // marker row scrolls into view.
                        _adapter = new ChatAdapter(items, _chatDisplayType, _chatRoomType, _chatRoomItemId);
                        _adapter.ItemClick += OnItemClick;
                        _adapter.ItemUsernameClick += OnItemUsernameClick;
                        _adapter.ItemLikesClick += OnItemLikesClick;
                        _adapter.NewMessagesItemVisible += (sender, e) =>
                        {
                            if (_buttonNewMessages != null)
                            {
                                _buttonNewMessages.Visibility = ViewStates.Gone;
                            }
                        };
                        // Passing false to SwapAdapter keeps the current views rather than
                        // removing and recycling them first.
                        _recyclerView.SwapAdapter(_adapter, false);

                        if (items == null || !items.Any())
                        {
                            _layoutEmptyChat.Visibility = ViewStates.Visible;
                            _recyclerView.Visibility = ViewStates.Gone;

                            // An empty chat opens the keyboard so the user can write the first
                            // message.
                            ShowKeyboard();
                        }
                        else
                        {
                            _recyclerView.Visibility = ViewStates.Visible;
                            _layoutEmptyChat.Visibility = ViewStates.Gone;

                            HideKeyboard();

                            // Without a target message, non-chronological rooms jump to the newest
                            // message at the bottom with no animation. Otherwise, after 300 ms so
                            // the list can lay out, the target's position is looked up and
                            // scrolled to: top-snapped for chronological rooms and bottom-snapped
                            // for others. A position of 0 or below means no scroll.
                            if (_loadFromMessageId <= 0 && !_displayChronologically)
                            {
                                ScrollToBottom(false);
                            }
                            else if (_recyclerView != null && _adapter != null && _layoutManager != null)
                            {
                                _recyclerView.PostDelayed(() =>
                                {
                                    int position = _adapter.GetMessagePosition(_loadFromMessageId);
                                    if (position > 0)
                                    {
                                        var snappingManager = _layoutManager as SnappingLinearLayoutManager;
                                        if (snappingManager != null)
                                        {
                                            if (_displayChronologically)
                                            {
                                                snappingManager.SmoothScrollToPositionTopSnapped(_recyclerView, position);
                                            }
                                            else
                                            {
                                                snappingManager.SmoothScrollToPositionBottomSnapped(_recyclerView, position);
                                            }
                                        }
                                    }
                                }, 300);
                            }
                        }

                        // Called after either branch, so the loader disappears for empty and
                        // non-empty results alike, as long as both views exist.
                        HideLoader();
                    }
                });
            }
        }

        /// <summary>
        /// Adds a live or just-sent message at the end of the list. The end-of-list check runs
        /// before the message is added, so it reflects where the user was reading.
        /// </summary>
        void AddMessage(ChatMessage message, bool isOwnMessage = false)
        {
            if (_adapter != null)
            {
                if (_recyclerView.Visibility != ViewStates.Visible)
                {
                    _recyclerView.Visibility = ViewStates.Visible;
                    _layoutEmptyChat.Visibility = ViewStates.Gone;
                }

                // A message from someone else that arrives while the user is scrolled up gets a
                // new-messages marker and shows the jump button; otherwise any earlier marker is
                // removed.
                if (!IsAtTheEndOfList() && !isOwnMessage)
                {
                    _adapter.AddNewMessagesItem();
                    _buttonNewMessages.Visibility = ViewStates.Visible;
                }
                else
                {
                    _adapter.RemoveNewMessagesItem();
                }

                _adapter.AddMessage(message);
                // The scroll only happens if the end-of-list check still holds after the insert,
                // so a user reading older messages is not moved.
                ScrollToBottom(true, true);
            }
        }

        void UpdateMessage(ChatMessage message)
        {
            if (_adapter != null)
            {
                _adapter.UpdateMessage(message);
            }
        }

        /// <summary>
        /// toBeginning true prepends older pages; LoadData passes false for chronological rooms so
        /// the page is appended.
        /// </summary>
        void InsertRange(List<ChatMessage> messages, bool toBeginning = true)
        {
            if (_adapter != null)
            {
                _adapter.InsertRange(messages, toBeginning);
            }
        }

        #endregion

        #region events

        /// <summary>
        /// Checks for text and a session before anything else: blank text does nothing, and a
        /// signed-out user gets the login screen while the text stays in the box.
        /// </summary>
        async void OnSendClicked(object sender, EventArgs e)
        {
            if (_editTextMessage == null)
            {
                return;
            }

            var text = _editTextMessage.Text.Trim();
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(SessionManager.Instance.GetSessionToken()))
            {
                ShowLoginFragment();
                return;
            }

            // The box is cleared before the await, so repeated taps during a send find it empty
            // and return; SignalRSendMessage puts the text back if the send fails.
            _editTextMessage.Text = string.Empty;

            var user = SessionManager.Instance.GetCurrentUser();
            if (user != null)
            {
                var message = new ChatMessage();
                message.Type = ChatMessageType.Default;
                // A new GUID identifies this message; it is sent to the hub and logged on success.
                message.UniqueKey = Guid.NewGuid().ToString();
                message.Date = DateUtility.NSNow;
                message.Text = text;
                message.UserId = user.Id;
                message.UserLogoUrl = user.ImageUrl;
                message.UserName = string.Empty;
                // ReplyTo holds only the target's user name and is set only while a reply is
                // pending; the target id is passed separately in SignalRSendMessage.
                if (_replyToMessageId > 0)
                {
                    message.ReplyTo = _replyToUserName;
                }

                await SignalRSendMessage(message);
            }
        }

        void OnFocusChanged(object sender, View.FocusChangeEventArgs e)
        {
            // edge case, if user taps on input and writes, we want to make sure that he sees the messages
            if (e.HasFocus && _replyToMessageId <= 0)
            {
                // The delayed scroll gives the keyboard 300 ms to open before the list moves to
                // the last item.
                ScrollToBottom(true, false, true);
            }
            else
            {
                // While a reply is pending, focus changes neither scroll the list nor hide the
                // keyboard.
                if (!e.HasFocus && _replyToMessageId <= 0)
                {
                    HideKeyboard();
                }
            }
        }

        void OnTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            UpdateSendButtonState();
        }

        /// <summary>
        /// Scrolls the new-messages marker to the top of the screen, where the unseen messages
        /// begin; the button hides only when a marker position above 0 was found.
        /// </summary>
        void OnNewMessagesClicked(object sender, EventArgs e)
        {
            var position = _adapter.GetNewMessagesItemPosition();
            if (position > 0)
            {
                var snappingManager = _layoutManager as SnappingLinearLayoutManager;
                if (snappingManager != null)
                {
                    snappingManager.SmoothScrollToPositionTopSnapped(_recyclerView, position);
                }

                _buttonNewMessages.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Cancels a pending reply and closes the keyboard.
        /// </summary>
        void OnReplyToCloseClicked(object sender, EventArgs e)
        {
            EndReplyTo();
            HideKeyboard();
        }

        #endregion

        #region helpers

        /// <summary>
        /// Send is enabled only when the box holds non-whitespace text; for example, three spaces
        /// leave it disabled.
        /// </summary>
        void UpdateSendButtonState()
        {
            if (_buttonSend != null && _editTextMessage != null)
            {
                _buttonSend.Enabled = !string.IsNullOrWhiteSpace(_editTextMessage.Text);
            }
        }

        /// <summary>
        /// Scrolls to the last item at ItemCount - 1, for example position 19 for 20 items. It does
        /// nothing on an empty list, and with onlyIfAtTheEndOfList it also does nothing while the
        /// user is scrolled up. withDelay waits 300 ms and reads ItemCount only then, so items
        /// added in the meantime are included.
        /// </summary>
        void ScrollToBottom(bool animated, bool onlyIfAtTheEndOfList = false, bool withDelay = false)
        {
            if (_recyclerView != null && _adapter != null && _adapter.ItemCount > 0)
            {
                if (onlyIfAtTheEndOfList && !IsAtTheEndOfList())
                {
                    return;
                }

                if (animated)
                {
                    if (withDelay)
                    {
                        _recyclerView.PostDelayed(() =>
                        {
                            _recyclerView.SmoothScrollToPosition(_adapter.ItemCount - 1);
                        },
                        300);
                    }
                    else
                    {
                        _recyclerView.SmoothScrollToPosition(_adapter.ItemCount - 1);
                    }
                }
                else
                {
                    _recyclerView.ScrollToPosition(_adapter.ItemCount - 1);
                }

                // Hidden whenever a bottom scroll goes ahead, since the newest messages are about
                // to be in view.
                _buttonNewMessages.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// The dialog receives this fragment when it is created and is rebound to the tapped
        /// message before each show.
        /// </summary>
        void ShowChatMessageActionsBottomSheet(ChatMessage message)
        {
            if (_chatMessageActionsDialog == null)
            {
                _chatMessageActionsDialog = new ChatMessageActionsDialog(Context, this);
            }

            _chatMessageActionsDialog.BindData(message);
            _chatMessageActionsDialog.Show();
        }

        #endregion

        #region events

        /// <summary>
        /// A row tap opens the actions sheet only for signed-in users and only for incoming
        /// messages; other rows and signed-out taps are ignored, with no login prompt.
        /// </summary>
        void OnItemClick(object sender, ClickParameters clickParameters)
        {
            if (string.IsNullOrEmpty(SessionManager.Instance.GetSessionToken()))
            {
                return;
            }

            if (_adapter != null)
            {
                var listItem = _adapter.Find(clickParameters.Position);
                if (listItem != null)
                {
                    switch (listItem.CellStyle)
                    {
                        case ChatCellStyle.IncomingMessage:
                            ShowChatMessageActionsBottomSheet(listItem.Entity as ChatMessage);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Tapping the user name of an incoming message starts a reply to it; no session check
        /// happens here, because OnSendClicked checks for a session when the reply is sent.
        /// </summary>
        void OnItemUsernameClick(object sender, ClickParameters clickParameters)
        {
            if (_adapter != null)
            {
                var listItem = _adapter.Find(clickParameters.Position);
                if (listItem != null)
                {
                    switch (listItem.CellStyle)
                    {
                        case ChatCellStyle.IncomingMessage:
                            var message = listItem.Entity as ChatMessage;
                            if (message != null)
                            {
                                StartReplyTo(message.Id, message.UserName);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Likes need a session, and without one the login screen opens. A count below 0 from Like
        /// means nothing was sent, and nothing changes. Otherwise the like state is saved locally
        /// first; if that save fails it is logged and the shown count stays as it was, and if it
        /// succeeds the server's count is written into the message and the row is refreshed.
        /// </summary>
        async void OnItemLikesClick(object sender, LikesClickEventArgs args)
        {
            if (string.IsNullOrEmpty(SessionManager.Instance.GetSessionToken()))
            {
                ShowLoginFragment();
                return;
            }

            if (_adapter != null)
            {
                var listItem = _adapter.Find(args.ClickParameters.Position);
                if (listItem != null)
                {
                    switch (listItem.CellStyle)
                    {
                        case ChatCellStyle.IncomingMessage:
                            var message = listItem.Entity as ChatMessage;
                            if (message != null)
                            {
                                int likesCount = await Like(message.Id, args.IsLiked);
                                if (likesCount >= 0)
                                {
                                    try
                                    {
                                        var dbSettingRepository = await DbSettingsRepository.Create(C.Instance);
                                        await dbSettingRepository.SetChatMessageLike(message.Id, args.IsLiked);
                                    }
                                    catch (Exception err)
                                    {
                                        ErrorLog.Log(err);
                                        return;
                                    }

                                    message.LikeCount = likesCount;
                                    _adapter.UpdateMessage(message);
                                }
                            }
                            break;
                    }
                }
            }
        }

        #endregion

        #region actions

        /// <summary>
        /// Treats the user as at the end when the last fully visible row is within the last three
        /// positions. With 20 items the cutoff is 17, so a last visible row of 17 gives true and 16
        /// gives false. With two items or fewer the cutoff is -1 or lower, and since no row
        /// position, not even -1 for no visible row, is below it, the result is always true. The
        /// cast requires a LinearLayoutManager.
        /// </summary>
        bool IsAtTheEndOfList()
        {
            if (((LinearLayoutManager)_recyclerView.GetLayoutManager()).FindLastCompletelyVisibleItemPosition() < _adapter.ItemCount - 3)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores the reply target, shows the reply bar with the user name and opens the keyboard;
        /// a later call overwrites any earlier target.
        /// </summary>
        public void StartReplyTo(int messageId, string userName)
        {
            System.Console.WriteLine("Start Reply to message: {0}", messageId);

            _replyToMessageId = messageId;
            _replyToUserName = userName;

            if (_replyToContainer != null)
            {
                _replyToContainer.Visibility = ViewStates.Visible;
            }

            if (_textViewReplyToUsername != null)
            {
                _textViewReplyToUsername.Text = userName;
            }

            ShowKeyboard();
        }

        /// <summary>
        /// Resets the reply target to 0 and hides the bar; it is called after a successful send and
        /// from the bar's close button.
        /// </summary>
        void EndReplyTo()
        {
            System.Console.WriteLine("End Reply");

            _replyToMessageId = 0;
            _replyToUserName = string.Empty;

            if (_replyToContainer != null)
            {
                _replyToContainer.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Sends a like or unlike and returns whatever the repository returns, which the caller
        /// uses as the new like count. It returns -1 without a network call when the user is not
        /// logged in or has no token. Analytics events are recorded after each request that is
        /// sent.
        /// </summary>
        async Task<int> Like(int messageId, bool setLike)
        {
            Log.WriteLine("Like: {0}", messageId);

            if (SessionManager.Instance.IsLoggedIn())
            {
                var sessionToken = SessionManager.Instance.GetSessionToken();
                if (!string.IsNullOrEmpty(sessionToken))
                {
                    var messageRepository = ChatMessageRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);

                    var result = await messageRepository.LikeTheComment(messageId, sessionToken, setLike);

                    Log.WriteLine("Like sent to server");

                    GAnalytics.Instance.TrackAppEvent("comment_like", messageId.ToString());
                    YandexMetrikaHelper.ReportEvent("comment_like", messageId.ToString(), string.Empty);

                    return result;
                }
            }

            return -1;
        }

        #endregion

        #region navigation

        /// <summary>
        /// Pushes the login screen on top when the host is MainActivity; in any other activity
        /// nothing happens.
        /// </summary>
        void ShowLoginFragment()
        {
            var activity = Activity as MainActivity;
            if (activity != null)
            {
                var loginFragment = new LoginFragment();
                var fragmentTag = BaseActivity.GenerateFragmentTag(loginFragment, "");
                activity.PushFragment(loginFragment, fragmentTag, false, false, true);
            }
        }

        /// <summary>
        /// Shows the keyboard for the message box, then clears and requests focus so that the box
        /// ends up focused and a focus-gain event reaches OnFocusChanged.
        /// </summary>
        void ShowKeyboard()
        {
            var activity = Activity as MainActivity;
            if (activity != null && _editTextMessage != null)
            {
                activity.ShowKeyboard(_editTextMessage);
                _editTextMessage.ClearFocus();
                _editTextMessage.RequestFocus();
            }
        }

        /// <summary>
        /// Hides the keyboard through MainActivity and does nothing in any other host.
        /// </summary>
        void HideKeyboard()
        {
            var activity = Activity as MainActivity;
            if (activity != null)
            {
                activity.HideKeyboard();
            }
        }

        #endregion
    }
}
