/*
 * Shows the settings of one contextual tab inside a simple dialog with an OK button. The
 * constructor builds the layout, then fills the main panel with a ContextualTabSettingsForm. That
 * form is given the ribbon's hook form as its second argument, or the ribbon's parent when there
 * is no hook form.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Janus.Windows.Ribbon;

namespace Janus.Windows.Ribbon.Design
{
    internal partial class OfficeFormDesignerMock : Form
    {
        public OfficeFormDesignerMock(RibbonContextualTab contextualTab)
        {
            InitializeComponent();

            // Falls back to the ribbon's parent when no hook form is returned; both may be null.
            Control c = contextualTab.Ribbon.GetHookForm();
            if (c == null)
                c = contextualTab.Ribbon.Parent;

            ContextualTabSettingsForm uc = new ContextualTabSettingsForm(contextualTab, c);
            // Docked to fill, the settings form takes the whole anchored panel and resizes with
            // the dialog.
            uc.Dock = DockStyle.Fill;
            pnlMain.Controls.Add(uc);
        }

        private void OfficeFormDesignerMock_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Disposes the designer components container, when one exists, before the base form
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
