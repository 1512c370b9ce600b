/*
 * Hosts the app's drawer-and-fragment screen and its sign-in plumbing. OnCreate reads ids from the
 * launch intent to choose the first fragment. It also builds the Google API client and a Facebook
 * login button, whose results SessionManager turns into a session, and sets up the drawer menu.
 * Menu clicks only record the item; the fragment is pushed when the drawer finishes closing. From
 * the sixth launch on an interstitial may be loaded, and device settings are sent to the server on
 * create and on every stop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Common.Apis;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Com.Mopub.Mobileads;
using Newtonsoft.Json;
using GalneVel.Shared;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using Xamarin.Facebook.Login.Widget;
using Fragment = Android.Support.V4.App.Fragment;
using IGraphJSONObjectCallback = Xamarin.Facebook.GraphRequest.IGraphJSONObjectCallback;

namespace Base.Droid
{
    /// <summary>
    /// Locked to portrait and resizing for the soft keyboard. The activity registers itself as the
    /// Google client's connection and failure listener, so OnConnected and OnConnectionFailed below
    /// receive those callbacks.
    /// </summary>
    [Activity(
        MainLauncher = false,
        Icon = "@drawable/ic_launcher",
        Theme = "@style/AppTheme",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
        WindowSoftInputMode = SoftInput.AdjustResize)
    ]
    public class MainActivity : BaseActivity, GoogleApiClient.IOnConnectionFailedListener, GoogleApiClient.IConnectionCallbacks
    {
        private DrawerLayout _drawer;
        private ActionBarDrawerToggle _drawerToggle;
        private MenuController _menuController;

        /// <summary>
        /// Kept in a field so the loaded handler can check IsReady and OnDestroy can release it.
        /// </summary>
        private MoPubInterstitial _mpInterstitial;

        /// <summary>
        /// Looked up once in OnCreate and null before then.
        /// </summary>
        public FrameLayout FullScreenVideoContainer { get; private set; }

        protected override int LayoutResource => Resource.Layout.Main;

        /// <summary>
        /// As async void, everything before the first await, including pushing the first fragment,
        /// runs during OnCreate; the interstitial lookup continues after OnCreate has returned.
        /// </summary>
        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Exceptions that reach the Android runtime unhandled are reported to analytics and
            // the error log by the handler below.
            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironmentUnhandledExceptionRaiser;

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                // On Lollipop and later this lets content lay out under the status bar while
                // keeping stable insets.
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.LayoutStable | SystemUiFlags.LayoutFullscreen);
            }

            // -1 stands for an absent id; the fragment choice below acts only on values greater
            // than zero.
            int matchId = -1;
            int newsId = -1;
            int chatMessageId = -1;
            int chatRoomType = -1;
            int chatRoomItemId = -1;

            // Get the intent that launched us
            var intent = Intent;
            var extras = intent.Extras;
            if (extras != null)
            {
                newsId = extras.GetInt("NewsId", -1);
                matchId = extras.GetInt("MatchId", -1);
                chatMessageId = extras.GetInt("ChatMessageId", -1);
                chatRoomType = extras.GetInt("ChatRoomType", -1);
                chatRoomItemId = extras.GetInt("ChatRoomItemId", -1);
            }

            FullScreenVideoContainer = FindViewById<FrameLayout>(Resource.Id.fullScreenVideoContainer);

            // Google
            var googleSignInOptions = new global::Android.Gms.Auth.Api.SignIn.GoogleSignInOptions.Builder(global::Android.Gms.Auth.Api.SignIn.GoogleSignInOptions.DefaultSignIn)
                .RequestIdToken(ApplicationOptions.Current.GoogleServiceClientId)
                .RequestEmail()
                .RequestScopes(new global::Android.Gms.Common.Apis.Scope("https://www.googleapis.com/auth/plus.login"))
                .Build();

            // EnableAutoManage ties the client's connection to this activity's lifecycle and
            // routes unresolved failures to OnConnectionFailed; AddConnectionCallbacks routes
            // OnConnected here.
            _googleApiClient = new GoogleApiClient.Builder(this)
                .EnableAutoManage(this, this)
                .AddConnectionCallbacks(this)
                .AddApi(global::Android.Gms.Auth.Api.Auth.GOOGLE_SIGN_IN_API, googleSignInOptions)
                .Build();

            // SessionManager receives the client before its events are subscribed, since Instance
            // is read right after.
            SessionManager.Initialize(_googleApiClient);

            SessionManager.Instance.UserLoggedIn += (sender, e) =>
            {
                var frag = new LoggedInFragment();
                var tag = GenerateFragmentTag(frag);
                // Logging in pushes LoggedInFragment, and logging out pops one back-stack entry,
                // presumably that fragment, then redraws the menu.
                PushFragment(frag, tag, false, false, true);
            };

            SessionManager.Instance.UserLoggedOut += (sender, e) =>
            {
                SupportFragmentManager.PopBackStack();
                RedrawMenu();
            };

            // This button is created in code and not added to any layout here; DoFacebookSignIn
            // clicks it programmatically, and its result arrives through _fbCallbackManager.
            _fbLoginButton = new LoginButton(this);
            _fbLoginButton.SetReadPermissions(new[] { "public_profile", "email",  });
            _fbCallbackManager = global::Xamarin.Facebook.CallbackManagerFactory.Create();

            var fbCallback = new FacebookCallback<LoginResult>
            {
                HandleSuccess = (loginResult) =>
                {
                    var profile = Xamarin.Facebook.Profile.CurrentProfile;
                    var accessToken = AccessToken.CurrentAccessToken;
                    // A session is created only when both a current profile and an access token
                    // exist. The Graph request for email runs asynchronously, so the session
                    // exists before GraphJsonObjectCallback stores the email.
                    if (profile != null && accessToken != null)
                    {
                        var graphJsonObjectCallback = new GraphJsonObjectCallback();
                        var request = GraphRequest.NewMeRequest(loginResult.AccessToken, graphJsonObjectCallback);
                        var parameters = new Bundle();
                        parameters.PutString("fields", "id,name,email,gender,birthday");
                        request.Parameters = parameters;
                        request.ExecuteAsync();

                        SessionManager.Instance.CreateLoginSession(profile, accessToken);
                        RedrawMenu();
                    }
                },
                HandleCancel = () =>
                {
                    RedrawMenu();
                },
                HandleError = loginError =>
                {
                    // Only authorization errors are logged; every outcome, cancel included,
                    // redraws the menu so it reflects the current login state.
                    if (loginError is FacebookAuthorizationException)
                    {
                        ErrorLog.Log(loginError);
                    }

                    RedrawMenu();
                }
            };

            _fbLoginButton.RegisterCallback(_fbCallbackManager, fbCallback);
            // The tracker is started in OnResume and stopped in OnPause, so profile changes are
            // seen only while the activity is in the foreground.
            _profileTracker = new FbProfileTracker
            {
                HandleCurrentProfileChanged = (oldProfile, currentProfile) =>
                {
                    // A null current profile means Facebook has signed out, so the local session
                    // is ended to match it, unless Logout already ended it.
                    if (currentProfile == null)
                    {
                        if (SessionManager.Instance.IsLoggedIn())
                            SessionManager.Instance.Logout();
                    }
                    else if (!SessionManager.Instance.IsLoggedIn())
                    {
                        var accessToken = AccessToken.CurrentAccessToken;
                        SessionManager.Instance.CreateLoginSession(currentProfile, accessToken);
                    }

                    RedrawMenu();
                }
            };

            _drawer = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
            _drawerToggle = new ActionBarDrawerToggle(this, _drawer, Resource.String.OpenDrawer, Resource.String.CloseDrawer);
            _drawer.AddDrawerListener(_drawerToggle);
            _drawerToggle.SyncState();
            // Navigation happens on DrawerClosed rather than on item click; see OnDrawerClosed.
            _drawer.DrawerClosed += OnDrawerClosed;

            _menuController = new MenuController(this);
            _menuController.ItemClicked += MenuController_ItemClicked;
            _menuController.CreateAndPopulateMenu();

            // Ads need both the options flag and at least six recorded launches.
            var isAdvertVisible = ApplicationOptions.Current.IsAdvertsActive && Device.Instance.LaunchesCount >= 6;

            // The first fragment is chosen by priority: news id, then match id, then chat message
            // id, then the first-run favourites screen. For example, extras with NewsId 5 and
            // MatchId 7 open the feed for news 5.
            Fragment fragment = new FeedFragment();
            var addToBackStack = true;
            if (newsId > 0)
            {
                fragment = new FeedFragment(newsId: newsId);
            }
            else if (matchId > 0)
            {
                fragment = new FeedFragment(matchId: matchId);
            }
            else if (chatMessageId > 0)
            {
                fragment = new FeedFragment(chatMessageId: chatMessageId, chatRoomType: chatRoomType, chatRoomItemId: chatRoomItemId);
                YandexMetrikaHelper.ReportEvent("chat_push_open", $"{chatRoomType}-{chatRoomItemId}-{chatMessageId}", string.Empty);
            }
            else if (ApplicationOptions.Current.AppType == AppTypes.Complex)
            {
                // The favourites selection is shown once: the flag is set as soon as it is chosen,
                // and on that launch it is kept off the back stack and no interstitial is shown.
                // Complex apps also skip it while Settings.AppIsInReview is true.
                if (!Device.Instance.IsOpenedFavoriteTeamsSelection && !Settings.AppIsInReview)
                {
                    fragment = new InitialFavoritesFragment();
                    addToBackStack = false;
                    isAdvertVisible = false;
                    Device.Instance.IsOpenedFavoriteTeamsSelection = true;
                }
            }
            else if (ApplicationOptions.Current.AppType == AppTypes.Competition)
            {
                if (!Device.Instance.IsOpenedFavoriteTeamsSelection)
                {
                    fragment = InitialFavoriteTeamsFragment.NewInstance(0, Settings.AppRelatedSeasonId);
                    addToBackStack = false;
                    isAdvertVisible = false;
                    Device.Instance.IsOpenedFavoriteTeamsSelection = true;
                }
            }

            var tag = GenerateFragmentTag(fragment);
            PushFragment(fragment, tag, addToBackStack);

            // Interstitial
            if (Device.Instance.LaunchesCount < 6)
            {
                isAdvertVisible = false;
            }

            if (isAdvertVisible)
            {
                var advertRepository = await AdvertRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
                var mopubAdvert = await advertRepository.GetMoPubFullscreenRandomAsync(Device.Instance.Type);
                if (mopubAdvert != null)
                {
                    var showImage = true;
                    // An interval n between 1 and 999 shows the ad only when Next(0, n + 1)
                    // returns n. For n = 3, Next returns 0 to 3, so the chance is 1 in 4. Other
                    // interval values always show it.
                    if (mopubAdvert.UsesCountInterval > 0 && mopubAdvert.UsesCountInterval < 1000)
                    {
                        if (_rand.Next(0, mopubAdvert.UsesCountInterval + 1) != mopubAdvert.UsesCountInterval)
                        {
                            showImage = false;
                        }
                    }

                    if (showImage)
                    {
                        _mpInterstitial = new global::Com.Mopub.Mobileads.MoPubInterstitial(this, mopubAdvert.MoPubAdUnitId);
                        _mpInterstitial.InterstitialFailed += (object sender, MoPubInterstitial.InterstitialFailedEventArgs e) =>
                        {
                        };
                        // The ad is shown whenever loading completes, which can be well after
                        // OnCreate.
                        _mpInterstitial.InterstitialLoaded += (object sender, MoPubInterstitial.InterstitialLoadedEventArgs e) =>
                        {
                            if (_mpInterstitial.IsReady)
                            {
                                _mpInterstitial.Show();
                            }
                        };

                        _mpInterstitial.Load();
                    }
                }
            }

            // Runs without awaiting; the method catches its own errors.
            SendDeviceSettingsToServer().Forget();
        }

        protected override void OnDestroy()
        {
            // The interstitial is destroyed before the base teardown.
            if (_mpInterstitial != null)
            {
                _mpInterstitial.Destroy();
            }

            base.OnDestroy();
        }

        protected override void OnResume()
        {
            base.OnResume();
            RedrawMenu();

            var session = SessionManager.Instance;
            if (session != null && session.IsLoggedIn())
            {
                var user = session.GetCurrentUser();
                if (user != null && user.AccountProvider == AccountProvider.Facebook)
                {
                    // Facebook users get their session token refreshed on every resume; Google
                    // users are refreshed in OnConnected instead.
                    session.UpdateSessionToken().Forget();
                }
            }

            if (_profileTracker != null)
            {
                _profileTracker.StartTracking();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();

            if (_profileTracker != null)
            {
                _profileTracker.StopTracking();
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        /// <summary>
        /// As async void, OnStop returns before the settings request finishes.
        /// </summary>
        protected override async void OnStop()
        {
            base.OnStop();

            await SendDeviceSettingsToServer();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Google
            if (requestCode == RC_SIGN_IN)
            {
                var result = global::Android.Gms.Auth.Api.Auth.GoogleSignInApi.GetSignInResultFromIntent(data);
                HandleGoogleSignInResult(result);
                return;
            }

            // Facebook
            _fbCallbackManager.OnActivityResult(requestCode, (int)resultCode, data);
        }

        #region "Handlers"

        /// <summary>
        /// Only the choice is recorded and the drawer is closed; OnDrawerClosed consumes
        /// _menuItemSelected. With no drawer, the item waits for a later close.
        /// </summary>
        private void MenuController_ItemClicked(object sender, MenuItem menuItem)
        {
            _menuItemSelected = menuItem;

            if (_drawer != null)
            {
                _drawer.CloseDrawers();
            }
        }

        /// <summary>
        /// Reports the exception message to analytics, flagged as fatal by the true argument, then
        /// writes the full exception to the error log.
        /// </summary>
        private void AndroidEnvironmentUnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
            GAnalytics.Instance.TrackAppException(e.Exception.Message, true);
            ErrorLog.Log(e.Exception);
        }

        #endregion

        #region "Gallery"

        /// <summary>
        /// Запустить галерею с конкретными фотографиями
        /// </summary>
        /// <param name="photos">Перечень фотографий для показа в галерее</param>
        /// <param name="index">Индекс фотографии для первоначального показа в галерее</param>
        /// <param name="teamMemberId">Идентификатор спортсмена</param>
        public void StartGalleryActivity(List<Photo> photos, int index = 0, int teamMemberId = 0)
        {
            // With no photos there is nothing to show, so no activity is started.
            if (photos == null || photos.Count == 0)
            {
                return;
            }

            // An out-of-range index falls back to the first photo; for example, index 7 with 5
            // photos becomes 0.
            if (index < 0 || index > photos.Count - 1)
            {
                index = 0;
            }

            // The photo list crosses to GalleryActivity as a JSON string extra.
            var photosJson = JsonConvert.SerializeObject(photos);
            var intent = new Intent(this, typeof(GalleryActivity));
            intent.PutExtra("Photos", photosJson);
            intent.PutExtra("Index", index);
            intent.PutExtra("TeamMember", teamMemberId);
            StartActivity(intent);
        }

        #endregion

        #region "Menu"

        /// <summary>
        /// Safe to call before OnCreate has built the menu; the sign-in callbacks and OnResume rely
        /// on this.
        /// </summary>
        public void RedrawMenu()
        {
            if (_menuController != null)
            {
                _menuController.Redraw();
            }
        }

        public void OpenMenu()
        {
            if (_drawer != null)
            {
                _drawer.OpenDrawer((int)GravityFlags.Start);
                // The sidebar screen view is reported only when a drawer exists to open.
                YandexMetrikaHelper.ReportScreenView("sidebar");
            }
        }

        #endregion

        public override void OnBackPressed()
        {
            // With more than one entry the top fragment is popped. Otherwise the home screen is
            // launched, leaving this activity alive instead of finishing it.
            if (SupportFragmentManager != null && SupportFragmentManager.BackStackEntryCount > 1)
            {
                HideKeyboard();
                SupportFragmentManager.PopBackStack();
                // If a fragment with the feed web tag is found, its OnDestroy is called directly,
                // which clears and destroys its WebView.
                var webItemFragment = SupportFragmentManager.FindFragmentByTag(FeedWebItemFragment.FEED_WEB_ITEM_FRAGMENT_TAG);
                webItemFragment?.OnDestroy();
            }
            else
            {
                var startMain = new Intent(Intent.ActionMain);
                startMain.AddCategory(Intent.CategoryHome);
                startMain.SetFlags(ActivityFlags.NewTask);
                StartActivity(startMain);
            }
        }

        /// <summary>
        /// Sends the request payload and settings string as query values of a GET to the settings
        /// endpoint. Any failure is swallowed and only logged on success, so the result is true in
        /// every case.
        /// </summary>
        public async Task<bool> SendDeviceSettingsToServer()
        {
            try
            {
                var wc = new System.Net.WebClient();
                var url = $"{ApplicationOptions.Current.ApiUrl}/settings?payload={C.Instance.GetRequestPayload()}&settings={C.Instance.GetSettingsString()}";
                var resultStr = await wc.DownloadStringTaskAsync(url);

                Log.WriteLine(resultStr);
                Log.WriteLine("Sent options to server");
            }
            catch
            {
                //ignore
            }

            return true;
        }

        /// <summary>
        /// Maps the recorded menu item to a fragment and tag. Season and Result tags include the
        /// season id, so different seasons get distinct tags. InternalTeam is kept off the back
        /// stack. Share only shows a dialog and leaves fragment null, so nothing is pushed, and
        /// types not listed push nothing.
        /// </summary>
        private void OnDrawerClosed(object sender, DrawerLayout.DrawerClosedEventArgs e)
        {
            if (_menuItemSelected != null)
            {
                Fragment fragment = null;
                var fragmentTag = string.Empty;
                var addToBackStack = true;
                bool animate = true;
                switch (_menuItemSelected.Type)
                {
                    case MenuItem.Match:
                        fragment = new FeedFragment();
                        fragmentTag = GenerateFragmentTag(fragment);
                        break;
                    case MenuItem.Season:
                        var seasonId = _menuItemSelected.EntityId;
                        fragment = new SeasonAllMatchesFragment(seasonId);
                        fragmentTag = GenerateFragmentTag(fragment, seasonId.ToString());
                        break;
                    case MenuItem.Result:
                        var seasonIdStandings = _menuItemSelected.EntityId;
                        fragment = StandingsFragment.NewInstance(seasonIdStandings);
                        fragmentTag = GenerateFragmentTag(fragment, seasonIdStandings.ToString());
                        break;
                    case MenuItem.Team:
                        var teamsSeasonId = _menuItemSelected.EntityId;
                        fragment = TeamsFragment.NewInstance(teamsSeasonId);
                        fragmentTag = GenerateFragmentTag(fragment);
                        break;
                    case MenuItem.Competition:
                        var competitionId = _menuItemSelected.EntityId;
                        fragment = CompetitionFragment.NewInstance(competitionId);
                        fragmentTag = GenerateFragmentTag(fragment);
                        break;
                    case MenuItem.FavoriteTeams:
                        fragment = new FavoritesFragment();
                        fragmentTag = GenerateFragmentTag(fragment);
                        break;
                    case MenuItem.TeamMembers:
                        fragment = new TeamMembersFragment();
                        fragmentTag = GenerateFragmentTag(fragment);
                        break;
                    case MenuItem.PlayerStats:
                        fragment = new PlayerStatsFragment(_menuItemSelected.EntityId);
                        fragmentTag = GenerateFragmentTag(fragment);
                        break;
                    case MenuItem.InternalTeam:
                        fragment = TeamItemFragment.NewInstance(_menuItemSelected.EntityId);
                        fragmentTag = GenerateFragmentTag(fragment);
                        addToBackStack = false;
                        break;
                    case MenuItem.AppChat:
                        fragment = new AppChatFragment();
                        fragmentTag = GenerateFragmentTag(fragment);
                        break;
                    case MenuItem.Share:
                        var fragmentShare = ShareDialogFragment.NewInstance(ShareType.App, screenName: "sidebar");
                        fragmentShare.Show(SupportFragmentManager, GenerateFragmentTag(fragmentShare));
                        break;
                    case MenuItem.Settings:
                        fragment = new SettingsFragment();
                        fragmentTag = GenerateFragmentTag(fragment);
                        break;
                    case MenuItem.PartnerBanners:
                        fragment = new PromoApplicationsFragment();
                        fragmentTag = GenerateFragmentTag(fragment);
                        break;
                    case MenuItem.Link:
                        fragment = LinkWebItemFragment.NewInstance(_menuItemSelected.HttpUrl);
                        fragmentTag = GenerateFragmentTag(fragment);
                        break;
                    case MenuItem.UserProfile:
                        if (SessionManager.Instance.IsLoggedIn())
                        {
                            fragment = new UserProfileFragment();
                            animate = true;
                        }
                        else
                        {
                            fragment = new LoginFragment();
                            animate = true;
                        }
                        fragmentTag = GenerateFragmentTag(fragment);
                        break;
                }

                // The selection is cleared before pushing, so a later drawer close without a new
                // click does nothing.
                _menuItemSelected = null;
                if (fragment != null)
                {
                    PushFragment(fragment, fragmentTag, addToBackStack, false, animate);
                }
            }
        }

        #region "Google Authentication"

        /// <summary>
        /// The result comes back through OnActivityResult under RC_SIGN_IN and is handled by
        /// HandleGoogleSignInResult.
        /// </summary>
        public void DoGoogleSignIn()
        {
            var signInIntent = global::Android.Gms.Auth.Api.Auth.GoogleSignInApi.GetSignInIntent(_googleApiClient);
            StartActivityForResult(signInIntent, RC_SIGN_IN);
        }

        public void OnConnectionFailed(global::Android.Gms.Common.ConnectionResult result)
        {
            ErrorLog.Log(new Exception($"Google connection failed. Result: {result}"));
        }

        /// <summary>
        /// Refreshes the session token only for a logged-in user whose account came from Google.
        /// </summary>
        public void OnConnected(Bundle connectionHint)
        {
            var session = SessionManager.Instance;
            if (session != null && session.IsLoggedIn())
            {
                var user = session.GetCurrentUser();
                if (user != null && user.AccountProvider == AccountProvider.Google)
                {
                    session.UpdateSessionToken().Forget();
                }
            }
        }

        public void OnConnectionSuspended(int cause)
        {
        }

        /// <summary>
        /// A successful result without an account changes nothing; otherwise the menu is redrawn,
        /// with a session created first on success.
        /// </summary>
        private void HandleGoogleSignInResult(global::Android.Gms.Auth.Api.SignIn.GoogleSignInResult result)
        {
            Log.WriteLine("HandleSignInResult: " + result.IsSuccess);
            if (result.IsSuccess)
            {
                var account = result.SignInAccount;
                if (account != null)
                {
                    SessionManager.Instance.CreateLoginSession(account);
                    RedrawMenu();
                }
            }
            else
            {
                RedrawMenu();
            }
        }

        #endregion

        #region "FB Authentication"

        /// <summary>
        /// Clicking the hidden login button starts the Facebook flow; the outcome reaches
        /// fbCallback via OnActivityResult.
        /// </summary>
        public void DoFacebookSignIn()
        {
            if (_fbLoginButton != null)
            {
                _fbLoginButton.PerformClick();
            }
        }

        #endregion

        #region "Helpers"

        private MenuItem _menuItemSelected;

        /// <summary>
        /// Adapts the Java callback interface to optional delegates: each callback calls its
        /// delegate only if one is set, and OnSuccess converts the Java result with JavaCast to
        /// TResult.
        /// </summary>
        private class FacebookCallback<TResult> : Java.Lang.Object, IFacebookCallback where TResult : Java.Lang.Object
        {
            public Action HandleCancel { get; set; }
            public Action<FacebookException> HandleError { get; set; }
            public Action<TResult> HandleSuccess { get; set; }

            public void OnCancel()
            {
                var c = HandleCancel;
                if (c != null)
                {
                    c();
                }
            }

            public void OnError(FacebookException error)
            {
                var c = HandleError;
                if (c != null)
                {
                    c(error);
                }
            }

            public void OnSuccess(Java.Lang.Object result)
            {
                var c = HandleSuccess;
                if (c != null)
                {
                    c(result.JavaCast<TResult>());
                }
            }
        }

        /// <summary>
        /// Forwards profile changes to HandleCurrentProfileChanged when one is set; tracking is
        /// controlled by StartTracking and StopTracking in OnResume and OnPause.
        /// </summary>
        private class FbProfileTracker : ProfileTracker
        {
            public delegate void CurrentProfileChangedDelegate(Profile oldProfile, Profile currentProfile);
            public CurrentProfileChangedDelegate HandleCurrentProfileChanged { get; set; }
            protected override void OnCurrentProfileChanged(Profile oldProfile, Profile currentProfile)
            {
                var c = HandleCurrentProfileChanged;
                if (c != null)
                {
                    c(oldProfile, currentProfile);
                }
            }
        }

        private class GraphJsonObjectCallback : Java.Lang.Object, IGraphJSONObjectCallback
        {
            /// <summary>
            /// GetString throws when the response has no email field; the exception is logged and
            /// the stored email is left unchanged.
            /// </summary>
            public void OnCompleted(Org.Json.JSONObject obj, GraphResponse response)
            {
                Log.WriteLine("GraphJsonObjectCallback result: {0}", response.ToString());
                try
                {
                    var email = obj.GetString("email");
                    SessionManager.Instance.UpdateEmail(email);
                }
                catch (Exception ex)
                {
                    ErrorLog.Log(ex);
                }
            }
        }

        /// <summary>
        /// Request code that links DoGoogleSignIn's StartActivityForResult to the branch in
        /// OnActivityResult.
        /// </summary>
        private const int RC_SIGN_IN = 9001;
        private GoogleApiClient _googleApiClient;

        private LoginButton _fbLoginButton;
        private ProfileTracker _profileTracker;
        private ICallbackManager _fbCallbackManager;

        /// <summary>
        /// Used only to decide whether the interstitial is shown.
        /// </summary>
        private Random _rand = new Random();

        #endregion
    }
}
