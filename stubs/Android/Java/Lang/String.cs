// Stand-in for java.lang.String: a .NET string seen as a CharSequence.
namespace Java.Lang
{
	public sealed class String : Object, ICharSequence
	{
		readonly string _value;

		public String(string value) { _value = value ?? string.Empty; }

		public int Length() => _value.Length;

		public char CharAt(int index) => _value[index];

		public override string ToString() => _value;
	}
}
