/*
 * Shows a percentage in a round ProgressBar with a text label over it, inflated from a layout.
 * Initialize must run before SetProgress, because the bar and label fields stay null until then;
 * the flag makes repeated calls harmless.
 */
using Android.Animation;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Base.Droid
{
    /// <summary>
    /// A round progress bar with its label in the middle (a prediction share).
    /// </summary>
    public class CircleProgressView : FrameLayout
    {
        private bool _isInitialized;
        private ProgressBar _progressBar;
        private TextView _label;

        public CircleProgressView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Inflates the layout once; must run before SetProgress.
        /// </summary>
        public void Initialize()
        {
            if (!_isInitialized)
            {
                var view = Inflate(Context, Resource.Layout.CircleProgressView, this);
                _progressBar = view.FindViewById<ProgressBar>(Resource.Id.circleProgressBar);
                _label = view.FindViewById<TextView>(Resource.Id.percentCircleProgress);
                _label.SetTypeface(Font.RobotoCondensedRegular, Android.Graphics.TypefaceStyle.Normal);
                _isInitialized = true;
            }
        }

        /// <summary>
        /// percent goes straight into the bar's Progress, so it is read against the bar's max from
        /// the layout; the label is separate text and is not derived from percent.
        /// </summary>
        public void SetProgress(int percent, string label, bool withAnimation)
        {
            _label.Text = label;
            if (withAnimation)
            {
                // Each call animates from 0 up to percent over 700 ms, so a bar already at 60
                // drops to 0 and climbs again; each frame's float is truncated, 42.9 becoming 42.
                var anim = ValueAnimator.OfFloat(0, percent);
                anim.Update += (sender, e) => _progressBar.Progress = (int)(float)e.Animation.AnimatedValue;
                anim.SetDuration(700);
                anim.Start();
            }
            else
            {
                _progressBar.Progress = percent;
            }
        }
    }
}
