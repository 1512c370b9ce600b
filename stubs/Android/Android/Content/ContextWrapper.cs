// Stand-in for Android's ContextWrapper: every context of the app shares the one host here.
namespace Android.Content
{
	public class ContextWrapper : Context
	{
		public ContextWrapper() { }

		public ContextWrapper(Context context) { }
	}
}
