// Event handler delegates that the grid's events and edit controls use and no part holds (JanusGridEX.cs
// holds the others); each takes the event data class its callers pass.
namespace Janus.Windows.GridEX
{
	public delegate void ColumnActionEventHandler(object sender, ColumnActionEventArgs e);

	public delegate void ColumnActionCancelEventHandler(object sender, ColumnActionCancelEventArgs e);

	public delegate void ColumnSetActionCancelEventHandler(object sender, ColumnSetActionCancelEventArgs e);

	public delegate void EditingCellEventHandler(object sender, EditingCellEventArgs e);

	public delegate void EndCustomEditEventHandler(object sender, EndCustomEditEventArgs e);

	public delegate void DropDownHideEventHandler(object sender, DropDownHideEventArgs e);
}

namespace Janus.Windows.GridEX.EditControls
{
	internal delegate void EditControlTextChangedEventHandler(object sender, JNSBR e);
}
