/*
 * Lets a designer user manage the color schemes of a VisualStyleManager: a list on the left shows
 * each scheme by name, and a property grid on the right edits the selected scheme. SetManager
 * attaches a manager and calls LoadColorSchemes, which binds the list to a fresh copy of
 * manager.ColorSchemes. UpdateButtons then matches the toolbar and the grid to the current
 * selection. Each toolbar action changes the manager's collection or its default name first, then
 * reloads or repaints the list, because the list only ever holds a copy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Janus.Windows.Common.Design
{
    [ToolboxItem(false), ]
    internal class ColorSchemesPage : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton btnAdd;
        private System.Windows.Forms.ToolStripButton btnRemove;
        private System.Windows.Forms.ToolStripButton btnClear;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.ListBox lstColorSchemes;
        private System.Windows.Forms.PropertyGrid propertyGrid;
        private System.Windows.Forms.ToolStripButton btnSetDefault;

        // Variables
        private VisualStyleManager manager;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ColorSchemesPage));
            this.toolStrip = new ToolStrip();
            this.btnAdd = new ToolStripButton();
            this.btnRemove = new ToolStripButton();
            this.btnClear = new ToolStripButton();
            this.btnSetDefault = new ToolStripButton();
            this.splitContainer = new SplitContainer();
            this.lstColorSchemes = new ListBox();
            this.propertyGrid = new PropertyGrid();
            this.toolStrip.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            this.toolStrip.Items.AddRange(new ToolStripItem[] { this.btnAdd, this.btnRemove, this.btnClear, this.btnSetDefault });
            this.toolStrip.LayoutStyle = ToolStripLayoutStyle.Flow;
            this.toolStrip.Location = new Point(0, 0);
            this.toolStrip.Name = "ToolStrip2";
            this.toolStrip.RenderMode = ToolStripRenderMode.System;
            this.toolStrip.Size = new Size(0x1c0, 0x17);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "ToolStrip2";
            this.btnAdd.Image = (Image)resources.GetObject("btnNew.Image");
            this.btnAdd.ImageTransparentColor = Color.Magenta;
            this.btnAdd.Name = "btnNew";
            this.btnAdd.Size = new Size(0x2e, 20);
            this.btnAdd.Text = "Nuevo";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnRemove.Image = (Image)resources.GetObject("btnNewConsiderRoot.Image");
            this.btnRemove.ImageTransparentColor = Color.Magenta;
            this.btnRemove.Name = "btnNewConsiderRoot";
            this.btnRemove.Size = new Size(0x42, 20);
            this.btnRemove.Text = "Quitar";
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            this.btnClear.Image = (Image)resources.GetObject("btnDelete.Image");
            this.btnClear.ImageTransparentColor = Color.Magenta;
            this.btnClear.Name = "btnDelete";
            this.btnClear.Size = new Size(0x34, 20);
            this.btnClear.Text = "Borrar";
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            this.btnSetDefault.Image = (Image)resources.GetObject("btnSetDefaultColorScheme.Image");
            this.btnSetDefault.ImageTransparentColor = Color.Magenta;
            this.btnSetDefault.Name = "btnSetDefaultColorScheme";
            this.btnSetDefault.Size = new Size(0x60, 20);
            this.btnSetDefault.Text = "Establecer raíz";
            this.btnSetDefault.Click += new EventHandler(this.btnSetDefault_Click);
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.Location = new Point(0, 0x17);
            this.splitContainer.Name = "SplitContainer1";
            this.splitContainer.Panel1.Controls.Add(this.lstColorSchemes);
            this.splitContainer.Panel2.Controls.Add(this.propertyGrid);
            this.splitContainer.Size = new Size(0x1c0, 0x15e);
            this.splitContainer.SplitterDistance = 0x95;
            this.splitContainer.TabIndex = 1;
            this.lstColorSchemes.Dock = DockStyle.Fill;
            this.lstColorSchemes.DrawMode = DrawMode.OwnerDrawFixed;
            this.lstColorSchemes.FormattingEnabled = true;
            this.lstColorSchemes.IntegralHeight = false;
            this.lstColorSchemes.Location = new Point(0, 0);
            this.lstColorSchemes.Name = "lstColorSchemes";
            this.lstColorSchemes.Size = new Size(0x95, 350);
            this.lstColorSchemes.TabIndex = 0;
            this.lstColorSchemes.DrawItem += new DrawItemEventHandler(this.lstColorSchemes_DrawItem);
            this.lstColorSchemes.SelectedIndexChanged += new EventHandler(this.lstColorSchemes_SelectedIndexChanged);
            this.propertyGrid.CommandsVisibleIfAvailable = false;
            this.propertyGrid.Dock = DockStyle.Fill;
            this.propertyGrid.HelpVisible = false;
            this.propertyGrid.Location = new Point(0, 0);
            this.propertyGrid.Name = "PropertyGrid1";
            this.propertyGrid.PropertySort = PropertySort.Alphabetical;
            this.propertyGrid.Size = new Size(0x127, 350);
            this.propertyGrid.TabIndex = 0;
            this.propertyGrid.ToolbarVisible = false;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.toolStrip);
            this.Name = "JanusColorSchemeEditor";
            this.Size = new Size(0x1c0, 0x175);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal ColorSchemesPage()
        {
            this.InitializeComponent();
        }

        internal VisualStyleManager GetManager()
        {
            return this.manager;
        }

        internal void SetManager(VisualStyleManager styleManager)
        {
            this.manager = styleManager;
            // Reloading here makes the list show the new manager's schemes at once.
            this.RefreshView();
        }

        private void RefreshView()
        {
            this.LoadColorSchemes();
        }

        private void LoadColorSchemes()
        {
            // A new copy is bound on every call: a plain List raises no change events, so the
            // binding is refreshed by replacing it.
            List<JanusColorScheme> list = new List<JanusColorScheme>();
            if (this.manager != null)
            {
                foreach (JanusColorScheme scheme in this.manager.ColorSchemes)
                {
                    list.Add(scheme);
                }
            }
            // Rows are the font height plus 4 pixels, so a 13-pixel font gives 17-pixel rows for
            // the owner-drawn items.
            this.lstColorSchemes.ItemHeight = (((int)this.lstColorSchemes.Font.GetHeight()) + 4);
            this.lstColorSchemes.DisplayMember = "Name";
            this.lstColorSchemes.DataSource = list;
            this.UpdateButtons();
        }

        private void UpdateButtons()
        {
            // Adding needs only a manager. Remove, clear and set-default need a selected scheme,
            // and SelectedIndex is -1 when the list is empty.
            this.btnAdd.Enabled = this.manager != null;
            this.btnRemove.Enabled = this.lstColorSchemes.SelectedIndex >= 0;
            this.btnClear.Enabled = this.lstColorSchemes.SelectedIndex >= 0;
            this.btnSetDefault.Enabled = this.lstColorSchemes.SelectedIndex >= 0;
            // The grid edits the selected scheme object itself, or shows nothing when SelectedItem
            // is null.
            this.propertyGrid.SelectedObject = this.lstColorSchemes.SelectedItem;
        }

        private void lstColorSchemes_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateButtons();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            JanusColorScheme scheme = this.ShowNewSchemeDialog();
            if (scheme != null)
            {
                this.manager.ColorSchemes.Add(scheme);
                this.LoadColorSchemes();
                // Selecting after the reload finds the item because the new copy holds the same
                // scheme instance that was just added.
                this.lstColorSchemes.SelectedItem = scheme;
            }
        }

        private JanusColorScheme ShowNewSchemeDialog()
        {
            ColorSchemeNameDialog dialog = new ColorSchemeNameDialog();
            // A null result means no scheme was created, and the caller then changes nothing.
            JanusColorScheme scheme = dialog.AskNewScheme(this.manager);
            dialog.Dispose();
            return scheme;
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            JanusColorScheme scheme = (JanusColorScheme)this.lstColorSchemes.SelectedItem;
            if (scheme != null)
            {
                this.manager.ColorSchemes.Remove(scheme);
                this.LoadColorSchemes();
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            this.manager.ColorSchemes.Clear();
            this.LoadColorSchemes();
        }

        private void btnSetDefault_Click(object sender, EventArgs e)
        {
            JanusColorScheme scheme = (JanusColorScheme)this.lstColorSchemes.SelectedItem;
            if (scheme != null)
            {
                // The default is stored by name, and Refresh repaints the list so DrawItem moves
                // the bold marker to the new default.
                this.manager.DefaultColorScheme = scheme.Name;
                this.lstColorSchemes.Refresh();
            }
        }

        private void lstColorSchemes_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Index is -1 when an empty list is drawn, so there is no item to read.
            if (e.Index == -1)
            {
                return;
            }
            e.DrawBackground();
            JanusColorScheme scheme = this.lstColorSchemes.Items[e.Index] as JanusColorScheme;
            string text = scheme.Name;
            Font font = e.Font;
            // The scheme that the collection returns for a null name counts as the default, and it
            // is drawn bold with a suffix.
            if (scheme == this.manager.ColorSchemes[(string)null])
            {
                text = (text + "* (por defecto)");
                font = new Font(font, FontStyle.Bold);
            }
            TextRenderer.DrawText(e.Graphics, text, font, e.Bounds, e.ForeColor, TextFormatFlags.VerticalCenter);
            if (e.Index == this.lstColorSchemes.SelectedIndex)
            {
                e.DrawFocusRectangle();
            }
            // Only the bold font created above is disposed, because e.Font belongs to the event.
            if (font != e.Font)
            {
                font.Dispose();
            }
        }
    }
}
