// Stand-in for Android's Matrix: a scale, then a move (what the app sets on an image view).
using System.Globalization;

namespace Android.Graphics
{
	public class Matrix : Java.Lang.Object
	{
		float _scaleX = 1, _scaleY = 1, _translateX, _translateY;

		public bool IsIdentity => _scaleX == 1 && _scaleY == 1 && _translateX == 0 && _translateY == 0;

		public void SetScale(float sx, float sy)
		{
			(_scaleX, _scaleY, _translateX, _translateY) = (sx, sy, 0, 0);
		}

		public bool PostTranslate(float dx, float dy)
		{
			_translateX += dx;
			_translateY += dy;
			return true;
		}

		// For the screen print-out: "scale 2, offset -540,-960".
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "scale {0:0.##}{1}, offset {2:0},{3:0}",
			_scaleX, _scaleY == _scaleX ? "" : "x" + _scaleY.ToString("0.##", CultureInfo.InvariantCulture), _translateX, _translateY);
	}
}
