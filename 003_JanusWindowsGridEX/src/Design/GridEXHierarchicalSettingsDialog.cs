/*
 * A modal design-time editor for how a GridEXTable arranges its rows in a hierarchy. EditSettings
 * copies the table's HierarchicalMode and the given settings object into the controls, then shows
 * the form. Only on an OK result does it write the control values back into the table's
 * HierarchicalMode and SelfReferencingSettings; Cancel leaves the table untouched. While the form
 * is open, the radio-button and parent-root-mode handlers enable or disable the dependent
 * controls. The self-referencing and child-list group boxes share one location and size, so each
 * radio handler raises its own box to the front.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Janus.Windows.GridEX.Design
{
    internal class GridEXHierarchicalSettingsDialog : Form
    {
        private IContainer components;
        private GroupBox grpSelfReferencing;
        private Label lblParentDataMember;
        private Label lblChildDataMember;
        private ComboBox cboChildMember;
        private ComboBox cboParentMember;
        private ComboBox cboParentRootMode;
        private Label lblParentRootMode;
        private CheckBox chkTreatOrphanRowsAsRoot;
        private TypedValueEditor parentRootValueEditor;
        private GroupBox grpSelfReferencingChildList;
        private ComboBox cboChildListMember;
        private Label lblChildListMember;
        private Label lblRootRowsHint;
        private Label lblExpandColumn;
        private ComboBox cboExpandColumn;
        private Label lblHierarchicalGroupMode;
        private ComboBox cboHierarchicalGroupMode;
        private GroupBox grpParentRootValue;
        private GroupBox grpHierarchicalMode;
        private RadioButton optUseChildTables;
        private RadioButton optSelfReferencing;
        private RadioButton optSelfReferencingChildList;
        private Button btnOK;
        private Button btnCancel;
        /// <summary>
        /// Set from settings.Table at the start of EditSettings. On OK, every write goes to this
        /// table's properties.
        /// </summary>
        private GridEXTable table;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
				components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.grpSelfReferencing = new GroupBox();
            this.grpParentRootValue = new GroupBox();
            this.parentRootValueEditor = new TypedValueEditor();
            this.lblRootRowsHint = new Label();
            this.chkTreatOrphanRowsAsRoot = new CheckBox();
            this.cboParentRootMode = new ComboBox();
            this.lblParentRootMode = new Label();
            this.cboChildMember = new ComboBox();
            this.cboParentMember = new ComboBox();
            this.lblParentDataMember = new Label();
            this.lblChildDataMember = new Label();
            this.grpSelfReferencingChildList = new GroupBox();
            this.cboChildListMember = new ComboBox();
            this.lblChildListMember = new Label();
            this.lblExpandColumn = new Label();
            this.cboExpandColumn = new ComboBox();
            this.lblHierarchicalGroupMode = new Label();
            this.cboHierarchicalGroupMode = new ComboBox();
            this.grpHierarchicalMode = new GroupBox();
            this.optSelfReferencingChildList = new RadioButton();
            this.optSelfReferencing = new RadioButton();
            this.optUseChildTables = new RadioButton();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.grpSelfReferencing.SuspendLayout();
            this.grpParentRootValue.SuspendLayout();
            this.grpSelfReferencingChildList.SuspendLayout();
            this.grpHierarchicalMode.SuspendLayout();
            this.SuspendLayout();
            this.grpSelfReferencing.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.grpSelfReferencing.Controls.Add(this.grpParentRootValue);
            this.grpSelfReferencing.Controls.Add(this.lblRootRowsHint);
            this.grpSelfReferencing.Controls.Add(this.chkTreatOrphanRowsAsRoot);
            this.grpSelfReferencing.Controls.Add(this.cboParentRootMode);
            this.grpSelfReferencing.Controls.Add(this.lblParentRootMode);
            this.grpSelfReferencing.Controls.Add(this.cboChildMember);
            this.grpSelfReferencing.Controls.Add(this.cboParentMember);
            this.grpSelfReferencing.Controls.Add(this.lblParentDataMember);
            this.grpSelfReferencing.Controls.Add(this.lblChildDataMember);
            this.grpSelfReferencing.Enabled = false;
			this.grpSelfReferencing.Location = new System.Drawing.Point(20, 0x40);
			this.grpSelfReferencing.Name = global::a.cli("ᓐᓋᒼᓎᓕᓏᒻᓎᓏᓎᓛᓎᓗᓌᓒᓗᓐ");
			this.grpSelfReferencing.Size = new System.Drawing.Size(0x206, 0xcf);
            this.grpSelfReferencing.TabIndex = 2;
            this.grpSelfReferencing.TabStop = false;
            this.grpSelfReferencing.Text = global::a.cli("ᒼᓙᓎᓌᓒᓏᓢᒉᓝᓑᓎᒉᓔᓎᓢᓜᒉᓝᓑᓊᓝᒉᓛᓎᓕᓊᓝᓎᒉᓛᓘᓠᓜᒉᓒᓗᒉᓝᓑᓎᒉᓍᓊᓝᓊᓜᓘᓞᓛᓌᓎᒣ");
            this.grpParentRootValue.Controls.Add(this.parentRootValueEditor);
            this.grpParentRootValue.Enabled = false;
			this.grpParentRootValue.Location = new System.Drawing.Point(0x13, 0x76);
			this.grpParentRootValue.Name = global::a.cli("ᓐᓋᒹᓊᓛᓎᓗᓝᒻᓘᓘᓝᒿᓊᓕᓞᓎ");
			this.grpParentRootValue.Size = new System.Drawing.Size(0x137, 80);
            this.grpParentRootValue.TabIndex = 11;
            this.grpParentRootValue.TabStop = false;
            this.grpParentRootValue.Text = global::a.cli("ᒹᓊᓛᓎᓗᓝᒻᓘᓘᓝᒿᓊᓕᓞᓎᒣ");
            this.parentRootValueEditor.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.parentRootValueEditor.Location = new System.Drawing.Point(0x12, 0x13);
			this.parentRootValueEditor.Name = global::a.cli("ᓘᓋᓎᓌᓝᒽᓢᓙᓎᒬᓘᓗᓝᓛᓘᓕᒚ");
            this.parentRootValueEditor.Size = new System.Drawing.Size(0x11f, 60);
            this.parentRootValueEditor.TabIndex = 6;
            this.lblRootRowsHint.AutoSize = true;
            this.lblRootRowsHint.Location = new System.Drawing.Point(0x10, 0x45);
			this.lblRootRowsHint.Name = global::a.cli("ᓕᓊᓋᓎᓕᒢ");
            this.lblRootRowsHint.Size = new System.Drawing.Size(0x18b, 13);
            this.lblRootRowsHint.TabIndex = 10;
            this.lblRootRowsHint.Text = global::a.cli("ᒼᓎᓕᓎᓌᓝᒉᓝᓑᓎᒉᓌᓛᓒᓝᓎᓛᓒᓊᒉᓝᓘᒉᓞᓜᓎᒉᓠᓑᓎᓗᒉᓍᓎᓏᓒᓗᓒᓗᓐᒉᓠᓑᓒᓌᓑᒉᓛᓘᓠᓜᒉᓒᓗᒉᓝᓑᓎᒉᓍᓊᓝᓊᓜᓘᓞᓛᓌᓎᒉᓊᓛᓎᒉᓛᓘᓘᓝᒉᓛᓘᓠᓜ");
            this.chkTreatOrphanRowsAsRoot.AutoSize = true;
            this.chkTreatOrphanRowsAsRoot.CheckAlign = ContentAlignment.MiddleRight;
            this.chkTreatOrphanRowsAsRoot.Location = new System.Drawing.Point(0x166, 0x76);
			this.chkTreatOrphanRowsAsRoot.Name = global::a.cli("ᓌᓑᓔᒽᓛᓎᓊᓝᒸᓛᓙᓑᓊᓗᒻᓘᓠᓜᒪᓜᒻᓘᓘᓝ");
            this.chkTreatOrphanRowsAsRoot.Size = new System.Drawing.Size(0x94, 0x11);
            this.chkTreatOrphanRowsAsRoot.TabIndex = 7;
            this.chkTreatOrphanRowsAsRoot.Text = global::a.cli("ᒽᓛᓎᓊᓝᒸᓛᓙᓑᓊᓗᒻᓘᓠᓜᒪᓜᒻᓘᓘᓝ");
            this.cboParentRootMode.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.cboParentRootMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboParentRootMode.FormattingEnabled = true;
            this.cboParentRootMode.Location = new System.Drawing.Point(130, 0x5b);
			this.cboParentRootMode.Name = global::a.cli("ᓌᓋᓘᒹᓊᓛᓎᓗᓝᒻᓘᓘᓝᒶᓘᓍᓎ");
            this.cboParentRootMode.Size = new System.Drawing.Size(0x109, 0x15);
            this.cboParentRootMode.TabIndex = 5;
            this.cboParentRootMode.SelectedIndexChanged += new EventHandler(this.ParentRootMode_SelectedIndexChanged);
            this.lblParentRootMode.AutoSize = true;
            this.lblParentRootMode.Location = new System.Drawing.Point(0x10, 0x5b);
			this.lblParentRootMode.Name = global::a.cli("ᓕᓊᓋᓎᓕᒝ");
            this.lblParentRootMode.Size = new System.Drawing.Size(0x61, 13);
            this.lblParentRootMode.TabIndex = 4;
            this.lblParentRootMode.Text = global::a.cli("ᒹᓊᓛᓎᓗᓝᒉᒻᓘᓘᓝᒉᒶᓘᓍᓎᒣ");
            this.cboChildMember.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.cboChildMember.FormattingEnabled = true;
            this.cboChildMember.Location = new System.Drawing.Point(0x10a, 40);
			this.cboChildMember.Name = global::a.cli("ᓌᓋᓘᒬᓑᓒᓕᓍᒶᓎᓖᓋᓎᓛ");
            this.cboChildMember.Size = new System.Drawing.Size(0xf0, 0x15);
            this.cboChildMember.TabIndex = 3;
            this.cboParentMember.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.cboParentMember.FormattingEnabled = true;
            this.cboParentMember.Location = new System.Drawing.Point(0x13, 40);
			this.cboParentMember.Name = global::a.cli("ᓌᓋᓘᒹᓊᓛᓎᓗᓝᒶᓎᓖᓋᓎᓛ");
            this.cboParentMember.Size = new System.Drawing.Size(0xf0, 0x15);
            this.cboParentMember.TabIndex = 2;
            this.lblParentDataMember.AutoSize = true;
            this.lblParentDataMember.Location = new System.Drawing.Point(0x10, 20);
			this.lblParentDataMember.Name = global::a.cli("ᓕᓊᓋᓎᓕᒛ");
            this.lblParentDataMember.Size = new System.Drawing.Size(0x66, 13);
            this.lblParentDataMember.TabIndex = 1;
            this.lblParentDataMember.Text = global::a.cli("ᒹᓊᓛᓎᓗᓝᒭᓊᓝᓊᒶᓎᓖᓋᓎᓛᒣ");
            this.lblChildDataMember.AutoSize = true;
            this.lblChildDataMember.Location = new System.Drawing.Point(0x107, 20);
			this.lblChildDataMember.Name = global::a.cli("ᓕᓊᓋᓎᓕᒚ");
            this.lblChildDataMember.Size = new System.Drawing.Size(0x5e, 13);
            this.lblChildDataMember.TabIndex = 0;
            this.lblChildDataMember.Text = global::a.cli("ᒬᓑᓒᓕᓍᒭᓊᓝᓊᒶᓎᓖᓋᓎᓛᒣ");
            this.grpSelfReferencingChildList.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.grpSelfReferencingChildList.Controls.Add(this.cboChildListMember);
            this.grpSelfReferencingChildList.Controls.Add(this.lblChildListMember);
            this.grpSelfReferencingChildList.Location = new System.Drawing.Point(20, 0x40);
			this.grpSelfReferencingChildList.Name = global::a.cli("ᓐᓋᒼᓎᓕᓏᒻᓎᓏᓎᓛᓎᓗᓌᓒᓗᓐᒬᓑᓒᓕᓍᒵᓒᓜᓝᒶᓎᓖᓋᓎᓛ");
			this.grpSelfReferencingChildList.Size = new System.Drawing.Size(0x206, 0xcf);
            this.grpSelfReferencingChildList.TabIndex = 6;
            this.grpSelfReferencingChildList.TabStop = false;
            this.grpSelfReferencingChildList.Text = global::a.cli("ᒼᓙᓎᓌᓒᓏᓢᒉᓝᓑᓎᒉᓙᓛᓘᓙᓎᓛᓝᓢᒉᓘᓛᒉᓛᓎᓕᓊᓝᓒᓘᓗᒉᓝᓑᓊᓝᒉᓛᓎᓝᓞᓛᓗᓜᒉᓝᓑᓎᒉᓕᓒᓜᓝᒉᓘᓏᒉᓌᓑᓒᓕᓍᒉᓛᓘᓠᓜᒉᓘᓏᒉᓊᒉᓛᓘᓠᒣ");
            this.cboChildListMember.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.cboChildListMember.FormattingEnabled = true;
            this.cboChildListMember.Location = new System.Drawing.Point(130, 0x24);
			this.cboChildListMember.Name = global::a.cli("ᓌᓋᓘᒬᓑᓒᓕᓍᒵᓒᓜᓝᒶᓎᓖᓋᓎᓛ");
            this.cboChildListMember.Size = new System.Drawing.Size(0x109, 0x15);
            this.cboChildListMember.TabIndex = 2;
            this.lblChildListMember.AutoSize = true;
            this.lblChildListMember.Location = new System.Drawing.Point(0x22, 0x27);
			this.lblChildListMember.Name = global::a.cli("ᓕᓊᓋᓎᓕᒟ");
            this.lblChildListMember.Size = new System.Drawing.Size(0x57, 13);
            this.lblChildListMember.TabIndex = 1;
            this.lblChildListMember.Text = global::a.cli("ᒬᓑᓒᓕᓍᒵᓒᓜᓝᒶᓎᓖᓋᓎᓛᒣ");
            this.lblExpandColumn.AutoSize = true;
            this.lblExpandColumn.Location = new System.Drawing.Point(0x17, 0x137);
			this.lblExpandColumn.Name = global::a.cli("ᓕᓊᓋᓎᓕᒞ");
            this.lblExpandColumn.Size = new System.Drawing.Size(0x51, 13);
            this.lblExpandColumn.TabIndex = 10;
            this.lblExpandColumn.Text = global::a.cli("ᒮᓡᓙᓊᓗᓍᒬᓘᓕᓞᓖᓗᒣ");
            this.cboExpandColumn.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.cboExpandColumn.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboExpandColumn.FormattingEnabled = true;
            this.cboExpandColumn.Location = new System.Drawing.Point(150, 0x134);
			this.cboExpandColumn.Name = global::a.cli("ᓌᓋᓘᒮᓡᓙᓊᓗᓍᒬᓘᓕᓞᓖᓗ");
            this.cboExpandColumn.Size = new System.Drawing.Size(0x109, 0x15);
            this.cboExpandColumn.TabIndex = 9;
            this.lblHierarchicalGroupMode.AutoSize = true;
            this.lblHierarchicalGroupMode.Location = new System.Drawing.Point(0x17, 0x11c);
			this.lblHierarchicalGroupMode.Name = global::a.cli("ᓕᓊᓋᓎᓕᒜ");
            this.lblHierarchicalGroupMode.Size = new System.Drawing.Size(0x7a, 13);
            this.lblHierarchicalGroupMode.TabIndex = 8;
            this.lblHierarchicalGroupMode.Text = global::a.cli("ᒱᓒᓎᓛᓊᓛᓌᓑᓒᓌᓊᓕᒰᓛᓘᓞᓙᒶᓘᓍᓎᒣ");
            this.cboHierarchicalGroupMode.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.cboHierarchicalGroupMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboHierarchicalGroupMode.FormattingEnabled = true;
            this.cboHierarchicalGroupMode.Location = new System.Drawing.Point(150, 0x119);
			this.cboHierarchicalGroupMode.Name = global::a.cli("ᓌᓋᓘᒱᓒᓎᓛᓊᓛᓌᓑᓒᓌᓊᓕᒰᓛᓘᓞᓙᒶᓘᓍᓎ");
            this.cboHierarchicalGroupMode.Size = new System.Drawing.Size(0x109, 0x15);
            this.cboHierarchicalGroupMode.TabIndex = 7;
            this.grpHierarchicalMode.Controls.Add(this.optSelfReferencingChildList);
            this.grpHierarchicalMode.Controls.Add(this.optSelfReferencing);
            this.grpHierarchicalMode.Controls.Add(this.optUseChildTables);
            this.grpHierarchicalMode.Location = new System.Drawing.Point(20, 6);
			this.grpHierarchicalMode.Name = global::a.cli("ᓐᓛᓘᓞᓙᒫᓘᓡᒛ");
			this.grpHierarchicalMode.Size = new System.Drawing.Size(0x206, 0x34);
            this.grpHierarchicalMode.TabIndex = 11;
            this.grpHierarchicalMode.TabStop = false;
            this.grpHierarchicalMode.Text = global::a.cli("ᒱᓒᓎᓛᓊᓛᓌᓑᓒᓌᓊᓕᒉᒶᓘᓍᓎᒣ");
            this.optSelfReferencingChildList.AutoSize = true;
            this.optSelfReferencingChildList.Location = new System.Drawing.Point(0x16e, 0x1d);
			this.optSelfReferencingChildList.Name = global::a.cli("ᓘᓙᓝᒼᓎᓕᓏᒻᓎᓏᓎᓛᓎᓗᓌᓒᓗᓐᒬᓑᓒᓕᓍᒵᓒᓜᓝ");
            this.optSelfReferencingChildList.Size = new System.Drawing.Size(140, 0x11);
            this.optSelfReferencingChildList.TabIndex = 2;
            this.optSelfReferencingChildList.TabStop = true;
            this.optSelfReferencingChildList.Text = global::a.cli("ᒼᓎᓕᓏᒻᓎᓏᓎᓛᓎᓗᓌᓒᓗᓐᒬᓑᓒᓕᓍᒵᓒᓜᓝ");
            this.optSelfReferencingChildList.UseVisualStyleBackColor = true;
            this.optSelfReferencingChildList.CheckedChanged += new EventHandler(this.SelfReferencingChildList_CheckedChanged);
            this.optSelfReferencing.AutoSize = true;
            this.optSelfReferencing.Location = new System.Drawing.Point(0xc0, 0x1d);
			this.optSelfReferencing.Name = global::a.cli("ᓘᓙᓝᒼᓎᓕᓏᒻᓎᓏᓎᓛᓎᓗᓌᓒᓗᓐ");
            this.optSelfReferencing.Size = new System.Drawing.Size(0x65, 0x11);
            this.optSelfReferencing.TabIndex = 1;
            this.optSelfReferencing.TabStop = true;
            this.optSelfReferencing.Text = global::a.cli("ᒼᓎᓕᓏᒻᓎᓏᓎᓛᓎᓗᓌᓒᓗᓐ");
            this.optSelfReferencing.UseVisualStyleBackColor = true;
            this.optSelfReferencing.CheckedChanged += new EventHandler(this.SelfReferencing_CheckedChanged);
            this.optUseChildTables.AutoSize = true;
            this.optUseChildTables.Location = new System.Drawing.Point(20, 0x1d);
			this.optUseChildTables.Name = global::a.cli("ᓘᓙᓝᒾᓜᓎᒬᓑᓒᓕᓍᒽᓊᓋᓕᓎᓜ");
            this.optUseChildTables.Size = new System.Drawing.Size(0x63, 0x11);
            this.optUseChildTables.TabIndex = 0;
            this.optUseChildTables.TabStop = true;
            this.optUseChildTables.Text = global::a.cli("ᒾᓜᓎᒬᓑᓒᓕᓍᒽᓊᓋᓕᓎᓜ");
            this.optUseChildTables.UseVisualStyleBackColor = true;
            this.optUseChildTables.CheckedChanged += new EventHandler(this.UseChildTables_CheckedChanged);
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(0x174, 0x15c);
			this.btnOK.Name = global::a.cli("ᓋᓝᓗᒸᓔ");
            this.btnOK.Size = new System.Drawing.Size(80, 0x18);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = global::a.cli("ᒸᒴ");
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(0x1ca, 0x15c);
			this.btnCancel.Name = global::a.cli("ᓋᓝᓗᒬᓊᓗᓌᓎᓕ");
            this.btnCancel.Size = new System.Drawing.Size(80, 0x18);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = global::a.cli("ᒬᓊᓗᓌᓎᓕ");
            this.btnCancel.UseVisualStyleBackColor = true;
            base.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.btnCancel;
            base.ClientSize = new System.Drawing.Size(0x220, 0x17a);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.grpHierarchicalMode);
            base.Controls.Add(this.lblExpandColumn);
            base.Controls.Add(this.cboExpandColumn);
            base.Controls.Add(this.lblHierarchicalGroupMode);
            base.Controls.Add(this.cboHierarchicalGroupMode);
            base.Controls.Add(this.grpSelfReferencing);
            base.Controls.Add(this.grpSelfReferencingChildList);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimumSize = new System.Drawing.Size(450, 400);
			base.Name = global::a.cli("ᒼᓎᓕᓏᒻᓎᓏᓎᓛᓎᓗᓌᓒᓗᓐᓀᓒᓣᓊᓛᓍ");
            this.Text = global::a.cli("ᒼᓎᓕᓏᒉᒻᓎᓏᓎᓛᓎᓗᓌᓒᓗᓐᒉᒼᓎᓝᓝᓒᓗᓐᓜ");
            base.Load += new EventHandler(this.Dialog_Load);
            this.grpSelfReferencing.ResumeLayout(false);
            this.grpSelfReferencing.PerformLayout();
            this.grpParentRootValue.ResumeLayout(false);
            this.grpSelfReferencingChildList.ResumeLayout(false);
            this.grpSelfReferencingChildList.PerformLayout();
            this.grpHierarchicalMode.ResumeLayout(false);
            this.grpHierarchicalMode.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        internal GridEXHierarchicalSettingsDialog()
        {
            this.InitializeComponent();
        }

        private void Dialog_Load(object sender, EventArgs e)
        {
        }

        internal DialogResult EditSettings(GridEXSelfReferencingSettings settings)
        {
            this.table = settings.Table;
            // A HierarchicalMode not listed here leaves every option unchecked. If none is checked
            // on OK, the if/else chain below leaves the table's mode as it was.
            switch (this.table.HierarchicalMode)
            {
                case HierarchicalMode.SelfReferencing:
                    this.optSelfReferencing.Checked = true;
                    break;

                case HierarchicalMode.SelfReferencingChildList:
                    this.optSelfReferencingChildList.Checked = true;
                    break;

                case HierarchicalMode.UseChildTables:
                    this.optUseChildTables.Checked = true;
                    break;
            }
            // The parent and child member combos keep the default editable style, so their Text
            // may hold a name not in the filled list. That Text is what gets saved on OK.
            this.FillMembers(this.cboParentMember, this.table.GetTableProperties(true, false));
            this.cboParentMember.Text = settings.ParentDataMember;
            this.FillMembers(this.cboChildMember, this.table.GetTableProperties(true, false));
            this.cboChildMember.Text = settings.ChildDataMember;
            // The enum values are bound as the DataSource, and the boxed setting value is then
            // selected, which picks the matching entry by equality.
            this.cboHierarchicalGroupMode.DataSource = Enum.GetValues(typeof(HierarchicalGroupMode));
            this.cboHierarchicalGroupMode.SelectedItem = settings.HierarchicalGroupMode;
            this.cboParentRootMode.DataSource = Enum.GetValues(typeof(ParentRootMode));
            this.cboParentRootMode.SelectedItem = settings.ParentRootMode;
            this.FillExpandColumns(this.table);
            this.parentRootValueEditor.SetValue(settings.ParentRootValue);
            this.chkTreatOrphanRowsAsRoot.Checked = settings.TreatOrphanRowsAsRoot;
            this.FillMembers(this.cboChildListMember, this.table.GetTableProperties(false, true));
            this.cboChildListMember.Text = settings.ChildListMember;
            // Blocks until the form closes. AcceptButton and CancelButton let Enter and Esc act as
            // OK and Cancel.
            DialogResult dialogResult = base.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                if (this.optUseChildTables.Checked)
                {
                    this.table.HierarchicalMode = HierarchicalMode.UseChildTables;
                }
                else if (this.optSelfReferencing.Checked)
                {
                    this.table.HierarchicalMode = HierarchicalMode.SelfReferencing;
                }
                else if (this.optSelfReferencingChildList.Checked)
                {
                    this.table.HierarchicalMode = HierarchicalMode.SelfReferencingChildList;
                }
                this.table.SelfReferencingSettings.ChildListMember = this.cboChildListMember.Text;
                this.table.SelfReferencingSettings.ChildDataMember = this.cboChildMember.Text;
                // The first expand-column entry holds DBNull.Value to mark the no-column choice.
                // It is mapped back to null here; any other value is the GridEXColumn itself.
                object selectedValue = this.cboExpandColumn.SelectedValue;
                if (selectedValue == DBNull.Value)
                {
                    this.table.SelfReferencingSettings.ExpandColumn = null;
                }
                else
                {
                    this.table.SelfReferencingSettings.ExpandColumn = (GridEXColumn)selectedValue;
                }
                this.table.SelfReferencingSettings.HierarchicalGroupMode = (HierarchicalGroupMode)this.cboHierarchicalGroupMode.SelectedItem;
                this.table.SelfReferencingSettings.ParentDataMember = this.cboParentMember.Text;
                this.table.SelfReferencingSettings.ParentRootMode = (ParentRootMode)this.cboParentRootMode.SelectedItem;
                // The root value is kept only in UseParentRootValue mode. Any other mode stores
                // null, so whatever the disabled editor holds is discarded.
                if (this.table.SelfReferencingSettings.ParentRootMode == ParentRootMode.UseParentRootValue)
                {
                    this.table.SelfReferencingSettings.ParentRootValue = this.parentRootValueEditor.GetValue();
                }
                else
                {
                    this.table.SelfReferencingSettings.ParentRootValue = null;
                }
                this.table.SelfReferencingSettings.TreatOrphanRowsAsRoot = this.chkTreatOrphanRowsAsRoot.Checked;
            }
            return dialogResult;
        }

        /// <summary>
        /// Appends each property's Name to the combo's items without clearing existing entries. A
        /// null array adds nothing.
        /// </summary>
        private void FillMembers(ComboBox comboBox, System.ComponentModel.PropertyDescriptor[] properties)
        {
            if (properties != null)
            {
                foreach (System.ComponentModel.PropertyDescriptor property in properties)
                {
                    comboBox.Items.Add(property.Name);
                }
            }
        }

        /// <summary>
        /// Builds a value list with a DBNull.Value entry first, followed by one entry per table
        /// column: the column itself as the value and its Key as the display text. It then selects
        /// the table's current ExpandColumn, or the DBNull entry when none is set.
        /// </summary>
        private void FillExpandColumns(GridEXTable gridTable)
        {
	cboExpandColumn.ValueMember = global::a.cli("ᒿᓊᓕᓞᓎ");
	cboExpandColumn.DisplayMember = global::a.cli("ᒽᓎᓡᓝ");
            GridEXValueListItemCollection list = new GridEXValueListItemCollection();
            list.Add(System.DBNull.Value, global::a.cli("ᒑᒷᓘᓗᓎᒒ"));
            foreach (GridEXColumn cole in gridTable.Columns)
            {
                list.Add(cole, cole.Key);
            }
            this.cboExpandColumn.DataSource = list;
            GridEXColumn expandColumn = gridTable.SelfReferencingSettings.ExpandColumn;
            if (expandColumn == null)
            {
                this.cboExpandColumn.SelectedValue = System.DBNull.Value;
            }
            else
            {
                this.cboExpandColumn.SelectedValue = expandColumn;
            }
        }

        /// <summary>
        /// Enables the parent-root-value box only while UseParentRootValue is the selected mode.
        /// </summary>
        private void ParentRootMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            ParentRootMode selectedItem = (ParentRootMode) this.cboParentRootMode.SelectedItem;
            this.grpParentRootValue.Enabled = selectedItem == ParentRootMode.UseParentRootValue;
        }

        /// <summary>
        /// Disables the group-mode and expand-column combos while Use Child Tables is checked, and
        /// enables them otherwise.
        /// </summary>
        private void UseChildTables_CheckedChanged(object sender, EventArgs e)
        {
            this.cboHierarchicalGroupMode.Enabled = !this.optUseChildTables.Checked;
            this.cboExpandColumn.Enabled = !this.optUseChildTables.Checked;
        }

        /// <summary>
        /// Runs when the option becomes checked and when it becomes unchecked. The box is enabled
        /// only while checked, and BringToFront lifts it above the child-list box that occupies the
        /// same area.
        /// </summary>
        private void SelfReferencing_CheckedChanged(object sender, EventArgs e)
        {
            this.grpSelfReferencing.Enabled = this.optSelfReferencing.Checked;
            this.grpSelfReferencing.BringToFront();
        }

        /// <summary>
        /// Mirrors SelfReferencing_CheckedChanged for the child-list box, which overlaps the
        /// self-referencing box.
        /// </summary>
        private void SelfReferencingChildList_CheckedChanged(object sender, EventArgs e)
        {
            this.grpSelfReferencingChildList.Enabled = this.optSelfReferencingChildList.Checked;
            this.grpSelfReferencingChildList.BringToFront();
        }
    }
}
