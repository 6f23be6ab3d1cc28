/*
 * Asks for the kind, key and text of a new docking panel and builds it. CreatePanel shows the form
 * modally and returns a UIPanel, or a UIPanelGroup in the chosen group style, or null on Cancel.
 * The suggested key is the first "UIPanelN" that no panel of the manager, or of panelGroup when the
 * caller sets it, already uses. In SetRootPanel mode the form is titled for the manager's root panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Web.UI.Dock;

namespace Janus.Web.UI.Designer.Design
{
	internal class AddPanelWizard : Form
	{
		/// <summary>
		/// The group whose collection will receive the panel; its panels are checked for free keys.
		/// </summary>
		internal UIPanelGroup panelGroup;
		private CreatePanelMode mCreatePanelMode = CreatePanelMode.Default;
		private RadioButton optPanel;
		private RadioButton optGroup;
		private ComboBox cboGroupStyle;
		private TextBox txtKey;
		private TextBox txtText;
		private Button btnOK;
		private Button btnCancel;

		public AddPanelWizard()
		{
			this.Text = "Add Panel";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(320, 170);

			this.optPanel = new RadioButton();
			this.optPanel.Name = "optPanel";
			this.optPanel.Text = "Panel";
			this.optPanel.Location = new Point(12, 10);
			this.optPanel.Checked = true;
			this.optGroup = new RadioButton();
			this.optGroup.Name = "optGroup";
			this.optGroup.Text = "Group";
			this.optGroup.Location = new Point(12, 38);
			this.optGroup.CheckedChanged += new EventHandler(this.optGroup_CheckedChanged);
			this.cboGroupStyle = new ComboBox();
			this.cboGroupStyle.Name = "cboGroupStyle";
			this.cboGroupStyle.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboGroupStyle.Location = new Point(120, 38);
			this.cboGroupStyle.Width = 188;
			foreach (object style in Enum.GetValues(typeof(PanelGroupStyle)))
				this.cboGroupStyle.Items.Add(style);
			this.cboGroupStyle.SelectedIndex = 0;
			this.cboGroupStyle.Enabled = false;

			Label lblKey = new Label();
			lblKey.Text = "Key:";
			lblKey.Location = new Point(12, 72);
			lblKey.Width = 100;
			this.txtKey = new TextBox();
			this.txtKey.Name = "txtKey";
			this.txtKey.Location = new Point(120, 70);
			this.txtKey.Width = 188;
			Label lblText = new Label();
			lblText.Text = "Text:";
			lblText.Location = new Point(12, 100);
			lblText.Width = 100;
			this.txtText = new TextBox();
			this.txtText.Name = "txtText";
			this.txtText.Location = new Point(120, 98);
			this.txtText.Width = 188;

			this.btnOK = new Button();
			this.btnOK.Name = "btnOK";
			this.btnOK.Text = "&OK";
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(148, 135);
			this.btnCancel = new Button();
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(232, 135);
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;

			this.Controls.AddRange(new Control[] {
				this.optPanel, this.optGroup, this.cboGroupStyle, lblKey, this.txtKey, lblText, this.txtText,
				this.btnOK, this.btnCancel});
		}

		internal CreatePanelMode CreatePanelMode
		{
			get { return this.mCreatePanelMode; }
			set { this.mCreatePanelMode = value; }
		}

		/// <summary>
		/// Shows the form for the manager. When addToManager is true the new panel is also added to
		/// the manager's Panels; otherwise the caller places it.
		/// </summary>
		internal UIPanelBase CreatePanel(UIPanelManager manager, bool addToManager)
		{
			UIPanelCollection siblings = this.panelGroup != null ? this.panelGroup.Panels : manager.Panels;
			int index = 1;
			while (siblings[String.Concat("UIPanel", index)] != null)
				index++;
			this.txtKey.Text = String.Concat("UIPanel", index);
			this.txtText.Text = this.txtKey.Text;
			if (this.mCreatePanelMode == CreatePanelMode.SetRootPanel)
				this.Text = "Create Root Panel";
			if (this.ShowDialog() != DialogResult.OK)
				return null;

			UIPanelBase panel;
			if (this.optGroup.Checked)
				panel = new UIPanelGroup((PanelGroupStyle)this.cboGroupStyle.SelectedItem);
			else
				panel = new UIPanel();
			panel.Key = this.txtKey.Text;
			panel.Text = this.txtText.Text;
			if (addToManager)
				manager.Panels.Add(panel);
			return panel;
		}

		private void optGroup_CheckedChanged(object sender, EventArgs e)
		{
			this.cboGroupStyle.Enabled = this.optGroup.Checked;
		}
	}
}
