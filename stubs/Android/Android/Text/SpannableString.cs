// Stand-in for Android's SpannableString: the text; spans only style it, so they are not kept.
namespace Android.Text
{
	public class SpannableString : Java.Lang.Object, Java.Lang.ICharSequence
	{
		readonly string _text;

		public SpannableString(string source) { _text = source; }

		public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) { }

		public int Length() => _text.Length;

		public char CharAt(int index) => _text[index];

		public override string ToString() => _text;
	}
}
