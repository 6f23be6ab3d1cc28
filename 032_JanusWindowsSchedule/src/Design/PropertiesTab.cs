using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.Schedule.Design
{
	/// <summary>
	/// The properties tab of the schedule designer dialog: the property page (JNSAW) showing the
	/// schedule, with its reset and field commands.
	/// </summary>
	[ToolboxItem(false)]
	internal class PropertiesTab : UserControl, IScheduleEditorPage
	{
		private readonly JNSAW page;
		private EventHandler selectTab;

		internal PropertiesTab()
		{
			this.page = new JNSAW();
			this.page.Dock = DockStyle.Fill;
			this.Controls.Add(this.page);
		}

		Schedule IScheduleEditorPage.Schedule
		{
			set { ((IDesignerItemPage)this.page).SelectedObject = value; }
		}

		bool IScheduleEditorPage.CommitChanges()
		{
			return ((IDesignerItemPage)this.page).CommitChanges();
		}

		event EventHandler IScheduleEditorPage.SelectTab
		{
			add { this.selectTab += value; }
			remove { this.selectTab -= value; }
		}
	}
}
