using System.Threading.Tasks;
using Xunit;

namespace Droid.PrivaRel.Free.Tests
{
    public class StartTests
    {
        [Fact]
        public async Task StartOpensTheFeedWithTheServersNews()
        {
            await using var app = await AppRun.Start();
            Assert.Contains("== MainActivity", app.Screen);
            Assert.Contains("Real beat Barcelona in the Clasico", app.Screen);
        }
    }
}
