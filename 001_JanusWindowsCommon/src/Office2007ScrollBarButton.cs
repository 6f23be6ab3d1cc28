namespace Janus.Windows.Common
{
    /// <summary>
    /// The parts of a scroll bar that Office2007ScrollBarRenderer.DrawScrollButton draws; each value is the matching
    /// scrollPart constant of the renderer.
    /// </summary>
    public enum Office2007ScrollBarButton
    {
        Up = Office2007ScrollBarRenderer.VArrowUp,
        Down = Office2007ScrollBarRenderer.VArrowDown,
        Left = Office2007ScrollBarRenderer.HArrowLeft,
        Right = Office2007ScrollBarRenderer.HArrowRight,
        Track = Office2007ScrollBarRenderer.VThumb,
        HorizontalTrack = Office2007ScrollBarRenderer.HThumb,
        UpArea = Office2007ScrollBarRenderer.VPageUp,
        DownArea = Office2007ScrollBarRenderer.VPageDown,
        LeftArea = Office2007ScrollBarRenderer.HPageLeft,
        RightArea = Office2007ScrollBarRenderer.HPageRight
    }
}
