// Trial notice window JNSCF: at design time, two seconds after a control has validated a trial licence, it is shown
// once and closed as a user closes it.
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Web.GridEX
{
	internal class JNSCF : Form
	{
		private Label message;
		private Button okButton;

		public JNSCF()
		{
			this.message = new Label();
			this.okButton = new Button();
			this.SuspendLayout();
			this.message.Location = new Point(12, 12);
			this.message.Size = new Size(360, 60);
			this.okButton.Text = "OK";
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new Point(297, 80);
			this.ClientSize = new Size(384, 115);
			this.Controls.Add(this.message);
			this.Controls.Add(this.okButton);
			this.AcceptButton = this.okButton;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = typeof(GridEX).Namespace;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Shows the trial notice; designTime is the trial data's DesignTime flag.
		/// </summary>
		internal void a(bool designTime)
		{
			this.message.Text = designTime ? "This is an evaluation version of the control, for design-time testing only." : "This is an evaluation version of the control.";
			this.ShowDialog();
		}
	}
}
