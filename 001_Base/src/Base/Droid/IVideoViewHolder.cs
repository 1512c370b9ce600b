namespace Base.Droid
{
    /// <summary>
    /// A list row that plays a video; the adapter pauses it when the row leaves the screen.
    /// </summary>
    public interface IVideoViewHolder
    {
        void PauseVideo();

        void ResumeVideo();
    }
}
