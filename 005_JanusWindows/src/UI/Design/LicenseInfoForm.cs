/*
 * Dialog that shows the registered user, company and product key read from the registry next to
 * the license key of a given control. Each overload that takes a control gets its license object,
 * stores it in _LicenseFileTag and calls the private ShowLicenseInfo. That method fills the
 * labels, shows one of two panels, shortens the client area by the hidden panel's height and shows
 * the form modally. The string overload skips the registry and shows the given text as the key.
 */
namespace Janus.Windows.UI.Design
{
    using Janus.Windows.UI.CommandBars;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Microsoft.Win32;

    internal partial class LicenseInfoForm : Form
    {
        private Panel panelAssembly;
        private Label label1;
        private Label label2;
        private PictureBox pictureBox1;
        private Label postLicenseProductKey;

        private Label label5;
        private Label labelUserNameResult;
        private Label label6;
        private Label label7;
        private Label label8;
        private Label labelCompanyResult;
        private Label labelProductKeyResult;
        private Label label9;
        private Button btnOK;
        private Label label12;
        private Label label13;
        private Label labelAssembly;
        private Panel postLicense;
        private Panel panel1;
        private Panel panel3;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private readonly Container components = null;

        /// <summary>
        /// This variable is used to identify the tag for the license file.
        /// </summary>
        private UIBarsLicenseProvider.BarsLicense _LicenseFileTag;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only when called from Dispose rather than from
            // finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <exclude/>
        [STAThread()]
        private static void Main()
        {
            // Lets the form run on its own as an application.
            Application.Run(new LicenseInfoForm());
        }
        /// <summary>
        /// Handles onLoad event of the form.
        /// </summary>
        /// <param name="e">Provides the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // The version label is filled on load, so it appears on every path that shows the
            // form.
            base.OnLoad(e);
            this.labelAssembly.Text = Janus.Windows.UI.Tab.UITab.GetUIVersionString();
        }



        internal void ShowLicenseInfo(Janus.Windows.UI.StatusBar.UIStatusBar bar)
        {
            _LicenseFileTag = bar.GetLicenseInfo();
            ShowLicenseInfo();
        }

        internal void ShowLicenseInfo(Janus.Windows.EditControls.UIComboBase comboBoxBase)
        {
            _LicenseFileTag = comboBoxBase.GetLicenser();
            ShowLicenseInfo();
        }

        internal void ShowLicenseInfo(Janus.Windows.EditControls.UIColorPicker colorPicker)
        {
            _LicenseFileTag = colorPicker.LicenseItem;
            ShowLicenseInfo();
        }

        internal void ShowLicenseInfo(Janus.Windows.UI.Tab.UITab uitab)
        {
            _LicenseFileTag = uitab.GetLicenseStatus();
            ShowLicenseInfo();
        }
        /// <summary>
        /// Reads three values from a fixed key under HKEY_LOCAL_MACHINE, then picks the layout from
        /// whether a license object was supplied.
        /// </summary>
        private void ShowLicenseInfo()
        {
            // A missing key makes OpenSubKey return null and a non-string value fails the cast;
            // the empty catch then leaves the remaining labels with their current text.
            try
            {
                RegistryKey regkey = Registry.LocalMachine.OpenSubKey(
                    "Software\\Janus Systems\\Windows Forms Controls For .Net\\UI Controls v2");
                this.labelUserNameResult.Text = (string)regkey.GetValue("UserName", "");
                this.labelCompanyResult.Text = (string)regkey.GetValue("Company", "");
                this.labelProductKeyResult.Text = (string)regkey.GetValue("ProductKey", "");
            }
            catch { }
            // Without a license object the post-license panel is hidden and panel1 shown; the
            // client height shrinks by the hidden panel's height so no empty gap is left.
            if (_LicenseFileTag == null)
            {
                this.postLicense.Visible = false;
                this.panel1.Visible = true;
                this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height - this.postLicense.Height);
            }
            else
            {
                this.postLicense.Visible = true;
                this.postLicenseProductKey.Text = _LicenseFileTag.LicenseKey;
                this.panel1.Visible = false;
                this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height - this.panel1.Height);
            }
            // Blocks until the dialog is closed.
            this.ShowDialog();
        }

        /// <summary>
        /// Always uses the post-license layout, with the caller's text shown as the key.
        /// </summary>
        internal void ShowLicenseInfo(string text)
        {
            this.postLicense.Visible = true;
            this.postLicenseProductKey.Text = text;
            this.panel1.Visible = false;
            this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height - this.panel1.Height);
            this.ShowDialog();
        }

        /// <summary>
        /// Closes the form and does nothing else.
        /// </summary>
        private void SaveLicenseInfo(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
