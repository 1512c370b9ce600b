// The chat service replacement: the ChatHub with the real SignalR 2 client, and ChatMessageRepository's routes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalneVel.Shared;
using Microsoft.AspNet.SignalR.Client;
using Xunit;

namespace Droid.PrivaRel.Free.Tests
{
    /// <summary>
    /// Each test starts its own server. A session token is needed only for posting, so the reader
    /// connects anonymously.
    /// </summary>
    public class ServerChatTests
    {
        [Fact]
        public async Task HubSendsToTheOtherMembersAndBackToTheSender()
        {
            await using var run = await ServerRun.Start();
            var token = (await new Session(run.Options).GetSessionTokenAsync(AccountProvider.Facebook, "fan", "device", "device2")).Token;
            var received = new TaskCompletionSource<ChatMessage>();
            var updated = new TaskCompletionSource<ChatMessage>();
            // echoes counts broadcastMessage events that reach the writer. The test expects the
            // sender to get updateMessage instead.
            var echoes = 0;
            using var writer = run.Hub(token, out var writerHub);
            using var reader = run.Hub(null, out var readerHub);
            // All handlers are registered before Start, so no event that arrives after joining
            // goes unhandled.
            writerHub.On<ChatMessage>("updateMessage", m => updated.TrySetResult(m));
            writerHub.On<ChatMessage>("broadcastMessage", m => echoes++);
            readerHub.On<ChatMessage>("broadcastMessage", m => received.TrySetResult(m));
            await writer.Start();
            await reader.Start();
            // Both connections join room type App with item 0 before anything is sent, so both are
            // members when the message goes out.
            await writerHub.Invoke<ResponseData>("JoinRoom", ChatRoomType.App, 0);
            await readerHub.Invoke<ResponseData>("JoinRoom", ChatRoomType.App, 0);

            // An anonymous connection may not post, and the hub returns Error without broadcasting
            // anything.
            Assert.Equal(ResponseStatus.Error, (await readerHub.Invoke<ResponseData>("SendMessage", ChatRoomType.App, 0, "anonymous", "k0", 0)).Status);
            Assert.Equal(ResponseStatus.Success, (await writerHub.Invoke<ResponseData>("SendMessage", ChatRoomType.App, 0, "Hala Madrid", "k1", 1004)).Status);

            // WaitAsync limits each wait to 10 seconds, so a message that never arrives fails the
            // test instead of hanging it.
            var got = await received.Task.WaitAsync(TimeSpan.FromSeconds(10));
            var own = await updated.Task.WaitAsync(TimeSpan.FromSeconds(10));
            // The reader's broadcast and the writer's update carry the same id, so there is only
            // one stored message.
            Assert.Equal(("Hala Madrid", "Carlos", own.Id), (got.Text, got.ReplyTo, got.Id));
            // UniqueKey k1 comes back in the update, which lets the sender match it to the message
            // it posted.
            Assert.Equal("k1", own.UniqueKey);
            Assert.Equal(0, echoes);
            var chat = ChatMessageRepository.Create(run.Options, null, run);
            // A start of 0 with 3 gives the newest three, with the new message last. A start of
            // 1005 with 2 gives the two messages before 1005.
            Assert.Equal(new[] { 1005, 1006, own.Id }, (await chat.GetChatMessagesForRoom(1, ChatRoomType.App, 0, "en", 0, 3)).Select(i => i.Id));
            Assert.Equal(new[] { 1003, 1004 }, (await chat.GetChatMessagesForRoom(1, ChatRoomType.App, 0, "en", 1005, 2)).Select(i => i.Id));
        }

        [Fact]
        public async Task CommentsPageCountAndLikeOncePerSession()
        {
            await using var run = await ServerRun.Start();
            var chat = ChatMessageRepository.Create(run.Options, null, run);

            // Comments page from oldest to newest. Start 0 means from the beginning, and a message
            // id means after that message, so a size of 50 returns only the two that remain.
            Assert.Equal(new[] { 1011, 1012 }, (await chat.GetChatMessagesForRoomChronologically(1, ChatRoomType.News, 101, "en", 0, 2)).Select(i => i.Id));
            Assert.Equal(new[] { 1013, 1014 }, (await chat.GetChatMessagesForRoomChronologically(1, ChatRoomType.News, 101, "en", 1012, 50)).Select(i => i.Id));
            // "To" includes its bound 1012, and "From" on the next line includes its bound 1013.
            Assert.Equal(new[] { 1011, 1012 }, (await chat.GetAllChatMessagesForRoomChronologicallyTo(1012, 1, ChatRoomType.News, 101, "en")).Select(i => i.Id));
            Assert.Equal(new[] { 1013, 1014 }, (await chat.GetAllChatMessagesForRoomFrom(1013, 1, ChatRoomType.News, 101, "en")).Select(i => i.Id));
            // The two most-liked comments come back in id order.
            Assert.Equal(new[] { 1011, 1013 }, (await chat.GetTopLikedMessages(1, ChatRoomType.News, 101, "en", 2)).Select(i => i.Id));
            Assert.Equal(4, await chat.GetAllChatMessagesCountForRoom(1, ChatRoomType.News, 101, "en"));
            // Likes are counted per key: a repeat like by "a" keeps 1, "b" makes it 2, and false
            // from "a" takes it back to 1.
            Assert.Equal(new[] { 1, 1, 2, 1 }, new[]
            {
                await chat.LikeTheComment(1014, "a", true), await chat.LikeTheComment(1014, "a", true),
                await chat.LikeTheComment(1014, "b", true), await chat.LikeTheComment(1014, "a", false),
            });
        }
    }
}
