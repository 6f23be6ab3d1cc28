/*
 * A dialog that places a JNSAS control, built for a given RibbonContextualTab, so that it fills a
 * panel above an OK button that also serves as the form's accept button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon.Design
{
	/// <summary>
	/// Form that hosts the designer control of a contextual tab.
	/// </summary>
	internal class ContextualTabDesignerForm : Form
	{
		// Methods
		public ContextualTabDesignerForm(RibbonContextualTab contextualTab)
		{
			this.InitializeComponent();
			Janus.Windows.Ribbon.Ribbon ribbon = contextualTab.Ribbon;
			// The ribbon's reference control is preferred, and the ribbon's parent is used when
			// getRefControl returns null.
			Control parentControl = ribbon.getRefControl();
			if (parentControl == null)
				parentControl = ribbon.Parent;
			JNSAS ctrl = new JNSAS(contextualTab, parentControl);
			// Because it is docked to fill the anchored panel, the control grows and shrinks with
			// the form.
			ctrl.Dock = DockStyle.Fill;
			this.panel1.Controls.Add(ctrl);
		}

		private void ContextualTabDesignerForm_Load(object sender, EventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
				this.components.Dispose();
			base.Dispose (disposing);
		}

		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();

			// panel1
			this.panel1.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = Localization.L_("ᓙᓊᓗᓎᓕᒚ");
			this.panel1.Size = new Size(484, 396);
			this.panel1.TabIndex = 0;

			// button1
			this.button1.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button1.Location = new System.Drawing.Point(397, 402);
			this.button1.Name = Localization.L_("ᓋᓝᓗᒸᒴ");
			this.button1.Size = new Size(75, 23);
			this.button1.TabIndex = 1;
			this.button1.Text = Localization.L_("ᒸᒴ");
			this.button1.UseVisualStyleBackColor = true;

			// ContextualTabDesignerForm
			this.AcceptButton = this.button1;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new Size(484, 437);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.panel1);
			this.Name = Localization.L_("ᒬᓘᓗᓝᓛᓘᓕᓜᒭᓎᓜᓒᓐᓗᓎᓛᒭᓒᓊᓕᓘᓐ");
			this.Text = Localization.L_("ᒬᓘᓗᓝᓛᓘᓕᓜᒉᒭᓎᓜᓒᓐᓗᓎᓛ");
			this.Load += new System.EventHandler(this.ContextualTabDesignerForm_Load);
			this.ResumeLayout(false);
		}

		// Fields
		private IContainer components;
		private Panel panel1;
		private Button button1;
	}
}
