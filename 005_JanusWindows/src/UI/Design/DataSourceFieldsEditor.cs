/*
 * Drop-down editor that lets a UIComboBox pick a field name from the item properties of its
 * binding manager. FillList lists each property that isn't a list and always ends with "<No
 * control>". EditValue shows the list, turns a choice of that last entry into an empty string and
 * otherwise returns the chosen name. A mouse release closes the drop-down.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Security.Permissions;

namespace Janus.Windows.UI.Design
{
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class DataSourceFieldsEditor : UITypeEditor
	{
		#region Private Members	
		
		private IWindowsFormsEditorService win = null;
		#endregion

		#region Constructors
		
		public DataSourceFieldsEditor() : base () 
		{
		}
		#endregion

		#region Private Methods
		
		/// <summary>
		/// Example: properties Name, Orders (an IList) and Price with selectedName "Price" give
		/// [Name, Price, &lt;No control&gt;] with index 1 selected. When fieldsOnly is false or
		/// there is no binding manager, only "&lt;No control&gt;" is listed.
		/// </summary>
		private void FillList(Janus.Windows.EditControls.UIComboBox cbo, string selectedName, ListBox _list, bool fieldsOnly)
		{
			int selectedIndex = -1;

			if (fieldsOnly && cbo.GetBindingManager() != null)
			{	
				System.ComponentModel.PropertyDescriptorCollection props = cbo.GetBindingManager().GetItemProperties();
				foreach (System.ComponentModel.PropertyDescriptor property in props)
				{
					if (!typeof(System.Collections.IList).IsAssignableFrom(property.PropertyType))
					{
						_list.Items.Add(property.Name);
						if (property.Name == selectedName)
						{
							selectedIndex = _list.Items.Count - 1;
						}
					}
				}
			}
			
			// Added last so its index is always Count - 1, the position EditValue tests. It also
			// becomes the selection when selectedName matches no field.
			_list.Items.Add("<No control>");
			
			if (selectedIndex == -1)
			{
				_list.SelectedIndex = _list.Items.Count-1;
			}
			else
			{
				_list.SelectedIndex = selectedIndex;	
			}
			
			_list.BorderStyle = System.Windows.Forms.BorderStyle.None;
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
					Janus.Windows.EditControls.UIComboBox combo = null;
					// Any instance other than a UIComboBox returns the value unchanged without
					// showing a list.
					if (context.Instance is Janus.Windows.EditControls.UIComboBox)
					{
						combo=(Janus.Windows.EditControls.UIComboBox)context.Instance;
					}
					else
					{
						
						return value;
					}

					ListBox	listBox = new ListBox();
					listBox.MouseUp +=new MouseEventHandler(OnListBoxMouseUp);

					// Fields are listed only when the combo doesn't use custom bindings. The value
					// must be null or a string, or the cast throws.
					FillList(combo, (string) value, listBox, !((Janus.Windows.EditControls.UIComboBase)combo).UseCustomBindings);
					
					win.DropDownControl(listBox);
					// Choosing the last entry stores an empty string rather than null.
					if (listBox.SelectedIndex == listBox.Items.Count - 1) 
					{
						value="";
					}
					else
					{
						value = listBox.SelectedItem;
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
			return base.GetEditStyle (context);
		}
		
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
