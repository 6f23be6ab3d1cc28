namespace Janus.Windows.UI.Dock.Internal
{
    /// <summary>
    /// Specifies how items are ordered.
    /// </summary>
    internal enum ItemOrientation
    {
        /// <summary>
        /// Items are ordered horizontally.
        /// </summary>
        Horizontal,
        /// <summary>
        /// Items are ordered vertically.
        /// </summary>
        Vertical,
    }
}
