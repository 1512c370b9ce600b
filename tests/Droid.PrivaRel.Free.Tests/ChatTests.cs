using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Base.Droid;
using GalneVel.Shared;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Droid.PrivaRel.Free.Tests
{
    // The app chat and the comments of a news item, with another fan on the hub beside the app.
    public class ChatTests
    {
        // Another fan signed in on the hub, in the given room; Received gets what the room's others write.
        sealed class OtherFan : IDisposable
        {
            public HubConnection Connection;
            public IHubProxy Hub;
            public readonly TaskCompletionSource<ChatMessage> Received = new TaskCompletionSource<ChatMessage>();

            public static async Task<OtherFan> Join(AppRun app, ChatRoomType room, int itemId)
            {
                var fan = new OtherFan();
                var token = (await new Session(app.Server.Options).GetSessionTokenAsync(AccountProvider.Google, "other", "d", "d2")).Token;
                fan.Connection = app.Server.Hub(token, out fan.Hub);
                fan.Hub.On<ChatMessage>("broadcastMessage", m => fan.Received.TrySetResult(m));
                await fan.Connection.Start();
                await fan.Hub.Invoke<ResponseData>("JoinRoom", room, itemId);
                return fan;
            }

            public void Dispose() => Connection.Dispose();
        }

        static void SignIn(AppRun app) => app.Do("tap buttonFacebookLogin", "tap layoutContinue", "back");

        [Fact]
        public async Task AppChatSendsAReplyAndShowsAnotherFansMessage()
        {
            await using var app = await AppRun.Start();
            using var fan = await OtherFan.Join(app, ChatRoomType.App, 1);
            Assert.Contains("[textViewTitle] Chat" + Environment.NewLine + "    [textViewUnseenCount] 6", app.Do("drawer"));
            Assert.Contains("[textViewMessage] What a header!", app.Do("tap textViewTitle 10"));
            Assert.Contains("[buttonFacebookLogin]", app.Do("type editTextMessage Hi", "tap buttonSend"));
            SignIn(app);

            Assert.Contains("[buttonReplyTo] Reply", app.Do("tap textViewMessage 2"));
            Assert.Contains("[textViewReplyToUsername] Lucia", app.Do("tap buttonReplyTo"));
            app.Do("type editTextMessage Sure", "tap buttonSend");
            var sent = await fan.Received.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(("Sure", "Lucia", SessionManager.Instance.GetCurrentUserId()), (sent.Text, sent.ReplyTo, sent.UserId));

            await fan.Hub.Invoke<ResponseData>("SendMessage", ChatRoomType.App, 1, "Hala Madrid", "k-fan", 0);
            Assert.Contains("[textViewMessage] Hala Madrid", app.Do("screen"));
            Assert.DoesNotContain("[textViewUnseenCount]", app.Do("drawer"));
        }

        [Fact]
        public async Task AMessageTheChatServiceDidNotTakeStaysInTheInput()
        {
            await using var app = await AppRun.Start();
            app.Do("drawer", "tap textViewTitle 10", "type editTextMessage Hi", "tap buttonSend");
            // The chat service can't be reached (nothing answers on port 9): the text stays, to be sent again.
            Environment.SetEnvironmentVariable("CHAT_URL", "http://127.0.0.1:9/messenger");
            SignIn(app);
            Assert.Contains("[editTextMessage] Hi", app.Do("type editTextMessage Hi", "tap buttonSend"));
        }

        [Fact]
        public async Task CommentsLikeUnlikeAndReplyWhenSignedIn()
        {
            await using var app = await AppRun.Start();
            using var fan = await OtherFan.Join(app, ChatRoomType.News, 101);
            app.Do("screen", "tap textViewTitle 2", "tap textViewCommentsCount 2");
            Assert.Contains("[textViewMessage] Modric was everywhere.", app.Screen);
            Assert.Contains("[buttonFacebookLogin]", app.Do("tap textViewLikesCount 2"));
            SignIn(app);

            // One like per fan: a second tap takes it back; the server counts the same.
            var likes = app.Server.App.Services.GetRequiredService<Server.Store>().Likes;
            Assert.Contains("[textViewUserName] Carlos" + Environment.NewLine + "   [textViewLikesCount] 2", app.Do("tap textViewLikesCount 2"));
            Assert.Equal(new[] { SessionManager.Instance.GetSessionToken() }, likes[1012]);
            Assert.Contains("[textViewUserName] Carlos" + Environment.NewLine + "   [textViewLikesCount] 1", app.Do("tap textViewLikesCount 2"));
            Assert.Empty(likes[1012]);

            Assert.Contains("[textViewReplyToUsername] Marco", app.Do("tap textViewReply 1"));
            Assert.Contains("[textViewMessage] Agreed", app.Do("type editTextMessage Agreed", "tap buttonSend"));
            var sent = await fan.Received.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(("Agreed", "Marco"), (sent.Text, sent.ReplyTo));
            // Reopened, the comment shows under the fan's name (the open list's own copy may miss updateMessage, which can come
            // before the answer that adds the copy).
            Assert.Contains("[textViewUserName] " + sent.UserName, app.Do("back", "tap textViewCommentsCount 2"));
        }

        static ChatMessage Message(int id, int day, int hour) =>
            new ChatMessage { Id = id, Type = ChatMessageType.Message, UserId = 1, Date = new DateTime(2026, 12, day, hour, 0, 0) };

        // The rows: a message by its id, a day header by "day.", the new-messages marker by "new".
        static string Rows(ChatAdapter chat) => string.Join(" ", Enumerable.Range(0, chat.ItemCount).Select(chat.Find)
            .Select(i => i.Entity is ChatMessage m ? m.Id.ToString() : i.Entity is DateTime d ? d.Day + "." : "new"));

        [Fact]
        public async Task DayHeadersPagesAndTheNewMessagesMarker()
        {
            await using var app = await AppRun.Start();
            // One header a day, messages in date order, whatever order they came in; comments have no headers.
            var chat = new ChatAdapter(new[] { Message(1, 3, 10), Message(2, 4, 12), Message(3, 3, 11) }, ChatDisplayType.Messages, ChatRoomType.News, 1);
            Assert.Equal("3. 1 3 4. 2", Rows(chat));
            Assert.Equal("1 3 2", Rows(new ChatAdapter(new[] { Message(1, 3, 10), Message(3, 3, 11), Message(2, 4, 12) }, ChatDisplayType.Comments, ChatRoomType.News, 1)));

            // An older page goes in front; the day it shares with the list keeps one header.
            chat.InsertRange(new List<ChatMessage> { Message(-2, 2, 8), Message(0, 3, 9) });
            Assert.Equal("2. -2 3. 0 1 3 4. 2", Rows(chat));

            // One marker, at the end when it came; a live message on a new day gets its header.
            chat.AddNewMessagesItem();
            chat.AddNewMessagesItem();
            chat.AddMessage(Message(4, 4, 13));
            chat.AddMessage(Message(5, 5, 9));
            Assert.Equal("2. -2 3. 0 1 3 4. 2 new 4 5. 5", Rows(chat));
            Assert.Equal((8, -2, 5), (chat.GetNewMessagesItemPosition(), ((ChatMessage)chat.FindFirstMessageItem().Entity).Id, ((ChatMessage)chat.FindLastMessageItem().Entity).Id));
            chat.RemoveNewMessagesItem();
            Assert.Equal(-1, chat.GetNewMessagesItemPosition());
        }
    }
}
