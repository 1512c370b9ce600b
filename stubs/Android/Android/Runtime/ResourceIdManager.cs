// Stand-in for Xamarin's ResourceIdManager: the designer's ids are final here, so there is nothing to update.
namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		public static void UpdateIdValues() { }
	}
}
