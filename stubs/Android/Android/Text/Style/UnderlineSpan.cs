// Stand-in for Android's UnderlineSpan.
namespace Android.Text.Style
{
	public class UnderlineSpan : CharacterStyle
	{
	}
}
