/*
 * Edits a SuperTipSettings object in a modal dialog and changes the caller's object only when OK
 * is pressed. ShowEditor copies the given settings into a private working copy, loads its texts
 * into the three text boxes, and passes that same copy to the three image editors. It then shows
 * the dialog. On OK the copy is written back field by field, and on Cancel it is discarded. The
 * preview button shows the working copy in a SuperTipWindow.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Common.Design
{
	internal partial class SuperTipEditorForm : Form
	{
		/// <summary>
		/// The last preview window that was opened; it is closed before a new one is created, so
		/// the form keeps at most one preview open.
		/// </summary>
		private SuperTipWindow previewTip;
		private ITypeDescriptorContext context;
		private IServiceProvider serviceProvider;
		private SuperTipSettings settings;
		private JanusSuperTip superTip;
		/// <summary>
		/// Working copy shared by the text boxes, the image editors and the preview; its values
		/// reach settings only through the OK branch of ShowEditor.
		/// </summary>
		private SuperTipSettings editedSettings;
		private IContainer components;
		private TextBox headerTextBox;
		private Label textColumnLabel;
		private Label descriptionLabel;
		private Button okButton;
		private Button cancelButton;
		private Label footerLabel;
		private TextBox footerTextBox;
		private Button previewButton;
		private SuperTipImageEditor headerImageEditor;
		private SuperTipImageEditor footerImageEditor;
		private TextBox descriptionTextBox;
		private SuperTipImageEditor imageEditor;
		private Label imageColumnLabel;
		private Label headerLabel;

		public SuperTipEditorForm()
		{
			InitializeComponent();
			StartPosition = FormStartPosition.CenterScreen;
		}

		internal DialogResult ShowEditor(ITypeDescriptorContext typeContext, IServiceProvider provider, JanusSuperTip tip, SuperTipSettings tipSettings)
		{
			superTip = tip;
			context = typeContext;
			serviceProvider = provider;
			settings = tipSettings;
			// A new copy is made on each call, so edits from an earlier cancelled session cannot
			// carry over into this one.
			editedSettings = new SuperTipSettings();
			this.CopySettings(editedSettings, settings);
			headerTextBox.Text = editedSettings.HeaderText;
			descriptionTextBox.Text = editedSettings.Text;
			footerTextBox.Text = editedSettings.FooterText;
			headerImageEditor.Initialize(editedSettings, tip, a.lw("ᒱᓎᓊᓍᓎᓛᒲᓖᓊᓐᓎ"), a.lw("ᒱᓎᓊᓍᓎᓛᒲᓖᓊᓐᓎᒲᓗᓍᓎᓡ"), a.lw("ᒱᓎᓊᓍᓎᓛᒲᓖᓊᓐᓎᒴᓎᓢ"), typeContext, provider);
			imageEditor.Initialize(editedSettings, tip, a.lw("ᒲᓖᓊᓐᓎ"), a.lw("ᒲᓖᓊᓐᓎᒲᓗᓍᓎᓡ"), a.lw("ᒲᓖᓊᓐᓎᒴᓎᓢ"), typeContext, provider);
			footerImageEditor.Initialize(editedSettings, tip, a.lw("ᒯᓘᓘᓝᓎᓛᒲᓖᓊᓐᓎ"), a.lw("ᒯᓘᓘᓝᓎᓛᒲᓖᓊᓐᓎᒲᓗᓍᓎᓡ"), a.lw("ᒯᓘᓘᓝᓎᓛᒲᓖᓊᓐᓎᒴᓎᓢ"), typeContext, provider);
			DialogResult result = this.ShowDialog();
			if (result == DialogResult.OK)
			{
				// The text boxes are not bound to the copy, so their text must be applied before
				// the copy is written back, or typed changes would be lost.
				this.ApplyTextBoxes();
				this.CopySettings(settings, editedSettings);
			}
			return result;
		}

		/// <summary>
		/// Copies all twelve text, image, index and key values from source onto target; ShowEditor
		/// uses it both to seed the working copy and to commit it.
		/// </summary>
		private void CopySettings(SuperTipSettings target, SuperTipSettings source)
		{
			target.Text = source.Text;
			target.Image = source.Image;
			target.HeaderText = source.HeaderText;
			target.HeaderImage = source.HeaderImage;
			target.FooterText = source.FooterText;
			target.FooterImage = source.FooterImage;
			target.HeaderImageIndex = source.HeaderImageIndex;
			target.HeaderImageKey = source.HeaderImageKey;
			target.ImageIndex = source.ImageIndex;
			target.ImageKey = source.ImageKey;
			target.FooterImageIndex = source.FooterImageIndex;
			target.FooterImageKey = source.FooterImageKey;
		}

		private void ApplyTextBoxes()
		{
			editedSettings.HeaderText = headerTextBox.Text;
			editedSettings.Text = descriptionTextBox.Text;
			editedSettings.FooterText = footerTextBox.Text;
		}

		private void SuperTipEditorForm_Load(object sender, EventArgs e)
		{
		}

		private void PreviewButton_Click(object sender, EventArgs e)
		{
			if (previewTip != null)
			{
				previewTip.Close();
			}
			// Writes the current typing into the working copy so the preview matches what is on
			// screen; Cancel still discards it.
			this.ApplyTextBoxes();
			this.previewTip = new SuperTipWindow(superTip, editedSettings);
			// Bottom-left corner of the preview button, converted to screen coordinates, so the
			// tip opens just below the button with no delay.
			Point location = new Point(previewButton.Left, previewButton.Top + previewButton.Height);
			location = previewButton.Parent.PointToScreen(location);
			previewTip.InitialDelay = 0;
			previewTip.Show(null, location);
		}
	}
}
