using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// The trial notice that TimeLineLicenseProvider shows: a() shows the message in a modal window
	/// that stays open until the user closes it with OK or the close box.
	/// </summary>
	internal class JNSM : Form
	{
		private Label messageLabel;

		private Button okButton;

		public JNSM()
		{
			this.messageLabel = new Label();
			this.okButton = new Button();
			base.SuspendLayout();
			this.messageLabel.Location = new Point(12, 12);
			this.messageLabel.Size = new Size(360, 60);
			this.messageLabel.TabIndex = 1;
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new Point(297, 80);
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 0;
			this.okButton.Text = "OK";
			base.AcceptButton = this.okButton;
			base.ClientSize = new Size(384, 115);
			base.Controls.Add(this.okButton);
			base.Controls.Add(this.messageLabel);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			base.ResumeLayout(false);
		}

		internal void a(string message)
		{
			this.messageLabel.Text = message;
			this.ShowDialog();
			this.Dispose();
		}
	}
}
