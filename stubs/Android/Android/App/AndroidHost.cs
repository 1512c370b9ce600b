// Stand-in for the Android system side: starts the app, keeps the activity stack, and records what the screen shows
// beside the activities (dialogs, toasts, notifications, intents opened outside the app). The launcher and tests drive it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.OS;

namespace Android.App
{
	public static class AndroidHost
	{
		static readonly List<Activity> _stack = new List<Activity>();
		static readonly List<string> _outside = new List<string>();
		static readonly List<Dialog> _dialogs = new List<Dialog>();
		static readonly List<string> _toasts = new List<string>();

		// The app's assembly (set by Start).
		public static Assembly AppAssembly { get; private set; }

		// Activities from the bottom of the stack to the top.
		public static IReadOnlyList<Activity> Activities
		{
			get { lock (_stack) return _stack.ToArray(); }
		}

		public static Activity CurrentActivity
		{
			get { lock (_stack) return _stack.LastOrDefault(); }
		}

		// "opened outside the app: ..." entries since the last call, oldest first (the screen shows each once).
		public static IReadOnlyList<string> TakeOpenedOutside() => Take(_outside);

		// Dialogs on screen, the newest on top.
		public static IReadOnlyList<Dialog> Dialogs
		{
			get { lock (_dialogs) return _dialogs.ToArray(); }
		}

		// Dialogs show their views in the decor view of their window.
		public static Android.Views.View DialogView(Dialog dialog) => dialog.Window.DecorView;

		// Toasts shown since the last call (the screen shows each once).
		public static IReadOnlyList<string> TakeToasts() => Take(_toasts);

		static T[] Take<T>(List<T> list)
		{
			lock (list)
			{
				var taken = list.ToArray();
				list.Clear();
				return taken;
			}
		}

		// Notifications in the status bar, oldest first ("title: text").
		public static IReadOnlyList<string> Notifications => NotificationManager.Instance.Posted.Select(n => n.ToString()).ToArray();

		// Taps the n-th notification (0-based): its intent starts, and an auto-cancel one goes away.
		public static void TapNotification(int index) => Run(() =>
		{
			var notification = NotificationManager.Instance.Posted[index];
			if (notification.AutoCancel)
				NotificationManager.Instance.Remove(notification);
			notification.ContentIntent?.Send();
		});

		// The top activity's options menu: the titles of its visible items.
		public static IReadOnlyList<string> MenuItems() => Run(() =>
		{
			var menu = CurrentActivity?.OptionsMenu;
			var items = new List<string>();
			for (var i = 0; i < (menu?.Size() ?? 0); i++)
				if (menu.GetItem(i).IsVisible)
					items.Add(menu.GetItem(i).TitleFormatted?.ToString());
			return (IReadOnlyList<string>)items;
		});

		// Taps the options menu item with that title; false when there is none.
		public static bool SelectMenuItem(string title) => Run(() =>
		{
			var activity = CurrentActivity;
			var menu = activity?.OptionsMenu;
			for (var i = 0; i < (menu?.Size() ?? 0); i++)
			{
				var item = menu.GetItem(i);
				if (item.IsVisible && item.IsEnabled && item.TitleFormatted?.ToString() == title)
				{
					activity.PerformOptionsItemSelected(item);
					Android.Support.V4.View.MenuItemCompat.GetActionProvider(item)?.OnMenuItemSelected();
					return true;
				}
			}
			return false;
		});

		// Exceptions nothing caught on the UI thread (the app would have crashed) since the last call.
		public static IReadOnlyList<Exception> TakeErrors() => Take(Looper.MainLooper.Errors);

