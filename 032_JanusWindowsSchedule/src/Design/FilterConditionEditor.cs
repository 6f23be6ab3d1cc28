using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.Schedule.Design
{
	/// <summary>
	/// Edits a ScheduleFilterCondition property in the advanced filter dialog; the dialog works on a
	/// copy, so cancelling leaves the condition as it was.
	/// </summary>
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class FilterConditionEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || context.Instance == null || provider == null)
				return value;
			Schedule schedule = null;
			if (context.Instance is ScheduleStoredFilter)
				schedule = ((ScheduleStoredFilter)context.Instance).Schedule;
			else if (context.Instance is ScheduleFormatCondition)
				schedule = ((ScheduleFormatCondition)context.Instance).Schedule;
			else if (context.Instance is Schedule)
				schedule = (Schedule)context.Instance;
			AdvancedFilterForm dialog = new AdvancedFilterForm();
			dialog.Text = context.PropertyDescriptor != null ? context.PropertyDescriptor.Name : "";
			dialog.ConfigFilterableProperties(schedule);
			ScheduleFilterCondition condition = value as ScheduleFilterCondition;
			dialog.FilterCondition = condition != null ? (ScheduleFilterCondition)condition.Clone() : new ScheduleFilterCondition();
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			DialogResult result = edSvc != null ? edSvc.ShowDialog(dialog) : dialog.ShowDialog();
			if (result == DialogResult.OK)
				value = dialog.FilterCondition;
			dialog.Dispose();
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}
}
