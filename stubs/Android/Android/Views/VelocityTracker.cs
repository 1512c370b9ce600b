// Stand-in for Android's VelocityTracker: each pointer's velocity over its places in the last 100 ms of the events given.
using System;
using System.Collections.Generic;

namespace Android.Views
{
	public sealed class VelocityTracker : Java.Lang.Object
	{
		const long HorizonMillis = 100;

		readonly Dictionary<int, List<(long time, float x, float y)>> _samples = new Dictionary<int, List<(long, float, float)>>();
		readonly Dictionary<int, (float x, float y)> _velocities = new Dictionary<int, (float, float)>();

		public static VelocityTracker Obtain() => new VelocityTracker();

		public void AddMovement(MotionEvent ev)
		{
			if (ev.ActionMasked == MotionEventActions.Down)
				_samples.Clear();
			for (var i = 0; i < ev.PointerCount; i++)
			{
				if (!_samples.TryGetValue(ev.GetPointerId(i), out var samples))
					_samples[ev.GetPointerId(i)] = samples = new List<(long, float, float)>();
				samples.Add((ev.EventTime, ev.GetX(i), ev.GetY(i)));
				// A finger that stood still longer than that before lifting has no speed left.
				samples.RemoveAll(s => ev.EventTime - s.time > HorizonMillis);
			}
		}

		// Velocities in pixels per units milliseconds.
		public void ComputeCurrentVelocity(int units)
		{
			_velocities.Clear();
			foreach (var pair in _samples)
			{
				var (firstTime, firstX, firstY) = pair.Value[0];
				var (lastTime, lastX, lastY) = pair.Value[pair.Value.Count - 1];
				var time = lastTime - firstTime;
				_velocities[pair.Key] = time == 0 ? (0, 0) : ((lastX - firstX) * units / time, (lastY - firstY) * units / time);
			}
		}

		public float GetXVelocity(int id) => _velocities.TryGetValue(id, out var velocity) ? velocity.x : 0;

		public float GetYVelocity(int id) => _velocities.TryGetValue(id, out var velocity) ? velocity.y : 0;

		public void Recycle() => _samples.Clear();
	}
}
