/*
 * Drop-down editor that lets a status bar panel pick a control from the window holding its status
 * bar. FillList finds that window through the panel's panels collection and its bar. AddControls
 * lists every control beneath it depth first, unnamed ones included. If the panel's current
 * control isn't reached, it is appended and selected. EditValue shows the list and stores the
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
    public class StatusControlEditor : UITypeEditor
	{
		#region Private Members	
		
		private IWindowsFormsEditorService win = null;
		#endregion

		#region Constructors	
		
		public StatusControlEditor() : base () 
		{
		}
		#endregion

		#region Private Methods		
		
		/// <summary>
		/// There is no name or type filter here: every child is listed and searched, including the
		/// status bar itself. An unnamed control appears as an empty entry. Example: statusBar1,
		/// then panel1 holding button1, lists statusBar1, panel1, button1.
		/// </summary>
		private void AddControls(Control selectedControl, Control parent, ListBox listBox)
		{			
			foreach (Control con in parent.Controls) 
			{
				listBox.Items.Add(new NamedObject(con, con.Name));
				if (selectedControl == con) 
				{
					listBox.SelectedIndex = listBox.Items.Count - 1;
				}
				this.AddControls(selectedControl, con, listBox);
			}	
		}
		
		private void FillList(Janus.Windows.UI.StatusBar.UIStatusBarPanel panel, ListBox listBox)
		{
			listBox.Items.Add(new NamedObject(null, "<No control>"));
		
			Control parentControl = null;
			// A panel with no panels collection, or whose bar has no parent window, gets only "<No
			// control>" with nothing selected.
			if (panel.panels != null)
			{
				parentControl = UITypeConverter.FindParentWindow(panel.panels.bar);
			}
			if (((panel.panels != null)) && (parentControl != null)) 
			{
				AddControls(panel.Control, parentControl, listBox);
				// A null control selects "<No control>". A control the walk missed is appended and
				// selected only if it has a name.
				if (panel.Control == null) 
				{
					listBox.SelectedIndex = 0;
				}
				else if (listBox.SelectedItem == null) 
				{
					string name = panel.Control.Name;
					if (name != null && name.Length > 0)
					{
						listBox.Items.Add(new NamedObject(panel.Control, name));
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
					// The edited instance must be a UIStatusBarPanel, or this cast throws.
					Janus.Windows.UI.StatusBar.UIStatusBarPanel panel = (Janus.Windows.UI.StatusBar.UIStatusBarPanel) context.Instance;
					
					ListBox	listBox = new ListBox();
					listBox.MouseUp +=new MouseEventHandler(OnListBoxMouseUp);

					FillList(panel, listBox);
					
					win.DropDownControl(listBox);
					// The list always has the no-control entry at index 0, but the selection can
					// be empty, and then the value is kept.
					if (listBox.SelectedItem != null)
						value = ((NamedObject) listBox.SelectedItem).Object;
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
		
		/// <summary>
		/// Closing on mouse release makes a single click pick and commit an entry.
		/// </summary>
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
