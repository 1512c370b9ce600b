/*
 * Infers soft-keyboard visibility from changes in a view's height on each global layout pass. A
 * shrink reports the keyboard shown and growth reports it hidden. The listener keeps the last
 * height seen, and the first pass only records it.
 */
using Android.App;
using Android.Views;

namespace Base.Droid
{
    public class Keyboard
    {
        public static void SetKeyboardVisibilityListener(
            Activity activity, IKeyboardVisibilityListener keyboardVisibilityListener, View resizingView)
        {
			resizingView.ViewTreeObserver.AddOnGlobalLayoutListener(
				new KeyboardGlobalLayoutListener(resizingView, keyboardVisibilityListener));
        }
    }

    public class KeyboardGlobalLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
    {
        private int _previousHeight;
        private View _rootView;
        private IKeyboardVisibilityListener _keyboardVisibilityListener;

        public KeyboardGlobalLayoutListener(
            View rootView, IKeyboardVisibilityListener keyboardVisibilityListener)
        {
            _rootView = rootView;
            _keyboardVisibilityListener = keyboardVisibilityListener;
        }

        public void OnGlobalLayout()
        {
			var currentHeight = _rootView.Height;
			// Zero means no layout has been seen yet. For example, 1920 then 1100 reports visible,
			// a return to 1920 reports hidden, and an unchanged height reports nothing.
			if (_previousHeight != 0)
			{
				if (_previousHeight > currentHeight)
				{
                    _keyboardVisibilityListener.OnKeyboardVisibilityChanged(true);
				}
				else if (_previousHeight < currentHeight)
				{
                    _keyboardVisibilityListener.OnKeyboardVisibilityChanged(false);
				}
			}
			_previousHeight = currentHeight;
        }
    }
}
