namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Specifies th appearance of an object.
	/// </summary>
	/// <remarks>
	/// Valid only for the classes derived from Janus.Windows.UI.UIControl.
	/// </remarks>
	public enum Appearance
	{
		/// <summary>
		/// The control appears flat.
		/// </summary>
		Flat,
		/// <summary>
		/// Use the flag Office2003 to draw flat office 2003 borders.
		/// </summary>
		FlatBorderless,
		/// <summary>
		/// The control appears regular.
		/// </summary>
		Regular,
		/// <summary>
		/// The control appears as a PopUp.
		/// </summary>
		PopUp,
		/// <summary>
		/// The control appears light 3D.
		/// </summary>
		Light3D
	}
}
