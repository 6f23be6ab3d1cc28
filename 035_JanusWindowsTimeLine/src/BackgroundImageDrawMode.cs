namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Specifies how the background image is draw when displayed by the TimeLine control.
	/// </summary>
	public enum BackgroundImageDrawMode
	{
		/// <summary>
		/// The background image is not displayed.
		/// </summary>
		None,
		/// <summary>
		/// The background image is displayed only in the empty area.
		/// </summary>
		Empty,
		/// <summary>
		/// The background image is streched to fit the area specified by the bounds of the TimeLine.
		/// </summary>
		Stretch,
		/// <summary>
		/// The background image is draw several times, so that the entire area specified by the TimeLine is fullfilled.
		/// </summary>
		Tile,
		/// <summary>
		/// The background image is draw at the centre of the area specified by the TimeLine.
		/// </summary>
		Center,
	}
}
