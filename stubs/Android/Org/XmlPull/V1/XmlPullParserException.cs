// Stand-in for org.xmlpull.v1.XmlPullParserException.
namespace Org.XmlPull.V1
{
	/// <summary>
	/// Java's extends Exception; this derives from Throwable.
	/// </summary>
	public class XmlPullParserException : Java.Lang.Throwable
	{
		public XmlPullParserException(string message) : base(message) { }
	}
}
