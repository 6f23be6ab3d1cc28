// The about box of the ribbon and the status bar: the assembly name and the file version of the
// Ribbon assembly.
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon.Design
{
    internal class AboutBoxOfficeForm : Form
    {
        private Label infoLabel;
        private Button okButton;

        public AboutBoxOfficeForm()
        {
            this.infoLabel = new Label();
            this.okButton = new Button();
            this.infoLabel.Dock = DockStyle.Fill;
            this.infoLabel.Padding = new Padding(12);
            this.okButton.Text = "OK";
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Dock = DockStyle.Bottom;
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.okButton);
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(320, 120);
            this.Text = typeof(Ribbon).Assembly.GetName().Name;
            this.infoLabel.Text = this.Text + "\nVersion " + OfficeFormAdorner.GetRibbonVersionString();
        }

        internal void ShowAboutBox(Ribbon ribbon)
        {
            this.ShowDialog(ribbon != null ? ribbon.FindForm() : null);
        }

        internal void ShowAboutBox(RibbonStatusBar statusBar)
        {
            this.ShowDialog(statusBar != null ? statusBar.FindForm() : null);
        }
    }
}
