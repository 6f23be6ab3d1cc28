using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// The dialog that edits the columns of a combo's drop-down grid: the designer's collection panel on the
	/// drop-down's columns, with OK and Cancel; OK writes the panel's changes.
	/// </summary>
	internal class BRARORA : Form
	{
		private readonly Janus.Windows.GridEX.Design.Designer.GridEXDesigner panel = new Janus.Windows.GridEX.Design.Designer.GridEXDesigner();
		private readonly Button okButton = new Button();
		private readonly Button cancelButton = new Button();

		internal BRARORA()
		{
			this.Text = "Columns";
			this.ClientSize = new Size(560, 400);
			this.StartPosition = FormStartPosition.CenterParent;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.ShowInTaskbar = false;

			this.okButton.Text = "OK";
			this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.okButton.Location = new Point(this.ClientSize.Width - 170, this.ClientSize.Height - 32);
			this.okButton.Click += delegate
			{
				if (this.panel.CommitChanges())
				{
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
			};
			this.cancelButton.Text = "Cancel";
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cancelButton.Location = new Point(this.ClientSize.Width - 85, this.ClientSize.Height - 32);
			this.panel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.panel.Bounds = new Rectangle(4, 4, this.ClientSize.Width - 8, this.ClientSize.Height - 44);

			this.Controls.Add(this.panel);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
		}

		private void Edit(GridEXDropDown dropDown)
		{
			this.panel.SelectedObject = dropDown.Columns;
			this.ShowDialog();
			this.Dispose();
		}

		/// <summary>
		/// Edits the columns of a multi-column combo's drop-down.
		/// </summary>
		internal void EditColumns(MultiColumnCombo combo)
		{
			this.Edit(combo.DropDownList);
		}

		/// <summary>
		/// Edits the columns of a checked combo's drop-down.
		/// </summary>
		internal void ShowDesigner(CheckedComboBox comboBox)
		{
			this.Edit(comboBox.DropDownList);
		}
	}
}
