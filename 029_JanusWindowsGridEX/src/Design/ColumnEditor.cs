using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// Drop-down editor of a property that names a column (the grid's SearchColumn, a format condition's,
	/// group's or sort key's column): lists the columns of the table the instance belongs to, written as
	/// ColumnConverter writes them. The grid's own properties (and a format condition's Column) also offer
	/// "(none)", which sets the property to null.
	/// </summary>
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ColumnEditor : UITypeEditor
	{
		private IWindowsFormsEditorService editorService;

		public ColumnEditor()
		{
		}

		private sealed class Item
		{
			internal readonly GridEXColumn Column;
			private readonly string text;

			internal Item(GridEXColumn column, string text)
			{
				this.Column = column;
				this.text = text;
			}

			public override string ToString()
			{
				return this.text;
			}
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || context.Instance == null || provider == null)
			{
				return value;
			}
			this.editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (this.editorService == null)
			{
				return value;
			}
			bool addNone = false;
			GridEXTable table;
			if (context.Instance is GridEX)
			{
				addNone = true;
				table = ((GridEX)context.Instance).RootTable;
			}
			else
			{
				addNone = context.Instance is GridEXFormatCondition && context.PropertyDescriptor != null
					&& context.PropertyDescriptor.Name == "Column";
				PropertyDescriptor tableProperty = TypeDescriptor.GetProperties(context.Instance)["Table"];
				table = tableProperty == null ? null : tableProperty.GetValue(context.Instance) as GridEXTable;
				if (table == null)
				{
					return value;
				}
			}
			ListBox list = new ListBox();
			list.BorderStyle = System.Windows.Forms.BorderStyle.None;
			list.MouseUp += new MouseEventHandler(this.OnListMouseUp);
			ColumnConverter converter = new ColumnConverter();
			if (table != null)
			{
				foreach (GridEXColumn column in table.Columns)
				{
					list.Items.Add(new Item(column, (string)converter.ConvertTo(null, null, column, typeof(string))));
					if (column == value)
					{
						list.SelectedIndex = list.Items.Count - 1;
					}
				}
			}
			if (addNone)
			{
				list.Items.Add(new Item(null, "(none)"));
				if (list.SelectedIndex == -1)
				{
					list.SelectedIndex = list.Items.Count - 1;
				}
			}
			this.editorService.DropDownControl(list);
			if (list.SelectedItem != null)
			{
				value = ((Item)list.SelectedItem).Column;
			}
			list.Dispose();
			return value;
		}

		private void OnListMouseUp(object sender, MouseEventArgs e)
		{
			if (this.editorService != null)
			{
				this.editorService.CloseDropDown();
			}
		}
	}
}
