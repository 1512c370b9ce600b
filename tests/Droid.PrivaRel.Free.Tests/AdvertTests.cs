// Adverts (issue 12, free app): the MoPub stand-in never fills, so native ad slots stay collapsed; launches are counted in the
// app's storage and the interstitial is asked for (the stand-in logs it) from the sixth launch on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Views;
using Base.Droid;
using GalneVel.Shared;
using Xunit;

namespace Droid.PrivaRel.Free.Tests
{
    public class AdvertTests
    {
        static IEnumerable<View> All(View view) =>
            new[] { view }.Concat(view is ViewGroup group ? Enumerable.Range(0, group.ChildCount).SelectMany(i => All(group.GetChildAt(i))) : new View[0]);

        [Fact]
        public async Task SlotsStayCollapsedAndTheSixthLaunchOnRequestsAnInterstitial()
        {
            var data = AppRun.NewData();
            var stderr = Console.Error;
            var log = new StringWriter();
            Console.SetError(log);
            try
            {
                for (var launch = 1; launch <= 7; launch++)
                {
                    // Interval 1000 and above means every launch, as 0 does (the server's value).
                    if (launch == 7)
                        await new SQLite.SQLiteAsyncConnection(Path.Combine(data, "databases", "sportsfeed.db3"))
                            .ExecuteAsync("update Advert set UsesCountInterval = ? where Type = ?", 1000, (int)AdvertType.MoPubFullscreen);
                    await using var app = await AppRun.Start(data: data);
                    Assert.Equal(launch >= 6, log.ToString().Contains("Loading interstitial ad unit fullscreen-unit"));
                    log.GetStringBuilder().Clear();
                    if (launch == 1)
                    {
                        var slots = AndroidHost.Run(() => All(AndroidHost.CurrentActivity.Window.DecorView).OfType<MoPubBigNativeAdView>().Select(v => v.Visibility).ToList());
                        Assert.NotEmpty(slots);
                        Assert.All(slots, v => Assert.Equal(ViewStates.Gone, v));
                    }
                }
            }
            finally
            {
                Console.SetError(stderr);
            }
        }
    }
}
