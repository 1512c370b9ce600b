// Stand-in for Android's Service: a context with no screen.
namespace Android.App
{
	public abstract class Service : Android.Content.ContextWrapper
	{
		public virtual void OnCreate() { }

		public virtual void OnDestroy() { }
	}
}
