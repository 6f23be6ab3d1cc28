using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Schedule.Design
{
	/// <summary>
	/// The layout manager tab of the schedule designer dialog (JNSN): the schedule's layouts in a
	/// list, a new layout made from the schedule's present settings, the selected one removed or
	/// made current. Each command acts on the schedule at once.
	/// </summary>
	[ToolboxItem(false)]
	internal class LayoutManagerTab : UserControl, IScheduleEditorPage
	{
		private readonly ListBox list;
		private readonly Button addButton;
		private readonly Button removeButton;
		private readonly Button currentButton;
		private Schedule schedule;
		private EventHandler selectTab;

		internal LayoutManagerTab()
		{
			// The anchors below keep the list and the buttons in place as the dialog sizes the page.
			this.Size = new Size(500, 300);
			this.list = new ListBox();
			this.list.Location = new Point(8, 8);
			this.list.Size = new Size(360, 280);
			this.list.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.addButton = this.CreateButton("New layout", 8, new EventHandler(this.AddLayout));
			this.removeButton = this.CreateButton("Remove", 40, new EventHandler(this.RemoveLayout));
			this.currentButton = this.CreateButton("Set as current", 72, new EventHandler(this.SetCurrentLayout));
			this.Controls.AddRange(new Control[] { this.list, this.addButton, this.removeButton, this.currentButton });
		}

		private Button CreateButton(string text, int top, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.Location = new Point(380, top);
			button.Size = new Size(110, 24);
			button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			button.Click += click;
			return button;
		}

		Schedule IScheduleEditorPage.Schedule
		{
			set
			{
				this.schedule = value;
				this.FillList();
			}
		}

		bool IScheduleEditorPage.CommitChanges()
		{
			return true;
		}

		event EventHandler IScheduleEditorPage.SelectTab
		{
			add { this.selectTab += value; }
			remove { this.selectTab -= value; }
		}

		private void FillList()
		{
			this.list.Items.Clear();
			if (this.schedule == null)
				return;
			foreach (ScheduleLayout layout in this.schedule.Layouts)
				this.list.Items.Add(new NamedObject(layout, layout == this.schedule.CurrentLayout ? layout.Key + " (current)" : layout.Key));
		}

		private ScheduleLayout SelectedLayout
		{
			get
			{
				NamedObject item = this.list.SelectedItem as NamedObject;
				return item != null ? (ScheduleLayout)item.Object : null;
			}
		}

		private void AddLayout(object sender, EventArgs e)
		{
			ScheduleLayout layout = this.schedule.GetLayout();
			int number = this.schedule.Layouts.Count + 1;
			while (this.schedule.Layouts.Contains("Layout" + number))
				number++;
			layout.Key = "Layout" + number;
			this.schedule.Layouts.Add(layout);
			this.FillList();
			this.list.SelectedIndex = this.list.Items.Count - 1;
		}

		private void RemoveLayout(object sender, EventArgs e)
		{
			ScheduleLayout layout = this.SelectedLayout;
			if (layout == null)
				return;
			if (layout == this.schedule.CurrentLayout)
				this.schedule.CurrentLayout = null;
			this.schedule.Layouts.Remove(layout);
			this.FillList();
		}

		private void SetCurrentLayout(object sender, EventArgs e)
		{
			ScheduleLayout layout = this.SelectedLayout;
			if (layout == null)
				return;
			int index = this.list.SelectedIndex;
			this.schedule.CurrentLayout = layout;
			this.FillList();
			this.list.SelectedIndex = index;
		}
	}
}
