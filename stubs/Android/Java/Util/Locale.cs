// Stand-in for java.util.Locale: a language code; the device's default is English.
namespace Java.Util
{
	public class Locale
	{
		public Locale(string language)
		{
			Language = language;
		}

		public string Language { get; }

		public static Locale Default { get; set; } = new Locale("en");
	}
}
