/*
 * Custom view that draws one horizontal line per page, centred in the view. SetItems sets how many
 * lines there are and CurrentItem picks the highlighted one, and both trigger an immediate redraw.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Base.Droid
{
    /// <summary>
    /// A row of short lines, one per page, the current one drawn in the selected colour.
    /// </summary>
    public class LinePageIndicator : View
    {
        private readonly Paint _paint = new Paint(PaintFlags.AntiAlias);
        private int _count;
        private int _currentItem;

        public Color SelectedColor { get; set; }

        public Color UnselectedColor { get; set; }

        public float StrokeWidth { get; set; }

        public float LineWidth { get; set; }

        public float GapWidth { get; set; }

        public int CurrentItem
        {
            get { return _currentItem; }
            set
            {
                _currentItem = value;
                Invalidate();
            }
        }

        public LinePageIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetItems(int count)
        {
            _count = count;
            Invalidate();
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            // The lines are centred in the view.
            var totalWidth = _count * LineWidth + (_count - 1) * GapWidth;
            // Example: 3 lines of 20 px with 8 px gaps need 3*20 + 2*8 = 76 px, so in a 100 px
            // wide view the first line starts at 12.
            var left = (Width - totalWidth) / 2;
            var y = Height / 2f;
            _paint.StrokeWidth = StrokeWidth;
            for (var i = 0; i < _count; i++)
            {
                _paint.Color = i == _currentItem ? SelectedColor : UnselectedColor;
                // Each line starts one line width plus one gap after the previous one; with the
                // numbers above, the starts are 12, 40 and 68.
                var x = left + i * (LineWidth + GapWidth);
                canvas.DrawLine(x, y, x + LineWidth, y, _paint);
            }
        }
    }
}
