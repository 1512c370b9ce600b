/*
 * Each test starts the stub server and the app through AppRun, drives it with launcher commands
 * (tap, menu, scroll, swipe, pinch, back, drawer, tab) and checks the printed screen, where each
 * view appears as its id in brackets followed by its content. Some tests also check files the app
 * wrote under ANDROID_DATA, change the server's Store through its services, or reach into views on
 * the app's thread with AndroidHost.Run. The gallery title test calls GalleryActivity's private
 * members by reflection without starting the app. Every awaited AppRun is disposed at the test's
 * end, quitting the phone and stopping the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Views;
using Android.Widget;
using Base.Droid;
using GalneVel.Shared;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Droid.PrivaRel.Free.Tests
{
    // Articles, the photo gallery, sharing and web links, as a user reaches them from the feed and the drawer.
    public class ArticleTests
    {
        /// <summary>
        /// The platform's line break, so that an assertion can span two screen lines printed one
        /// after the other.
        /// </summary>
        static readonly string NL = Environment.NewLine;

        [Fact]
        public async Task ArticleShowsTheNewsItsCommentsAndTheAutoPostLink()
        {
            await using var app = await AppRun.Start();
            // The trailing number picks one of several views that share the id textViewTitle.
            app.Do("tap textViewTitle 2");
            Assert.Contains("[textViewTitle] Real beat Barcelona in the Clasico", app.Screen);
            Assert.Contains("[textViewDateTop] 1 hour ago" + NL + "[textViewSourceTop] Club press office", app.Screen);
            Assert.Contains("[textViewPhotosCount]    3 photos", app.Screen);
            Assert.Contains("Vinicius opened the scoring", app.Screen);
            Assert.Contains("[textViewMessage] Deserved win.", app.Screen);
            // The count must come on the line right after the floating panel, so it is checked as
            // a view inside that panel.
            Assert.Contains("[layoutCommentsFloatingPanel]" + NL + "[textViewCommentsCount] 4 comments", app.Screen);
            // A dialog is printed after a "-- dialog" line, under the screen it covers.
            Assert.Contains("-- dialog" + NL + "[textViewTitle] Share with friends", app.Do("menu Share with friends"));
            Assert.Contains("TEXT=Real beat Barcelona in the Clasico https://store.example", app.Do("tap fbButton"));
            // The article's own panel downloads the text itself and hands on no picture.
            Assert.EndsWith("SEND type=text/plain TEXT=Real beat Barcelona in the Clasico https://store.example/apps/real-live", app.Do("tap imageViewCloseBtn", "tap fbButton").TrimEnd());

            // An auto-post, opened from its link: the "more" link shows its page.
            app.Screen = app.Phone.Start("https://news.clubportal.example/privarel/x/news/106/");
            // Start again on the same AppRun, so the server and the storage folder of the first
            // launch are kept.
            Assert.Contains("[textViewMoreSource] Fan blog", app.Screen);
            Assert.Contains("[webView] <https://blog.example/post/106>", app.Do("tap layoutMoreContainer"));
        }

        [Fact]
        public async Task GalleryCountsSwipesAndSavesAndSharesThePhotoOnScreen()
        {
            await using var app = await AppRun.Start();
            Assert.Contains("[toolbar] 1 of 4", app.Do("tap imageView 3"));
            // One scroll of the pager moves the title from 1 of 4 to 2 of 4 and puts the second
            // picture of item 102 on screen.
            Assert.Contains("[toolbar] 2 of 4" + NL + "[galleryPhotoView] <https://media.example/p/102-2.jpg>", app.Do("scroll viewPager"));
            Assert.Contains("toast: Photo saved to the gallery", app.Do("menu Save"));
            Assert.Contains("opened outside the app: SEND content://", app.Do("menu Share with friends"));

            // The files hold where their picture came from: the photo on screen, not a neighbour kept by the pager.
            var data = Environment.GetEnvironmentVariable("ANDROID_DATA");
            // Taking the first file assumes that Save left a single file in Pictures; the folder
            // is new for this run, because Start was given no data folder.
            Assert.Equal("https://media.example/p/102-2.jpg", File.ReadAllText(Directory.GetFiles(Path.Combine(data, "Pictures"))[0]));
            Assert.Equal("https://media.example/p/102-2.jpg", File.ReadAllText(Path.Combine(data, "cache", "images", "image.png")));

            // Shared while the photo on screen has no picture yet, as while it loads: nothing is shared, nothing fails.
            AndroidHost.Run(() => ((ImageView)ViewTree.Find(AndroidHost.CurrentActivity.Window.DecorView, "galleryPhotoView")[0]).SetImageDrawable(null));
            // Only the absence of "error:" is checked: the share gives no screen of its own to
            // compare.
            Assert.DoesNotContain("error:", app.Do("menu Share with friends"));

            // Back on the feed its video players run again.
            Assert.StartsWith("== MainActivity", app.Do("back"));
            Assert.DoesNotContain("(paused)", app.Screen);
        }

        [Fact]
        public void GalleryWithoutAnActionBarTitlesOnePhoto()
        {
            // A layout without a toolbar leaves the gallery no action bar.
            var gallery = new GalleryActivity();
            // One photo set by hand, so that index 0 below points at a real item.
            typeof(GalleryActivity).GetField("_photos", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(gallery, new List<Photo> { new Photo() });
            // The test passes if Invoke throws nothing; a failure inside would surface as a
            // TargetInvocationException.
            typeof(GalleryActivity).GetMethod("SetupToolbarTitle", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(gallery, new object[] { 0 });
        }

        [Fact]
        public async Task GalleryPhotoZoomsAndMovesAndALongFastVerticalSwipeClosesTheGallery()
        {
            await using var app = await AppRun.Start("rmaisportfancom://news/102");
            app.Do("tap imageView");
            Assert.Contains("[galleryPhotoView] <https://media.example/p/102-1.jpg> scale 2, offset -540,-960", app.Do("pinch galleryPhotoView 2"));
            // The horizontal swipe of -300 moves the x offset from -540 to -840, while the y
            // offset stays at -960.
            Assert.Contains("scale 2, offset -840,-960", app.Do("swipe galleryPhotoView -300 0 3000"));

            // A short swipe and a slow one leave the gallery open.
            Assert.StartsWith("== GalleryActivity", app.Do("swipe galleryPhotoView 0 200"));
            Assert.StartsWith("== GalleryActivity", app.Do("swipe galleryPhotoView 0 800 3000"));
            // The same 800 swipe with no third argument counts as fast and closes the gallery,
            // which brings back the article's page.
            Assert.Contains("[textViewSmallTitle] Training in pictures", app.Do("swipe galleryPhotoView 0 800"));
        }

        [Fact]
        public async Task ShareFromTheDrawerAGoalAndAPrediction()
        {
            await using var app = await AppRun.Start();
            app.Do("drawer", "tap textViewTitle 11", "tap waButton");
            Assert.Contains("SEND type=image/png TEXT=Real Live: news, matches and chat of Real Madrid https://store.example/apps/real-live STREAM=content://droid.privarel.free.fileprovider/image.png", app.Screen);
            // This cached share picture holds the text "70 bytes", unlike the URL that the
            // gallery's cached file holds.
            Assert.Equal("70 bytes", File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("ANDROID_DATA"), "cache", "images", "image.png")));

            // Close the dialog, open match row 4, go to its second tab and share one of its items
            // through Twitter.
            app.Do("tap imageViewCloseBtn", "tap textViewStatus 4", "tab 2", "tap imageViewShare", "tap twButton");
            Assert.Contains("TEXT=Goal! K. Mbappe (Real Madrid), 18'", app.Screen);

            // Back from the match to the feed, then vote on match row 3 and share that prediction.
            app.Do("tap imageViewCloseBtn", "back", "tap textViewCountdown 3", "tap predictionButton3", "tap sharePredictionButton", "tap amButton");
            Assert.Contains("TEXT=My prediction for Barcelona - Real Madrid: 2", app.Screen);

            // A share answer without a picture still reaches the dialog's panel: it stops loading.
            app.Server.App.Services.GetRequiredService<Server.Store>().Obj("app").Parent["shareImage"] = null;
            // The Store is shared with the running server, so the next share request already gets
            // the null picture.
            Assert.DoesNotContain("(loading)", app.Do("tap imageViewCloseBtn", "drawer", "tap textViewTitle 11"));
        }

        [Fact]
        public async Task LinkRowAndLoginLinksOpenTheirPages()
        {
            await using var app = await AppRun.Start();
            Assert.Contains("[webView] <https://tickets.example/real>", app.Do("drawer", "tap textViewTitle 14"));
            // Drawer item 15 is the login page; its privacy link opens a web view, and back
            // returns to the page holding the terms link.
            Assert.Contains("[webView] <https://sportnews.example/privacypolicy/app>", app.Do("back", "drawer", "tap textViewTitle 15", "tap textViewPrivacyPolicy"));
            Assert.Contains("[webView] <https://sportnews.example/termsofuse/app>", app.Do("back", "tap textViewTermsOfUse"));
        }
    }
}
