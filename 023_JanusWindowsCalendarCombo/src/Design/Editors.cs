using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.CalendarCombo.Design
{
	// Design-time editor of MinDate and MaxDate: a month calendar dropped down from the property grid.
	internal class DateTimeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (service == null || !(value is DateTime))
				return value;
			MonthCalendar calendar = new MonthCalendar();
			calendar.MaxSelectionCount = 1;
			calendar.SelectionStart = (DateTime)value;
			calendar.DateSelected += delegate { service.CloseDropDown(); };
			service.DropDownControl(calendar);
			DateTime result = calendar.SelectionStart.Date.Add(((DateTime)value).TimeOfDay);
			calendar.Dispose();
			return result;
		}
	}

	// Design-time editor of DropDownCalendar: its properties in a property grid of their own.
	internal class DropDownEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (service == null || value == null)
				return value;
			using (Form form = new Form())
			{
				PropertyGrid grid = new PropertyGrid();
				grid.Dock = DockStyle.Fill;
				grid.SelectedObject = value;
				form.Controls.Add(grid);
				form.StartPosition = FormStartPosition.CenterParent;
				service.ShowDialog(form);
			}
			if (context != null)
				context.OnComponentChanged();
			return value;
		}
	}

	// Design-time editor of a flags enum (ThemedAreas): one check box per flag.
	internal class FlagsEnumEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (service == null || value == null || !value.GetType().IsEnum)
				return value;
			Type type = value.GetType();
			long current = Convert.ToInt64(value);
			CheckedListBox list = new CheckedListBox();
			list.CheckOnClick = true;
			foreach (object flag in Enum.GetValues(type))
			{
				long bits = Convert.ToInt64(flag);
				if (bits != 0 && (bits & (bits - 1)) == 0)
					list.Items.Add(flag, (current & bits) == bits);
			}
			service.DropDownControl(list);
			long result = 0;
			foreach (object flag in list.CheckedItems)
				result |= Convert.ToInt64(flag);
			list.Dispose();
			return Enum.ToObject(type, result);
		}
	}

	// Type converter of a flags enum: the enum converter, which reads and writes the flags as a comma list.
	internal class FlagsEnumConverter : EnumConverter
	{
		public FlagsEnumConverter(Type type) : base(type)
		{
		}
	}
}
