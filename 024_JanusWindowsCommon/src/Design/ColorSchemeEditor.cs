/*
 * Drop-down design-time editor that sets a VisualStyleManager property to the name of one of its
 * color schemes. EditValue gets the editor service and builds a ListBox of DictionaryEntry items,
 * shown by Key and stored by Value. FillList fills and preselects that list, the service shows it
 * as a drop-down, and EditValue reads the chosen entry's Value back. A mouse-up on the list closes
 * the drop-down through the service kept in wfes.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.Common;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;

namespace Janus.Windows.Common.Design {
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ColorSchemeEditor : UITypeEditor {
		/// <summary>
		/// Set by EditValue so lb_MouseUp can close the open drop-down.
		/// </summary>
		private IWindowsFormsEditorService wfes;
		public ColorSchemeEditor() {
		}
		void FillList(VisualStyleManager vsm, ListBox lb, object currentColorScheme) {
			// "[None]" sits at index 0 and maps to null, so choosing it clears the property.
			lb.Items.Add(new System.Collections.DictionaryEntry("[None]", null));
			if (vsm != null && vsm.ColorSchemes.Count > 0) {
				int found = -1;
				foreach (JanusColorScheme cs in vsm.ColorSchemes) {
					if (cs.Name.Length > 0) {
						lb.Items.Add(new System.Collections.DictionaryEntry(cs.Name, cs.Name));
						// The comparison is case-sensitive; if names repeat, found keeps the last
						// match.
						if (currentColorScheme != null && string.Compare((string)currentColorScheme, cs.Name) == 0)
							found = lb.Items.Count - 1;
					}
				}
				// A null current value or a name with no match selects "[None]".
				if (found != -1)
					lb.SelectedIndex = found;
				else
					lb.SelectedIndex = 0;
			}
			lb.BorderStyle = BorderStyle.None;
		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			if (context != null && context.PropertyDescriptor != null && context.Container != null) {
				try {
					wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
					if (wfes != null) {
						VisualStyleManager obj = null;
						if (context.Instance is VisualStyleManager) {
							obj = (VisualStyleManager)context.Instance;
						} else {
							// Other instance types get no list and keep their value.
							return value;
						}
						ListBox lb = new ListBox();
						lb.ValueMember = "Value";
						lb.DisplayMember = "Key";
						lb.MouseUp += new MouseEventHandler(lb_MouseUp);
						FillList(obj, lb, value);
						// Blocks until the drop-down closes.
						wfes.DropDownControl(lb);
						if (lb.SelectedItem != null) {
							value = ((System.Collections.DictionaryEntry)lb.SelectedItem).Value;
						} else
							value = "";
						lb.Dispose();
					}
				} catch (Exception ex) {
					// Any failure is reported in a message box, and value is returned as it
					// stands.
					MessageBox.Show(ex.ToString());
				}
			}
			return value;
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle(context);
		}

		private void lb_MouseUp(object sender, MouseEventArgs e) {
			if (this.wfes != null) {
				this.wfes.CloseDropDown();
			}
		}
	}
}
