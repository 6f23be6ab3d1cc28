/*
 * Binds a GridEXValueListItemCollection to a GridEX so its items can be edited. Column order,
 * visibility and formatting are applied after the structure is retrieved. A type passed with the
 * collection is used to convert edited cells in one column, and new rows are created as
 * GridEXValueListItem objects. One button empties the whole collection, and Delete empties the
 * current cell in another column. The check box starts from the collection's ReplaceValues.
 */
namespace Janus.Web.GridEX.Designer.Design
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Web.UI.Design;
    
    /// <summary>
    /// Dialog for editing the items of a value list.
    /// </summary>
    public class ValueListDesigner : System.Windows.Forms.Form
    {
        private System.ComponentModel.Container components = null;
        private Janus.Windows.GridEX.GridEX gridValueItems;
        private System.Windows.Forms.OpenFileDialog dlgOpenFile;
        private System.Windows.Forms.Button btnLoadBM;
        private System.Windows.Forms.CheckBox chkValList;
        private System.Windows.Forms.Button button1;

        /// <summary>
        /// The collection bound to the grid, which both the Clear button and the new-row handler
        /// act on.
        /// </summary>
        private GridEXValueListItemCollection _vlc = null;
        /// <summary>
        /// Target type for converting edited cells. When it is null, values are kept as entered.
        /// </summary>
        private Type _valuesType = null;

        internal ValueListDesigner()
        {
            this.InitializeComponent();
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Passing the same collection again returns at once, so a different type given with it is
        /// ignored. A null collection unbinds the grid. Any exception is shown in a message box and
        /// not rethrown, which can leave the fields updated while the grid is only partly set up.
        /// </summary>
        internal void SetValueList(GridEXValueListItemCollection value, Type type)
        {
            if (_vlc != value)
            {
                try
                {
                    _vlc = value;
                    _valuesType = type;
                    if (_vlc != null)
                    {
                        gridValueItems.SetDataBinding(value, global::a.adj(""));
                        // Column settings below are applied only after RetrieveStructure, so they
                        // act on the columns just retrieved for this collection.
                        gridValueItems.RetrieveStructure();

                        gridValueItems.RootTable.Columns[global::a.adj("ᒾᓜᓎᒿᓊᓕᓞᓎ")].Visible = false;
                        gridValueItems.RootTable.Columns[global::a.adj("ᒿᓊᓕᓞᓎ")].Position = 0;
                        gridValueItems.RootTable.Columns[global::a.adj("ᒽᓎᓡᓝ")].Position = 1;
                        gridValueItems.RootTable.Columns[global::a.adj("ᒲᓖᓊᓐᓎ")].Position = 2;

                        // The column placed first is edited in a plain text box and formatted
                        // through IFormattable, so typed text goes through UpdatingCell before it
                        // is stored.
                        gridValueItems.RootTable.Columns[global::a.adj("ᒿᓊᓕᓞᓎ")].EditType = Janus.Windows.GridEX.EditType.TextBox;
                        gridValueItems.RootTable.Columns[global::a.adj("ᒿᓊᓕᓞᓎ")].FormatMode = Janus.Windows.GridEX.FormatMode.UseIFormattable;
                        gridValueItems.RootTable.Columns[global::a.adj("ᒿᓊᓕᓞᓎ")].FormatString = global::a.adj("ᓤᒙᓦ");

                        this.chkValList.Checked = _vlc.ReplaceValues;
                    }
                    else
                    {
                        gridValueItems.SetDataBinding(null, global::a.adj(""));
                        gridValueItems.RetrieveStructure();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
        }

       
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ValueListDesigner));
            
            this.gridValueItems = new Janus.Windows.GridEX.GridEX();
            this.dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
            this.btnLoadBM = new System.Windows.Forms.Button();
            this.chkValList = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridValueItems)).BeginInit();
            this.SuspendLayout();
            // 
            // gridValueItems
            // 
            this.gridValueItems.AllowAddNew = Janus.Windows.GridEX.InheritableBoolean.True;
            this.gridValueItems.AllowDelete = Janus.Windows.GridEX.InheritableBoolean.True;
            this.gridValueItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridValueItems.ColumnAutoResize = true;
            this.gridValueItems.DataMember = null;
            this.gridValueItems.EmptyRows = true;
            this.gridValueItems.FlatBorderColor = System.Drawing.SystemColors.ControlDark;
            this.gridValueItems.GroupByBoxVisible = false;
            this.gridValueItems.GroupRowVisualStyle = Janus.Windows.GridEX.GroupRowVisualStyle.Standard;
            this.gridValueItems.Location = new System.Drawing.Point(8, 32);
            this.gridValueItems.Name = global::a.adj("ᓐᓛᓒᓍ");
            this.gridValueItems.Size = new System.Drawing.Size(344, 184);
            this.gridValueItems.TabIndex = 0;
            this.gridValueItems.UpdatingCell += new Janus.Windows.GridEX.UpdatingCellEventHandler(this.gridValueItems_UpdatingCell);
            this.gridValueItems.ColumnButtonClick += new Janus.Windows.GridEX.ColumnActionEventHandler(this.gridValueItems_ColumnButtonClick);
            this.gridValueItems.GetNewRow += new Janus.Windows.GridEX.GetNewRowEventHandler(this.gridValueItems_GetNewRow);
            this.gridValueItems.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridValueItems_KeyDown);
            // 
            // dlgOpenFile
            // 
            this.dlgOpenFile.AddExtension = false;
            this.dlgOpenFile.Filter = global::a.adj("ᒲᓖᓊᓐᓎᒉᒯᓒᓕᓎᓜᓥᒓᒗᓋᓖᓙᒤᒓᒗᓓᓙᓐᒤᒓᒗᓐᓒᓏᒤᒓᒗᓒᓌᓘᓥᒪᓕᓕᒉᒯᓒᓕᓎᓜᓥᒓᒗᒓ");
            this.dlgOpenFile.Title = global::a.adj("ᒸᓙᓎᓗᒉᒹᓒᓌᓝᓞᓛᓎᒉᒯᓒᓕᓎ");
            // 
            // btnLoadBM
            // 
            this.btnLoadBM.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLoadBM.Location = new System.Drawing.Point(232, 4);
            this.btnLoadBM.Name = global::a.adj("ᓋᓞᓝᓝᓘᓗᒚ");
            this.btnLoadBM.Size = new System.Drawing.Size(120, 24);
            this.btnLoadBM.TabIndex = 1;
            this.btnLoadBM.Text = global::a.adj("ᒬᓕᓎᓊᓛ");
            this.btnLoadBM.Click += new System.EventHandler(this.btnLoadBM_Click);
            // 
            // chkValList
            // 
            this.chkValList.Location = new System.Drawing.Point(12, 8);
            this.chkValList.Name = global::a.adj("ᓌᓑᓎᓌᓔᒫᓘᓡᒚ");
            this.chkValList.Size = new System.Drawing.Size(148, 20);
            this.chkValList.TabIndex = 2;
            this.chkValList.Text = global::a.adj("ᒻᓎᓙᓕᓊᓌᓎᒉᒿᓊᓕᓞᓎᓜ");
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(260, 224);
            this.button1.Name = global::a.adj("ᓋᓝᓗᒸᒴ");
            this.button1.Size = new System.Drawing.Size(92, 24);
            this.button1.TabIndex = 3;
            this.button1.Text = global::a.adj("ᒸᒴ");
            this.button1.Click += new System.EventHandler(this.OK_Click);
            // 
            // ValueListDesigner
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(5F, 13F);
            this.ClientSize = new System.Drawing.Size(360, 254);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.chkValList);
            this.Controls.Add(this.btnLoadBM);
            this.Controls.Add(this.gridValueItems);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(global::a.adj("ᒍᓝᓑᓒᓜᒗᒲᓌᓘᓗ"))));
            this.Name = global::a.adj("ᒿᓊᓕᓞᓎᒵᓒᓜᓝᒭᓎᓜᓒᓐᓗᓎᓛ");
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = global::a.adj("ᒿᓊᓕᓞᓎᒵᓒᓜᓝ");
            this.Load += new System.EventHandler(this.ValueListDesigner_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridValueItems)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Converts the first-positioned column's new value to the stored type. Example: with
        /// Int32, the text "42" becomes the integer 42. With "abc", Convert.ChangeType throws, the
        /// exception is swallowed, and the value stays as typed.
        /// </summary>
        private void gridValueItems_UpdatingCell(object sender, Janus.Windows.GridEX.UpdatingCellEventArgs e)
        {
            if (e.Column.Key == global::a.adj("ᒿᓊᓕᓞᓎ") && _valuesType != null)
            {
                try
                {
                    e.Value = Convert.ChangeType(e.Value, _valuesType);
                }
                catch { }
            }
        }

        private void gridValueItems_ColumnButtonClick(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
        {
            if (e.Column.Key == global::a.adj("ᒲᓖᓊᓐᓎ"))
            {
                ImageUrlEditor editor = new ImageUrlEditor();
                editor.EditValue(null, null);
            }
        }

        private void gridValueItems_GetNewRow(object sender, Janus.Windows.GridEX.GetNewRowEventArgs e)
        {
            // Rows the user adds are created as GridEXValueListItem objects, the item type of the
            // bound collection.
            e.NewRow = new GridEXValueListItem();
        }
        /// <summary>
        /// button1 carries DialogResult.OK, so closing here reports OK.
        /// </summary>
        private void OK_Click(object sender, System.EventArgs e)
        {
            if (_vlc != null)
                _vlc.ReplaceValues = this.chkValList.Checked;
            this.Close();           
        }

        private void btnLoadBM_Click(object sender, System.EventArgs e)
        {
            // Removes every item at once. Refetch then makes the grid show the now-empty list.
            _vlc.Clear();
            gridValueItems.Refetch(); 
        }

        private void ValueListDesigner_Load(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Applies only to the column moved to position 2, matched by key without regard to case.
        /// Delete sets that cell to null, and e.Handled marks the key as dealt with so it is not
        /// passed on for other processing.
        /// </summary>
        private void gridValueItems_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && gridValueItems.CurrentColumn != null &&
                string.Compare(gridValueItems.CurrentColumn.Key, global::a.adj("ᒲᓖᓊᓐᓎ"), true) == 0)
            {
                gridValueItems.SetValue(gridValueItems.CurrentColumn, null);
                e.Handled = true;
            }
        }
    }
}
