// Stand-in for Xamarin's IJavaObject: anything with a Java peer.
using System;

namespace Android.Runtime
{
	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}
}
