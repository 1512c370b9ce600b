// Stand-in for java.lang.IllegalStateException.
namespace Java.Lang
{
	/// <summary>
	/// Derives from Throwable here; Java's derives from RuntimeException.
	/// </summary>
	public class IllegalStateException : Throwable
	{
		public IllegalStateException(string message) : base(message) { }
	}
}
