// Stand-in for Android's Color: an ARGB value.
using System.Globalization;

namespace Android.Graphics
{
	/// <summary>
	/// Unlike Android, ParseColor only takes hex and no colour names such as "red".
	/// </summary>
	public struct Color
	{
		readonly int _argb;

		public Color(int argb) { _argb = argb; }

		public static Color White => new Color(unchecked((int)0xFFFFFFFF));
		public static Color Transparent => new Color(0);

		public static Color Rgb(int red, int green, int blue) => Argb(255, red, green, blue);

		public static Color Argb(int alpha, int red, int green, int blue) => new Color(alpha << 24 | red << 16 | green << 8 | blue);

		// "#RRGGBB" or "#AARRGGBB".
		public static Color ParseColor(string colorString)
		{
			var value = uint.Parse(colorString.Substring(1), NumberStyles.HexNumber);
			return new Color(unchecked((int)(colorString.Length == 7 ? 0xFF000000 | value : value)));
		}

		public byte R => (byte)(_argb >> 16);
		public byte G => (byte)(_argb >> 8);
		public byte B => (byte)_argb;

		public static implicit operator int(Color color) => color._argb;
	}
}
