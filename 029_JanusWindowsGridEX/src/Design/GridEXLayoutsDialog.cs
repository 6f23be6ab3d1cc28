using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX.Design.Designer;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// The grid designer's "Edit Layouts" dialog (002's GridEXDesigner verb): the layouts and settings page JNSEI
	/// on a grid, with OK and Cancel. OK writes the page's pending changes to the grid; the page's property
	/// panels change the grid as they are edited.
	/// </summary>
	internal class GridEXLayoutsDialog : Form
	{
		private readonly JNSEI page;
		private readonly Button okButton;
		private readonly Button cancelButton;

		internal GridEXLayoutsDialog()
		{
			this.page = new JNSEI();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.SuspendLayout();
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Padding = new Padding(6);
			buttons.Height = 40;
			this.okButton.Text = "OK";
			this.okButton.Size = new Size(80, 26);
			this.okButton.Click += new EventHandler(this.OnOkClick);
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Size = new Size(80, 26);
			this.cancelButton.DialogResult = DialogResult.Cancel;
			buttons.Controls.Add(this.cancelButton);
			buttons.Controls.Add(this.okButton);
			this.page.Dock = DockStyle.Fill;
			this.Controls.Add(this.page);
			this.Controls.Add(buttons);
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(760, 520);
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "GridEX Layouts";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Shows the dialog on the grid; DialogResult tells how it was closed.
		/// </summary>
		internal void Show(GridEX grid)
		{
			((JNSCC)this.page).GridEX = grid;
			try
			{
				this.ShowDialog();
			}
			finally
			{
				((JNSCC)this.page).Unload();
			}
		}

		private void OnOkClick(object sender, EventArgs e)
		{
			if (((JNSCC)this.page).CommitChanges())
			{
				this.DialogResult = DialogResult.OK;
			}
		}
	}
}
