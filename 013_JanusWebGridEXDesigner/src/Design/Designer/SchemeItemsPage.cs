/*
 * Shows a scheme-items list as an editable grid and writes the edits back. PopulateGrid builds a
 * DataTable with one row per member of the enum that matches the list's exact runtime type. It
 * fills the read-only Name and Default columns and the editable Customized column from
 * IDesignerSchemeItemsList. CommitChanges walks the rows and stores each Customized value under
 * its Key, and the column button clears a row's customization. The page also implements
 * ISelectableObjectDataPoster and keeps two of its events in the component's Events list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Web.GridEX;
using Janus.Web.GridEX.EditControls;
using Janus.Web.GridEX.EditControls.CalendarCombo;
using System.Data;

namespace Janus.Web.GridEX.Designer.Design.Designer
{
	public partial class SchemeItemsPage : System.Windows.Forms.UserControl, IGridEXDesignerItem
	{
		/// <summary>
		/// The list being edited. It must implement IDesignerSchemeItemsList and be one of the four
		/// types that PopulateGrid accepts.
		/// </summary>
		private object objectHolder;
		/// <summary>
		/// Rebuilt on every PopulateGrid call and read back by CommitChanges.
		/// </summary>
		private DataTable data;
		private object selectedObject;

		/// <summary>
		/// Leaves objectHolder and data null, so PopulateGrid(object) must run before
		/// CommitChanges.
		/// </summary>
		public SchemeItemsPage()
		{
            InitializeComponent();
		}

		public SchemeItemsPage( BaseSchemeItemsList list )
		{
            this.InitializeComponent();
			this.objectHolder = list;
			this.PopulateGrid();
		}

		public void PopulateGrid( object list )
		{
			this.objectHolder = list;
			PopulateGrid();
		}

		private void PopulateGrid()
		{
			// crea el DataTable
			this.data = new DataTable( "SchemeItems" );

			DataColumn keyColumn	= new DataColumn( "Key", typeof( int ) );
			this.data.Columns.Add( keyColumn );
			DataColumn nameColumn		= new DataColumn( "Name", typeof( string ) );
			nameColumn.ReadOnly = true;
			this.data.Columns.Add( nameColumn );
			DataColumn defaultColumn= new DataColumn( "Default", typeof( string ) );
			defaultColumn.ReadOnly = true;
			this.data.Columns.Add( defaultColumn );
			DataColumn customizedColumn = new DataColumn( "Customized", typeof( string ) );
			this.data.Columns.Add( customizedColumn );
			
			int itemCount = -1;
			
			// Types are compared exactly, so a subclass of one of these lists ends in
			// InvalidOperationException, and a null holder throws NullReferenceException at
			// GetType.
			if( this.objectHolder.GetType() == typeof( GridEXSchemeItemsList ) ) 
			{
				itemCount = Enum.GetValues( typeof( GridEXSchemeItem ) ).Length;
			}
			else if( this.objectHolder.GetType() == typeof( ComboBoxSchemeItemsList ) ) 
			{
				itemCount = Enum.GetValues( typeof( ComboBoxSchemeItem ) ).Length;
			}
			else if( this.objectHolder.GetType() == typeof( CalendarComboSchemeItemsList ) ) 
			{
				itemCount = Enum.GetValues( typeof(CalendarComboSchemeItem) ).Length;
			}
			else if( this.objectHolder.GetType() == typeof( IntegerUpDownSchemeItemsList ) ) 
			{
				itemCount = Enum.GetValues( typeof( IntegerUpDownSchemeItem ) ).Length;
			}
			else
			{
				throw new InvalidOperationException();
			}

			// Each index i is cast to the enum to get its name, so Key holds the enum's integer
			// value; for example, row 0 names the member whose value is 0. If no member has value
			// i, the name is the number itself.
			for( int i = 0; i < itemCount; i++ ) 
			{
				string name = string.Empty;

				if( this.objectHolder.GetType() == typeof( GridEXSchemeItemsList ) ) 
				{
					name = ((GridEXSchemeItem)i).ToString();
				}
				else if( this.objectHolder.GetType() == typeof( ComboBoxSchemeItemsList ) ) 
				{
					name = ((ComboBoxSchemeItem)i).ToString();
				}
				else if( this.objectHolder.GetType() == typeof( CalendarComboSchemeItemsList ) ) 
				{
					name = ((CalendarComboSchemeItem)i).ToString();
				}
				else if( this.objectHolder.GetType() == typeof( IntegerUpDownSchemeItemsList ) ) 
				{
					name = ((IntegerUpDownSchemeItem)i).ToString();
				}
				else
				{
					throw new InvalidOperationException();
				}

				DataRow row = this.data.NewRow();
				row[ keyColumn ]		= i;
				row[ nameColumn ]		= name;
				row[ defaultColumn ]	= ((IDesignerSchemeItemsList)this.objectHolder).GetDefaultValue(i);
				row[ customizedColumn ] = ((IDesignerSchemeItemsList)this.objectHolder).GetCustomizedValue(i);
				this.data.Rows.Add( row );
			}

            this.gridEX.SetDataBinding( this.data, "" );
		}

		#region ISelectableObjectDataPoster Members
		object IGridEXDesignerItem.SelectedObject
		{
			get
			{
				return this.selectedObject;
			}
			set
			{
				this.selectedObject = value;
				this.AssignSelectedObject();
			}
		}

		private void AssignSelectedObject()
		{
        }
        #endregion

        #region ISelectableObjectDataPoster Members

		public event System.EventHandler DataChanged;
	
		protected virtual void OnDataChanged( System.EventArgs e )
		{
			if( DataChanged != null ) DataChanged( this, e );
		}

		#endregion

        #region ISelectableObjectDataPoster Members

		/// <summary>
		/// Always returns true. Rows are written in table order, with one SetCustomizedValue call
		/// per key.
		/// </summary>
		public bool CommitChanges()
		{
			this.gridEX.UpdateData();

			foreach( DataRow dataRow in this.data.Rows ) 
			{
				int key				 = (int)dataRow[ "Key" ];
				object value		 = dataRow[ "Customized" ];

				// An empty Customized cell, whether null or DBNull, is passed on as null rather
				// than as a string.
				if( value == null || value == System.DBNull.Value ) 
				{
					((IDesignerSchemeItemsList)this.objectHolder).SetCustomizedValue( key, null );
				}
				else 
				{
					((IDesignerSchemeItemsList)this.objectHolder).SetCustomizedValue( key, (string)value );
				}
			}

			return true;
		}

		bool IGridEXDesignerItem.CommitChanges()
		{
			return this.CommitChanges();
		}

		System.Drawing.Image IGridEXDesignerItem.ItemImage
		{
			get
			{
				// The page has no item image, and any image assigned to it is discarded.
				return null;
			}
			set{}
		}

		/// <summary>
		/// Handlers are kept in the component's EventHandlerList under a static key instead of in a
		/// field. RefreshTree reads them back with the same key.
		/// </summary>
		event System.EventHandler IGridEXDesignerItem.SelectedObjectChanged {
			add {
				this.Events.AddHandler( EVENT_SELECTED_OBJECT_CHANGED, value );
			}
			remove {
                this.Events.RemoveHandler( EVENT_SELECTED_OBJECT_CHANGED, value );
			}
		}

		event System.EventHandler IGridEXDesignerItem.RefreshTree
		{
			add
			{
				this.Events.AddHandler( EVENT_REFRESH_TREE, value );
			}
			remove
			{
				this.Events.RemoveHandler( EVENT_REFRESH_TREE, value );
			}
		}

		void RefreshTree( EventArgs e ) 
		{
			// Looks up the handlers stored by the RefreshTree accessor and does nothing when none
			// are attached.
			EventHandler handler = ( EventHandler )this.Events[ EVENT_REFRESH_TREE ];
			if ( handler != null ) handler( this, e );
		}
		#endregion

		#region ISelectableObjectDataPoster Members
		public event System.EventHandler DisableCancel;

		/// <summary>
		/// This member overrides OnDisableCancel.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnDisableCancel( System.EventArgs e )
		{
			if( DisableCancel != null ) DisableCancel( this, e );
		}

		#endregion
		
		#region ISelectableObjectDataPoster Members

		/// <summary>
		/// Returns false for every toolbar option.
		/// </summary>
		bool IGridEXDesignerItem.Support(ToolbarOptions option)
		{
			return false;
		}

		#endregion

        private void gridEX_ColumnButtonClick( object sender, Janus.Windows.GridEX.ColumnActionEventArgs e )
        {
            // Acts on the grid's current row. When CommitChanges runs, the cleared cell reaches
            // SetCustomizedValue as null.
            Janus.Windows.GridEX.GridEXRow row = this.gridEX.GetRow();
            if( row != null )
            {
                row.BeginEdit();
                row.Cells["Customized"].Value = null;
                row.EndEdit();
            }
        }
    }
}
