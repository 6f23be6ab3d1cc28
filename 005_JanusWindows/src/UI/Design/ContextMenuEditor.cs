/*
 * Drop-down editor for choosing a context menu from a command manager's ContextMenus. EditValue
 * finds each command manager in the design container that matches the property, builds a list with
 * FillList and shows it. A mouse release in the list closes the drop-down, and the chosen entry's
 * object becomes the new value. The first entry, "<No control>", maps to null.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Security.Permissions;

namespace Janus.Windows.UI.Design
{
	[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [BrowsableAttribute(false)]
    public class ContextMenuEditor : UITypeEditor
	{
		#region Private Members	
		
		/// <summary>
		/// Set by EditValue and read by OnListBoxMouseUp, which needs the same service to close the
		/// drop-down.
		/// </summary>
		private IWindowsFormsEditorService win = null;
		#endregion

		#region Constructors	
		
		public ContextMenuEditor() : base () 
		{
		}
		#endregion

		#region Private Methods
				
		private void FillList(Janus.Windows.UI.CommandBars.UICommandManager parent, ListBox listBox, System.ComponentModel.Component owner)
		{
			listBox.Items.Add(new NamedObject(null, "<No control>"));
		
			if (parent != null && parent.ContextMenus.Count > 0) 
			{
				int selectedIndex = -1;
				// The menu currently assigned to the edited instance. Its key stays null when
				// there is no menu or its key is empty, so nothing is preselected.
				Janus.Windows.UI.CommandBars.UIContextMenu menu = parent.GetContextMenu(owner);
				string key = null;
				if(menu != null && menu.Key.Length > 0)
				{
					key = menu.Key;
				}
				
				foreach (Janus.Windows.UI.CommandBars.UIContextMenu contextMenu in parent.ContextMenus) 
				{
					// Menus with an empty key are never listed.
					if (contextMenu.Key.Length > 0) 
					{
						listBox.Items.Add(new NamedObject(contextMenu, contextMenu.Key));
						// The comparison is case-sensitive. If two menus share the matching key,
						// the later one becomes the selection.
						if (key != null && string.Compare(key, contextMenu.Key) == 0) 
						{
							selectedIndex = listBox.Items.Count - 1;
						}
					}
				}

				// Falls back to "<No control>" when the current menu isn't listed. When the
				// manager is null or has no menus, the list holds only that entry and nothing is
				// selected.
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

		#endregion

		#region UITypeEditor Members
		
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			if (context != null && context.PropertyDescriptor != null && context.Container != null) 
			{
				win = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (win != null) 
				{ 
					// Keeps the text after the last space. For example, "ContextMenu on
					// cmdManager1" gives "cmdManager1". With no space, LastIndexOfAny returns -1
					// and the whole name is kept.
					string cbmName = context.PropertyDescriptor.DisplayName;                
					char[]	cArr = new char[1];
						
					cArr.SetValue(' ',0);
					int index = cbmName.LastIndexOfAny(cArr);
					cbmName = cbmName.Substring(index + 1);
						
					
					bool fixedPropName = false;
					// A property whose display name is "ContextMenus" matches every command
					// manager, whatever its site name.
					if (context.PropertyDescriptor.DisplayName == "ContextMenus") 
					{
						fixedPropName = true;
					}
						
 					// A drop-down opens in turn for each matching manager, so with several matches
 					// the value ends as the last selection made.
 					foreach (System.ComponentModel.IComponent component in context.Container.Components) 
 					{
						Janus.Windows.UI.CommandBars.UICommandManager manager = null;
						if ( component != null && component is Janus.Windows.UI.CommandBars.UICommandManager )
						{
							manager =(Janus.Windows.UI.CommandBars.UICommandManager) component;	
							if (manager != null)
							{
								if (fixedPropName || string.Compare(manager.Site.Name, cbmName) == 0) 
							{
								ListBox	listBox = new ListBox();
								listBox.MouseUp +=new MouseEventHandler(OnListBoxMouseUp);

								// The edited instance must be a Component, or this cast throws.
								FillList(manager, listBox, (System.ComponentModel.Component) context.Instance);
								
								win.DropDownControl(listBox);
								// With nothing selected the previous value is kept.
								if (listBox.SelectedItem != null) 
								{
									value = ((NamedObject) listBox.SelectedItem).Object;
								}
								listBox.Dispose();
							}

							}
						}
					}//foreach
				}//if (win !=null)
			}//if (context	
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
		/// Closing on mouse release makes a single click both pick an entry and commit it.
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
