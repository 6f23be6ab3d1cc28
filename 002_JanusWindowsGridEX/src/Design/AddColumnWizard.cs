/*
 * Builds one new GridEXColumn for a table through a two-step modal dialog. AddColumn creates the
 * column and fills the combos, then shows the form; every control handler writes its change
 * straight into the shared column field. Step one picks a bound, unbound or selector column, and
 * the Next button copies the column's current type, edit type and caption into step two before
 * swapping panels. The same button then closes the dialog with OK. The updating flag keeps the
 * combo handlers from writing back while step two is being loaded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// Wizard to add a new column.
	/// </summary>
	internal class AddColumnWizard : Form
	{
		#region private variables

        private RadioButton optBoundColumn;
        private RadioButton optUnboundColumn;
        private RadioButton optSelector;
        private Button btnOK;
        private Label lblDataMember;
        private ComboBox cboDataMember;
        private Label lblEditType;
        private ComboBox cboEditType;
        private Label lblColumnType;
        private TextBox txtCaption;
        private ComboBox cboColumnType;
        private Label lblCaption;
		private CheckBox chkUseHeaderSelector;
		private Panel panelStep1;
		private TextBox txtKey;
		private Label lblKey;
		private Panel panelStep2;
		private Button btnCancel;
		private Label label1;
		private Label label2;
		private CheckBox chkVisible;
		/// <summary>
		/// The column being built. It is created in AddColumn before the dialog is shown, and every
		/// handler writes into it.
		/// </summary>
		private GridEXColumn column;
		/// <summary>
		/// True only while btnOK_Click loads the step-two combos, so their SelectedIndexChanged
		/// handlers leave the column alone.
		/// </summary>
		private bool updating = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Finalize
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion


		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.optBoundColumn = new RadioButton();
			this.optUnboundColumn = new RadioButton();
			this.optSelector = new RadioButton();
			this.btnOK = new Button();
			this.lblDataMember = new Label();
			this.cboDataMember = new ComboBox();
			this.lblEditType = new Label();
			this.cboEditType = new ComboBox();
			this.lblColumnType = new Label();
			this.txtCaption = new TextBox();
			this.cboColumnType = new ComboBox();
			this.lblCaption = new Label();
			this.panelStep1 = new Panel();
			this.label1 = new Label();
			this.txtKey = new TextBox();
			this.lblKey = new Label();
			this.chkUseHeaderSelector = new CheckBox();
			this.panelStep2 = new Panel();
			this.chkVisible = new CheckBox();
			this.label2 = new Label();
			this.btnCancel = new Button();
			this.panelStep1.SuspendLayout();
			this.panelStep2.SuspendLayout();
			this.SuspendLayout();
			this.optBoundColumn.Checked = true;
			this.optBoundColumn.Location = new Point(23, 33);
			this.optBoundColumn.Name = "optBoundColumn";
			this.optBoundColumn.Size = new Size(111, 24);
			this.optBoundColumn.TabIndex = 0;
			this.optBoundColumn.TabStop = true;
			this.optBoundColumn.Text = "Bound Column";
			this.optBoundColumn.CheckedChanged += new System.EventHandler(this.optBoundColumn_CheckedChanged);
			this.optUnboundColumn.Location = new Point(23, 57);
			this.optUnboundColumn.Name = "optUnboundColumn";
			this.optUnboundColumn.Size = new Size(111, 24);
			this.optUnboundColumn.TabIndex = 1;
			this.optUnboundColumn.Text = "Unbound Column";
			this.optUnboundColumn.CheckedChanged += new System.EventHandler(this.optUnboundColumn_CheckedChanged);
			this.optSelector.Location = new Point(23, 81);
			this.optSelector.Name = "optSelector";
			this.optSelector.Size = new Size(111, 24);
			this.optSelector.TabIndex = 2;
			this.optSelector.Text = "Selector Column";
			this.optSelector.CheckedChanged += new System.EventHandler(this.optSelector_CheckedChanged);
			this.btnOK.Location = new Point(216, 120);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(80, 24);
			this.btnOK.TabIndex = 10;
			this.btnOK.Text = "Next ->";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.lblDataMember.Location = new Point(142, 37);
			this.lblDataMember.Name = "lblDataMember";
			this.lblDataMember.Size = new Size(80, 16);
			this.lblDataMember.TabIndex = 1;
			this.lblDataMember.Text = "DataMember:";
			this.cboDataMember.ItemHeight = 13;
			this.cboDataMember.Location = new Point(223, 37);
			this.cboDataMember.Name = "cboDataMember";
			this.cboDataMember.Size = new Size(143, 21);
			this.cboDataMember.TabIndex = 2;
			this.cboDataMember.TextChanged += new System.EventHandler(this.cboDataMember_TextChanged);
			this.cboDataMember.SelectedIndexChanged += new System.EventHandler(this.cboDataMember_SelectedIndexChanged);
			this.lblEditType.Location = new Point(16, 82);
			this.lblEditType.Name = "lblEditType";
			this.lblEditType.Size = new Size(80, 16);
			this.lblEditType.TabIndex = 4;
			this.lblEditType.Text = "&EditType:";
			this.cboEditType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboEditType.ItemHeight = 13;
			this.cboEditType.Location = new Point(104, 80);
			this.cboEditType.Name = "cboEditType";
			this.cboEditType.Size = new Size(184, 21);
			this.cboEditType.TabIndex = 5;
			this.cboEditType.SelectedIndexChanged += new System.EventHandler(this.cboEditType_SelectedIndexChanged);
			this.lblColumnType.Location = new Point(16, 58);
			this.lblColumnType.Name = "lblColumnType";
			this.lblColumnType.Size = new Size(80, 16);
			this.lblColumnType.TabIndex = 2;
			this.lblColumnType.Text = "Column&Type:";
			this.txtCaption.Location = new Point(104, 32);
			this.txtCaption.Name = "txtCaption";
			this.txtCaption.Size = new Size(272, 21);
			this.txtCaption.TabIndex = 1;
			this.txtCaption.Text = "";
			this.txtCaption.TextChanged += new System.EventHandler(this.txtCaption_TextChanged);
			this.cboColumnType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboColumnType.ItemHeight = 13;
			this.cboColumnType.Location = new Point(104, 56);
			this.cboColumnType.Name = "cboColumnType";
			this.cboColumnType.Size = new Size(184, 21);
			this.cboColumnType.TabIndex = 3;
			this.cboColumnType.SelectedIndexChanged += new System.EventHandler(this.cboColumnType_SelectedIndexChanged);
			this.lblCaption.Location = new Point(16, 34);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new Size(48, 16);
			this.lblCaption.TabIndex = 0;
			this.lblCaption.Text = "&Caption:";
			this.panelStep1.Controls.AddRange(new Control[] {
																			   this.label1,
																			   this.txtKey,
																			   this.lblKey,
																			   this.chkUseHeaderSelector,
																			   this.optUnboundColumn,
																			   this.optSelector,
																			   this.optBoundColumn,
																			   this.cboDataMember,
																			   this.lblDataMember});
			this.panelStep1.Location = new Point(8, 0);
			this.panelStep1.Name = "panelStep1";
			this.panelStep1.Size = new Size(376, 112);
			this.panelStep1.TabIndex = 17;
			this.label1.Location = new Point(7, 9);
			this.label1.Name = "label1";
			this.label1.Size = new Size(368, 24);
			this.label1.TabIndex = 7;
			this.label1.Text = "Choose what kind of column you want to add.";
			this.txtKey.Location = new Point(189, 61);
			this.txtKey.Name = "txtKey";
			this.txtKey.Size = new Size(177, 21);
			this.txtKey.TabIndex = 3;
			this.txtKey.Text = "";
			this.txtKey.Visible = false;
			this.txtKey.TextChanged += new System.EventHandler(this.txtKey_TextChanged);
			this.lblKey.Location = new Point(142, 61);
			this.lblKey.Name = "lblKey";
			this.lblKey.Size = new Size(40, 16);
			this.lblKey.TabIndex = 2;
			this.lblKey.Text = "Key:";
			this.lblKey.Visible = false;
			this.chkUseHeaderSelector.CheckAlign = ContentAlignment.MiddleRight;
			this.chkUseHeaderSelector.Checked = true;
			this.chkUseHeaderSelector.CheckState = CheckState.Checked;
			this.chkUseHeaderSelector.Location = new Point(142, 85);
			this.chkUseHeaderSelector.Name = "chkUseHeaderSelector";
			this.chkUseHeaderSelector.Size = new Size(144, 24);
			this.chkUseHeaderSelector.TabIndex = 3;
			this.chkUseHeaderSelector.Text = "Use Header Selector";
			this.chkUseHeaderSelector.Visible = false;
			this.chkUseHeaderSelector.CheckedChanged += new System.EventHandler(this.chkUseHeaderSelector_CheckedChanged);
			this.panelStep2.Controls.AddRange(new Control[] {
																			   this.chkVisible,
																			   this.label2,
																			   this.txtCaption,
																			   this.lblCaption,
																			   this.cboColumnType,
																			   this.lblColumnType,
																			   this.cboEditType,
																			   this.lblEditType});
			this.panelStep2.Location = new Point(8, 0);
			this.panelStep2.Name = "panelStep2";
			this.panelStep2.Size = new Size(384, 112);
			this.panelStep2.TabIndex = 20;
			this.panelStep2.Visible = false;
			this.chkVisible.CheckAlign = ContentAlignment.MiddleRight;
			this.chkVisible.Checked = true;
			this.chkVisible.CheckState = CheckState.Checked;
			this.chkVisible.Location = new Point(304, 80);
			this.chkVisible.Name = "checkBox1";
			this.chkVisible.Size = new Size(72, 16);
			this.chkVisible.TabIndex = 7;
			this.chkVisible.Text = "Visible";
			this.chkVisible.CheckedChanged += new System.EventHandler(this.chkVisible_CheckedChanged);
			this.label2.Location = new Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new Size(328, 16);
			this.label2.TabIndex = 6;
			this.label2.Text = "Column Properties:";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(304, 120);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(80, 24);
			this.btnCancel.TabIndex = 21;
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new Size(5, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(394, 152);
			this.ControlBox = false;
			this.Controls.AddRange(new Control[] {
																			  this.btnCancel,
																			  this.btnOK,
																			  this.panelStep1,
																			  this.panelStep2});
			this.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));

			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddColumnWizard";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Add Column";
			this.panelStep1.ResumeLayout(false);
			this.panelStep2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region events
        /// <summary>
        /// Returns the configured column when the dialog closes with OK, or null on Cancel. The
        /// table's Columns is attached before the dialog is shown.
        /// </summary>
        internal GridEXColumn AddColumn(GridEXTable table, string key, Form owner)
        {
            // Overrides the CenterScreen position set in InitializeComponent so the dialog centres
            // on the owner.
            this.StartPosition = FormStartPosition.CenterParent;
            this.column = new GridEXColumn();
            this.column.Key = key;
            this.column.Columns = table.Columns;
            this.txtKey.Text = key;
            this.FillDataMembers(table);
            this.FillEnumCombo(this.cboColumnType, typeof(ColumnType), this.column.ColumnType);
            this.FillEnumCombo(this.cboEditType, typeof(EditType), this.column.EditType); 
            // Drop-down grids get neither an edit-type choice nor the selector option.
            if (table.GridEX is GridEXDropDown)
            {
                this.lblEditType.Visible = false;
                this.cboEditType.Visible = false;
                this.optSelector.Visible = false;
            }
            if (ShowDialog(owner) == DialogResult.OK)
            {
                // Selector columns are given a fixed width of 20 whatever else was set.
                if( this.column.ActAsSelector)
                    this.column.Width = 20;
                return this.column;
            }
            else return null;
        }
        private void FillDataMembers(GridEXTable table)
        {
            this.cboDataMember.Items.Clear();
            // Items are the PropertyDescriptor objects themselves, so the list shows their Name
            // while the handlers can still read their PropertyType.
            this.cboDataMember.DisplayMember = "Name"; 
            PropertyDescriptor[] properties = table.c(false);
            foreach (PropertyDescriptor property in properties)
            {
                this.cboDataMember.Items.Add(property);
            }
        }
        private void FillEnumCombo(ComboBox combo, Type enumType, object selectedValue)
        {
            combo.Items.Clear();
            Array values = Enum.GetValues(enumType);
            foreach (Object value in values)
            {
                combo.Items.Add(value);
            }
            // Preselects the entry equal to the column's current enum value.
            combo.SelectedItem = selectedValue;
        }
        private void optBoundColumn_CheckedChanged(object sender, System.EventArgs e)
        {
            this.cboDataMember.Visible = this.optBoundColumn.Checked;
            this.lblDataMember.Visible = this.optBoundColumn.Checked;
            if (this.optBoundColumn.Checked)
            {
                this.column.Bound = true;
                // Re-applies whatever data member text is already in the combo, so Key, Caption
                // and types follow that field again after switching back from another option.
                this.cboDataMember_TextChanged(null, EventArgs.Empty);
            }

        }
        private void optSelector_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.optSelector.Checked)
            {
                // The Key is not restored when this option is unchecked. The bound or unbound
                // handler that fires next sets it again.
                this.column.Key = "Selector";
                this.column.FormatString = "";
            }
            this.chkUseHeaderSelector.Visible = this.optSelector.Checked;
            this.column.ActAsSelector = this.optSelector.Checked;
            // A selector column skips step two, so the button reads OK at once.
            this.UpdateOKButtonText();
        }
        private void optUnboundColumn_CheckedChanged(object sender, System.EventArgs e)
        {
            this.lblKey.Visible = this.optUnboundColumn.Checked;
            this.txtKey.Visible = this.optUnboundColumn.Checked;
            if (this.optUnboundColumn.Checked)
            {
                this.column.Bound = false;
                this.column.ColumnType = ColumnType.Text;
                this.column.EditType = EditType.TextBox;
                this.column.FormatString = "";
                // Re-applies the typed key so Key and Caption match the text box.
                this.txtKey_TextChanged(null, EventArgs.Empty);
            }

        }
        private void cboDataMember_TextChanged(object sender, System.EventArgs e)
        {
            // Free text that matches no item only sets DataMember, Key and Caption, and the
            // earlier types stay. An exact match on a listed Name also picks types from the
            // property's type. For example, a DateTime field gets Text with format "d" and a
            // CalendarCombo editor, and a byte[] field gets BoundImage with NoEdit.
            if (this.optBoundColumn.Checked)
            {
                this.column.DataMember = this.cboDataMember.Text;
                this.column.Key = this.column.DataMember;
                this.column.Caption = this.column.DataMember;
                int index = this.cboDataMember.FindStringExact(this.cboDataMember.Text);
                if (index != -1)
                {
                    PropertyDescriptor property = (PropertyDescriptor)this.cboDataMember.Items[index];
                    if (property.PropertyType == typeof(byte[]))
                    {
                        this.column.ColumnType = ColumnType.BoundImage;
                        this.column.EditType = EditType.NoEdit;
                        this.column.FormatString = "";
                    }
                    else if (property.PropertyType == typeof(System.DateTime))
                    {
                        this.column.ColumnType = ColumnType.Text;
                        this.column.FormatString = "d";
                        this.column.EditType = EditType.CalendarCombo;
                    }
                    else if (property.PropertyType == typeof(bool))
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
                }
            }
        }
        private void chkUseHeaderSelector_CheckedChanged(object sender, System.EventArgs e)
        {
            this.column.UseHeaderSelector = this.chkUseHeaderSelector.Checked;
        }
        private void UpdateOKButtonText()
        {
            // The button label is what btnOK_Click uses to tell the final step from the first.
            if (this.panelStep2.Visible || this.optSelector.Checked == true)
            {
                this.btnOK.Text = "OK";
            }
            else this.btnOK.Text = "Next ->";
        }
        private void txtKey_TextChanged(object sender, System.EventArgs e)
        {
            if (this.optUnboundColumn.Checked)
            {
                this.column.Key = this.txtKey.Text;
                this.column.Caption = this.txtKey.Text;
            }
        }

        /// <summary>
        /// Picking from the list goes through the same logic as typing.
        /// </summary>
        private void cboDataMember_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            cboDataMember_TextChanged(sender, e);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // The label decides the action: "OK" closes the dialog, while "Next ->" moves to step
            // two.
            if (this.btnOK.Text == "OK")
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // Without this flag, loading cboColumnType would run its handler, whose default
                // branch resets the edit type. A DateTime field's CalendarCombo would then become
                // TextBox.
                this.updating = true;
                this.cboColumnType.SelectedItem = this.column.ColumnType;
                this.cboEditType.SelectedItem = this.column.EditType;
                this.updating = false;
                // Set after the flag is cleared. txtCaption_TextChanged only writes the same
                // caption back.
                this.txtCaption.Text = this.column.Caption;
                this.btnOK.Text = "OK";

                // Both panels sit at the same location, so hiding one and showing the other
                // switches the step.
                this.panelStep1.Visible = false;
                this.panelStep2.Visible = true;
                this.txtCaption.Focus();
            }
        }

        private void cboColumnType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!this.updating)
            {
                // SelectedItem can be null when no item is selected, and then nothing is changed.
                if (cboColumnType.SelectedItem != null)
                {
                    ColumnType columnType = (ColumnType)this.cboColumnType.SelectedItem;
                    this.column.ColumnType = columnType;
                    // A user change of column type also resets the edit type. Image, BoundImage
                    // and Link get NoEdit, CheckBox gets CheckBox, and anything else gets TextBox.
                    // Setting cboEditType fires its own handler, which stores that value in the
                    // column.
                    switch (columnType)
                    {
                        case ColumnType.Image:
                        case ColumnType.BoundImage:
                        case ColumnType.Link:
                            this.cboEditType.SelectedItem = EditType.NoEdit;
                            break;
                        case ColumnType.CheckBox:
                            this.cboEditType.SelectedItem = EditType.CheckBox;
                            break;
                        default:
                            this.cboEditType.SelectedItem = EditType.TextBox;
                            break;
                    }
                }
            }
        }

        private void cboEditType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!this.updating)
            {
                // The cast assumes an item is selected. The list holds only EditType values,
                // filled by FillEnumCombo.
                this.column.EditType = (EditType)this.cboEditType.SelectedItem;
            }
        }

        private void txtCaption_TextChanged(object sender, System.EventArgs e)
        {
            this.column.Caption = this.txtCaption.Text;
        }

        private void chkVisible_CheckedChanged(object sender, System.EventArgs e)
        {
            this.column.Visible = this.chkVisible.Checked;
        }
        #endregion
	}
}
