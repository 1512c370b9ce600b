// Stand-in for Android's ObjectAnimator: Start sets the target's property to the end value at once.
namespace Android.Animation
{
	public sealed class ObjectAnimator : ValueAnimator
	{
		Java.Lang.Object _target;
		string _propertyName;

		public static ObjectAnimator OfInt(Java.Lang.Object target, string propertyName, params int[] values) =>
			new ObjectAnimator { _target = target, _propertyName = propertyName, EndValue = values[values.Length - 1] };

		public override void Start()
		{
			base.Start();
			_target.GetType().GetProperty(char.ToUpperInvariant(_propertyName[0]) + _propertyName.Substring(1)).SetValue(_target, EndValue);
		}
	}
}
