// Part of the phone stand-in: sees the app's async methods still under way (a timer's load from the database, an answer being
// stored), through the runtime's list of active tasks that a debugger reads, so the launcher prints the screen after they end.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;

namespace Launcher
{
	static class TaskWatch
	{
		// A method still awaiting this long after it was first seen waits for good (a timer loop, a dialog's answer).
		const int ForGoodMillis = 5000;

		static readonly Dictionary<int, long> _firstSeen = new Dictionary<int, long>();

		public static void Start() => typeof(Task).GetField("s_asyncDebuggingEnabled", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);

		// True while an async method of the app that began less than ForGoodMillis ago has not ended.
		public static bool Busy
		{
			get
			{
				var tasks = (Dictionary<int, Task>)typeof(Task).GetField("s_currentActiveTasks", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
				if (tasks == null)
					return false;
				Task[] active;
				lock (tasks)
					active = tasks.Values.ToArray();
				var now = Environment.TickCount64;
				var busy = false;
				lock (_firstSeen)
					foreach (var task in active.Where(t => !t.IsCompleted && t.GetType().GetGenericArguments().Any(a => a.Assembly == AndroidHost.AppAssembly)))
					{
						if (!_firstSeen.TryGetValue(task.Id, out var seen))
							_firstSeen[task.Id] = seen = now;
						busy |= now - seen < ForGoodMillis;
					}
				return busy;
			}
		}
	}
}
