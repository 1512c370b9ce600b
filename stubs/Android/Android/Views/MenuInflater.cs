// Stand-in for Android's MenuInflater: adds the items of Resources/menu/<name>.xml (id, title, visible, enabled, action provider).
using System;
using System.Xml.Linq;
using Android.Content;
using Android.Support.V4.View;

namespace Android.Views
{
	public class MenuInflater : Java.Lang.Object
	{
		readonly Context _context;

		public MenuInflater(Context context) { _context = context; }

		public void Inflate(int menuRes, IMenu menu)
		{
			var root = _context.Resources.LoadXml(menuRes);
			XNamespace android = LayoutInflater.AndroidNs;
			// Only direct item elements are read; Android also inflates group elements, submenus,
			// icons and showAsAction.
			foreach (var element in root.Elements("item"))
			{
				var item = menu.Add(0, LayoutInflater.ResourceId(_context, (string)element.Attribute(android + "id")),
					(int?)element.Attribute(android + "orderInCategory") ?? 0,
					LayoutInflater.ResourceText(_context, (string)element.Attribute(android + "title")));
				item.SetVisible((bool?)element.Attribute(android + "visible") ?? true);
				item.SetEnabled((bool?)element.Attribute(android + "enabled") ?? true);
				var provider = (string)element.Attribute(XName.Get("actionProviderClass", "http://schemas.android.com/apk/res-auto"));
				if (provider != null)
					MenuItemCompat.SetActionProvider(item, (ActionProvider)Activator.CreateInstance(LayoutInflater.TypeOf(provider), _context));
			}
		}
	}
}
