/*
 * A page of the designer's general tab: it edits the object selected in the structure tree,
 * commits its changes before it is left, and reports edits, a new selection and a needed tree
 * refresh to the host (JNSAP).
 */
using System;
using System.Drawing;

namespace Janus.Web.GridEX.Designer.Design.Designer
{
	internal interface IGridEXDesignerItem
	{
		object SelectedObject { get; set; }

		Image ItemImage { get; set; }

		bool CommitChanges();

		bool Support(ToolbarOptions option);

		event EventHandler DataChanged;

		event EventHandler SelectedObjectChanged;

		event EventHandler RefreshTree;
	}
}
