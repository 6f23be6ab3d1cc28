using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Janus.Web.GridEX.Design
{
	/// <summary>
	/// The designer's About box: the grid's assembly and its version.
	/// </summary>
	internal class AboutForm : Form
	{
		private Label info;

		public AboutForm()
		{
			this.info = new Label();
			this.info.Location = new Point(12, 12);
			this.info.Size = new Size(360, 48);
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Location = new Point(297, 70);
			this.ClientSize = new Size(384, 105);
			this.Controls.Add(this.info);
			this.Controls.Add(ok);
			this.AcceptButton = ok;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
		}

		/// <summary>
		/// Shows the name and version of the grid's assembly.
		/// </summary>
		internal void ShowAbout(GridEX grid)
		{
			AssemblyName name = grid.GetType().Assembly.GetName();
			this.Text = name.Name;
			this.info.Text = string.Format("{0}\nVersion {1}", name.Name, name.Version);
			this.ShowDialog();
		}
	}
}
