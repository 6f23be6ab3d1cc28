// Written for this build: the drop-down editor that the schedule's *Member properties name and no part holds.
// It lists the fields of the schedule's data source and data member. DataMemberEditor (ScheduleField.DataMember)
// is the same editor under the name ScheduleField gives it.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.Schedule.Design
{
	/// <summary>
	/// Lets the user pick a field of the schedule's data source from a drop-down list.
	/// </summary>
	[
	EditorBrowsable(EditorBrowsableState.Advanced),
	Browsable(false)
	]
	public class DataSourceFieldsEditor : UITypeEditor
	{
		private IWindowsFormsEditorService editorService = null;

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || provider == null)
				return value;
			Schedule schedule = context.Instance as Schedule;
			if (context.Instance is ScheduleField)
				schedule = ((ScheduleField)context.Instance).Schedule;
			this.editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (schedule == null || this.editorService == null)
				return value;

			ListBox listBox = new ListBox();
			listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			listBox.Items.Add("");
			if (schedule.DataSource != null)
			{
				foreach (PropertyDescriptor field in ListBindingHelper.GetListItemProperties(schedule.DataSource, schedule.DataMember, null))
				{
					listBox.Items.Add(field.Name);
				}
			}
			listBox.SelectedItem = value as string;
			listBox.Click += new EventHandler(this.ListBox_Click);
			this.editorService.DropDownControl(listBox);
			if (listBox.SelectedItem != null)
				value = (string)listBox.SelectedItem;
			listBox.Dispose();
			return value;
		}

		private void ListBox_Click(object sender, EventArgs e)
		{
			this.editorService.CloseDropDown();
		}
	}

	/// <summary>
	/// The editor of ScheduleField.DataMember: the fields of the schedule's data source.
	/// </summary>
	[
	EditorBrowsable(EditorBrowsableState.Advanced),
	Browsable(false)
	]
	public class DataMemberEditor : DataSourceFieldsEditor
	{
	}
}
