/*
 * Signs in and out through the app's own screens against the test server, and checks each step
 * both on screen and in the server's session store. The first test loops over the two login
 * buttons: it signs in, matches the app's token and user id against the server, then signs out.
 * The second test reads SessionManager directly around a token refresh that succeeds, one that
 * fails, and a logout.
 */
using System;
using System.Threading.Tasks;
using Base.Droid;
using GalneVel.Shared;
using Microsoft.Extensions.DependencyInjection;
using Plugin.Settings;
using Xunit;

namespace Droid.PrivaRel.Free.Tests
{
    // Signing in with Facebook or Google (the stand-ins' test account) and out, and the session SessionManager keeps.
    public class LoginTests
    {
        [Fact]
        public async Task SignInWithEachProviderAndSignOut()
        {
            await using var app = await AppRun.Start();
            // This is the server's live map from token to user id, read again at each check, so it
            // reflects every later sign-in and sign-out.
            var sessions = app.Server.App.Services.GetRequiredService<Server.Store>().Sessions;
            Assert.Contains("[textViewPrivacyPolicy] Privacy policy", app.Do("drawer", "tap textViewTitle 15"));
            // Each pair is a login button and the start of the user logo it should show: a
            // graph.facebook.com address for Facebook, the default player image for Google.
            foreach (var (button, logo) in new[] { ("buttonFacebookLogin", "<https://graph.facebook.com/"), ("buttonGoogleLogin", "<ic_player_default>") })
            {
                Assert.Contains("[imageViewUserLogo] " + logo, app.Do("tap " + button));
                Assert.Contains("[textViewUserNickName] Test User", app.Screen);
                var token = SessionManager.Instance.GetSessionToken();
                Assert.Equal(sessions[token], SessionManager.Instance.GetCurrentUserId());

                Assert.Contains("[textViewGreeting] Test User", app.Do("tap layoutContinue", "drawer", "tap textViewTitle 15"));
                Assert.Contains("[buttonFacebookLogin] Log in with Facebook", app.Do("tap toolbarLogOutIcon"));
                Assert.DoesNotContain(token, sessions.Keys);
            }
        }

        [Fact]
        public async Task SessionTokenRefreshKeepsTheUserAndLogoutClearsEveryKey()
        {
            await using var app = await AppRun.Start();
            var session = SessionManager.Instance;
            Assert.Equal((null, 0), (session.GetSessionToken(), session.GetCurrentUserId()));
            app.Do("drawer", "tap textViewTitle 15", "tap buttonFacebookLogin");
            var (token, userId) = (session.GetSessionToken(), session.GetCurrentUserId());

            // A new token for the same user; a failed request keeps the stored one.
            await session.UpdateSessionToken();
            Assert.NotEqual(token, session.GetSessionToken());
            Assert.Equal(userId, session.GetCurrentUserId());
            token = session.GetSessionToken();
            var apiUrl = ApplicationOptions.Current.ApiUrl;
            // Nothing answers on port 9, so this refresh fails; the URL is restored before the
            // assert so the logout below still reaches the server.
            ApplicationOptions.Current.ApiUrl = "http://127.0.0.1:9";
            await session.UpdateSessionToken();
            ApplicationOptions.Current.ApiUrl = apiUrl;
            Assert.Equal((token, userId), (session.GetSessionToken(), session.GetCurrentUserId()));

            app.Do("tap buttonLogOut");
            Assert.Null(session.GetCurrentUser());
            // The default "gone" comes back only for a missing key, so each Auth_ key must have
            // been removed, not just emptied.
            foreach (var key in new[] { "IsLoggedIn", "AccountProvider", "Id", "Username", "Email", "ImageUrl", "AccessToken", "UserId", "SessionToken" })
                Assert.Equal("gone", CrossSettings.Current.GetValueOrDefault<object>("Auth_" + key, "gone"));
        }
    }
}
