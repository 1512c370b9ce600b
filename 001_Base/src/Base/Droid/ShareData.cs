using Android.Graphics;
using GalneVel.Shared;

namespace Base.Droid
{
    /// <summary>
    /// What the share dialog downloaded: the picture and the text and link to share.
    /// </summary>
    public class ShareData
    {
        public Bitmap Image { get; set; }

        public ShareViewModel Data { get; set; }
    }
}
