/*
 * Runs a modal Windows Forms dialog that edits a GridEX table's column sets. Entry method a
 * snapshots the grid layout into memory, forces column-set layout with both header kinds shown and
 * auto-resize off, and passes the grid and table to the column-set view and the column list before
 * showing the form. While the form is open, the button, up-down and property-grid handlers edit
 * the table directly and then re-run UpdateLayout. On close, the saved header and auto-resize
 * settings are written back. Any result other than OK reloads the snapshot to roll back the edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;
using System.Drawing;
using System.Drawing.Design;

namespace Janus.Windows.GridEX.Design
{
	/// <exclude />
	[EditorBrowsable(EditorBrowsableState.Never)]
    internal class JNSN : Form 
    {
        internal JNSN()
        {
            this.InitializeComponent();
            columnSetsView.c(new EventHandler(ColumnSetsView_Changed));
        }

        protected override void Dispose(bool disposing) 
        {
            if (disposing && components != null) 
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Captioned "Add Column Set"; its Click, like addColumnSetButton's, runs
        /// AddColumnSetButton_Click.
        /// </summary>
        private Button clearColumnSetsButton;
        private Button addColumnSetButton;
        private JNSM columnSetsView;
        private Label columnsLabel;
        private Label columnSetsLabel;
        private Panel propertiesPanel;
        private Label selectedLabel;
        private Panel optionsPanel;
        private NumericUpDown columnSetRowCountUpDown;
        private Label columnSetRowCountLabel;
        private Label propertiesLabel;
        private NumericUpDown columnSetHeaderLinesUpDown;
        private Label columnSetHeaderLinesLabel;
        private NumericUpDown headerLinesUpDown;
        private Label headerLinesLabel;
        private ComboBox columnSetHeadersComboBox;
        private ComboBox columnHeadersComboBox;
        private Label columnSetHeadersLabel;
        private Label columnHeadersLabel;
        private Button removeButton;
        private Button removeAllButton;
        private JNSAW columnsList;
        private Button okButton;
        private Button cancelButton;
        private PropertyGrid propertyGrid;
        private GridEXTable table;
        private GridEX grid;
        /// <summary>
        /// Holds the header visibility the user picks; it starts as the table's own value and
        /// reaches the table only after the dialog closes.
        /// </summary>
        private InheritableBoolean columnHeaders;
        private InheritableBoolean columnSetHeaders;

        private System.ComponentModel.Container components = null;

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JNSN));
            this.columnSetsView = new JNSM();
            this.columnsList = new JNSAW();
            this.clearColumnSetsButton = new Button();
            this.addColumnSetButton = new Button();
            this.columnsLabel = new Label();
            this.columnSetsLabel = new Label();
            this.propertiesPanel = new Panel();
            this.propertyGrid = new PropertyGrid();
            this.propertiesLabel = new Label();
            this.selectedLabel = new Label();
            this.optionsPanel = new Panel();
            this.columnHeadersLabel = new Label();
            this.columnSetHeadersLabel = new Label();
            this.columnHeadersComboBox = new ComboBox();
            this.columnSetHeadersComboBox = new ComboBox();
            this.headerLinesUpDown = new NumericUpDown();
            this.headerLinesLabel = new Label();
            this.columnSetHeaderLinesUpDown = new NumericUpDown();
            this.columnSetHeaderLinesLabel = new Label();
            this.columnSetRowCountUpDown = new NumericUpDown();
            this.columnSetRowCountLabel = new Label();
            this.removeButton = new Button();
            this.removeAllButton = new Button();
            this.okButton = new Button();
            this.cancelButton = new Button();

            this.propertiesPanel.SuspendLayout();
            this.optionsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.headerLinesUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnSetHeaderLinesUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnSetRowCountUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // jsnmColumnSets
            // 
            this.columnSetsView.AllowDrop = true;
            this.columnSetsView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.columnSetsView.Location = new System.Drawing.Point(160, 64);
            this.columnSetsView.Name = "jsnmColumnSets";
            this.columnSetsView.Size = new System.Drawing.Size(400, 120);
            this.columnSetsView.TabIndex = 0;
            this.columnSetsView.a(new EventHandler(this.ColumnSetsView_SelectionChanged));

            // 
            // jsnpColumns
            // 
            this.columnsList.AllowDrop = true;
            this.columnsList.a((GridEXTable)null);
            this.columnsList.b(0);
            this.columnsList.Location = new System.Drawing.Point(8, 64);
            this.columnsList.Name = "jsnpColumns";
            this.columnsList.a(8);
            this.columnsList.Size = new System.Drawing.Size(144, 120);
            this.columnsList.TabIndex = 7;

            // 
            // jsnbAddColumnSet
            // 
            this.clearColumnSetsButton.Location = new System.Drawing.Point(216, 8);
            this.clearColumnSetsButton.Name = "jsnbAddColumnSet";
            this.clearColumnSetsButton.Size = new System.Drawing.Size(104, 24);
            this.clearColumnSetsButton.TabIndex = 1;
            this.clearColumnSetsButton.Text = "Add Column Set";
            this.clearColumnSetsButton.Click += new System.EventHandler(this.AddColumnSetButton_Click);

            // 
            // jsnbAddColumn
            // 
            this.addColumnSetButton.Location = new System.Drawing.Point(8, 8);
            this.addColumnSetButton.Name = "jsnbAddColumn";
            this.addColumnSetButton.Size = new System.Drawing.Size(96, 24);
            this.addColumnSetButton.TabIndex = 2;
            this.addColumnSetButton.Text = "Add Column";
            this.addColumnSetButton.Click += new System.EventHandler(this.AddColumnSetButton_Click);

            // 
            // jsnlColumns
            // 
            this.columnsLabel.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.columnsLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.columnsLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.columnsLabel.Location = new System.Drawing.Point(8, 40);
            this.columnsLabel.Name = "jsnlColumns";
            this.columnsLabel.Size = new System.Drawing.Size(144, 24);
            this.columnsLabel.TabIndex = 8;
            this.columnsLabel.Text = " Available Columns";
            this.columnsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // 
            // jsnlColumnSets
            // 
            this.columnSetsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.columnSetsLabel.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.columnSetsLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.columnSetsLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.columnSetsLabel.Location = new System.Drawing.Point(160, 40);
            this.columnSetsLabel.Name = "jsnlColumnSets";
            this.columnSetsLabel.Size = new System.Drawing.Size(400, 24);
            this.columnSetsLabel.TabIndex = 9;
            this.columnSetsLabel.Text = " All Column Sets";
            this.columnSetsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // 
            // jsntAppearancePanel
            // 
            this.propertiesPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.propertiesPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.propertyGrid,
																				 this.propertiesLabel,
																				 this.selectedLabel,
																				 this.optionsPanel});
            this.propertiesPanel.Location = new System.Drawing.Point(8, 192);
            this.propertiesPanel.Name = "jsntAppearancePanel";
            this.propertiesPanel.Size = new System.Drawing.Size(552, 160);
            this.propertiesPanel.TabIndex = 11;

            // 
            // jsnpPropertyGrid
            // 
            this.propertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.propertyGrid.CommandsVisibleIfAvailable = true;
            this.propertyGrid.HelpVisible = false;
            this.propertyGrid.LargeButtons = false;
            this.propertyGrid.LineColor = System.Drawing.SystemColors.Control;
            this.propertyGrid.Location = new System.Drawing.Point(224, 24);
            this.propertyGrid.Name = "jsnpPropertyGrid";
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.propertyGrid.Size = new System.Drawing.Size(328, 136);
            this.propertyGrid.TabIndex = 18;
            this.propertyGrid.Text = "jsnpPropertyGrid";
            this.propertyGrid.ToolbarVisible = false;
            this.propertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
            this.propertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
            this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PropertyGrid_PropertyValueChanged);

            // 
            // jsnlProperties
            // 
            this.propertiesLabel.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.propertiesLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.propertiesLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.propertiesLabel.Name = "jsnlProperties";
            this.propertiesLabel.Size = new System.Drawing.Size(216, 24);
            this.propertiesLabel.TabIndex = 17;
            this.propertiesLabel.Text = " Column Header Properties";
            this.propertiesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // 
            // jsnlSelected
            // 
            this.selectedLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.selectedLabel.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.selectedLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.selectedLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.selectedLabel.Location = new System.Drawing.Point(224, 0);
            this.selectedLabel.Name = "jsnlSelected";
            this.selectedLabel.Size = new System.Drawing.Size(328, 24);
            this.selectedLabel.TabIndex = 15;
            this.selectedLabel.Text = " Nothing selected";
            this.selectedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // 
            // jsnpColumnOptions
            // 
            this.optionsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left));
            this.optionsPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.optionsPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																			 this.columnHeadersLabel,
																			 this.columnSetHeadersLabel,
																			 this.columnHeadersComboBox,
																			 this.columnSetHeadersComboBox,
																			 this.headerLinesUpDown,
																			 this.headerLinesLabel,
																			 this.columnSetHeaderLinesUpDown,
																			 this.columnSetHeaderLinesLabel,
																			 this.columnSetRowCountUpDown,
																			 this.columnSetRowCountLabel});
            this.optionsPanel.Location = new System.Drawing.Point(0, 24);
            this.optionsPanel.Name = "jsnpColumnOptions";
            this.optionsPanel.Size = new System.Drawing.Size(216, 136);
            this.optionsPanel.TabIndex = 16;

            // 
            // jsnlFilterBarRowHeight
            // 
            this.columnHeadersLabel.AutoSize = true;
            this.columnHeadersLabel.Location = new System.Drawing.Point(8, 115);
            this.columnHeadersLabel.Name = "jsnlFilterBarRowHeight";
            this.columnHeadersLabel.Size = new System.Drawing.Size(87, 14);
            this.columnHeadersLabel.TabIndex = 24;
            this.columnHeadersLabel.Text = "FilterBar rows:";

            // 
            // jsnlColumnSetHeaderVisible
            // 
            this.columnSetHeadersLabel.AutoSize = true;
            this.columnSetHeadersLabel.Location = new System.Drawing.Point(8, 88);
            this.columnSetHeadersLabel.Name = "jsnlColumnSetHeaderVisible";
            this.columnSetHeadersLabel.Size = new System.Drawing.Size(103, 14);
            this.columnSetHeadersLabel.TabIndex = 23;
            this.columnSetHeadersLabel.Text = " ColumnSet Headers";

            // 
            // jsncbtFilterBarRowHeight
            // 
            this.columnHeadersComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.columnHeadersComboBox.Location = new System.Drawing.Point(128, 112);
            this.columnHeadersComboBox.Name = "jsncbtFilterBarRowHeight";
            this.columnHeadersComboBox.Size = new System.Drawing.Size(80, 21);
            this.columnHeadersComboBox.TabIndex = 22;
            this.columnHeadersComboBox.SelectedIndexChanged += new System.EventHandler(this.ColumnHeadersComboBox_SelectedIndexChanged);

            // 
            // jsncbtColumnSetHeaderVisible
            // 
            this.columnSetHeadersComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.columnSetHeadersComboBox.Location = new System.Drawing.Point(128, 85);
            this.columnSetHeadersComboBox.Name = "jsncbtColumnSetHeaderVisible";
            this.columnSetHeadersComboBox.Size = new System.Drawing.Size(80, 21);
            this.columnSetHeadersComboBox.TabIndex = 21;
            this.columnSetHeadersComboBox.SelectedIndexChanged += new System.EventHandler(this.ColumnSetHeadersComboBox_SelectedIndexChanged);

            // 
            // jsnntFilterBarRowHeight
            // 
            this.headerLinesUpDown.Location = new System.Drawing.Point(128, 58);
            this.headerLinesUpDown.Maximum = new System.Decimal(new int[] {
															   256,
															   0,
															   0,
															   0});
            this.headerLinesUpDown.Minimum = new System.Decimal(new int[] {
															   1,
															   0,
															   0,
															   0});
            this.headerLinesUpDown.Name = "jsnntFilterBarRowHeight";
            this.headerLinesUpDown.Size = new System.Drawing.Size(80, 21);
            this.headerLinesUpDown.TabIndex = 20;
            this.headerLinesUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.headerLinesUpDown.Value = new System.Decimal(new int[] {
															 1,
															 0,
															 0,
															 0});
            this.headerLinesUpDown.ValueChanged += new EventHandler(this.HeaderLinesUpDown_ValueChanged);

            // 
            // jsnlHeaderRows
            // 
            this.headerLinesLabel.AutoSize = true;
            this.headerLinesLabel.Location = new System.Drawing.Point(8, 61);
            this.headerLinesLabel.Name = "jsnlHeaderRows";
            this.headerLinesLabel.Size = new System.Drawing.Size(70, 14);
            this.headerLinesLabel.TabIndex = 19;
            this.headerLinesLabel.Text = "Header rows:";

            // 
            // jsnntColumnSetRowHeaderLines
            // 
            this.columnSetHeaderLinesUpDown.Location = new System.Drawing.Point(128, 31);
            this.columnSetHeaderLinesUpDown.Maximum = new System.Decimal(new int[] {
															   256,
															   0,
															   0,
															   0});
            this.columnSetHeaderLinesUpDown.Minimum = new System.Decimal(new int[] {
															   1,
															   0,
															   0,
															   0});
            this.columnSetHeaderLinesUpDown.Name = "jsnntColumnSetRowHeaderLines";
            this.columnSetHeaderLinesUpDown.Size = new System.Drawing.Size(80, 21);
            this.columnSetHeaderLinesUpDown.TabIndex = 18;
            this.columnSetHeaderLinesUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnSetHeaderLinesUpDown.Value = new System.Decimal(new int[] {
															 1,
															 0,
															 0,
															 0});
            this.columnSetHeaderLinesUpDown.ValueChanged += new EventHandler(this.ColumnSetHeaderLinesUpDown_ValueChanged);

            // 
            // jsnlColumnSetRowHeaderLines
            // 
            this.columnSetHeaderLinesLabel.AutoSize = true;
            this.columnSetHeaderLinesLabel.Location = new System.Drawing.Point(8, 34);
            this.columnSetHeaderLinesLabel.Name = "jsnlColumnSetRowHeaderLines";
            this.columnSetHeaderLinesLabel.Size = new System.Drawing.Size(123, 14);
            this.columnSetHeaderLinesLabel.TabIndex = 17;
            this.columnSetHeaderLinesLabel.Text = "ColumnSet headers:";

            // 
            // jsnntColumnSetRowCount
            // 
            this.columnSetRowCountUpDown.Location = new System.Drawing.Point(128, 4);
            this.columnSetRowCountUpDown.Maximum = new System.Decimal(new int[] {
															   256,
															   0,
															   0,
															   0});
            this.columnSetRowCountUpDown.Minimum = new System.Decimal(new int[] {
															   1,
															   0,
															   0,
															   0});
            this.columnSetRowCountUpDown.Name = "jsnntColumnSetRowCount";
            this.columnSetRowCountUpDown.Size = new System.Drawing.Size(80, 21);
            this.columnSetRowCountUpDown.TabIndex = 16;
            this.columnSetRowCountUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnSetRowCountUpDown.Value = new System.Decimal(new int[] {
															 1,
															 0,
															 0,
															 0});
            this.columnSetRowCountUpDown.ValueChanged += new EventHandler(this.ColumnSetRowCountUpDown_ValueChanged);

            // 
            // jsnlColumnSetRowCount
            // 
            this.columnSetRowCountLabel.AutoSize = true;
            this.columnSetRowCountLabel.Location = new System.Drawing.Point(8, 7);
            this.columnSetRowCountLabel.Name = "jsnlColumnSetRowCount";
            this.columnSetRowCountLabel.Size = new System.Drawing.Size(113, 14);
            this.columnSetRowCountLabel.TabIndex = 15;
            this.columnSetRowCountLabel.Text = "ColumnSetRowCount:";

            // 
            // jsnrColumnSets
            // 
            this.removeButton.Enabled = false;
            this.removeButton.Location = new System.Drawing.Point(112, 8);
            this.removeButton.Name = "jsnrColumnSets";
            this.removeButton.Size = new System.Drawing.Size(96, 24);
            this.removeButton.TabIndex = 12;
            this.removeButton.Text = "Remo&ve >>";
            this.removeButton.Click += new System.EventHandler(this.RemoveButton_Click);

            // 
            // jsnrClearColumnSet
            // 
            this.removeAllButton.Location = new System.Drawing.Point(328, 8);
            this.removeAllButton.Name = "jsnrClearColumnSet";
            this.removeAllButton.Size = new System.Drawing.Size(104, 24);
            this.removeAllButton.TabIndex = 13;
            this.removeAllButton.Text = "Re&move All >>";
            this.removeAllButton.Click += new System.EventHandler(this.RemoveAllButton_Click);

            // 
            // jsnbOk
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(395, 357);
            this.okButton.Name = "jsnbOk";
            this.okButton.Size = new System.Drawing.Size(80, 24);
            this.okButton.TabIndex = 14;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);

            // 
            // jsnbCancel
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(479, 357);
            this.cancelButton.Name = "jsnbCancel";
            this.cancelButton.Size = new System.Drawing.Size(80, 24);
            this.cancelButton.TabIndex = 15;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);

            // 
            // JSN
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(564, 386);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.cancelButton,
                                                                          this.okButton,
                                                                          this.removeAllButton,
                                                                          this.removeButton,
                                                                          this.propertiesPanel,
                                                                          this.columnSetsLabel,
                                                                          this.columnsLabel,
                                                                          this.addColumnSetButton,
                                                                          this.clearColumnSetsButton,
                                                                          this.columnSetsView,
                                                                          this.columnsList});
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JSN";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Column Set Editor";
            this.Load += new System.EventHandler(this.JNSN_Load);
            this.propertiesPanel.ResumeLayout(false);
            this.optionsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.headerLinesUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnSetHeaderLinesUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnSetRowCountUpDown)).EndInit();
            this.ResumeLayout(false);

        }

        // EDITOR

        private void AddColumnSetButton_Click(object o, EventArgs p) 
        {
            // The set is added to the table before being passed to the view, and UpdateLayout runs
            // last so the form fits the view's new height.
            GridEXColumnSet csa = table.ColumnSets.Add();
            columnSetsView.a((object)csa);
            columnSetsView.a();
            this.UpdateLayout();
        }

        internal DialogResult a(GridEX gridEX, GridEXTable gexTable) 
        {
            // The layout is saved before any setting is changed; Position is reset to 0 so
            // LoadLayoutFile can read it from the start after a cancel.
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            gridEX.SaveLayoutFile(ms);
            ms.Position = 0;
            
            table = gexTable;
            CellLayoutMode clm = gexTable.CellLayoutMode;
            gexTable.CellLayoutMode = CellLayoutMode.UseColumnSets;

            bool columnAutoSize = gridEX.ColumnAutoResize;
            gridEX.ColumnAutoResize = false;
            columnHeaders = gexTable.ColumnHeaders;
            columnSetHeaders = gexTable.ColumnSetHeaders;
            // Both header kinds are forced on while editing; the user's choices stay in the fields
            // and are restored after ShowDialog returns.
            gexTable.ColumnHeaders = InheritableBoolean.True;
            gexTable.ColumnSetHeaders = InheritableBoolean.True;

            grid = gridEX;
            
            // table must be assigned before this point, because setting Value can raise
            // ValueChanged, whose handlers write to table. A value outside 1 to 256 makes
            // NumericUpDown throw ArgumentOutOfRangeException.
            columnSetRowCountUpDown.Value = gexTable.ColumnSetRowCount;
            columnSetHeaderLinesUpDown.Value = gexTable.ColumnSetHeaderLines;
            headerLinesUpDown.Value = gexTable.HeaderLines;

            columnHeadersComboBox.Items.Clear();
            columnHeadersComboBox.Items.Add(InheritableBoolean.Default);
            columnHeadersComboBox.Items.Add(InheritableBoolean.True);
            columnHeadersComboBox.Items.Add(InheritableBoolean.False);

            columnSetHeadersComboBox.Items.Add(InheritableBoolean.Default);
            columnSetHeadersComboBox.Items.Add(InheritableBoolean.True);
            columnSetHeadersComboBox.Items.Add(InheritableBoolean.False);

            // Setting SelectedItem raises SelectedIndexChanged, which writes the same values back
            // into the fields.
            columnHeadersComboBox.SelectedItem = columnHeaders;
            columnSetHeadersComboBox.SelectedItem = columnSetHeaders;

            columnSetsView.a(gridEX, gexTable);
            columnSetsView.ThemedAreas = gridEX.ThemedAreas;
            columnsList.a(true);
            columnsList.a(gridEX);
            columnsList.a(gexTable);
            columnsList.a(columnSetsView);
            columnsList.a(6);
            this.UpdateLayout();
            ShowDialog();
            // These restores run for every result, so the forced headers and disabled auto-resize
            // do not outlast the dialog.
            gexTable.ColumnHeaders = columnHeaders;
            gexTable.ColumnSetHeaders = columnSetHeaders;
            grid.ColumnAutoResize = columnAutoSize;
            if (this.DialogResult == DialogResult.OK) 
            {
                gexTable.CellLayoutMode = CellLayoutMode.UseColumnSets;
            }
            else 
            {
                // Any other result, including closing from the title bar, reloads the snapshot.
                grid.LoadLayoutFile(ms);
            }
            
            ms.Close();
            ms = null;
          
            return this.DialogResult;
        }

        private void UpdateLayout()
        {
            // The view is never made shorter than columnsList. Example: a returned height of 80 is
            // raised to 120. The panel then moves to 64+120+4 = 188, and the client height becomes
            // 188+160+30 = 378.
            Size csmSize = ((ScrollableBase)columnSetsView).a(new Size(columnSetsView.ClientSize.Width,columnSetsView.e()));
            if(csmSize.Height < columnsList.Height)
            {
                columnSetsView.Height = columnsList.Height;
            }
            else
            {
                columnSetsView.Height = csmSize.Height;
            }

             propertiesPanel.Top = columnSetsView.Bottom+4;
            // The extra 30 pixels leave room for the OK and Cancel buttons, which are anchored to
            // the bottom and follow the new height.
            this.ClientSize = new System.Drawing.Size(this.ClientSize.Width,propertiesPanel.Bottom+30);

        }
        /// <summary>Override for the OnResize method.</summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.UpdateLayout();
        }
        private void JNSN_Load(object o, System.EventArgs p)
        {

        }

        private void ColumnSetsView_Changed(object o, EventArgs p) 
        {
            columnsList.k();
            columnsList.f();
        }

        private void ColumnSetsView_SelectionChanged(object o, EventArgs p) 
        {
            object o2 = null;
            bool enabled = true;
            // The selection decides what the property grid edits: a column set directly, a column
            // through a JNSO wrapper, or nothing, in which case Remove is disabled.
            if (columnSetsView.c() is GridEXColumnSet)
            {
                GridEXColumnSet cs = (GridEXColumnSet) columnSetsView.c();
                selectedLabel.Text = " ColumnSet[" + cs.Index + "] Key=\"" + cs.Key + "\"";
                o2 = cs;
            }
            else if (columnSetsView.c() is GridEXColumn)
            {
                GridEXColumn col = (GridEXColumn) columnSetsView.c();
                selectedLabel.Text = " Column[" + col.bio + "] Key=\"" + col.Key + "\"";
                o2 = new JNSO(col);
            }
            else
            {
                enabled = false;
                selectedLabel.Text = " Nothing selected";
                o2 = null;
            }
            propertyGrid.SelectedObject = o2;
            removeButton.Enabled = enabled;
        }

        private void PropertyGrid_PropertyValueChanged(object o, PropertyValueChangedEventArgs p) 
        {
            // The add, remove and up-down handlers make this same parameterless call after they
            // change the table.
            columnSetsView.a();
        }

        private void ColumnSetRowCountUpDown_ValueChanged(object o, EventArgs p) 
        {
            // The decimal cast keeps its range because the control is limited to 1 to 256.
            int newValue = (int) columnSetRowCountUpDown.Value;
            table.ColumnSetRowCount = newValue;
            columnSetsView.a();
            this.UpdateLayout();
        }

        private void ClearColumnSetsButton_Click(object o, EventArgs p) 
        {
            table.ColumnSets.Clear();
            columnSetsView.a((object)null);
            columnSetsView.a();
            columnSetsView.a((object)null);
            this.UpdateLayout();

        }

        private void ColumnSetHeaderLinesUpDown_ValueChanged(object o, EventArgs p) 
        {
            table.ColumnSetHeaderLines = (int) columnSetHeaderLinesUpDown.Value;
            columnSetsView.a();
            this.UpdateLayout();
        }

        private void HeaderLinesUpDown_ValueChanged(object o, EventArgs p) 
        {
            table.HeaderLines = (int) headerLinesUpDown.Value;
            columnSetsView.a();
            this.UpdateLayout();
        }

        private void RemoveButton_Click(object o, EventArgs p) 
        {
            // Exceptions are shown in a message box, so they do not escape the click handler and
            // the dialog stays open.
            try 
            {
                if (columnSetsView.c() is GridEXColumnSet) 
                {
                    table.ColumnSets.Remove((GridEXColumnSet) columnSetsView.c());
                }
                else if (columnSetsView.c() is GridEXColumn) 
                {
                    GridEXColumn col = (GridEXColumn) columnSetsView.c();
                    // The column is removed from the set in its bkj, not from the table.
                    col.bkj.Remove(col);
                    columnsList.f();
                }
                columnSetsView.a();
                columnSetsView.a((object)null);
            }
            catch (Exception ex) 
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void RemoveAllButton_Click(object o, EventArgs p) 
        {
            // Each column with a set in bkj is taken out of it; the sets themselves stay in the
            // table, possibly empty.
            foreach (GridEXColumn col in table.Columns) 
            {
                GridEXColumnSet cs = col.bkj;
                if (cs != null) 
                {
                    cs .Remove(col);
                }
            }
            columnsList.f();
            columnSetsView.a();
            this.UpdateLayout();
            columnSetsView.a((object)null);
        }

        private void OkButton_Click(object o, EventArgs p) 
        {
            // The same value is written again from the field after ShowDialog returns.
            table.ColumnSetHeaders = (InheritableBoolean) columnSetHeadersComboBox.SelectedItem;
            this.Close();
        }

        private void CancelButton_Click(object o, EventArgs p) 
        {
            this.Close();
        }

        private void ColumnSetHeadersComboBox_SelectedIndexChanged(object o, EventArgs p) 
        {
            // Only the field changes here; the table keeps True until the dialog closes.
            this.columnSetHeaders = (InheritableBoolean) columnSetHeadersComboBox.SelectedItem;
        }

        private void ColumnHeadersComboBox_SelectedIndexChanged(object o, EventArgs p) 
        {
            this.columnHeaders = (InheritableBoolean) columnHeadersComboBox.SelectedItem;
        }
    }
}
