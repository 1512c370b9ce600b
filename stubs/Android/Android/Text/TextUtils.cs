// Stand-in for Android's TextUtils.
namespace Android.Text
{
	public static class TextUtils
	{
		/// <summary>
		/// Spans are lost, since each part becomes plain text; Android keeps them.
		/// </summary>
		public static Java.Lang.ICharSequence ConcatFormatted(params Java.Lang.ICharSequence[] text) => new Java.Lang.String(string.Concat<Java.Lang.ICharSequence>(text));
	}
}
