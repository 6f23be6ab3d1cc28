/*
 * Design-time drop-down editor for choosing a color scheme by name. EditValue gets the editor
 * service and, if the edited object supports visual styles, its style manager. It fills a list box
 * with a None row plus each named scheme and shows it as a drop-down. A mouse click closes the
 * list through listBox_MouseUp, and the chosen row's value becomes the property value: a scheme
 * name, or null for None.
 */
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System;
using Janus.Windows.Common;

namespace Janus.Windows.Schedule.Design
{
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ColorSchemeEditor : UITypeEditor
	{
		/// <summary>
		/// Kept in a field so listBox_MouseUp can close the drop-down that EditValue opened.
		/// </summary>
		IWindowsFormsEditorService edSvc;
		public ColorSchemeEditor() { }

		private void InitializeListBox(VisualStyleManager manager, ListBox listBox, object value)
		{
			listBox.Items.Add(new DictionaryEntry("None", null));

			if (manager != null && manager.ColorSchemes.Count > 0)
			{
				int selectedIndex = -1;
				// Schemes with an empty name are skipped. The match against the current value is
				// case-sensitive, and if names repeat, the last match is selected.
				foreach (JanusColorScheme cs in manager.ColorSchemes)
				{
					if (cs.Name.Length > 0)
					{
						listBox.Items.Add(new DictionaryEntry(cs.Name, cs.Name));
						if (value != null && string.Compare((string)value, cs.Name, false) == 0)
						{
							selectedIndex = listBox.Items.Count - 1;
						}
					}
				}
				if (selectedIndex != -1)
				{
					listBox.SelectedIndex = selectedIndex;
				}
				else
				{
					listBox.SelectedIndex = 0;
				}
			}
			listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		}

		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			if (context != null && context.PropertyDescriptor != null && context.Container != null)
			{
				try
				{
					edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
					if (edSvc != null)
					{
						VisualStyleManager manager = null;
						if (context.Instance is ISupportVisualStyles)
						{
							manager = ((ISupportVisualStyles)context.Instance).VisualStyleManager;
						}
						ListBox listBox = new ListBox();
						listBox.ValueMember = "Value";
						listBox.DisplayMember = "Key";
						listBox.MouseUp += new MouseEventHandler(listBox_MouseUp);
						this.InitializeListBox(manager, listBox, value);
						edSvc.DropDownControl(listBox);
						object selected = listBox.SelectedItem;
						listBox.Dispose();
						// The selection is read before the list is disposed. If no row is
						// selected, null is returned instead of the old value; this happens when
						// there are no schemes, so nothing was preselected, and no row was
						// clicked.
						if (selected != null)
						{
							value = ((DictionaryEntry)selected).Value;
						}
						else
						{
							return null;
						}
					}
				}
				catch (Exception ex)
				{
					// Any failure is shown in a message box, and the incoming value is returned
					// unchanged.
					MessageBox.Show(ex.ToString());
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

		private void listBox_MouseUp(object sender, MouseEventArgs e)
		{
			if (this.edSvc != null)
			{
				this.edSvc.CloseDropDown();
			}
		}
	}
}
