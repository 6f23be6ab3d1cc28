/*
 * Design-time dialogs for building grid columns, plus a helper that sets up text formatting for
 * painting column set headers. SelectColumnsForm is a fixed Ok/Cancel dialog that passes its
 * RootTable and Columns straight through to an embedded JNSZ control; the caller sets them, shows
 * the dialog, then reads Columns back. GridEXColumnForm is a two-step wizard that edits one new
 * GridEXColumn in place. Each control's change handler writes straight into that column, and
 * AddColumn returns it only when the dialog ends with OK. PaintGridEXColumnSet creates a format
 * style and a StringFormat for header text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Janus.Web.Common;
using Janus.Data;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Design;
using Janus.Web.GridEX.Designer.Internal;

using Unit = System.Web.UI.WebControls.Unit;





namespace Janus.Web.GridEX.Designer.Design
{
	/// <summary>
	/// The form has no control box, so Ok and Cancel are the only ways to close it.
	/// </summary>
	internal class GridEXColumnForm : Form
	{
		internal GridEXColumnForm()
		{
			this.InitializeComponent();
		}

		private void GridEXColumnForm_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Builds a new column keyed by name and shows the wizard modally. It returns that column
		/// on OK and null on any other result. The form shows no second column, so each call edits
		/// a fresh GridEXColumn.
		/// </summary>
		internal GridEXColumn AddColumn(GridEXTable table, string name, Form owner)
		{
			this.StartPosition = FormStartPosition.CenterParent;
			this.column = new GridEXColumn();
			this.column.Key = name;
			((IGridEXColumnDesigner)this.column).SetColumns(table.Columns);
			this.txtKey.Text = name;
			// This runs before this.table is assigned, so FillDataMembers' cache guard cannot skip
			// the first load of the field list.
			this.FillDataMembers(table);
			this.table = table;
			// Seeds the mode combo with Bound so that the UpdateOptions call below reads Bound
			// into the column before the steps are set up.
			GridEXColumnForm.FillEnumCombo(this.cmbBoundMode, typeof(ColumnBoundMode), ColumnBoundMode.Bound);
			this.UpdateOptions();
			// currentStep starts at -1, so this assignment is a real change and shows the binding
			// panel. The second assignment to 0 further down finds no change and returns early.
			this.CurrentStep = 0;
			GridEXColumnForm.FillEnumCombo(this.cmbBoundMode, typeof(ColumnBoundMode), this.column.BoundMode);
			GridEXColumnForm.FillEnumCombo(this.cmbEditType, typeof(EditType), this.column.EditType);
			GridEXColumnForm.FillEnumCombo(this.cmbColumnType, typeof(ColumnType), this.column.ColumnType);
			// Columns for a GridEXDropDown get no edit type choice and cannot be selectors.
			if (table.GridEX is GridEXDropDown)
			{
				this.lbEditType.Visible = false;
				this.cmbEditType.Visible = false;
				this.rbSelector.Visible = false;
			}

			this.CurrentStep = 0;
			if (base.ShowDialog(owner) == DialogResult.OK)
			{
				if (this.column.ActAsSelector)
				{
					// Selector columns get a fixed width of 20.
					this.column.Width = (Unit)20;
				}
				return this.column;
			}
			return null;
		}

		/// <summary>
		/// Lists every value of the enum and then selects selectedValue. Assigning SelectedItem
		/// raises the combo's SelectedIndexChanged handler.
		/// </summary>
		private static void FillEnumCombo(ComboBox comboBox, Type enumType, object selectedValue)
		{
			comboBox.Items.Clear();
			Array values = Enum.GetValues(enumType);
			foreach (object item in values)
			{
				comboBox.Items.Add(item);
			}
			comboBox.SelectedItem = selectedValue;
		}

		private void Option_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdateOptions();
		}

		/// <summary>
		/// Copies the radio button and mode choices into the column, then shows only the inputs
		/// that fit. A bound, non-selector column shows the field combo and hides the name box. An
		/// unbound column shows the name box instead. A selector hides mode, name and field and
		/// shows the header-selector checkbox.
		/// </summary>
		private void UpdateOptions()
		{
			this.FillDataMembers(this.table);
			this.column.ActAsSelector = this.rbSelector.Checked;
			this.column.MultipleValues = this.rbMultipleValues.Checked;
			this.column.BoundMode = (ColumnBoundMode)this.cmbBoundMode.SelectedItem;
			bool selector = this.column.ActAsSelector;
			bool bound = this.column.BoundMode == ColumnBoundMode.Bound;
			this.cbUseHeaderSelector.Visible = selector;
			this.lbBoundMode.Visible = !selector;
			this.cmbBoundMode.Visible = !selector;
			this.lbKey.Visible = !bound && !selector;
			this.txtKey.Visible = !bound && !selector;
			this.lbDataMember.Visible = bound && !selector;
			this.cmbDataMember.Visible = bound && !selector;
			// The second field list depends only on the multiple-values choice, not on the
			// selector or bound mode.
			this.lbMultipleValueDataMember.Visible = this.column.MultipleValues;
			this.cmbMultipleValueDataMember.Visible = this.column.MultipleValues;
			this.UpdateButtons();
		}

		/// <summary>
		/// Selector columns have only the binding step, so Next stays disabled for them.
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
				return this.pnBinding;
			case 1:
				return this.pnStandard;
			default:
				return null;
			}
		}

		/// <summary>
		/// Clamps the requested step to the range 0 to LastStep, hides the old panel, shows the new
		/// one and refreshes the Back and Next buttons. Setting the current value again does
		/// nothing.
		/// </summary>
		private int CurrentStep
		{
			get
			{
				return this.currentStep;
			}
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
				if (this.currentStep == value)
				{
					return;
				}
				Panel oldPanel = this.GetStepPanel(this.currentStep);
				if (oldPanel != null)
				{
					oldPanel.Visible = false;
				}
				this.currentStep = value;
				// Step 0 may have changed the caption and types through the field choice, so they
				// are loaded into the step 1 controls on entry.
				if (this.currentStep == 1)
				{
					this.txtCaption.Text = this.column.Caption;
					this.cmbEditType.SelectedItem = this.column.EditType;
					this.cmbColumnType.SelectedItem = this.column.ColumnType;
				}
				Panel newPanel = this.GetStepPanel(this.currentStep);
				if (newPanel != null)
				{
					newPanel.Visible = true;
				}
				this.UpdateButtons();
			}
		}

		private void UpdateButtons()
		{
			this.btBack.Enabled = this.currentStep > 0;
			this.btNext.Enabled = this.currentStep < this.LastStep;
		}

		/// <summary>
		/// The field list is reloaded only when the single or multiple values choice changes after
		/// the first load. The choice selects which kind of fields GetFields returns.
		/// </summary>
		private void FillDataMembers(GridEXTable table)
		{
			if (this.table != null && this.column.MultipleValues == this.lastMultipleValues)
			{
				return;
			}
			this.lastMultipleValues = this.column.MultipleValues;
			this.cmbDataMember.Items.Clear();
			this.cmbDataMember.DisplayMember = "DISPLAY_MEMBER";
			PropertyDescriptor[] fields = ((IGridEXTableDesigner)table).GetFields(!this.column.MultipleValues, this.column.MultipleValues);
			if (fields != null)
			{
				foreach (PropertyDescriptor field in fields)
				{
					this.cmbDataMember.Items.Add(field);
				}
			}
		}

		private void cbUseHeaderSelector_CheckedChanged(object sender, EventArgs e)
		{
			this.column.UseHeaderSelector = this.cbUseHeaderSelector.Checked;
		}

		private void cmbBoundMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.column.BoundMode = (ColumnBoundMode)this.cmbBoundMode.SelectedItem;
			this.UpdateOptions();
		}

		private void cmbDataMember_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.cmbDataMember_TextChanged(sender, e);
		}

		/// <summary>
		/// Applies only to bound columns. The typed or picked text becomes both the DataMember and
		/// the Key. Text that matches no listed field gets that text as its caption. A listed field
		/// gets edit settings from its type. For example, a DateTime field becomes a Text column
		/// with a calendar drop-down, and a byte[] field becomes NoEdit and keeps its current
		/// column type.
		/// </summary>
		private void cmbDataMember_TextChanged(object sender, EventArgs e)
		{
			if (this.column.BoundMode != ColumnBoundMode.Bound)
			{
				return;
			}
			this.column.DataMember = this.cmbDataMember.Text;
			this.column.Key = this.column.DataMember;
			int index = this.cmbDataMember.FindStringExact(this.cmbDataMember.Text);
			if (index == -1)
			{
				this.column.Caption = this.column.DataMember;
				return;
			}
			PropertyDescriptor field = (PropertyDescriptor)this.cmbDataMember.Items[index];
			if (field.PropertyType == typeof(byte[]))
			{
				this.column.EditType = EditType.NoEdit;
				this.column.FormatString = "";
			}
			else if (field.PropertyType == typeof(DateTime))
			{
				this.column.ColumnType = ColumnType.Text;
				this.column.FormatString = "DATE_FORMAT";
				this.column.EditType = EditType.CalendarDropDown;
			}
			else if (field.PropertyType == typeof(bool))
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
			// Multiple-valued fields also need the list of fields of the child data.
			if (this.column.MultipleValues)
			{
				this.FillMultipleValueDataMembers(field);
			}
			// The caption is the field's display name after the regex replacement.
			this.column.Caption = Regex.Replace(field.DisplayName, "CAPTION_PATTERN", "CAPTION_REPLACEMENT");
		}

		/// <summary>
		/// A temporary child table for the field is attached only for the RetrieveFields call and
		/// removed straight after, so the table's child list ends unchanged. The combo then lists
		/// the child columns' DataMember strings.
		/// </summary>
		private void FillMultipleValueDataMembers(PropertyDescriptor field)
		{
			this.cmbMultipleValueDataMember.Items.Clear();
			GridEXTable childTable = new GridEXTable();
			childTable.DataMember = field.Name;
			this.table.ChildTables.Add(childTable);
			((IGridEXTableDesigner)childTable).RetrieveFields();
			this.table.ChildTables.Remove(childTable);
			this.cmbMultipleValueDataMember.DisplayMember = "DISPLAY_MEMBER";
			foreach (GridEXColumn childColumn in childTable.Columns)
			{
				this.cmbMultipleValueDataMember.Items.Add(childColumn.DataMember);
			}
		}

		private void btBack_Click(object sender, EventArgs e)
		{
			if (this.CurrentStep > 0)
			{
				this.CurrentStep = this.CurrentStep - 1;
			}
		}

		private void btNext_Click(object sender, EventArgs e)
		{
			if (this.CurrentStep < this.LastStep)
			{
				this.CurrentStep = this.CurrentStep + 1;
			}
		}

		/// <summary>
		/// Setting DialogResult on a modal form closes it, which makes ShowDialog in AddColumn
		/// return OK.
		/// </summary>
		private void btFinish_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.OK;
		}

		private void btCancel_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
		}

		private void txtCaption_TextChanged(object sender, EventArgs e)
		{
			this.column.Caption = this.txtCaption.Text;
		}

		private void cmbColumnType_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.column.ColumnType = (ColumnType)this.cmbColumnType.SelectedItem;
		}

		private void cmbEditType_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.column.EditType = (EditType)this.cmbEditType.SelectedItem;
		}

		private void cbVisible_CheckedChanged(object sender, EventArgs e)
		{
			this.column.Visible = this.cbVisible.Checked;
		}

		private void cmbMultipleValueDataMember_TextChanged(object sender, EventArgs e)
		{
			this.column.MultipleValueDataMember = this.cmbMultipleValueDataMember.Text;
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
		private void InitializeComponent()
		{
			this.pnBinding = new Panel();
			this.cmbMultipleValueDataMember = new ComboBox();
			this.lbMultipleValueDataMember = new Label();
			this.lbIntro = new Label();
			this.lbDataMember = new Label();
			this.rbSelector = new RadioButton();
			this.cmbDataMember = new ComboBox();
			this.rbMultipleValues = new RadioButton();
			this.txtKey = new TextBox();
			this.rbSingleValue = new RadioButton();
			this.lbKey = new Label();
			this.cbUseHeaderSelector = new CheckBox();
			this.lbBoundMode = new Label();
			this.cmbBoundMode = new ComboBox();
			this.btBack = new Button();
			this.btNext = new Button();
			this.btFinish = new Button();
			this.btCancel = new Button();
			this.pnStandard = new Panel();
			this.cbVisible = new CheckBox();
			this.lbDescription = new Label();
			this.txtCaption = new TextBox();
			this.lbCaption = new Label();
			this.cmbColumnType = new ComboBox();
			this.lbColumnType = new Label();
			this.cmbEditType = new ComboBox();
			this.lbEditType = new Label();
			this.pnBinding.SuspendLayout();
			this.pnStandard.SuspendLayout();
			base.SuspendLayout();
			this.pnBinding.Controls.Add(this.cmbMultipleValueDataMember);
			this.pnBinding.Controls.Add(this.lbMultipleValueDataMember);
			this.pnBinding.Controls.Add(this.lbIntro);
			this.pnBinding.Controls.Add(this.lbDataMember);
			this.pnBinding.Controls.Add(this.rbSelector);
			this.pnBinding.Controls.Add(this.cmbDataMember);
			this.pnBinding.Controls.Add(this.rbMultipleValues);
			this.pnBinding.Controls.Add(this.txtKey);
			this.pnBinding.Controls.Add(this.rbSingleValue);
			this.pnBinding.Controls.Add(this.lbKey);
			this.pnBinding.Controls.Add(this.cbUseHeaderSelector);
			this.pnBinding.Controls.Add(this.lbBoundMode);
			this.pnBinding.Controls.Add(this.cmbBoundMode);
			this.pnBinding.Location = new Point(12, 12);
			this.pnBinding.Name = "no";
			this.pnBinding.Size = new Size(420, 145);
			this.pnBinding.TabIndex = 0;
			this.pnBinding.Visible = false;
			this.cmbMultipleValueDataMember.FormattingEnabled = true;
			this.cmbMultipleValueDataMember.ItemHeight = 13;
			this.cmbMultipleValueDataMember.Location = new Point(226, 112);
			this.cmbMultipleValueDataMember.Name = "cmbMVDataMember";
			this.cmbMultipleValueDataMember.Size = new Size(185, 21);
			this.cmbMultipleValueDataMember.TabIndex = 17;
			this.cmbMultipleValueDataMember.SelectedIndexChanged += new EventHandler(this.cmbMultipleValueDataMember_TextChanged);
			this.cmbMultipleValueDataMember.TextChanged += new EventHandler(this.cmbMultipleValueDataMember_TextChanged);
			this.lbMultipleValueDataMember.Location = new Point(160, 92);
			this.lbMultipleValueDataMember.Name = "lbMultipleValuesDataMemeber";
			this.lbMultipleValueDataMember.Size = new Size(171, 17);
			this.lbMultipleValueDataMember.TabIndex = 16;
			this.lbMultipleValueDataMember.Text = "Multiple Values Field: ";
			this.lbIntro.Location = new Point(14, 10);
			this.lbIntro.Name = "label8";
			this.lbIntro.Size = new Size(368, 24);
			this.lbIntro.TabIndex = 8;
			this.lbIntro.Text = "You are going to add multiple columns based on multiple value column";
			this.lbDataMember.Location = new Point(145, 68);
			this.lbDataMember.Name = "lbDataMemeber";
			this.lbDataMember.Size = new Size(80, 16);
			this.lbDataMember.TabIndex = 14;
			this.lbDataMember.Text = "Field: ";
			this.rbSelector.AutoSize = true;
			this.rbSelector.Location = new Point(29, 83);
			this.rbSelector.Name = "rbBound";
			this.rbSelector.Size = new Size(64, 17);
			this.rbSelector.TabIndex = 2;
			this.rbSelector.Text = "Selector";
			this.rbSelector.UseVisualStyleBackColor = true;
			this.rbSelector.CheckedChanged += new EventHandler(this.Option_CheckedChanged);
			this.cmbDataMember.FormattingEnabled = true;
			this.cmbDataMember.ItemHeight = 13;
			this.cmbDataMember.Location = new Point(226, 65);
			this.cmbDataMember.Name = "cmbDataMember";
			this.cmbDataMember.Size = new Size(185, 21);
			this.cmbDataMember.TabIndex = 15;
			this.cmbDataMember.SelectedIndexChanged += new EventHandler(this.cmbDataMember_SelectedIndexChanged);
			this.cmbDataMember.TextChanged += new EventHandler(this.cmbDataMember_TextChanged);
			this.rbMultipleValues.AutoSize = true;
			this.rbMultipleValues.Location = new Point(29, 60);
			this.rbMultipleValues.Name = "rbMultipleValue";
			this.rbMultipleValues.Size = new Size(96, 17);
			this.rbMultipleValues.TabIndex = 1;
			this.rbMultipleValues.Text = "Multiple Value";
			this.rbMultipleValues.UseVisualStyleBackColor = true;
			this.rbMultipleValues.CheckedChanged += new EventHandler(this.Option_CheckedChanged);
			this.txtKey.Location = new Point(226, 66);
			this.txtKey.Name = "txtUnboundDataMember";
			this.txtKey.Size = new Size(185, 20);
			this.txtKey.TabIndex = 13;
			this.txtKey.Visible = false;
			this.txtKey.TextChanged += new EventHandler(this.txtKey_TextChanged);
			this.rbSingleValue.AutoSize = true;
			this.rbSingleValue.Checked = true;
			this.rbSingleValue.Location = new Point(29, 37);
			this.rbSingleValue.Name = "rbSingleValue";
			this.rbSingleValue.Size = new Size(84, 17);
			this.rbSingleValue.TabIndex = 0;
			this.rbSingleValue.TabStop = true;
			this.rbSingleValue.Text = "Single Value";
			this.rbSingleValue.UseVisualStyleBackColor = true;
			this.rbSingleValue.CheckedChanged += new EventHandler(this.Option_CheckedChanged);
			this.lbKey.Location = new Point(145, 70);
			this.lbKey.Name = "lbUnboundDataMember";
			this.lbKey.Size = new Size(40, 16);
			this.lbKey.TabIndex = 12;
			this.lbKey.Text = "Name:";
			this.lbKey.Visible = false;
			this.cbUseHeaderSelector.AutoSize = true;
			this.cbUseHeaderSelector.Checked = true;
			this.cbUseHeaderSelector.CheckState = CheckState.Checked;
			this.cbUseHeaderSelector.Location = new Point(148, 92);
			this.cbUseHeaderSelector.Name = "cbShowHeaderSelector";
			this.cbUseHeaderSelector.Size = new Size(119, 17);
			this.cbUseHeaderSelector.TabIndex = 9;
			this.cbUseHeaderSelector.Text = "Show Header selector";
			this.cbUseHeaderSelector.UseVisualStyleBackColor = true;
			this.cbUseHeaderSelector.CheckedChanged += new EventHandler(this.cbUseHeaderSelector_CheckedChanged);
			this.lbBoundMode.Location = new Point(145, 40);
			this.lbBoundMode.Name = "lbBoundMode";
			this.lbBoundMode.Size = new Size(80, 16);
			this.lbBoundMode.TabIndex = 10;
			this.lbBoundMode.Text = "Mode:";
			this.lbBoundMode.Visible = false;
			this.cmbBoundMode.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbBoundMode.FormattingEnabled = true;
			this.cmbBoundMode.ItemHeight = 13;
			this.cmbBoundMode.Location = new Point(226, 39);
			this.cmbBoundMode.Name = "cmbBoundMode";
			this.cmbBoundMode.Size = new Size(185, 21);
			this.cmbBoundMode.TabIndex = 11;
			this.cmbBoundMode.Visible = false;
			this.cmbBoundMode.SelectedIndexChanged += new EventHandler(this.cmbBoundMode_SelectedIndexChanged);
			this.btBack.Enabled = false;
			this.btBack.Location = new Point(94, 163);
			this.btBack.Name = "btBack";
			this.btBack.Size = new Size(80, 26);
			this.btBack.TabIndex = 1;
			this.btBack.Text = "< Back";
			this.btBack.UseVisualStyleBackColor = true;
			this.btBack.Click += new EventHandler(this.btBack_Click);
			this.btNext.Location = new Point(180, 163);
			this.btNext.Name = "btNext";
			this.btNext.Size = new Size(80, 26);
			this.btNext.TabIndex = 2;
			this.btNext.Text = "Next >";
			this.btNext.UseVisualStyleBackColor = true;
			this.btNext.Click += new EventHandler(this.btNext_Click);
			this.btFinish.Location = new Point(266, 163);
			this.btFinish.Name = "btOk";
			this.btFinish.Size = new Size(80, 26);
			this.btFinish.TabIndex = 3;
			this.btFinish.Text = "Ok";
			this.btFinish.UseVisualStyleBackColor = true;
			this.btFinish.Click += new EventHandler(this.btFinish_Click);
			this.btCancel.Location = new Point(352, 163);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new Size(80, 26);
			this.btCancel.TabIndex = 4;
			this.btCancel.Text = "Cancel";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new EventHandler(this.btCancel_Click);
			this.pnStandard.Controls.Add(this.cbVisible);
			this.pnStandard.Controls.Add(this.lbDescription);
			this.pnStandard.Controls.Add(this.txtCaption);
			this.pnStandard.Controls.Add(this.lbCaption);
			this.pnStandard.Controls.Add(this.cmbColumnType);
			this.pnStandard.Controls.Add(this.lbColumnType);
			this.pnStandard.Controls.Add(this.cmbEditType);
			this.pnStandard.Controls.Add(this.lbEditType);
			this.pnStandard.Location = new Point(12, 12);
			this.pnStandard.Name = "pnStandard";
			this.pnStandard.Size = new Size(420, 145);
			this.pnStandard.TabIndex = 5;
			this.pnStandard.Visible = false;
			this.cbVisible.CheckAlign = ContentAlignment.MiddleRight;
			this.cbVisible.Checked = true;
			this.cbVisible.CheckState = CheckState.Checked;
			this.cbVisible.Location = new Point(243, 115);
			this.cbVisible.Name = "cbVisible";
			this.cbVisible.Size = new Size(72, 16);
			this.cbVisible.TabIndex = 15;
			this.cbVisible.Text = "Visible";
			this.cbVisible.CheckedChanged += new EventHandler(this.cbVisible_CheckedChanged);
			this.lbDescription.Location = new Point(14, 12);
			this.lbDescription.Name = "lbName";
			this.lbDescription.Size = new Size(328, 16);
			this.lbDescription.TabIndex = 14;
			this.lbDescription.Text = "Here you can change the standard columns properties";
			this.txtCaption.Location = new Point(131, 34);
			this.txtCaption.Name = "txtCaption";
			this.txtCaption.Size = new Size(272, 20);
			this.txtCaption.TabIndex = 9;
			this.txtCaption.TextChanged += new EventHandler(this.txtCaption_TextChanged);
			this.lbCaption.Location = new Point(43, 36);
			this.lbCaption.Name = "lbCaption";
			this.lbCaption.Size = new Size(48, 16);
			this.lbCaption.TabIndex = 8;
			this.lbCaption.Text = "Caption";
			this.cmbColumnType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbColumnType.FormattingEnabled = true;
			this.cmbColumnType.ItemHeight = 13;
			this.cmbColumnType.Location = new Point(131, 58);
			this.cmbColumnType.Name = "cmbColumnType";
			this.cmbColumnType.Size = new Size(184, 21);
			this.cmbColumnType.TabIndex = 11;
			this.cmbColumnType.SelectedIndexChanged += new EventHandler(this.cmbColumnType_SelectedIndexChanged);
			this.lbColumnType.Location = new Point(43, 60);
			this.lbColumnType.Name = "lbColumnType";
			this.lbColumnType.Size = new Size(80, 16);
			this.lbColumnType.TabIndex = 10;
			this.lbColumnType.Text = "Column Type";
			this.cmbEditType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbEditType.FormattingEnabled = true;
			this.cmbEditType.ItemHeight = 13;
			this.cmbEditType.Location = new Point(131, 82);
			this.cmbEditType.Name = "cmbEditType";
			this.cmbEditType.Size = new Size(184, 21);
			this.cmbEditType.TabIndex = 13;
			this.cmbEditType.SelectedIndexChanged += new EventHandler(this.cmbEditType_SelectedIndexChanged);
			this.lbEditType.Location = new Point(43, 84);
			this.lbEditType.Name = "lbEditType";
			this.lbEditType.Size = new Size(80, 16);
			this.lbEditType.TabIndex = 12;
			this.lbEditType.Text = "Edit Type";
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(438, 198);
			base.ControlBox = false;
			base.Controls.Add(this.btCancel);
			base.Controls.Add(this.btFinish);
			base.Controls.Add(this.btNext);
			base.Controls.Add(this.btBack);
			base.Controls.Add(this.pnBinding);
			base.Controls.Add(this.pnStandard);
			base.Name = "GridEXColumnForm";
			this.Text = "Column Setting";
			base.Load += new EventHandler(this.GridEXColumnForm_Load);
			this.pnBinding.ResumeLayout(false);
			this.pnBinding.PerformLayout();
			this.pnStandard.ResumeLayout(false);
			this.pnStandard.PerformLayout();
			base.ResumeLayout(false);
		}
		/// <summary>
		/// The column being built; every change handler writes into it.
		/// </summary>
		private GridEXColumn column;

		private GridEXTable table;

		/// <summary>
		/// The multiple-values choice that the current field list was loaded for; FillDataMembers
		/// compares against it.
		/// </summary>
		private bool lastMultipleValues;

		private IContainer components;

		private Panel pnBinding;

		private RadioButton rbSelector;

		private RadioButton rbMultipleValues;

		private RadioButton rbSingleValue;

		private Label lbIntro;

		private Button btBack;

		private Button btNext;

		private Button btFinish;

		private Button btCancel;

		private CheckBox cbUseHeaderSelector;

		private Panel pnStandard;

		private Label lbBoundMode;

		private ComboBox cmbBoundMode;

		private TextBox txtKey;

		private Label lbKey;

		private Label lbDataMember;

		private ComboBox cmbDataMember;

		private ComboBox cmbMultipleValueDataMember;

		private Label lbMultipleValueDataMember;

		private CheckBox cbVisible;

		private Label lbDescription;

		private TextBox txtCaption;

		private Label lbCaption;

		private ComboBox cmbColumnType;

		private Label lbColumnType;

		private ComboBox cmbEditType;

		private Label lbEditType;

		/// <summary>
		/// -1 means no panel is shown yet, so the first step assignment is never a repeat.
		/// </summary>
		private int currentStep = -1;
	}
}


namespace Janus.Web.GridEX.Designer
{
	public class PaintGridEXColumnSet
	{
		/// <summary>
		/// Builds a fresh style from GridEXPreview.LastCreated with no predefined style.
		/// </summary>
		internal static PaintGridEXFormatStyle GetFormatStyle(GridEXColumnSet columnSet)
		{
			return new PaintGridEXFormatStyle(GridEXPreview.LastCreated, PredefinedStyle.None);
		}

		/// <summary>
		/// Builds a new StringFormat whose horizontal and vertical alignment come from the format
		/// style. It trims overflow with an ellipsis and shows only whole lines (LineLimit). The
		/// caller owns the returned object and must dispose it.
		/// </summary>
		internal static StringFormat GetStringFormat(GridEXColumnSet columnSet, PaintGridEXFormatStyle formatStyle)
		{
			StringFormat stringFormat = new StringFormat();
			TextAlignment headerAlignment = TextAlignment.Empty;
			if (headerAlignment == TextAlignment.Empty)
			{
				stringFormat.Alignment = PaintHelper.GetHorizontalAlignment(formatStyle.TextAlignment);
			}
			else
			{
				stringFormat.Alignment = PaintHelper.GetHorizontalAlignment(headerAlignment);
			}
			stringFormat.Trimming = StringTrimming.EllipsisCharacter;
			TextAlignment headerAlignment2 = TextAlignment.Empty;
			if (headerAlignment2 == TextAlignment.Empty)
			{
				stringFormat.LineAlignment = PaintHelper.GetLineAlignment(formatStyle.LineAlignment);
			}
			else
			{
				stringFormat.LineAlignment = PaintHelper.GetLineAlignment(headerAlignment2);
			}
			stringFormat.FormatFlags = (StringFormatFlags.FitBlackBox | StringFormatFlags.LineLimit);
			return stringFormat;
		}
	}
}
