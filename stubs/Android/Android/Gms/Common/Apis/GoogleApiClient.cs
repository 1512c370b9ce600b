// Stand-in for Google Play services' client: connects locally; an auto-managed one connects on the UI thread after Build.
using Android.Content;
using Android.OS;
using Android.Support.V4.App;

namespace Android.Gms.Common.Apis
{
	/// <summary>
	/// Connecting never fails here: the failure listener and added APIs are ignored. An
	/// auto-managed client connects through a post to the main looper.
	/// </summary>
	public class GoogleApiClient : Java.Lang.Object
	{
		IConnectionCallbacks _callbacks;

		internal Context Context { get; private set; }

		public bool IsConnected { get; private set; }

		public ConnectionResult BlockingConnect()
		{
			IsConnected = true;
			return new ConnectionResult();
		}

		void Connect()
		{
			IsConnected = true;
			_callbacks?.OnConnected(null);
		}

		public interface IConnectionCallbacks
		{
			void OnConnected(Bundle connectionHint);
			void OnConnectionSuspended(int cause);
		}

		public interface IOnConnectionFailedListener
		{
			void OnConnectionFailed(ConnectionResult result);
		}

		public class Builder : Java.Lang.Object
		{
			readonly GoogleApiClient _client = new GoogleApiClient();
			bool _autoManage;

			public Builder(Context context)
			{
				_client.Context = context;
			}

			public Builder EnableAutoManage(FragmentActivity fragmentActivity, IOnConnectionFailedListener unresolvedConnectionFailedListener)
			{
				_autoManage = true;
				return this;
			}

			public Builder AddConnectionCallbacks(IConnectionCallbacks listener)
			{
				_client._callbacks = listener;
				return this;
			}

			public Builder AddApi(Api api, Java.Lang.Object options)
			{
				return this;
			}

			public GoogleApiClient Build()
			{
				if (_autoManage)
				{
					new Handler(Looper.MainLooper).Post(_client.Connect);
				}
				return _client;
			}
		}
	}
}
