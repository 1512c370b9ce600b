// Stand-in for Android's IMenu: an options menu's items.
namespace Android.Views
{
	public interface IMenu
	{
		IMenuItem Add(int groupId, int itemId, int order, int titleRes);
		IMenuItem Add(int groupId, int itemId, int order, string title);
		void Clear();
		IMenuItem FindItem(int id);
		IMenuItem GetItem(int index);
		int Size();
	}
}
