/*
 * Lets a user edit the built-in texts of a GridEXBuiltInTextList in a grid, with one row per
 * GridEXBuiltInText value. The constructor copies each text's name, default text and current
 * display text into a DataTable and binds that table to the grid. Edits stay in the table until
 * CommitChanges writes every row's Value back into the list. The remaining JNSA members keep the
 * selected object, store event handlers or return fixed values.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Janus.Windows.GridEX;

#endregion
namespace Janus.Windows.GridEX.Design.Designer
{
	/// <summary>
	/// Editor for the built-in texts of a grid.
	/// </summary>
	internal class JNSB : System.Windows.Forms.UserControl, JNSA
	{
        private Janus.Windows.GridEX.GridEXBuiltInTextList builtInTextList;
        /// <summary>
        /// Rows hold ID, Name, DefaultText and Value. Name and DefaultText are read-only, so Value
        /// is the column users are meant to edit.
        /// </summary>
        private System.Data.DataTable table = null;
        private Janus.Windows.GridEX.GridEX gridEX;
        private object selectedObject;
		/// <summary>
		/// Keys into the control's Events list, used by the explicitly implemented JNSA events
		/// below.
		/// </summary>
		private static readonly object selectedObjectChangedEvent = new object();
		private static readonly object refreshTreeEvent = new object();
        private System.ComponentModel.Container components = null;

		public JNSB(Janus.Windows.GridEX.GridEXBuiltInTextList textList)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            builtInTextList = textList;
            FillTable();

            this.gridEX.ColumnButtonClick += new Janus.Windows.GridEX.ColumnActionEventHandler(this.gridEX_ColumnButtonClick);
            // This runs after FillTable has bound the table, so the grid already has the "Value"
            // column that these settings change.
            this.gridEX.RootTable.Columns["Value"].AllowSize = false;
            this.gridEX.RootTable.Columns["Value"].Width = 45;
            this.gridEX.RootTable.Columns["Value"].TextAlignment = Janus.Windows.GridEX.TextAlignment.Center;
            this.gridEX.RootTable.Columns[0].Width = 100;
			this.gridEX.VisualStyleAreas.EditControlsStyle = Janus.Windows.GridEX.VisualStyle.Office2003;
			// The XOR flips the EditControls flag. It clears the flag if it was set and sets it if
			// it was not.
			this.gridEX.ThemedAreas = this.gridEX.ThemedAreas ^ Janus.Windows.GridEX.ThemedArea.EditControls;
			this.gridEX.CellToolTip = Janus.Windows.GridEX.CellToolTip.TruncatedText;
		}
        private void gridEX_ColumnButtonClick(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
        {
            // This clears the current row's Value to DBNull. CommitChanges later stores such a
            // cell as null in the text list.
            this.gridEX.SetValue("Value", DBNull.Value);
        }

        private void FillTable()
        {
            table = new DataTable("BuiltInTextList");
            DataColumn idColumn = new DataColumn("ID", typeof(int));
            table.Columns.Add(idColumn);
            DataColumn name = new DataColumn("Name",typeof(string));
            name.ReadOnly = true;
            table.Columns.Add(name);
            DataColumn def = new DataColumn("DefaultText",typeof(string));
            def.ReadOnly = true;
            table.Columns.Add(def);
            DataColumn val = new DataColumn("Value", typeof(string));
            table.Columns.Add(val);
            // Rows are built for the integers 0 to count−1. Each cast names a real member only
            // when the enum's values run without gaps from zero. For example, three names give
            // rows with IDs 0, 1 and 2.
            int count = Enum.GetNames(typeof(Janus.Windows.GridEX.GridEXBuiltInText)).Length;
            for (int value = 0; value < count; value++)
            {
                Janus.Windows.GridEX.GridEXBuiltInText id = (Janus.Windows.GridEX.GridEXBuiltInText)value;
                DataRow row = table.NewRow();
                row[idColumn] = value;
                row[name] = id.ToString(); 
                row[def] = builtInTextList.GetDefaultValue(id);
                // The Value cell starts with the current display text, while DefaultText holds the
                // default text for comparison.
                row[val] = builtInTextList.GetDisplayText(id);
                table.Rows.Add(row);
            }
            gridEX.DataSource = table;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout gridEXLayout1 = new Janus.Windows.GridEX.GridEXLayout();
            this.gridEX = new Janus.Windows.GridEX.GridEX();
            ((System.ComponentModel.ISupportInitialize) (this.gridEX)).BeginInit();
            this.SuspendLayout();
            // 
            // gridEX1
            // 
            this.gridEX.ColumnAutoResize = true;
            gridEXLayout1.LayoutString = "<GridEXLayoutData><RootTable><Columns Collection=\"true\"><Column0><ID>0</ID></Col" +
                "umn0><Column1><ID>1</ID></Column1><Column2><ID>2</ID></Column2><Column3><ID>3</I" +
                "D></Column3></Columns></RootTable><RootTable><Columns Collection=\"true\"><Column" +
                "0><ID>0</ID></Column0><Column1><ID>1</ID></Column1><Column2><ID>2</ID></Column2" +
                "><Column3><ID>3</ID></Column3></Columns></RootTable><RootTable><Columns Collecti" +
                "on=\"true\"><Column0><ID>0</ID></Column0><Column1><ID>1</ID></Column1><Column2><ID>" +
                "2</ID></Column2><Column3><ID>3</ID></Column3></Columns></RootTable><RootTable><C" +
                "olumns Collection=\"true\"><Column0><ID>0</ID></Column0><Column1><ID>1</ID></Column" +
                "1><Column2><ID>2</ID></Column2><Column3><ID>3</ID></Column3></Columns></RootTabl" +
                "e><RootTable><Columns Collection=\"true\"><Column0><ID>0</ID></Column0><Column1><I" +
                "D>1</ID></Column1><Column2><ID>2</ID></Column2><Column3><ID>3</ID></Column3></Co" +
                "lumns></RootTable><Camera>386.;startPosition=Manual</Camera><Frame deleted=\"true" +
                "\"/><Frame deleted=\"true\"/><Frame><InnerFrame1 deleted=\"true\"/><Frame><InnerFrame-" +
                "1 deleted=\"true\"/></Frame><Frame deleted=\"true\"/><InnerFrame2 deleted=\"true\"/></" +
                "Frame><Frame><InnerFrame1 deleted=\"true\"/><Frame><InnerFrame-1 deleted=\"true\"/>" +
                "</Frame><Frame deleted=\"true\"/><InnerFrame2 deleted=\"true\"/></Frame><Frame><Inner" +
                "Frame1 deleted=\"true\"/><Frame><InnerFrame-1 deleted=\"true\"/></Frame><Frame><Inner" +
                "Frame-1 deleted=\"true\"/></Frame><Frame><InnerFrame-1 deleted=\"true\"/><Frame delet" +
                "ed=\"true\"/></Frame><Frame><InnerFrame-1 deleted=\"true\"/><Frame deleted=\"true\"/>" +
                "<InnerFrame-1...";
            this.gridEX.DesignTimeLayout = gridEXLayout1;
            this.gridEX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridEX.EditorsControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Regular;
            this.gridEX.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gridEX.GroupByBoxVisible = false;
            this.gridEX.Name = "gridEX1";
            this.gridEX.Size = new System.Drawing.Size(432, 360);
            this.gridEX.TabIndex = 0;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.gridEX});
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "BuiltInTextListEditor";
            this.Size = new System.Drawing.Size(432, 360);
            ((System.ComponentModel.ISupportInitialize) (this.gridEX)).EndInit();
            this.ResumeLayout(false);

		}
		#region JNSA Members

		object JNSA.SelectedObject
		{
            get
            {
                return selectedObject;
            }
			set
			{
                selectedObject = value;
				UpdateSelectedObject();
			}
		}
		private void UpdateSelectedObject()
		{

		}

		public event System.EventHandler DataChanged;

		protected virtual void OnDataChanged(EventArgs e)
		{
			if(DataChanged != null)
				DataChanged(this,e);
		}

		bool JNSA.CommitChanges()
		{
            // This pushes any edit still open in the grid into the table before the rows are read.
            // Without it, the last change could be lost.
            gridEX.UpdateData();
            foreach (DataRow dr in table.Rows)
            {
                Janus.Windows.GridEX.GridEXBuiltInText id = (Janus.Windows.GridEX.GridEXBuiltInText)dr["ID"];
                object value = dr["Value"];
                // A cleared cell (DBNull) or a null cell sets a null entry for that ID. Any other
                // cell is stored as its string.
                if (value == null || value == DBNull.Value)
                    builtInTextList[id] = null;
                else
                    builtInTextList[id] = (string)value;
            }
			// This always reports success. No row is rejected.
			return true;
		}

		void JNSA.SetSite(System.ComponentModel.ISite site)
		{
		}

		System.Drawing.Image JNSA.ItemImage
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		event System.EventHandler JNSA.SelectedObjectChanged
		{
			add
			{
				Events.AddHandler(selectedObjectChangedEvent, value);
			}
			remove
			{
				Events.RemoveHandler(selectedObjectChangedEvent, value);
			}
		}

		event System.EventHandler JNSA.RefreshTree
		{
			add
			{
				Events.AddHandler(refreshTreeEvent, value);
			}
			remove
			{
				Events.RemoveHandler(refreshTreeEvent, value);
			}
		}
        private void OnRefreshTree(System.EventArgs e)
        {
            // The handlers are the ones added through JNSA.RefreshTree, which stores them under
            // refreshTreeEvent.
            System.EventHandler h = Events[refreshTreeEvent] as System.EventHandler;
            if (h != null)
                h(this, e);
        }

		public event System.EventHandler DisableCancel;

		protected virtual void OnDisableCancel(EventArgs e)
		{
			if(DisableCancel != null)
				DisableCancel(this,e);
		}
		bool JNSA.Support(Janus.Windows.GridEX.ToolbarOptions option)
		{
			return false;
		}

		#endregion
	}
}
