using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
namespace Janus.Windows.TimeLine.Design
{
	/// <summary>
	/// Drop-down editor that lists the fields of the TimeLine's data source (DataSource and DataMember);
	/// the last entry clears the member.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DataSourceFieldsEditor : UITypeEditor
	{
		private IWindowsFormsEditorService win;

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			TimeLine timeLine = context == null ? null : context.Instance as TimeLine;
			if (timeLine == null || provider == null)
			{
				return value;
			}
			win = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (win == null)
			{
				return value;
			}
			ListBox listBox = new ListBox();
			listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			listBox.MouseUp += new MouseEventHandler(OnListBoxMouseUp);
			int selectedIndex = -1;
			if (timeLine.DataSource != null)
			{
				foreach (PropertyDescriptor property in ListBindingHelper.GetListItemProperties(timeLine.DataSource, timeLine.DataMember, null))
				{
					// List-typed properties are child relations, not fields.
					if (typeof(System.Collections.IList).IsAssignableFrom(property.PropertyType))
					{
						continue;
					}
					listBox.Items.Add(property.Name);
					if (property.Name == value as string)
					{
						selectedIndex = listBox.Items.Count - 1;
					}
				}
			}
			listBox.Items.Add("(None)");
			listBox.SelectedIndex = selectedIndex == -1 ? listBox.Items.Count - 1 : selectedIndex;
			win.DropDownControl(listBox);
			object selected = listBox.SelectedIndex == listBox.Items.Count - 1 ? "" : listBox.SelectedItem;
			listBox.Dispose();
			return selected;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle(context);
		}

		private void OnListBoxMouseUp(object sender, MouseEventArgs e)
		{
			if (win != null)
			{
				win.CloseDropDown();
			}
		}
	}
}
