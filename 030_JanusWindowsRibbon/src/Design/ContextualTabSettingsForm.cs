/*
 * Design-time panel that lists the controls found under a root control and lets the user tick
 * which of them belong to a contextual tab. The constructor fills the list from the tab's current
 * Controls collection. Every check change, whether made directly or through the Select All and
 * None links, adds the control to or removes it from that collection at once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace Janus.Windows.Ribbon.Design
{
    [ToolboxItem(false)]
    internal class ContextualTabSettingsForm : UserControl
    {
        private System.ComponentModel.IContainer components;
		private LinkLabel selectAllLinkLabel;
		private LinkLabel selectNoneLinkLabel;
		private CheckedListBox itemsCheckedListBox;
		private Label noControlsLabel;
		private Label helpLabel;
        private RibbonContextualTab _contextualTab;
        private Ribbon _ribbon;
		private Control _rootControl;
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
        private void InitializeComponent()
		{
			this.selectAllLinkLabel = new LinkLabel();
			this.selectNoneLinkLabel = new LinkLabel();
			this.itemsCheckedListBox = new CheckedListBox();
			this.noControlsLabel = new Label();
			this.helpLabel = new Label();
			base.SuspendLayout();
			this.selectAllLinkLabel.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.selectAllLinkLabel.AutoSize = true;
			this.selectAllLinkLabel.Location = new Point(380, 30);
			this.selectAllLinkLabel.Name = "selectAllLinkLabel";
			this.selectAllLinkLabel.Size = new Size(51, 13);
			this.selectAllLinkLabel.TabIndex = 1;
			this.selectAllLinkLabel.TabStop = true;
			this.selectAllLinkLabel.Text = "Select All";
			this.selectAllLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.SelectAllLinkLabelLinkClicked);
			this.selectNoneLinkLabel.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.selectNoneLinkLabel.AutoSize = true;
			this.selectNoneLinkLabel.Location = new Point(380, 57);
			this.selectNoneLinkLabel.Name = "selectNoneLinkLabel";
			this.selectNoneLinkLabel.Size = new Size(31, 13);
			this.selectNoneLinkLabel.TabIndex = 2;
			this.selectNoneLinkLabel.TabStop = true;
			this.selectNoneLinkLabel.Text = "None";
			this.selectNoneLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.SelectNoneLinkLabelLinkClicked);
			this.itemsCheckedListBox.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.itemsCheckedListBox.FormattingEnabled = true;
			this.itemsCheckedListBox.Location = new Point(0, 30);
			this.itemsCheckedListBox.Name = "itemsCheckedListBox";
			this.itemsCheckedListBox.Size = new Size(374, 319);
			this.itemsCheckedListBox.TabIndex = 3;
			this.itemsCheckedListBox.ItemCheck += new ItemCheckEventHandler(this.ItemsCheckedListBoxItemCheck);
			this.noControlsLabel.BackColor = SystemColors.Window;
			this.noControlsLabel.Location = new Point(3, 31);
			this.noControlsLabel.Name = "noControlsLabel";
			this.noControlsLabel.Size = new Size(360, 52);
			this.noControlsLabel.TabIndex = 4;
			this.noControlsLabel.Text = "There is no control to be associated with this contexutal tab.\r\nTo associate con" +
				"trols with the contextual tab add groups to the tab, or add controls to existing" +
				" groups.";
			this.noControlsLabel.Visible = false;
			this.helpLabel.AutoSize = true;
			this.helpLabel.Location = new Point(3, 10);
			this.helpLabel.Name = "helpLabel";
			this.helpLabel.Size = new Size(230, 13);
			this.helpLabel.TabIndex = 5;
			this.helpLabel.Text = "Check the controls\\groups to associate with the contextual tab:";
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.helpLabel);
			base.Controls.Add(this.noControlsLabel);
			base.Controls.Add(this.itemsCheckedListBox);
			base.Controls.Add(this.selectNoneLinkLabel);
			base.Controls.Add(this.selectAllLinkLabel);
			base.Name = "ContextualTabSettingsForm";
			base.Size = new Size(434, 354);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		internal ContextualTabSettingsForm()
		{
			this.InitializeComponent();
		}
        internal ContextualTabSettingsForm(RibbonContextualTab contextualTab, Control rootControl)
		{
			this.InitializeComponent();
			this._contextualTab = contextualTab;
			this._ribbon = contextualTab.Ribbon;
			this._rootControl = rootControl;
			// Checked after the fields are set. A null root leaves nothing to list, so
			// construction fails with InvalidOperationException.
			if (rootControl == null)
			{
				throw new InvalidOperationException();
			}
			this.LoadData();
		}
		private void LoadData()
		{
			var rec = new System.Collections.Generic.List<Control>();
			this.ComputeControls(rec, this._rootControl);
			if (rec.Count == 0)
			{
				this.noControlsLabel.Visible = true;
			}
			else
			{
				this.noControlsLabel.Visible = false;
			}
			this.itemsCheckedListBox.Items.Clear();
			foreach (Control value in rec)
			{
				this.itemsCheckedListBox.Items.Add(value, this._contextualTab.Controls.Contains(value));
			}
		}
        /// <summary>
        /// Walks the tree depth-first, parent before children. The ribbon and its direct child
        /// controls are left out but still descended into, so for root, ribbon, child, grandchild
        /// only root and grandchild are listed.
        /// </summary>
        private void ComputeControls(System.Collections.Generic.List<Control> elementsToCheck, Control ctrl)
		{
			if (ctrl != this._ribbon && !this._ribbon.Controls.Contains(ctrl))
			{
				elementsToCheck.Add(ctrl);
			}
			foreach (Control ctrl2 in ctrl.Controls)
			{
				this.ComputeControls(elementsToCheck, ctrl2);
			}
		}
		private void SelectAllLinkLabelLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			for (int i = 0; i < this.itemsCheckedListBox.Items.Count; i++)
			{
				// SetItemChecked raises ItemCheck, so the handler below updates the tab's Controls
				// for each item.
				this.itemsCheckedListBox.SetItemChecked(i, true);
			}
		}
		private void SelectNoneLinkLabelLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			for (int i = 0; i < this.itemsCheckedListBox.Items.Count; i++)
			{
				this.itemsCheckedListBox.SetItemChecked(i, false);
			}
		}
		private void ItemsCheckedListBoxItemCheck(object sender, ItemCheckEventArgs e)
		{
			Control ctrl;
			if ((ctrl = (this.itemsCheckedListBox.Items[e.Index] as Control)) != null)
			{
				// NewValue is the state about to be applied; anything but Checked, including
				// Indeterminate, removes the control.
				if (e.NewValue == CheckState.Checked)
				{
					this._contextualTab.Controls.Add(ctrl);
					return;
				}
				this._contextualTab.Controls.Remove(ctrl);
			}
		}
	}
}
