namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Specifies the border style of a control.
	/// </summary>
	/// <remarks>
	/// Valid only for the classes derived from Janus.Windows.UI.UIControl.
	/// </remarks>
	public enum BorderStyle
	{
		/// <summary>
		/// The control has no border.
		/// </summary>
		None,
		/// <summary>
		/// The control has a simple border.
		/// </summary>
		Flat,
		/// <summary>
		/// The control has a raised border with light 3D effect.
		/// </summary>
		RaisedLight3D,
		/// <summary>
		/// The control has a raised border.
		/// </summary>
		Raised,
		/// <summary>
		/// The control has a sunken border with light 3D effect.
		/// </summary>
		SunkenLight3D,
		/// <summary>
		/// The control has a sunked border.
		/// </summary>
		Sunken,
	}
}
