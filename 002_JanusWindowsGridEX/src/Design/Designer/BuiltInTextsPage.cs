/*
 * Edits a list of built-in grid texts in a grid whose rows pair each text's ID with its default
 * and an editable value. The Reset button column clears a row's value. ApplyChanges then copies
 * every row's value back into the builtInTexts list.
 */
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Janus.Design;
using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX.Design.Designer
{
    internal class BuiltInTextsPage : UserControl, ISupportingControl
    {
        private GridEXBuiltInTextList builtInTexts;
        private GridEX grid;
        private object dataContext = null;
        private System.ComponentModel.Container components = null;
        private DataTable dataTableBuiltInTexts;

        /// <summary>
        /// Fires from the unbound Reset button column and sets the current row's Value to DBNull,
        /// which ApplyChanges later stores as a null entry.
        /// </summary>
        private void grid_ColumnButtonClick(object sender, ColumnActionEventArgs e)
        {
            grid.SetValue("Value", System.DBNull.Value);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout GridEX_Layout_0 = new Janus.Windows.GridEX.GridEXLayout();
            this.grid = new Janus.Windows.GridEX.GridEX();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.ColumnAutoResize = true;
            GridEX_Layout_0.LayoutString = @"<GridEXLayoutData><RootTable><Columns Collection=""true""><Column0 ID=""ID""><DataMember>ID</DataMember><EditType>NoEdit</EditType><Key>ID</Key><Position>0</Position><Selectable>False</Selectable><Width>146</Width></Column0><Column1 ID=""DefaultValue""><Caption>Default Value</Caption><DataMember>DefaultValue</DataMember><EditType>NoEdit</EditType><Key>DefaultValue</Key><Position>1</Position><Selectable>False</Selectable><Width>146</Width></Column1><Column2 ID=""Value""><Caption>Value</Caption><DataMember>Value</DataMember><Key>Value</Key><Position>2</Position><Width>68</Width></Column2><Column3 ID=""Reset""><Bound>False</Bound><ButtonText>Reset</ButtonText><ButtonStyle>ButtonCell</ButtonStyle><EditType>NoEdit</EditType><Key>Reset</Key><Position>3</Position><Width>68</Width></Column3></Columns><GroupCondition ID="""" /></RootTable></GridEXLayoutData>";
            this.grid.DesignTimeLayout = GridEX_Layout_0;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.EditorsControlStyle.ButtonAppearance = ButtonAppearance.Regular;
            this.grid.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grid.GroupByBoxVisible = false;
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(432, 360);
            this.grid.TabIndex = 0;
            // 
            // BuiltInTextsPage
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.grid });
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "BuiltInTextsPage";
            this.Size = new System.Drawing.Size(432, 360);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        object ISupportingControl.DataContext
        {
            get
            {
                return dataContext;
            }
            set
            {
                // The context is stored before UpdateSupportingObjects runs, so that method can
                // read the new value.
                dataContext = value;
                UpdateSupportingObjects();
            }
        }

        private void UpdateSupportingObjects()
        {
        }

        public event System.EventHandler DataChanged;
        protected virtual void OnDataChanged(System.EventArgs e)
        {
            if (DataChanged != null)
                DataChanged(this, e);
        }

        bool ISupportingControl.ApplyChanges()
        {
            // Commits any cell still being edited, so the last typed value reaches its row before
            // the rows are read.
            grid.UpdateData();

            foreach (System.Data.DataRow row in dataTableBuiltInTexts.Rows)
            {
                // The IDValue column holds the GridEXBuiltInText key that indexes builtInTexts for
                // this row.
                GridEXBuiltInText builtInText = (GridEXBuiltInText)row["IDValue"];
                object value = row["Value"];
                // Both null and DBNull count as "no custom text" and become a null entry.
                if (value == null || value == System.DBNull.Value)
                    builtInTexts[builtInText] = null;
                else
                    builtInTexts[builtInText] = (string)value;
            }

            return true;
        }

        System.Drawing.Image ISupportingControl.Icon
        {
            // No icon is supplied, and assigned icons are ignored.
            get { return null; }
            set { }
        }

        event System.EventHandler ISupportingControl.IconChanged
        {
            add { Events.AddHandler(iconChangedEvent, value); }
            remove { Events.RemoveHandler(iconChangedEvent, value); }
        }

        event System.EventHandler ISupportingControl.DirtyChanged
        {
            add { Events.AddHandler(dirtyChangedEvent, value); }
            remove { Events.RemoveHandler(dirtyChangedEvent, value); }
        }

        /// <summary>
        /// Invokes only handlers added through the interface's DirtyChanged event, which are kept
        /// in Events under dirtyChangedEvent, not those on the public DirtyChanged event.
        /// </summary>
        private void RaiseDirtyChanged(System.EventArgs e)
        {
            System.EventHandler eh = Events[dirtyChangedEvent] as System.EventHandler;
            if (eh != null)
                eh(this, e);
        }

        public event System.EventHandler DirtyChanged;
        protected virtual void OnDirtyChanged(System.EventArgs e)
        {
            if (DirtyChanged != null)
                DirtyChanged(this, e);
        }

        bool ISupportingControl.PreviewDesignersKey(Janus.Design.ControlResourceKey option)
        {
            // Returns false for every key.
            return false;
        }

        /// <summary>
        /// These static objects serve only as identity keys into the Events handler list.
        /// </summary>
        private static readonly object iconChangedEvent = new object();
        private static readonly object dirtyChangedEvent = new object();
    }
}
