// Stand-in for Android's ValueAnimator: no frames; Start jumps to the end value and reports it once.
using System;

namespace Android.Animation
{
	public class ValueAnimator : Java.Lang.Object
	{
		public class AnimatorUpdateEventArgs : EventArgs
		{
			public AnimatorUpdateEventArgs(ValueAnimator animation) { Animation = animation; }
			public ValueAnimator Animation { get; }
		}

		protected object EndValue;

		public object AnimatedValue { get; private set; }

		public event EventHandler<AnimatorUpdateEventArgs> Update;

		public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator { EndValue = values[values.Length - 1] };

		/// <summary>
		/// This stub ignores the duration, unlike Android, which stores it for the animation.
		/// </summary>
		public virtual ValueAnimator SetDuration(long duration) => this;

		public void SetInterpolator(ITimeInterpolator value) { }

		public virtual void Start()
		{
			AnimatedValue = EndValue;
			Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
		}
	}
}
