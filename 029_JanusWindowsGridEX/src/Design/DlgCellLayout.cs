/*
 * Edits how a grid table arranges its columns into column sets, in a modal dialog. SetSource saves
 * the whole grid layout to a memory stream. It then switches the table to column-set mode with
 * both header kinds shown, fills the controls from the table and blocks in ShowDialog. While the
 * dialog is open, each control writes straight into the live table and then refreshes the
 * column-set list, and OnColumnSetsChanged resizes the form to fit. After closing, the saved mode
 * and auto-resize settings are put back, along with the header settings as held in
 * oldHeaders/oldFields. On any result other than OK, the saved layout is reloaded, undoing every
 * edit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Janus.Data;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.Design
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class DlgCellLayout : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button bttnAddColumnSet;
		private System.Windows.Forms.Button bttnRemoveColumnSet;
		private RowsList bandsList;
		private System.Windows.Forms.Label lbAvailableColumns;
		private System.Windows.Forms.Label lbTable;
		private System.Windows.Forms.Panel pnButtons;
		private System.Windows.Forms.Label lbProperties;
		private System.Windows.Forms.Label lbTableProperties;
		private System.Windows.Forms.Panel pnDragDrop;
		private System.Windows.Forms.NumericUpDown numRowCount;
		private System.Windows.Forms.Label lbRowCount;
		private System.Windows.Forms.Label lbHeaderLines;
		private System.Windows.Forms.NumericUpDown numHeaderLines;
		private System.Windows.Forms.Label lbColsetHeaderLines;
		private System.Windows.Forms.NumericUpDown numColsetHeaderLines;
		private System.Windows.Forms.Label lbHeaders;
		private System.Windows.Forms.Label lbGroupHeaders;
		private System.Windows.Forms.ComboBox cbHeaders;
		private System.Windows.Forms.ComboBox cbGroupHeaders;
		private System.Windows.Forms.Button bttnRemoveColumnHeader;
		private System.Windows.Forms.Button bttnRemoveAll;
		private Janus.Windows.GridEX.Internal.OutlookDropDown groupsListBar;
		private System.Windows.Forms.Button bttnOk;
		private System.Windows.Forms.Button bttnCancel;
		private System.Windows.Forms.PropertyGrid pgProperties;
		private GridEXTable atable;
		private GridEX grid;
		/// <summary>
		/// oldHeaders and oldFields start as the table's own header settings, and the combo boxes
		/// overwrite them with the user's choice. SetSource writes them back after the dialog
		/// closes, so that restore step is what applies the chosen values.
		/// </summary>
		private InheritableBoolean oldHeaders;
		private InheritableBoolean oldFields;

		internal DlgCellLayout()
		{
			this.InitializeComponent();
			// Subscribed after InitializeComponent because bandsList is only created there.
			bandsList.ColumnsChanged +=new EventHandler(bandsList_ColumnsChanged);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgCellLayout));
			this.bandsList = new RowsList();
			this.groupsListBar = new OutlookDropDown();
			this.bttnAddColumnSet = new System.Windows.Forms.Button();
			this.bttnRemoveColumnSet = new System.Windows.Forms.Button();
			this.lbAvailableColumns = new System.Windows.Forms.Label();
			this.lbTable = new System.Windows.Forms.Label();
			this.lbProperties = new System.Windows.Forms.Label();
			this.lbTableProperties = new System.Windows.Forms.Label();
			this.pnDragDrop = new System.Windows.Forms.Panel();
			this.lbRowCount = new System.Windows.Forms.Label();
			this.numRowCount = new System.Windows.Forms.NumericUpDown();
			this.lbHeaderLines = new System.Windows.Forms.Label();
			this.numHeaderLines = new System.Windows.Forms.NumericUpDown();
			this.numColsetHeaderLines = new System.Windows.Forms.NumericUpDown();
			this.lbColsetHeaderLines = new System.Windows.Forms.Label();
			this.lbHeaders = new System.Windows.Forms.Label();
			this.lbGroupHeaders = new System.Windows.Forms.Label();
			this.cbHeaders = new System.Windows.Forms.ComboBox();
			this.cbGroupHeaders = new System.Windows.Forms.ComboBox();
			this.bttnRemoveColumnHeader = new System.Windows.Forms.Button();
			this.bttnRemoveAll = new System.Windows.Forms.Button();
			this.pnButtons = new System.Windows.Forms.Panel();
			this.bttnOk = new System.Windows.Forms.Button();
			this.bttnCancel = new System.Windows.Forms.Button();
			this.pgProperties = new System.Windows.Forms.PropertyGrid();
			this.pnDragDrop.SuspendLayout();
			this.pnButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numRowCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numHeaderLines)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numColsetHeaderLines)).BeginInit();
			this.SuspendLayout();
			// 
			// bandsList
			// 
			this.bandsList.AllowDrop = true;
			this.bandsList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.bandsList.Location = new System.Drawing.Point(160, 64);
			this.bandsList.Name = "bandsList";
			this.bandsList.ScrollBarWidth = 17;
			this.bandsList.Size = new System.Drawing.Size(400, 120);
			this.bandsList.TabIndex = 0;
			this.bandsList.SelectionChanged += new EventHandler(OnTreeSelectionChanged);
			// 
			// groupsListBar
			// 
			this.groupsListBar.AllowDrop =true;
			this.groupsListBar.SetSource(null);
			this.groupsListBar.SetTopIndex(0);
			this.groupsListBar.Location = new System.Drawing.Point(8, 64);
			this.groupsListBar.Name = "groupsListBar";
			this.groupsListBar.ShowUngroupedColumns(OutlookGroupsColumns.All);
			this.groupsListBar.ScrollBarWidth = 17;
			this.groupsListBar.Size = new System.Drawing.Size(144, 120);
			this.groupsListBar.TabIndex = 7;
			// 
			// bttnAddColumnSet
			// 
			this.bttnAddColumnSet.Location = new System.Drawing.Point(8, 8);
			this.bttnAddColumnSet.Name = "bttnAddColumnSet";
			this.bttnAddColumnSet.Size = new System.Drawing.Size(96, 24);
			this.bttnAddColumnSet.TabIndex = 2;
			this.bttnAddColumnSet.Text = "Add Column Set";
			this.bttnAddColumnSet.Click += new System.EventHandler(this.bttnAddColumnSet_Click);
			// 
			// bttnRemoveColumnSet
			// 
			this.bttnRemoveColumnSet.Location = new System.Drawing.Point(216, 8);
			this.bttnRemoveColumnSet.Name = "bttnRemoveColumnSet";
			this.bttnRemoveColumnSet.Size = new System.Drawing.Size(104, 24);
			this.bttnRemoveColumnSet.TabIndex = 1;
			this.bttnRemoveColumnSet.Text = "Remove Column";
			this.bttnRemoveColumnSet.Click += new System.EventHandler(this.bttnRemoveColumnSet_Click);
			// 
			// lbAvailableColumns
			// 
			this.lbAvailableColumns.BackColor =SystemColors.ActiveCaption;
			this.lbAvailableColumns.Font =new Font(SystemFonts.DialogFont.Name, 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.lbAvailableColumns.ForeColor = SystemColors.ActiveCaptionText;
			this.lbAvailableColumns.Location = new System.Drawing.Point(8, 40);
			this.lbAvailableColumns.Name = "lbAvailableColumns";
			this.lbAvailableColumns.Size = new System.Drawing.Size(144, 24);
			this.lbAvailableColumns.TabIndex = 8;
			this.lbAvailableColumns.Text = "Available Columns";
			this.lbAvailableColumns.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbTable
			// 
			this.lbTable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbTable.BackColor = SystemColors.ActiveCaption;
			this.lbTable.Font =new Font(SystemFonts.DialogFont.Name, 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.lbTable.ForeColor = SystemColors.ActiveCaptionText;
			this.lbTable.Location = new System.Drawing.Point(160, 40);
			this.lbTable.Name = "lbTable";
			this.lbTable.Size = new System.Drawing.Size(400, 24);
			this.lbTable.TabIndex = 9;
			this.lbTable.Text = "Column Sets";
			this.lbTable.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbTableProperties
			// 
			this.lbTableProperties.BackColor = SystemColors.ActiveCaption;
			this.lbTableProperties.Font =new Font(SystemFonts.DialogFont.Name, 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.lbTableProperties.ForeColor = SystemColors.ActiveCaptionText;
			this.lbTableProperties.Location = new System.Drawing.Point(0, 0);
			this.lbTableProperties.Name = "lbTableProperties";
			this.lbTableProperties.Size = new System.Drawing.Size(216, 24);
			this.lbTableProperties.TabIndex = 17;
			this.lbTableProperties.Text = "";
			this.lbTableProperties.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbProperties
			// 
			this.lbProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbProperties.BackColor = SystemColors.ActiveCaption;
			this.lbProperties.Font =new Font(SystemFonts.DialogFont.Name, 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.lbProperties.ForeColor = SystemColors.ActiveCaptionText;
			this.lbProperties.Location = new System.Drawing.Point(224, 0);
			this.lbProperties.Name = "lbProperties";
			this.lbProperties.Size = new System.Drawing.Size(328, 24);
			this.lbProperties.TabIndex = 15;
			this.lbProperties.Text = "Properties";
			this.lbProperties.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pnDragDrop
			// 
			this.pnDragDrop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnDragDrop.Controls.Add(this.pgProperties);
			this.pnDragDrop.Controls.Add(this.lbTableProperties);
			this.pnDragDrop.Controls.Add(this.lbProperties);
			this.pnDragDrop.Controls.Add(this.pnButtons);
			this.pnDragDrop.Location = new System.Drawing.Point(8, 192);
			this.pnDragDrop.Name = "pnDragDrop";
			this.pnDragDrop.Size = new System.Drawing.Size(552, 160);
			this.pnDragDrop.TabIndex = 11;
			// 
			// lbRowCount
			// 
			this.lbRowCount.AutoSize = true;
			this.lbRowCount.Location = new System.Drawing.Point(8, 7);
			this.lbRowCount.Name = "lbRowCount";
			this.lbRowCount.Size = new System.Drawing.Size(112, 13);
			this.lbRowCount.TabIndex = 15;
			this.lbRowCount.Text = "Column Set Lines:";
			// 
			// numRowCount
			// 
			this.numRowCount.Location = new System.Drawing.Point(128, 4);
			this.numRowCount.Maximum = new System.Decimal( new int[] {
																	   256,
																	   0,
																	   0,
																	   0});
			this.numRowCount.Minimum = new decimal(new int[] {
																 1,
																 0,
																 0,
																 0});
			this.numRowCount.Name = "numRowCount";
			this.numRowCount.Size = new System.Drawing.Size(80, 21);
			this.numRowCount.TabIndex = 16;
			this.numRowCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numRowCount.Value = new decimal(new int[] {
															   1,
															   0,
															   0,
															   0});
			this.numRowCount.ValueChanged += new System.EventHandler(this.numRowCount_ValueChanged);
			// 
			// lbHeaderLines
			// 
			this.lbHeaderLines.AutoSize = true;
			this.lbHeaderLines.Location = new System.Drawing.Point(8, 61);
			this.lbHeaderLines.Name = "lbHeaderLines";
			this.lbHeaderLines.Size = new System.Drawing.Size(70, 13);
			this.lbHeaderLines.TabIndex = 19;
			this.lbHeaderLines.Text = "Column Header Lines:";
			// 
			// numHeaderLines
			// 
			this.numHeaderLines.Location = new System.Drawing.Point(128, 58);
			this.numHeaderLines.Maximum = new System.Decimal( new int[] {
																			256,
																			0,
																			0,
																			0});
			this.numHeaderLines.Minimum = new decimal(new int[] {
																	1,
																	0,
																	0,
																	0});
			this.numHeaderLines.Name = "numHeaderLines";
			this.numHeaderLines.Size = new System.Drawing.Size(80, 21);
			this.numHeaderLines.TabIndex = 20;
			this.numHeaderLines.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numHeaderLines.Value = new decimal(new int[] {
																  1,
																  0,
																  0,
																  0});
			this.numHeaderLines.ValueChanged += new System.EventHandler(this.numHeaderLines_ValueChanged);
			// 
			// numColsetHeaderLines
			// 
			this.numColsetHeaderLines.Location = new System.Drawing.Point(128, 31);
			this.numColsetHeaderLines.Maximum = new System.Decimal( new int[] {
																				  256,
																				  0,
																				  0,
																				  0});
			this.numColsetHeaderLines.Minimum = new decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			this.numColsetHeaderLines.Name = "numColsetHeaderLines";
			this.numColsetHeaderLines.Size = new System.Drawing.Size(80, 21);
			this.numColsetHeaderLines.TabIndex = 18;
			this.numColsetHeaderLines.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numColsetHeaderLines.Value = new decimal(new int[] {
																		1,
																		0,
																		0,
																		0});
			this.numColsetHeaderLines.ValueChanged += new System.EventHandler(this.numColsetHeaderLines_ValueChanged);
			// 
			// lbColsetHeaderLines
			// 
			this.lbColsetHeaderLines.AutoSize = true;
			this.lbColsetHeaderLines.Location = new System.Drawing.Point(8, 34);
			this.lbColsetHeaderLines.Name = "lbColsetHeaderLines";
			this.lbColsetHeaderLines.Size = new System.Drawing.Size(121, 13);
			this.lbColsetHeaderLines.TabIndex = 17;
			this.lbColsetHeaderLines.Text = "Column Set Header Lines:";
			// 
			// lbHeaders
			// 
			this.lbHeaders.AutoSize = true;
			this.lbHeaders.Location = new System.Drawing.Point(8, 115);
			this.lbHeaders.Name = "lbHeaders";
			this.lbHeaders.Size = new System.Drawing.Size(86, 13);
			this.lbHeaders.TabIndex = 24;
			this.lbHeaders.Text = "Column Headers:";
			// 
			// lbGroupHeaders
			// 
			this.lbGroupHeaders.AutoSize = true;
			this.lbGroupHeaders.Location = new System.Drawing.Point(8, 88);
			this.lbGroupHeaders.Name = "lbGroupHeaders";
			this.lbGroupHeaders.Size = new System.Drawing.Size(102, 13);
			this.lbGroupHeaders.TabIndex = 23;
			this.lbGroupHeaders.Text = "Column Set Headers:";
			// 
			// cbHeaders
			// 
			this.cbHeaders.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbHeaders.Location = new System.Drawing.Point(128, 112);
			this.cbHeaders.Name = "cbHeaders";
			this.cbHeaders.Size = new System.Drawing.Size(80, 21);
			this.cbHeaders.TabIndex = 22;
			this.cbHeaders.SelectedIndexChanged += new System.EventHandler(this.cbHeaders_SelectedIndexChanged);
			// 
			// cbGroupHeaders
			// 
			this.cbGroupHeaders.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbGroupHeaders.Location = new System.Drawing.Point(128, 85);
			this.cbGroupHeaders.Name = "cbGroupHeaders";
			this.cbGroupHeaders.Size = new System.Drawing.Size(80, 21);
			this.cbGroupHeaders.TabIndex = 21;
			this.cbGroupHeaders.SelectedIndexChanged += new System.EventHandler(this.cbGroupHeaders_SelectedIndexChanged);
			// 
			// bttnRemoveColumnHeader
			// 
			this.bttnRemoveColumnHeader.Enabled = false;
			this.bttnRemoveColumnHeader.Location = new System.Drawing.Point(112, 8);
			this.bttnRemoveColumnHeader.Name = "bttnRemoveColumnHeader";
			this.bttnRemoveColumnHeader.Size = new System.Drawing.Size(96, 24);
			this.bttnRemoveColumnHeader.TabIndex = 12;
			this.bttnRemoveColumnHeader.Text = "Remove Column";
			this.bttnRemoveColumnHeader.Click += new System.EventHandler(this.bttnRemoveColumnHeader_Click);
			// 
			// bttnRemoveAll
			// 
			this.bttnRemoveAll.Location = new System.Drawing.Point(328, 8);
			this.bttnRemoveAll.Name = "bttnRemoveAll";
			this.bttnRemoveAll.Size = new System.Drawing.Size(104, 24);
			this.bttnRemoveAll.TabIndex = 13;
			this.bttnRemoveAll.Text = "Remove All";
			this.bttnRemoveAll.Click += new System.EventHandler(this.bttnRemoveAll_Click);
			// 
			// pnButtons
			// 
			this.pnButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)));
			this.pnButtons.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnButtons.Controls.Add(this.lbHeaders);
			this.pnButtons.Controls.Add(this.lbGroupHeaders);
			this.pnButtons.Controls.Add(this.cbHeaders);
			this.pnButtons.Controls.Add(this.cbGroupHeaders);
			this.pnButtons.Controls.Add(this.numHeaderLines);
			this.pnButtons.Controls.Add(this.lbHeaderLines);
			this.pnButtons.Controls.Add(this.numColsetHeaderLines);
			this.pnButtons.Controls.Add(this.lbColsetHeaderLines);
			this.pnButtons.Controls.Add(this.numRowCount);
			this.pnButtons.Controls.Add(this.lbRowCount);
			this.pnButtons.Location = new System.Drawing.Point(0, 24);
			this.pnButtons.Name = "pnButtons";
			this.pnButtons.Size = new System.Drawing.Size(216, 136);
			this.pnButtons.TabIndex = 16;
			// 
			// bttnOk
			// 
			this.bttnOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.bttnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bttnOk.Location = new System.Drawing.Point(395, 357);
			this.bttnOk.Name = "bttnOk";
			this.bttnOk.Size = new System.Drawing.Size(80, 24);
			this.bttnOk.TabIndex = 14;
			this.bttnOk.Text = "OK";
			this.bttnOk.Click += new System.EventHandler(this.bttnOK_Click);
			// 
			// bttnCancel
			// 
			this.bttnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.bttnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bttnCancel.Location = new System.Drawing.Point(479, 357);
			this.bttnCancel.Name = "bttnCancel";
			this.bttnCancel.Size = new System.Drawing.Size(80, 24);
			this.bttnCancel.TabIndex = 15;
			this.bttnCancel.Text = "Cancel";
			this.bttnCancel.Click += new System.EventHandler(this.bttnCancel_Click);
			// 
			// pgProperties
			// 
			this.pgProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pgProperties.HelpVisible = false;
			this.pgProperties.LineColor = System.Drawing.SystemColors.Control;
			this.pgProperties.Location = new System.Drawing.Point(224, 24);
			this.pgProperties.Name = "pgProperties";
			this.pgProperties.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.pgProperties.Size = new System.Drawing.Size(328, 136);
			this.pgProperties.TabIndex = 18;
			this.pgProperties.ToolbarVisible = false;
			this.pgProperties.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgProperties_PropertyValueChanged);
			// 
			// DlgCellLayout
			// 
			this.AcceptButton = this.bttnOk;
			this.CancelButton = this.bttnCancel;
			this.ClientSize = new System.Drawing.Size(564, 386);
			this.Controls.Add(this.bttnCancel);
			this.Controls.Add(this.bttnOk);
			this.Controls.Add(this.bttnRemoveAll);
			this.Controls.Add(this.bttnRemoveColumnHeader);
			this.Controls.Add(this.pnDragDrop);
			this.Controls.Add(this.lbTable);
			this.Controls.Add(this.lbAvailableColumns);
			this.Controls.Add(this.bttnAddColumnSet);
			this.Controls.Add(this.bttnRemoveColumnSet);
			this.Controls.Add(this.bandsList);
			this.Controls.Add(this.groupsListBar);
			this.Font = new System.Drawing.Font(SystemFonts.DialogFont.Name, 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgCellLayout";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Column Sets Designer";
			this.Load += new System.EventHandler(this.DlgColumnsMembers_Load);
			this.pnDragDrop.ResumeLayout(false);
			this.pnButtons.ResumeLayout(false);
			this.pnButtons.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numRowCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numHeaderLines)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numColsetHeaderLines)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Adds an empty column set and selects it so its properties appear in the grid, then
		/// refreshes the list and resizes the form.
		/// </summary>
		private void bttnAddColumnSet_Click(object sender, System.EventArgs e)
		{
			GridEXColumnSet colSet = atable.ColumnSets.Add(new GridEXColumnSet());
			bandsList.SelectedRow = colSet;
			bandsList.RefreshList();
			OnColumnSetsChanged();
		}

		/// <summary>
		/// Returns the dialog's result and blocks until the user closes it. The table is forced to
		/// UseColumnSets with both header flags True only while the dialog is shown.
		/// </summary>
		internal DialogResult SetSource(GridEX grid, GridEXTable tbl)
		{
			// Backup the layout.
			MemoryStream ms = new MemoryStream();
			// Snapshot taken before anything is changed; rewinding to position 0 lets
			// LoadLayoutFile read it from the start.
			grid.SaveLayoutFile(ms);
			ms.Position = 0;

			this.atable = tbl;
			CellLayoutMode oldCellLayoutMode = tbl.CellLayoutMode;
			tbl.CellLayoutMode = CellLayoutMode.UseColumnSets;
			bool oldautoresize = grid.ColumnAutoResize;
			grid.ColumnAutoResize = false;
			this.oldHeaders = tbl.ColumnHeaders;
			this.oldFields = tbl.ColumnSetHeaders;
			tbl.ColumnHeaders = InheritableBoolean.True;
			tbl.ColumnSetHeaders = InheritableBoolean.True;
			this.grid = grid;
			this.numRowCount.Value = tbl.ColumnSetRowCount;
			this.numColsetHeaderLines.Value = tbl.ColumnSetHeaderLines;
			this.numHeaderLines.Value = tbl.HeaderLines;

			this.cbHeaders.Items.Clear();
			this.cbHeaders.Items.Add(InheritableBoolean.Default);
			this.cbHeaders.Items.Add(InheritableBoolean.True);
			this.cbHeaders.Items.Add(InheritableBoolean.False);
			this.cbGroupHeaders.Items.Add(InheritableBoolean.Default);
			this.cbGroupHeaders.Items.Add(InheritableBoolean.True);
			this.cbGroupHeaders.Items.Add(InheritableBoolean.False);
			// Setting SelectedItem raises SelectedIndexChanged, whose handlers write the same
			// value back into oldHeaders/oldFields.
			this.cbHeaders.SelectedItem = oldHeaders;
			this.cbGroupHeaders.SelectedItem = oldFields;

			this.bandsList.SetHierarchy(grid, tbl);
			this.bandsList.ThemedAreas = grid.ThemedAreas;

			// The available-columns bar shares the grid, the table and bandsList, and lists only
			// columns not yet placed in a column set.
			this.groupsListBar.SetDesignMode(true);
			this.groupsListBar.SetGrid(grid);
			this.groupsListBar.SetSource(tbl);
			this.groupsListBar.SetGridColumnControl(this.bandsList);
			this.groupsListBar.ShowUngroupedColumns(OutlookGroupsColumns.Ungrouped);

			OnColumnSetsChanged();
		
			ShowDialog();

			// These restores run whatever the result; the header values come from the fields the
			// combo boxes may have changed.
			tbl.CellLayoutMode = oldCellLayoutMode;
			tbl.ColumnHeaders = this.oldHeaders;
			tbl.ColumnSetHeaders = this.oldFields;
			grid.ColumnAutoResize = oldautoresize;
			
			// On OK the table stays in column-set mode even if it used another mode before.
			if (DialogResult == DialogResult.OK)
			{
				tbl.CellLayoutMode = CellLayoutMode.UseColumnSets;
			}
			else
			{
				// Any other result reloads the snapshot, discarding all edits made through the
				// dialog.
				grid.LoadLayoutFile(ms);
			}
			ms.Close();
			ms = null;
			
			return DialogResult;
		}

		/// <summary>
		/// Sizes bandsList to its preferred height for its current width, but never shorter than
		/// groupsListBar. For example, with groupsListBar at 120 and a preferred height of 90,
		/// bandsList gets 120. The lower panel then sits 4 pixels below it, and the form grows to
		/// the panel bottom plus 30.
		/// </summary>
		void OnColumnSetsChanged()
		{
			Size size = this.bandsList.CalculatePreferredSize(new Size(this.bandsList.ClientSize.Width, this.bandsList.ContentSize));

			if (size.Height < this.groupsListBar.Height)
				this.bandsList.Height = this.groupsListBar.Height;
			else
				this.bandsList.Height = size.Height;

			this.pnDragDrop.Top = this.bandsList.Bottom + 4;
			this.ClientSize = new Size(this.ClientSize.Width, this.pnDragDrop.Bottom + 30);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			OnColumnSetsChanged();
		}

		private void DlgColumnsMembers_Load(object sender, System.EventArgs e)
		{
			
		}

		private void bandsList_ColumnsChanged( object sender, EventArgs e)
		{ 
			this.groupsListBar.RefreshGroups();
			this.groupsListBar.RefreshObjectList();
		}

		/// <summary>
		/// A column is wrapped in ColumnsListItem before going to the property grid, while a column
		/// set is shown directly. The remove button is enabled only while one of these two is
		/// selected.
		/// </summary>
		private void OnTreeSelectionChanged(object sender, System.EventArgs e)
		{
			object o;
			bool enabled = true;
			if (bandsList.SelectedRow is GridEXColumnSet)
			{
				GridEXColumnSet bs = (GridEXColumnSet)this.bandsList.SelectedRow;
				lbProperties.Text = "Column Set "+bs.Index+" ("+bs.Key+")";
				o = bs;
			}
			else if (bandsList.SelectedRow is GridEXColumn)
			{
				GridEXColumn col = (GridEXColumn)this.bandsList.SelectedRow;
				lbProperties.Text = "Column "+col.Index+" ("+col.Key+")";
				o = new ColumnsListItem(col);
			}
			else
			{
				enabled = false;
				lbProperties.Text = "Properties";
				o = null;
			}
			this.pgProperties.SelectedObject = o;
			this.bttnRemoveColumnHeader.Enabled = enabled;
		}

		/// <summary>
		/// Refreshes the list so values edited in the property grid show at once.
		/// </summary>
		private void pgProperties_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			this.bandsList.RefreshList();
		}

		/// <summary>
		/// The control's range of 1 to 256 keeps the cast to int exact.
		/// </summary>
		private void numRowCount_ValueChanged(object sender, System.EventArgs e)
		{
			int rows = (int)this.numRowCount.Value;
			this.atable.ColumnSetRowCount = rows;
			this.bandsList.RefreshList();
			OnColumnSetsChanged();
		}

		/// <summary>
		/// Clears every column set of the table, not just the selected one.
		/// </summary>
		private void bttnRemoveColumnSet_Click(object sender, System.EventArgs e)
		{
			this.atable.ColumnSets.Clear();
			bandsList.SelectedRow=null;
			bandsList.RefreshList();
			bandsList.SelectedRow=null;
			OnColumnSetsChanged();
		}

		private void numColsetHeaderLines_ValueChanged(object sender, System.EventArgs e)
		{
			atable.ColumnSetHeaderLines = (int)numColsetHeaderLines.Value;
			bandsList.RefreshList();
			OnColumnSetsChanged();
		}

		private void numHeaderLines_ValueChanged(object sender, System.EventArgs e)
		{
			atable.HeaderLines = (int)numHeaderLines.Value;
			bandsList.RefreshList();
			OnColumnSetsChanged();
		}

		/// <summary>
		/// Removes only the selected item. A removed column is taken out of its column set, and the
		/// available list is refreshed so it shows there again. Any exception is shown in a message
		/// box instead of escaping the click handler.
		/// </summary>
		private void bttnRemoveColumnHeader_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (this.bandsList.SelectedRow is GridEXColumnSet)
				{
					this.atable.ColumnSets.Remove((GridEXColumnSet)this.bandsList.SelectedRow);
				}
				else if (this.bandsList.SelectedRow is GridEXColumn)
				{
					GridEXColumn gridEXColumn = (GridEXColumn) this.bandsList.SelectedRow;
					gridEXColumn.ColumnSet.Remove(gridEXColumn);
					this.groupsListBar.RefreshObjectList();
				}
				bandsList.RefreshList();
				bandsList.SelectedRow = null;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Takes every column out of its column set but keeps the sets themselves.
		/// </summary>
		private void bttnRemoveAll_Click(object sender, System.EventArgs e)
		{
			foreach (GridEXColumn col in this.atable.Columns)
			{
				if (col.ColumnSet != null)
				{
					col.ColumnSet.Remove(col);
				}
			}
			this.groupsListBar.RefreshObjectList();
			bandsList.RefreshList();
			OnColumnSetsChanged();
			bandsList.SelectedRow = null;
		}

		/// <summary>
		/// Writes the chosen column-set header value into the table before closing.
		/// </summary>
		private void bttnOK_Click(object sender, System.EventArgs e)
		{
			atable.ColumnSetHeaders = (InheritableBoolean)cbGroupHeaders.SelectedItem;
			Close();
		}

		private void bttnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Records the choice; SetSource applies it when restoring after the dialog closes.
		/// </summary>
		private void cbGroupHeaders_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.oldFields = (InheritableBoolean) this.cbGroupHeaders.SelectedItem;
		}

		/// <summary>
		/// Same as above for column headers, applied to ColumnHeaders after the dialog closes.
		/// </summary>
		private void cbHeaders_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.oldHeaders = (InheritableBoolean) this.cbHeaders.SelectedItem;
		}
	}
}
