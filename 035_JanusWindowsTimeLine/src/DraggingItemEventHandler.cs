namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Represents the method that will handle the <b>DraggingItem</b> of the <see cref="TimeLine"/> object.
	/// </summary>
	public delegate void DraggingItemEventHandler(object sender, DraggingItemEventArgs e);
}
