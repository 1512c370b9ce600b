/*
 * Draws a filled triangular arrow pointing in one of four directions, using an anti-aliased paint
 * over a transparent background. The triangle's path is rebuilt from the drawable's bounds
 * whenever they change, or on the first draw if no bounds change has happened yet. Alpha, color
 * and color filter all go to the same paint, and Opacity is worked out from that paint's state.
 */
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Base.Droid
{
    public class ArrowDrawable : ColorDrawable
    {
        public const int LEFT = 0;
        public const int TOP = 1;
        public const int RIGHT = 2;
        public const int BOTTOM = 3;
        public const int AUTO = 4;

        private Color _backgroundColor;
        private Paint _paint = new Paint(PaintFlags.AntiAlias);
        private Path _path;
        /// <summary>
        /// Compared against the LEFT, TOP, RIGHT and BOTTOM constants when the path is built, and
        /// set only by the constructor.
        /// </summary>
        private int _direction;

        public ArrowDrawable(Color foregroundColor, int direction)
        {
            _backgroundColor = Color.Transparent;
            _paint.Color = foregroundColor;
			_direction = direction;
        }

        protected override void OnBoundsChange(Rect bounds)
        {
            base.OnBoundsChange(bounds);
            UpdatePath(bounds);
        }

		private void UpdatePath(Rect bounds)
		{
			// Coordinates start at 0,0 rather than at bounds.Left and bounds.Top, so the triangle
			// fills a box the size of the bounds at the canvas origin. For LEFT with 20 by 10
			// bounds, the points are (20,10), (0,5) and (20,0).
			_path = new Path();
            switch (_direction)
            {
                case LEFT:
                    _path.MoveTo(bounds.Width(), bounds.Height());
                    _path.LineTo(0f, bounds.Height() / 2f);
                    _path.LineTo(bounds.Width(), 0);
                    _path.LineTo(bounds.Width(), bounds.Height());
                    break;
                case TOP:
                    _path.MoveTo(0, bounds.Height());
                    // This is integer division, unlike the LEFT case, so an odd width of 15 puts
                    // the apex at 7 rather than 7.5.
                    _path.LineTo(bounds.Width() / 2, 0);
                    _path.LineTo(bounds.Width(), bounds.Height());
                    _path.LineTo(0, bounds.Height());
                    break;
				case RIGHT:
					_path.MoveTo(0, 0);
					_path.LineTo(bounds.Width(), bounds.Height() / 2);
					_path.LineTo(0, bounds.Height());
					_path.LineTo(0, 0);
					break;
				case BOTTOM:
					_path.MoveTo(0, 0);
					_path.LineTo(bounds.Width() / 2, bounds.Height());
					_path.LineTo(bounds.Width(), 0);
					_path.LineTo(0, 0);
					break;
            }
			_path.Close();
		}

        public override void Draw(Canvas canvas)
        {
            canvas.DrawColor(_backgroundColor);
			if (_path == null)
			{
				UpdatePath(Bounds);
			}
            canvas.DrawPath(_path, _paint);
        }

        public override void SetAlpha(int alpha)
        {
            _paint.Alpha = alpha;
        }

        public void SetColor(Color color)
        {
            _paint.Color = color;
        }

        public override void SetColorFilter(ColorFilter colorFilter)
        {
            _paint.SetColorFilter(colorFilter);
        }

        public override int Opacity
        {
            get
            {
                if (_paint.ColorFilter != null) {
                    return (int) Format.Translucent;
                }

                // The top byte of the ARGB color is its alpha, and SetAlpha changes this byte too.
                // For example, 0x80 gives 128, which is reported as translucent.
                var alpha = ((int)_paint.Color >> 24) & 0xFF;
                if (alpha == 0) {
                    return (int) Format.Transparent;
                } else if (alpha == 255) {
                    return (int) Format.Opaque;
                }

                return (int)Format.Translucent;
            }
        }
    }
}
