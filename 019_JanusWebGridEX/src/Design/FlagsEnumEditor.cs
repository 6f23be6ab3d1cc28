using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Web.GridEX.Design
{
	/// <summary>
	/// Edits a flags enumeration in a drop-down list of check boxes, one for each named value other than zero; the
	/// checked values make up the new value.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class FlagsEnumEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc == null || value == null || !value.GetType().IsEnum)
			{
				return value;
			}
			Type enumType = value.GetType();
			long current = Convert.ToInt64(value);
			CheckedListBox list = new CheckedListBox();
			list.CheckOnClick = true;
			list.BorderStyle = BorderStyle.None;
			foreach (object item in Enum.GetValues(enumType))
			{
				long flag = Convert.ToInt64(item);
				if (flag != 0)
				{
					list.Items.Add(item, (current & flag) == flag);
				}
			}
			edSvc.DropDownControl(list);
			long result = 0;
			foreach (object item in list.CheckedItems)
			{
				result |= Convert.ToInt64(item);
			}
			return Enum.ToObject(enumType, result);
		}
	}
}
