// Stand-in for Android's NotificationManager: posted notifications stay listed until tapped or cancelled.
using System.Collections.Generic;
using System.Linq;

namespace Android.App
{
	public class NotificationManager : Java.Lang.Object
	{
		internal static NotificationManager Instance { get; } = new NotificationManager();

		readonly List<(int id, Notification notification)> _posted = new List<(int, Notification)>();

		// What the status bar shows, oldest first.
		internal IReadOnlyList<Notification> Posted
		{
			get { lock (_posted) return _posted.Select(p => p.notification).ToArray(); }
		}

		public void Notify(int id, Notification notification)
		{
			lock (_posted)
			{
				_posted.RemoveAll(p => p.id == id);
				_posted.Add((id, notification));
			}
		}

		public void Cancel(int id)
		{
			lock (_posted)
				_posted.RemoveAll(p => p.id == id);
		}

		internal void Clear()
		{
			lock (_posted)
				_posted.Clear();
		}

		internal void Remove(Notification notification)
		{
			lock (_posted)
				_posted.RemoveAll(p => p.notification == notification);
		}
	}
}
