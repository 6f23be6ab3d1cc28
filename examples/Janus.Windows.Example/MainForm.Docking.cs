using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Dock;

namespace Janus.Windows.Example
{
    public partial class MainForm
    {
        private UIPanelManager uiPanelManager1;
        private UIPanel explorerPanel;
        private UIPanelGroup bottomPanelGroup;
        private UIPanel outputPanel;
        private UIPanel tasksPanel;

        // Docking panels: an explorer on the window's left and a tabbed group (Output, Tasks) at its bottom. Each
        // panel closes or pins to an auto-hide strip from its caption buttons, and a double click on its caption
        // floats it or docks it back; the button docks them all back.
        private void AddDockingSample()
        {
            uiPanelManager1 = new UIPanelManager(components);
            uiPanelManager1.ContainerControl = this;
            uiPanelManager1.VisualStyleManager = visualStyleManager1;
            uiPanelManager1.ColorScheme = "Office2007Blue";

            explorerPanel = new UIPanel("Explorer");
            explorerPanel.Name = "explorerPanel";
            explorerPanel.Size = new Size(180, 200);
            TreeView tree = new TreeView();
            tree.Dock = DockStyle.Fill;
            tree.Nodes.Add("Documents").Nodes.Add("Report.txt");
            tree.Nodes.Add("Pictures");
            explorerPanel.InnerContainer.Controls.Add(tree);
            uiPanelManager1.Panels.Add(explorerPanel);
            explorerPanel.DockStyle = PanelDockStyle.Left;

            bottomPanelGroup = new UIPanelGroup(PanelGroupStyle.Tab);
            bottomPanelGroup.Name = "bottomPanelGroup";
            bottomPanelGroup.Size = new Size(200, 140);
            outputPanel = new UIPanel("Output");
            outputPanel.Name = "outputPanel";
            TextBox outputText = new TextBox();
            outputText.Multiline = true;
            outputText.Dock = DockStyle.Fill;
            outputText.Text = "Build started...";
            outputPanel.InnerContainer.Controls.Add(outputText);
            tasksPanel = new UIPanel("Tasks");
            tasksPanel.Name = "tasksPanel";
            ListBox taskList = new ListBox();
            taskList.Dock = DockStyle.Fill;
            taskList.Items.AddRange(new object[] { "Review the layout", "Write the notes" });
            tasksPanel.InnerContainer.Controls.Add(taskList);
            bottomPanelGroup.Panels.Add(outputPanel);
            bottomPanelGroup.Panels.Add(tasksPanel);
            uiPanelManager1.Panels.Add(bottomPanelGroup);
            bottomPanelGroup.DockStyle = PanelDockStyle.Bottom;

            Button dockAllButton = new Button();
            dockAllButton.Name = "dockAllButton";
            dockAllButton.Text = "Dock panels back";
            dockAllButton.Size = new Size(140, 32);
            dockAllButton.Click += delegate
            {
                foreach (UIPanelBase panel in new UIPanelBase[] { explorerPanel, bottomPanelGroup })
                {
                    panel.Closed = false;
                    panel.AutoHide = false;
                    panel.DockState = PanelDockState.Docked;
                }
            };
            AddComponent("uiPanelManager1", uiPanelManager1);
            AddSample(dockAllButton);
        }
    }
}
