namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Specifies the style of the gridlines displayed at the TimeLine control.
	/// </summary>
	public enum GridLineStyle
	{
		/// <summary>
		/// Gridlines are drawn with small dots.
		/// </summary>
		SmallDots,
		/// <summary>
		/// Gridlines are drawn as solid lines.
		/// </summary>
		Solid
	}
}
