// Stand-in for Android's Application: the app-wide context and the activity lifecycle callbacks.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
	public class Application : ContextWrapper
	{
		static Context _context;

		public Application() { }

		public Application(IntPtr javaReference, JniHandleOwnership transfer) { }

		// The running app; a plain Application when nothing started one (as in tests of single classes).
		public static Context Context
		{
			get => _context ??= new Application();
			internal set => _context = value;
		}

		internal List<IActivityLifecycleCallbacks> Callbacks { get; } = new List<IActivityLifecycleCallbacks>();

		public virtual void OnCreate() { }

		public virtual void OnTerminate() { }

		public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => Callbacks.Add(callback);

		public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => Callbacks.Remove(callback);

		public interface IActivityLifecycleCallbacks : IJavaObject
		{
			void OnActivityCreated(Activity activity, Bundle savedInstanceState);
			void OnActivityStarted(Activity activity);
			void OnActivityResumed(Activity activity);
			void OnActivityPaused(Activity activity);
			void OnActivityStopped(Activity activity);
			void OnActivitySaveInstanceState(Activity activity, Bundle outState);
			void OnActivityDestroyed(Activity activity);
		}
	}
}
