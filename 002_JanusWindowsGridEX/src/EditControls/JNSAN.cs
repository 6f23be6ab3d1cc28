/*
 * Event handler delegate for edit-control events that carry a JNSAM argument.
 */
namespace Janus.Windows.GridEX.EditControls
{
	internal delegate void EditControlEventHandler(object sender, JNSAM e);
}
