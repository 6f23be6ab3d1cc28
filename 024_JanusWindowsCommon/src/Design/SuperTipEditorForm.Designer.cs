using System.Drawing;

namespace Janus.Windows.Common.Design
{
	internal partial class SuperTipEditorForm
	{
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.headerTextBox = new System.Windows.Forms.TextBox();
			this.textColumnLabel = new System.Windows.Forms.Label();
			this.descriptionLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.footerLabel = new System.Windows.Forms.Label();
			this.footerTextBox = new System.Windows.Forms.TextBox();
			this.previewButton = new System.Windows.Forms.Button();
			this.headerImageEditor = new Janus.Windows.Common.Design.SuperTipImageEditor();
			this.footerImageEditor = new Janus.Windows.Common.Design.SuperTipImageEditor();
			this.descriptionTextBox = new System.Windows.Forms.TextBox();
			this.imageEditor = new Janus.Windows.Common.Design.SuperTipImageEditor();
			this.imageColumnLabel = new System.Windows.Forms.Label();
			this.headerLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			this.headerTextBox.Location = new System.Drawing.Point(102, 32);
			this.headerTextBox.Name = global::a.lw("ᓝᓡᓝᒱᓎᓊᓍᓎᓛᒽᓎᓡᓝ");
			this.headerTextBox.Size = new System.Drawing.Size(226, 20);
			this.headerTextBox.TabIndex = 0;
			this.textColumnLabel.AutoSize = true;
			this.textColumnLabel.Location = new System.Drawing.Point(99, 9);
			this.textColumnLabel.Name = global::a.lw("ᓕᓊᓋᓎᓕᒚ");
			this.textColumnLabel.Size = new System.Drawing.Size(31, 13);
			this.textColumnLabel.TabIndex = 1;
			this.textColumnLabel.Text = global::a.lw("ᒽᓎᓡᓝᒣ");
			this.descriptionLabel.AutoSize = true;
			this.descriptionLabel.Location = new System.Drawing.Point(18, 61);
			this.descriptionLabel.Name = global::a.lw("ᓕᓊᓋᓎᓕᒛ");
			this.descriptionLabel.Size = new System.Drawing.Size(63, 13);
			this.descriptionLabel.TabIndex = 2;
			this.descriptionLabel.Text = global::a.lw("ᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗᒣ");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(289, 166);
			this.okButton.Name = global::a.lw("ᓋᓝᓗᒸᒴ");
			this.okButton.Size = new System.Drawing.Size(80, 24);
			this.okButton.TabIndex = 4;
			this.okButton.Text = global::a.lw("ᒸᒴ");
			this.okButton.UseVisualStyleBackColor = true;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(375, 166);
			this.cancelButton.Name = global::a.lw("ᓋᓝᓗᒬᓊᓗᓌᓎᓕ");
			this.cancelButton.Size = new System.Drawing.Size(80, 24);
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = global::a.lw("ᒬᓊᓗᓌᓎᓕ");
			this.cancelButton.UseVisualStyleBackColor = true;
			this.footerLabel.AutoSize = true;
			this.footerLabel.Location = new System.Drawing.Point(18, 133);
			this.footerLabel.Name = global::a.lw("ᓕᓊᓋᓎᓕᒜ");
			this.footerLabel.Size = new System.Drawing.Size(37, 13);
			this.footerLabel.TabIndex = 7;
			this.footerLabel.Text = global::a.lw("ᒯᓘᓘᓝᓎᓛ");
			this.footerTextBox.Location = new System.Drawing.Point(102, 130);
			this.footerTextBox.Name = global::a.lw("ᓝᓡᓝᒯᓘᓘᓝᓎᓛ");
			this.footerTextBox.Size = new System.Drawing.Size(226, 20);
			this.footerTextBox.TabIndex = 6;
			this.previewButton.Location = new System.Drawing.Point(461, 166);
			this.previewButton.Name = global::a.lw("ᓋᓞᓝᓝᓘᓗᒚ");
			this.previewButton.Size = new System.Drawing.Size(80, 24);
			this.previewButton.TabIndex = 8;
			this.previewButton.Text = global::a.lw("ᒹᓛᓎᓟᓒᓎᓠᒗᒗᒗ");
			this.previewButton.UseVisualStyleBackColor = true;
			this.previewButton.Click += new System.EventHandler(this.PreviewButton_Click);
			this.headerImageEditor.BackColor = System.Drawing.SystemColors.Window;
			this.headerImageEditor.Location = new System.Drawing.Point(344, 32);
			this.headerImageEditor.Name = global::a.lw("ᓒᓎᒲᓖᓊᓐᓎ");
			this.headerImageEditor.Size = new System.Drawing.Size(197, 20);
			this.headerImageEditor.TabIndex = 9;
			this.footerImageEditor.BackColor = System.Drawing.SystemColors.Window;
			this.footerImageEditor.Location = new System.Drawing.Point(344, 130);
			this.footerImageEditor.Name = global::a.lw("ᓒᓎᒯᓘᓘᓝᓎᓛ");
			this.footerImageEditor.Size = new System.Drawing.Size(197, 20);
			this.footerImageEditor.TabIndex = 11;
			this.descriptionTextBox.Location = new System.Drawing.Point(102, 58);
			this.descriptionTextBox.Multiline = true;
			this.descriptionTextBox.Name = global::a.lw("ᓝᓡᓝᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ");
			this.descriptionTextBox.Size = new System.Drawing.Size(226, 65);
			this.descriptionTextBox.TabIndex = 3;
			this.imageEditor.BackColor = System.Drawing.SystemColors.Window;
			this.imageEditor.Location = new System.Drawing.Point(344, 58);
			this.imageEditor.Name = global::a.lw("ᓒᓎᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ");
			this.imageEditor.Size = new System.Drawing.Size(197, 20);
			this.imageEditor.TabIndex = 10;
			this.imageColumnLabel.AutoSize = true;
			this.imageColumnLabel.Location = new System.Drawing.Point(341, 9);
			this.imageColumnLabel.Name = global::a.lw("ᓕᓊᓋᓎᓕᒝ");
			this.imageColumnLabel.Size = new System.Drawing.Size(36, 13);
			this.imageColumnLabel.TabIndex = 12;
			this.imageColumnLabel.Text = global::a.lw("ᒲᓖᓊᓐᓎ");
			this.headerLabel.AutoSize = true;
			this.headerLabel.Location = new System.Drawing.Point(18, 35);
			this.headerLabel.Name = global::a.lw("ᓕᓊᓋᓎᓕᒞ");
			this.headerLabel.Size = new System.Drawing.Size(45, 13);
			this.headerLabel.TabIndex = 13;
			this.headerLabel.Text = global::a.lw("ᒱᓎᓊᓍᓎᓛᒣ");
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(550, 196);
			this.ControlBox = false;
			this.Controls.Add(this.headerLabel);
			this.Controls.Add(this.imageColumnLabel);
			this.Controls.Add(this.footerImageEditor);
			this.Controls.Add(this.imageEditor);
			this.Controls.Add(this.headerImageEditor);
			this.Controls.Add(this.previewButton);
			this.Controls.Add(this.footerLabel);
			this.Controls.Add(this.footerTextBox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.descriptionTextBox);
			this.Controls.Add(this.descriptionLabel);
			this.Controls.Add(this.textColumnLabel);
			this.Controls.Add(this.headerTextBox);
			this.Name = global::a.lw("ᒼᓞᓙᓎᓛᒽᓒᓙᒼᓎᓝᓝᓒᓗᓐᓜᒭᓒᓊᓕᓘᓐ");
			this.Text = global::a.lw("ᒽᓘᓘᓕᒽᓒᓙᒉᒼᓎᓝᓝᓒᓗᓐᓜ");
			this.Load += new System.EventHandler(this.SuperTipEditorForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
