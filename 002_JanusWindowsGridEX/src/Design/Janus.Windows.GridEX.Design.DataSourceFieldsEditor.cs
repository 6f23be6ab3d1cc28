/*
 * Drop-down editor that picks a field name for a MultiColumnCombo. EditValue accepts only
 * MultiColumnCombo instances. FillList lists the non-list properties of the combo's bound currency
 * manager and adds "(none)" at the end. A mouse-up closes the drop-down, and choosing "(none)"
 * stores "".
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.GridEX.Design
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DataSourceFieldsEditor : UITypeEditor
	{
		private IWindowsFormsEditorService editorService = null;

		public DataSourceFieldsEditor()
		{
		}

		/// <summary>
		/// Properties whose type is IList are child lists, not fields, and are left out. The
		/// current value is matched with case-sensitive equality; with no bound currency manager,
		/// only "(none)" is offered.
		/// </summary>
		private void FillList(Janus.Windows.GridEX.EditControls.MultiColumnCombo multiColumnCombo, string currentValue, ListBox listBox)
		{
			int selectedIndex = -1;
			if (multiColumnCombo.DropDownList.BoundCurrencyManager != null)
			{
				PropertyDescriptorCollection itemProperties = multiColumnCombo.DropDownList.BoundCurrencyManager.GetItemProperties();
				foreach (PropertyDescriptor itemProperty in itemProperties)
				{
					if (typeof(IList).IsAssignableFrom(itemProperty.PropertyType))
					{
						continue;
					}
					listBox.Items.Add(itemProperty.Name);
					if (itemProperty.Name != currentValue)
					{
						continue;
					}
					selectedIndex = listBox.Items.Count - 1;
				}
			}
			listBox.Items.Add("(none)");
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
			Janus.Windows.GridEX.EditControls.MultiColumnCombo instance;
			if (context != null && context.Instance != null && provider != null)
			{
				this.editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (this.editorService != null)
				{
					// For any other instance type the value is returned unchanged and no list is
					// shown.
					if (context.Instance is Janus.Windows.GridEX.EditControls.MultiColumnCombo)
					{
						instance = (Janus.Windows.GridEX.EditControls.MultiColumnCombo)context.Instance;
					}
					else
					{
						return value;
					}
					ListBox listBox = new ListBox();
					listBox.MouseUp += new MouseEventHandler(this.OnListBoxMouseUp);
					this.FillList(instance, (string)value, listBox);
					this.editorService.DropDownControl(listBox);
					// The last position is always "(none)", and it maps to an empty string.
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

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context == null || context.Instance == null)
			{
				return base.GetEditStyle(context);
			}
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Closing on mouse-up makes one click both choose the item and end the drop-down.
		/// </summary>
		private void OnListBoxMouseUp(object sender, MouseEventArgs e)
		{
			if (this.editorService != null)
			{
				this.editorService.CloseDropDown();
			}
		}
	}
}
