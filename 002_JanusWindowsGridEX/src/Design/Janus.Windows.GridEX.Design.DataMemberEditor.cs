/*
 * Design-time drop-down editor for choosing a data member name from a list box. EditValue works
 * out which GridEXTable supplies the candidates from the object being edited. FillList loads that
 * table's property names, adds a final "(none)" entry and preselects the current value. The editor
 * service then shows the list until a mouse-up closes it. Choosing "(none)" stores an empty string
 * rather than null.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.GridEX.Design
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DataMemberEditor : UITypeEditor
	{
		/// <summary>
		/// Set on each EditValue call and read by OnListBoxMouseUp, so the handler can close
		/// whichever drop-down is currently open.
		/// </summary>
		private IWindowsFormsEditorService editorService = null;

		public DataMemberEditor()
		{
		}

		private void FillList(GridEXTable table, string currentValue, ListBox listBox, bool forColumn)
		{
			int selectedIndex = -1;
			if (table != null)
			{
				// a column's or the preview row's member is a field of the table's list; LevelDataMember is a
				// child list of the parent table's list
				PropertyDescriptor[] members = table.GetTableProperties(forColumn, !forColumn) ?? new PropertyDescriptor[0];
				for (int i = 0; i < (int)members.Length; i++)
				{
					PropertyDescriptor propertyDescriptor = members[i];
					listBox.Items.Add(propertyDescriptor.Name);
					// The match ignores case, and a later matching name overrides an earlier one;
					// for example "orderid" selects "OrderID".
					if (string.Compare(currentValue, propertyDescriptor.Name, true) == 0)
					{
						selectedIndex = listBox.Items.Count - 1;
					}
				}
			}
			// "(none)" is always the last item, and EditValue relies on that position to mean no
			// member.
			listBox.Items.Add("(none)");
			// Nothing matched, which includes a null table or an empty current value, so "(none)"
			// is preselected.
			if (selectedIndex == -1)
			{
				listBox.SelectedIndex = listBox.Items.Count - 1;
			}
			else
			{
				listBox.SelectedIndex = selectedIndex;
			}
			listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				this.editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (this.editorService != null)
				{
					ListBox listBox = new ListBox();
					bool forColumn = true;
					listBox.MouseUp += new MouseEventHandler(this.OnListBoxMouseUp);
					GridEXTable table = null;
					if (context.Instance is GridEXColumn)
					{
						table = ((GridEXColumn)context.Instance).Table;
					}
					else if (context.Instance is GridEXTable)
					{
						table = (GridEXTable)context.Instance;
						// For LevelDataMember the candidates come from the parent table with
						// forColumn false; with no parent table, only "(none)" is offered.
						if (context.PropertyDescriptor.Name == "LevelDataMember")
						{
							forColumn = false;
							table = table.ParentTable;
						}
					}
					else if (context.Instance is GridEXDropDown)
					{
						table = ((GridEX)context.Instance).RootTable;
					}
					this.FillList(table, (string)value, listBox, forColumn);
					// Blocks until CloseDropDown is called or the drop-down is dismissed.
					this.editorService.DropDownControl(listBox);
					// Any item except the last becomes the new name; the "(none)" position turns
					// into "".
					if (listBox.SelectedIndex != listBox.Items.Count - 1)
					{
						value = listBox.SelectedItem;
					}
					else
					{
						value = "";
					}
				}
			}
			return value;
		}

		/// <summary>
		/// Without an instance to inspect, the base style is kept and no drop-down is offered.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context == null || context.Instance == null)
			{
				return base.GetEditStyle(context);
			}
			return UITypeEditorEditStyle.DropDown;
		}

		private void OnListBoxMouseUp(object sender, MouseEventArgs e)
		{
			if (this.editorService != null)
			{
				this.editorService.CloseDropDown();
			}
		}
	}
}
