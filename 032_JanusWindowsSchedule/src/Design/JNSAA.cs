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
	internal class JNSAA : UserControl, JNSQ
	{
		private readonly JNSAW page;
		private EventHandler selectTab;

		internal JNSAA()
		{
			this.page = new JNSAW();
			this.page.Dock = DockStyle.Fill;
			this.Controls.Add(this.page);
		}

		Schedule JNSQ.Schedule
		{
			set { ((JNSR)this.page).SelectedObject = value; }
		}

		bool JNSQ.CommitChanges()
		{
			return ((JNSR)this.page).CommitChanges();
		}

		event EventHandler JNSQ.SelectTab
		{
			add { this.selectTab += value; }
			remove { this.selectTab -= value; }
		}
	}
}
