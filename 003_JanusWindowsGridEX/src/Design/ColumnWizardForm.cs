/*
 * Runs a modal two-step wizard that builds one new grid column for a parent table and returns it,
 * or null if the user cancels. ShowWizard creates the column, fills the combo boxes from enum
 * values and the table's properties, shows the step-0 data panel and opens the dialog. Control
 * event handlers write each choice straight into the shared column field. EnsureControlsVisible
 * then recomputes which controls show and which steps are reachable. Choosing a data field also
 * picks a default column type, edit type, format and caption from the property's type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;
using System.Resources;
using Janus.Data;

namespace Janus.Windows.GridEX.Design
{
	internal class ColumnWizardForm : Form
	{
		private GridEXColumn column;
		/// <summary>
		/// -1 means no step panel is shown yet, so the first ActiveStep assignment of 0 counts as a
		/// change and shows the data panel.
		/// </summary>
		private int activeStep = -1;
		private GridEXTable table;
		/// <summary>
		/// Records which MultipleValues setting the data-member list was last loaded for, so
		/// EnsureProperties reloads the list only when that setting changes.
		/// </summary>
		private bool multipleValues;
		private System.ComponentModel.IContainer components;
		private Panel pnlData;
		private RadioButton optSelector;
		private RadioButton optBoundMultipleValue;
		private RadioButton optBoundValue;
		private Label lblDataDescription;
		private Button btnPrevious;
		private Button btnNext;
		private Button btnOK;
		private Button btnCancel;
		private CheckBox chkShowSelector;
		private Panel pnlLayout;
		private Label lblBoundMode;
		private ComboBox cboBoundMode;
		private TextBox txtKey;
		private Label lblKey;
		private Label lblDataMember;
		private ComboBox cboDataMember;
		private ComboBox cboMultipleValueDataMember;
		private Label lblMultipleValueDataMember;
		private CheckBox chkVisible;
		private Label lblLayoutDescription;
		private TextBox txtCaption;
		private Label lblCaption;
		private ComboBox cboColumnType;
		private Label lblColumnType;
		private ComboBox cboEditType;
		private Label lblEditType;
		internal ColumnWizardForm()
		{
			InitializeComponent();
		}
		private void Form1_Load(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// On OK the edited column is returned; a selector column is given width 20 and every
		/// column takes its visibility from the Visible checkbox. On Cancel the method returns
		/// null.
		/// </summary>
		internal GridEXColumn ShowWizard(GridEXTable parentTable, string key, Form owner)
		{
			this.StartPosition = FormStartPosition.CenterParent;
			this.column = new GridEXColumn();
			this.column.Key = key;
			this.column.SetCollection(parentTable.Columns);
			this.txtKey.Text = key;
			// This runs while this.table is still null, which forces EnsureProperties to load the
			// data-member list on this first call.
			this.EnsureProperties(parentTable);
			this.table = parentTable;
			// The bound-mode combo is seeded with Bound before EnsureControlsVisible runs, because
			// that method casts SelectedItem to the enum and needs an item selected.
			Init(this.cboBoundMode, typeof(ColumnBoundMode), ColumnBoundMode.Bound);
			this.EnsureControlsVisible();
			this.ActiveStep = 0;
			Init(this.cboBoundMode, typeof(ColumnBoundMode), this.column.BoundMode);
			Init(this.cboEditType, typeof(EditType), this.column.EditType);
			Init(this.cboColumnType, typeof(ColumnType), this.column.ColumnType);
			if (this.table.GridEX is GridEXDropDown)
			{
				this.lblEditType.Visible = false;
				this.cboEditType.Visible = false;
				this.optSelector.Visible = false;
			}
			this.ActiveStep = 0;
			if (this.ShowDialog(owner) == DialogResult.OK)
			{
				if (this.column.ActAsSelector)
				{
					this.column.Width = 20;
				}
				this.column.Visible = this.chkVisible.Checked;
				return this.column;
			}
			return null;
		}
		/// <summary>
		/// Fills the combo with every value of the enum in declaration order and then selects the
		/// given value.
		/// </summary>
		private static void Init(ComboBox combo, Type enumType, object selectedValue)
		{
			combo.Items.Clear();
			Array values = Enum.GetValues(enumType);
			foreach (object value in values)
			{
				combo.Items.Add(value);
			}
			combo.SelectedItem = selectedValue;
		}
		private void Option_CheckedChanged(object sender, EventArgs e)
		{
			this.EnsureControlsVisible();
		}
		/// <summary>
		/// Copies the radio-button and bound-mode choices into the column, then sets visibility.
		/// The key box shows only for a non-bound, non-selector column, and the data-field combo
		/// only for a bound, non-selector one.
		/// </summary>
		private void EnsureControlsVisible()
		{
			this.EnsureProperties(this.table);
			this.column.ActAsSelector = this.optSelector.Checked;
			this.column.MultipleValues = this.optBoundMultipleValue.Checked;
			this.column.BoundMode = (ColumnBoundMode)this.cboBoundMode.SelectedItem;
			this.chkShowSelector.Visible = this.column.ActAsSelector;
			this.lblBoundMode.Visible = !this.column.ActAsSelector;
			this.cboBoundMode.Visible = !this.column.ActAsSelector;
			this.lblKey.Visible = this.column.BoundMode != ColumnBoundMode.Bound && !this.column.ActAsSelector;
			this.txtKey.Visible = this.column.BoundMode != ColumnBoundMode.Bound && !this.column.ActAsSelector;
			this.lblDataMember.Visible = this.column.BoundMode == ColumnBoundMode.Bound && !this.column.ActAsSelector;
			this.cboDataMember.Visible = this.column.BoundMode == ColumnBoundMode.Bound && !this.column.ActAsSelector;
			this.lblMultipleValueDataMember.Visible = this.column.MultipleValues;
			this.cboMultipleValueDataMember.Visible = this.column.MultipleValues;
			this.UpdateNavigationButtons();
		}
		/// <summary>
		/// A selector column has only the data step, so navigation stops at step 0; any other
		/// column also reaches the layout step 1.
		/// </summary>
		private int LastStep
		{
			get
			{
				if (this.column.ActAsSelector)
				{
					return 0;
				}
				return 1;
			}
		}
		private Panel GetStepPanel(int step)
		{
			switch (step)
			{
				case 0:
					return this.pnlData;
				case 1:
					return this.pnlLayout;
			}
			return null;
		}
		private int ActiveStep
		{
			get
			{
				return this.activeStep;
			}
			// Clamps the value to 0..LastStep, hides the old panel and shows the new one. Entering
			// step 1 reloads the caption and type combos from the column, because choosing a data
			// field may have changed them.
			set
			{
				if (value < 0)
				{
					value = 0;
				}
				if (value > this.LastStep)
				{
					value = this.LastStep;
				}
				if (this.activeStep != value)
				{
					if (this.GetStepPanel(this.activeStep) != null)
					{
						this.GetStepPanel(this.activeStep).Visible = false;
					}
					this.activeStep = value;
					if (this.activeStep == 1)
					{
						this.txtCaption.Text = this.column.Caption;
						this.cboEditType.SelectedItem = this.column.EditType;
						this.cboColumnType.SelectedItem = this.column.ColumnType;
					}
					if (this.GetStepPanel(this.activeStep) != null)
					{
						this.GetStepPanel(this.activeStep).Visible = true;
					}
					this.UpdateNavigationButtons();
				}
			}
		}
		private void UpdateNavigationButtons()
		{
			this.btnPrevious.Enabled = this.activeStep > 0;
			this.btnNext.Enabled = this.activeStep < this.LastStep;
		}
		private void EnsureProperties(GridEXTable dataTable)
		{
			// Reloads on the first call or when MultipleValues has flipped since the last load.
			// The two flags passed select single-value or multiple-value properties.
			if (this.table == null || this.column.MultipleValues != this.multipleValues)
			{
				this.multipleValues = this.column.MultipleValues;
				this.cboDataMember.Items.Clear();
				this.cboDataMember.DisplayMember = "Name";
				PropertyDescriptor[] properties = dataTable.GetTableProperties(!this.column.MultipleValues, this.column.MultipleValues);
				if (properties != null)
				{
					foreach (PropertyDescriptor property in properties)
					{
						this.cboDataMember.Items.Add(property);
					}
				}
			}
		}
		private void chkShowSelector_CheckedChanged(object sender, EventArgs e)
		{
			this.column.UseHeaderSelector = this.chkShowSelector.Checked;
		}
		private void cboBoundMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.column.BoundMode = (ColumnBoundMode)this.cboBoundMode.SelectedItem;
			this.EnsureControlsVisible();
		}
		private void cboDataMember_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.cboDataMember_TextChanged(sender, e);
		}
		/// <summary>
		/// Only bound columns take their DataMember and Key from the combo text. A name typed but
		/// not found in the list (index -1) just becomes the caption, and no type defaults are
		/// applied.
		/// </summary>
		private void cboDataMember_TextChanged(object sender, EventArgs e)
		{
			if (this.column.BoundMode == ColumnBoundMode.Bound)
			{
				this.column.DataMember = this.cboDataMember.Text;
				this.column.Key = this.column.DataMember;
				int index = this.cboDataMember.FindStringExact(this.cboDataMember.Text);
				if (index != -1)
				{
					PropertyDescriptor descriptor = (PropertyDescriptor)this.cboDataMember.Items[index];
					// byte[] becomes an image column with no editing. DateTime gets short-date
					// format "d" with a calendar editor. bool gets a checkbox. Anything else is
					// plain text.
					if (descriptor.PropertyType == typeof(byte[]))
					{
						this.column.ColumnType = ColumnType.BoundImage;
						this.column.EditType = EditType.NoEdit;
						this.column.FormatString = "";
					}
					else if (descriptor.PropertyType == typeof(DateTime))
					{
						this.column.ColumnType = ColumnType.Text;
						this.column.FormatString = "d";
						this.column.EditType = EditType.CalendarCombo;
					}
					else if (descriptor.PropertyType == typeof(bool))
					{
						this.column.ColumnType = ColumnType.CheckBox;
						this.column.EditType = EditType.CheckBox;
						this.column.FormatString = "";
					}
					else
					{
						this.column.ColumnType = ColumnType.Text;
						this.column.EditType = EditType.TextBox;
						this.column.FormatString = "";
					}
					if (this.column.MultipleValues)
					{
						this.EnsureChildProperties(descriptor);
					}
					// Puts a space between a digit and an adjacent non-digit, non-space character.
					// For example "Phone2" becomes "Phone 2" and "2Line" becomes "2 Line".
					this.column.Caption = Regex.Replace(descriptor.DisplayName, "(?<=[^\\d\\s])(?=\\d)|(?<=\\d)(?=[^\\d\\s])", " ");
				}
				else
				{
					this.column.Caption = this.column.DataMember;
				}
			}
		}
		/// <summary>
		/// Builds a temporary child table for the chosen property and reads its fields to fill the
		/// multiple-value field list. The table is attached to the parent's ChildTables only around
		/// RetrieveFields and removed afterward.
		/// </summary>
		private void EnsureChildProperties(PropertyDescriptor propertyDescriptor)
		{
			this.cboMultipleValueDataMember.Items.Clear();
			GridEXTable grid = new GridEXTable();
			grid.DataMember = propertyDescriptor.Name;
			this.table.ChildTables.Add(grid);
			grid.RetrieveFields();
			this.table.ChildTables.Remove(grid);
			this.cboMultipleValueDataMember.DisplayMember = "Name";
			foreach (GridEXColumn childColumn in grid.Columns)
			{
				this.cboMultipleValueDataMember.Items.Add(childColumn.DataMember);
			}
		}
		/// <summary>
		/// The bounds check happens here as well as in the ActiveStep setter, so a click at the
		/// first step makes no assignment.
		/// </summary>
		private void btnPrevious_Click(object sender, EventArgs e)
		{
			if (this.ActiveStep > 0)
			{
				this.ActiveStep--;
			}
		}
		private void btnNext_Click(object sender, EventArgs e)
		{
			if (this.ActiveStep < this.LastStep)
			{
				this.ActiveStep++;
			}
		}
		/// <summary>
		/// Setting DialogResult closes the modal dialog and makes ShowDialog in ShowWizard return
		/// this value.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
		private void txtCaption_TextChanged(object sender, EventArgs e)
		{
			this.column.Caption = this.txtCaption.Text;
		}
		private void cboColumnType_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.column.ColumnType = (ColumnType)this.cboColumnType.SelectedItem;
		}
		private void cboEditType_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.column.EditType = (EditType)this.cboEditType.SelectedItem;
		}
		private void chkVisible_CheckedChanged(object sender, EventArgs e)
		{
			this.column.Visible = this.chkVisible.Visible;
		}
		private void cboMultipleValueDataMember_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.column.MultipleValueDataMember = this.cboMultipleValueDataMember.Text;
		}
		private void txtKey_TextChanged(object sender, EventArgs e)
		{
			this.column.Key = this.txtKey.Text;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Both step panels sit at the same location and start hidden, and the ActiveStep setter
		/// shows one at a time. The multiple-value combo routes TextChanged to its selection
		/// handler, so typed text is also stored.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlData = new System.Windows.Forms.Panel();
			this.cboMultipleValueDataMember = new System.Windows.Forms.ComboBox();
			this.lblMultipleValueDataMember = new System.Windows.Forms.Label();
			this.lblDataDescription = new System.Windows.Forms.Label();
			this.lblDataMember = new System.Windows.Forms.Label();
			this.optSelector = new System.Windows.Forms.RadioButton();
			this.cboDataMember = new System.Windows.Forms.ComboBox();
			this.optBoundMultipleValue = new System.Windows.Forms.RadioButton();
			this.txtKey = new System.Windows.Forms.TextBox();
			this.optBoundValue = new System.Windows.Forms.RadioButton();
			this.lblKey = new System.Windows.Forms.Label();
			this.chkShowSelector = new System.Windows.Forms.CheckBox();
			this.lblBoundMode = new System.Windows.Forms.Label();
			this.cboBoundMode = new System.Windows.Forms.ComboBox();
			this.btnPrevious = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.pnlLayout = new System.Windows.Forms.Panel();
			this.chkVisible = new System.Windows.Forms.CheckBox();
			this.lblLayoutDescription = new System.Windows.Forms.Label();
			this.txtCaption = new System.Windows.Forms.TextBox();
			this.lblCaption = new System.Windows.Forms.Label();
			this.cboColumnType = new System.Windows.Forms.ComboBox();
			this.lblColumnType = new System.Windows.Forms.Label();
			this.cboEditType = new System.Windows.Forms.ComboBox();
			this.lblEditType = new System.Windows.Forms.Label();
			this.pnlData.SuspendLayout();
			this.pnlLayout.SuspendLayout();
			this.SuspendLayout();
			this.pnlData.Controls.Add(this.cboMultipleValueDataMember);
			this.pnlData.Controls.Add(this.lblMultipleValueDataMember);
			this.pnlData.Controls.Add(this.lblDataDescription);
			this.pnlData.Controls.Add(this.lblDataMember);
			this.pnlData.Controls.Add(this.optSelector);
			this.pnlData.Controls.Add(this.cboDataMember);
			this.pnlData.Controls.Add(this.optBoundMultipleValue);
			this.pnlData.Controls.Add(this.txtKey);
			this.pnlData.Controls.Add(this.optBoundValue);
			this.pnlData.Controls.Add(this.lblKey);
			this.pnlData.Controls.Add(this.chkShowSelector);
			this.pnlData.Controls.Add(this.lblBoundMode);
			this.pnlData.Controls.Add(this.cboBoundMode);
			this.pnlData.Location = new System.Drawing.Point(12, 12);
			this.pnlData.Name = "gbData";
			this.pnlData.Size = new System.Drawing.Size(420, 145);
			this.pnlData.TabIndex = 0;
			this.pnlData.Visible = false;
			this.cboMultipleValueDataMember.FormattingEnabled = true;
			this.cboMultipleValueDataMember.ItemHeight = 13;
			this.cboMultipleValueDataMember.Location = new System.Drawing.Point(226, 112);
			this.cboMultipleValueDataMember.Name = "cboMultipleValueDataMember";
			this.cboMultipleValueDataMember.Size = new System.Drawing.Size(185, 21);
			this.cboMultipleValueDataMember.TabIndex = 17;
			this.cboMultipleValueDataMember.SelectedIndexChanged += new System.EventHandler(this.cboMultipleValueDataMember_SelectedIndexChanged);
			this.cboMultipleValueDataMember.TextChanged += new System.EventHandler(this.cboMultipleValueDataMember_SelectedIndexChanged);
			this.lblMultipleValueDataMember.Location = new System.Drawing.Point(160, 92);
			this.lblMultipleValueDataMember.Name = "lblMultipleValueDataMember";
			this.lblMultipleValueDataMember.Size = new System.Drawing.Size(171, 17);
			this.lblMultipleValueDataMember.TabIndex = 16;
			this.lblMultipleValueDataMember.Text = "Multiple value &data field:";
			this.lblDataDescription.Location = new System.Drawing.Point(14, 10);
			this.lblDataDescription.Name = "lblDescription";
			this.lblDataDescription.Size = new System.Drawing.Size(368, 24);
			this.lblDataDescription.TabIndex = 8;
			this.lblDataDescription.Text = "If you want to add multiple checkbox column please add the main column, set it to allow multiple values and then add multiple checkbox columns as child columns of the main multiple values column.";
			this.lblDataMember.Location = new System.Drawing.Point(145, 68);
			this.lblDataMember.Name = "lblColumnName";
			this.lblDataMember.Size = new System.Drawing.Size(80, 16);
			this.lblDataMember.TabIndex = 14;
			this.lblDataMember.Text = "&Column name:";
			this.optSelector.AutoSize = true;
			this.optSelector.Location = new System.Drawing.Point(29, 83);
			this.optSelector.Name = "optSelector";
			this.optSelector.Size = new System.Drawing.Size(64, 17);
			this.optSelector.TabIndex = 2;
			this.optSelector.Text = "Selector";
			this.optSelector.UseVisualStyleBackColor = true;
			this.optSelector.CheckedChanged += new System.EventHandler(this.Option_CheckedChanged);
			this.cboDataMember.FormattingEnabled = true;
			this.cboDataMember.ItemHeight = 13;
			this.cboDataMember.Location = new System.Drawing.Point(226, 65);
			this.cboDataMember.Name = "cboDataMember";
			this.cboDataMember.Size = new System.Drawing.Size(185, 21);
			this.cboDataMember.TabIndex = 15;
			this.cboDataMember.SelectedIndexChanged += new System.EventHandler(this.cboDataMember_SelectedIndexChanged);
			this.cboDataMember.TextChanged += new System.EventHandler(this.cboDataMember_TextChanged);
			this.optBoundMultipleValue.AutoSize = true;
			this.optBoundMultipleValue.Location = new System.Drawing.Point(29, 60);
			this.optBoundMultipleValue.Name = "optBoundMultipleValue";
			this.optBoundMultipleValue.Size = new System.Drawing.Size(96, 17);
			this.optBoundMultipleValue.TabIndex = 1;
			this.optBoundMultipleValue.Text = "Bound multiple";
			this.optBoundMultipleValue.UseVisualStyleBackColor = true;
			this.optBoundMultipleValue.CheckedChanged += new System.EventHandler(this.Option_CheckedChanged);
			this.txtKey.Location = new System.Drawing.Point(226, 66);
			this.txtKey.Name = "txtKey";
			this.txtKey.Size = new System.Drawing.Size(185, 20);
			this.txtKey.TabIndex = 13;
			this.txtKey.Visible = false;
			this.txtKey.TextChanged += new System.EventHandler(this.txtKey_TextChanged);
			this.optBoundValue.AutoSize = true;
			this.optBoundValue.Checked = true;
			this.optBoundValue.Location = new System.Drawing.Point(29, 37);
			this.optBoundValue.Name = "optBoundValue";
			this.optBoundValue.Size = new System.Drawing.Size(84, 17);
			this.optBoundValue.TabIndex = 0;
			this.optBoundValue.TabStop = true;
			this.optBoundValue.Text = "Bound value";
			this.optBoundValue.UseVisualStyleBackColor = true;
			this.optBoundValue.CheckedChanged += new System.EventHandler(this.Option_CheckedChanged);
			this.lblKey.Location = new System.Drawing.Point(145, 70);
			this.lblKey.Name = "lblUnboundKey";
			this.lblKey.Size = new System.Drawing.Size(40, 16);
			this.lblKey.TabIndex = 12;
			this.lblKey.Text = "Key: ";
			this.lblKey.Visible = false;
			this.chkShowSelector.AutoSize = true;
			this.chkShowSelector.Checked = true;
			this.chkShowSelector.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkShowSelector.Location = new System.Drawing.Point(148, 92);
			this.chkShowSelector.Name = "chkShowSelector";
			this.chkShowSelector.Size = new System.Drawing.Size(119, 17);
			this.chkShowSelector.TabIndex = 9;
			this.chkShowSelector.Text = "Show checkbox selec&tor";
			this.chkShowSelector.UseVisualStyleBackColor = true;
			this.chkShowSelector.CheckedChanged += new System.EventHandler(this.chkShowSelector_CheckedChanged);
			this.lblBoundMode.Location = new System.Drawing.Point(145, 40);
			this.lblBoundMode.Name = "lblDataMember";
			this.lblBoundMode.Size = new System.Drawing.Size(80, 16);
			this.lblBoundMode.TabIndex = 10;
			this.lblBoundMode.Text = "Data field: ";
			this.lblBoundMode.Visible = false;
			this.cboBoundMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboBoundMode.FormattingEnabled = true;
			this.cboBoundMode.ItemHeight = 13;
			this.cboBoundMode.Location = new System.Drawing.Point(226, 39);
			this.cboBoundMode.Name = "cboBoundMode";
			this.cboBoundMode.Size = new System.Drawing.Size(185, 21);
			this.cboBoundMode.TabIndex = 11;
			this.cboBoundMode.Visible = false;
			this.cboBoundMode.SelectedIndexChanged += new System.EventHandler(this.cboBoundMode_SelectedIndexChanged);
			this.btnPrevious.Enabled = false;
			this.btnPrevious.Location = new System.Drawing.Point(94, 163);
			this.btnPrevious.Name = "btnPrevious";
			this.btnPrevious.Size = new System.Drawing.Size(80, 26);
			this.btnPrevious.TabIndex = 1;
			this.btnPrevious.Text = "< &Previous";
			this.btnPrevious.UseVisualStyleBackColor = true;
			this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
			this.btnNext.Location = new System.Drawing.Point(180, 163);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(80, 26);
			this.btnNext.TabIndex = 2;
			this.btnNext.Text = "&Next >";
			this.btnNext.UseVisualStyleBackColor = true;
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			this.btnOK.Location = new System.Drawing.Point(266, 163);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 26);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.Location = new System.Drawing.Point(352, 163);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 26);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.pnlLayout.Controls.Add(this.chkVisible);
			this.pnlLayout.Controls.Add(this.lblLayoutDescription);
			this.pnlLayout.Controls.Add(this.txtCaption);
			this.pnlLayout.Controls.Add(this.lblCaption);
			this.pnlLayout.Controls.Add(this.cboColumnType);
			this.pnlLayout.Controls.Add(this.lblColumnType);
			this.pnlLayout.Controls.Add(this.cboEditType);
			this.pnlLayout.Controls.Add(this.lblEditType);
			this.pnlLayout.Location = new System.Drawing.Point(12, 12);
			this.pnlLayout.Name = "gbLayout";
			this.pnlLayout.Size = new System.Drawing.Size(420, 145);
			this.pnlLayout.TabIndex = 5;
			this.pnlLayout.Visible = false;
			this.chkVisible.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkVisible.Checked = true;
			this.chkVisible.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkVisible.Location = new System.Drawing.Point(243, 115);
			this.chkVisible.Name = "chkVisible";
			this.chkVisible.Size = new System.Drawing.Size(72, 16);
			this.chkVisible.TabIndex = 15;
			this.chkVisible.Text = "&Visible";
			this.chkVisible.CheckedChanged += new System.EventHandler(this.chkVisible_CheckedChanged);
			this.lblLayoutDescription.Location = new System.Drawing.Point(14, 12);
			this.lblLayoutDescription.Name = "lblDescription";
			this.lblLayoutDescription.Size = new System.Drawing.Size(328, 16);
			this.lblLayoutDescription.TabIndex = 14;
			this.lblLayoutDescription.Text = "Column will have the following layout properties (can be changed later)";
			this.txtCaption.Location = new System.Drawing.Point(131, 34);
			this.txtCaption.Name = "txtCaption";
			this.txtCaption.Size = new System.Drawing.Size(272, 20);
			this.txtCaption.TabIndex = 9;
			this.txtCaption.TextChanged += new System.EventHandler(this.txtCaption_TextChanged);
			this.lblCaption.Location = new System.Drawing.Point(43, 36);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(48, 16);
			this.lblCaption.TabIndex = 8;
			this.lblCaption.Text = "&Caption:";
			this.cboColumnType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboColumnType.FormattingEnabled = true;
			this.cboColumnType.ItemHeight = 13;
			this.cboColumnType.Location = new System.Drawing.Point(131, 58);
			this.cboColumnType.Name = "cboColumnType";
			this.cboColumnType.Size = new System.Drawing.Size(184, 21);
			this.cboColumnType.TabIndex = 11;
			this.cboColumnType.SelectedIndexChanged += new System.EventHandler(this.cboColumnType_SelectedIndexChanged);
			this.lblColumnType.Location = new System.Drawing.Point(43, 60);
			this.lblColumnType.Name = "lblColumnType";
			this.lblColumnType.Size = new System.Drawing.Size(80, 16);
			this.lblColumnType.TabIndex = 10;
			this.lblColumnType.Text = "Column &type:";
			this.cboEditType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboEditType.FormattingEnabled = true;
			this.cboEditType.ItemHeight = 13;
			this.cboEditType.Location = new System.Drawing.Point(131, 82);
			this.cboEditType.Name = "cboEditType";
			this.cboEditType.Size = new System.Drawing.Size(184, 21);
			this.cboEditType.TabIndex = 13;
			this.cboEditType.SelectedIndexChanged += new System.EventHandler(this.cboEditType_SelectedIndexChanged);
			this.lblEditType.Location = new System.Drawing.Point(43, 84);
			this.lblEditType.Name = "lblEditType";
			this.lblEditType.Size = new System.Drawing.Size(80, 16);
			this.lblEditType.TabIndex = 12;
			this.lblEditType.Text = "&Edit type:";
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(438, 198);
			this.ControlBox = false;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnPrevious);
			this.Controls.Add(this.pnlData);
			this.Controls.Add(this.pnlLayout);
			this.Name = "JNSCK";
			this.Text = "GridEX Column Wizard";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.pnlData.ResumeLayout(false);
			this.pnlData.PerformLayout();
			this.pnlLayout.ResumeLayout(false);
			this.pnlLayout.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
