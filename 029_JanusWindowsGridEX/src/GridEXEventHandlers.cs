// Event handler delegates of the grid's events and edit controls (JanusGridEX.cs holds the others).
namespace Janus.Windows.GridEX
{
	public delegate void ColumnActionEventHandler(object sender, ColumnActionEventArgs e);

	public delegate void ColumnActionCancelEventHandler(object sender, ColumnActionCancelEventArgs e);

	public delegate void ColumnSetActionCancelEventHandler(object sender, ColumnSetActionCancelEventArgs e);

	public delegate void EditingCellEventHandler(object sender, EditingCellEventArgs e);

	public delegate void EndCustomEditEventHandler(object sender, EndCustomEditEventArgs e);

	public delegate void DropDownHideEventHandler(object sender, DropDownHideEventArgs e);

	public delegate void DrawGridAreaEventHandler(object sender, DrawGridAreaEventArgs e);

	public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);

	public delegate void FetchCellToolTipTextEventHandler(object sender, FetchCellToolTipTextEventArgs e);

	public delegate void CreateMultipleValueItemEventHandler(object sender, CreateMultipleValueItemEventArgs e);

	public delegate void CurrentCellChangingEventHandler(object sender, CurrentCellChangingEventArgs e);

}

namespace Janus.Windows.GridEX.EditControls
{
	internal delegate void EditControlTextChangedEventHandler(object sender, EditorDropDownHideEventArgs e);
}