		// Creates the app's [Application] class (or a plain Application) and starts its MainLauncher activity,
		// with ACTION_VIEW and the given address when one is given (a tapped link).
		public static void Start(Assembly app, string uri = null)
		{
			AppAssembly = app;
			Run(() =>
			{
				// A new start is a new process: nothing of an earlier run stays on screen.
				foreach (var old in Activities)
					Destroy(old);
				lock (_dialogs) _dialogs.Clear();
				lock (_toasts) _toasts.Clear();
				lock (_outside) _outside.Clear();
				lock (Looper.MainLooper.Errors) Looper.MainLooper.Errors.Clear();
				NotificationManager.Instance.Clear();
				ClearStatics(app);
				Java.Util.Locale.Default = new Java.Util.Locale("en");
				Android.Content.Res.Resources.App.SetLanguage(Java.Util.Locale.Default.Language);
				var type = app.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null);
				// Xamarin apps may have only the (IntPtr, JniHandleOwnership) constructor.
				var application = type == null ? new Application()
					: type.GetConstructor(Type.EmptyTypes) != null ? (Application)Activator.CreateInstance(type)
					: (Application)Activator.CreateInstance(type, IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
				Application.Context = application;
				application.OnCreate();
				var intent = uri == null
					? new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher)
					: new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri)).AddCategory(Intent.CategoryBrowsable);
				intent.Component = LauncherActivity() ?? throw new InvalidOperationException("No [Activity(MainLauncher = true)] in " + app.GetName().Name);
				Launch(intent, null, -1);
			});
		}

		// A new process: the app's static fields (its singletons) start empty again; those its static constructor sets to a value
		// (a field initializer other than null or 0) keep it.
		static void ClearStatics(Assembly app)
		{
			foreach (var type in app.GetTypes().Where(t => !t.ContainsGenericParameters))
			{
				// Fields its static constructor stores a value in: stsfld after anything but ldnull or ldc.i4.0.
				var il = type.TypeInitializer?.GetMethodBody()?.GetILAsByteArray() ?? new byte[0];
				var initialized = new HashSet<int>();
				for (var i = 1; i + 4 < il.Length; i++)
					if (il[i] == 0x80 && il[i - 1] != 0x14 && il[i - 1] != 0x16)
						initialized.Add(BitConverter.ToInt32(il, i + 1));
				foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!field.IsInitOnly && !field.IsLiteral && !initialized.Contains(field.MetadataToken))
						field.SetValue(null, null);
			}
		}

		// Runs the action on the UI thread and waits for it; its exception comes back to the caller.
		public static void Run(Action action) => Run<object>(() => { action(); return null; });

		public static T Run<T>(Func<T> func)
		{
			if (Looper.MainLooper.IsCurrentThread)
				return func();
			T result = default;
			Exception error = null;
			using (var done = new ManualResetEventSlim())
			{
				Looper.MainLooper.Post(() =>
				{
					try { result = func(); }
					catch (Exception ex) { error = ex; }
					finally { done.Set(); }
				});
				done.Wait();
			}
			if (error != null)
				throw new TargetInvocationException(error.Message, error);
			return result;
		}

		// Waits until the UI thread has had nothing to do for settleMillis; false on timeout.
		public static bool WaitIdle(int settleMillis = 300, int timeoutMillis = 30000) => Looper.MainLooper.WaitIdle(settleMillis, timeoutMillis);

		// The back key: a cancelable dialog goes first, else the top activity's OnBackPressed.
		public static void Back() => Run(() =>
		{
			var dialog = Dialogs.LastOrDefault();
			if (dialog != null)
			{
				if (dialog.Cancelable)
					dialog.Cancel();
				return;
			}
			CurrentActivity?.OnBackPressed();
		});

		// A finger on the view: the top activity gets the touch event and hands it down toward the view.
		public static bool Touch(Android.Views.View view, Android.Views.MotionEvent ev) => Run(() =>
		{
			ev.Target = view;
			return CurrentActivity?.DispatchTouchEvent(ev) == true;
		});

		internal static void ShowToast(string text)
		{
			lock (_toasts)
				_toasts.Add(text);
		}

		internal static void ShowDialog(Dialog dialog)
		{
			lock (_dialogs)
				_dialogs.Add(dialog);
		}

		internal static void HideDialog(Dialog dialog)
		{
			lock (_dialogs)
				_dialogs.Remove(dialog);
		}

		internal static ActivityAttribute Attribute(Type type) => type.GetCustomAttribute<ActivityAttribute>();

		internal static Type LauncherActivity() => AppAssembly?.GetTypes().FirstOrDefault(t => Attribute(t)?.MainLauncher == true);

		internal static void OpenOutside(Intent intent)
		{
			lock (_outside)
				_outside.Add("opened outside the app: " + intent);
		}

		internal static Java.Lang.Object SystemService(Context context, string name)
		{
			return name switch
			{
				Context.NotificationService => NotificationManager.Instance,
				Context.LayoutInflaterService => Android.Views.LayoutInflater.From(context),
				Context.InputMethodService => Android.Views.InputMethods.InputMethodManager.Instance,
				_ => null,
			};
		}

		// Context.StartActivity: intents for the app's activities start them on the UI queue; others go outside the app.
		internal static void StartActivity(Context from, Intent intent, int requestCode)
		{
			if (intent.Component == null)
			{
				OpenOutside(intent);
				return;
			}
			Looper.MainLooper.Post(() => Launch(intent, from as Activity, requestCode));
		}

		static void Launch(Intent intent, Activity caller, int requestCode)
		{
			// A new task that clears the old one (an app restart): every activity goes first.
			if (intent.Flags.HasFlag(ActivityFlags.NewTask | ActivityFlags.ClearTask))
				foreach (var old in Activities)
					Destroy(old);
			var top = CurrentActivity;
			var attribute = Attribute(intent.Component);
			if (top != null && top.GetType() == intent.Component && !top.IsFinishing && attribute?.LaunchMode == Android.Content.PM.LaunchMode.SingleTop)
			{
				top.PerformPause();
				top.PerformNewIntent(intent);
				top.PerformResume();
				return;
			}
			var activity = (Activity)Activator.CreateInstance(intent.Component);
			activity.Intent = intent;
			if (requestCode >= 0)
			{
				activity.ResultTo = caller;
				activity.RequestCode = requestCode;
			}
			if (top?.LifecycleState == Activity.State.Resumed)
				top.PerformPause();
			lock (_stack)
				_stack.Add(activity);
			activity.PerformCreate(null);
			if (activity.IsFinishing)
			{
				// Finished inside OnCreate: it never shows; the one below gets the result and comes back.
				Destroy(activity);
				return;
			}
			activity.PerformStart();
			activity.PerformResume();
			if (top != null && top.LifecycleState == Activity.State.Paused)
			{
				top.PerformStop();
				if (Attribute(top.GetType())?.NoHistory == true)
					Destroy(top);
			}
		}

		// Finish: the activity goes; when it was on top, the one below gets its result and comes back.
		internal static void Destroy(Activity activity)
		{
			if (activity.LifecycleState == Activity.State.Destroyed)
				return;
			var wasTop = CurrentActivity == activity;
			if (activity.LifecycleState == Activity.State.Resumed)
				activity.PerformPause();
			lock (_stack)
				_stack.Remove(activity);
			var below = CurrentActivity;
			if (activity.ResultTo != null && activity.ResultTo.LifecycleState != Activity.State.Destroyed)
				activity.ResultTo.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
			if (wasTop && below != null && below.LifecycleState != Activity.State.Resumed)
			{
				if (below.LifecycleState == Activity.State.Stopped)
					below.PerformStart();
				below.PerformResume();
			}
			if (activity.LifecycleState == Activity.State.Paused || activity.LifecycleState == Activity.State.Started)
				activity.PerformStop();
			activity.PerformDestroy();
		}
	}
}
