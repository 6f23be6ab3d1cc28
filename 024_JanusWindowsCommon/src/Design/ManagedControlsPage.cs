/*
 * Lists every named control in the designed root that implements ISupportVisualStyles, and lets
 * the user attach each one to a single VisualStyleManager by ticking its box. The constructor
 * needs a designer host whose root is a Control. It walks that root's control tree once, and shows
 * a help label when no supporting control is found. Every check change, made by hand or by the
 * check-all and none links, goes through chkControls_ItemCheck, which writes the manager or null
 * into the control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace Janus.Windows.Common.Design
{
    [ToolboxItem(false), ]
    internal class ManagedControlsPage : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.LinkLabel lnkCheckAll;
        private System.Windows.Forms.LinkLabel lnkUncheckAll;
        private System.Windows.Forms.CheckedListBox chkControls;
        private System.Windows.Forms.Label lblNoControls;

        // Variables
        private IDesignerHost designerHost;
        /// <summary>
        /// Manager assigned to checked controls; a box starts ticked only if the control already
        /// uses this exact instance.
        /// </summary>
        private VisualStyleManager manager;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lnkCheckAll = new LinkLabel();
            this.lnkUncheckAll = new LinkLabel();
            this.chkControls = new System.Windows.Forms.CheckedListBox();
            this.lblNoControls = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.lnkCheckAll.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.lnkCheckAll.AutoSize = true;
            this.lnkCheckAll.Location = new Point(380, 9);
            this.lnkCheckAll.Name = "lnkCheckAll";
            this.lnkCheckAll.Size = new Size(0x33, 13);
            this.lnkCheckAll.TabIndex = 1;
            this.lnkCheckAll.TabStop = true;
            this.lnkCheckAll.Text = "Activar todos";
            this.lnkCheckAll.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkCheckAll_LinkClicked);
            this.lnkUncheckAll.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.lnkUncheckAll.AutoSize = true;
            this.lnkUncheckAll.Location = new Point(380, 0x24);
            this.lnkUncheckAll.Name = "lnkUncheckAll";
            this.lnkUncheckAll.Size = new Size(0x1f, 13);
            this.lnkUncheckAll.TabIndex = 2;
            this.lnkUncheckAll.TabStop = true;
            this.lnkUncheckAll.Text = "Ninguno";
            this.lnkUncheckAll.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkUncheckAll_LinkClicked);
            this.chkControls.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.chkControls.FormattingEnabled = true;
            this.chkControls.Location = new Point(0, 0);
            this.chkControls.Name = "chkControls";
            this.chkControls.Size = new Size(0x176, 0x15d);
            this.chkControls.TabIndex = 3;
            this.chkControls.ItemCheck += new ItemCheckEventHandler(this.chkControls_ItemCheck);
            this.lblNoControls.BackColor = SystemColors.Window;
            this.lblNoControls.Location = new Point(3, 9);
            this.lblNoControls.Name = "lblNoControls";
            this.lblNoControls.Size = new Size(0x173, 0x4a);
            this.lblNoControls.TabIndex = 4;
            this.lblNoControls.Text = "No hay ningún control de \r\nlos formularios o controles de usuario \r\nque soportan estilos visuales.\r\n\r\nAntes de hacer ésto debes " + 
                "agregar \r\nal menos un control que soporte estilos \r\nvisuales al diseñador, tales como\r\nJanus.Windows.UI.Dock.UIPanel, UIButton, \r\nUICheckB" + 
                "ox, UIRadioButton, UITextBox, \r\nJanus.Windows.UI.Dock.UITabPanel ó \r\nJanus.Windows.UI.Dock.UITab.";
            this.lblNoControls.Visible = false;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblNoControls);
            this.Controls.Add(this.chkControls);
            this.Controls.Add(this.lnkUncheckAll);
            this.Controls.Add(this.lnkCheckAll);
            this.Name = "JanusFontConfigureManager";
            this.Size = new Size(0x1b2, 0x162);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal ManagedControlsPage(VisualStyleManager manager, IDesignerHost designerHost)
        {
            this.InitializeComponent();
            this.manager = manager;
            this.designerHost = designerHost;
            // Without a host, or with a root that is not a Control, there is no tree to scan, so
            // construction fails with InvalidOperationException.
            if ((designerHost == null) || !(designerHost.RootComponent is Control))
            {
                throw new InvalidOperationException();
            }
            this.LoadControls();
        }

        private void LoadControls()
        {
            Control root = (Control)this.designerHost.RootComponent;
            List<Control> controls = new List<Control>();
            this.CollectControls(controls, root);
            // The help label depends on every supporting control found, including unnamed ones
            // that the loop below leaves out of the list.
            if (controls.Count == 0)
            {
                this.lblNoControls.Visible = true;
            }
            else
            {
                this.lblNoControls.Visible = false;
            }
            this.chkControls.Items.Clear();
            foreach (Control control in controls)
            {
                if (!string.IsNullOrEmpty(control.Name))
                {
                    // The cast holds because CollectControls adds only ISupportVisualStyles
                    // controls; the initial tick compares the control's manager with this one by
                    // reference.
                    this.chkControls.Items.Add(control, (((ISupportVisualStyles)control).VisualStyleManager == this.manager));
                }
            }
        }

        private void CollectControls(List<Control> controls, Control parent)
        {
            // The walk is depth first and includes the root itself: a form holding a panel with a
            // button is visited as form, panel, button, and only those supporting visual styles
            // are kept.
            if (parent is ISupportVisualStyles)
            {
                controls.Add(parent);
            }
            foreach (Control child in parent.Controls)
            {
                this.CollectControls(controls, child);
            }
        }

        private void lnkCheckAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            int i;
            for (i = 0; i < this.chkControls.Items.Count; i++)
            {
                // Each change of check state raises ItemCheck, so every listed control ends up
                // using the manager.
                this.chkControls.SetItemChecked(i, true);
            }
        }

        private void lnkUncheckAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            int i;
            for (i = 0; i < this.chkControls.Items.Count; i++)
            {
                this.chkControls.SetItemChecked(i, false);
            }
        }

        private void chkControls_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            ISupportVisualStyles item = this.chkControls.Items[e.Index] as ISupportVisualStyles;
            if (item != null)
            {
                // NewValue is the state about to apply, because ItemCheck fires before the box
                // changes.
                if (e.NewValue == CheckState.Checked)
                {
                    item.VisualStyleManager = this.manager;
                }
                else
                {
                    item.VisualStyleManager = null;
                }
            }
        }
    }
}
