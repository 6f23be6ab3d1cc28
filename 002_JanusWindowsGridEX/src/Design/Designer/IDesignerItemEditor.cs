/*
 * Contract for a designer editor that edits one selected object with an image, commits changes,
 * reports which toolbar actions it supports, and raises change events.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Janus.Windows.GridEX.Design.Designer
{
	internal interface IDesignerItemEditor
	{
		#region Functions

		event EventHandler SelectedObjectChanged;

		event EventHandler RefreshTree;

		event EventHandler DataChanged;

		bool CommitChanges();

        bool Support(ToolbarOptions option);

		void SetSite(ISite site);

		#endregion

		#region Properties

		object SelectedObject { get; set; }

		Image ItemImage { get; set; }

		#endregion
	}
}
