// Stand-in for java.lang.IllegalArgumentException.
namespace Java.Lang
{
	/// <summary>
	/// Derives from Throwable here; Java's derives from RuntimeException.
	/// </summary>
	public class IllegalArgumentException : Throwable
	{
		public IllegalArgumentException(string message) : base(message) { }
	}
}
