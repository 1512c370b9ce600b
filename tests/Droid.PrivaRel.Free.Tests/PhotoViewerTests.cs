/*
 * Feeds hand-built MotionEvents to the detector from VersionedGestureDetector.NewInstance and
 * checks the exact callbacks it makes. Touch lays out each finger's id, x and y as parallel
 * arrays, and Listener records every callback as text in arrival order, so each test compares the
 * whole sequence. One test covers the touch slop and fling speed, the other a pinch and the
 * handover to the remaining finger.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using XamarinAndroidPhotoViewer;
using Xunit;

namespace Droid.PrivaRel.Free.Tests
{
    // The photo viewer's gesture rules, through the detector the photo view gets (Froyo on this phone).
    public class PhotoViewerTests
    {
        sealed class Listener : IOnGestureListener
        {
            public readonly List<string> Told = new List<string>();
            public void OnDrag(float dx, float dy) => Told.Add($"drag {dx},{dy}");
            public void OnFling(float velocityX, float velocityY) => Told.Add($"fling {velocityX},{velocityY}");
            /// <summary>
            /// The scale is printed with at most two decimals, so a factor such as 2.0000001 reads
            /// as 2.
            /// </summary>
            public void OnScale(float scaleFactor, float focusX, float focusY) => Told.Add($"scale {scaleFactor:0.##} at {focusX},{focusY}");
        }

        // A touch at the time with its fingers (id, x, y); index is the finger going down or up.
        static MotionEvent Touch(long time, MotionEventActions action, int index, params (int id, float x, float y)[] fingers) =>
            new MotionEvent(time, action, index, fingers.Select(f => f.id).ToArray(), fingers.Select(f => f.x).ToArray(), fingers.Select(f => f.y).ToArray());

        static (IGestureDetector, Listener) Detector()
        {
            var listener = new Listener();
            return (VersionedGestureDetector.NewInstance(null, listener), listener);
        }

        [Fact]
        public void DragStartsPastTheTouchSlopAndFlingsOnlyFasterThanTheMinimumVelocity()
        {
            var (detector, listener) = Detector();
            detector.OnTouchEvent(Touch(0, MotionEventActions.Down, 0, (0, 0, 0)));
            // A move of 20 px from the down point stays within the slop, so nothing is reported
            // yet.
            detector.OnTouchEvent(Touch(100, MotionEventActions.Move, 0, (0, 20, 0)));
            Assert.Empty(listener.Told);
            // At 30 px the drag starts and reports the whole 30 px from the down point; the next
            // move reports only its own 10 px.
            detector.OnTouchEvent(Touch(200, MotionEventActions.Move, 0, (0, 30, 0)));
            detector.OnTouchEvent(Touch(300, MotionEventActions.Move, 0, (0, 40, 0)));
            detector.OnTouchEvent(Touch(300, MotionEventActions.Up, 0, (0, 40, 0)));
            Assert.Equal(new[] { "drag 30,0", "drag 10,0" }, listener.Told);

            // 100 px/s is below the 150 px/s a fling needs; 1000 px/s flings.
            listener.Told.Clear();
            detector.OnTouchEvent(Touch(0, MotionEventActions.Down, 0, (0, 0, 0)));
            // 50 px in 50 ms passes the slop at once, giving a 0,50 drag; on Up the speed is 1000
            // px/s, which flings.
            detector.OnTouchEvent(Touch(50, MotionEventActions.Move, 0, (0, 0, 50)));
            detector.OnTouchEvent(Touch(50, MotionEventActions.Up, 0, (0, 0, 50)));
            Assert.Equal(new[] { "drag 0,50", "fling 0,1000" }, listener.Told);
        }

        [Fact]
        public void PinchScalesAboutTheFingersCentreAndTheFingerThatStaysDragsOnFromItsPlace()
        {
            var (detector, listener) = Detector();
            detector.OnTouchEvent(Touch(0, MotionEventActions.Down, 0, (7, 400, 500)));
            detector.OnTouchEvent(Touch(0, MotionEventActions.PointerDown, 1, (7, 400, 500), (8, 600, 500)));
            // The fingers go from 200 to 400 px apart around the same centre, and 400 / 200 gives
            // scale 2 at 500,500.
            detector.OnTouchEvent(Touch(100, MotionEventActions.Move, 0, (7, 300, 500), (8, 700, 500)));
            Assert.True(detector.IsScaling());
            Assert.Contains("scale 2 at 500,500", listener.Told);

            // The first finger lifts; the one that stays drags on from where it is, and no longer scales.
            detector.OnTouchEvent(Touch(200, MotionEventActions.PointerUp, 0, (7, 300, 500), (8, 700, 500)));
            listener.Told.Clear();
            // Finger 8 moves from its last x of 700 to 730, a drag of 30 rather than 430 from
            // where the lifted finger 7 was.
            detector.OnTouchEvent(Touch(1000, MotionEventActions.Move, 0, (8, 730, 500)));
            Assert.False(detector.IsScaling());
            Assert.Equal(new[] { "drag 30,0" }, listener.Told);
        }
    }
}
