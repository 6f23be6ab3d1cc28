using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Common.Design
{
    /// <summary>
    /// Dialog of the image editor of the SuperTip editor: sets the image from a file, an image key or an image
    /// index of the SuperTip's image list, or clears it.
    /// </summary>
    internal class ImageSourceDialog : Form
    {
        private SuperTipImageEditor editor;
        private Button btnImage;
        private Button btnKey;
        private Button btnIndex;
        private Button btnClear;
        private Button btnCancel;

        internal ImageSourceDialog()
        {
            this.btnImage = this.CreateButton("Image...", 8, new EventHandler(this.btnImage_Click));
            this.btnKey = this.CreateButton("Image Key...", 38, new EventHandler(this.btnKey_Click));
            this.btnIndex = this.CreateButton("Image Index...", 68, new EventHandler(this.btnIndex_Click));
            this.btnClear = this.CreateButton("None", 98, new EventHandler(this.btnClear_Click));
            this.btnCancel = this.CreateButton("Cancel", 136, null);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(176, 168);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Image";
        }

        private Button CreateButton(string text, int top, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.Location = new Point(8, top);
            button.Size = new Size(160, 24);
            if (click != null)
                button.Click += click;
            this.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Shows the choices for the editor; OK when its image was changed.
        /// </summary>
        internal DialogResult ShowChoices(SuperTipImageEditor imageEditor)
        {
            this.editor = imageEditor;
            return this.ShowDialog(imageEditor.FindForm());
        }

        private void btnImage_Click(object sender, EventArgs e)
        {
            this.editor.EditImage();
            this.DialogResult = DialogResult.OK;
        }

        private void btnKey_Click(object sender, EventArgs e)
        {
            this.editor.PickImageKey();
            this.DialogResult = DialogResult.OK;
        }

        private void btnIndex_Click(object sender, EventArgs e)
        {
            this.editor.PickImageIndex();
            this.DialogResult = DialogResult.OK;
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            this.editor.ClearImage();
            this.DialogResult = DialogResult.OK;
        }
    }
}
