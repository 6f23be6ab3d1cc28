// The licence notice (nag window) that UIBarsLicenseProvider shows: Show(message) opens a small window with the
// message, which stays until the user closes it.
namespace Janus.Windows.UI.Design
{
    using System.Drawing;
    using System.Windows.Forms;

    internal class DesignTimeWarning : Form
    {
        private Label labelMessage;
        private Button btnOK;

        public DesignTimeWarning()
        {
            this.labelMessage = new Label();
            this.btnOK = new Button();
            this.SuspendLayout();
            this.labelMessage.Location = new Point(12, 12);
            this.labelMessage.Size = new Size(360, 72);
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(297, 92);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += delegate { this.Close(); };
            this.AcceptButton = this.btnOK;
            this.ClientSize = new Size(384, 127);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        internal void Show(string message)
        {
            this.labelMessage.Text = message;
            this.Show();
        }
    }
}
