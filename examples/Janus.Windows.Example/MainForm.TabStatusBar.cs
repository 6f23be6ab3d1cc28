using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.StatusBar;
using Janus.Windows.UI.Tab;

namespace Janus.Windows.Example
{
    public partial class MainForm
    {
        private UITab uiTab1;
        private UIStatusBar uiStatusBar1;

        // Tab control: three pages, the selected one closed from the strip's close button; status bar:
        // a text panel that springs, a progress panel and a panel holding a check box, along the
        // window's bottom. A click on a status bar panel shows its name in the text panel.
        private void AddTabStatusBarSample()
        {
            uiTab1 = new UITab();
            uiTab1.Name = "uiTab1";
            uiTab1.Size = new Size(260, 140);
            uiTab1.ShowCloseButton = true;
            foreach (string title in new string[] { "General", "Advanced", "Notes" })
            {
                UITabPage page = new UITabPage(title);
                Label label = new Label();
                label.Text = "The " + title + " page";
                label.Location = new Point(8, 8);
                label.AutoSize = true;
                page.Controls.Add(label);
                uiTab1.TabPages.Add(page);
            }

            uiStatusBar1 = new UIStatusBar();
            uiStatusBar1.Name = "uiStatusBar1";
            uiStatusBar1.Dock = DockStyle.Bottom;
            UIStatusBarPanel textPanel = new UIStatusBarPanel("Ready");
            textPanel.Key = "text";
            textPanel.AutoSize = StatusBarPanelAutoSize.Spring;
            UIStatusBarPanel progressPanel = new UIStatusBarPanel();
            progressPanel.Key = "progress";
            progressPanel.PanelType = StatusBarPanelType.ProgressBar;
            progressPanel.Width = 120;
            progressPanel.ProgressBarValue = 60;
            UIStatusBarPanel controlPanel = new UIStatusBarPanel();
            controlPanel.Key = "control";
            controlPanel.PanelType = StatusBarPanelType.ControlContainer;
            controlPanel.Width = 90;
            CheckBox online = new CheckBox();
            online.Text = "Online";
            controlPanel.Control = online;
            uiStatusBar1.Panels.Add(textPanel);
            uiStatusBar1.Panels.Add(progressPanel);
            uiStatusBar1.Panels.Add(controlPanel);
            uiStatusBar1.PanelClick += delegate(object sender, StatusBarEventArgs e) { textPanel.Text = "Clicked " + e.Panel.Key; };

            AddSample(uiTab1);
            Controls.Add(uiStatusBar1);
        }
    }
}
