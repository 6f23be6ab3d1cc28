/*
 * Drop-down editor that assigns one of the grid's GridEXDropDown objects, or none, to a column.
 * FillList wraps each drop-down in an item showing its Key. EditValue returns the object stored in
 * the chosen item.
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
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[Browsable(false)]
	public class DropDownEditor : UITypeEditor
	{
		private IWindowsFormsEditorService editorService = null;

		public DropDownEditor()
		{
		}

		/// <summary>
		/// Items display their Text. The column's current drop-down is preselected, and "(none)" is
		/// used when the column has no grid or no drop-down matches.
		/// </summary>
		private void FillList(GridEXColumn gridEXColumn, ListBox listBox)
		{
			GridEX gridEX = gridEXColumn.GridEX;
			listBox.DisplayMember = "Text";
			int selectedIndex = -1;
			if (gridEX != null)
			{
				foreach (GridEXDropDown dropDown in gridEX.DropDowns)
				{
					listBox.Items.Add(new GridEXValueListItem(dropDown, dropDown.Key));
					if (dropDown != gridEXColumn.DropDown)
					{
						continue;
					}
					selectedIndex = listBox.Items.Count - 1;
				}
			}
			// Carries a null Value, so choosing it clears the column's drop-down.
			listBox.Items.Add(new GridEXValueListItem(null, "(none)"));
			if (selectedIndex == -1)
			{
				listBox.SelectedIndex = listBox.Items.Count - 1;
			}
			else
			{
				listBox.SelectedIndex = selectedIndex;
			}
			listBox.BorderStyle = BorderStyle.None;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				this.editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (this.editorService != null)
				{
					ListBox listBox = new ListBox();
					listBox.MouseUp += new MouseEventHandler(this.OnListBoxMouseUp);
					// context.Instance must be a GridEXColumn; the cast throws for any other type.
					this.FillList((GridEXColumn)context.Instance, listBox);
					this.editorService.DropDownControl(listBox);
					// There is always a selection, so the result is either a GridEXDropDown or
					// null; the list box is disposed once read.
					value = ((GridEXValueListItem)listBox.SelectedItem).Value;
					listBox.Dispose();
				}
			}
			return value;
		}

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
