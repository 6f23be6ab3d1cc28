/*
 * About window of the command manager designer:
 * it names the control's assembly and version and, for a trial licence, the trial message.
 */
namespace Janus.Web.UI.Design
{
	using System.Drawing;
	using System.Windows.Forms;
	using Janus.Web.UI.CommandBars;

	internal class UIAboutDialog : Form
	{
		public UIAboutDialog()
		{
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.ClientSize = new Size(420, 140);
		}

		public DialogResult ShowDialog(object component)
		{
			System.Reflection.AssemblyName name = typeof(UICommandManager).Assembly.GetName();
			this.Text = name.Name;
			Label text = new Label();
			text.Text = name.Name + " " + name.Version;
			UIBarsLicenseProvider.TrialInfo trial = null;
			if (component is UICommandManager)
				trial = ((UICommandManager)component).GetLicenseProvider();
			else if (component is Janus.Web.UI.Dock.UIPanelManager)
				trial = ((Janus.Web.UI.Dock.UIPanelManager)component).GetLicenseInfo();
			if (trial != null)
				text.Text += "\r\n" + trial.Message;
			text.SetBounds(12, 12, 396, 80);
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(332, 102, 76, 26);
			this.Controls.Add(text);
			this.Controls.Add(ok);
			this.AcceptButton = ok;
			return base.ShowDialog();
		}
	}
}
