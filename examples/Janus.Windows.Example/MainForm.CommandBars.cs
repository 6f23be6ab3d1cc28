using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.Example
{
    public partial class MainForm
    {
        private UICommandManager uiCommandManager1;
        private UIRebar topRebar1;
        private UICommandBar menuBar1;
        private UICommandBar toolBar1;
        private UIContextMenu uiContextMenu1;

        // Command bars and menus: a menu bar (File: New, Open, Exit) and a toolbar (Save, a Bold toggle, a disabled
        // Print, a zoom combo, a find box and an Align drop-down with Left and Right) in the window's top rebar;
        // Ctrl+N runs New. A right click on the sample panel opens a context menu, and the text box has the
        // Undo/Cut/Copy/Paste menu. A clicked command shows its key in the window title.
        private void AddCommandBarsSample()
        {
            uiCommandManager1 = new UICommandManager(components);
            uiCommandManager1.ContainerControl = this;
            uiCommandManager1.VisualStyleManager = visualStyleManager1;
            uiCommandManager1.ColorScheme = "Office2007Blue";
            topRebar1 = new UIRebar();
            topRebar1.CommandManager = uiCommandManager1;
            topRebar1.Dock = DockStyle.Top;
            uiCommandManager1.TopRebar = topRebar1;
            Controls.Add(topRebar1);

            UICommand file = AddCommand(new UICommand("cmdFile", "&File"));
            UICommand newFile = AddCommand(new UICommand("cmdNew", "&New"));
            newFile.Shortcut = Shortcut.CtrlN;
            file.Commands.Add(newFile);
            file.Commands.Add(AddCommand(new UICommand("cmdOpen", "&Open...")));
            file.Commands.Add(AddCommand(new UICommand("cmdExit", "E&xit")));
            UICommand save = AddCommand(new UICommand("cmdSave", "Save"));
            UICommand bold = AddCommand(new UICommand("cmdBold", "Bold", CommandType.ToggleButton));
            UICommand print = AddCommand(new UICommand("cmdPrint", "Print"));
            print.Enabled = InheritableBoolean.False;
            UICommand zoom = AddCommand(new UICommand("cmdZoom", "Zoom", CommandType.ComboBoxCommand));
            UICommand find = AddCommand(new UICommand("cmdFind", "Find", CommandType.TextBoxCommand));
            UICommand align = AddCommand(new UICommand("cmdAlign", "Align"));
            align.Commands.Add(AddCommand(new UICommand("cmdAlignLeft", "Left")));
            align.Commands.Add(AddCommand(new UICommand("cmdAlignRight", "Right")));

            menuBar1 = new UICommandBar(uiCommandManager1, "MenuBar");
            menuBar1.CommandBarType = CommandBarType.Menu;
            menuBar1.Commands.Add(file);
            toolBar1 = new UICommandBar(uiCommandManager1, "ToolBar");
            toolBar1.Commands.Add(save);
            toolBar1.Commands.Add(bold);
            toolBar1.Commands.Add(print);
            toolBar1.Commands.Add(zoom);
            toolBar1.Commands.Add(find);
            toolBar1.Commands.Add(align);
            menuBar1.DockStyle = BarsDockStyle.Top;
            toolBar1.DockStyle = BarsDockStyle.Top;

            uiContextMenu1 = new UIContextMenu(uiCommandManager1, "ContextMenu");
            uiContextMenu1.Commands.Add(AddCommand(new UICommand("cmdCopy", "Copy")));
            uiContextMenu1.Commands.Add(AddCommand(new UICommand("cmdPaste", "Paste")));

            uiCommandManager1.CommandClick += delegate(object sender, CommandEventArgs e)
            {
                Text = "Janus Windows Forms example - " + e.Command.Key;
            };

            Panel commandsPanel = new Panel();
            commandsPanel.Name = "commandsPanel";
            commandsPanel.Size = new Size(220, 90);
            commandsPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            TextBox editBox = new TextBox();
            editBox.Text = "Right-click me";
            editBox.Location = new Point(8, 8);
            editBox.Width = 200;
            commandsPanel.Controls.Add(editBox);
            uiCommandManager1.EditContextMenu.SetUseJanusEditMenu(editBox, true);
            commandsPanel.MouseUp += delegate(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Right)
                    uiContextMenu1.Show(commandsPanel, e.Location);
            };
            AddComponent("uiCommandManager1", uiCommandManager1);
            AddSample(commandsPanel);
        }

        private UICommand AddCommand(UICommand command)
        {
            uiCommandManager1.Commands.Add(command);
            return command;
        }
    }
}
