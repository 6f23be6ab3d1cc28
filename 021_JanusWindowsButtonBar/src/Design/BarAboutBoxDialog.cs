// The about box of the designer: the assembly name and the file version of the ButtonBar.
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.ButtonBar.Design
{
	internal class BarAboutBoxDialog : Form
	{
		private Label infoLabel;
		private Button okButton;

		public BarAboutBoxDialog()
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
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ClientSize = new Size(320, 120);
		}

		internal void BuildAbout(ButtonBar buttonBar)
		{
			this.Text = typeof(ButtonBar).Assembly.GetName().Name;
			this.infoLabel.Text = this.Text + "\n" + ButtonBar.GetButtonBarVersion();
			this.ShowDialog(buttonBar);
		}
	}
}
