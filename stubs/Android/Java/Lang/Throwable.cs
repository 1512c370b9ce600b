// Stand-in for java.lang.Throwable: a .NET exception as Java throws it.
namespace Java.Lang
{
	public class Throwable : System.Exception
	{
		public Throwable() { }

		public Throwable(string message) : base(message) { }

		public void PrintStackTrace()
		{
			System.Console.Error.WriteLine(this);
		}
	}
}
