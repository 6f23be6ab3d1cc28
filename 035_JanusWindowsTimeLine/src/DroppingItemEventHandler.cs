namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Represents the method that will handle the <b>DroppingItem</b> event of the <see cref="TimeLine"/> object.
	/// </summary>
	public delegate void DroppingItemEventHandler(object sender, DroppingItemEventArgs e);
}
