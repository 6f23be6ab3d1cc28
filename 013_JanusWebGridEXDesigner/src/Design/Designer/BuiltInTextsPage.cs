/*
 * Shows every GridEXBuiltInText value as one row of a DataTable that is bound to a grid, with its
 * name, its default text and any customised text from the given GridEXBuiltInTextList. The
 * constructor builds the table after InitializeComponent, because CreateTable binds to the grid
 * that InitializeComponent creates. The ellipsis button in a row's custom value cell clears that
 * override. When the designer commits, each row's CustomValue, or null for an empty cell, is
 * written back into the list.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX;

namespace Janus.Web.GridEX.Designer.Design.Designer
{
	public class BuiltInTextsPage : UserControl, IGridEXDesignerItem
	{
        private Janus.Windows.GridEX.GridEX grid;
        private Container components = null;
		private GridEXBuiltInTextList textList;
	    /// <summary>
	    /// One row per built-in text; the Value column keeps the enum's integer so CommitChanges
	    /// can map each row back to its text.
	    /// </summary>
	    private DataTable table;
		private object selectedObject;

        public BuiltInTextsPage(GridEXBuiltInTextList textList)
        {
            // Must run before CreateTable, which assigns the table to the grid created here.
            InitializeComponent();
			this.textList = textList;

			CreateTable();
        }

		private void CreateTable()
		{
			this.table = new DataTable("BuiltInTexts");

			DataColumn colEnum = new DataColumn("Value", typeof(int));
			this.table.Columns.Add(colEnum);

			DataColumn colTextName = new DataColumn("Name", typeof(string));
			// Name and DefaultValue are read-only, so CustomValue is the only column the user can
			// change.
			colTextName.ReadOnly = true;
			this.table.Columns.Add(colTextName);

			DataColumn colDefaultValue = new DataColumn("DefaultValue", typeof(string));
			colDefaultValue.ReadOnly = true;
			this.table.Columns.Add(colDefaultValue);

			DataColumn colCustomValue = new DataColumn("CustomValue", typeof(string));
			this.table.Columns.Add(colCustomValue);

			// Rows are built for indexes 0 to count-1 and each index is cast back to the enum,
			// which relies on the members being numbered consecutively from zero; with 12 names,
			// values 0 through 11 are used.
			int cBuiltInText = Enum.GetNames(typeof(GridEXBuiltInText)).Length;
			for (int i = 0; i < cBuiltInText; i++)
			{
				GridEXBuiltInText builtInTextEnum = (GridEXBuiltInText)i;
				
				DataRow row = this.table.NewRow();
				row[colEnum] = i;
				row[colTextName] = builtInTextEnum.ToString();
				// The list must implement IDesignerBuiltInTextList, or the explicit cast throws an
				// InvalidCastException.
				row[colDefaultValue] = ((IDesignerBuiltInTextList)textList).GetDefaultValue(builtInTextEnum);
				row[colCustomValue] = ((IDesignerBuiltInTextList)textList).GetCustomizedValue(builtInTextEnum);

				this.table.Rows.Add(row);
			}

			grid.DataSource = table;
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
				components.Dispose();
				
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			Janus.Windows.GridEX.GridEXLayout grid_Layout = new Janus.Windows.GridEX.GridEXLayout();
			this.grid = new Janus.Windows.GridEX.GridEX();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.ColumnAutoResize = true;
			grid_Layout.LayoutString = @"&" +
				"lt;GridEXLayoutData&gt;&lt;RootTable&gt;&lt;GridEXColumn ShowRowSelectorBackCo" +
				"lor=&quot;False&quot; ShowRowSelectorBackground=&quot;False&quot; DropDownSearch=&q" +
				"uot;True&quot; Position=&quot;1&quot; /&gt;&lt;GridEXColumn Key=&quot;Value&" +
				"quot; VisibleWidth=&quot;0&quot; Visible=&quot;False&quot; DataMember=&quot;Value&quot;" +
				" Position=&quot;0&quot; /&gt;&lt;GridEXColumn DataMember=&quot;Name&quot; Posit" +
				"ion=&quot;0&quot; /&gt;&lt;GridEXColumn AutoCheckBoxMode=&quot;RowSelect&quot; AutoC" +
				"omplete=&quot;True&quot; AutoDropDownVisibleRows=&quot;10&quot; DefaultValue=&quot;Fa" +
				"lse&quot; DefaultValueMode=&quot;MemberValue&quot; Key=&quot;DefaultValue&quot; Rea" +
				"dOnly=&quot;True&quot; FormatMode=&quot;UseIFormattable&quot; Column=&quot;3&quot; DataMe" +
				"mber=&quot;DefaultValue&quot; DisplayMember=&quot;DefaultValue&quot; Position=&quot;2&quot;" +
				" /&gt;&lt;GridEXColumn Key=&quot;CustomValue&quot; DataMember=&quot;CustomValue&quot;" +
				" Position=&quot;1&quot; VisibleWidth=&quot;287&quot; ButtonStyle=&quot;Ellipsis&quot; /&gt" +
				";&lt;/RootTable&gt;&lt;/GridEXLayoutData&gt;";
			this.grid.DesignTimeLayout = grid_Layout;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.GroupByBoxVisible = false;
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(432, 360);
			this.grid.TabIndex = 0;
			this.grid.ThemedAreas = Janus.Windows.GridEX.ThemedArea.None;
			this.grid.VisualStyle = Janus.Windows.Common.VisualStyle.Office2003;
			this.grid.ColumnButtonClick += new Janus.Windows.GridEX.ColumnActionEventHandler(this.grid_ColumnButtonClick);
			// 
			// BuiltInTextsPage
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.grid});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "BuiltInTextsPage";
			this.Size = new System.Drawing.Size(432, 360);
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Clears the current row's CustomValue between BeginEdit and EndEdit, so CommitChanges
		/// later sets that text back to null in the list.
		/// </summary>
		private void grid_ColumnButtonClick(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
		{
			Janus.Windows.GridEX.GridEXRow row = this.grid.GetRow();
			// With no current row, such as an empty grid, there is nothing to clear.
			if (row == null) return;
			row.BeginEdit();
			row.Cells["CustomValue"].Value = null;
			row.EndEdit();
		}

		#region IGridEXDesignerItem Members

		object IGridEXDesignerItem.SelectedObject
		{
			get
			{
				return this.selectedObject;
			}
			set
			{
				this.selectedObject = value;
				
				this.InitData();
			}
		}

		void InitData()
		{
		}

		private static readonly object EventSelectedObjectChanged = new object();
		private static readonly object EventRefreshTree = new object();

		public event EventHandler DataChanged;
		protected virtual void OnDataChanged(EventArgs e)
		{
			if (DataChanged != null)
				DataChanged(this, e);
		}

		bool IGridEXDesignerItem.CommitChanges()
		{
			// Called before any rows are read, so edits made in the grid are in the table when
			// they are copied.
			this.grid.UpdateData();

			foreach (DataRow row in table.Rows)
			{
				// Value was stored as an int, so unboxing it straight to the enum type works.
				GridEXBuiltInText builtInTextEnum = (GridEXBuiltInText)row["Value"];
				
				object customValue = row["CustomValue"];

				// An empty cell arrives as null or DBNull, and either one clears the override; any
				// other value is stored as the custom text.
				if (customValue == null || customValue == DBNull.Value)
					this.textList[builtInTextEnum] = null;
				else
					this.textList[builtInTextEnum] = (string)customValue;
			}

			// Always reports success.
			return true;
		}

		Image IGridEXDesignerItem.ItemImage
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		/// <summary>
		/// Handlers are stored in the control's Events list under a private static key, and the
		/// matching lookup uses the same key.
		/// </summary>
		event EventHandler IGridEXDesignerItem.SelectedObjectChanged
		{
			add
			{
				Events.AddHandler(EventSelectedObjectChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EventSelectedObjectChanged, value);
			}
		}
		
		event EventHandler IGridEXDesignerItem.RefreshTree
		{
			add
			{
				Events.AddHandler(EventRefreshTree, value);
			}
			remove
			{
				Events.RemoveHandler(EventRefreshTree, value);
			}
		}

		/// <summary>
		/// Finds the handlers registered through the RefreshTree accessor by their shared key and
		/// invokes them if there are any.
		/// </summary>
		private void OnRefreshTree(EventArgs e)
		{
			EventHandler eventRefreshTree = Events[EventRefreshTree] as EventHandler;
			if (eventRefreshTree != null)
				eventRefreshTree(this, e);
		}

		public event EventHandler DisableCancel;
		protected virtual void OnDisableCancel(EventArgs e)
		{
			if (DisableCancel != null)
				DisableCancel(this, e);
		}

		bool IGridEXDesignerItem.Support(ToolbarOptions option)
		{
			return false;
		}

		#endregion
	}
}
