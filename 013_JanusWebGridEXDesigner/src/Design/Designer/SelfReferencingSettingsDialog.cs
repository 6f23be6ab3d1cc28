/*
 * Shows a modal dialog that loads a grid table's self-referencing settings into controls, lets the
 * developer change them, and writes them back to the table only when the dialog closes with OK.
 * display is the only entry point: it fills the combos from the table's field lists and columns,
 * seeds each control from the settings, calls ShowDialog, then copies the control values back. The
 * radio and combo event handlers only enable, disable or raise dependent controls while the dialog
 * is open, and never touch the table. The table field is set at the start of display and used by
 * the apply step after ShowDialog returns.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX.Designer.Design.Designer
{
    internal class SelfReferencingSettingsDialog : Form
    {
        /// <summary>
        /// Table being edited. display sets it from the settings passed in, and it is written to
        /// only on OK.
        /// </summary>
        private GridEXTable table;
        private IContainer components;
        private GroupBox GroupBoxSelfReferencing;
        private Label label1;
        private Label label2;
        private ComboBox comboBoxChildMember;
        private ComboBox comboBoxParentMember;
        private ComboBox comboBoxParentRootMode;
        private Label label3;
        private CheckBox checkBoxTreatChildRowsAsRoot;
        private FilterValueEditorControl colorEditParentRootValue;
        private GroupBox groupBoxParentRootValue;
        private ComboBox comboBoxFormattingMember;
        private ComboBox comboBoxExpandCollapseColumn;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label4;
        private ComboBox comboBoxExpandCollapseMode;
        private GroupBox groupBoxRecursiveFormatting;
        private GroupBox groupBoxRecursiveHierarchy;
        private RadioButton radioButtonManual;
        private RadioButton radioButtonRecursiveFormatting;
        private RadioButton radioButtonRecursiveHierarchy;
        private Button okButton;
        private Button cancelButton;

        internal SelfReferencingSettingsDialog()
        {
            InitializeComponent();            
        }

        private void webForm1_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns the dialog result, and on Cancel the table is not changed. Initial values are
        /// read from srs, but on OK they are written through this.table.SelfReferencingSettings,
        /// not through srs itself.
        /// </summary>
        internal DialogResult display(GridEXSelfReferencingSettings srs)
        {
            this.table = srs.Table;

            // Only these two modes check a radio button, so any other mode leaves all three
            // unchecked. Checking one here fires its CheckedChanged handler, which sets the
            // enabled state of the matching controls.
            switch (this.table.HierarchicalMode)
            {
                case HierarchicalMode.SelfReferencing:
                    this.radioButtonRecursiveHierarchy.Checked = true;
                    break;
                case HierarchicalMode.UseChildTables:
                    this.radioButtonManual.Checked = true;
                    break;
            }

            this.fillCombo(this.comboBoxParentMember, ((IGridEXTableDesigner)this.table).GetFields(true, false));
            // Text is set after the combo is filled, so a stored member name that is not in the
            // list still shows as typed text in this editable combo.
            this.comboBoxParentMember.Text = srs.ParentDataMember;

            this.fillCombo(this.comboBoxChildMember, ((IGridEXTableDesigner)this.table).GetFields(true, false));
            this.comboBoxChildMember.Text = srs.ChildDataMember;

            // Binding to Enum.GetValues makes each item a boxed enum value. That is why
            // SelectedItem can be assigned here and later cast straight back to the enum type.
            this.comboBoxExpandCollapseMode.DataSource = Enum.GetValues(typeof(HierarchicalGroupMode));
            this.comboBoxExpandCollapseMode.SelectedItem = srs.HierarchicalGroupMode;

            this.comboBoxParentRootMode.DataSource = Enum.GetValues(typeof(ParentRootMode));
            // Setting the selection raises SelectedIndexChanged, which enables the root value
            // group only for SpecificValue.
            this.comboBoxParentRootMode.SelectedItem = srs.ParentRootMode;

            this.fillComboWithColumns(this.table);
            // The stored root value is loaded even when the mode does not use it. In that case its
            // group box stays disabled.
            this.colorEditParentRootValue.SetGridEXFilterValue(srs.ParentRootValue);
            this.checkBoxTreatChildRowsAsRoot.Checked = srs.TreatOrphanRowsAsRoot;
            this.fillCombo(this.comboBoxFormattingMember, ((IGridEXTableDesigner)this.table).GetFields(false, true));

            // Blocks until OK or Cancel. The buttons carry DialogResult values, and AcceptButton
            // and CancelButton map Enter and Esc to them.
            DialogResult result = this.ShowDialog();

            if (result == DialogResult.OK)
            {
                // If neither of these radio buttons is checked, the table's mode is left as it
                // was.
                if (this.radioButtonManual.Checked)
                {
                    this.table.HierarchicalMode = HierarchicalMode.UseChildTables;
                }
                else if (this.radioButtonRecursiveHierarchy.Checked)
                {
                    this.table.HierarchicalMode = HierarchicalMode.SelfReferencing;
                }

                this.table.SelfReferencingSettings.ChildDataMember = this.comboBoxChildMember.Text;

                // SelectedValue is the Key of the chosen item, as set up in fillComboWithColumns:
                // DBNull for the (None) entry, otherwise the column object itself.
                object expandColumn = this.comboBoxExpandCollapseColumn.SelectedValue;
                if (expandColumn == DBNull.Value)
                {
                    this.table.SelfReferencingSettings.ExpandColumn = null;
                }
                else
                {
                    this.table.SelfReferencingSettings.ExpandColumn = (GridEXColumn)expandColumn;
                }

                this.table.SelfReferencingSettings.HierarchicalGroupMode = (HierarchicalGroupMode)this.comboBoxExpandCollapseMode.SelectedItem;
                this.table.SelfReferencingSettings.ParentDataMember = this.comboBoxParentMember.Text;
                this.table.SelfReferencingSettings.ParentRootMode = (ParentRootMode)this.comboBoxParentRootMode.SelectedItem;

                // A root value is kept only for SpecificValue. Any other mode clears it to null,
                // even if the editor holds a value.
                if (this.table.SelfReferencingSettings.ParentRootMode == ParentRootMode.UseParentRootValue)
                {
                    this.table.SelfReferencingSettings.ParentRootValue = this.colorEditParentRootValue.GetGridEXFilterValue();
                }
                else
                {
                    this.table.SelfReferencingSettings.ParentRootValue = null;
                }

                this.table.SelfReferencingSettings.TreatOrphanRowsAsRoot = this.checkBoxTreatChildRowsAsRoot.Checked;
            }

            return result;
        }

        /// <summary>
        /// Adds each descriptor's Name as a plain string item. A null array adds nothing, and the
        /// combo is not cleared first.
        /// </summary>
        private void fillCombo(ComboBox comboBox, PropertyDescriptor[] properties)
        {
            if (properties != null)
                foreach (PropertyDescriptor property in properties)
                {
                    comboBox.Items.Add(property.Name);
                }
        }

        /// <summary>
        /// Binds the expand column combo to a value list. The first item is (None) with a DBNull
        /// key, followed by one item per column keyed by the column object and shown by its Key.
        /// ValueMember and DisplayMember are set before DataSource, so the binding uses them from
        /// the start.
        /// </summary>
        private void fillComboWithColumns(GridEXTable table)
        {
            this.comboBoxExpandCollapseColumn.ValueMember = "Key";
            this.comboBoxExpandCollapseColumn.DisplayMember = "Display";

            GridEXValueListItemCollection items = new GridEXValueListItemCollection();
            items.Add(DBNull.Value, "(None)");

            foreach (GridEXColumn col in table.Columns)
            {
                items.Add(col, col.Key);
            }

            this.comboBoxExpandCollapseColumn.DataSource = items;

            GridEXColumn column = table.SelfReferencingSettings.ExpandColumn;

            // A null column maps to DBNull so that the (None) entry is selected. For example, with
            // columns A and B and no expand column, index 0 of the three items is selected.
            if (column == null)
            {
                this.comboBoxExpandCollapseColumn.SelectedValue = DBNull.Value;
            }
            else
            {
                this.comboBoxExpandCollapseColumn.SelectedValue = column;
            }
        }

        /// <summary>
        /// Runs whenever the selection changes, including when display sets the data source and the
        /// stored mode.
        /// </summary>
        private void comboBoxParentRootMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            ParentRootMode prm = (ParentRootMode)this.comboBoxParentRootMode.SelectedItem;

            this.groupBoxParentRootValue.Enabled = prm == ParentRootMode.UseParentRootValue;
        }

        /// <summary>
        /// Manual disables both expand controls. Choosing another radio button re-enables them,
        /// because CheckedChanged also fires when this button is unchecked.
        /// </summary>
        private void radioButtonManual_CheckedChanged(object sender, EventArgs e)
        {
            this.comboBoxExpandCollapseMode.Enabled = !this.radioButtonManual.Checked;
            this.comboBoxExpandCollapseColumn.Enabled = !this.radioButtonManual.Checked;
        }

        /// <summary>
        /// Both settings group boxes share the same location and size, so BringToFront puts the
        /// checked mode's group on top.
        /// </summary>
        private void radioButtonRecursiveHierarchy_CheckedChanged(object sender, EventArgs e)
        {
            this.GroupBoxSelfReferencing.Enabled = this.radioButtonRecursiveHierarchy.Checked;
            this.GroupBoxSelfReferencing.BringToFront();
        }

        private void radioButtonRecursiveFormatting_CheckedChanged(object sender, EventArgs e)
        {
            this.groupBoxRecursiveFormatting.Enabled = this.radioButtonRecursiveFormatting.Checked;
            this.groupBoxRecursiveFormatting.BringToFront();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.GroupBoxSelfReferencing = new GroupBox();
            this.groupBoxParentRootValue = new GroupBox();
            this.colorEditParentRootValue = new FilterValueEditorControl();
            this.label3 = new Label();
            this.checkBoxTreatChildRowsAsRoot = new CheckBox();
            this.comboBoxParentRootMode = new ComboBox();
            this.label2 = new Label();
            this.comboBoxChildMember = new ComboBox();
            this.comboBoxParentMember = new ComboBox();
            this.label1 = new Label();
            this.label5 = new Label();

            this.groupBoxRecursiveFormatting = new GroupBox();
            this.comboBoxFormattingMember = new ComboBox();
            this.label7 = new Label();
            this.label4 = new Label();
            this.comboBoxExpandCollapseColumn = new ComboBox();
            this.label6 = new Label();
            this.comboBoxExpandCollapseMode = new ComboBox();
            this.groupBoxRecursiveHierarchy = new GroupBox();
            this.radioButtonRecursiveFormatting = new RadioButton();
            this.radioButtonRecursiveHierarchy = new RadioButton();
            this.radioButtonManual = new RadioButton();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.GroupBoxSelfReferencing.SuspendLayout();
            this.groupBoxParentRootValue.SuspendLayout();
            this.groupBoxRecursiveFormatting.SuspendLayout();
            this.groupBoxRecursiveHierarchy.SuspendLayout();
            this.SuspendLayout();

            //
            // groupBoxRecursiveFormatting
            //
            this.groupBoxRecursiveFormatting.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.groupBoxRecursiveFormatting.Controls.Add(this.comboBoxFormattingMember);
            this.groupBoxRecursiveFormatting.Controls.Add(this.label7);
            this.groupBoxRecursiveFormatting.Location = new System.Drawing.Point(20, 64);
            this.groupBoxRecursiveFormatting.Name = "groupBoxRecursiveFormatting";
            this.groupBoxRecursiveFormatting.Size = new System.Drawing.Size(518, 207);
            this.groupBoxRecursiveFormatting.TabIndex = 6;
            this.groupBoxRecursiveFormatting.TabStop = false;
            this.groupBoxRecursiveFormatting.Text = "Specify how the Recursive Formatting mode works";

            // 
            // comboBoxFormattingMember
            // 
            this.comboBoxFormattingMember.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
                        | AnchorStyles.Right)));
            this.comboBoxFormattingMember.FormattingEnabled = true;
            this.comboBoxFormattingMember.Location = new System.Drawing.Point(130, 36);
            this.comboBoxFormattingMember.Name = "comboBoxExpandCollapseColumn";
            this.comboBoxFormattingMember.Size = new System.Drawing.Size(265, 21);
            this.comboBoxFormattingMember.TabIndex = 2;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(34, 39);
            this.label7.Name = "groupBoxSelfReferencing";
            this.label7.Size = new System.Drawing.Size(87, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "Expand Column:";
            // 
            // GroupBoxSelfReferencing
            // 
            this.GroupBoxSelfReferencing.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.GroupBoxSelfReferencing.Controls.Add(this.groupBoxParentRootValue);
            this.GroupBoxSelfReferencing.Controls.Add(this.label3);
            this.GroupBoxSelfReferencing.Controls.Add(this.checkBoxTreatChildRowsAsRoot);
            this.GroupBoxSelfReferencing.Controls.Add(this.comboBoxParentRootMode);
            this.GroupBoxSelfReferencing.Controls.Add(this.label2);
            this.GroupBoxSelfReferencing.Controls.Add(this.comboBoxChildMember);
            this.GroupBoxSelfReferencing.Controls.Add(this.comboBoxParentMember);
            this.GroupBoxSelfReferencing.Controls.Add(this.label1);
            this.GroupBoxSelfReferencing.Controls.Add(this.label5);

            this.GroupBoxSelfReferencing.Enabled = false;
            this.GroupBoxSelfReferencing.Location = new System.Drawing.Point(20, 64);
            this.GroupBoxSelfReferencing.Name = "GroupBoxSelfReferencing";
            this.GroupBoxSelfReferencing.Size = new System.Drawing.Size(518, 207);
            this.GroupBoxSelfReferencing.TabIndex = 2;
            this.GroupBoxSelfReferencing.TabStop = false;
            this.GroupBoxSelfReferencing.Text = "Specify how the Recursive Hierarchy mode works";
            // 
            // groupBoxParentRootValue
            // 

            this.groupBoxParentRootValue.Controls.Add(this.colorEditParentRootValue);
            this.groupBoxParentRootValue.Enabled = false;
            this.groupBoxParentRootValue.Location = new System.Drawing.Point(19, 118);
            this.groupBoxParentRootValue.Name = "groupBoxParentRootValue";
            this.groupBoxParentRootValue.Size = new System.Drawing.Size(311, 80);
            this.groupBoxParentRootValue.TabIndex = 11;
            this.groupBoxParentRootValue.TabStop = false;
            this.groupBoxParentRootValue.Text = "Parent Root value:";
            // 
            // colorEditParentRootValue
            // 

            this.colorEditParentRootValue.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.colorEditParentRootValue.Location = new System.Drawing.Point(18, 19);
            this.colorEditParentRootValue.Name = "colorEditParentRootValue";
            this.colorEditParentRootValue.Size = new System.Drawing.Size(287, 60);
            this.colorEditParentRootValue.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 69);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(395, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Child rows that are not linked to any ancestor rows are treated as Root rows.";
            // 
            // checkBoxTreatChildRowsAsRoot
            // 
            this.checkBoxTreatChildRowsAsRoot.AutoSize = true;
            this.checkBoxTreatChildRowsAsRoot.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxTreatChildRowsAsRoot.Location = new System.Drawing.Point(358, 118);
            this.checkBoxTreatChildRowsAsRoot.Name = "checkBoxTreatChildRowsAsRoot";
            this.checkBoxTreatChildRowsAsRoot.Size = new System.Drawing.Size(148, 17);
            this.checkBoxTreatChildRowsAsRoot.TabIndex = 7;
            this.checkBoxTreatChildRowsAsRoot.Text = "Treat child rows as Root";
            // 
            // comboBoxParentRootMode
            // 
            this.comboBoxParentRootMode.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
                        | AnchorStyles.Right)));
            this.comboBoxParentRootMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParentRootMode.FormattingEnabled = true;
            this.comboBoxParentRootMode.Location = new System.Drawing.Point(130, 91);
            this.comboBoxParentRootMode.Name = "comboBoxParentRootMode";
            this.comboBoxParentRootMode.Size = new System.Drawing.Size(265, 21);
            this.comboBoxParentRootMode.TabIndex = 5;
            this.comboBoxParentRootMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxParentRootMode_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 91);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(97, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Root value mode:";
            // 
            // comboBoxChildMember
            // 
            this.comboBoxChildMember.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
                        | AnchorStyles.Right)));
            this.comboBoxChildMember.FormattingEnabled = true;
            this.comboBoxChildMember.Location = new System.Drawing.Point(266, 40);
            this.comboBoxChildMember.Name = "comboBoxChildMember";
            this.comboBoxChildMember.Size = new System.Drawing.Size(240, 21);
            this.comboBoxChildMember.TabIndex = 3;
            // 
            // comboBoxParentMember
            // 
            this.comboBoxParentMember.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
                        | AnchorStyles.Right)));
            this.comboBoxParentMember.FormattingEnabled = true;
            this.comboBoxParentMember.Location = new System.Drawing.Point(19, 40);
            this.comboBoxParentMember.Name = "comboBoxParentMember";
            this.comboBoxParentMember.Size = new System.Drawing.Size(240, 21);
            this.comboBoxParentMember.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(102, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Parent data member:";
            // 
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(263, 20);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(94, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Child data member:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(23, 311);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(81, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Expand Column:";
            // 
            // comboBoxExpandCollapseColumn
            // 
            this.comboBoxExpandCollapseColumn.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.comboBoxExpandCollapseColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxExpandCollapseColumn.FormattingEnabled = true;
            this.comboBoxExpandCollapseColumn.Location = new System.Drawing.Point(150, 308);
            this.comboBoxExpandCollapseColumn.Name = "comboBoxExpandCollapseColumn";
            this.comboBoxExpandCollapseColumn.Size = new System.Drawing.Size(265, 21);
            this.comboBoxExpandCollapseColumn.TabIndex = 9;
            // 
            // label6
            //
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(23, 284);
            this.label6.Name = "label5";
            this.label6.Size = new System.Drawing.Size(122, 13);
            this.label6.TabIndex = 8;
            this.label6.Text = "Expand/Collapse Mode:";
            // 
            // comboBoxExpandCollapseMode
            // 
            this.comboBoxExpandCollapseMode.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.comboBoxExpandCollapseMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxExpandCollapseMode.FormattingEnabled = true;
            this.comboBoxExpandCollapseMode.Location = new System.Drawing.Point(150, 281);
            this.comboBoxExpandCollapseMode.Name = "comboBoxExpandCollapseMode";
            this.comboBoxExpandCollapseMode.Size = new System.Drawing.Size(265, 21);
            this.comboBoxExpandCollapseMode.TabIndex = 7;
            //
            // groupBoxSpecify
            //
            this.groupBoxRecursiveHierarchy.Controls.Add(this.radioButtonRecursiveFormatting);
            this.groupBoxRecursiveHierarchy.Controls.Add(this.radioButtonRecursiveHierarchy);
            this.groupBoxRecursiveHierarchy.Controls.Add(this.radioButtonManual);
            this.groupBoxRecursiveHierarchy.Location = new System.Drawing.Point(20, 6);
            this.groupBoxRecursiveHierarchy.Name = "groupBoxSpecify";
            this.groupBoxRecursiveHierarchy.Size = new System.Drawing.Size(518, 52);
            this.groupBoxRecursiveHierarchy.TabIndex = 11;
            this.groupBoxRecursiveHierarchy.TabStop = false;
            this.groupBoxRecursiveHierarchy.Text = "Specify how the hierarchy mode works:";
            // 
            // radioButtonRecursiveFormatting
            // 
            this.radioButtonRecursiveFormatting.AutoSize = true;
            this.radioButtonRecursiveFormatting.Location = new System.Drawing.Point(366, 29);
            this.radioButtonRecursiveFormatting.Name = "radioButtonRecursiveFormatting";
            this.radioButtonRecursiveFormatting.Size = new System.Drawing.Size(140, 17);
            this.radioButtonRecursiveFormatting.TabIndex = 2;
            this.radioButtonRecursiveFormatting.TabStop = true;
            this.radioButtonRecursiveFormatting.Text = "Recursive Formatting";
            this.radioButtonRecursiveFormatting.UseVisualStyleBackColor = true;
            this.radioButtonRecursiveFormatting.Visible = false;
            this.radioButtonRecursiveFormatting.CheckedChanged += new System.EventHandler(this.radioButtonRecursiveFormatting_CheckedChanged);
            // 
            // radioButtonRecursiveHierarchy
            // 
            this.radioButtonRecursiveHierarchy.AutoSize = true;
            this.radioButtonRecursiveHierarchy.Location = new System.Drawing.Point(192, 29);
            this.radioButtonRecursiveHierarchy.Name = "radioButtonRecursiveHierarchy";
            this.radioButtonRecursiveHierarchy.Size = new System.Drawing.Size(101, 17);
            this.radioButtonRecursiveHierarchy.TabIndex = 1;
            this.radioButtonRecursiveHierarchy.TabStop = true;
            this.radioButtonRecursiveHierarchy.Text = "Recursive Hierarchy";
            this.radioButtonRecursiveHierarchy.UseVisualStyleBackColor = true;
            this.radioButtonRecursiveHierarchy.CheckedChanged += new System.EventHandler(this.radioButtonRecursiveHierarchy_CheckedChanged);
            // 
            // radioButtonManual
            // 
            this.radioButtonManual.AutoSize = true;
            this.radioButtonManual.Location = new System.Drawing.Point(20, 29);
            this.radioButtonManual.Name = "radioButtonManual";
            this.radioButtonManual.Size = new System.Drawing.Size(99, 17);
            this.radioButtonManual.TabIndex = 0;
            this.radioButtonManual.TabStop = true;
            this.radioButtonManual.Text = "Manual Hierarchy";
            this.radioButtonManual.UseVisualStyleBackColor = true;
            this.radioButtonManual.CheckedChanged += new System.EventHandler(this.radioButtonManual_CheckedChanged);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(372, 348);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(80, 24);
            this.okButton.TabIndex = 12;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(458, 348);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(80, 24);
            this.cancelButton.TabIndex = 13;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(544, 378);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.groupBoxRecursiveHierarchy);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.comboBoxExpandCollapseColumn);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.comboBoxExpandCollapseMode);
            this.Controls.Add(this.GroupBoxSelfReferencing);
            this.Controls.Add(this.groupBoxRecursiveFormatting);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimumSize = new System.Drawing.Size(450, 400);
            this.Name = "GroupBoxSelfReferencing";
            this.Text = "CALSAVO HIERARCHY EDIT FORM";
            this.Load += new System.EventHandler(this.webForm1_Load);
            this.GroupBoxSelfReferencing.ResumeLayout(false);
            this.GroupBoxSelfReferencing.PerformLayout();
            this.groupBoxParentRootValue.ResumeLayout(false);
            this.groupBoxRecursiveFormatting.ResumeLayout(false);
            this.groupBoxRecursiveFormatting.PerformLayout();
            this.groupBoxRecursiveHierarchy.ResumeLayout(false);
            this.groupBoxRecursiveHierarchy.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
