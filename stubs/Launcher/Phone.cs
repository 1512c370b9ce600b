// Stand-in for the phone: starts the app, takes the user's commands and prints the screen as text (used by Program and by tests).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Preferences;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Launcher
{
	public class Phone
	{
		// Starts the app's launcher activity (with a tapped link when uri is given) and returns the first screen.
		public string Start(string uri = null)
		{
			HttpWatch.Start();
			TaskWatch.Start();
			// Started again in the same process (tests): the app's activities close first, as when its task is cleared.
			if (AndroidHost.Activities.Count > 0)
				Command("quit");
			AndroidHost.Start(Assembly.Load("Droid.PrivaRel.Free"), uri);
			Settle();
			return Screen();
		}

		// Waits until the UI thread had nothing to do for settleMillis, no answer the app waits for is on its way or came in less than
		// settleMillis ago, no async method of the app is under way and no work waits for a pool thread (30 s at most).
		static void Settle(int settleMillis = 500)
		{
			var deadline = DateTime.UtcNow.AddSeconds(30);
			bool Busy() => HttpWatch.Pending > 0 || HttpWatch.QuietMillis < settleMillis || TaskWatch.Busy || ThreadPool.PendingWorkItemCount > 0;
			do
			{
				AndroidHost.WaitIdle(settleMillis);
				while (Busy() && DateTime.UtcNow < deadline)
					Thread.Sleep(20);
			}
			while (DateTime.UtcNow < deadline && (!AndroidHost.WaitIdle(settleMillis) || Busy()));
		}

		// Carries out one command line and returns the screen after it.
		public string Command(string line)
		{
			var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			var note = words.Length == 0 || words[0] == "screen" ? null : Run(words[0], words.Skip(1).ToArray());
			Settle();
			return note == null ? Screen() : note + Environment.NewLine + Screen();
		}

		// Returns a line to show before the screen when the command could not be carried out.
		static string Run(string command, string[] args)
		{
			try
			{
				switch (command)
				{
					case "tap":
						return AndroidHost.Run(() => Tap(args[0], args.Length > 1 ? int.Parse(args[1]) : (int?)null));
					case "type":
						return AndroidHost.Run(() =>
						{
							var edit = ViewTree.Find(Root(), args[0]).OfType<EditText>().FirstOrDefault();
							if (edit == null)
								return "no text field: " + args[0];
							edit.RequestFocus();
							edit.Text = string.Join(" ", args.Skip(1));
							return null;
						});
					case "back":
						AndroidHost.Back();
						return null;
					case "up":
						return AndroidHost.Run(() => Use<Toolbar>(t => t.PerformNavigationClick()));
					case "menu":
						return AndroidHost.SelectMenuItem(string.Join(" ", args)) ? null : "no menu item: " + string.Join(" ", args);
					case "drawer":
						return AndroidHost.Run(() =>
						{
							var drawer = ViewTree.Visible(AndroidHost.CurrentActivity?.Window.DecorView).OfType<DrawerLayout>().FirstOrDefault();
							if (drawer == null)
								return "no drawer on screen";
							if (drawer.IsDrawerOpen((int)GravityFlags.Start))
								drawer.CloseDrawers();
							else
								drawer.OpenDrawer((int)GravityFlags.Start);
							return null;
						});
					case "refresh":
						return AndroidHost.Run(() => Use<SwipeRefreshLayout>(s => s.PullToRefresh()));
					case "scroll":
						return AndroidHost.Run(() =>
						{
							// Without an id: the outermost list or pager on screen.
							var direction = args.LastOrDefault() == "up" ? -1 : 1;
							var id = args.FirstOrDefault(a => a != "up");
							var view = id == null ? ViewTree.Visible(Root()).FirstOrDefault(v => v is RecyclerView || v is ViewPager) : ViewTree.Find(Root(), id).FirstOrDefault();
							if (view is RecyclerView list)
								list.ScrollByUser(direction);
							else if (view is ViewPager pager)
								pager.ScrollByUser(direction);
							else
								return "nothing to scroll" + (id == null ? "" : ": " + id);
							return null;
						});
					case "swipe":
						// One finger from the view's centre by dx, dy, in 200 ms unless the time is given, lifted at once.
						return AndroidHost.Run(() => Gesture(args[0], args.Length > 3 ? int.Parse(args[3]) : 200, 0,
							(0, 0, Number(args[1]), Number(args[2]))));
					case "pinch":
						// Two fingers 200 px apart about the view's centre spread to factor times that in 300 ms, stay still, lift.
						return AndroidHost.Run(() =>
						{
							var move = 100 * (Number(args[1]) - 1);
							return Gesture(args[0], 300, 150, (-100, 0, -move, 0), (100, 0, move, 0));
						});
					case "tab":
						return AndroidHost.Run(() => Use<TabLayout>(t => t.GetTabAt(int.Parse(args[0]) - 1)?.Select()));
					case "push":
						AndroidHost.Run(() => Gcm.Client.GcmClient.DeliverMessage(Application.Context, Extras(args)));
						return null;
					case "quit":
						// Tests: the app's activities close, as when its task is cleared.
						AndroidHost.Run(() =>
						{
							foreach (var activity in AndroidHost.Activities.Reverse())
								activity.Finish();
						});
						return null;
					case "notification":
						AndroidHost.TapNotification(int.Parse(args[0]) - 1);
						return null;
					default:
						return "unknown command: " + command + " (tap <id> [n], type <id> <text>, back, up, menu <title>, drawer, refresh, scroll [id] [up], swipe <id> <dx> <dy> [ms], pinch <id> <factor>, tab <n>, push key=value ..., notification <n>, screen, quit)";
				}
			}
			catch (Exception ex) when (BadInput(ex) || BadInput(ex.InnerException))
			{
				return "cannot do that: " + command + " " + string.Join(" ", args);
			}
			catch (TargetInvocationException ex)
			{
				// The app would have crashed here on a phone; the launcher goes on.
				return "error: " + ex.InnerException.GetType().Name + ": " + ex.InnerException.Message;
			}
		}

		static float Number(string word) => float.Parse(word, System.Globalization.CultureInfo.InvariantCulture);

		// Touches on the first visible view with that id, each finger (place from the view's centre, and its way) going down in
		// turn, moving in 10 ms steps of the gesture's time, and lifting, the last first, after stillMillis more.
		static string Gesture(string id, int millis, int stillMillis, params (float x, float y, float dx, float dy)[] fingers)
		{
			var view = ViewTree.Find(Root(), id).FirstOrDefault();
			if (view == null)
				return "no view " + id + " on screen";
			var start = Environment.TickCount64;
			MotionEvent Event(long time, MotionEventActions action, int index, int count, float done) => new MotionEvent(start + time, action, index,
				Enumerable.Range(0, count).ToArray(), fingers.Take(count).Select(f => view.Width / 2 + f.x + f.dx * done).ToArray(),
				fingers.Take(count).Select(f => view.Height / 2 + f.y + f.dy * done).ToArray());
			for (var i = 0; i < fingers.Length; i++)
				AndroidHost.Touch(view, Event(0, i == 0 ? MotionEventActions.Down : MotionEventActions.PointerDown, i, i + 1, 0));
			var steps = Math.Max(1, millis / 10);
			for (var step = 1; step <= steps; step++)
				AndroidHost.Touch(view, Event(millis * step / steps, MotionEventActions.Move, 0, fingers.Length, step / (float)steps));
			for (var i = fingers.Length - 1; i >= 0; i--)
				AndroidHost.Touch(view, Event(millis + stillMillis, i == 0 ? MotionEventActions.Up : MotionEventActions.PointerUp, i, i + 1, 1));
			return null;
		}

		static bool BadInput(Exception ex) => ex is IndexOutOfRangeException || ex is ArgumentOutOfRangeException || ex is FormatException;

		// A tap on the n-th visible view with that id, or on the settings row with that key (n-th entry of a list preference).
		static string Tap(string id, int? n)
		{
			var preference = ShownFragments(AndroidHost.CurrentActivity as FragmentActivity).OfType<PreferenceFragmentCompat>()
				.Select(f => f.FindPreference(id)).FirstOrDefault(p => p != null && p.Visible);
			var views = ViewTree.Find(Root(), id);
			if (preference is ListPreference list && n != null)
				list.SelectEntry(n.Value - 1);
			else if (preference != null)
				preference.PerformClick();
			else if (views.FirstOrDefault() is Spinner spinner && n != null)
				spinner.SetSelection(n.Value - 1);
			else
			{
				if (n < 1 || views.Count < (n ?? 1))
					return "no view " + id + (n == null ? "" : " " + n) + " on screen";
				// As a touch does: the view, else the nearest view around it that takes taps; a disabled one takes it and does nothing.
				for (var view = views[(n ?? 1) - 1]; view != null && view.Enabled && !view.PerformClick(); view = view.Parent as View)
				{
				}
			}
			return null;
		}

		static IEnumerable<Fragment> ShownFragments(FragmentActivity activity)
		{
			var visible = new HashSet<View>(ViewTree.Visible(Root()));
			var managers = new Queue<FragmentManager>();
			if (activity != null)
				managers.Enqueue(activity.SupportFragmentManager);
			while (managers.Count > 0)
				foreach (var fragment in managers.Dequeue().Fragments)
				{
					if (fragment.View == null || !visible.Contains(fragment.View))
						continue;
					managers.Enqueue(fragment.ChildFragmentManager);
					yield return fragment;
				}
		}

		// Uses the last visible view of that kind (the one in front); a note when there is none.
		static string Use<T>(Action<T> action) where T : View
		{
			var view = ViewTree.Visible(Root()).OfType<T>().LastOrDefault();
			if (view == null)
				return "no " + typeof(T).Name + " on screen";
			action(view);
			return null;
		}

		// "key=value" words as a push message's extras; a word without "=" goes on with the value before it.
		static Bundle Extras(string[] words)
		{
			var extras = new Bundle();
			string key = null;
			foreach (var word in words)
			{
				var at = word.IndexOf('=');
				if (at > 0)
				{
					key = word.Substring(0, at);
					extras.PutString(key, word.Substring(at + 1));
				}
				else if (key != null)
					extras.PutString(key, extras.GetString(key) + " " + word);
			}
			return extras;
		}

		// Touches go to the dialog on top, else to the open drawer, else to the top activity.
		static View Root()
		{
			var dialog = AndroidHost.Dialogs.LastOrDefault();
			return dialog != null ? AndroidHost.DialogView(dialog) : OpenDrawer() ?? AndroidHost.CurrentActivity?.Window.DecorView;
		}

		// The pane of an open drawer (the drawer layout's last child), which covers the screen's content.
		static View OpenDrawer()
		{
			var drawer = ViewTree.Visible(AndroidHost.CurrentActivity?.Window.DecorView).OfType<DrawerLayout>().FirstOrDefault(d => d.IsDrawerOpen((int)GravityFlags.Start));
			return drawer?.GetChildAt(drawer.ChildCount - 1);
		}

		// The screen: activity and title, options menu, the visible views (list rows numbered), dialogs, toasts,
		// notifications, intents opened outside the app and errors the app did not catch.
		public string Screen()
		{
			var lines = new List<string>();
			AndroidHost.Run(() =>
			{
				var activity = AndroidHost.CurrentActivity;
				if (activity == null)
				{
					lines.Add("== home screen (the app is closed)");
					return;
				}
				lines.Add("== " + activity.GetType().Name + (string.IsNullOrEmpty(activity.Title) ? "" : ": " + activity.Title));
				var drawer = OpenDrawer();
				if (drawer != null)
					lines.Add("-- drawer");
				Print(drawer ?? activity.Window.DecorView, "", lines);
				foreach (var dialog in AndroidHost.Dialogs)
				{
					lines.Add("-- dialog");
					Print(AndroidHost.DialogView(dialog), "", lines);
				}
			});
			var menu = AndroidHost.MenuItems();
			if (menu.Count > 0)
				lines.Insert(1, "menu: " + string.Join(" | ", menu));
			lines.AddRange(AndroidHost.TakeToasts().Select(t => "toast: " + t));
			lines.AddRange(AndroidHost.Notifications.Select((n, i) => "notification " + (i + 1) + ": " + n));
			lines.AddRange(AndroidHost.TakeOpenedOutside());
			lines.AddRange(AndroidHost.TakeErrors().Select(e => "error: " + e.GetType().Name + ": " + e.Message));
			return string.Join(Environment.NewLine, lines);
		}

		// One line per visible view that shows something; the rows of a list are numbered.
		static void Print(View root, string indent, List<string> lines)
		{
			var visible = new HashSet<View>(ViewTree.Visible(root));
			Print(root, indent, lines, visible);
		}

		static void Print(View view, string indent, List<string> lines, HashSet<View> visible)
		{
			if (!visible.Contains(view))
				return;
			var line = ViewTree.Describe(view);
			if (!string.IsNullOrEmpty(line))
				lines.AddRange(line.Split('\n').Select(l => indent + l));
			if (!(view is ViewGroup group))
				return;
			var row = 0;
			for (var i = 0; i < group.ChildCount; i++)
			{
				var child = group.GetChildAt(i);
				if (!(group is RecyclerView) || !visible.Contains(child))
				{
					Print(child, indent, lines, visible);
					continue;
				}
				var rowLines = new List<string>();
				Print(child, "", rowLines, visible);
				if (rowLines.Count == 0)
					continue;
				var number = (++row) + ". ";
				lines.Add(indent + number + rowLines.FirstOrDefault());
				lines.AddRange(rowLines.Skip(1).Select(l => indent + new string(' ', number.Length) + l));
			}
		}
	}
}
