/*
 * The menu of the quick access toolbar's customize button (QuickAccessCustomizeItem.ShowQuickAccessMenu calls
 * ShowQuickAccessCustomizeMenu(location, size)). It lists, under a Customize Quick Access Toolbar caption, the commands of
 * QuickAccessCustomizeList (the collection CommandBase's obsolete member points to for "the
 * customize menu"), each checked while it is on the toolbar; a click adds the command to
 * QuickAccessCommands or removes it. More Commands... raises CustomizeCommandClick only (the
 * application answers it). The toolbar position and Minimize the Ribbon entries follow, as on the
 * right-click menu (ShowQuickCustomizeMenu), and are handled by ContextMenu_CommandClick.
 */
using System.Drawing;

namespace Janus.Windows.Ribbon
{
    public partial class Ribbon
    {
        /// <summary>
        /// Opens the quick access customize menu at a screen point, the bottom left corner of the
        /// customize button (whose size is given; the menu finds its own room on the screen).
        /// </summary>
        internal void ShowQuickAccessCustomizeMenu(Point screenLocation, Size buttonSize)
        {
            if (DesignMode)
                return;
            if (customizeContextMenu != null)
            {
                customizeContextMenu.CommandClick -= new CommandEventHandler(ContextMenu_CommandClick);
                customizeContextMenu.CommandClick -= new CommandEventHandler(QuickAccessMenu_CommandClick);
                customizeContextMenu.Dispose();
            }
            customizedCommand = null;
            customizeContextMenu = new RibbonContextMenu();
            customizeContextMenu.VisualStyle = VisualStyle;

            LabelCommand caption = new LabelCommand();
            caption.Text = builtInTexts[RibbonBuiltInText.CustomizeQA];
            customizeContextMenu.Commands.Add(caption);

            foreach (CommandBase command in quickAccessCustomizeList)
            {
                // Buttons carry the text; other commands are listed by key.
                ButtonCommand button = command as ButtonCommand;
                ButtonCommand item = new ButtonCommand(command.Key, button != null ? button.Text : command.Key);
                item.Tag = command;
                item.Checked = quickAccessCommands.Contains(command);
                customizeContextMenu.Commands.Add(item);
            }

            AddCustomizeMenuItem(CustomizeCommandButton.MoreCommands, RibbonBuiltInText.CustomizeMoreCommands);
            customizeContextMenu.Commands.Add(new SeparatorCommand());
            AddCustomizeMenuItem(CustomizeCommandButton.QuickAccessBarPosition,
                quickAccessPosition == QuickAccessPosition.AboveRibbon ? RibbonBuiltInText.ShowBelowRibbon : RibbonBuiltInText.ShowAboveRibbon);
            ButtonCommand minimize = AddCustomizeMenuItem(CustomizeCommandButton.MinimizeRibbon, RibbonBuiltInText.MinimizeRibbon);
            minimize.Checked = Minimized;

            customizeContextMenu.CommandClick += new CommandEventHandler(ContextMenu_CommandClick);
            customizeContextMenu.CommandClick += new CommandEventHandler(QuickAccessMenu_CommandClick);
            customizeContextMenu.Show(screenLocation);
        }

        // An entry standing for a command of QuickAccessCustomizeList puts the command on the
        // quick access toolbar or takes it off.
        private void QuickAccessMenu_CommandClick(object sender, CommandEventArgs e)
        {
            CommandBase command = e.Command.Tag as CommandBase;
            if (command == null)
                return;
            if (quickAccessCommands.Contains(command))
                quickAccessCommands.Remove(command);
            else
                quickAccessCommands.Add(command);
        }
    }
}
