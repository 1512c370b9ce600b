// Stand-in for java.lang.RuntimeException.
namespace Java.Lang
{
	/// <summary>
	/// Derives from Throwable here; in Java it extends Exception.
	/// </summary>
	public class RuntimeException : Throwable
	{
		public RuntimeException() { }

		public RuntimeException(string message) : base(message) { }
	}
}
