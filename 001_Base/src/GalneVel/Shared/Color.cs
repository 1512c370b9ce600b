/*
 * Holds a colour as four float channels and converts it to Android.Graphics.Color by scaling each
 * channel by 255 and rounding.
 */
using Android.App;

namespace GalneVel.Shared
{
	/// <summary>
	/// A colour with channels as fractions from 0 to 1; it converts to Android's colour.
	/// </summary>
	public struct Color
	{
		public float R { get; }
		public float G { get; }
		public float B { get; }
		public float A { get; }

		public Color(float r, float g, float b, float a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}

		public static Color White => FromRgb(1, 1, 1);

		public static Color FromRgb(float r, float g, float b)
		{
			return new Color(r, g, b, 1);
		}

		/// <summary>
		/// 0xRRGGBB, opaque.
		/// </summary>
		public static Color FromHex(int hex)
		{
			// Shift binds tighter than &, so each term is one byte: 0x3366CC gives 51/255 = 0.2,
			// 102/255 = 0.4 and 204/255 = 0.8.
			return FromRgb((hex >> 16 & 0xFF) / 255f, (hex >> 8 & 0xFF) / 255f, (hex & 0xFF) / 255f);
		}

		public static Color FromResource(int resourceId)
		{
			int argb = Android.Support.V4.Content.ContextCompat.GetColor(Application.Context, resourceId);
			// FromHex drops the top byte, so alpha is read here: 0x80FF0000 gives red at 128/255.
			// The mask removes the sign bits the shift copies in when alpha is 128 or more.
			return WithAlpha(FromHex(argb), (argb >> 24 & 0xFF) / 255f);
		}

		public static Color WithAlpha(Color color, float alpha)
		{
			return new Color(color.R, color.G, color.B, alpha);
		}

		public static implicit operator Android.Graphics.Color(Color color)
		{
			return Android.Graphics.Color.Argb(Channel(color.A), Channel(color.R), Channel(color.G), Channel(color.B));
		}

		static int Channel(float value)
		{
			// Math.Round sends exact halves to the even number, so 0.5 × 255 = 127.5 gives 128.
			return (int)System.Math.Round(value * 255);
		}
	}
}
