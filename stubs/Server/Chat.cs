// Replacement of the chat service: the REST routes of ChatMessageRepository and the hub "ChatHub" over the
// ASP.NET SignalR 2 wire protocol (negotiate, connect, start, send, poll, abort; long polling only).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using static Server.Api;
using static Server.Store;

namespace Server
{
    static class Chat
    {
        // The app's ChatRoomType and ChatMessageType numbers.
        public const int RoomApp = 1, RoomNews = 2;
        const int TypeMessage = 1;

        sealed class Connection
        {
            public int UserId, RoomType, ItemId;
            public int Cursor;
            public readonly Channel<string> Out = Channel.CreateUnbounded<string>();
        }

        /// <summary>Messages of a room, oldest first. The app has one app chat, whatever item id it passes.</summary>
        public static IEnumerable<JsonObject> Room(Store d, int roomType, int itemId) =>
            d.L("chat").Where(m => SameRoom(I(m, "RoomType"), I(m, "ItemId"), roomType, itemId)).OrderBy(m => I(m, "Id"));

        static bool SameRoom(int type1, int item1, int type2, int item2) => type1 == type2 && (type1 == RoomApp || item1 == item2);

        /// <summary>Author and replied-to message of a stored message.</summary>
        public static void Fill(Store d, JsonObject m)
        {
            var user = d.User(I(m, "UserId"));
            m["UserName"] = S(user, "Name");
            m["UserLogoUrl"] = S(user, "Logo");
            m["LocalDate"] = S(m, "Date");
            var reply = d.L("chat").FirstOrDefault(r => I(r, "Id") == I(m, "ReplyToMessageId") && I(m, "ReplyToMessageId") > 0);
            m["ReplyTo"] = S(reply, "UserName");
            m["ReplyToMessageText"] = S(reply, "Text");
        }

