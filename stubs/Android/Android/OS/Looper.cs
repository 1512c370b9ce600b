// Stand-in for Android's Looper: the one UI thread, its message queue and its SynchronizationContext.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Runtime;

namespace Android.OS
{
	public sealed class Looper : Java.Lang.Object
	{
		static readonly Lazy<Looper> _main = new Lazy<Looper>(() => new Looper());

		readonly object _lock = new object();
		readonly SortedDictionary<(long due, long seq), Action> _queue = new SortedDictionary<(long, long), Action>();
		readonly Thread _thread;
		long _seq;
		bool _running;
		long _lastActive;

		Looper()
		{
			// The main looper gets its own background thread, started the first time MainLooper is
			// read, so it never keeps the process alive; on Android the main looper runs on the
			// process's main thread.
			_thread = new Thread(Loop) { IsBackground = true, Name = "main" };
			_thread.Start();
		}

		public static Looper MainLooper => _main.Value;

		internal bool IsCurrentThread => Thread.CurrentThread == _thread;

		// Unhandled exceptions of messages, newest last (the app would crash on a phone).
		internal List<Exception> Errors { get; } = new List<Exception>();

		static long Now => Environment.TickCount64;

		internal void Post(Action action, long delayMillis = 0)
		{
			lock (_lock)
			{
				_queue.Add((Now + Math.Max(0, delayMillis), _seq++), action);
				_lastActive = Now;
				Monitor.PulseAll(_lock);
			}
		}

		// Runs the action now when already on the UI thread, else queues it.
		internal void Run(Action action)
		{
			if (IsCurrentThread)
				action();
			else
				Post(action);
		}

		// Waits until nothing ran or fell due for settleMillis. Work on the pool may still post later.
		internal bool WaitIdle(int settleMillis, int timeoutMillis)
		{
			var end = Now + timeoutMillis;
			lock (_lock)
			{
				while (true)
				{
					var now = Now;
					var busy = _running || (_queue.Count > 0 && FirstDue() <= now + settleMillis);
					if (!busy && now - _lastActive >= settleMillis)
						return true;
					if (now >= end)
						return false;
					Monitor.Wait(_lock, busy ? 20 : (int)Math.Min(settleMillis - (now - _lastActive), end - now) + 1);
				}
			}
		}

		long FirstDue()
		{
			foreach (var key in _queue.Keys)
				return key.due;
			return long.MaxValue;
		}

		void Loop()
		{
			SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext(this));
			while (true)
			{
				Action action;
				lock (_lock)
				{
					_running = false;
					_lastActive = Now;
					Monitor.PulseAll(_lock);
					while (true)
					{
						var due = FirstDue();
						var wait = due - Now;
						if (wait <= 0)
							break;
						Monitor.Wait(_lock, wait > int.MaxValue ? Timeout.Infinite : (int)wait);
					}
					var first = _queue.First();
					_queue.Remove(first.Key);
					action = first.Value;
					_running = true;
				}
				try
				{
					action();
				}
				catch (Exception ex)
				{
					lock (Errors)
						Errors.Add(ex);
					Console.Error.WriteLine("Unhandled exception on the UI thread: " + ex);
					AndroidEnvironment.Raise(ex);
				}
			}
		}

		sealed class UiSynchronizationContext : SynchronizationContext
		{
			readonly Looper _looper;

			public UiSynchronizationContext(Looper looper) { _looper = looper; }

			public override void Post(SendOrPostCallback d, object state) => _looper.Post(() => d(state));

			public override void Send(SendOrPostCallback d, object state)
			{
				if (_looper.IsCurrentThread)
				{
					d(state);
					return;
				}
				using (var done = new ManualResetEventSlim())
				{
					_looper.Post(() => { try { d(state); } finally { done.Set(); } });
					done.Wait();
				}
			}

			public override SynchronizationContext CreateCopy() => this;
		}
	}
}
