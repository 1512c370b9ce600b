// Stand-in for Facebook's profile tracker: trackers that are tracking hear of each change of the current profile, on the UI thread.
using System.Collections.Generic;
using Android.OS;

namespace Xamarin.Facebook
{
	public abstract class ProfileTracker : Java.Lang.Object
	{
		static readonly List<ProfileTracker> _tracking = new List<ProfileTracker>();

		public void StartTracking()
		{
			if (!_tracking.Contains(this))
			{
				_tracking.Add(this);
			}
		}

		public void StopTracking()
		{
			_tracking.Remove(this);
		}

		protected abstract void OnCurrentProfileChanged(Profile oldProfile, Profile currentProfile);

		internal static void Notify(Profile oldProfile, Profile currentProfile)
		{
			new Handler(Looper.MainLooper).Post(() =>
			{
				foreach (var tracker in _tracking.ToArray())
				{
					tracker.OnCurrentProfileChanged(oldProfile, currentProfile);
				}
			});
		}
	}
}
