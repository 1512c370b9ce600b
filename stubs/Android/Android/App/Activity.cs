// Stand-in for Android's Activity: one screen, driven through its lifecycle by the host's activity stack.
using System;
using Android.Content;
using Android.OS;
using Android.Content.Res;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	public class Activity : ContextWrapper
	{
		internal enum State { Initialized, Created, Started, Resumed, Paused, Stopped, Destroyed }

		string _title;
		Window _window;

		public Activity() { }

		/// <summary>
		/// This stub ignores the Java handle and its ownership, unlike Xamarin.Android, which binds
		/// the object to that handle.
		/// </summary>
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

		public string Title
		{
			get => _title ?? AndroidHost.Attribute(GetType())?.Label;
			set
			{
				_title = value;
				OnTitleChanged(value);
			}
		}

		internal virtual void OnTitleChanged(string title) { }

		public void SetTitle(int titleId) => Title = GetString(titleId);

		/// <summary>
		/// This stub does nothing, unlike Android, which applies the given theme resource to the
		/// activity.
		/// </summary>
		public virtual void SetTheme(int resid) { }

		/// <summary>
		/// This stub gives a new empty theme on each read, unlike Android, which returns the
		/// activity's own theme.
		/// </summary>
		public Resources.Theme Theme => new Resources.Theme();

		public Window Window => _window ??= new Window(this);

		public LayoutInflater LayoutInflater => LayoutInflater.From(this);

		public virtual MenuInflater MenuInflater => new MenuInflater(this);

		// The options menu as last built (the toolbar shows it).
		internal IMenu OptionsMenu { get; private set; }

		public virtual void SetContentView(int layoutResID) => Window.SetContentView(layoutResID);

		public virtual void SetContentView(View view) => Window.SetContentView(view);

		// The view that has the focus, if any.
		public View CurrentFocus => Focused(Window.DecorView);

		static View Focused(View view)
		{
			if (view.HasFocus)
				return view;
			if (view is ViewGroup group)
				for (var i = 0; i < group.ChildCount; i++)
					if (Focused(group.GetChildAt(i)) is View found)
						return found;
			return null;
		}

		public View FindViewById(int id) => Window.DecorView.FindViewById(id);

		public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

		public virtual void InvalidateOptionsMenu() => Looper.MainLooper.Post(BuildOptionsMenu);

		internal void BuildOptionsMenu()
		{
			if (LifecycleState == State.Destroyed)
				return;
			var menu = new MenuBuilder(this);
			if (OnCreateOptionsMenu(menu))
				OnPrepareOptionsMenu(menu);
			OptionsMenu = menu;
		}

		public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

		public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;

		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

		// A touch goes down the window's view tree.
		public virtual bool DispatchTouchEvent(MotionEvent ev) => Window.DecorView.DispatchTouchEvent(ev);

		// A menu item tapped: the activity first, then its fragments.
		internal virtual bool PerformOptionsItemSelected(IMenuItem item) => OnOptionsItemSelected(item);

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

		// As on Android, the base methods tell the Application's lifecycle callbacks.
		protected virtual void OnCreate(Bundle savedInstanceState) => Tell(c => c.OnActivityCreated(this, savedInstanceState));
		protected virtual void OnStart() => Tell(c => c.OnActivityStarted(this));
		protected virtual void OnRestart() { }
		protected virtual void OnResume() => Tell(c => c.OnActivityResumed(this));
		protected virtual void OnPause() => Tell(c => c.OnActivityPaused(this));
		protected virtual void OnStop() => Tell(c => c.OnActivityStopped(this));
		protected virtual void OnDestroy() => Tell(c => c.OnActivityDestroyed(this));
		protected virtual void OnNewIntent(Intent intent) { }
		/// <summary>
		/// This stub saves nothing, unlike Android, whose base method stores the window's view
		/// hierarchy state into the bundle.
		/// </summary>
		protected virtual void OnSaveInstanceState(Bundle outState) { }
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

		void Tell(Action<Application.IActivityLifecycleCallbacks> call)
		{
			foreach (var c in Application.Callbacks.ToArray())
				call(c);
		}

		// Lifecycle steps the host runs; the fragments of a FragmentActivity follow them.
		internal virtual void PerformCreate(Bundle state)
		{
			OnCreate(state);
			LifecycleState = State.Created;
		}

		internal virtual void PerformStart()
		{
			if (LifecycleState == State.Stopped)
				OnRestart();
			OnStart();
			LifecycleState = State.Started;
		}

		internal virtual void PerformResume()
		{
			OnResume();
			LifecycleState = State.Resumed;
			InvalidateOptionsMenu();
		}

		internal virtual void PerformPause()
		{
			OnPause();
			LifecycleState = State.Paused;
		}

		internal virtual void PerformStop()
		{
			OnStop();
			LifecycleState = State.Stopped;
		}

		internal virtual void PerformDestroy()
		{
			OnDestroy();
			LifecycleState = State.Destroyed;
		}

		internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);

		internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
	}
}
