namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Represents the method that will handle the <b>DrawTimeLineBackground</b> or <b>DrawTimeLineScaleAreaBackground</b> event of the <see cref="TimeLine"/> object.
	/// </summary>
	public delegate void DrawTimeLineEventHandler(object sender, DrawTimeLineAreaEventArgs e);
}
