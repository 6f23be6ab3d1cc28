// The same class as Janus.Windows.Schedule's RecurrencePatternEditor, in this assembly's namespace.
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.TimeLine.Design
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
				// A value that is not a WorkingHourRecurrencePattern reaches the form as null.
				WorkingHourRecurrencePattern pattern = value as WorkingHourRecurrencePattern;
				RecurrenceForm recurrenceForm = new RecurrenceForm();
				recurrenceForm.RecurrencePattern = pattern;
				// The dialog loads the pattern's values and is shown directly rather than through the
				// editor service; the value changes only on OK.
				recurrenceForm.ShowPattern(pattern);
				if (recurrenceForm.DialogResult == DialogResult.OK)
				{
					value = recurrenceForm.RecurrencePattern;
				}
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
