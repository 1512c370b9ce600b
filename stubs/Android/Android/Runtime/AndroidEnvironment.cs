// Stand-in for Xamarin's AndroidEnvironment: the UI thread reports its unhandled exceptions here.
using System;

namespace Android.Runtime
{
	public static class AndroidEnvironment
	{
		public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

		internal static void Raise(Exception exception)
		{
			UnhandledExceptionRaiser?.Invoke(null, new RaiseThrowableEventArgs(exception));
		}
	}

	public class RaiseThrowableEventArgs : EventArgs
	{
		public RaiseThrowableEventArgs(Exception exception) { Exception = exception; }

		public Exception Exception { get; }
	}
}
