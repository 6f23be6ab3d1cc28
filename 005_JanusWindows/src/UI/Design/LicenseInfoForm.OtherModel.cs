namespace Janus.Windows.UI.Design
{
    using Janus.Windows.UI.CommandBars;
    using System.Windows.Forms;

    internal partial class LicenseInfoForm : Form
    {
        internal void ShowLicenseInfo(UICommandManager manager)
        {
            _LicenseFileTag = manager.GetLicenseFileTag();
            ShowLicenseInfo();
        }

        internal void ShowLicenseInfo(Janus.Windows.UI.Dock.UIPanelManager manager)
        {
            _LicenseFileTag = manager.GetLicenseFileTag();
            ShowLicenseInfo();
        }
    }
}
