// Stand-in for Android's Uri: a parsed address.
namespace Android.Net
{
	/// <summary>
	/// Relative addresses give a null Path.
	/// </summary>
	public class Uri : Java.Lang.Object
	{
		readonly string _text;
		readonly System.Uri _uri;

		Uri(string text)
		{
			_text = text;
			System.Uri.TryCreate(text, System.UriKind.Absolute, out _uri);
		}

		public static Uri Parse(string uriString) => new Uri(uriString);

		public string Path => _uri?.AbsolutePath;

		public override string ToString() => _text;
	}
}
