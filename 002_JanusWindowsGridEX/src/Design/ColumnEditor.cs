/*
 * Shows a property-grid drop-down list of a table's columns and returns the one picked. EditValue
 * finds the table from the type of the object being edited and returns value unchanged for unknown
 * types. Only a GridEX, or the Column property of a GridEXFormatCondition, gets an extra "(on
 * demand)" entry that maps to null. The list closes on mouse up through the editor service kept in
 * a field.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.GridEX.Design
{
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ColumnEditor : UITypeEditor
	{
		/// <summary>
		/// Kept in a field so OnListMouseUp can close the drop-down that EditValue opened.
		/// </summary>
		private IWindowsFormsEditorService _editorService = null;

		public ColumnEditor()
		{
		}

		private void FillList(GridEXTable table, GridEXColumn selectedColumn, ListBox list, bool addEmptyItem)
		{
			int index = -1;
			list.DisplayMember = "a";

			if (table != null)
			{
				foreach (GridEXColumn col in table.Columns)
				{
					list.Items.Add(new GridEXValueListItem(col, ("Column" + col.bio) + Janus.Windows.GridEX.Design.jdste.a("成煰㜶戵㜴㜷") + col.Key + ")"));
					if (col == selectedColumn)
					{
						index = list.Items.Count - 1;
					}
				}
			}

			if (addEmptyItem)
			{
				list.Items.Add(new GridEXValueListItem(null, "(on demand)"));
			}

			// If the current column is not in the list, the empty entry is selected when there is
			// one; otherwise nothing is selected. Example: three columns, value null and
			// addEmptyItem true give four items with index 3 selected.
			if (index == -1)
			{
				if (addEmptyItem)
				{
					list.SelectedIndex = list.Items.Count - 1;
				}
			}
			else
			{
				list.SelectedIndex = index;
			}

			list.BorderStyle = BorderStyle.None;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				this._editorService = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
				if (this._editorService != null)
				{
					bool forGrid = false;
					GridEXTable table = null;
					if (context.Instance is GridEX)
					{
						forGrid = true;
						table = ((GridEX) context.Instance).RootTable;
					}
					else if (context.Instance is GridEXFormatCondition)
					{
						if (context.PropertyDescriptor.Name == "Column")
						{
							forGrid = true;
						}

						table = ((GridEXFormatCondition) context.Instance).Table;

					}
					else if (context.Instance is GridEXGroup)
					{
						table = ((GridEXGroup) context.Instance).Table;
					}
					else if (context.Instance is GridEXSortKey)
					{
						table = ((GridEXSortKey) context.Instance).Table;
					}
					else if (context.Instance is GridEXGroupHeaderTotal)
					{
						table = ((GridEXGroupHeaderTotal) context.Instance).Table;
					}
					else
					{
						return value;
					}

					ListBox list = new ListBox();
					list.MouseUp += new MouseEventHandler(this.OnListMouseUp);

					this.FillList(table, (GridEXColumn) value, list, forGrid);

					// Blocks until the list closes, either on mouse up or when the user dismisses
					// it.
					this._editorService.DropDownControl(list);

					// Dismissing the list without a click keeps the preselected entry. The result
					// is null only when nothing was selected or when "(on demand)" was picked.
					if (list.SelectedIndex == -1)
					{
						value = null;
					}
					else
					{
						value = ((GridEXValueListItem) list.SelectedItem).Value;
					}

					list.MouseUp -= new MouseEventHandler(this.OnListMouseUp);
					list.Dispose();
				}
			}

			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}

			return base.GetEditStyle(context);
		}

		private void OnListMouseUp(object sender, MouseEventArgs e)
		{
			if (this._editorService != null)
			{
				this._editorService.CloseDropDown();
			}
		}
	}
}
