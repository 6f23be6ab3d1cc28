using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Common.Design
{
    /// <summary>
    /// Dialog that names a new color scheme for the color scheme list of a VisualStyleManager.
    /// </summary>
    internal class ColorSchemeNameDialog : Form
    {
        private Label lblName;
        private TextBox txtName;
        private Button btnOk;
        private Button btnCancel;

        internal ColorSchemeNameDialog()
        {
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblName.Text = "Name:";
            this.lblName.Location = new Point(8, 11);
            this.lblName.AutoSize = true;
            this.txtName.Location = new Point(60, 8);
            this.txtName.Size = new Size(184, 20);
            this.btnOk.Text = "OK";
            this.btnOk.Location = new Point(88, 40);
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Location = new Point(169, 40);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(252, 72);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "New Color Scheme";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Asks for the name of a new scheme (a free one is proposed) and returns the scheme, or null when the
        /// dialog is cancelled or the name is empty or already used.
        /// </summary>
        internal JanusColorScheme AskNewScheme(VisualStyleManager manager)
        {
            this.txtName.Text = CommonHelperFunctions.GetSchemeFreeName(manager.ColorSchemes);
            if (this.ShowDialog() != DialogResult.OK)
                return null;
            string name = this.txtName.Text.Trim();
            if (name.Length == 0 || manager.ColorSchemes.Contains(name))
                return null;
            return new JanusColorScheme(name);
        }
    }
}
