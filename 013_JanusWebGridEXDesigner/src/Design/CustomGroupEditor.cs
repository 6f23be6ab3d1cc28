/*
 * Offers a property-grid drop-down for choosing one of a table's custom groups, or none. EditValue
 * finds the table from the group or column being edited, builds a ListBox through FillListBox and
 * AddCustomGroups, shows it with the editor service and returns the chosen item's Value.
 * ListBox_MouseUp closes the drop-down, so a single click confirms the choice.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Janus.Web.GridEX.Designer.Design
{
	/// <summary>
	/// Pairs a value with display text; ToString returns the text, so lists show the name.
	/// </summary>
	internal class ComboItem
	{
		private object value;
		private string display;

		internal ComboItem(object obj, string name)
		{
			this.value = obj;
			this.display = name;
		}

		public object Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}

		public string Display
		{
			get
			{
				return this.display;
			}
			set
			{
				this.display = value;
			}
		}

		public override string ToString()
		{
			return this.Display;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class CustomGroupEditor : UITypeEditor
	{
		/// <summary>
		/// Stored during EditValue so the mouse handler can close the drop-down.
		/// </summary>
		private IWindowsFormsEditorService editorService;

		public CustomGroupEditor()
		{
		}

		private void AddCustomGroups(ArrayList items, GridEXTable table)
		{
			GridEXCustomGroup current;
			foreach (GridEXCustomGroup customGroup in table.CustomGroups)
			{
				ArrayList list = items;
				current = customGroup;
				// Each entry's Value is the group object itself, so a selection maps straight back
				// to it.
				list.Add(new GridEXValueListItem(current, StringDecoder.Decode("ᓄ") + customGroup.Index + StringDecoder.Decode("ᓆᒉᒖᒉᒐ") + customGroup.Key + StringDecoder.Decode("ᒐ")));
			}
		}

		private void FillListBox(GridEXTable table, GridEXCustomGroup group, ListBox listBox)
		{
			// Stays -1, meaning no selection, when the group is null or not in the list.
			int index = -1;
			listBox.DisplayMember = StringDecoder.Decode("ᒽᓎᓡᓝ");
			ArrayList list = new ArrayList();
			// The first entry's Value is null, so choosing it clears the property.
			list.Add(new GridEXValueListItem(null, StringDecoder.Decode("ᒑᓗᓘᓗᓎᒒ")));
			if (table != null)
			{
				this.AddCustomGroups(list, table);
			}
			listBox.DataSource = list;
			// Gives the list box a binding context while it is not on a form, so its bound items
			// exist before SelectedIndex is set.
			listBox.BindingContext = new BindingContext();
			if (group != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					// Matches by reference, not by key.
					if (((GridEXValueListItem)list[i]).Value == group)
					{
						index = i;
						break;
					}
				}
			}
			listBox.SelectedIndex = index;
			listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			GridEXTable table;
			if ((context != null && context.Instance != null) && provider != null)
			{
				this.editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (this.editorService != null)
				{
					if (context.Instance is GridEXGroup)
					{
						table = ((GridEXGroup)context.Instance).GetTable();
					}
					else
					{
						if (!(context.Instance is GridEXColumn))
						{
							return value;
						}
						table = ((GridEXColumn)context.Instance).Table;
					}
					ListBox control = new System.Windows.Forms.ListBox();
					control.MouseUp += new MouseEventHandler(this.ListBox_MouseUp);
					this.FillListBox(table, (GridEXCustomGroup)value, control);
					// Blocks until the drop-down closes.
					this.editorService.DropDownControl(control);
					if (control.SelectedIndex == -1)
					{
						value = null;
					}
					else
					{
						GridEXValueListItem item = (GridEXValueListItem)control.SelectedItem;
						value = item.Value;
					}
					control.Dispose();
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

		private void ListBox_MouseUp(object sender, MouseEventArgs e)
		{
			if (this.editorService != null)
			{
				this.editorService.CloseDropDown();
			}
		}
	}
}
