/*
 * Declares the contracts the designer uses for its tabs and item editors, plus the flag set of
 * toolbar actions an editor reports through Support.
 */
using System;
using Janus.Windows.Schedule;
using System.ComponentModel;
using System.Drawing;

namespace Janus.Windows.Schedule.Design
{
	internal interface IDesignerTab
	{
		Schedule Schedule { get;set;}
		bool CommitChanges();
		event EventHandler SelectTab;
		void Unload();
	}
	internal interface IItemEditor
	{
		object SelectedObject { get;set;}
		bool CommitChanges();
		bool Support(ToolbarOptions option);
		void SetSite(ISite site);
		void Unload();
		Image ItemImage{get;set;}
		event EventHandler SelectedObjectChanged;
		event EventHandler RefreshTree;
	}
	[Flags]
	internal enum ToolbarOptions
	{
		None = 0,
		Add = 1,
		Remove = 2,
		Clear = 4,
		MoveUp = 8,
		MoveDown = 16,
		RetrieveStructure =32,
		/// <summary>
		/// All is the sum of the six single-bit flags: 1+2+4+8+16+32 = 63.
		/// </summary>
		All = 63
	}
}
