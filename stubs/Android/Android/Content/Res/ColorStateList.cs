// Stand-in for Android's ColorStateList: the colour of the default state of a <selector> resource.
using System.Xml;

namespace Android.Content.Res
{
	public class ColorStateList : Java.Lang.Object
	{
		ColorStateList(int defaultColor) { DefaultColor = defaultColor; }

		// 0xAARRGGBB of the item without state attributes (the last item when every one has some).
		public int DefaultColor { get; }

		public static ColorStateList CreateFromXml(Resources r, XmlReader parser, Resources.Theme theme)
		{
			string color = null;
			while (parser.Read())
			{
				if (parser.NodeType != XmlNodeType.Element || parser.LocalName != "item")
					continue;
				var value = parser.GetAttribute("color", "http://schemas.android.com/apk/res/android");
				var stateless = true;
				for (var i = 0; i < parser.AttributeCount; i++)
				{
					parser.MoveToAttribute(i);
					stateless &= !parser.LocalName.StartsWith("state_");
				}
				color = value;
				if (stateless)
					break;
			}
			return new ColorStateList(color == null ? 0 : r.ParseColor(color));
		}
	}
}
