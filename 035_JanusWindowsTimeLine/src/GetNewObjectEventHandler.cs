namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Represents the method that will handle an event of the <see cref="TimeLine"/> object that requests a new object.
	/// </summary>
	public delegate void GetNewObjectEventHandler(object sender, GetNewObjectEventArgs e);
}
