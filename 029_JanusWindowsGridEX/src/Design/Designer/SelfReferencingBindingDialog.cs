using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Design.Designer
{
	/// <summary>
	/// The designer's self-referencing binding dialog (JNSBM's "Self-Referencing Binding..." button): picks, among
	/// the fields of the table's list, the member that identifies a row (ChildDataMember) and the member that
	/// holds its parent's identifier (ParentDataMember). OK writes both to the table's self-referencing settings.
	/// </summary>
	internal class SelfReferencingBindingDialog : Form
	{
		private readonly ComboBox childMember = new ComboBox();
		private readonly ComboBox parentMember = new ComboBox();
		private readonly Button okButton = new Button();
		private readonly Button cancelButton = new Button();
		private GridEXSelfReferencingSettings settings;

		internal SelfReferencingBindingDialog()
		{
			this.SuspendLayout();
			Label childLabel = new Label();
			childLabel.Text = "Row identifier (ChildDataMember):";
			childLabel.AutoSize = true;
			childLabel.Location = new Point(12, 15);
			this.childMember.DropDownStyle = ComboBoxStyle.DropDownList;
			this.childMember.Location = new Point(12, 34);
			this.childMember.Width = 300;
			Label parentLabel = new Label();
			parentLabel.Text = "Parent identifier (ParentDataMember):";
			parentLabel.AutoSize = true;
			parentLabel.Location = new Point(12, 68);
			this.parentMember.DropDownStyle = ComboBoxStyle.DropDownList;
			this.parentMember.Location = new Point(12, 87);
			this.parentMember.Width = 300;
			this.okButton.Text = "OK";
			this.okButton.Location = new Point(146, 126);
			this.okButton.Size = new Size(80, 26);
			this.okButton.Click += new EventHandler(this.OnOkClick);
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Location = new Point(232, 126);
			this.cancelButton.Size = new Size(80, 26);
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.Controls.AddRange(new Control[] { childLabel, this.childMember, parentLabel, this.parentMember, this.okButton, this.cancelButton });
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(324, 164);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Self-Referencing Binding";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Shows the dialog on the settings; on OK the chosen members are written to them.
		/// </summary>
		internal DialogResult Init(GridEXSelfReferencingSettings settings)
		{
			this.settings = settings;
			this.childMember.Items.Clear();
			this.parentMember.Items.Clear();
			GridEXTable table = settings == null ? null : settings.Table;
			PropertyDescriptor[] fields = table == null ? null : table.GetTableProperties(true, false);
			if (fields != null)
			{
				foreach (PropertyDescriptor field in fields)
				{
					this.childMember.Items.Add(field.Name);
					this.parentMember.Items.Add(field.Name);
				}
			}
			if (settings != null)
			{
				this.childMember.SelectedItem = settings.ChildDataMember;
				this.parentMember.SelectedItem = settings.ParentDataMember;
			}
			return this.ShowDialog();
		}

		private void OnOkClick(object sender, EventArgs e)
		{
			if (this.childMember.SelectedItem == null || this.parentMember.SelectedItem == null)
			{
				MessageBox.Show(this, "Choose both members.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			if (this.settings != null)
			{
				this.settings.ChildDataMember = (string)this.childMember.SelectedItem;
				this.settings.ParentDataMember = (string)this.parentMember.SelectedItem;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
