// The licence notice box that ButtonBarLicenseProvider shows for a trial: a modal window with the
// message and an OK button, closed by the user.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.ButtonBar.Design
{
	internal class JNSD : Form
	{
		private Label messageLabel;
		private Button okButton;

		public JNSD()
		{
			this.messageLabel = new Label();
			this.okButton = new Button();
			this.messageLabel.Dock = DockStyle.Fill;
			this.messageLabel.Padding = new Padding(12);
			this.okButton.Text = "OK";
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Dock = DockStyle.Bottom;
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.okButton);
			this.AcceptButton = this.okButton;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ClientSize = new Size(420, 150);
			this.Text = "Janus.Windows.ButtonBar";
		}

		public void ShowMessage(string message)
		{
			this.messageLabel.Text = message;
			this.ShowDialog();
			this.Dispose();
		}
	}
}
