// Part of the phone stand-in: counts the app's HTTP requests in flight, so the launcher prints the screen after the answers
// came back (the chat hub's long-lived transport requests are not counted, only the time their answers came in).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Threading;

namespace Launcher
{
	class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
	{
		static int _pending;
		static long _lastActive;
		static IDisposable _subscription;

		public static int Pending => Volatile.Read(ref _pending);

		// Milliseconds since a request went out or its answer came back.
		public static long QuietMillis => Environment.TickCount64 - Volatile.Read(ref _lastActive);

		public static void Start() => _subscription ??= DiagnosticListener.AllListeners.Subscribe(new HttpWatch());

		public void OnNext(DiagnosticListener listener)
		{
			if (listener.Name == "HttpHandlerDiagnosticListener")
				listener.Subscribe(this);
		}

		public void OnNext(KeyValuePair<string, object> e)
		{
			if (e.Key != "System.Net.Http.HttpRequestOut.Start" && e.Key != "System.Net.Http.HttpRequestOut.Stop")
				return;
			var request = e.Value?.GetType().GetProperty("Request")?.GetValue(e.Value) as HttpRequestMessage;
			var path = request?.RequestUri?.AbsolutePath ?? "";
			// A chat transport request waits for the next message: only its answer (a message) counts, as news just in.
			var transport = request?.RequestUri?.Query.Contains("transport=") == true && (path.EndsWith("/connect") || path.EndsWith("/poll") || path.EndsWith("/reconnect"));
			if (!transport)
				Interlocked.Add(ref _pending, e.Key.EndsWith(".Start") ? 1 : -1);
			if (!transport || e.Key.EndsWith(".Stop"))
				Volatile.Write(ref _lastActive, Environment.TickCount64);
		}

		public void OnCompleted() { }

		public void OnError(Exception error) { }
	}
}
