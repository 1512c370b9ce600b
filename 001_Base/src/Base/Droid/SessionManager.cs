/*
 * Keeps the signed-in user's Facebook or Google identity in persistent settings, swaps the
 * provider access token for a server session token, and clears both on logout. Initialize must be
 * called once with a Google API client before Instance is used. The settings store is the only
 * session state, so every read builds a fresh User from it. A login writes the provider fields,
 * awaits UpdateSessionToken, then raises UserLoggedIn. Logout notifies the server, removes every
 * key, signs out of both providers, then raises UserLoggedOut.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Gms.Auth.Api;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using GalneVel.Shared;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;

namespace Base.Droid
{
	public class SessionManager
	{
		private static readonly object lockObj = new object();

		private static SessionManager instance;

		private SessionManager(Android.Gms.Common.Apis.GoogleApiClient googleApiClient)
		{
			_googleApiClient = googleApiClient;
		}

		/// <summary>
		/// The unlocked null check skips the lock once the instance exists. The second check inside
		/// the lock stops two threads that both saw null from each creating one. Later calls keep
		/// the first client.
		/// </summary>
		public static void Initialize(Android.Gms.Common.Apis.GoogleApiClient googleApiClient)
		{
			if (instance == null)
			{
				lock (lockObj)
				{
					if (instance == null)
					{
						instance = new SessionManager(googleApiClient);
					}
				}
			}
		}

		/// <summary>
		/// Before Initialize, this logs an error and still returns null.
		/// </summary>
		public static SessionManager Instance
		{
			get
			{
				if (instance == null)
				{
					ErrorLog.Log(new Exception("SessionManager singleton instance hasn't been initialized."));
				}
				return instance;
			}
		}

		private ISettings _settings = CrossSettings.Current;

		private readonly GoogleApiClient _googleApiClient;

		public event EventHandler UserLoggedIn;

		public event EventHandler UserLoggedOut;

		const string KEY_IS_LOGGED_IN = "Auth_IsLoggedIn";
		const string KEY_ACCOUNT_PROVIDER = "Auth_AccountProvider";

		const string KEY_ID = "Auth_Id";
		const string KEY_USERNAME = "Auth_Username";
		const string KEY_EMAIL = "Auth_Email";
		const string KEY_IMAGE_URL = "Auth_ImageUrl";
		const string KEY_ACCESS_TOKEN = "Auth_AccessToken";

		const string KEY_USER_ID = "Auth_UserId";
		const string KEY_SESSION_TOKEN = "Auth_SessionToken";

		/// <summary>
		/// This constructor leaves the Google client null, and Logout checks for null before
		/// signing out of Google.
		/// </summary>
		public SessionManager()
		{
		}

		/// <summary>
		/// Settings are written first because UpdateSessionToken reads the user back from them and
		/// returns early unless the logged-in flag is set. For Google, the background silent
		/// sign-in retry may still be running when UserLoggedIn is raised.
		/// </summary>
		private async Task CreateLoginSession(User user)
		{
			_settings.AddOrUpdateValue(KEY_IS_LOGGED_IN, true);
			_settings.AddOrUpdateValue(KEY_ACCOUNT_PROVIDER, (int)user.AccountProvider);

			_settings.AddOrUpdateValue(KEY_ID, user.ProviderUserId);
			_settings.AddOrUpdateValue(KEY_USERNAME, user.Name);
			_settings.AddOrUpdateValue(KEY_EMAIL, user.Email);
			_settings.AddOrUpdateValue(KEY_IMAGE_URL, user.ImageUrl);
			_settings.AddOrUpdateValue(KEY_ACCESS_TOKEN, user.AccessToken);

			await UpdateSessionToken();

			YandexMetrikaHelper.ReportUserProperty("user_id", user.ProviderUserId);
			OnUserLoggedIn(EventArgs.Empty);
		}

		/// <summary>
		/// The picture URL is built from the Facebook profile id, asking for a 200 by 200 image,
		/// and no email is stored for Facebook logins. The async login is not awaited here.
		/// </summary>
		public void CreateLoginSession(Profile profile, AccessToken token)
		{
			var user = new User
			{
				AccountProvider = AccountProvider.Facebook,
				ProviderUserId = profile.Id,
				Name = profile.Name,
				ImageUrl = string.Format("https://graph.facebook.com/{0}/picture?width=200&height=200", profile.Id),
				AccessToken = token.Token
			};
			CreateLoginSession(user).Forget();
		}

		/// <summary>
		/// A null PhotoUrl gives a null image URL, which LoggedInFragment replaces with its default
		/// drawable. The Google id token is what gets sent to the server as the access token.
		/// </summary>
		public void CreateLoginSession(GoogleSignInAccount account)
		{
			var user = new User
			{
				AccountProvider = AccountProvider.Google,
				ProviderUserId = account.Id,
				Name = account.DisplayName,
				Email = account.Email,
				ImageUrl = account.PhotoUrl?.ToString(),
				AccessToken = account.IdToken
			};
			CreateLoginSession(user).Forget();
		}

		public void UpdateEmail(string email)
		{
			if (!IsLoggedIn())
			{
				return;
			}

			_settings.AddOrUpdateValue(KEY_EMAIL, email);
		}

		/// <summary>
		/// Swaps the stored access token for a session token and server user id. If the server
		/// returns no token and the provider is Google, it queues a thread-pool job. That job
		/// connects the API client if needed, signs in silently for a fresh id token, stores it and
		/// retries once. This method does not wait for the job, and the job's errors are only
		/// logged. Other providers get no retry.
		/// </summary>
		public async Task UpdateSessionToken()
		{
			if (!IsLoggedIn())
			{
				return;
			}

			var user = GetCurrentUser();
			if (user == null)
			{
				return;
			}

			var session = new Session(ApplicationOptions.Current);
			ResponseData sessionData = await session.GetSessionTokenAsync(user.AccountProvider, user.AccessToken, Device.Instance.Id, Device.Instance.CloudUserId);
			if (sessionData != null && !string.IsNullOrWhiteSpace(sessionData.Token))
			{
				_settings.AddOrUpdateValue(KEY_SESSION_TOKEN, sessionData.Token);
				_settings.AddOrUpdateValue(KEY_USER_ID, sessionData.UserId);
				user.SessionToken = sessionData.Token;
				user.Id = sessionData.UserId;
			}
			else
			{
				switch (user.AccountProvider)
				{
					case AccountProvider.Google:
						// This runs off the calling thread because BlockingConnect and Await block
						// until Google answers.
						ThreadPool.QueueUserWorkItem(async state =>
						{
							try
							{
								if (!_googleApiClient.IsConnected)
								{
									ConnectionResult connectionResult = _googleApiClient.BlockingConnect();
									if (!connectionResult.IsSuccess)
									{
										throw new Exception("SessionManager | " +
											"Can't connect Google API client. Error code: " +
											$"{connectionResult.ErrorCode}, message: " +
											$"{connectionResult.ErrorMessage}");
									}
								}

								var result = (GoogleSignInResult)Auth.GoogleSignInApi.SilentSignIn(_googleApiClient).Await();
								// If silent sign-in fails, nothing is stored and no error is
								// logged.
								if (result.IsSuccess)
								{
									user.AccessToken = result.SignInAccount.IdToken;
									_settings.AddOrUpdateValue(KEY_ACCESS_TOKEN, user.AccessToken);
									sessionData = await session.GetSessionTokenAsync(user.AccountProvider, user.AccessToken, Device.Instance.Id, Device.Instance.CloudUserId);
									if (sessionData != null && !string.IsNullOrWhiteSpace(sessionData.Token))
									{
										_settings.AddOrUpdateValue(KEY_SESSION_TOKEN, sessionData.Token);
										_settings.AddOrUpdateValue(KEY_USER_ID, sessionData.UserId);
										user.SessionToken = sessionData.Token;
										user.Id = sessionData.UserId;
									}
									else
									{
										throw new Exception($"Unable to get session token from server for {user.AccountProvider} provider");
									}
								}
							}
							catch (Exception e)
							{
								ErrorLog.Log(e);
							}
						});

						break;
				}
			}
		}

		public bool IsLoggedIn()
		{
			return _settings.GetValueOrDefault(KEY_IS_LOGGED_IN, false);
		}

		public User GetCurrentUser()
		{
			if (!IsLoggedIn())
			{
				return null;
			}

			// The provider is stored as an int, and a missing key yields 0. A value that maps to
			// AccountProvider.None counts as no user, even when the logged-in flag is set.
			var provider = (AccountProvider)_settings.GetValueOrDefault(KEY_ACCOUNT_PROVIDER, default(int));

			if (provider == AccountProvider.None)
			{
				return null;
			}

			// Missing string keys come back as null and a missing server id as 0. For example,
			// until UpdateSessionToken succeeds, SessionToken is null and Id is 0.
			return new User
			{
				AccountProvider = provider,
				ProviderUserId = _settings.GetValueOrDefault(KEY_ID, default(string)),
				Name = _settings.GetValueOrDefault(KEY_USERNAME, default(string)),
				Email = _settings.GetValueOrDefault(KEY_EMAIL, default(string)),
				ImageUrl = _settings.GetValueOrDefault(KEY_IMAGE_URL, default(string)),
				AccessToken = _settings.GetValueOrDefault(KEY_ACCESS_TOKEN, default(string)),
				SessionToken = _settings.GetValueOrDefault(KEY_SESSION_TOKEN, default(string)),
				Id = _settings.GetValueOrDefault(KEY_USER_ID, default(int))
			};
		}

		public string GetSessionToken()
		{
			if (!IsLoggedIn())
			{
				return null;
			}

			var user = GetCurrentUser();
			if (user == null)
			{
				return null;
			}

			return user.SessionToken;
		}

		/// <summary>
		/// Returns 0 both when logged out and when no valid provider is stored.
		/// </summary>
		public int GetCurrentUserId()
		{
			if (!IsLoggedIn())
			{
				return default(int);
			}

			var user = GetCurrentUser();
			if (user == null)
			{
				return default(int);
			}

			return user.Id;
		}

		/// <summary>
		/// Because this is async void, callers cannot await it or catch its exceptions. The server
		/// logout reads the current session token, so it must run before the keys are removed.
		/// Local state is cleared whatever the server answers.
		/// </summary>
		public async void Logout()
		{
			var session = new Session(ApplicationOptions.Current);
			ResponseData data = await session.LogoutUserAsync(GetSessionToken(), Device.Instance.Id, Device.Instance.CloudUserId);
			if (data != null && data.Status == ResponseStatus.Success)
			{
				Log.WriteLine("User logged out");
			}
			else
			{
				Log.WriteLine("Logout error");
			}

			_settings.Remove(KEY_IS_LOGGED_IN);
			_settings.Remove(KEY_ACCOUNT_PROVIDER);

			_settings.Remove(KEY_ID);
			_settings.Remove(KEY_USERNAME);
			_settings.Remove(KEY_EMAIL);
			_settings.Remove(KEY_IMAGE_URL);
			_settings.Remove(KEY_ACCESS_TOKEN);

			_settings.Remove(KEY_SESSION_TOKEN);
			_settings.Remove(KEY_USER_ID);

			// Facebook sign-out is skipped when no LoginManager instance exists. Google sign-out
			// needs a connected client and otherwise only logs an error.
			LoginManager.Instance?.LogOut();

			if (_googleApiClient != null)
			{
				if (_googleApiClient.IsConnected)
				{
					await Auth.GoogleSignInApi.SignOut(_googleApiClient);
				}
				else
				{
					ErrorLog.Log(new Exception("Google API client is not connected!!!"));
				}
			}

			OnUserLoggedOut(EventArgs.Empty);
		}

		private void OnUserLoggedIn(EventArgs e)
		{
			UserLoggedIn?.Invoke(this, e);
		}

		private void OnUserLoggedOut(EventArgs e)
		{
			UserLoggedOut?.Invoke(this, e);
		}
	}

	/// <summary>
	/// A snapshot of the stored session: Id is the server's user id, ProviderUserId is the Facebook
	/// or Google account id, and DisplayName mirrors Name.
	/// </summary>
	public class User
	{
		public string DisplayName => Name;

		public AccountProvider AccountProvider;

		public int Id;

		public string ProviderUserId;

		public string Name;

		public string Email;

		public string ImageUrl;

		public string AccessToken;

		public string SessionToken;
	}
}
