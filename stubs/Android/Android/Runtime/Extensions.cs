// Stand-in for Xamarin's Android.Runtime.Extensions: JavaCast is a plain cast here.
namespace Android.Runtime
{
	public static class Extensions
	{
		public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
		{
			return (TResult)instance;
		}
	}
}
