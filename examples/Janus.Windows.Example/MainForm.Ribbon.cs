using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Ribbon;

namespace Janus.Windows.Example
{
    public partial class MainForm
    {
        // The ribbon wants a form of its own: a button opens RibbonForm.
        private void AddRibbonSample()
        {
            Button ribbonButton = new Button();
            ribbonButton.Name = "ribbonButton";
            ribbonButton.Text = "Ribbon";
            ribbonButton.Size = new Size(120, 32);
            ribbonButton.Click += delegate
            {
                RibbonForm form = new RibbonForm();
                form.Show(this);
            };
            AddSample(ribbonButton);
        }
    }

    /// <summary>
    /// A form with a ribbon of two tabs (Home: Clipboard and Font groups; View: a Show group and a Design group,
    /// whose commands open the ribbon designer and the about box) and a ribbon status bar whose panel names the
    /// last command clicked.
    /// </summary>
    public class RibbonForm : Form
    {
        private readonly Ribbon.Ribbon ribbon1;
        private readonly RibbonStatusBar ribbonStatusBar1;
        private readonly Ribbon.StatusBarPanel statusPanel;

        public RibbonForm()
        {
            ribbon1 = new Ribbon.Ribbon();
            ribbon1.Name = "ribbon1";
            ribbon1.Dock = DockStyle.Top;

            RibbonTab home = new RibbonTab("Home");
            home.Key = "home";
            RibbonGroup clipboard = new RibbonGroup("clipboard", "Clipboard");
            ButtonCommand paste = new ButtonCommand("paste", "Paste");
            paste.SizeStyle = CommandSizeStyle.Large;
            clipboard.Commands.Add(paste);
            clipboard.Commands.Add(new ButtonCommand("cut", "Cut"));
            clipboard.Commands.Add(new ButtonCommand("copy", "Copy"));
            home.Groups.Add(clipboard);
            RibbonGroup font = new RibbonGroup("font", "Font");
            font.Commands.Add(new CheckBoxCommand("bold", "Bold"));
            font.Commands.Add(new CheckBoxCommand("italic", "Italic"));
            home.Groups.Add(font);

            RibbonTab view = new RibbonTab("View");
            view.Key = "view";
            RibbonGroup show = new RibbonGroup("show", "Show");
            show.Commands.Add(new CheckBoxCommand("ruler", "Ruler"));
            show.Commands.Add(new CheckBoxCommand("gridlines", "Gridlines"));
            view.Groups.Add(show);
            RibbonGroup design = new RibbonGroup("design", "Design");
            design.Commands.Add(new ButtonCommand("designer", "Designer"));
            design.Commands.Add(new ButtonCommand("about", "About"));
            view.Groups.Add(design);

            ribbon1.Tabs.Add(home);
            ribbon1.Tabs.Add(view);
            ribbon1.QuickAccessCommands.Add(new ButtonCommand("save", "Save"));

            ribbonStatusBar1 = new RibbonStatusBar();
            ribbonStatusBar1.Name = "ribbonStatusBar1";
            ribbonStatusBar1.Dock = DockStyle.Bottom;
            statusPanel = new Ribbon.StatusBarPanel();
            statusPanel.Key = "status";
            statusPanel.Text = "Ready";
            statusPanel.AutoSize = StatusBarPanelAutoSize.Spring;
            ribbonStatusBar1.LeftPanelCommands.Add(statusPanel);

            ribbon1.CommandClick += delegate(object sender, CommandEventArgs e)
            {
                statusPanel.Text = "Clicked " + e.Command.Key;
                if (e.Command.Key == "designer")
                    Ribbon.Design.DesignHelper.ShowRibbonDesigner(ribbon1);
                else if (e.Command.Key == "about")
                    Ribbon.Design.DesignHelper.ShowAboutBox(ribbon1);
            };

            ClientSize = new Size(640, 400);
            Text = "Ribbon";
            Controls.Add(ribbonStatusBar1);
            Controls.Add(ribbon1);
        }
    }
}
