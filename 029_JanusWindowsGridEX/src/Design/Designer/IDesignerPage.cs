/*
 * Defines what a designer page offers its host: a selected object, a commit step that reports
 * success, toolbar option checks, an item image, a site and change events.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Janus.Windows.GridEX.Design.Designer
{
	interface IDesignerPage
	{
		object SelectedObject { get; set; }
		bool CommitChanges();
		bool Support(ToolbarOptions option);
		Image ItemImage { get; set; }
		event EventHandler SelectedObjectChanged;
		event EventHandler RefreshTree;
		event EventHandler DataChanged;
		void SetSite(ISite site);
	}

}
