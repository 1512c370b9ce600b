// Stand-in for Android's SpannableStringBuilder: builds the text; spans are not kept.
using System.Text;

namespace Android.Text
{
	public class SpannableStringBuilder : Java.Lang.Object, Java.Lang.ICharSequence
	{
		readonly StringBuilder _text = new StringBuilder();

		public SpannableStringBuilder Append(string text)
		{
			_text.Append(text);
			return this;
		}

		public SpannableStringBuilder Append(Java.Lang.ICharSequence text) => Append(text.ToString());

		public SpannableStringBuilder Replace(int start, int end, Java.Lang.ICharSequence tb)
		{
			// Bounds out of range throw ArgumentOutOfRangeException here, not Android's
			// IndexOutOfBoundsException.
			_text.Remove(start, end - start).Insert(start, tb.ToString());
			return this;
		}

		public int Length() => _text.Length;

		public char CharAt(int index) => _text[index];

		public override string ToString() => _text.ToString();
	}
}
