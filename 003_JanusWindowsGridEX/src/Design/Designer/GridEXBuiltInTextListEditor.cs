/*
 * Shows each value of the GridEXBuiltInText enumeration as a row in an editable grid, so a
 * designer can change the texts held by a GridEXBuiltInTextList. The constructor builds the grid,
 * and then LoadTexts copies each enum value into a DataTable row that is bound to the grid. Edits
 * stay in that table until CommitChanges writes them back into the list. A column button clears a
 * row's editable text, and on commit a cleared row becomes null in the list. The JNSCE members are
 * what a hosting designer calls, and apart from CommitChanges they do little or nothing here.
 */
namespace Janus.Windows.GridEX.Design.Designer
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Janus.Windows.Common;

    internal class GridEXBuiltInTextListEditor : UserControl, JNSCE
    {
        /// <summary>
        /// Key for the SelectedObjectChanged handlers in the control's Events list; it is static,
        /// so every instance shares the one key.
        /// </summary>
        private static object selectedObjectChangedKey = new object();
        private System.ComponentModel.Container components;
        private GridEXBuiltInTextList textList;
        /// <summary>
        /// Built by LoadTexts with one row per enum value, bound as the grid's data source, and
        /// read back by CommitChanges.
        /// </summary>
        private DataTable table;
        private GridEX grid;
        private object selectedObject;
        private static object refreshTreeKey = new object();
        /// <summary>
        /// Backing delegates for DataChanged and DisableCancel, changed by the lock-free accessors
        /// below and invoked by OnDataChanged and OnDisableCancel.
        /// </summary>
        private EventHandler dataChanged;
        private EventHandler disableCancel;

        event EventHandler JNSCE.RefreshTree
        {
            add
            {
                base.Events.AddHandler(refreshTreeKey, value);
            }
            remove
            {
                base.Events.RemoveHandler(refreshTreeKey, value);
            }
        }

        public GridEXBuiltInTextListEditor(GridEXBuiltInTextList textList)
        {
            // InitializeComponent must run first, because LoadTexts and the column settings below
            // use the grid it creates.
            this.InitializeComponent();
            this.textList = textList;
            this.LoadTexts();
            this.grid.ColumnButtonClick += new ColumnActionEventHandler(this.grid_ColumnButtonClick);
            // This column is not one of the four the table supplies; it is fixed at 45 pixels
            // (0x2d), cannot be resized and is centered.
            this.grid.RootTable.Columns[global::a.cli("ᒻᓎᓜᓎᓝ")].AllowSize = false;
            this.grid.RootTable.Columns[global::a.cli("ᒻᓎᓜᓎᓝ")].Width = 0x2d;
            this.grid.RootTable.Columns[global::a.cli("ᒻᓎᓜᓎᓝ")].TextAlignment = TextAlignment.Center;
            this.grid.RootTable.Columns[0].Width = 100;
            // (the original also drew this list's edit controls in the Office 2003 style through per-area visual
            // styles, which 029's grid does not hold)
            this.grid.ThemedAreas ^= ThemedArea.EditControls;
            // A tooltip appears only when a cell's text is cut off.
            this.grid.CellToolTip = CellToolTip.TruncatedText;
        }

        public event EventHandler DisableCancel
        {
            add
            {
                // Lock-free add: combine with a snapshot, then CompareExchange stores the result
                // only if the field still holds that snapshot; if another thread changed it
                // meanwhile, the loop retries with the newer value.
                EventHandler handler2;
                EventHandler handler = this.disableCancel;
                do
                {
                    handler2 = handler;
                    EventHandler handler3 = (EventHandler) Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.disableCancel, handler3, handler2);
                }
                while (handler != handler2);
            }
            remove
            {
                // Same retry loop as add but with Delegate.Remove; removing a handler that was
                // never added leaves the list unchanged.
                EventHandler handler2;
                EventHandler handler = this.disableCancel;
                do
                {
                    handler2 = handler;
                    EventHandler handler3 = (EventHandler) Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.disableCancel, handler3, handler2);
                }
                while (handler != handler2);
            }
        }

        private void grid_ColumnButtonClick(object sender, ColumnActionEventArgs e)
        {
            // The handler does not check which column's button was clicked; it sets the current
            // row's editable text column (the same key as column4 in LoadTexts) to DBNull, which
            // CommitChanges turns into null.
            this.grid.SetValue(global::a.cli("ᒿᓊᓕᓞᓎ"), DBNull.Value);
        }

        private void LoadTexts()
        {
            // Four columns: an int holding the enum value, the read-only enum name, a read-only
            // text from the list and the editable text; only the last can be written in the grid.
            this.table = new DataTable(global::a.cli("ᒫᓞᓒᓕᓝᒲᓗᒽᓎᓡᓝᓜ"));
            DataColumn column = new DataColumn(global::a.cli("ᒲᒭᒿᓊᓕᓞᓎ"), typeof(int));
            this.table.Columns.Add(column);
            DataColumn column2 = new DataColumn(global::a.cli("ᒲᒭ"), typeof(string));
            column2.ReadOnly = true;
            this.table.Columns.Add(column2);
            DataColumn column3 = new DataColumn(global::a.cli("ᒭᓎᓏᓊᓞᓕᓝᒿᓊᓕᓞᓎ"), typeof(string));
            column3.ReadOnly = true;
            this.table.Columns.Add(column3);
            DataColumn column4 = new DataColumn(global::a.cli("ᒿᓊᓕᓞᓎ"), typeof(string));
            this.table.Columns.Add(column4);
            // Each index is cast straight to the enum, so this relies on the values running from 0
            // to count-1; with 5 names, rows for values 0 through 4 are added.
            int length = Enum.GetNames(typeof(GridEXBuiltInText)).Length;
            for (int i = 0; i < length; i++)
            {
                GridEXBuiltInText text = (GridEXBuiltInText) i;
                DataRow row = this.table.NewRow();
                row[column] = i;
                row[column2] = text.ToString();
                // The two text columns take their starting values from the list's a and b members
                // for this enum value.
                row[column3] = this.textList.a(text);
                row[column4] = this.textList.b(text);
                this.table.Rows.Add(row);
            }
            // Binding happens after all rows are added, so the grid receives the complete table.
            this.grid.DataSource = this.table;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid from a design-time layout with fixed fonts and a 432 by 360 pixel size,
        /// docked to fill; BeginInit/EndInit and SuspendLayout/ResumeLayout bracket the setup so it
        /// is applied as one batch.
        /// </summary>
        private void InitializeComponent()
        {
            GridEXLayout layout = new GridEXLayout();
            this.grid = new GridEX();
            ((System.ComponentModel.ISupportInitialize) this.grid).BeginInit();
            base.SuspendLayout();
            this.grid.ColumnAutoResize = true;
            string str = global::a.cli("ᒥᒰᓛᓒᓍᒮᓁᒵᓊᓢᓘᓞᓝᒭᓊᓝᓊᒧᒥᒻᓘᓘᓝᒽᓊᓋᓕᓎᒧᒥᒬᓘᓕᓞᓖᓗᓜᒉᒬᓘᓕᓕᓎᓌᓝᓒᓘᓗᒦᒋᓝᓛᓞᓎᒋᒧᒥᒬᓘᓕᓞᓖᓗᒙᒉᒲᒭᒦᒋᒲᒭᒋᒧᒥᒭᓊᓝᓊᒶᓎᓖᓋᓎᓛᒧᒲᒭᒥᒘᒭᓊᓝᓊᒶᓎᓖᓋᓎᓛᒧᒥᒮᓍᓒᓝᒽᓢᓙᓎᒧᒷᓘᒮᓍᓒᓝᒥᒘᒮᓍᓒᓝᒽᓢᓙᓎᒧᒥᒴᓎᓢᒧᒲᒭᒥᒘᒴᓎᓢᒧᒥᒹᓘᓜᓒᓝᓒᓘᓗᒧᒙᒥᒘᒹᓘᓜᓒᓝᓒᓘᓗᒧᒥᒼᓎᓕᓎᓌᓝᓊᓋᓕᓎᒧᒯᓊᓕᓜᓎᒥᒘᒼᓎᓕᓎᓌᓝᓊᓋᓕᓎᒧᒥᓀᓒᓍᓝᓑᒧᒚᒝᒟᒥᒘᓀᓒᓍᓝᓑᒧᒥᒘᒬᓘᓕᓞᓖᓗᒙᒧᒥᒬᓘᓕᓞᓖᓗᒚᒉᒲᒭᒦᒋᒭᓎᓏᓊᓞᓕᓝᒿᓊᓕᓞᓎᒋᒧᒥᒬᓊᓙᓝᓒᓘᓗᒧᒭᓎᓏᓊᓞᓕᓝᒉᒿᓊᓕᓞᓎᒥᒘᒬᓊᓙᓝᓒᓘᓗᒧᒥᒭᓊᓝᓊᒶᓎᓖᓋᓎᓛᒧᒭᓎᓏᓊᓞᓕᓝᒿᓊᓕᓞᓎᒥᒘᒭᓊᓝᓊᒶᓎᓖᓋᓎᓛᒧᒥᒮᓍᓒᓝᒽᓢᓙᓎᒧᒷᓘᒮᓍᓒᓝᒥᒘᒮᓍᓒᓝᒽᓢᓙᓎᒧᒥᒴᓎᓢᒧᒭᓎᓏᓊᓞᓕᓝᒿᓊᓕᓞᓎᒥᒘᒴᓎᓢᒧᒥᒹᓘᓜᓒᓝᓒᓘᓗᒧᒚᒥᒘᒹᓘᓜᓒᓝᓒᓘᓗᒧᒥᒼᓎᓕᓎᓌᓝᓊᓋᓕᓎᒧᒯᓊᓕᓜᓎᒥᒘᒼᓎᓕᓎᓌᓝᓊᓋᓕᓎᒧᒥᓀᓒᓍᓝᓑᒧᒚᒝᒟᒥᒘᓀᓒᓍᓝᓑᒧᒥᒘᒬᓘᓕᓞᓖᓗᒚᒧᒥᒬᓘᓕᓞᓖᓗᒛᒉᒲᒭᒦᒋᒿᓊᓕᓞᓎᒋᒧᒥᒬᓊᓙᓝᓒᓘᓗᒧᒿᓊᓕᓞᓎᒥᒘᒬᓊᓙᓝᓒᓘᓗᒧᒥᒭᓊᓝᓊᒶᓎᓖᓋᓎᓛᒧᒿᓊᓕᓞᓎᒥᒘᒭᓊᓝᓊᒶᓎᓖᓋᓎᓛᒧᒥᒴᓎᓢᒧᒿᓊᓕᓞᓎᒥᒘᒴᓎᓢᒧᒥᒹᓘᓜᓒᓝᓒᓘᓗᒧᒛᒥᒘᒹᓘᓜᓒᓝᓒᓘᓗᒧᒥᓀᓒᓍᓝᓑᒧᒟᒡᒥᒘᓀᓒᓍᓝᓑᒧᒥᒘᒬᓘᓕᓞᓖᓗᒛᒧᒥᒬᓘᓕᓞᓖᓗᒜᒉᒲᒭᒦᒋᒻᓎᓜᓎᓝᒋᒧᒥᒫᓘᓞᓗᓍᒧᒯᓊᓕᓜᓎᒥᒘᒫᓘᓞᓗᓍᒧᒥᒫᓞᓝᓝᓘᓗᒽᓎᓡᓝᒧᒻᓎᓜᓎᓝᒥᒘᒫᓞᓝᓝᓘᓗᒽᓎᓡᓝᒧᒥᒫᓞᓝᓝᓘᓗᒼᓝᓢᓕᓎᒧᒫᓞᓝᓝᓘᓗᒬᓎᓕᓕᒥᒘᒫᓞᓝᓝᓘᓗᒼᓝᓢᓕᓎᒧᒥᒮᓍᓒᓝᒽᓢᓙᓎᒧᒷᓘᒮᓍᓒᓝᒥᒘᒮᓍᓒᓝᒽᓢᓙᓎᒧᒥᒴᓎᓢᒧᒻᓎᓜᓎᓝᒥᒘᒴᓎᓢᒧᒥᒹᓘᓜᓒᓝᓒᓘᓗᒧᒜᒥᒘᒹᓘᓜᓒᓝᓒᓘᓗᒧᒥᓀᓒᓍᓝᓑᒧᒟᒡᒥᒘᓀᓒᓍᓝᓑᒧᒥᒘᒬᓘᓕᓞᓖᓗᒜᒧᒥᒘᒬᓘᓕᓞᓖᓗᓜᒧᒥᒰᓛᓘᓞᓙᒬᓘᓗᓍᓒᓝᓒᓘᓗᒉᒲᒭᒦᒋᒋᒉᒘᒧᒥᒘᒻᓘᓘᓝᒽᓊᓋᓕᓎᒧᒥᒘᒰᓛᓒᓍᒮᓁᒵᓊᓢᓘᓞᓝᒭᓊᓝᓊᒧ");
            layout.LayoutString = str;
            this.grid.DesignTimeLayout = layout;
            this.grid.Dock = DockStyle.Fill;
            this.grid.EditorsControlStyle.ButtonAppearance = ButtonAppearance.Regular;
            this.grid.Font = new System.Drawing.Font(global::a.cli("ᒽᓊᓑᓘᓖᓊ"), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.grid.GroupByBoxVisible = false;
            this.grid.Name = global::a.cli("ᓐᓛᓒᓍ");
            this.grid.Size = new Size(0x1b0, 360);
            this.grid.TabIndex = 0;
            this.Controls.AddRange(new Control[] { this.grid });
            this.Font = new System.Drawing.Font(global::a.cli("ᒽᓊᓑᓘᓖᓊ"), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Name = global::a.cli("ᒫᓞᓒᓕᓝᒲᓗᒽᓎᓡᓝᓜᒹᓊᓐᓎ");
            this.Size = new Size(0x1b0, 360);
            ((System.ComponentModel.ISupportInitialize) this.grid).EndInit();
            base.ResumeLayout(false);
        }

        bool JNSCE.CommitChanges()
        {
            // Pushes any pending cell edit into the table before the rows are read.
            this.grid.UpdateData();
            foreach (DataRow row in this.table.Rows)
            {
                // The int column is cast back to the enum to address the list entry.
                GridEXBuiltInText text = (GridEXBuiltInText) row[global::a.cli("ᒲᒭᒿᓊᓕᓞᓎ")];
                object obj2 = row[global::a.cli("ᒿᓊᓕᓞᓎ")];
                // Both DBNull and null reset the entry to null; any other value is stored as its
                // string.
                if ((obj2 == null) || object.ReferenceEquals(obj2, DBNull.Value))
                {
                    this.textList[text] = null;
                }
                else
                {
                    this.textList[text] = (string) obj2;
                }
            }
            // Always reports success; no row is rejected.
            return true;
        }

        /// <summary>
        /// The site is ignored.
        /// </summary>
        void JNSCE.SetSite(System.ComponentModel.ISite site)
        {
        }

        event EventHandler JNSCE.SelectedObjectChanged
        {
            add
            {
                base.Events.AddHandler(selectedObjectChangedKey, value);
            }
            remove
            {
                base.Events.RemoveHandler(selectedObjectChangedKey, value);
            }
        }

        object JNSCE.SelectedObject
        {
            get
            {
                return this.selectedObject;
            }
            set
            {
                this.selectedObject = value;
            }
        }

        Image JNSCE.ItemImage
        {
            get
            {
                // There is no image, and assignments are discarded.
                return null;
            }
            set
            {
            }
        }

        protected virtual void OnDataChanged(EventArgs e)
        {
            // Invokes the current handlers with this control as the sender; does nothing when none
            // are attached.
            if (this.dataChanged != null)
            {
                this.dataChanged(this, e);
            }
        }

        protected virtual void OnDisableCancel(EventArgs e)
        {
            if (this.disableCancel != null)
            {
                this.disableCancel(this, e);
            }
        }

        bool JNSCE.Support(ToolbarOptions option)
        {
            // No toolbar option is supported, whatever value is passed.
            return false;
        }

        public event EventHandler DataChanged
        {
            add
            {
                // Same lock-free combine-and-retry pattern as DisableCancel.
                EventHandler handler2;
                EventHandler handler = this.dataChanged;
                do
                {
                    handler2 = handler;
                    EventHandler handler3 = (EventHandler) Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.dataChanged, handler3, handler2);
                }
                while (handler != handler2);
            }
            remove
            {
                EventHandler handler2;
                EventHandler handler = this.dataChanged;
                do
                {
                    handler2 = handler;
                    EventHandler handler3 = (EventHandler) Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.dataChanged, handler3, handler2);
                }
                while (handler != handler2);
            }
        }
    }
}
