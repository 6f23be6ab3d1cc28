// The page a designer dialog hosts (JNSAL and JNSAW implement it).
using System;
using System.ComponentModel;
using System.Drawing;

namespace Janus.Windows.Schedule.Design
{
	internal interface IDesignerItemPage
	{
		object SelectedObject { get; set; }

		Image ItemImage { get; set; }

		bool CommitChanges();

		void SetSite(ISite site);

		void Unload();

		bool Support(ToolbarOptions option);

		event EventHandler SelectedObjectChanged;

		event EventHandler RefreshTree;
	}
}
