// Stand-in for Android's IMenuItem: title, id, visible and enabled.
namespace Android.Views
{
	public interface IMenuItem
	{
		int ItemId { get; }
		Java.Lang.ICharSequence TitleFormatted { get; }
		bool IsVisible { get; }
		bool IsEnabled { get; }
		IMenuItem SetVisible(bool visible);
		IMenuItem SetEnabled(bool enabled);
		void SetShowAsAction(ShowAsAction actionEnum);
	}
}
