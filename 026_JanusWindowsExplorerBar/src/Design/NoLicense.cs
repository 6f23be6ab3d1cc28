// The nag box the licence check shows: a modal window with the message and an OK button.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.ExplorerBar.Design
{
	internal class NoLicense : Form
	{
		private Label messageLabel;
		private Button okButton;

		public NoLicense()
		{
			this.messageLabel = new Label();
			this.okButton = new Button();
			this.messageLabel.Dock = DockStyle.Fill;
			this.messageLabel.TextAlign = ContentAlignment.MiddleCenter;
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
			this.ClientSize = new Size(360, 140);
			this.Text = typeof(ExplorerBar).Name;
		}

		/// <summary>
		/// Shows the message and waits until the user closes the box.
		/// </summary>
		public void Start(string message)
		{
			this.messageLabel.Text = message;
			this.ShowDialog();
			this.Dispose();
		}
	}
}
