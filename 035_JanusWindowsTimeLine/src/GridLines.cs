namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Specifies if the GridLines are displayed at the TimeLine control.
	/// </summary>
	public enum GridLines
	{
		/// <summary>
		/// Indicates that both vertical and horizontal GridLines are displayed.
		/// </summary>
		Both,
		/// <summary>
		/// Indicates that only vertical gridlines are displayed.
		/// </summary>
		Vertical,
		/// <summary>
		/// Indicatex that only horizontal gridlines are displayed.
		/// </summary>
		Horizontal,
		/// <summary>
		/// Indicates that no gridlines are displayed.
		/// </summary>
		None,
	}
}
