/*
 * Design-time drop-down editor that lets a ContainerControlCommand's Control property be picked
 * from the named controls on the form hosting it. EditValue gets the Windows Forms editor service
 * and builds a ListBox of DictionaryEntry pairs, showing each Key and storing the control as
 * Value. FilterControls fills the list by walking the control tree. DropDownControl then blocks
 * until a mouse-up in the list closes the drop-down, and the chosen entry's Value is returned.
 */
using System;
using System.Drawing.Design;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace Janus.Windows.Ribbon.Design
{
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ControlEditor : UITypeEditor
	{
		/// <summary>
		/// Kept between EditValue and listbox_MouseUp so the mouse-up handler can close the
		/// drop-down that EditValue opened.
		/// </summary>
		private IWindowsFormsEditorService _iWindowsFormsEditorService;

		public ControlEditor()
		{
		}

		/// <summary>
		/// Depth-first walk of parent's children that adds one entry per named control and selects
		/// the entry matching checkControl; indentControl and everything under it are left out.
		/// </summary>
		private void AddControl(Control checkControl, Control parent, ListBox listBox, Control indentControl)
		{
			string s;

			foreach (Control childControl in parent.Controls)
			{
				if (childControl != indentControl)
				{
					s = childControl.Name;
					// Unnamed controls are skipped together with their whole subtree, because the
					// recursive call sits inside this check.
					if (s != null && s.Length > 0)
					{
						listBox.Items.Add(new DictionaryEntry(s, childControl));
						if (checkControl == childControl)
						{
							listBox.SelectedIndex = listBox.Items.Count - 1;
						}
						AddControl(checkControl, childControl, listBox, indentControl);
					}
				}
			}
		}

		private void FilterControls(ContainerControlCommand command, ListBox listBox)
		{
			// The list starts with the (None) entry, whose null value clears the property.
			listBox.Items.Add(new DictionaryEntry("(None)", null));
			Control control = null;
			// The walk starts from the ribbon's parent; otherwise from the container's form or,
			// failing that, its parent; otherwise from the form of the context menu's source
			// control. If none is found, only (None) is listed.
			if (command.Ribbon != null)
			{
				control = command.Ribbon.Parent;
			}
			else if (command.ContainerControl != null)
			{
				control = command.ContainerControl.FindForm();
				if (control == null)
				{
					control = command.ContainerControl.Parent;
				}
			}
			else if(command.CommandsOwner != null && command.CommandsOwner.contextMenuItem is RibbonContextMenu)
			{
				Form form = JNSBH.GetForm(((RibbonContextMenu)command.CommandsOwner.contextMenuItem).SourceControl);
				control = form;
			}

			if (control != null)
			{
				this.AddControl(command.Control, control, listBox, command.Ribbon);
				if (command.Control == null)
				{
					listBox.SelectedIndex = 0;
				}
				else if (listBox.SelectedItem == null)
				{
					string s = command.Control.Name;
					if (s != null && s.Length > 0)
					{
						listBox.Items.Add(new DictionaryEntry(s, command.Control));
						listBox.SelectedIndex = listBox.Items.Count - 1;
					}
				}
			}
			listBox.BorderStyle = BorderStyle.None;
		}

		/// <summary>
		/// Edits the value of the specified object using the editor style indicated by <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle"></see>.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				_iWindowsFormsEditorService = 
					(IWindowsFormsEditorService)provider.GetService(
					typeof(IWindowsFormsEditorService));

				if (_iWindowsFormsEditorService != null)
				{
					using (ListBox listbox = new ListBox())
					{
						listbox.DisplayMember = "Key";
						listbox.ValueMember = "Value";
						listbox.MouseUp += new MouseEventHandler(listbox_MouseUp);
						// Any other instance type throws InvalidOperationException before the
						// drop-down is shown.
						if (context.Instance is ContainerControlCommand)
						{
							ContainerControlCommand command = (ContainerControlCommand)context.Instance;
							this.FilterControls(command, listbox);
						}
						else
						{
							throw new InvalidOperationException();
						}
						_iWindowsFormsEditorService.DropDownControl(listbox);
					
						// Closing with nothing selected leaves the incoming value unchanged.
						if (listbox.SelectedItem != null)
						{
							value = ((DictionaryEntry)listbox.SelectedItem).Value;
						}
						listbox.MouseUp -= new MouseEventHandler(listbox_MouseUp);
					}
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

		private void listbox_MouseUp(object sender, MouseEventArgs e)
		{
			if (_iWindowsFormsEditorService != null)
			{
				_iWindowsFormsEditorService.CloseDropDown();
			}
		}
	}
}
