// Stand-in for java.net.URL (the app imports Java.Net).
namespace Java.Net
{
	public class URL : Java.Lang.Object
	{
		readonly string _spec;

		public URL(string spec) { _spec = spec; }

		public override string ToString() => _spec;
	}
}
