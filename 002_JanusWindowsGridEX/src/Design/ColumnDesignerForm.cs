/*
 * Runs a two-page "Add Column" wizard that fills in a new GridEXColumn as the user works. The
 * first page picks a bound column (data member), an unbound column (key) or a selector column.
 * Next then shows the second page for caption, cell type, edit type and visibility. Each event
 * handler writes straight into the shared column field, so AddColumn must create it before any
 * handler runs. The updating flag stops the combo-box handlers from overwriting column while the
 * code sets the combo boxes itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Design
{
	internal class ColumnDesignerForm : Form
	{
		private RadioButton boundRadioButton;
		private RadioButton unboundRadioButton;
		private RadioButton selectorRadioButton;
		private Button nextButton;
		private Label dataMemberLabel;
		private ComboBox dataMemberComboBox;
		private Label editTypeLabel;
		private ComboBox editTypeComboBox;
		private Label cellTypeLabel;
		private TextBox captionTextBox;
		private ComboBox cellTypeComboBox;
		private Label captionLabel;
		private CheckBox headerSelectorCheckBox;
		private Panel boundPanel;
		private TextBox unboundKeyTextBox;
		private Label unboundKeyLabel;
		private Panel editingPanel;
		private Button cancelButton;
		private Label descriptionLabel;
		private Label description2Label;
		private CheckBox visibleCheckBox;
		/// <summary>
		/// Created by AddColumn and edited in place by every handler; AddColumn returns it only
		/// when the dialog closes with OK.
		/// </summary>
		private GridEXColumn column;
		private bool updating;
		private System.ComponentModel.Container components = null;

		internal ColumnDesignerForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();}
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
			this.boundRadioButton = new System.Windows.Forms.RadioButton();
			this.unboundRadioButton = new System.Windows.Forms.RadioButton();
			this.selectorRadioButton = new System.Windows.Forms.RadioButton();
			this.nextButton = new System.Windows.Forms.Button();
			this.dataMemberLabel = new System.Windows.Forms.Label();
			this.dataMemberComboBox = new System.Windows.Forms.ComboBox();
			this.editTypeLabel = new System.Windows.Forms.Label();
			this.editTypeComboBox = new System.Windows.Forms.ComboBox();
			this.cellTypeLabel = new System.Windows.Forms.Label();
			this.captionTextBox = new System.Windows.Forms.TextBox();
			this.cellTypeComboBox = new System.Windows.Forms.ComboBox();
			this.captionLabel = new System.Windows.Forms.Label();
			this.boundPanel = new System.Windows.Forms.Panel();
			this.descriptionLabel = new System.Windows.Forms.Label();
			this.unboundKeyTextBox = new System.Windows.Forms.TextBox();
			this.unboundKeyLabel = new System.Windows.Forms.Label();
			this.headerSelectorCheckBox = new System.Windows.Forms.CheckBox();
			this.editingPanel = new System.Windows.Forms.Panel();
			this.visibleCheckBox = new System.Windows.Forms.CheckBox();
			this.description2Label = new System.Windows.Forms.Label();
			this.cancelButton = new System.Windows.Forms.Button();
			this.boundPanel.SuspendLayout();
			this.editingPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// boundRadioButton
			// 
			this.boundRadioButton.Checked = true;
			this.boundRadioButton.Location = new System.Drawing.Point(23, 33);
			this.boundRadioButton.Name = "_RDB_ControlledByBound";
			this.boundRadioButton.Size = new System.Drawing.Size(111, 24);
			this.boundRadioButton.TabIndex = 0;
			this.boundRadioButton.TabStop = true;
			this.boundRadioButton.Text = "Bound column";
			this.boundRadioButton.CheckedChanged += new System.EventHandler(this.OnBoundCheckedChanged);
			// 
			// unboundRadioButton
			// 
			this.unboundRadioButton.Location = new System.Drawing.Point(23, 57);
			this.unboundRadioButton.Name = "_RDB_ControlledByUnbound";
			this.unboundRadioButton.Size = new System.Drawing.Size(111, 24);
			this.unboundRadioButton.TabIndex = 1;
			this.unboundRadioButton.Text = "Unbound column";
			this.unboundRadioButton.CheckedChanged += new System.EventHandler(this.OnUnboundCheckedChanged);
			// 
			// selectorRadioButton
			// 
			this.selectorRadioButton.Location = new System.Drawing.Point(23, 81);
			this.selectorRadioButton.Name = "_RDB_ActAsSelector";
			this.selectorRadioButton.Size = new System.Drawing.Size(111, 24);
			this.selectorRadioButton.TabIndex = 2;
			this.selectorRadioButton.Text = "Selector column";
			this.selectorRadioButton.CheckedChanged += new System.EventHandler(this.OnSelectorCheckedChanged);
			// 
			// nextButton
			// 
			this.nextButton.Location = new System.Drawing.Point(216, 120);
			this.nextButton.Name = "_BTN_Next";
			this.nextButton.Size = new System.Drawing.Size(80, 24);
			this.nextButton.TabIndex = 10;
			this.nextButton.Text = "&Next >";
			this.nextButton.Click += new System.EventHandler(this.OnNextClick);
			// 
			// dataMemberLabel
			// 
			this.dataMemberLabel.Location = new System.Drawing.Point(142, 37);
			this.dataMemberLabel.Name = "_LBL_BoundColumn";
			this.dataMemberLabel.Size = new System.Drawing.Size(80, 16);
			this.dataMemberLabel.TabIndex = 1;
			this.dataMemberLabel.Text = "Data member:";
			// 
			// dataMemberComboBox
			// 
			this.dataMemberComboBox.ItemHeight = 13;
			this.dataMemberComboBox.Location = new System.Drawing.Point(223, 37);
			this.dataMemberComboBox.Name = "_DDB_BoundColumn";
			this.dataMemberComboBox.Size = new System.Drawing.Size(143, 21);
			this.dataMemberComboBox.TabIndex = 2;
			this.dataMemberComboBox.TextChanged += new System.EventHandler(this.OnDataMemberChanged);
			this.dataMemberComboBox.SelectedIndexChanged += new System.EventHandler(this.OnDataMemberSelectedIndexChanged);
			// 
			// editTypeLabel
			// 
			this.editTypeLabel.Location = new System.Drawing.Point(16, 82);
			this.editTypeLabel.Name = "_LBL_EditType";
			this.editTypeLabel.Size = new System.Drawing.Size(80, 16);
			this.editTypeLabel.TabIndex = 4;
			this.editTypeLabel.Text = "Edit type:";
			// 
			// editTypeComboBox
			// 
			this.editTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.editTypeComboBox.ItemHeight = 13;
			this.editTypeComboBox.Location = new System.Drawing.Point(104, 80);
			this.editTypeComboBox.Name = "_DDB_EditType";
			this.editTypeComboBox.Size = new System.Drawing.Size(184, 21);
			this.editTypeComboBox.TabIndex = 5;
			this.editTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.OnEditTypeChanged);
			// 
			// cellTypeLabel
			// 
			this.cellTypeLabel.Location = new System.Drawing.Point(16, 58);
			this.cellTypeLabel.Name = "_LBL_CellType";
			this.cellTypeLabel.Size = new System.Drawing.Size(80, 16);
			this.cellTypeLabel.TabIndex = 2;
			this.cellTypeLabel.Text = "Cell type:";
			// 
			// captionTextBox
			// 
			this.captionTextBox.Location = new System.Drawing.Point(104, 32);
			this.captionTextBox.Name = "_TXT_Caption";
			this.captionTextBox.Size = new System.Drawing.Size(272, 21);
			this.captionTextBox.TabIndex = 1;
			this.captionTextBox.Text = "";
			this.captionTextBox.TextChanged += new System.EventHandler(this.OnCaptionChanged);
			// 
			// cellTypeComboBox
			// 
			this.cellTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cellTypeComboBox.ItemHeight = 13;
			this.cellTypeComboBox.Location = new System.Drawing.Point(104, 56);
			this.cellTypeComboBox.Name = "_DDB_CellType";
			this.cellTypeComboBox.Size = new System.Drawing.Size(184, 21);
			this.cellTypeComboBox.TabIndex = 3;
			this.cellTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.OnCellTypeChanged);
			// 
			// captionLabel
			// 
			this.captionLabel.Location = new System.Drawing.Point(16, 34);
			this.captionLabel.Name = "_LBL_Caption";
			this.captionLabel.Size = new System.Drawing.Size(48, 16);
			this.captionLabel.TabIndex = 0;
			this.captionLabel.Text = "Caption:";
			// 
			// boundPanel
			// 
			this.boundPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																			this.descriptionLabel,
																			this.unboundKeyTextBox,
																			this.unboundKeyLabel,
																			this.headerSelectorCheckBox,
																			this.unboundRadioButton,
																			this.selectorRadioButton,
																			this.boundRadioButton,
																			this.dataMemberComboBox,
																			this.dataMemberLabel});
			this.boundPanel.Location = new System.Drawing.Point(8, 0);
			this.boundPanel.Name = "_pnlBound";
			this.boundPanel.Size = new System.Drawing.Size(376, 112);
			this.boundPanel.TabIndex = 17;
			// 
			// descriptionLabel
			// 
			this.descriptionLabel.Location = new System.Drawing.Point(7, 9);
			this.descriptionLabel.Name = "_LBL_Description";
			this.descriptionLabel.Size = new System.Drawing.Size(368, 24);
			this.descriptionLabel.TabIndex = 7;
			this.descriptionLabel.Text = "This wizard helps you to determine the type of the column. You may change the typ" +
				"e later, in the column properties window at design time or at run time, in the " +
				"CellFormatting event.";
			// 
			// unboundKeyTextBox
			// 
			this.unboundKeyTextBox.Location = new System.Drawing.Point(189, 61);
			this.unboundKeyTextBox.Name = "_TXT_UnboundKey";
			this.unboundKeyTextBox.Size = new System.Drawing.Size(177, 21);
			this.unboundKeyTextBox.TabIndex = 3;
			this.unboundKeyTextBox.Text = "";
			this.unboundKeyTextBox.Visible = false;
			this.unboundKeyTextBox.TextChanged += new System.EventHandler(this.OnUnboundKeyChanged);
			// 
			// unboundKeyLabel
			// 
			this.unboundKeyLabel.Location = new System.Drawing.Point(142, 61);
			this.unboundKeyLabel.Name = "_LBL_UnboundKey";
			this.unboundKeyLabel.Size = new System.Drawing.Size(40, 16);
			this.unboundKeyLabel.TabIndex = 2;
			this.unboundKeyLabel.Text = "Key:";
			this.unboundKeyLabel.Visible = false;
			// 
			// headerSelectorCheckBox
			// 
			this.headerSelectorCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.headerSelectorCheckBox.Checked = true;
			this.headerSelectorCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.headerSelectorCheckBox.Location = new System.Drawing.Point(142, 85);
			this.headerSelectorCheckBox.Name = "_CHKB_UseCheckAsHeaderSelector";
			this.headerSelectorCheckBox.Size = new System.Drawing.Size(144, 24);
			this.headerSelectorCheckBox.TabIndex = 3;
			this.headerSelectorCheckBox.Text = "HeaderSelector";
			this.headerSelectorCheckBox.Visible = false;
			this.headerSelectorCheckBox.CheckedChanged += new System.EventHandler(this.OnHeaderSelectorCheckedChanged);
			// 
			// editingPanel
			// 
			this.editingPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																			this.visibleCheckBox,
																			this.description2Label,
																			this.captionTextBox,
																			this.captionLabel,
																			this.cellTypeComboBox,
																			this.cellTypeLabel,
																			this.editTypeComboBox,
																			this.editTypeLabel});
			this.editingPanel.Location = new System.Drawing.Point(8, 0);
			this.editingPanel.Name = "_pnlEditing";
			this.editingPanel.Size = new System.Drawing.Size(384, 112);
			this.editingPanel.TabIndex = 20;
			this.editingPanel.Visible = false;
			// 
			// visibleCheckBox
			// 
			this.visibleCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.visibleCheckBox.Checked = true;
			this.visibleCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.visibleCheckBox.Location = new System.Drawing.Point(304, 80);
			this.visibleCheckBox.Name = "_CHKB_Visible";
			this.visibleCheckBox.Size = new System.Drawing.Size(72, 16);
			this.visibleCheckBox.TabIndex = 7;
			this.visibleCheckBox.Text = "Visible";
			this.visibleCheckBox.CheckedChanged += new System.EventHandler(this.OnVisibleCheckedChanged);
			// 
			// description2Label
			// 
			this.description2Label.Location = new System.Drawing.Point(8, 8);
			this.description2Label.Name = "_LBL_Description2";
			this.description2Label.Size = new System.Drawing.Size(328, 16);
			this.description2Label.TabIndex = 6;
			this.description2Label.Text = "You may change the the following parameters at any time at design or run time.";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(304, 120);
			this.cancelButton.Name = "_BTN_Cancel";
			this.cancelButton.Size = new System.Drawing.Size(80, 24);
			this.cancelButton.TabIndex = 21;
			this.cancelButton.Text = "Cancel";
			// 
			// ColumnDesignerForm
			// 
			this.AcceptButton = this.nextButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(394, 152);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cancelButton,
																		  this.nextButton,
																		  this.boundPanel,
																		  this.editingPanel});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ColumnDesignerForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Add Column";
			this.boundPanel.ResumeLayout(false);
			this.editingPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		internal GridEXColumn AddColumn(GridEXTable table, string key, Form owner)
		{
			StartPosition = FormStartPosition.CenterParent;

			// The column must exist before the text box and combo boxes below are filled, because
			// those assignments raise handlers that write into column.
			column = new GridEXColumn();
			column.Key = key;
			column.a(table.Columns);

			unboundKeyTextBox.Text = key;

			this.FillDataMembers(table);

			this.FillEnumValues(cellTypeComboBox, typeof(ColumnType), column.ColumnType);
			this.FillEnumValues(editTypeComboBox, typeof(EditType), column.EditType);

			// A drop-down grid gets no edit-type choice and no selector option.
			if (table.GridEX is GridEXDropDown)
			{
				editTypeLabel.Visible = false;
				editTypeComboBox.Visible = false;

				selectorRadioButton.Visible = false;
			}

			// OK comes only from OnNextClick, either on the second page or straight from the first
			// page when Selector is chosen. Cancel, through CancelButton, makes AddColumn return
			// null.
			if (ShowDialog(owner) == DialogResult.OK)
			{
				if (column.ActAsSelector)
				{
					column.Width = 20;
				}

				return column;
			}

			return null;
		}

		private void FillDataMembers(GridEXTable table)
		{
			dataMemberComboBox.Items.Clear();
			// Each item is a PropertyDescriptor from table.chi(false); OnDataMemberChanged casts
			// items back to read PropertyType.
			dataMemberComboBox.DisplayMember = "a";

			PropertyDescriptor[] tp = table.chi(false);
			foreach (PropertyDescriptor tmp in tp)
			{
				dataMemberComboBox.Items.Add(tmp);
			}
		}

		/// <summary>
		/// Adds every value of enumType as a boxed enum, then selects selectedValue by equality, so
		/// it must be of that enum type. Setting SelectedItem raises the box's SelectedIndexChanged
		/// handler.
		/// </summary>
		private void FillEnumValues(ComboBox comboBox, Type enumType, object selectedValue)
		{
			comboBox.Items.Clear();
			Array arr = Enum.GetValues(enumType);
			foreach (object obj in arr)
			{
				comboBox.Items.Add(obj);
			}

			comboBox.SelectedItem = selectedValue;
		}

		private void OnBoundCheckedChanged(object sender, EventArgs e)
		{
			dataMemberComboBox.Visible = boundRadioButton.Checked;
			dataMemberLabel.Visible = boundRadioButton.Checked;

			// When Bound is chosen again, the key, caption and types are worked out again from
			// whatever data member text is current.
			if (boundRadioButton.Checked)
			{
				column.Bound = true;
				OnDataMemberChanged(null, EventArgs.Empty);
			}
		}

		private void OnSelectorCheckedChanged(object sender, EventArgs e)
		{
			if (selectorRadioButton.Checked)
			{
				column.Key = "_sel_";
				column.FormatString = "";
			}

			headerSelectorCheckBox.Visible = selectorRadioButton.Checked;
			// ActAsSelector follows the radio button, so it clears when another option is picked.
			// The "_sel_" key stays until the bound or unbound handler rewrites Key.
			column.ActAsSelector = selectorRadioButton.Checked;

			// A selector column skips the second page, so the button reads OK at once.
			this.UpdateNextButtonText();
		}

		private void OnUnboundCheckedChanged(object sender, EventArgs e)
		{
			unboundKeyLabel.Visible = unboundRadioButton.Checked;
			unboundKeyTextBox.Visible = unboundRadioButton.Checked;

			if (unboundRadioButton.Checked)
			{
				column.Bound = false;
				column.ColumnType = ColumnType.Text;
				column.EditType = EditType.TextBox;
				column.FormatString = "";

				OnUnboundKeyChanged(null, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Runs on every keystroke as well as on selection, so Key and Caption always equal the
		/// typed text.
		/// </summary>
		private void OnDataMemberChanged(object sender, EventArgs e)
		{
			if (boundRadioButton.Checked)
			{
				column.DataMember = dataMemberComboBox.Text;
				column.Key = column.DataMember;
				column.Caption = column.DataMember;

				// FindStringExact ignores case. Text that matches no item leaves the column types
				// as they were. Example: a DateTime property gives a Text cell, format "d" and a
				// CalendarCombo editor.
				int tp = this.dataMemberComboBox.FindStringExact(this.dataMemberComboBox.Text);
				if (tp != -1)
				{
					PropertyDescriptor td = (PropertyDescriptor) this.dataMemberComboBox.Items[tp];
					if (td.PropertyType == typeof(byte[]))
					{
						column.ColumnType = ColumnType.BoundImage;
						column.EditType = EditType.NoEdit;
						column.FormatString = "";
					}
					else if (td.PropertyType == typeof(DateTime))
					{
						column.ColumnType = ColumnType.Text;
						column.FormatString = "d";
						column.EditType = EditType.CalendarCombo;
					}
					else if (td.PropertyType == typeof(bool))
					{
						column.ColumnType = ColumnType.CheckBox;
						column.EditType = EditType.CheckBox;
						column.FormatString = "";
					}
					else
					{
						column.ColumnType = ColumnType.Text;
						column.EditType = EditType.TextBox;
						column.FormatString = "";
					}
				}
			}
		}

		private void OnHeaderSelectorCheckedChanged(object sender, EventArgs e)
		{
			column.UseHeaderSelector = headerSelectorCheckBox.Checked;
		}

		/// <summary>
		/// The button text doubles as the page state, which OnNextClick reads.
		/// </summary>
		private void UpdateNextButtonText()
		{
			if (editingPanel.Visible)
			{
				nextButton.Text = "&OK";
			}
			else
			{
				nextButton.Text = (selectorRadioButton.Checked) ? "&OK" : "&Next >";
			}
		}

		private void OnUnboundKeyChanged(object sender, EventArgs e)
		{
			if (unboundRadioButton.Checked)
			{
				column.Key = unboundKeyTextBox.Text;
				column.Caption = unboundKeyTextBox.Text;
			}
		}

		private void OnDataMemberSelectedIndexChanged(object sender, EventArgs e)
		{
			this.OnDataMemberChanged(sender, e);
		}

		private void OnNextClick(object sender, EventArgs e)
		{
			// On the second page, or for a selector, this press finishes the wizard.
			if (nextButton.Text == "&OK")
			{
				this.DialogResult = DialogResult.OK;
				return;
			}

			// Without this flag, OnCellTypeChanged would reset the edit type to its default for
			// the cell type. For example, a DateTime column's CalendarCombo would become TextBox.
			updating = true;
  
			cellTypeComboBox.SelectedItem = column.ColumnType;
			editTypeComboBox.SelectedItem = column.EditType;

			updating = false;

			// This raises OnCaptionChanged, which writes the same caption back.
			captionTextBox.Text = column.Caption;
			nextButton.Text = "&OK";
			boundPanel.Visible = false;
			editingPanel.Visible = true;

			captionTextBox.Focus();

		}

		private void OnCellTypeChanged(object sender, EventArgs e)
		{
			// SelectedItem is null after Items.Clear, so the null check keeps the cast from
			// failing.
			if (!updating && cellTypeComboBox.SelectedItem != null)
			{
				ColumnType tp = (ColumnType) this.cellTypeComboBox.SelectedItem;
				column.ColumnType = tp;

				// Picks the default editor for the cell type: images and links are not editable, a
				// CheckBox cell gets a CheckBox editor, and all others get a TextBox.
				switch (tp)
				{
				case ColumnType.Image:
				case ColumnType.BoundImage:
				case ColumnType.Link:
					editTypeComboBox.SelectedItem = EditType.NoEdit;
					break;
				case ColumnType.CheckBox:
					editTypeComboBox.SelectedItem = EditType.CheckBox;
					break;
				default:
					editTypeComboBox.SelectedItem = EditType.TextBox;
					break;
				}
			}
		}

		private void OnEditTypeChanged(object sender, EventArgs e)
		{
			if (!updating)
			{
				column.EditType = (EditType) editTypeComboBox.SelectedItem;
			}
		}

		private void OnCaptionChanged(object sender, EventArgs e)
		{
			column.Caption = captionTextBox.Text;
		}

		private void OnVisibleCheckedChanged(object sender, EventArgs e)
		{
			column.Visible = visibleCheckBox.Checked;
		}
	}
}
