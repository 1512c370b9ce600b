// Stand-in for Android's CharacterStyle: the base of text spans.
namespace Android.Text.Style
{
	public abstract class CharacterStyle : Java.Lang.Object
	{
	}
}
