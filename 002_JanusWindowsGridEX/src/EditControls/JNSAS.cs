/*
 * Event handler delegate for edit-control action events that carry a JNSAR argument.
 */
namespace Janus.Windows.GridEX.EditControls
{
	internal delegate void EditControlActionEventHandler(object sender, JNSAR e);
}
