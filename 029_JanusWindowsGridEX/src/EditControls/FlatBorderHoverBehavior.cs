namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// Specifies how a flat border reacts when the mouse is over the control.
	/// </summary>
	public enum FlatBorderHoverBehavior
	{
		None,
		HighLight
	}
}
