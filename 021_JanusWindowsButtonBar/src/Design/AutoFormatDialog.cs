// The designer's auto-format dialog: picks one of the ButtonBarStyle presets and applies it to the
// ButtonBar through SetButtonBarStyle when the user accepts.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.ButtonBar.Design
{
	internal class AutoFormatDialog : Form
	{
		private ListBox styleList;
		private Button okButton;
		private Button cancelButton;
		private ButtonBar buttonBar;

		public AutoFormatDialog()
		{
			this.styleList = new ListBox();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.styleList.Dock = DockStyle.Fill;
			foreach (ButtonBarStyle style in Enum.GetValues(typeof(ButtonBarStyle)))
				this.styleList.Items.Add(style);
			this.styleList.SelectedIndex = 0;
			this.okButton.Text = "OK";
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Dock = DockStyle.Bottom;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Dock = DockStyle.Bottom;
			this.Controls.Add(this.styleList);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ClientSize = new Size(240, 260);
			this.Text = "Auto Format";
		}

		internal ButtonBar ButtonBar
		{
			get { return this.buttonBar; }
			set { this.buttonBar = value; }
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			if (this.DialogResult == DialogResult.OK && this.buttonBar != null && this.styleList.SelectedItem != null)
				this.buttonBar.SetButtonBarStyle((ButtonBarStyle)this.styleList.SelectedItem);
		}
	}
}
