/*
 * Modal design-time editor that edits a WorkingHourRecurrencePattern in a RecurrenceForm. It
 * returns the form's pattern only when the dialog result is OK, and otherwise returns the incoming
 * value.
 */
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.Schedule.Design
{
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class RecurrencePatternEditor : UITypeEditor
	{
		public RecurrencePatternEditor()
		{
		}

		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				// A value of any other type becomes null here, so the form starts without a
				// pattern.
				WorkingHourRecurrencePattern pattern = value as WorkingHourRecurrencePattern;
				RecurrenceForm recurrenceForm = new RecurrenceForm();
				recurrenceForm.Pattern = pattern;
				// The dialog fills its lists and values and is shown directly rather than through
				// the editor service; the value changes only on OK.
				recurrenceForm.Initialize(pattern);
				if (recurrenceForm.DialogResult == DialogResult.OK)
				{
					value = recurrenceForm.Pattern;
				}
				// The form is disposed whether or not the edit was accepted.
				recurrenceForm.Dispose();
			}
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle(context);
		}
	}
}
