using System.Drawing;

namespace Janus.Windows.Example
{
    public partial class MainForm
    {
        private Janus.Windows.ExplorerBar.ExplorerBar explorerBar1;

        // The task pane: a special group and two plain groups of link items; clicking an item shows its text
        // in the window title, and a click on a group header collapses or expands it. It takes its look
        // from visualStyleManager1.
        private void AddExplorerBarSample()
        {
            explorerBar1 = new Janus.Windows.ExplorerBar.ExplorerBar();
            explorerBar1.Name = "explorerBar1";
            explorerBar1.Size = new Size(200, 320);

            Janus.Windows.ExplorerBar.ExplorerBarGroup tasks = new Janus.Windows.ExplorerBar.ExplorerBarGroup("File Tasks");
            tasks.SpecialGroup = true;
            tasks.Items.Add(new Janus.Windows.ExplorerBar.ExplorerBarItem("Make a new folder"));
            tasks.Items.Add(new Janus.Windows.ExplorerBar.ExplorerBarItem("Publish this folder"));

            Janus.Windows.ExplorerBar.ExplorerBarGroup places = new Janus.Windows.ExplorerBar.ExplorerBarGroup("Other Places");
            places.Items.Add(new Janus.Windows.ExplorerBar.ExplorerBarItem("My Documents"));
            places.Items.Add(new Janus.Windows.ExplorerBar.ExplorerBarItem("Shared Documents"));
            places.Items.Add(new Janus.Windows.ExplorerBar.ExplorerBarItem("My Network Places"));

            Janus.Windows.ExplorerBar.ExplorerBarGroup details = new Janus.Windows.ExplorerBar.ExplorerBarGroup("Details");
            details.Items.Add(new Janus.Windows.ExplorerBar.ExplorerBarItem("Select an item to view its description."));

            explorerBar1.Groups.Add(tasks);
            explorerBar1.Groups.Add(places);
            explorerBar1.Groups.Add(details);
            explorerBar1.ItemClick += delegate(object sender, Janus.Windows.ExplorerBar.ItemEventArgs e)
            {
                Text = "Janus Windows Forms example - " + e.Item.Text;
            };
            AddSample(explorerBar1);
        }
    }
}
