/*
 * Contract for being told whether the on-screen keyboard is now shown.
 */
namespace Base.Droid
{
    public interface IKeyboardVisibilityListener
    {
        void OnKeyboardVisibilityChanged(bool keyboardVisible);
    }
}
