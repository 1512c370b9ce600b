// Stand-in for Android's menu implementation: the IMenu an activity hands to OnCreateOptionsMenu, items kept in order.
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.Views
{
	public class MenuBuilder : Java.Lang.Object, IMenu
	{
		sealed class Item : Java.Lang.Object, IMenuItem
		{
			public Item(int itemId, int order, string title)
			{
				ItemId = itemId;
				Order = order;
				TitleFormatted = new Java.Lang.String(title);
			}

			public int ItemId { get; }
			public int Order { get; }
			public Java.Lang.ICharSequence TitleFormatted { get; }
			public bool IsVisible { get; private set; } = true;
			public bool IsEnabled { get; private set; } = true;

			public IMenuItem SetVisible(bool visible)
			{
				IsVisible = visible;
				return this;
			}

			public IMenuItem SetEnabled(bool enabled)
			{
				IsEnabled = enabled;
				return this;
			}

			/// <summary>
			/// Ignored here; Android records the flags to place the item in the action bar.
			/// </summary>
			public void SetShowAsAction(ShowAsAction actionEnum) { }
		}

		readonly Context _context;
		readonly List<Item> _items = new List<Item>();

		public MenuBuilder(Context context) { _context = context; }

		public IMenuItem Add(int groupId, int itemId, int order, int titleRes) => Add(groupId, itemId, order, _context.Resources.GetString(titleRes));

		/// <summary>
		/// The groupId is dropped here; Android keeps it as the item's group.
		/// </summary>
		public IMenuItem Add(int groupId, int itemId, int order, string title)
		{
			var item = new Item(itemId, order, title);
			_items.Insert(_items.Count(i => i.Order <= order), item);
			return item;
		}

		public void Clear() => _items.Clear();

		public IMenuItem FindItem(int id) => _items.FirstOrDefault(i => i.ItemId == id);

		public IMenuItem GetItem(int index) => _items[index];

		public int Size() => _items.Count;
	}
}
