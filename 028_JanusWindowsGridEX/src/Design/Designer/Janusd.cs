/*
 * Hosts a property grid plus a toolbar whose buttons depend on the type of the object handed in
 * through Janusi.SelectedObject. Setting that object rebuilds the toolbar: a GridEXDropDown, a
 * GridEX and a GridEXTable each get their own commands, and any other object gets a hidden, empty
 * toolbar. A button click is routed by its Tag string to a helper that asks for confirmation
 * before overwriting existing columns, tables or layout, then rebuilds structure on the grid.
 * DataChanged follows commands and property edits, and most commands also raise StructureChanged,
 * which is kept in the control's Events list.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX.Design.Designer
{
	[ToolboxItem(false)]
	internal class Janusd : System.Windows.Forms.UserControl, Janusi
	{
		private System.Windows.Forms.PropertyGrid propertyGrid1;
		private System.Windows.Forms.ToolBar toolBar1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		
		private System.Windows.Forms.ImageList imageList1;
		/// <summary>
		/// The object being edited; it is set only through Janusi.SelectedObject, so the property
		/// grid and toolbar are rebuilt together with it.
		/// </summary>
		private object _selectedObject;
		private Janusb _prp;
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public event EventHandler DataChanged;

		protected virtual void OnDataChanged(EventArgs e)
		{
			if (this.DataChanged != null)
			{
				this.DataChanged(this, e);
			}
		}

		/// <summary>
		/// Every assignment rebuilds the property grid and toolbar, even when the same object is
		/// set again.
		/// </summary>
		object Janusi.SelectedObject
		{
			get
			{
				return _selectedObject;
			}
			set
			{
				this._selectedObject= value;
				UpdateControl();
			}
		}
		
		/// <summary>
		/// Hides and clears the toolbar first, so an unrecognised type leaves it hidden and empty;
		/// each recognised case then adds its buttons and shows it. The Tag strings are the keys
		/// toolBar1_ButtonClick switches on, so the two must stay in step.
		/// </summary>
		private void UpdateControl()
		{
			propertyGrid1.SelectedObject = _selectedObject;
			toolBar1.Visible = false;
			toolBar1.Buttons.Clear();
			
			// The dropdown check comes first and returns, so a GridEXDropDown never gets the
			// GridEX buttons even if it also passes the GridEX test.
			if (_selectedObject is GridEXDropDown)
			{
				ToolBarButton[] buttons = new ToolBarButton[1];
				buttons[0] = new ToolBarButton("Retrieve Structure");
				buttons[0].Tag = "RetrieveDropDownStructure";
				buttons[0].ImageIndex = 1;
				toolBar1.Buttons.AddRange(buttons);
				toolBar1.Visible = true;
				return;
			}
			if (_selectedObject is GridEX)
			{
				ToolBarButton[] buttons;
				buttons = new ToolBarButton[4];
				buttons[0] = new ToolBarButton("Create Root Table");
				buttons[0].Tag = "NewRootTable";
				buttons[0].ImageIndex = 0;
				// A grid that already has a root table cannot create another one.
				if (((GridEX) _selectedObject).RootTable != null)
				{
					buttons[0].Enabled = false;
				}
				buttons[1] = new ToolBarButton("Reset Properties");
				buttons[1].Tag = "ResetGridEXProperties";
				buttons[1].ImageIndex = 2;
				buttons[2] = new ToolBarButton("Retrieve Structure");
				buttons[2].Tag = "RetrieveFlatStructure";
				buttons[2].ImageIndex = 1;
				buttons[3] = new ToolBarButton("Retrieve Hierarchical Structure");
				buttons[3].Tag = "RetrieveHierarchicalStructure";
				buttons[3].ImageIndex = 1;
				// Retrieval needs a data source; propertyGrid1_PropertyValueChanged re-enables
				// these two when DataSource is set, relying on their positions 2 and 3.
				if (((GridEX) _selectedObject).DataSource == null)
				{
					buttons[2].Enabled = false;
					buttons[3].Enabled = false;

				}
				toolBar1.Buttons.AddRange(buttons);
				toolBar1.Visible = true;
				return;
			}
			
			if (_selectedObject is GridEXTable)
			{
				ToolBarButton[] buttons;
				// Only the main table gets the Remove button, placed at index 2 after the two
				// shared buttons; other tables get a two-element array.
				if (((GridEXTable) _selectedObject).IsMainTable)
				{
					buttons = new ToolBarButton[3];
					buttons[2] = new ToolBarButton("Remove Root Table");
					buttons[2].Tag = "RemoveRootTable";
					buttons[2].ImageIndex = 3;
				}
				else
				{
					buttons = new ToolBarButton[2];
				}
				buttons[0] = new ToolBarButton("Retrieve Columns");
				buttons[0].Tag = "RetrieveTableStructure";
				buttons[0].ImageIndex = 1;
				buttons[1] = new ToolBarButton("Retrieve Child Tables");
				buttons[1].Tag = "RetrieveChildTables";
				buttons[1].ImageIndex = 1;
				// Retrieval is gated on the owning grid's DataSource, not on anything of the table
				// itself.
				if (((GridEXTable) _selectedObject).GridEX.DataSource == null)
				{
					buttons[0].Enabled = false;
					buttons[1].Enabled = false;
				}
				toolBar1.Buttons.AddRange(buttons);
				toolBar1.Visible = true;
			}
		}
	
		
		/// <summary>
		/// Always returns true.
		/// </summary>
		bool Janusi.a()
		{
			return true;
		}		

		/// <summary>
		/// No image is supplied, and assignments are ignored.
		/// </summary>
		System.Drawing.Image Janusi.Image
		{
			get
			{
				return null;
			}
			set
			{}
		}
		
		/// <summary>
		/// True when option shares at least one bit with _prp.
		/// </summary>
		bool Janusi.a(Janusb option)
		{
			return (_prp & option) != 0;
		}
		
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Each case casts _selectedObject to the type UpdateControl matched when it created
			// that tag, so the selection must not have changed type since the toolbar was built.
			switch ((string) e.Button.Tag)
			{
				case "NewRootTable":
					((GridEX) _selectedObject).RootTable = new GridEXTable();
					OnDataChanged(EventArgs.Empty);
					NotifyStructureChanged();
					break;
				case "ResetGridEXProperties":
					// The reset runs only on Yes; the default button is No.
					if (MessageBox.Show("Are you sure you want to lose all the changes in the properties of the control?", "GridEX Control", 
						MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						((GridEX) _selectedObject).Reset();			
						OnDataChanged(EventArgs.Empty);
						NotifyStructureChanged();
					}
					break;
				case "RetrieveFlatStructure":
					DocTree((GridEX) _selectedObject, false);
					OnDataChanged(EventArgs.Empty);
					break;
				case "RetrieveHierarchicalStructure":
					DocTree((GridEX) _selectedObject, true);
					OnDataChanged(EventArgs.Empty);
					break;
				case "RetrieveTableStructure":
					RetrieveTableStructure((GridEXTable) _selectedObject);
					OnDataChanged(EventArgs.Empty);
					break;
				case "RetrieveChildTables":
					RetrieveChildTables((GridEXTable) _selectedObject);
					OnDataChanged(EventArgs.Empty);
					break;
				case "RemoveRootTable":
					((GridEXTable) _selectedObject).GridEX.RootTable = null;
					OnDataChanged(EventArgs.Empty);
					NotifyStructureChanged();
					break;
				case "RetrieveDropDownStructure":
					RetrieveDropDownStructure((GridEXDropDown) _selectedObject);
					OnDataChanged(EventArgs.Empty);
					break;
			}
		}
		/// <summary>
		/// Confirmation is asked only when columns already exist; an empty dropdown goes straight
		/// on.
		/// </summary>
		private void RetrieveDropDownStructure(GridEXDropDown dropDown)
		{
			if ((dropDown.Columns.Count > 0) && (MessageBox.Show("This operation will overwrite the column layout you currently have. \n\r\n\rDo you want to continue?", 
				"Janus GridEX Control", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No))
			{
				return;
			}

			DataSourceDialog form = new DataSourceDialog();
			form.Owner = base.ParentForm;
			if (dropDown.DropDownCollection != null)
			{
				form.a(dropDown.DropDownCollection.GridEX, dropDown.DataSource, dropDown.DataMember);
			}

			// A dropdown inside a collection is rebound to the dialog's DataSource and DataMember
			// only when the dialog result is OK; one without a collection retrieves its structure
			// without rebinding. StructureChanged follows only a retrieval.
			if ((dropDown.DropDownCollection == null) || (form.DialogResult == DialogResult.OK))
			{
				if (dropDown.DropDownCollection != null)
				{
					dropDown.SetDataBinding(form.DataSource, form.DataMember);
				}
				dropDown.RetrieveStructure(false);
				this.OnStructureChanged(EventArgs.Empty);
			}
		}
		
		private void RetrieveTableStructure(GridEXTable table)
		{
			if ((table.Columns.Count > 0) && (MessageBox.Show("This operation will overwrite the column layout you currently have. \n\r\n\rDo you want to continue?", 
				"Janus GridEX Control", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No))
			{
				return;
			}

			Janus.Windows.GridEX.Janusd eds = new Janus.Windows.GridEX.Janusd(table.GridEX);
			eds.a(table, false);
		}
		
		private void RetrieveChildTables(GridEXTable table)
		{
			if ((table.ChildTables.Count > 0) && (MessageBox.Show("This operation will overwrite the child tables collection you currently have. \n\r\n\rDo you want to continue?", 
				"Janus GridEX Control", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No))
			{
				return;
			}

			Janus.Windows.GridEX.Janusd eds = new Janus.Windows.GridEX.Janusd(table.GridEX);
			eds.a(table);
			NotifyStructureChanged();
		}
		
		/// <summary>
		/// value picks flat (false) or hierarchical (true) retrieval and is also stored in
		/// Hierarchical; the prompt appears only when a root table exists.
		/// </summary>
		private void DocTree(GridEX grid, bool value)
		{
			if ((grid.RootTable != null) && (MessageBox.Show("This operation will overwrite the Table-Column layout you currently have. \n\r\n\rDo you want to continue?", 
				"Janus GridEX Control", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No))
			{
				return;
			}

			grid.RetrieveStructure(value);
			grid.Hierarchical = value;
			NotifyStructureChanged();
		}
		
		private void NotifyStructureChanged()
		{
			this.OnStructureChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Static keys for the Events list, shared by every instance.
		/// </summary>
		private static object EventSelectedObjectChanged = new object();
		private static object EventStructureChanged = new object();

		event EventHandler Janusi.SelectedObjectChanged
		{
			add
			{
				base.Events.AddHandler(Janusd.EventSelectedObjectChanged, value);
			}

			remove
			{
				base.Events.RemoveHandler(Janusd.EventSelectedObjectChanged, value);
			}
		} 
		
		event EventHandler Janusi.StructureChanged
		{
			add
			{
				base.Events.AddHandler(Janusd.EventStructureChanged, value);
			}

			remove
			{
				base.Events.RemoveHandler(Janusd.EventStructureChanged, value);
			}
		}
		
		private void OnStructureChanged(EventArgs e)
		{
			// Looks up the combined handler under its static key; with no subscribers it is null
			// and nothing is raised.
			EventHandler eventHandler = (EventHandler) base.Events[EventStructureChanged];
			if (eventHandler != null) eventHandler(this, e);
		}

		private void propertyGrid1_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			// Only a plain GridEX has the four-button toolbar; a dropdown's single button would
			// make indexes 2 and 3 out of range, so it is excluded.
			if (_selectedObject is GridEX && !(_selectedObject is GridEXDropDown))
			{
				if (((GridEX) _selectedObject).DataSource == null)
				{
					toolBar1.Buttons[2].Enabled = false;
					toolBar1.Buttons[3].Enabled = false;

				}
				else
				{
					toolBar1.Buttons[2].Enabled = true;
					toolBar1.Buttons[3].Enabled = true;
				}
			}
			// Every property edit marks the data changed, whatever the selection.
			this.OnDataChanged(EventArgs.Empty);
		}
	}
}
