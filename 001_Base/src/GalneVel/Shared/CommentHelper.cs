using Base.Droid;

namespace GalneVel.Shared
{
	public static class CommentHelper
	{
		/// <summary>
		/// The count with the plural form of "comment" for the device language, e.g. "5 comments".
		/// </summary>
		public static string FormatCount(int count)
		{
			return $"{count.ToString().DivideDigits()} {Localization.Get(Localization.GetCase(Device.Instance.Language, "comment", count))}";
		}
	}
}
