/*
 * Declares the contracts for ribbon designer pages and item editors: each exposes what it edits, a
 * CommitChanges step returning a bool, and events it raises toward its host.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing;


namespace Janus.Windows.Ribbon.Design
{
	#region Interfaces

	internal interface IRibbonDesignerPage
	{
		RibbonStatusBar StatusBar { get; set; }
		Ribbon Ribbon { get; set; }
		bool CommitChanges();
		event EventHandler DisableCancel;
		event EventHandler DataChanged;
		event EventHandler SelectTab;
		void Unload();
	}

	internal interface IItemEditor
	{
		object SelectedObject { get; set; }
		bool CommitChanges();
		/// <summary>
		/// ToolbarOptions is a flags enum, so a combined value such as Add | Remove can be passed.
		/// </summary>
		bool Support(ToolbarOptions option);
		System.Drawing.Image ItemImage { get; set; }
		event EventHandler DisableCancel;
		event EventHandler SelectedObjectChanged;
		event EventHandler RefreshTree;
		event EventHandler DataChanged;
		void SetSite(ISite site);
	}
	#endregion
}
