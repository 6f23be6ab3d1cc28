using System.Drawing;

namespace Janus.Windows.Example
{
    public partial class MainForm
    {
        private Janus.Windows.ButtonBar.ButtonBar buttonBar1;

        // The navigation bar: two groups of large-icon items; clicking an item shows its text in the
        // window title. It takes its look from visualStyleManager1.
        private void AddButtonBarSample()
        {
            buttonBar1 = new Janus.Windows.ButtonBar.ButtonBar();
            buttonBar1.Name = "buttonBar1";
            buttonBar1.Size = new Size(180, 320);

            Janus.Windows.ButtonBar.ButtonBarGroup mail = new Janus.Windows.ButtonBar.ButtonBarGroup("Mail");
            mail.Items.Add(new Janus.Windows.ButtonBar.ButtonBarItem("Inbox"));
            mail.Items.Add(new Janus.Windows.ButtonBar.ButtonBarItem("Sent Items"));
            mail.Items.Add(new Janus.Windows.ButtonBar.ButtonBarItem("Drafts"));
            mail.Items[0].Image = SystemIcons.Information.ToBitmap();
            mail.Items[1].Image = SystemIcons.Application.ToBitmap();
            mail.Items[2].Image = SystemIcons.Question.ToBitmap();

            Janus.Windows.ButtonBar.ButtonBarGroup folders = new Janus.Windows.ButtonBar.ButtonBarGroup("Folders");
            folders.Items.Add(new Janus.Windows.ButtonBar.ButtonBarItem("Documents"));
            folders.Items.Add(new Janus.Windows.ButtonBar.ButtonBarItem("Pictures"));

            buttonBar1.Groups.Add(mail);
            buttonBar1.Groups.Add(folders);
            buttonBar1.ItemClick += delegate(object sender, Janus.Windows.ButtonBar.ItemEventArgs e)
            {
                Text = "Janus Windows Forms example - " + e.Item.Text;
            };
            AddSample(buttonBar1);
        }
    }
}
