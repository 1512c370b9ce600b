// Stand-in for a Facebook profile: the local test account's, set by a login; a change is told to the profile trackers.
namespace Xamarin.Facebook
{
	public class Profile : Java.Lang.Object
	{
		static Profile _currentProfile;

		internal Profile(string id, string name)
		{
			Id = id;
			Name = name;
		}

		public static Profile CurrentProfile
		{
			get => _currentProfile;
			internal set
			{
				var oldProfile = _currentProfile;
				_currentProfile = value;
				if (oldProfile != value)
				{
					ProfileTracker.Notify(oldProfile, value);
				}
			}
		}

		public string Id { get; }
		public string Name { get; }
	}
}
