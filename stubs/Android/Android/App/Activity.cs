// Stand-in for Android's Activity: one screen, driven through its lifecycle by the host's activity stack.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
	public class Activity : ContextWrapper
	{
		internal enum State { Initialized, Created, Started, Resumed, Paused, Stopped, Destroyed }

		string _title;

		public Activity() { }

		public Activity(IntPtr javaReference, JniHandleOwnership transfer) { }

		internal State LifecycleState { get; set; }

		// Who asked for a result, and under which code.
		internal Activity ResultTo { get; set; }
		internal int RequestCode { get; set; } = -1;
		internal Result ResultCode { get; private set; } = Result.Canceled;
		internal Intent ResultData { get; private set; }

		public Intent Intent { get; set; }

		public Application Application => (Application)Application.Context;

		public bool IsFinishing { get; private set; }

		public bool IsDestroyed => LifecycleState == State.Destroyed;

		public string Title
		{
			get => _title ?? AndroidHost.Attribute(GetType())?.Label;
			set => _title = value;
		}

		public void SetTitle(int titleId) => Title = GetString(titleId);

		public virtual void SetTheme(int resid) { }

		public void RunOnUiThread(Action action) => Looper.MainLooper.Run(action);

		public void StartActivityForResult(Intent intent, int requestCode) => AndroidHost.StartActivity(this, intent, requestCode);

		public void SetResult(Result resultCode) => SetResult(resultCode, null);

		public void SetResult(Result resultCode, Intent data)
		{
			ResultCode = resultCode;
			ResultData = data;
		}

		public virtual void Finish()
		{
			IsFinishing = true;
			Looper.MainLooper.Post(() => AndroidHost.Destroy(this));
		}

		public virtual void OnBackPressed() => Finish();

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnRestart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnNewIntent(Intent intent) { }
		protected virtual void OnSaveInstanceState(Bundle outState) { }
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		public virtual void OnLowMemory() { }

		// Lifecycle steps the host runs, each with the Application callbacks and the fragments that follow the activity.
		internal virtual void PerformCreate(Bundle state)
		{
			OnCreate(state);
			LifecycleState = State.Created;
			foreach (var c in Application.Callbacks.ToArray())
				c.OnActivityCreated(this, state);
		}

		internal virtual void PerformStart()
		{
			if (LifecycleState == State.Stopped)
				OnRestart();
			OnStart();
			LifecycleState = State.Started;
			foreach (var c in Application.Callbacks.ToArray())
				c.OnActivityStarted(this);
		}

		internal virtual void PerformResume()
		{
			OnResume();
			LifecycleState = State.Resumed;
			foreach (var c in Application.Callbacks.ToArray())
				c.OnActivityResumed(this);
		}

		internal virtual void PerformPause()
		{
			OnPause();
			LifecycleState = State.Paused;
			foreach (var c in Application.Callbacks.ToArray())
				c.OnActivityPaused(this);
		}

		internal virtual void PerformStop()
		{
			OnStop();
			LifecycleState = State.Stopped;
			foreach (var c in Application.Callbacks.ToArray())
				c.OnActivityStopped(this);
		}

		internal virtual void PerformDestroy()
		{
			OnDestroy();
			LifecycleState = State.Destroyed;
			foreach (var c in Application.Callbacks.ToArray())
				c.OnActivityDestroyed(this);
		}

		internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);

		internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
	}
}
