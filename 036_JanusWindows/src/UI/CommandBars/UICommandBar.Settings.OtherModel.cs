// CopyFrom of 036 UICommandBar.Settings.cs as the first commit holds it: it takes over another bar's settings, floating
// window and popups during a merge, written against fields (_drawGripper, _popup, _overflowPopup, _floatingWindow,
// _mergeRowIndex, DockedRow) and a UICommand (SetBaseCommand, AttachToManager) that no part has; nothing calls it.
// With it stand UICommandBar.Settings's explicit ICommandDropTarget.LayoutItems and ICommandDropTarget.Commands, members of a drop-container contract
// that the kept ICommandDropTarget does not have (its implementers give LayoutItems different types), the customize drop-down's
// builder BuildCustomizeMenu with AddCommandBarItems and Command_Click (on a CustomizeMenuInfo, a PopupCloseInfo and
// command members SetIsCheckable/SetMergeInfo that no part has), and SetKeepCustomizedMerged and
// SetShowMinimizeDropdownButton (on a row's KeepCustomizedMerged and a _systemButtonsLayout that no part has); nothing
// calls them.
// The project leaves this file out of the build.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.CommandBars
{
    public partial class UICommandBar
    {
        /// <summary>
        /// Makes this bar take over the settings, commands and window objects of source, rebinding
        /// the commands to newManager. The floating window, the overflow popup and the popup are
        /// handed over by reference, and each is repointed at this bar, so after the call they
        /// answer to this bar rather than to source. Layout updates stay suspended until just
        /// before Visible is applied, so DockStyle, Location and RowIndex can be set one after
        /// another without intermediate layouts.
        /// </summary>
        internal void CopyFrom(UICommandBar source, UICommandManager newManager)
        {
            _suspendLayoutUpdate = true; // Avoid updating when format the location

            _allowMerge = source._allowMerge;
            _visualStyle = source.VisualStyle;
            _drawGripper = source._drawGripper;
            _useThemes = source.UseThemes;
            _showToolTips = source._showToolTips;
            _allowCustomize = source._allowCustomize;
            _showCustomizeButton = source._showCustomizeButton;
            _showShortcutInToolTips = source._showShortcutInToolTips;
            _view = source._view;
            _textPosition = source._textPosition;
            _animation = source._animation;
            _commandBarType = source._commandBarType;
            SetImageSettings(source._imageSettings);

            // If the Commands colection is the same as the cloned source commandbar no need to clone it
            // this case can occur if defining global ommands reference via UICommandManager's Commands
            // property.
            if (!ReferenceEquals(_commands, source._commands))
            {
                // Existing command controls are dropped before any command is replaced, so no
                // control built for an old command stays on the bar.
                ClearCommandControls();

                // For each command here, the source command with the same Key takes its place. A
                // non-internal match is rebased on newManager's command with that Key, or on the
                // current command's own base command if newManager has none. Internal commands are
                // instead attached to this bar's manager by its Id, so this path needs a manager.
                for (int i = 0; i < _commands.Count; i++)
                {
                    UICommand commandSource = _commands[i];

                    UICommand bc = source.Commands.FindByKey(commandSource.Key);
                    if (bc != null)
                    {
                        if (!bc.IsInternal())
                        {
                            UICommand nc = newManager.Commands.FindByKey(commandSource.Key);
                            if (nc != null)
                            {
                                bc.BindTo(nc);
                            }
                            else
                            {
                                bc.BindTo(commandSource.BaseCommand);
                            }

                            _commands.Replace(commandSource, bc);
                        }
                        else
                        {
                            commandSource.AttachToManager(CommandManager.Id, true);
                        }
                    }
                    else if (commandSource.IsInternal())
                    {
                        commandSource.AttachToManager(CommandManager.Id, true);
                    }
                }
                // Update parent properties.

                _commands.UpdateParents();
                // Whether the collection ends up attached to newManager or detached depends only
                // on whether source carried a BaseCommands list.
                _commands.BaseCommands = source._commands.BaseCommands;
                if (_commands.BaseCommands != null)
                {
                    _commands.Attach(null, newManager);
                }
                else
                {
                    _commands.Detach();
                }
            }

            // The window itself is shared by reference and told that this bar is now its
            // CommandBar.
            _floatingWindow = source._floatingWindow;
            if (_floatingWindow != null)
                _floatingWindow.CommandBar = this;

            _docking = source._docking;
            _floatingLocation = source._floatingLocation;
            _floatingSize = source.GetFloatingSize();
            _allowFloat = source._allowFloat;
            _allowDock = source._allowDock;

            _overflowPopup = source._overflowPopup;
            if (_overflowPopup != null)
                _overflowPopup.CommandBar = this;

            // Clearing the cached height to -1 and setting the layout flag force the next layout
            // pass to measure this bar again instead of reusing numbers from before the copy.
            _needsLayout = true;
            _cachedHeight = -1;
            DockStyle = source._dockStyle;
            _dockOffset = source._dockOffset;
            // Location is assigned only when it differs from the dock location, which avoids a
            // redundant move.
            SetDockLocation(source.GetDockLocation());
            if (Location != source.GetDockLocation())
                Location = source.GetDockLocation();

            // The row index comes from source's MergeRowOrder, not from its RowIndex. The docked
            // row is refreshed only when a manager exists.
            RowIndex = source.MergeRowOrder;
            if (CommandManager != null)
                UpdateDockedRow();

            _mergeDockStyle = source._mergeDockStyle;
            _mergeRowIndex = source._mergeRowIndex;
            _mergeOffset = source._mergeOffset;
            // A merge row index of -1 means there is no explicit merge row. Otherwise the bar is
            // inserted into that row of the rebar that matches the merge dock style. For example,
            // Left with row 2 calls LeftRebar.InsertCommandBar(this, 2). Dock style values outside
            // the four cases insert nothing.
            if (_mergeRowIndex != -1 && CommandManager != null)
            {
                switch (_mergeDockStyle)
                {
                    case BarsDockStyle.Top:
                        CommandManager.TopRebar.InsertCommandBar(this, _mergeRowIndex);
                        break;
                    case BarsDockStyle.Left:
                        CommandManager.LeftRebar.InsertCommandBar(this, _mergeRowIndex);
                        break;
                    case BarsDockStyle.Right:
                        CommandManager.RightRebar.InsertCommandBar(this, _mergeRowIndex);
                        break;
                    case BarsDockStyle.Bottom:
                        CommandManager.BottomRebar.InsertCommandBar(this, _mergeRowIndex);
                        break;
                }
            }

            // The offset is assigned a second time after the rebar insertion, so source's offset
            // overwrites whatever the insertion set.
            _dockOffset = source._dockOffset;

            _popup = source._popup;
            if (_popup != null)
                _popup.CommandBar = this; // The cloned popup must be related only to this CommandBar.

            _dropDownAnimation = source._dropDownAnimation;
            _imageSize = source._imageSize;
            _isWrappable = source._isWrappable;
            _fullRow = source._fullRow;

            _suspendLayoutUpdate = false; // Do updating when format the location

            // Visible is applied only after updates resume, so the visibility change acts on the
            // fully copied state.
            Visible = source.Visible;
            InvalidateForCommandManager();
        }

        LayoutItemCollection ICommandDropTarget.LayoutItems
        {
            get { return _layoutItems; }
        }

        UICommandCollection ICommandDropTarget.Commands
        {
            get { return Commands; }
        }

        /// <summary>
        /// Passes the flag on to the docked row so the row and the bar agree; nothing happens when
        /// the value does not change.
        /// </summary>
        internal void SetKeepCustomizedMerged(bool value)
        {
            if (_keepCustomizedMerged != value)
            {
                _keepCustomizedMerged = value;

                if (DockedRow != null)
                    DockedRow.KeepCustomizedMerged = _keepCustomizedMerged;
            }
        }

        /// <summary>
        /// Rebuilds the customize drop-down from scratch, and the new root command replaces any
        /// earlier one. The root holds a footer entry whose submenu lists one checkable entry per
        /// bar, each with one child per listed command, followed by a Customize entry. The built-in
        /// texts are read from the manager, so one must be set. The Customize command is handed
        /// back through info.
        /// </summary>
        private void BuildCustomizeMenu(CustomizeMenuInfo info)
        {
            _cmdCustomize = new UICommand();
            if (CommandManager != null)
                _cmdCustomize.ToolTipText = CommandManager.BuiltInTexts[CommandsBuiltInText.CustomizeButtonToolTip];

            UICommand customSetupCmd = new UICommand("*Footer", "Customize and Remove button Footer");
            // When the add/remove entry is turned off, the footer stays in the menu but is hidden.
            if (!GetShowAddRemoveButton())
                customSetupCmd.IsVisible = false;

            customSetupCmd.Text = CommandManager.BuiltInTexts[CommandsBuiltInText.AddRemoveButtons];

            _cmdCustomize.Commands.Add(customSetupCmd);

            UICommand c;

            if (DockedRow != null)
            {
                // Every bar on the docked row gets an entry; entries for bars that do not allow
                // customizing are disabled rather than left out. An undocked bar lists only
                // itself.
                foreach (UICommandBar cb in DockedRow.Rows)
                {
                    c = new UICommand(cb.Key, cb.Text);
                    c.SetIsCheckable(true);
                    AddCommandBarItems(c, cb);
                    if (!cb.GetAllowCustomize())
                        c.Enabled = InheritableBoolean.False;

                    customSetupCmd.Commands.Add(c);
                }
            }
            else
            {
                c = new UICommand(Key, Text);
                c.SetIsCheckable(true);
                AddCommandBarItems(c, this);
                customSetupCmd.Commands.Add(c);
            }
            {
                UICommand cmd = new UICommand("CustomizeCommand", "Customize Command");
                cmd.SetInternalKey("CustomizeCommand");
                cmd.Text = CommandManager.BuiltInTexts[CommandsBuiltInText.Customize];
                {
                    // The copy cmd1 is the one added to the menu and wired to Command_Click. The
                    // original cmd is the one info receives and the one hidden when customizing is
                    // not allowed.
                    UICommand cmd1 = new UICommand(cmd);
                    cmd1.Click += Command_Click;
                    customSetupCmd.Commands.Add(cmd1);
                    // Customizing is hidden when either the bar's resolved setting or the
                    // manager's explicit setting says False.
                    if (!GetAllowCustomize() || CommandManager.AllowCustomize == InheritableBoolean.False)
                    {
                        cmd.Visible = InheritableBoolean.False;
                    }
                    info.CustomizeCommand = cmd;
                }
            }
        }

        /// <summary>
        /// Adds to i one proxy for each command of bar j, skipping separators and internal
        /// commands. Each proxy copies the image, text and shortcut settings and shows the source
        /// command's visibility as its check mark. It carries the internal key *Footer, which Command_Click uses
        /// to recognize it, and keeps the source command in Tag so a click can toggle the real
        /// command.
        /// </summary>
        private void AddCommandBarItems(UICommand i, UICommandBar j)
        {
            UICommand cmd;
            foreach (UICommand c in j.Commands)
            {
                if (!c.IsSeparator
                    && !c.IsInternal())
                {
                    cmd = new UICommand();
                    cmd.Image = c.Image;
                    cmd.HotImageIndex = c.HotImageIndex;
                    cmd.HotImageKey = c.HotImageKey;
                    cmd.ImageIndex = c.ImageIndex;
                    cmd.ImageKey = c.ImageKey;
                    cmd.SelectedImageIndex = c.SelectedImageIndex;
                    cmd.SelectedImageKey = c.SelectedImageKey;
                    cmd.LargeHotImageIndex = c.LargeHotImageIndex;
                    cmd.LargeHotImageKey = c.LargeHotImageKey;
                    cmd.LargeImageIndex = c.LargeImageIndex;
                    cmd.LargeImageKey = c.LargeImageKey;
                    cmd.LargeSelectedImageIndex = c.LargeSelectedImageIndex;
                    cmd.LargeSelectedImageKey = c.LargeSelectedImageKey;
                    cmd.Icon = c.Icon;
                    cmd.Text = c.Text;
                    cmd.Shortcut = c.Shortcut;
                    cmd.IsChecked = c.IsVisible;
                    cmd.SetInternalKey("*Footer");
                    cmd.Tag = c;
                    // Merge info is copied, so the proxy is marked as merged exactly when its
                    // source command is.
                    cmd.SetMergeInfo(c.MergeOwner, c.IsMergedCommand);
                    cmd.Click += Command_Click;
                    i.Commands.Add(cmd);
                }
            }
        }

        /// <summary>
        /// Dispatches on the internal key. A *Footer proxy shows or hides the source command in Tag
        /// and its own check mark, and the popup stays open. CustomizeCommand closes the popup and
        /// then opens the manager's customize dialog. Cancel and any other key only close the
        /// popup.
        /// </summary>
        private void Command_Click(object sender, CommandEventArgs e)
        {
            if (e.Command.GetInternalKey() == "*Footer")
            {
                UICommand c = (UICommand)e.Command.Tag;
                c.IsVisible = !c.IsVisible;

                // The proxy's check mark is flipped on its own because the proxy holds the bool it
                // read when the menu was built.
                e.Command.IsChecked = !e.Command.IsChecked;
            }
            else if (e.Command.GetInternalKey() == "Cancel")
            {
                ClosePopup((PopupCloseInfo)null);
            }
            else if (e.Command.GetInternalKey() == "CustomizeCommand")
            {
                ClosePopup((PopupCloseInfo)null);
                CommandManager.ShowCustomizeDialog();
            }
            else
            {
                ClosePopup((PopupCloseInfo)null);
            }
        }

        /// <summary>
        /// Resets the system buttons layout so it is rebuilt with or without the minimize drop-down
        /// button.
        /// </summary>
        internal void SetShowMinimizeDropdownButton(bool value)
        {
            if (_showMinimizeDropdownButton != value)
            {
                _showMinimizeDropdownButton = value;

                if (_systemButtonsLayout != null)
                    _systemButtonsLayout.Reset();

                InvalidateForCommandManager();
            }
        }
    }
}
