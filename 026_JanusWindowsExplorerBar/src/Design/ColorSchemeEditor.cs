/*
 * Gives a color scheme property a drop-down list in the designer. EditValue takes the
 * VisualStyleManager from the edited component, FillList lists "(none)" plus each named scheme and
 * preselects the current one, and a mouse-up in the list closes the drop-down. The chosen entry's
 * value, a scheme name or null, becomes the property value.
 */
namespace Janus.Windows.ExplorerBar.Design
{
	using System.Collections;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.ComponentModel;
    using Janus.Windows.Common;
	using System;

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ColorSchemeEditor : UITypeEditor
	{
		/// <summary>
		/// Kept as a field so EditorListBox_MouseUp can close the drop-down EditValue opened.
		/// </summary>
		private IWindowsFormsEditorService editorService;

		public ColorSchemeEditor() {}

		private void FillList(VisualStyleManager vspman, ListBox lb, object colorScheme)
		{
			lb.Items.Add(new DictionaryEntry("(none)", null));

			if (vspman != null && vspman.ColorSchemes.Count > 0)
			{
				// Stays -1 when the current value matches no listed name; String.Compare here is
				// case-sensitive.
				int matchingSchemeIndex = -1;
				foreach ( JanusColorScheme scheme  in vspman.ColorSchemes)
				{
					if (scheme.Name.Length > 0)
					{
						lb.Items.Add(new DictionaryEntry(scheme.Name, scheme.Name));
						if (colorScheme != null && String.Compare((string)colorScheme,scheme.Name) == 0)
							matchingSchemeIndex = lb.Items.Count - 1;
					}
				}
				
				// With no match the first entry, "(none)", is selected. When the manager is
				// missing or has no schemes, the list holds only "(none)" and nothing is
				// preselected.
				if( matchingSchemeIndex != -1)
					lb.SelectedIndex = matchingSchemeIndex;
				else
					lb.SelectedIndex =+ 0;
			}
			lb.BorderStyle = BorderStyle.None;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
 			if (context != null && context.PropertyDescriptor != null && context.Container != null)
			{				
 				try
				{
					//get IWindowsFormsEditorService
					editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
					if (editorService != null)
					{
						// get VisualStyleManager property
						VisualStyleManager vsm = null;
						if(context.Instance is ISupportVisualStyles)
                            vsm = ((ISupportVisualStyles)context.Instance).VisualStyleManager;

						ListBox lb = new ListBox();
                        lb.ValueMember = "Name";
                        lb.DisplayMember = "Key";
						lb.MouseUp += new MouseEventHandler(EditorListBox_MouseUp);
						FillList(vsm, lb, value);
						// DropDownControl blocks until the drop-down closes, so the selection is
						// read afterwards.
						editorService.DropDownControl(lb);
						object selectedItem = lb.SelectedItem;
						lb.MouseUp -= new MouseEventHandler(EditorListBox_MouseUp);
						lb.Dispose();
						
						//see if there were any changes from the drop down
						if (selectedItem != null)
							value = ((DictionaryEntry)selectedItem).Value;
						else
							return null;
					}
				}
				catch (Exception ex)
				{
					// After a failure the message box shows the exception and the incoming value
					// is returned.
					MessageBox.Show(ex.ToString());
				}
			}
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return (context != null && context.Instance != null) ? System.Drawing.Design.UITypeEditorEditStyle.DropDown : base.GetEditStyle(context);
		}

		private void EditorListBox_MouseUp(object sender, MouseEventArgs e)
		{
			if (editorService!=null)
				editorService.CloseDropDown();
		}
	}
}
