// Stand-in for Android's Handler: posts to the UI thread's queue.
using System;

namespace Android.OS
{
	public class Handler : Java.Lang.Object
	{
		readonly Looper _looper;

		public Handler() : this(Looper.MainLooper) { }

		public Handler(Looper looper) { _looper = looper; }

		public bool Post(Action action)
		{
			_looper.Post(action);
			return true;
		}

		public bool PostDelayed(Action action, long delayMillis)
		{
			_looper.Post(action, delayMillis);
			return true;
		}
	}
}
