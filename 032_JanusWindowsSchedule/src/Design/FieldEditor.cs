// Written for this build: the drop-down editor that the Field property of filter and format conditions
// names and no part holds. It lists the fields of the condition's schedule.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.Schedule.Design
{
	/// <summary>
	/// Lets the user pick one of the schedule's fields from a drop-down list.
	/// </summary>
	[
	EditorBrowsable(EditorBrowsableState.Advanced),
	Browsable(false)
	]
	public class FieldEditor : UITypeEditor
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
			Schedule schedule = null;
			if (context.Instance is ScheduleFilterCondition)
				schedule = ((ScheduleFilterCondition)context.Instance).Schedule;
			else if (context.Instance is ScheduleFormatCondition)
				schedule = ((ScheduleFormatCondition)context.Instance).Schedule;
			this.editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (schedule == null || this.editorService == null)
				return value;

			ListBox listBox = new ListBox();
			listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			listBox.Items.Add(new NamedObject(null, "(None)"));
			foreach (ScheduleField field in schedule.Fields)
			{
				listBox.Items.Add(new NamedObject(field, field.Key));
				if (field == value)
					listBox.SelectedIndex = listBox.Items.Count - 1;
			}
			listBox.Click += new EventHandler(this.ListBox_Click);
			this.editorService.DropDownControl(listBox);
			if (listBox.SelectedItem != null)
				value = ((NamedObject)listBox.SelectedItem).Object;
			listBox.Dispose();
			return value;
		}

		private void ListBox_Click(object sender, EventArgs e)
		{
			this.editorService.CloseDropDown();
		}
	}
}
