/*
 * A tab page of GridEXDesignerDialog: it edits the grid it is given, commits its changes before the
 * tab is left, and reports edits and a request to show the general tab to the dialog.
 */
using System;

namespace Janus.Web.GridEX.Designer.Design.Designer
{
	internal interface IDesignerTabControl
	{
		Janus.Web.GridEX.Design.GridEXDesigner GridEXDesigner { get; set; }

		GridEX GridEX { get; set; }

		bool CommitChanges();

		event EventHandler SelectTab;

		event EventHandler DataChanged;
	}
}
