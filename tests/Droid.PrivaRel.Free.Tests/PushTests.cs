// Push (issue 12): the launcher's push reaches PushHandlerService, which posts a notification; its tap starts the app with the ids.
using System.Threading.Tasks;
using Plugin.Settings;
using Xunit;

namespace Droid.PrivaRel.Free.Tests
{
    public class PushTests
    {
        [Fact]
        public async Task PushedNewsAndMatchOpenFromTheirNotifications()
        {
            await using var app = await AppRun.Start();
            Assert.NotEmpty(CrossSettings.Current.GetValueOrDefault("PushNotificationsTokenKey", ""));

            Assert.Contains("notification 1: Real Live: Three goals", app.Do("push alert=Three goals open-news-id=110"));
            Assert.Contains("A 3-1 win opens the group stage.", app.Do("notification 1"));
            app.Do("push alert=Kick-off open-match-id=207");
            Assert.Contains("== MainActivity: Real Madrid - Sevilla", app.Do("notification 1"));
        }

        [Fact]
        public async Task ExtrasChooseTheScreen()
        {
            await using var app = await AppRun.Start();
            string Open(string extras) => app.Do("push alert=Hi " + extras, "notification 1");

            Assert.Contains("A 3-1 win opens the group stage.", Open("open-match-id=207 open-news-id=110"));
            Assert.Contains("== MainActivity: Fan chat", Open("open-chatmessage-id=1005 chat-room-type=1 chat-room-item-id=0"));
            Assert.Contains("Deserved win.", Open("open-chatmessage-id=1013 chat-room-type=2 chat-room-item-id=101"));
            // Room ids without a message id, and an id that is no number, open the feed.
            Assert.Contains("== MainActivity: Real Live", Open("chat-room-type=2 chat-room-item-id=101"));
            Assert.Contains("== MainActivity: Real Live", Open("open-news-id=latest"));
        }
    }
}
