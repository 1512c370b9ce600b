// Stand-in for Android's OverScroller (fling only): the position slows down evenly from the fling's speed until it stops or
// reaches its bounds, by the clock.
using System;
using Android.Content;

namespace Android.Widget
{
	public class OverScroller : Java.Lang.Object
	{
		// Pixels per second squared.
		const float Deceleration = 8000;

		long _start, _duration;
		int _startX, _startY, _minX, _maxX, _minY, _maxY;
		float _velocity, _directionX, _directionY;

		public OverScroller(Context context) { }

		public int CurrX { get; private set; }
		public int CurrY { get; private set; }
		public bool IsFinished { get; private set; } = true;

		public void Fling(int startX, int startY, int velocityX, int velocityY, int minX, int maxX, int minY, int maxY)
		{
			_start = Environment.TickCount64;
			(_startX, _startY, _minX, _maxX, _minY, _maxY) = (startX, startY, minX, maxX, minY, maxY);
			(CurrX, CurrY) = (startX, startY);
			_velocity = (float)Math.Sqrt((double)velocityX * velocityX + (double)velocityY * velocityY);
			(_directionX, _directionY) = _velocity == 0 ? (0, 0) : (velocityX / _velocity, velocityY / _velocity);
			_duration = (long)(1000 * _velocity / Deceleration);
			IsFinished = false;
		}

		public void ForceFinished(bool finished) => IsFinished = finished;

		// Moves to where the fling is now; false once it had stopped before.
		public bool ComputeScrollOffset()
		{
			if (IsFinished)
				return false;
			var elapsed = Math.Min(Environment.TickCount64 - _start, _duration);
			var seconds = elapsed / 1000f;
			var distance = _velocity * seconds - Deceleration * seconds * seconds / 2;
			CurrX = Math.Clamp((int)Math.Round(_startX + _directionX * distance), _minX, _maxX);
			CurrY = Math.Clamp((int)Math.Round(_startY + _directionY * distance), _minY, _maxY);
			IsFinished = elapsed >= _duration;
			return true;
		}
	}
}
