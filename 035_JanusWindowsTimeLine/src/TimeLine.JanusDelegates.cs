namespace Janus.Windows.TimeLine
{
    /// <summary>
    /// Represents the method that can handle the ItemCancelEvent.
    /// </summary>
    /// <param name="sender">The object that triggered the event.</param>
    /// <param name="e">The data associated to the event.</param>
    public delegate void ItemCancelEventHandler(object sender, ItemCancelEventArgs e);
    /// <summary>
    /// Represents the method that can handle the ItemChangeCancelEvent.
    /// </summary>
    /// <param name="sender">The object that triggered the event.</param>
    /// <param name="e">The data associated to the event.</param>
    public delegate void ItemChangeCancelEventHandler(object sender, ItemChangeCancelEventArgs e);
    /// <summary>
    /// Represents the method that can handle the ItemChangeEvent.
    /// </summary>
    /// <param name="sender">The object that triggered the event.</param>
    /// <param name="e">The data associated to the event.</param>
    public delegate void ItemChangeEventHandler(object sender, ItemChangeEventArgs e);
    /// <summary>
    /// Represents the method that can handle ItemDragEvent.
    /// </summary>
    /// <param name="sender">The object that triggered the event.</param>
    /// <param name="e">The data associated to the event.</param>
    public delegate void ItemDragEventHandler(object sender, ItemDragEventArgs e);
    /// <summary>
    /// Represents the method that can handle ItemEvent.
    /// </summary>
    /// <param name="sender">The object that triggered the event.</param>
    /// <param name="e">The data associated to the event.</param>
    public delegate void ItemEventHandler(object sender, ItemEventArgs e);
    /// <summary>
    /// Represents the method that can handle the ValidatingItemTextEvent.
    /// </summary>
    /// <param name="sender">The object that triggered the event.</param>
    /// <param name="e">The data associated to the event.</param>
    public delegate void ValidatingItemTextEventHandler(object sender, ValidatingItemTextEventArgs e);
}
