using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Dock;

namespace Janus.Windows.Example
{
    public partial class MainForm
    {
        // Tabbed MDI: the button opens an MDI window whose panel manager shows its two child forms as tabs; a
        // click on a tab brings its form to the front.
        private void AddMdiTabsSample()
        {
            Button mdiButton = new Button();
            mdiButton.Name = "mdiTabsButton";
            mdiButton.Text = "Tabbed MDI window";
            mdiButton.Size = new Size(140, 32);
            mdiButton.Click += delegate { ShowMdiTabsWindow(); };
            AddSample(mdiButton);
        }

        private static void ShowMdiTabsWindow()
        {
            Form mdiForm = new Form();
            mdiForm.Name = "mdiTabsForm";
            mdiForm.Text = "Tabbed MDI";
            mdiForm.IsMdiContainer = true;
            mdiForm.Size = new Size(640, 480);
            UIPanelManager manager = new UIPanelManager();
            manager.ContainerControl = mdiForm;
            manager.TabbedMdi = true;
            mdiForm.FormClosed += delegate { manager.Dispose(); };
            foreach (string title in new string[] { "Report.txt", "Notes.txt" })
            {
                Form child = new Form();
                child.Name = title;
                child.Text = title;
                child.MdiParent = mdiForm;
                TextBox text = new TextBox();
                text.Multiline = true;
                text.Dock = DockStyle.Fill;
                text.Text = "This is " + title;
                child.Controls.Add(text);
                child.Show();
            }
            mdiForm.Show();
        }
    }
}
