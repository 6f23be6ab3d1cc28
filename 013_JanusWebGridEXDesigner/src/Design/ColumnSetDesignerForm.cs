/*
 * Runs a modal editor for a GridEXTable's column sets, and every edit is written straight to the
 * table. ShowDialog binds the table to a layout grid that draws and selects sets and columns, and
 * to a column set list that is rebuilt each time the layout grid raises LayoutChanged. Selecting
 * an item shows it in the property grid and enables the remove-selection button. The buttons, the
 * row count spinner and the header combos change the table and then call AdjustLayoutSize, so the
 * form's height follows the layout grid. The cell layout mode stays at UseColumnSets while the
 * dialog is open.
 */
#pragma warning disable 414, 1591

using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using HWND = System.IntPtr;
using Janus.Windows.GridEX;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX.Designer.Design
{
	public class ColumnSetDesignerForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Button cmdAdd;
		private System.Windows.Forms.Button cmdRemove;
		private GridEXLayoutGrid layoutGrid1;
		private System.Windows.Forms.Label tabColSetList;
		private System.Windows.Forms.Label tabLayoutGrid;
		private System.Windows.Forms.Panel panelAttributes;
		private System.Windows.Forms.Label tabAttributes;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.NumericUpDown numRowCount;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblProperties;
		private System.Windows.Forms.ComboBox cmbColSetHeader;
		private System.Windows.Forms.ComboBox cmbColHeader;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button cmdAddColHeaders;
		private System.Windows.Forms.Button cmdAddColSetHeaders;
		private HiddenItemsList colSetLayoutGrid1;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private PropertyGrid propertyGrid;
		/// <summary>
		/// Table under edit. It is null until ShowDialog assigns it, and the header combo handlers
		/// check for that before writing.
		/// </summary>
		private GridEXTable _table;
		private GridEX _grid;

		public ColumnSetDesignerForm()
		{
			InitializeComponent();
			// This subscription comes after InitializeComponent because layoutGrid1 is created
			// there. After it, every layout edit rebuilds the column set list.
			this.layoutGrid1.headerDragged += new EventHandler(this.layout_Changed);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && this.components != null)
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
        private void InitializeComponent()
        {
            layoutGrid1 = new GridEXLayoutGrid();
            colSetLayoutGrid1 = new HiddenItemsList();
            cmdAdd = new System.Windows.Forms.Button();
            cmdRemove = new System.Windows.Forms.Button();
            tabColSetList = new System.Windows.Forms.Label();
            tabLayoutGrid = new System.Windows.Forms.Label();
            panelAttributes = new System.Windows.Forms.Panel();
            propertyGrid = new System.Windows.Forms.PropertyGrid();
            lblProperties = new System.Windows.Forms.Label();
            tabAttributes = new System.Windows.Forms.Label();
            panel1 = new System.Windows.Forms.Panel();
            label4 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            cmbColHeader = new System.Windows.Forms.ComboBox();
            cmbColSetHeader = new System.Windows.Forms.ComboBox();
            numRowCount = new System.Windows.Forms.NumericUpDown();
            label2 = new System.Windows.Forms.Label();
            cmdAddColHeaders = new System.Windows.Forms.Button();
            cmdAddColSetHeaders = new System.Windows.Forms.Button();
            btnOk = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            panelAttributes.SuspendLayout();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(numRowCount)).BeginInit();
            SuspendLayout();
            // 
            // layoutGrid1
            // 
            layoutGrid1.AllowDrop = true;
            layoutGrid1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            layoutGrid1.Location = new System.Drawing.Point(160, 64);
            layoutGrid1.Name = "layoutGrid1";
            layoutGrid1.Size = new System.Drawing.Size(400, 120);
            layoutGrid1.TabIndex = 0;
            layoutGrid1.SelectedObjectChange += new EventHandler(this.layoutGrid1_SelectionChanged);
            // 
            // colSetLayoutGrid1
            // 
            colSetLayoutGrid1.AllowDrop = true;
            colSetLayoutGrid1.SetTable(null);
            colSetLayoutGrid1.SetTopIndex(0);
            colSetLayoutGrid1.Location = new System.Drawing.Point(8, 64);
            colSetLayoutGrid1.Name = "colSetLayoutGrid1";
            colSetLayoutGrid1.SetVisibleItemCount(8);
            colSetLayoutGrid1.Size = new System.Drawing.Size(144, 120);
            colSetLayoutGrid1.TabIndex = 7;
            // 
            // cmdAdd
            // 
            cmdAdd.Location = new System.Drawing.Point(8, 8);
            cmdAdd.Name = "cmdAdd";
            cmdAdd.Size = new System.Drawing.Size(96, 24);
            cmdAdd.TabIndex = 2;
            cmdAdd.Text = "Add Column Set";
            cmdAdd.Click += new EventHandler(this.cmdAdd_Click);
            // 
            // cmdRemove
            // 
            cmdRemove.Location = new System.Drawing.Point(216, 8);
            cmdRemove.Name = "cmdRemove";
            cmdRemove.Size = new System.Drawing.Size(104, 24);
            cmdRemove.TabIndex = 1;
            cmdRemove.Text = "Remove";
            cmdRemove.Click += new EventHandler(this.cmdRemove_Click);
            // 
            // tabColSetList
            // 
            tabColSetList.BackColor = System.Drawing.SystemColors.ActiveCaption;
            tabColSetList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            tabColSetList.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            tabColSetList.Location = new System.Drawing.Point(8, 40);
            tabColSetList.Name = "tabColSetList";
            tabColSetList.Size = new System.Drawing.Size(144, 24);
            tabColSetList.TabIndex = 8;
            tabColSetList.Text = "   Column Set List";
            tabColSetList.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabLayoutGrid
            // 
            tabLayoutGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tabLayoutGrid.BackColor = System.Drawing.SystemColors.ActiveCaption;
            tabLayoutGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            tabLayoutGrid.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            tabLayoutGrid.Location = new System.Drawing.Point(160, 40);
            tabLayoutGrid.Name = "tabLayoutGrid";
            tabLayoutGrid.Size = new System.Drawing.Size(400, 24);
            tabLayoutGrid.TabIndex = 9;
            tabLayoutGrid.Text = "    Layout Grid";
            tabLayoutGrid.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelAttributes
            // 
            panelAttributes.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panelAttributes.Controls.Add(propertyGrid);
            panelAttributes.Controls.Add(lblProperties);
            panelAttributes.Controls.Add(tabAttributes);
            panelAttributes.Controls.Add(panel1);
            panelAttributes.Location = new System.Drawing.Point(8, 192);
            panelAttributes.Name = "panelAttributes";
            panelAttributes.Size = new System.Drawing.Size(552, 160);
            panelAttributes.TabIndex = 11;
            // 
            // propertyGrid
            // 
            propertyGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            propertyGrid.CommandsVisibleIfAvailable = true;
            propertyGrid.HelpVisible = false;
            propertyGrid.LargeButtons = false;
            propertyGrid.LineColor = System.Drawing.SystemColors.Control;
            propertyGrid.Location = new System.Drawing.Point(224, 24);
            propertyGrid.Name = "propertyGrid";
            propertyGrid.PropertySort = PropertySort.Alphabetical;
            propertyGrid.Size = new System.Drawing.Size(328, 136);
            propertyGrid.TabIndex = 18;
            propertyGrid.Text = "propertyGrid";
            propertyGrid.ToolbarVisible = false;
            propertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
            propertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
            propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            // 
            // lblProperties
            // 
            lblProperties.BackColor = System.Drawing.SystemColors.ActiveCaption;
            lblProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblProperties.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            lblProperties.Name = "lblProperties";
            lblProperties.Size = new System.Drawing.Size(216, 24);
            lblProperties.TabIndex = 17;
            lblProperties.Text = "   Column Set Attributes";
            lblProperties.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabAttributes
            // 
            tabAttributes.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tabAttributes.BackColor = System.Drawing.SystemColors.ActiveCaption;
            tabAttributes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            tabAttributes.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            tabAttributes.Location = new System.Drawing.Point(224, 0);
            tabAttributes.Name = "tabAttributes";
            tabAttributes.Size = new System.Drawing.Size(328, 24);
            tabAttributes.TabIndex = 15;
            tabAttributes.Text = "    Attributes";
            tabAttributes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panel1.Controls.Add(label4);
            panel1.Controls.Add(label3);
            panel1.Controls.Add(cmbColHeader);
            panel1.Controls.Add(cmbColSetHeader);
            panel1.Controls.Add(numRowCount);
            panel1.Controls.Add(label2);
            panel1.Location = new System.Drawing.Point(0, 24);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(216, 136);
            panel1.TabIndex = 16;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(8, 65);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(87, 14);
            label4.TabIndex = 24;
            label4.Text = "Column Headers";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(8, 38);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(103, 14);
            label3.TabIndex = 23;
            label3.Text = "Column Set Headers";
            // 
            // cmbColSetHeader
            // 
            cmbColSetHeader.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbColSetHeader.Location = new System.Drawing.Point(128, 35);
            cmbColSetHeader.Name = "cmbColSetHeader";
            cmbColSetHeader.Size = new System.Drawing.Size(80, 21);
            cmbColSetHeader.TabIndex = 21;
            cmbColSetHeader.SelectedIndexChanged += new EventHandler(this.cmbColumnSetHeaders_SelectedIndexChanged);
            cmbColSetHeader.SelectedIndexChanged += new EventHandler(this.cmbColSetHeader_SelectedIndexChanged);
            // 
            // cmbColHeader
            // 
            cmbColHeader.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbColHeader.Location = new System.Drawing.Point(128, 62);
            cmbColHeader.Name = "cmbColHeader";
            cmbColHeader.Size = new System.Drawing.Size(80, 21);
            cmbColHeader.TabIndex = 22;
            cmbColHeader.SelectedIndexChanged += new EventHandler(this.cmbColumnHeaders_SelectedIndexChanged);
            cmbColHeader.SelectedIndexChanged += new EventHandler(this.cmbColHeader_SelectedIndexChanged);
            // 
            // numRowCount
            // 
            numRowCount.Location = new System.Drawing.Point(128, 4);
            numRowCount.Maximum = new decimal(new int[] { 256, 0, 0, 0 });
            numRowCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numRowCount.Name = "numRowCount";
            numRowCount.Size = new System.Drawing.Size(80, 21);
            numRowCount.TabIndex = 16;
            numRowCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            numRowCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
            numRowCount.ValueChanged += new EventHandler(this.numRowCount_ValueChanged);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(8, 7);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(113, 14);
            label2.TabIndex = 15;
            label2.Text = "Column Set Row Count";
            // 
            // cmdAddColHeaders
            // 
            cmdAddColHeaders.Enabled = false;
            cmdAddColHeaders.Location = new System.Drawing.Point(112, 8);
            cmdAddColHeaders.Name = "cmdAddColHeaders";
            cmdAddColHeaders.Size = new System.Drawing.Size(96, 24);
            cmdAddColHeaders.TabIndex = 12;
            cmdAddColHeaders.Text = "Remove Selected";
            cmdAddColHeaders.Click += new EventHandler(this.cmdAddColHeaders_Click);
            // 
            // cmdAddColSetHeaders
            // 
            cmdAddColSetHeaders.Location = new System.Drawing.Point(328, 8);
            cmdAddColSetHeaders.Name = "cmdAddColSetHeaders";
            cmdAddColSetHeaders.Size = new System.Drawing.Size(104, 24);
            cmdAddColSetHeaders.TabIndex = 13;
            cmdAddColSetHeaders.Text = "Add Column Set";
            cmdAddColSetHeaders.Click += new EventHandler(this.cmdAddColSetHeaders_Click);
            // 
            // btnOk
            // 
            btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOk.Location = new System.Drawing.Point(395, 357);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(80, 24);
            btnOk.TabIndex = 14;
            btnOk.Text = "&Ok";
            btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(479, 357);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(80, 24);
            btnCancel.TabIndex = 15;
            btnCancel.Text = "Cancel";
            btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // ColumnSetDesignerForm
            // 
            this.AcceptButton = btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(5, 14);
            this.CancelButton = btnCancel;
            this.ClientSize = new System.Drawing.Size(564, 386);
            this.Controls.Add(btnCancel);
            this.Controls.Add(btnOk);
            this.Controls.Add(cmdAddColSetHeaders);
            this.Controls.Add(cmdAddColHeaders);
            this.Controls.Add(panelAttributes);
            this.Controls.Add(tabLayoutGrid);
            this.Controls.Add(tabColSetList);
            this.Controls.Add(cmdAdd);
            this.Controls.Add(cmdRemove);
            this.Controls.Add(layoutGrid1);
            this.Controls.Add(colSetLayoutGrid1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColumnSetDesignerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Column Set Designer";
            panelAttributes.ResumeLayout(false);
            panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(numRowCount)).EndInit();
            ResumeLayout(false);
        }
		#endregion

		private void cmdAdd_Click(object sender, System.EventArgs e)
		{
			GridEXColumnSet colset = _table.ColumnSets.Add();
			this.layoutGrid1.selectedObject = colset;
			this.layoutGrid1.Refresh();
			AdjustLayoutSize();
		}

		private GridEXColumnSet CloneColumnSet(GridEXColumnSet source)
		{
			GridEXColumnSet newColSet = new GridEXColumnSet();
			newColSet.Caption = source.Caption;
			((IGridEXColumnSetDesigner)newColSet).SetColumnCount(source.ColumnCount);
			newColSet.Key = source.Key;
			newColSet.Visible = source.Visible;
			((IGridEXColumnSetDesigner)newColSet).SetWidth(source.Width);
			newColSet.ValidWidth = true;
			return newColSet;			
		}

        /// <summary>
        /// Returns OK or Cancel from the buttons, or Abort if anything threw during setup or while
        /// the dialog was open.
        /// </summary>
        public DialogResult ShowDesigner(GridEX grid, GridEXTable table, IWin32Window windowOwner)
        {
            return this.ShowDialog(grid, table, windowOwner);
        }

		internal DialogResult ShowDialog(GridEX grid, GridEXTable table, System.Windows.Forms.IWin32Window windowOwner)
		{
            CellLayoutMode? cellLayoutMode = null;
            try
            {
                _table = table;
                // The current mode is saved and UseColumnSets is forced for the life of the
                // dialog. Afterwards the saved mode comes back on Cancel, and UseColumnSets is
                // kept on OK.
                cellLayoutMode = table.CellLayoutMode;
                table.CellLayoutMode = CellLayoutMode.UseColumnSets;
                _grid = grid;

                // Assigning the value raises ValueChanged, which writes the same count back and
                // resizes the layout. NumericUpDown throws for counts outside 1 to 256, and the
                // catch below turns that into Abort.
                numRowCount.Value = table.ColumnSetRowCount;

                // The order of these three items matters. The SelectedIndex lines below use the
                // enum value minus one, so True, False and Inherit must have values 1, 2 and 3.
                this.cmbColHeader.Items.Clear();
                cmbColHeader.Items.Add(InheritableBoolean.True);
                cmbColHeader.Items.Add(InheritableBoolean.False);
                cmbColHeader.Items.Add(InheritableBoolean.Default);

                this.cmbColSetHeader.Items.Clear();
                cmbColSetHeader.Items.Add(InheritableBoolean.True);
                cmbColSetHeader.Items.Add(InheritableBoolean.False);
                cmbColSetHeader.Items.Add(InheritableBoolean.Default);

                this.layoutGrid1.SetTable(table);
                this.layoutGrid1.SetThemedAreas(ThemedArea.All);

                this.colSetLayoutGrid1.SetShowUngroupedColumns(true);
                this.colSetLayoutGrid1.SetGridPreview(new GridEXPreview(grid));
                this.colSetLayoutGrid1.SetTable(table);
                this.colSetLayoutGrid1.SetColumnSetDesigner(layoutGrid1);
                this.colSetLayoutGrid1.SetVisibleItemCount(6);

                // Setting SelectedIndex fires the combo handlers, which write the same value back;
                // _table is already set, so their guard passes. For example, a value of 3 selects
                // index 2, the third item added.
                cmbColHeader.SelectedIndex = ((int)_table.ColumnHeaders) - 1;
                cmbColSetHeader.SelectedIndex = ((int)_table.ColumnSetHeaders) - 1;
                this.AdjustLayoutSize();
                // Blocks until OK or Cancel closes the form. Both buttons carry a DialogResult, so
                // this.DialogResult holds the choice afterwards.
                this.ShowDialog();
                // Only the cell layout mode is put back here. Edits made to sets and columns
                // during the dialog stay on the table either way.
                table.CellLayoutMode = cellLayoutMode.Value;
                if (this.DialogResult == System.Windows.Forms.DialogResult.OK) 
                {
                    table.CellLayoutMode = CellLayoutMode.UseColumnSets;
                }
                return this.DialogResult;
            }
            catch 
            {
                if (cellLayoutMode.HasValue)
                {
                    table.CellLayoutMode = cellLayoutMode.Value;
                }
            }
            return System.Windows.Forms.DialogResult.Abort;
		}

		/// <summary>
		/// Sizes layoutGrid1 to the larger of its needed height and the column set list's height,
		/// moves the attributes panel 4 pixels below it, and ends the client area 30 pixels under
		/// the panel. Example: with a list height of 120 and a needed height of 200, the grid is
		/// 200 high and its bottom is at 264. The panel top is then 268, its bottom 428, and the
		/// client height 458.
		/// </summary>
		private void AdjustLayoutSize()
		{
			Size size = this.layoutGrid1.CalculateSize(new Size(this.layoutGrid1.GetClientArea().Width, this.layoutGrid1.TableWidth));
			if (size.Height < this.colSetLayoutGrid1.Height)
			{
				this.layoutGrid1.Height = this.colSetLayoutGrid1.Height;
			}
			else
			{
				this.layoutGrid1.Height = size.Height;
			}
			this.panelAttributes.Top = this.layoutGrid1.Bottom + 4;
			this.ClientSize = new Size(this.ClientSize.Width, this.panelAttributes.Bottom + 30);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			AdjustLayoutSize();
		}

		/// <summary>
		/// Puts the selected layout object into the property grid and shows its index and key in
		/// the attributes caption. The remove-selection button is enabled only for a column set or
		/// a column, the two cases its handler acts on.
		/// </summary>
		private void layoutGrid1_SelectionChanged(object sender, System.EventArgs e)
		{
			this.propertyGrid.SelectedObject = this.layoutGrid1.selectedObject;
			bool enabled = true;
            if (propertyGrid.SelectedObject is GridEXColumnSet)
            {
                GridEXColumnSet colSet = (GridEXColumnSet)propertyGrid.SelectedObject;
                this.tabAttributes.Text = "    Layout Grid : " + colSet.Index + " ( " + colSet.Key + " )";
            }
            else if (propertyGrid.SelectedObject is GridEXColumn)
            {
                GridEXColumn column = (GridEXColumn)propertyGrid.SelectedObject;
                this.tabAttributes.Text = "    Layout Grid : " + ((Janus.Data.JanusCollectionElement)column).Index + " ( " + column.Key + " )";
            }
            else
            {
                enabled = false;
                this.tabAttributes.Text = "    Attributes";
            }
			this.cmdAddColHeaders.Enabled = enabled;
		}

        /// <summary>
        /// Keeps the column set list in step with edits made in the layout grid.
        /// </summary>
        private void layout_Changed(object sender, EventArgs e)
        {
            this.colSetLayoutGrid1.RefreshItems();
            this.colSetLayoutGrid1.Refresh();
        }

		private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			this.layoutGrid1.Refresh();
		}

		private void numRowCount_ValueChanged(object sender, EventArgs e)
		{
			int count = (int)numRowCount.Value;
			_table.ColumnSetRowCount = count;
			this.layoutGrid1.Refresh();
			AdjustLayoutSize();
		}

		/// <summary>
		/// Clears every column set of the table, not only the selected one, through the
		/// collection's CollectionBase base, then drops the layout grid's selection.
		/// </summary>
		private void cmdRemove_Click(object sender, System.EventArgs e)
		{
            ((CollectionBase)_table.ColumnSets).Clear();
            this.layoutGrid1.selectedObject = null;
			this.layoutGrid1.Refresh();
			this.layoutGrid1.selectedObject = null;
			AdjustLayoutSize();
		}

		private void cmbColHeader_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.layoutGrid1.Refresh();
			AdjustLayoutSize();
		}

		private void cmbColSetHeader_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.layoutGrid1.Refresh();
			AdjustLayoutSize();
		}

		/// <summary>
		/// Removes the current selection: a selected column set leaves the table, and a selected
		/// column leaves its column set. Any exception is swallowed, and the selection is cleared
		/// afterwards.
		/// </summary>
		private void cmdAddColHeaders_Click(object sender, System.EventArgs e)
		{
			try 
			{
				if (this.layoutGrid1.selectedObject is GridEXColumnSet)
				{
					_table.ColumnSets.Remove((GridEXColumnSet)layoutGrid1.selectedObject);
				}
				else if (this.layoutGrid1.selectedObject is GridEXColumn)
				{
					GridEXColumn c = (GridEXColumn)this.layoutGrid1.selectedObject;
					c.ColumnSet.Remove(c);
					this.colSetLayoutGrid1.Refresh();
				}				
				this.layoutGrid1.Refresh();
				layoutGrid1.selectedObject = null;
			}
			catch{}
		}

		/// <summary>
		/// Detaches every column from its column set, which empties the sets but keeps them in the
		/// table. Columns that have no set are skipped.
		/// </summary>
		private void cmdAddColSetHeaders_Click(object sender, System.EventArgs e)
		{
			foreach (GridEXColumn c in _table.Columns)
			{
				if (c.ColumnSet != null) 
				{
					c.ColumnSet.Remove(c);
				}				
			}
			this.colSetLayoutGrid1.Refresh();
			layoutGrid1.Refresh();
			AdjustLayoutSize();
			layoutGrid1.selectedObject = null;
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Writes the chosen column header setting to the table. Nothing happens when no item is
		/// selected (index -1) or before ShowDialog has set _table.
		/// </summary>
		private void cmbColumnHeaders_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.cmbColHeader.SelectedIndex != -1 && _table != null && this.layoutGrid1 != null)
			{
				InheritableBoolean val = (InheritableBoolean)this.cmbColHeader.Items[this.cmbColHeader.SelectedIndex];
				_table.ColumnHeaders = val;
			}
		}

		private void cmbColumnSetHeaders_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.cmbColSetHeader.SelectedIndex != -1 && _table != null && this.layoutGrid1 != null)
			{
				InheritableBoolean val = (InheritableBoolean)this.cmbColSetHeader.Items[this.cmbColSetHeader.SelectedIndex];
				_table.ColumnSetHeaders = val;
			}
		}

	}
}
