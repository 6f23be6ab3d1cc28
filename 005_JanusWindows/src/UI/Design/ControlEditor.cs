/*
 * Drop-down editor that lets a UICommand of container or popup type, or a UIPager, pick a hosted
 * control. Each FillList overload starts the list with "<No control>", which maps to null.
 * AddControls walks the control tree depth first, listing named controls and skipping rebars,
 * command bars and the excluded control, together with their children. When the current control
 * isn't reached by the walk, it is appended and selected. EditValue shows the list and returns the
 * chosen entry's object.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Security.Permissions;

namespace Janus.Windows.UI.Design
{
	[BrowsableAttribute(false)]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class ControlEditor : UITypeEditor
    {
        #region Private Members
		
        private IWindowsFormsEditorService win = null;

        #endregion
        #region Constructors
		
        public ControlEditor()		
        {
        }
		#endregion

		#region Private Methods
		
		/// <summary>
		/// It recurses only into listed controls, so children of an unnamed or skipped control are
		/// never listed. The type tests are exact, so subclasses of UIRebar or UICommandBar are not
		/// skipped. Order example: panel1 holding button1, then textBox1, lists panel1, button1,
		/// textBox1.
		/// </summary>
		private void AddControls(Control selectedControl, Control parentControl, ListBox listBox, Control janusCommandBar)
		{
			foreach (Control control in parentControl.Controls)
			{
				if (control.GetType() != typeof(Janus.Windows.UI.CommandBars.UIRebar) && control.GetType() != typeof(Janus.Windows.UI.CommandBars.UICommandBar) && control != janusCommandBar) 
				{
					string name = control.Name;
					if (name != null && name.Length > 0)
					{
						listBox.Items.Add(new NamedObject(control, name));
						if (selectedControl == control) 
						{
							// Selecting the current control as soon as it is added lets FillList
							// tell, from SelectedItem, whether the walk found it.
							listBox.SelectedIndex = listBox.Items.Count - 1;
						}
						AddControls(selectedControl, control, listBox, janusCommandBar);
					}
				}
			}	
		}
		
		private void FillList(Janus.Windows.UI.CommandBars.UICommand cmd, ListBox listBox)
		{
			listBox.Items.Add(new NamedObject(null, "<No control>"));
			
			if (cmd.CommandManager != null)
			{
				// The manager's host control is preferred, and its ContainerControl is used only
				// when there is no host.
				Control ctrl = cmd.CommandManager.GetHostControl();
				if (ctrl == null) 
				{
					ctrl = cmd.CommandManager.ContainerControl;
				}
				AddControls(cmd.Control, ctrl, listBox, null);
				
				// A null control selects "<No control>". A control the walk missed is appended and
				// selected, but only if it has a name; an unnamed one leaves nothing selected.
				if (cmd.Control == null) 
				{
					listBox.SelectedIndex = 0;
				}
				else if (listBox.SelectedItem == null) 
				{
					string name = cmd.Control.Name;
					if (name != null && name.Length > 0)
					{
						listBox.Items.Add(new NamedObject(cmd.Control, name));
						listBox.SelectedIndex = listBox.Items.Count - 1;
					}
				}
			}
			listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		}

		private void FillList(Janus.Windows.UI.Dock.UIPager pager, ListBox listBox)
		{
			listBox.Items.Add(new NamedObject(null, "<No control>"));			
			Control parent = pager.FindForm();
			if (parent == null)
			{
				parent = UITypeConverter.FindParentWindow(pager);
			}
				
			// The control walk runs only when the pager is on a form. Otherwise the list holds
			// just "<No control>" and nothing is selected.
			if (pager.FindForm ()!= null)
			{
				// Passing the pager as the excluded control keeps it and its subtree out of its
				// own list.
				AddControls(pager.ChildControl, parent, listBox, pager);
				
				if (pager.ChildControl == null) 
				{
					listBox.SelectedIndex = 0;
				}
				else if (listBox.SelectedItem == null) 
				{
					string name = pager.ChildControl.Name;
					if (name != null && name.Length > 0)
					{
						listBox.Items.Add(new NamedObject(pager.ChildControl, name));
						listBox.SelectedIndex = listBox.Items.Count - 1;
					}
				}
			}
			listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		}

		#endregion
		
		#region UITypeEditor Members	
		
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			if (context != null && context.Instance != null && provider != null) 
			{
				win = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (win != null) 
				{
					ListBox	listBox = new ListBox();
					listBox.MouseUp +=new MouseEventHandler(OnListBoxMouseUp);

					if (context.Instance is Janus.Windows.UI.CommandBars.UICommand)
					{						
						Janus.Windows.UI.CommandBars.UICommand cmd = (Janus.Windows.UI.CommandBars.UICommand)context.Instance;
						// Commands of any other type return null without showing a list, which
						// clears the value.
						if(cmd.CommandType != Janus.Windows.UI.CommandBars.CommandType.ControlContainer && cmd.CommandType != Janus.Windows.UI.CommandBars.CommandType.ControlPopup )
						{
							listBox.Dispose();
							return null;
						}
						FillList(cmd, listBox);
					}
					else if(context.Instance is Janus.Windows.UI.Dock.UIPager)
					{
						Janus.Windows.UI.Dock.UIPager pager = (Janus.Windows.UI.Dock.UIPager)context.Instance;
						FillList(pager, listBox);
					}
					else
					{
						// Only commands and pagers are supported, and any other instance throws.
						throw new InvalidOperationException();
					}
					win.DropDownControl(listBox);
					// With nothing selected the previous value is kept.
					if (listBox.SelectedItem != null)
					{
						value = ((NamedObject) listBox.SelectedItem).Object;
					}
					listBox.Dispose();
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
			return base.GetEditStyle (context);
		}
		#endregion

		#region Events
		
		private void OnListBoxMouseUp (object sender, MouseEventArgs e)
		{
			if (win != null) 
			{
				win.CloseDropDown();
			}
		}
		#endregion
	}
}
