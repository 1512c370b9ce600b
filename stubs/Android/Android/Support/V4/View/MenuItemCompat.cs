// Stand-in for the Support library's MenuItemCompat: the action provider a menu item was given.
using System.Runtime.CompilerServices;
using Android.Views;

namespace Android.Support.V4.View
{
	public static class MenuItemCompat
	{
		static readonly ConditionalWeakTable<IMenuItem, ActionProvider> Providers = new ConditionalWeakTable<IMenuItem, ActionProvider>();

		// The menu inflater sets it from the item's actionProviderClass.
		public static IMenuItem SetActionProvider(IMenuItem item, ActionProvider provider)
		{
			Providers.AddOrUpdate(item, provider);
			return item;
		}

		public static ActionProvider GetActionProvider(IMenuItem item) => Providers.TryGetValue(item, out var provider) ? provider : null;
	}
}
