// Stand-in for Java.Lang.Object: the base of every Java-side type; no JVM behind it.
using System;
using Android.Runtime;

namespace Java.Lang
{
	public class Object : IJavaObject, IDisposable
	{
		public Object() { }

		public Object(IntPtr handle, JniHandleOwnership transfer) { }

		public IntPtr Handle => IntPtr.Zero;

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing) { }

		public static implicit operator Object(string value) => value == null ? null : new String(value);

		// A plain .NET value carried where Java expects an object (bundle values).
		internal static Object Box(object value) => value == null ? null : value as Object ?? new Boxed(value);

		class Boxed : Object
		{
			readonly object _value;

			public Boxed(object value) { _value = value; }

			public override string ToString() => _value.ToString();
		}
	}
}
