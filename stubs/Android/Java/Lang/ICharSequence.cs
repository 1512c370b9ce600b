// Stand-in for java.lang.CharSequence.
using Android.Runtime;

namespace Java.Lang
{
	/// <summary>
	/// Only Length and CharAt here; Java's CharSequence also has subSequence.
	/// </summary>
	public interface ICharSequence : IJavaObject
	{
		int Length();
		char CharAt(int index);
	}
}
