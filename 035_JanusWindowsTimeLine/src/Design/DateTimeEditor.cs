using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
namespace Janus.Windows.TimeLine.Design
{
	/// <summary>
	/// Drop-down editor that picks a date property's value from a month calendar.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DateTimeEditor : UITypeEditor
	{
		private IWindowsFormsEditorService win;

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider == null || !(value is DateTime))
			{
				return value;
			}
			win = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (win == null)
			{
				return value;
			}
			MonthCalendar calendar = new MonthCalendar();
			calendar.MaxSelectionCount = 1;
			calendar.SetDate((DateTime)value);
			calendar.DateSelected += new DateRangeEventHandler(OnDateSelected);
			win.DropDownControl(calendar);
			DateTime date = calendar.SelectionStart.Date;
			calendar.Dispose();
			return date.Add(((DateTime)value).TimeOfDay);
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		private void OnDateSelected(object sender, DateRangeEventArgs e)
		{
			if (win != null)
			{
				win.CloseDropDown();
			}
		}
	}
}
