// Stand-in for a Facebook Graph request: the "me" request answers from the local test account on the UI thread.
using Android.OS;

namespace Xamarin.Facebook
{
	public class GraphRequest : Java.Lang.Object
	{
		IGraphJSONObjectCallback _callback;

		public Bundle Parameters { get; set; }

		public static GraphRequest NewMeRequest(AccessToken accessToken, IGraphJSONObjectCallback callback)
		{
			return new GraphRequest { _callback = callback };
		}

		public void ExecuteAsync()
		{
			var profile = Profile.CurrentProfile;
			var json = $"{{\"id\":\"{profile.Id}\",\"name\":\"{profile.Name}\",\"email\":\"test.user@example.com\"}}";
			new Handler(Looper.MainLooper).Post(() => _callback.OnCompleted(new Org.Json.JSONObject(json), new GraphResponse(json)));
		}

		public interface IGraphJSONObjectCallback
		{
			void OnCompleted(Org.Json.JSONObject obj, GraphResponse response);
		}
	}
}