        public static void Map(WebApplication app, Store d)
        {
            void Get(string path, Func<HttpContext, object> answer) => Api.Get(app, d, path, answer);
            IEnumerable<JsonObject> RoomOf(HttpContext c) => Room(d, Q(c, "roomType"), Q(c, "itemId"));
            bool Chronologically(HttpContext c) => T(c, "chronologically") == "true";

            Get("/chat/messages", c =>
            {
                int from = Q(c, "fromMessageId"), count = Q(c, "count");
                return Chronologically(c)
                    ? RoomOf(c).Where(m => I(m, "Id") > from).Take(count).ToList()
                    : RoomOf(c).Where(m => from == 0 || I(m, "Id") < from).Reverse().Take(count).Reverse().ToList();
            });
            Get("/chat/messages/all", c => RoomOf(c).Where(m => Chronologically(c) ? I(m, "Id") <= Q(c, "messageId") : I(m, "Id") >= Q(c, "messageId")).ToList());
            Get("/chat/top", c => RoomOf(c).OrderByDescending(m => I(m, "LikeCount")).ThenByDescending(m => I(m, "Id")).Take(Q(c, "count")).ToList());
            Get("/chat/count", c => RoomOf(c).Count());
            Get("/chat/like", c =>
            {
                var message = d.L("chat").First(m => I(m, "Id") == Q(c, "messageId"));
                if (!d.Likes.TryGetValue(I(message, "Id"), out var likers))
                    d.Likes[I(message, "Id")] = likers = new HashSet<string>();
                var token = T(c, "sessionToken") ?? "";
                if (T(c, "setLike") == "True" ? likers.Add(token) : likers.Remove(token))
                    message["LikeCount"] = I(message, "LikeCount") + (T(c, "setLike") == "True" ? 1 : -1);
                return I(message, "LikeCount");
            });

            var connections = new ConcurrentDictionary<string, Connection>();
            Connection Of(HttpContext c) => connections[T(c, "connectionToken")];
            string Invocation(string method, JsonObject message) =>
                Json(new JsonObject { ["H"] = "ChatHub", ["M"] = method, ["A"] = new JsonArray(message.DeepClone()) });

            // This reply keeps the SignalR 2 default connection, disconnect and transport-connect
            // timeouts and the zero poll delay. It sends no KeepAliveTimeout, so the client does
            // not watch for keep-alives, whereas a SignalR 2 server with default settings sends 20
            // seconds.
            app.Map("/messenger/negotiate", (HttpContext c) =>
            {
                var id = Guid.NewGuid().ToString("N");
                lock (d)
                    connections[id] = new Connection { UserId = d.Sessions.GetValueOrDefault(T(c, "token") ?? "") };
                return Results.Text(Json(new
                {
                    Url = "/messenger", ConnectionToken = id, ConnectionId = id, KeepAliveTimeout = (double?)null, DisconnectTimeout = 30.0,
                    ConnectionTimeout = 110.0, TryWebSockets = false, ProtocolVersion = T(c, "clientProtocol") ?? "1.5", TransportConnectTimeout = 5.0, LongPollDelay = 0.0,
                }), "application/json");
            });
            // Only long polling: the client falls back to it when server-sent events are refused.
            app.Map("/messenger/connect", (HttpContext c) => T(c, "transport") == "longPolling" && connections.ContainsKey(T(c, "connectionToken") ?? "")
                ? Results.Text("{\"C\":\"0\",\"S\":1,\"M\":[]}", "application/json")
                : Results.BadRequest());
            // This answers started for any connection token, unlike SignalR 2, which checks the
            // token first.
            app.Map("/messenger/start", () => Results.Text("{\"Response\":\"started\"}", "application/json"));
            async Task<IResult> Poll(HttpContext c)
            {
                if (!connections.TryGetValue(T(c, "connectionToken") ?? "", out var connection))
                    return Results.Text("{\"D\":1,\"M\":[]}", "application/json");
                using var wait = CancellationTokenSource.CreateLinkedTokenSource(c.RequestAborted, app.Lifetime.ApplicationStopping);
                // A poll is held here for at most 20 seconds, although the negotiate reply
                // announces a 110-second ConnectionTimeout, up to which a SignalR 2 server keeps a
                // long poll open.
                wait.CancelAfter(TimeSpan.FromSeconds(20));
                try
                {
                    await connection.Out.Reader.WaitToReadAsync(wait.Token);
                }
                catch (OperationCanceledException)
                {
                }
                // The messageId the client echoes back from C is not read, and messages come from
                // the connection's channel instead. SignalR 2 resumes from that cursor.
                var messages = new List<string>();
                while (connection.Out.Reader.TryRead(out var message))
                    messages.Add(message);
                return Results.Text($"{{\"C\":\"{Interlocked.Increment(ref connection.Cursor)}\",\"M\":[{string.Join(",", messages)}]}}", "application/json");
            }
            foreach (var path in new[] { "/messenger/poll", "/messenger/reconnect" })
                app.Map(path, async (HttpContext c) => { return await Poll(c); });
            app.Map("/messenger/abort", (HttpContext c) =>
            {
                if (connections.TryRemove(T(c, "connectionToken") ?? "", out var connection))
                    connection.Out.Writer.TryComplete();
                return Results.Text("");
            });
            app.Map("/messenger/send", async (HttpContext c) =>
            {
                var connection = Of(c);
                // The client posts "data=<invocation>" form-encoded, without a Content-Type.
                var call = JsonNode.Parse((string)QueryHelpers.ParseQuery(await new System.IO.StreamReader(c.Request.Body).ReadToEndAsync())["data"]);
                var args = call["A"].AsArray();
                object result;
                // The hub name in H is not read and the arguments are taken by position, whereas
                // SignalR 2 resolves the hub by its name and reports an unresolved method in E
                // with its own wording.
                lock (d)
                    result = S(call, "M").ToLowerInvariant() switch
                    {
                        "joinroom" => Join(connection, (int)args[0], (int)args[1]),
                        "sendmessage" => Send(c, connection, (int)args[0], (int)args[1], (string)args[2], (string)args[3], (int)args[4]),
                        _ => null,
                    };
                var id = JsonSerializer.Serialize(S(call, "I"));
                return Results.Text(result == null ? $"{{\"I\":{id},\"E\":\"Unknown method\"}}" : $"{{\"I\":{id},\"R\":{Json(result)}}}", "application/json");
            });

            object Join(Connection connection, int roomType, int itemId)
            {
                connection.RoomType = roomType;
                connection.ItemId = itemId;
                return Response(true, userId: connection.UserId);
            }

            // The new message goes to the room's other members as broadcastMessage and back to the sender, stored, as updateMessage.
            object Send(HttpContext c, Connection sender, int roomType, int itemId, string text, string uniqueKey, int replyToMessageId)
            {
                if (sender.UserId == 0)
                    return Response(false, "Sign in to write");
                var message = new JsonObject
                {
                    ["Id"] = ++d.NextMessageId, ["RoomType"] = roomType, ["ItemId"] = itemId, ["Type"] = TypeMessage, ["Date"] = Iso(DateTime.UtcNow),
                    ["UniqueKey"] = uniqueKey, ["UserId"] = sender.UserId, ["Text"] = text, ["ReplyToMessageId"] = replyToMessageId, ["LikeCount"] = 0,
                };
                Fill(d, message);
                d.Add("chat", message);
                foreach (var other in connections.Values.Where(o => o != sender && SameRoom(o.RoomType, o.ItemId, roomType, itemId)))
                    other.Out.Writer.TryWrite(Invocation("broadcastMessage", message));
                // After the answer: the sender adds its own copy on the answer, and updateMessage finds it by UniqueKey.
                var update = Invocation("updateMessage", message);
                c.Response.OnCompleted(() => Task.FromResult(sender.Out.Writer.TryWrite(update)));
                return Response(true, userId: sender.UserId);
            }
        }
    }
}
