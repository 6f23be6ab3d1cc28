/*
 * Trial notice window: the design-time licence timers of UIPanelManager and
 * UICommandManager and UIBarsLicenseProvider.ShowTrialMessage show the trial message in it.
 */
namespace Janus.Web.UI.Design
{
	using System.Drawing;
	using System.Windows.Forms;

	internal class LicenseNotice : Form
	{
		public LicenseNotice()
		{
			this.Text = "UI";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.ClientSize = new Size(420, 140);
		}

		/// <summary>
		/// Shows the message modally until the user closes the window.
		/// </summary>
		public void ShowUIDlg(string message)
		{
			Label text = new Label();
			text.Text = message;
			text.SetBounds(12, 12, 396, 80);
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(332, 102, 76, 26);
			this.Controls.Add(text);
			this.Controls.Add(ok);
			this.AcceptButton = ok;
			this.ShowDialog();
		}
	}
}
