/*
 * A user control that edits an object through the JNSA interface by showing it in a property grid
 * under a toolbar whose buttons depend on whether the object is a GridEXDropDown, a GridEX or a
 * GridEXTable. Setting SelectedObject points the grid at the object and rebuilds the toolbar. A
 * button click is routed by the button's Tag string to a helper that may ask the user before
 * replacing an existing layout. Afterwards the control raises DataChanged, and for structural
 * changes it also raises RefreshTree. DataChanged keeps its handlers in a private delegate field,
 * while the JNSA events are stored in the component's Events list under static keys.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Janus.Windows.GridEX.Design.Designer
{
	[ToolboxItem( false )]
	internal class JNSI : UserControl, JNSA
	{
		private IContainer components;

		/// <summary>
		/// These keys are matched by object reference in the Events list, so each event needs its
		/// own instance.
		/// </summary>
		private static readonly object SelectedObjectChangedKey = new Object();
		private static readonly object RefreshTreeKey = new Object();

		/// <summary>
		/// Holds the handlers for the public DataChanged event.
		/// </summary>
		private EventHandler DataChangedEvent;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.PropertyGrid propertyGrid1;
		private System.Windows.Forms.ImageList imageList;

		/// <summary>
		/// Holds the object being edited; casts in the click handler assume it still has the type
		/// that produced the clicked button.
		/// </summary>
		object selectedObject;
		ToolbarOptions toolbarOptions = ToolbarOptions.None;

		/// <summary>
		/// InitializeComponent sets CommandsVisibleIfAvailable to true, so this constructor turns
		/// it off afterwards, and the later value is the one that stays.
		/// </summary>
		internal JNSI()
		{
			InitializeComponent();
			propertyGrid1.CommandsVisibleIfAvailable = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on an explicit dispose, not when called from a
			// finalizer.
			if( disposing )
			{
                if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public event EventHandler DataChanged
		{
			add { DataChangedEvent += value; }
			remove { DataChangedEvent -= value; }
		}
		protected virtual void OnDataChanged( EventArgs e )
		{
			if( DataChangedEvent != null )
				DataChangedEvent( this , e );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JNSI));
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			// 
			// toolBar1
			// 
			this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList;
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(456, 25);
			this.toolBar1.TabIndex = 0;
			this.toolBar1.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.CommandsVisibleIfAvailable = true;
			this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid1.LargeButtons = false;
			this.propertyGrid1.LineColor = System.Drawing.SystemColors.Control;
			this.propertyGrid1.Location = new System.Drawing.Point(0, 25);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.propertyGrid1.Size = new System.Drawing.Size(456, 367);
			this.propertyGrid1.TabIndex = 1;
			this.propertyGrid1.Text = "PropertyGrid";
			this.propertyGrid1.ToolbarVisible = false;
			this.propertyGrid1.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid1.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
			// 
			// JNSI
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.propertyGrid1,
																		   this.toolBar1});
			this.Name = "JNSI";
			this.Size = new System.Drawing.Size(456, 392);
			this.ResumeLayout(false);
		}
		#endregion

		#region JNSA

		object JNSA.SelectedObject
		{
			get { return selectedObject; }
			set
			{
				selectedObject = value;
				// Every assignment rebuilds the toolbar, even when the same object is assigned
				// again.
				UpdateToolbar();
			}
		}

		void JNSA.SetSite( ISite site )
		{
		}

		/// <summary>
		/// The toolbar is hidden and emptied first, so an object of none of the three types, or
		/// null, leaves it hidden with no buttons.
		/// </summary>
		void UpdateToolbar()
		{
			propertyGrid1.SelectedObject = selectedObject;
			toolBar1.Visible = false;
			toolBar1.Buttons.Clear();
			ToolBarButton[] buttons = null;
			// The drop-down test comes first, so a drop-down never gets the grid buttons even if
			// it would also pass the GridEX test.
			if ( selectedObject is GridEXDropDown )
			{
				buttons = new ToolBarButton[1];
				buttons[ 0 ] = new ToolBarButton( "Data binding..." );
				buttons[ 0 ].Tag = "Data_binding";
				buttons[ 0 ].ImageIndex = 1;
				toolBar1.Buttons.AddRange( buttons );
                toolBar1.Visible = true;
			}
			else if ( selectedObject is GridEX )
			{
				// The button order matters: propertyGrid1_PropertyValueChanged toggles indexes 2
				// and 3 by position.
				buttons = new ToolBarButton[ 4 ];
                buttons[0] = new ToolBarButton("New default layout");
				buttons[ 0 ].Tag = "New_layout";
				buttons[ 0 ].ImageIndex = 0;
				// A default layout is offered only while the grid has no RootTable.
				if ( ( ( GridEX )selectedObject ).RootTable != null )
				{
					buttons[ 0 ].Enabled = false;
				}
                buttons[1] = new ToolBarButton("New empty layout");
				buttons[ 1 ].Tag = "New_empty_layout";
				buttons[ 1 ].ImageIndex = 2;
                buttons[2] = new ToolBarButton("Data binding...");
				buttons[ 2 ].Tag = "New_layout_from_data_source";
				buttons[ 2 ].ImageIndex = 1;
                buttons[3] = new ToolBarButton("Retrieve layouts from data source");
				buttons[ 3 ].Tag = "New_hierarchical_layout_from_data_source";
				buttons[ 3 ].ImageIndex = 1;
				// Both data-source commands need a bound source, so they start disabled when
				// DataSource is null.
				if ( ( ( GridEX )selectedObject ).DataSource == null )
				{
					buttons[ 2 ].Enabled = false;
					buttons[ 3 ].Enabled = false;
				}
				toolBar1.Buttons.AddRange( buttons );
                toolBar1.Visible = true;
			}
			else if ( selectedObject is GridEXTable )
			{
				// When JNQA returns true the array gets a third slot for the child button; slots 0
				// and 1 are filled below in both cases.
				if (( ( GridEXTable )selectedObject ).JNQA() )
				{
					buttons = new ToolBarButton[ 3 ];
					buttons[ 2 ] = new ToolBarButton( "New empty child" );
					buttons[ 2 ].Tag = "New_empty_child";
					buttons[ 2 ].ImageIndex = 3;
				}
				else
				{
					buttons = new ToolBarButton[ 2 ];
				}
                buttons[0] = new ToolBarButton("Retrieve columns from data source");
				buttons[ 0 ].Tag = "Retrieve_layouts";
				buttons[ 0 ].ImageIndex = 1;
                buttons[1] = new ToolBarButton("Retrieve child tables from data source");
				buttons[ 1 ].Tag = "Retrieve_child_tables";
				buttons[ 1 ].ImageIndex = 1;
				// This reads DataSource through the table's owning grid, so the table must belong
				// to a GridEX here.
				if ( ( ( GridEXTable )selectedObject ).GridEX.DataSource == null )
				{
					buttons[ 0 ].Enabled = false;
					buttons[ 1 ].Enabled = false;
				}
				toolBar1.Buttons.AddRange( buttons );
                toolBar1.Visible = true;
			}
		}

		/// <summary>
		/// Edits are applied straight to the object as they happen, so there is nothing left to
		/// commit.
		/// </summary>
		bool JNSA.CommitChanges()
		{
			return true;
		}

		Image JNSA.ItemImage
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		bool JNSA.Support( ToolbarOptions option )
		{
			// Returns true when the field and the option share at least one set flag bit.
			return ( this.toolbarOptions & option ) == 0 ? false : true;
		}

		void toolBar1_ButtonClick( object sender, ToolBarButtonClickEventArgs e )
		{
			// The strings match the Tags set in UpdateToolbar; an unknown tag falls through and
			// does nothing.
			switch ( ( string )e.Button.Tag )
			{
				case "New_layout":
					( ( GridEX )selectedObject ).RootTable = new GridEXTable();
					OnDataChanged( EventArgs.Empty );
					RequestRefreshTree();
					break;
				case "New_empty_layout":
					{
                        string title = "Janus Windows GridEX";
                        string message = "The current layout will be cleared.\nDo you want to continue?";
                        // Button2 (No) is the default, so pressing Enter does not clear the
                        // layout.
                        if (MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            ((GridEX)selectedObject).Reset();
                            OnDataChanged(EventArgs.Empty);
                            RequestRefreshTree();
                        }
                        break;
                    }
				case "New_layout_from_data_source":
					// DataChanged is raised after the helper returns, including when the user
					// answered No there.
					RetrieveGridStructure( ( GridEX )selectedObject , false );
					OnDataChanged( EventArgs.Empty );
					break;
				case "New_hierarchical_layout_from_data_source":
					RetrieveGridStructure( ( GridEX )selectedObject , true );
					OnDataChanged( EventArgs.Empty );
					break;
				case "Retrieve_layouts":
					RetrieveTableColumns( ( GridEXTable )selectedObject );
					OnDataChanged( EventArgs.Empty );
					break;	
				case "Retrieve_child_tables":
					RetrieveChildTables( ( GridEXTable )selectedObject );
					OnDataChanged( EventArgs.Empty );
					break;
				case "New_empty_child":
					( ( GridEXTable )selectedObject ).ChildTables.Add( new GridEXTable() );
					OnDataChanged( EventArgs.Empty );
					RequestRefreshTree();
					break;
				case "Data_binding":
					BindDropDown( ( GridEXDropDown )selectedObject );
					OnDataChanged( EventArgs.Empty );
					break;
			}
		}

		void BindDropDown( GridEXDropDown dropDown )
		{
            string title = "Janus Windows GridEX";
            string message = "If you assign a different data source a completely new layout will be generated according to the new data source.\nDo you want to continue?";
            // Short-circuit evaluation means the warning appears only when the drop-down already
            // has columns; with zero columns it goes straight on.
            if (dropDown.Columns.Count > 0 && MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }
            DataSourceDialog dialog = new DataSourceDialog();
            dialog.Owner = base.ParentForm;

            // With no DropDownCollection, JNUC is skipped and the dialog's result is not checked.
            if (dropDown.DropDownCollection != null)
            {
                dialog.JNUC(dropDown.DropDownCollection.GridEX, dropDown.DataSource,
                          dropDown.DataMember);
            }
            if (dropDown.DropDownCollection == null ||
                dialog.DialogResult == DialogResult.OK)
            {
                // New binding values come from the dialog only when a collection exists; otherwise
                // the structure is rebuilt from the current binding.
                if (dropDown.DropDownCollection != null)
                {
                    dropDown.SetDataBinding(dialog.JNUG(), dialog.JNUH());
                }
                dropDown.RetrieveStructure(false);
                // This calls OnRefreshTree directly, which has the same effect as
                // RequestRefreshTree.
                OnRefreshTree(EventArgs.Empty);
            }
        }

		void RetrieveTableColumns( GridEXTable table )
		{
            string title = "Janus Windows GridEX";
            string message = "If you assign a different data source a completely new layout will be generated according to the new data source.\nDo you want to continue?";
            if (table.Columns.Count > 0 && MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }
            // The generator is built for the table's owning grid, and the table is passed in as
            // the target.
            JNSDG generator = new JNSDG(table.GridEX);
            generator.JNZA(table, false);
		}

		void RetrieveChildTables( GridEXTable table )
		{
            string title = "Janus Windows GridEX";
            string message = "If you assign a different data source a completely new layout will be generated according to the new data source.\nDo you want to continue?";
            if (table.ChildTables.Count > 0 && MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }
            JNSDG generator = new JNSDG(table.GridEX);
            generator.JNU(table);
            // Unlike RetrieveTableColumns, this changes the set of tables, so the tree is asked to
            // refresh.
            RequestRefreshTree();
        }

		void RetrieveGridStructure( GridEX grid, bool hierarchical )
		{
            string title = "Janus Windows GridEX";
            string message = "If you assign a different data source a completely new layout will be generated according to the new data source.\nDo you want to continue?";
            // Only a grid that already has a RootTable triggers the warning; a grid without one is
            // rebuilt without asking.
            if (grid.RootTable != null && MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }
            // RetrieveStructure runs before Hierarchical is set, and both use the same flag.
            grid.RetrieveStructure(hierarchical);
            grid.Hierarchical = hierarchical;
            RequestRefreshTree();
        }

		void RequestRefreshTree()
		{
			OnRefreshTree( EventArgs.Empty );
		}

		event EventHandler JNSA.SelectedObjectChanged
		{
			// Handlers are kept in the component's Events list under this key rather than in a
			// field.
			add { Events.AddHandler( SelectedObjectChangedKey, value ); }
			remove { Events.RemoveHandler( SelectedObjectChangedKey, value ); }
		}

		event EventHandler JNSA.RefreshTree
		{
			add { Events.AddHandler( RefreshTreeKey, value ); }
			remove { Events.RemoveHandler( RefreshTreeKey, value ); }
		}
		private void OnRefreshTree( EventArgs e )
		{
			// The lookup gives null when no RefreshTree handler has been added, so the event is
			// raised only when one exists.
			EventHandler handler = Events[ RefreshTreeKey ] as EventHandler;
			if ( handler != null )
				handler( this , e );
		}
		#endregion

		private void propertyGrid1_PropertyValueChanged( object sender, System.Windows.Forms.PropertyValueChangedEventArgs e )
		{
			// Drop-downs are left out because their toolbar has a single button, so indexes 2 and
			// 3 would not exist.
			if ( selectedObject is GridEX && !( selectedObject is GridEXDropDown ) )
			{
				if ( ( ( GridEX )selectedObject ).DataSource == null )
				{
					// Indexes 2 and 3 are the two data-source buttons; the default-layout button
					// at index 0 is not re-evaluated here.
					this.toolBar1.Buttons[ 2 ].Enabled = false;
					this.toolBar1.Buttons[ 3 ].Enabled = false;
				}
				else
				{
					this.toolBar1.Buttons[ 2 ].Enabled = true;
					this.toolBar1.Buttons[ 3 ].Enabled = true;
				}
			}
			// Any property edit counts as a data change, whatever type the selected object has.
			this.OnDataChanged( EventArgs.Empty );
		}
	}
}
