namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// Handles a click on a button of the record navigator.
	/// </summary>
	internal delegate void NavigatorButtonEventHandler(object sender, NavigatorButtonEventArgs e);
}
