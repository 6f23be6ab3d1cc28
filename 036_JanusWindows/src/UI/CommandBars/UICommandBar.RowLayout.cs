/*
 * Measures a command bar's visible commands, plus an optional control box built from a generated
 * command, and lays them out into rows; it then places each item's rectangles and hosted controls
 * and resizes the bar. The main pass a(Graphics, TextFormat, UIStateStyles) measures items into ye and
 * splits them into groups at commands for which ag() is true. It derives a row length and row
 * count and hands the groups to ArrangeRows. ArrangeRows fills the rows row list using FitsInRow,
 * TryPlaceSeparatorRow and MoveCommandsToRow, then offsets items with ArrangeHorizontalRow or
 * ArrangeVerticalRow. Hosted controls are added to Controls once and wired to the Hosted*
 * handlers, which pass hover and focus on to CommandManager. ar and @as snapshot and restore
 * wrapping and row state, and the merge, rename and delete properties are kept alongside.
 */
namespace Janus.Windows.UI.CommandBars
{
    using System;
    using System.ComponentModel;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using Janus.Windows.Common;
    using Janus.Windows.UI;
    using Janus.Windows.UI.Internal;
    using Janus.Windows.Common.Layouts;
    using Janus.Windows.EditControls;

    public partial class UICommandBar : System.Windows.Forms.Control, IJanusXmlLayoutsSupport, ISupportVisualStyles, ISupportInitialize, ICommandDropTarget, ICommandOwner, IPopupMenuOwner, IFormatStyleOwner
    {
        /// <summary>
        /// Returns dockedRow.d() whenever dockedRow is set and only falls back to the value stored by g(int)
        /// otherwise; the layout passes use it as the cross extent of chevronItem's rectangle and as the
        /// width of grip's rectangle.
        /// </summary>
        internal int am()
        {
            if (dockedRow != null)
                return dockedRow.d();
            return abb;
        }

        /// <summary>
        /// Stores the new value in abb and calls ParentRebar.u() only when the value actually changes, so
        /// repeated layouts that produce the same size do not trigger that call; the main layout
        /// pass calls it with the bar height when horizontal and the width when vertical.
        /// </summary>
        internal void g(int height)
        {
            if (abb != height)
            {
                abb = height;
                if (ParentRebar != null)
                {
                    ParentRebar.u();
                }
            }
        }

        /// <summary>
        /// Indicates whether the user can rename this CommandBar using the Customize Form
        /// </summary>
        [DefaultValue(false)]
        [Description("Indicates whether the user can rename this CommandBar using the Customize Form")]
        [Localizable(true)]
        public bool AllowRename
        {
            get { return abc; }
            set { abc = value; }
        }

        /// <summary>
        /// Indicates whether the user can delete this CommandBar using the Customize Form
        /// </summary>
        [Description("Indicates whether the user can delete this CommandBar using the Customize Form")]
        [Localizable(true)]
        [DefaultValue(false)]
        public bool AllowDelete
        {
            get { return abd; }
            set { abd = value; }
        }

        /// <summary>
        /// Builds a fresh parent command in controlBoxCommand on every call, so each layout pass that shows the
        /// control box replaces the previous one. Its children are Restore, Move, Size, Minimize,
        /// Maximize, a separator and Close (Ctrl+F4). Only Restore, Minimize and Close get a Click
        /// handler. Move, Size and Maximize are created disabled and have none.
        /// </summary>
        private UICommand CreateControlBoxCommand()
        {
            if (controlBoxCommand != null && controlBoxCommand.Icon != null)
                controlBoxCommand.Icon.Dispose();
            controlBoxCommand = new UICommand();

            // Use the icon of the active MDI child, or the form's own icon otherwise.
            if (CommandManager.z().ActiveMdiChild != null)
                controlBoxCommand.Icon = new Icon(CommandManager.z().ActiveMdiChild.Icon, 16, 16);
            else
                controlBoxCommand.Icon = new Icon(CommandManager.z().Icon, 16, 16);
            controlBoxCommand.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.Image;

            Janus.Windows.UI.CommandBars.UICommand command;

            // Restore Command.
            string restoreText = commandManager.BuiltInTexts[CommandsBuiltInText.Restore];
            // The first constructor argument strings "Restore", "Minimize" and "Close" are the
            // same strings ControlBoxCommand_Click switches on, so they must be changed together.
            Janus.Windows.UI.CommandBars.UICommand template = new Janus.Windows.UI.CommandBars.UICommand("Restore", restoreText);
            template.Image = JNSCB.a(BuiltInPictures.C());
            // Each child is built from its own freshly created template, so settings such as Image
            // or Enabled on one template never carry over to the next child.
            command = new Janus.Windows.UI.CommandBars.UICommand(template);
            command.Click += new CommandEventHandler(ControlBoxCommand_Click);
            controlBoxCommand.Commands.Add(command);

            // Move Command.
            string moveText = commandManager.BuiltInTexts[CommandsBuiltInText.Move];
            template = new Janus.Windows.UI.CommandBars.UICommand("&Move", moveText);
            // Disabled and given no Click handler, so choosing Move can never reach
            // ControlBoxCommand_Click.
            template.Enabled = InheritableBoolean.False;
            Janus.Windows.UI.CommandBars.UICommand moveCommand = new Janus.Windows.UI.CommandBars.UICommand(template);
            controlBoxCommand.Commands.Add(moveCommand);

            // Size Command.
            string sizeText = commandManager.BuiltInTexts[CommandsBuiltInText.Size];
            template = new Janus.Windows.UI.CommandBars.UICommand("&Size", sizeText);
            template.Enabled = InheritableBoolean.False;
            Janus.Windows.UI.CommandBars.UICommand sizeCommand = new Janus.Windows.UI.CommandBars.UICommand(template);
            controlBoxCommand.Commands.Add(sizeCommand);

            // Minimize Command.
            string minimizeText = commandManager.BuiltInTexts[CommandsBuiltInText.Minimize];
            template = new Janus.Windows.UI.CommandBars.UICommand("Minimize", minimizeText);
            template.Image = JNSCB.a(BuiltInPictures.y());
            command = new Janus.Windows.UI.CommandBars.UICommand(template);
            command.Click += new CommandEventHandler(ControlBoxCommand_Click);
            controlBoxCommand.Commands.Add(command);

            // Maximize Command.
            string maximizeText = commandManager.BuiltInTexts[CommandsBuiltInText.Maximize];
            template = new Janus.Windows.UI.CommandBars.UICommand("Ma&ximize", maximizeText);
            template.Enabled = InheritableBoolean.False;
            Janus.Windows.UI.CommandBars.UICommand maximizeCommand = new Janus.Windows.UI.CommandBars.UICommand(template);
            controlBoxCommand.Commands.Add(maximizeCommand);

            // Separator.
            controlBoxCommand.Commands.Add(new Janus.Windows.UI.CommandBars.UICommand("Separator", "", Janus.Windows.UI.CommandBars.CommandType.Separator));

            // Close command.
            string closeText = commandManager.BuiltInTexts[CommandsBuiltInText.Close];
            template = new Janus.Windows.UI.CommandBars.UICommand("Close", closeText, -1, Shortcut.CtrlF4);
            template.Image = JNSCB.a(BuiltInPictures.i());
            command = new Janus.Windows.UI.CommandBars.UICommand(template);
            command.Click += new CommandEventHandler(ControlBoxCommand_Click);
            controlBoxCommand.Commands.Add(command);

            return controlBoxCommand;
        }

        /// <summary>
        /// Runs only for the three control-box children that were given this handler. yf is cleared
        /// and a((PopupMenuControl)null) is called before the key is examined, for every key. Any other key
        /// falls through the switch with only those two steps done.
        /// </summary>
        private void ControlBoxCommand_Click(object sender, CommandEventArgs args)
        {
            yf = false;

            a((PopupMenuControl)null);

            switch (args.Command.Key)
            {
                case "Restore":
                    aI();
                    break;

                case "Minimize":
                    aJ();
                    break;

                case "Close":
                    aH();
                    break;
            }
        }

        /// <summary>
        /// Lays out a docked or floating bar in one pass. It clears ye and reserves the grip strip
        /// and the chevronItem size, adds the control box when it applies, and measures visible commands
        /// into groups. It then derives a row length and row count, arranges the rows, sets the bar
        /// size and finally places grip, chevronItem and formButtons. When floatingForm and dockedRow are both null it returns right
        /// after clearing ye, leaving the bar's size untouched.
        /// </summary>
        private void a(Graphics graphics, TextFormat painter, UIStateStyles styles)
        {
            // ye is cleared first so it holds only the items created in this pass: the control-box
            // item and the visible commands.
            ye.Clear();
            System.Collections.ArrayList groups = new ArrayList();

            chevronItem = null;
            // aax collects the largest single item length along the layout direction; it later
            // becomes the minimum row length, so one item never needs more than one row.
            aax = 0;
            CommandItemGroup group = new CommandItemGroup();
            int groupLength = 0;
            int groupThickness = 0;
            int totalLength = 0;
            int chevronSize = 0;
            int left = this.ClientRectangle.Left;
            int top = this.ClientRectangle.Top;
            bool horizontal = true;

            // With floatingForm null, isHorizontal picks horizontal layout with a 1-pixel left offset, or vertical
            // layout with a 1-pixel top offset; with floatingForm set the layout stays horizontal with no
            // offset.
            if (floatingForm == null)
            {
                if (dockedRow == null)
                    return;

                if (this.isHorizontal)
                {
                    left++;
                }
                else
                {
                    horizontal = false;
                    top++;
                }
            }

            // grip is created once and reused across passes. It gets an 8-pixel strip at the start
            // edge, spanning the client extent minus 2, and the start position moves past it. When
            // r() is false or floatingForm is set, grip is dropped.
            if (this.r() && floatingForm == null)
            {
                if (grip == null)
                {
                    grip = new ControlItem((Control)this);
                }

                if (horizontal)
                {
                    grip.Bounds = new Rectangle(left, top, 8, ClientRectangle.Height - 2);
                    left += 8;
                }
                else
                {
                    grip.Bounds = new Rectangle(left, top, ClientRectangle.Width - 2, 8);
                    top += 8;
                }
            }
            else
            {
                grip = null;
            }

            if (this.n() && floatingForm == null)
            {
                // The chevron length is 17 when t() is true and w() is false; otherwise it is 13,
                // or half the image width plus 5 when an image list exists. For example, 16-pixel
                // images give 16/2+5 = 13 and 32-pixel images give 21.
                if (t() && !w())
                {
                    chevronSize = 17;
                }
                else
                {
                    chevronSize = 13;
                    ImageList imageList = this.a(C(), (UICommand)null);
                    if (imageList != null)
                    {
                        chevronSize = imageList.ImageSize.Width / 2 + 5;
                    }
                }

                if (chevronItem == null)
                {
                    chevronItem = new CommandItem(q(), "");
                    chevronItem.cdm = this;
                }
            }
            else
            {
                chevronItem = null;
            }

            UIFormatStyle formatStyle = styles.FormatStyle;

            // The control box is added only when aK() is true and mdiChild.ControlBox is set. It adds
            // 51 to totalLength and gets an formButtons element with 20 as its fixed cross size.
            if (aK() && mdiChild != null && mdiChild.ControlBox)
            {
                totalLength += 51;
                if (formButtons == null)
                {
                    formButtons = new FormBorderButtons(this);
                }

                if (horizontal)
                {
                    formButtons.Bounds = new Rectangle(0, 0, totalLength, 20);
                }
                else
                {
                    formButtons.Bounds = new Rectangle(0, 0, 20, totalLength);
                }

                UICommand controlBoxCommand = CreateControlBoxCommand();
                CommandItem controlBoxItem = new CommandItem(controlBoxCommand, "");
                ye.a((ControlItem)controlBoxItem);
                // zh is switched to SmallIcons only while the control-box item is measured and is
                // then restored, so the commands measured afterward use the bar's own view.
                View savedView = zh;
                zh = View.SmallIcons;
                Size controlBoxSize;
                if (isHorizontal)
                {
                    // For vertical bars the measuring call receives top and left swapped, so its
                    // first position argument is always the one along the layout direction.
                    controlBoxSize = CalculateCommandBounds2(graphics, controlBoxItem, left, top, painter, formatStyle);
                }
                else
                {
                    controlBoxSize = this.CalculateCommandBounds(graphics, controlBoxItem, top, left, painter, formatStyle);
                }

                zh = savedView;
                CommandItemGroup controlBoxGroup = new CommandItemGroup();
                controlBoxGroup.a().Add(controlBoxItem);
                if (horizontal)
                {
                    group.b = controlBoxSize.Height;
                    group.bgs = controlBoxSize.Width;
                }
                else
                {
                    group.b = controlBoxSize.Width;
                    group.bgs = controlBoxSize.Height;
                }

                groups.Add(controlBoxGroup);
            }
            else
            {
                formButtons = null;
            }

            if (zu.Count > 0)
            {
                // A command for which ag() is true is kept only when a kept command that is not of
                // that kind has come before it since the previous kept one. This drops leading and
                // back-to-back occurrences. For example, A, S, S, B with ag() true for S gives the
                // groups [A] and [S, B], and the second S is skipped.
                ArrayList commands = zu.dbz();
                abi = true;
                UIFormatStyle commandStyle = null;
                bool hasPrecedingCommand = false;
                foreach (UICommand command in commands)
                {
                    if (command.RuntimeVisible)
                    {
                        if (command.ag())
                        {
                            if (!hasPrecedingCommand)
                                continue;
                            hasPrecedingCommand = false;
                        }
                        else
                            hasPrecedingCommand = true;

                        CommandItem item = new CommandItem(command, command.o());
                        // The item is enabled when its command is enabled and the bar is enabled,
                        // or whenever CommandManager.IsCustomizing is true, regardless of either.
                        item.b(command.IsEnabled && Enabled || CommandManager.IsCustomizing);

                        commandStyle = formatStyle;
                        // The command's own FormatStyle is merged onto the bar's style only when
                        // its a() returns false; otherwise the bar style is used unchanged.
                        if (!command.ac().FormatStyle.a())
                            commandStyle = commandStyle.a(command.ac().FormatStyle);

                        Size itemSize;
                        if (horizontal)
                        {
                            itemSize = this.CalculateCommandBounds2(graphics, item, left, top, painter, commandStyle);
                            if (aax < itemSize.Width) aax = itemSize.Width;
                        }
                        else
                        {
                            itemSize = this.CalculateCommandBounds(graphics, item, top, left, painter, commandStyle);
                            if (aax < itemSize.Height) aax = itemSize.Height;
                        }

                        // Such a command closes the current group with the length and thickness
                        // gathered so far. It then becomes the first item of a new group, so its
                        // own size counts toward the group it opens.
                        if (command.ag())
                        {
                            group.b = groupThickness;
                            group.bgs = groupLength;
                            groups.Add(group);

                            groupLength = 0;
                            groupThickness = 0;
                            group = new CommandItemGroup();
                        }

                        if (horizontal)
                        {
                            groupLength += itemSize.Width;
                            totalLength += itemSize.Width;
                            if (itemSize.Height > groupThickness)
                                groupThickness = itemSize.Height;
                        }
                        else
                        {
                            groupLength += itemSize.Height;
                            totalLength += itemSize.Height;
                            if (itemSize.Width > groupThickness)
                                groupThickness = itemSize.Width;
                        }

                        item.IsParent = command.IsParent;
                        group.a().Add(item);
                        ye.a((ControlItem)item);
                        commandStyle.DisposeInternal();
                    }

                    else if (command.Y())
                        DisplayCommand(command);

                    formatStyle.DisposeInternal();
                }

                // Trailing items whose command has ag() true are removed from the last group,
                // scanning backward, and their lengths are taken off totalLength. The scan stops
                // at the first item that is not of that kind.
                if (group.a().Count > 0)
                {
                    for (int index = group.a().Count - 1; index >= 0; index--)
                    {
                        CommandItem lastItem = (CommandItem)group.a()[index];
                        if (lastItem.Command == null || !lastItem.Command.ag())
                            break;
                        if (horizontal)
                        {
                            totalLength -= lastItem.Bounds.Width;
                        }
                        else
                        {
                            totalLength -= lastItem.Bounds.Height;
                        }

                        group.a().Remove(lastItem);
                    }
                }

                if (group.a().Count > 0)
                {
                    group.b = groupThickness;
                    group.bgs = groupLength;
                    groups.Add(group);
                }
            }
            else
            {
                // With no commands at all, the content length comes from MinimumLength instead of from
                // measured items.
                totalLength = MinimumLength;
            }

            if (formButtons != null)
            {
                // The control-box element always gets its own row of 144 by 18, appended after
                // every command group.
                CommandItemGroup controlBoxRow = new CommandItemGroup();
                controlBoxRow.a().Add(formButtons);
                controlBoxRow.bgs = 144;
                controlBoxRow.b = 18;
                groups.Add(controlBoxRow);
            }

            int rowCount = 0;
            // totalLength is raised to 63, so even an empty bar is given a minimum content length.
            if (totalLength < 63)
                totalLength = 63;

            int rowLength = 0;
            // A floating bar wraps at FloatingSize.Width. A docked bar uses the CurrentRow.ayc extent
            // minus 9 when grip exists or 1 otherwise, minus the chevron length plus 1. For
            // example, 400 with grip and a 13-pixel chevron gives 400-9-14 = 377.
            if (floatingForm != null)
            {
                rowLength = this.FloatingSize.Width;
            }
            else
            {
                if (horizontal)
                {
                    rowLength = CurrentRow.ayc.Width;
                }
                else
                {
                    rowLength = CurrentRow.ayc.Height;
                }

                if (grip != null)
                {
                    rowLength -= 9;
                }
                else
                {
                    rowLength -= 1;
                }

                rowLength -= chevronSize + 1;
            }

            if (rowLength > 0)
            {
                // The row length is raised to aax, then the row count is totalLength divided by
                // it, rounded up only when groups and Commands are both non-empty. For example,
                // 900 over 377 gives 2 with a remainder of 146, so 3 rows.
                if (rowLength < aax)
                {
                    rowLength = aax;
                }

                rowCount = totalLength / rowLength;
                if (totalLength % rowLength != 0 && groups.Count > 0 && Commands.Count > 0)
                {
                    rowCount++;
                }
            }
            else
            {
                // A zero or negative row length falls back to one row as long as the longest item.
                rowLength = aax;
                rowCount = 1;
            }

            System.Drawing.Size barSize = this.ArrangeRows(groups, rowCount, totalLength, rowLength, horizontal);
            // When the first arrangement yields a height of exactly 24, ArrangeRows runs a second
            // time with the same inputs and that result is used.
            if (barSize.Height == 24)
            {
                barSize = this.ArrangeRows(groups, rowCount, totalLength, rowLength, horizontal);
            }

            if (floatingForm != null)
            {
                // Only a floating bar stores its size in floatingSize and its row count in abg; aq() returns
                // that count.
                floatingSize = barSize;
                abg = rowCount;
            }

            // A docked bar that takes its whole row keeps the length its row gives it.
            if (floatingForm == null && u())
            {
                int rowFit = CurrentRow.GetFittingLength(this);
                if (horizontal)
                    barSize.Width = Math.Max(barSize.Width, rowFit);
                else
                    barSize.Height = Math.Max(barSize.Height, rowFit);
            }

            if (horizontal)
            {
                g(barSize.Height);
            }
            else
            {
                g(barSize.Width);
            }

            this.Size = barSize;
            if (grip != null)
            {
                // grip is stretched to the final client size minus 2 after Size is set, along the
                // axis chosen by isHorizontal.
                if (isHorizontal)
                {
                    grip.Bounds.Height = ClientRectangle.Height - 2;
                }
                else
                {
                    grip.Bounds.Width = ClientRectangle.Width - 2;
                }
            }

            if (chevronItem != null)
            {
                // chevronItem sits at the far end of the bar. With w() it is flush and am()-2 thick;
                // otherwise it is inset by 2 and am()-4 thick. For example, a client right of 400
                // with a 13-pixel chevron gives x = 385 when not w().
                if (horizontal)
                {
                    if (w())
                    {
                        chevronItem.Bounds = new Rectangle(ClientRectangle.Right - chevronSize, top, chevronSize, am() - 2);
                    }
                    else
                    {
                        chevronItem.Bounds = new Rectangle(ClientRectangle.Right - chevronSize - 2, top + 2, chevronSize, am() - 4);
                    }
                }
                else
                {
                    if (w())
                    {
                        chevronItem.Bounds = new Rectangle(left, ClientRectangle.Bottom - chevronSize, am() - 2, chevronSize);
                    }
                    else
                    {
                        chevronItem.Bounds = new Rectangle(left + 2, ClientRectangle.Bottom - chevronSize - 2, am() - 4, chevronSize);
                    }
                }
            }

            if (formButtons != null)
            {
                // The control box is placed within the client rectangle minus the chevron area,
                // with an offset argument of 0xB when grip exists and 2 otherwise.
                Rectangle controlBoxBounds = this.ClientRectangle;
                if (chevronItem != null)
                {
                    if (horizontal)
                    {
                        controlBoxBounds.Width -= chevronSize + 1;
                    }
                    else
                    {
                        controlBoxBounds.Height -= chevronSize + 1;
                    }
                }

                if (grip != null)
                {
                    formButtons.Layout(controlBoxBounds, horizontal, 0xB);
                }
                else
                {
                    formButtons.Layout(controlBoxBounds, horizontal, 2);
                }
            }

            this.LengthMax = totalLength;
        }

        /// <summary>
        /// A group that fits in the rest of the row is always accepted. Otherwise the ratio test
        /// reduces to rowSpace being at least the space left after this row beyond what the rest of
        /// the content needs, and a single-item group is never split. For example, rowSpace 100,
        /// group 150, remaining 400 and totalSpace 400 leave 400-(100+250) = 50, so it is accepted;
        /// with totalSpace 500 the result is 150 and it is not.
        /// </summary>
        private bool FitsInRow(int rowSpace, int totalSpace, int groupLength, int groupCount, int remainingLength)
        {
            if (rowSpace >= groupLength)
                return true;
            float ratio = (float)rowSpace / (float)groupLength;
            totalSpace = totalSpace - (rowSpace + (remainingLength - groupLength));
            if (ratio >= (float)((float)totalSpace / (float)groupLength) && groupCount > 1)
                return true;
            return false;
        }

        /// <summary>
        /// Same test for a single command, except the current row's space is not taken off
        /// totalSpace first, and the test always fails when K() is null. For example, rowSpace 50,
        /// command 80, remaining 200 and totalSpace 150 leave 150-120 = 30, and 50/80 ≥ 30/80, so
        /// it fits.
        /// </summary>
        private bool FitsCommandInRow(int rowSpace, int totalSpace, int remainingLength, int commandLength)
        {
            if (rowSpace >= commandLength)
                return true;
            if (K() == null)
                return false;
            float ratio = (float)rowSpace / (float)commandLength;
            totalSpace = totalSpace - (remainingLength - commandLength);
            if (ratio >= (float)((float)totalSpace / (float)commandLength))
                return true;
            return false;
        }

        private bool TryPlaceSeparatorRow(CommandItemGroup row, ref CommandItemGroup group, int rowIndex, ref int remainingLength)
        {
            // Never applies to menu bars or to a floating bar for which w() is true.
            if (this.CommandBarType == Janus.Windows.UI.CommandBars.CommandBarType.Menu || (this.w() && this.floatingForm != null))
                return false;
            // Only when the row is still empty and the group begins with an item whose command has
            // ag() true. That item is taken out of the group and put alone in a new row marked bgr
            // with a fixed cross size of 6. The row is inserted at rowIndex, so the empty row
            // moves down by one. Exactly 6 is taken from remainingLength and the group length,
            // whatever the item measured.
            if (row.a().Count == 0)
            {
                CommandItem firstItem = (CommandItem)group.a()[0];
                bool isSeparator = false;
                if (firstItem.Command != null && firstItem.Command.ag())
                    isSeparator = true;
                if (isSeparator)
                {
                    remainingLength = remainingLength - 6;
                    group.bgs = group.bgs - 6;
                    group.a().Remove(firstItem);

                    CommandItemGroup separatorRow = new CommandItemGroup();
                    separatorRow.a().Add(firstItem);
                    separatorRow.b = 6;
                    separatorRow.bgr = true;
                    rows.Insert(rowIndex, separatorRow);

                    // The moved item is also removed from ye when ye holds it.
                    if (ye.dcp((ControlItem)firstItem))
                        ye.b(firstItem);

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Moves items from the front of the group into the row while each passes FitsCommandInRow,
        /// or moves all of them when takeAll is set. It updates rowSpace, row.bgs and
        /// remainingLength as it goes and returns the total length consumed. The index is
        /// decremented after each Remove so the loop reads the item that slid into the same
        /// position.
        /// </summary>
        private int MoveCommandsToRow(CommandItemGroup row, ref CommandItemGroup group, int rowSpace, int totalSpace, ref int remainingLength, bool takeAll, bool horizontal)
        {
            int movedLength = 0;
            for (int index = 0; index < group.a().Count; index++)
            {
                CommandItem item = (CommandItem)group.a()[index];
                bool isSeparator = false;
                if (item.Command != null && item.Command.ag())
                    isSeparator = true;
                int itemLength = 0;
                if (horizontal)
                    itemLength = item.Bounds.Width;
                else
                    itemLength = item.Bounds.Height;
                // A leading item whose command has ag() true at the start of an empty row is
                // dropped from the group without joining the row, but its length still counts as
                // consumed.
                if (index == 0 && row.a().Count == 0 && isSeparator != false)
                {
                    remainingLength = remainingLength - itemLength;
                    movedLength += itemLength;
                    group.a().Remove(item);
                    index--;
                }
                else
                {
                    // totalSpace minus the length already moved in this call is passed, so each
                    // fit test sees the space the earlier items took.
                    if (!takeAll && !this.FitsCommandInRow(rowSpace, totalSpace - movedLength, remainingLength, itemLength))
                        break;
                    row.a().Add(item);
                    rowSpace = rowSpace - itemLength;
                    row.bgs = row.bgs - itemLength;
                    remainingLength = remainingLength - itemLength;
                    movedLength += itemLength;
                    group.a().Remove(item);
                    index--;
                }
            }
            return movedLength;
        }

        /// <summary>
        /// Indicates whether a CommandBar in a MDI Child Form can be merged with a CommandBar
        /// in the MDI Parent container and vice-versa.
        /// </summary>
        [Description("Specifies whether the control will merge its commands with the commands of a UICommandBar from a MDI Parent or MDI Child form.")]
        [Localizable(false)]
        [DefaultValue(InheritableBoolean.Default)]
        public InheritableBoolean AllowMerge
        {
            get { return allowMerge; }
            set { allowMerge = value; }
        }

        /// <summary>
        /// An explicit True or False on the bar wins; Default defers to commandManager.AllowMerge.
        /// </summary>
        internal bool ao()
        {
            if (allowMerge == InheritableBoolean.False)
                return false;
            if (allowMerge == InheritableBoolean.True)
                return true;
            return commandManager.AllowMerge;
        }

        internal bool ap()
        {
            return abf;
        }

        internal void g(bool value)
        {
            abf = value;
        }

        internal int aq()
        {
            return abg;
        }

        /// <summary>
        /// Arranges the wrapped commands in rows and returns the resulting size.
        /// </summary>
        private System.Drawing.Size ArrangeRows(System.Collections.ArrayList groups, int rowCount, int totalLength, int rowLength, bool horizontal)
        {
            // rowSpace is what is left in the current row, totalSpace what is left in the current
            // and later rows, and remainingLength the content still to place. Each group is
            // retried on the next row, by decrementing groupIndex, until it is fully placed, so
            // the final row count can exceed the estimate passed in.
            int maxRowLength = 0;

            maxRowLength = rowLength;
            rows = new System.Collections.ArrayList();

            int index;
            CommandItemGroup newRow;
            for (index = 0; index < rowCount; index++)
            {
                newRow = new CommandItemGroup();
                rows.Add(newRow);
            }

            // rowCount now holds the index of the last row; for example, 3 rows give 2, and
            // totalSpace starts at three row lengths.
            rowCount--;

            int rowIndex = 0;
            int rowSpace = maxRowLength;
            int totalSpace = maxRowLength * (rowCount + 1);
            int remainingLength = totalLength;
            CommandItemGroup currentRow = null;

            for (int groupIndex = 0; groupIndex < groups.Count; groupIndex++)
            {
                CommandItemGroup group = (CommandItemGroup)groups[groupIndex];
                // A group is always accepted on the last row or on an empty row, so the advancing
                // branch below never moves past the last row.
                if (rowIndex == rowCount || rowSpace == maxRowLength || this.FitsInRow(rowSpace, totalSpace, group.bgs, group.a().Count, remainingLength))
                {
                    currentRow = (CommandItemGroup)rows[rowIndex];

                    // A separator row was inserted, so the current index and the row count both
                    // move up by one, and the same group is retried on the row after it.
                    if (this.TryPlaceSeparatorRow(currentRow, ref group, rowIndex, ref remainingLength))
                    {
                        rowIndex++;
                        rowCount++;
                        totalSpace = maxRowLength * (rowCount + 1 - rowIndex);
                        rowSpace = maxRowLength;
                        groupIndex = groupIndex - 1;
                    }
                    else
                    {
                        // Everything is forced into the row only on the last row of a floating
                        // bar; docked bars keep testing fit and spill onto added rows instead.
                        int movedLength = this.MoveCommandsToRow(currentRow, ref group, rowSpace, totalSpace, ref remainingLength, rowIndex == rowCount && floatingForm != null, horizontal);
                        if (group.a().Count > 0)
                        {
                            rowIndex++;
                            // When the leftover items would go past the last row, an empty row is
                            // appended and rowCount grows with it.
                            if (rowIndex >= rowCount + 1)
                            {
                                rowCount++;
                                CommandItemGroup extraRow = new CommandItemGroup();
                                rows.Add(extraRow);
                            }
                            totalSpace = maxRowLength * (rowCount + 1 - rowIndex);
                            rowSpace = maxRowLength;
                            groupIndex = groupIndex - 1;
                        }
                        else
                        {
                            // The group fit completely, so the current row and the total both lose
                            // the length it used, and the next group tries the same row.
                            rowSpace = rowSpace - movedLength;
                            totalSpace = totalSpace - movedLength;
                        }
                    }
                }
                else
                {
                    rowIndex++;
                    totalSpace = maxRowLength * (rowCount + 1 - rowIndex);
                    rowSpace = maxRowLength;
                    groupIndex = groupIndex - 1;
                }
            }

            // Posiciona os JNS nos CommandItemGroup e soma os tamanhos.
            if (horizontal)
            {
                int height = 0;
                int width = 0;
                foreach (CommandItemGroup row in this.rows)
                {
                    System.Drawing.Size rowSize;

                    // A separator row gives its single item a zero-width rectangle at the current
                    // height, 6 pixels tall, and adds no width to the bar.
                    if (row.bgr)
                    {
                        CommandItem separatorItem = (CommandItem)row.a()[0];
                        separatorItem.Bounds = new Rectangle(0, height, 0, row.b);
                        rowSize = new System.Drawing.Size(0, row.b);
                    }
                    else
                    {
                        rowSize = this.ArrangeHorizontalRow(row, height);
                        if (this.floatingForm == null)
                        {
                            // Docked horizontal rows get 4 extra pixels of height; floating rows
                            // keep their measured height.
                            rowSize.Height = rowSize.Height + 4;
                        }
                    }

                    row.b = rowSize.Height;
                    // row.b is updated to the final row height before VerticallyAlignItemsInRow receives that height
                    // and the row's items.
                    VerticallyAlignItemsInRow(rowSize.Height, (ICollection)row.a(), InheritedTextAlign);
                    height += rowSize.Height;

                    if (rowSize.Width > width)
                        width = rowSize.Width;
                }

                // An empty layout still yields a 21-pixel height, and the width is never below 63.
                if (height == 0)
                    height = 21;

                if (width <= 63)
                    width = 63;

                return new System.Drawing.Size(width, height);
            }
            else
            {
                int width = 0;
                int height = 0;
                foreach (CommandItemGroup row in this.rows)
                {
                    System.Drawing.Size rowSize;
                    if (row.bgr)
                    {
                        CommandItem separatorItem = (CommandItem)row.a()[0];
                        separatorItem.Bounds = new Rectangle(width, 0, row.b, 0);
                        rowSize = new System.Drawing.Size(row.b, 0);
                    }
                    else
                    {
                        rowSize = ArrangeVerticalRow(row, width);
                        // Vertical rows grow by 4 pixels on menu bars and by 2 otherwise.
                        if (this.CommandBarType == Janus.Windows.UI.CommandBars.CommandBarType.Menu)
                            rowSize.Width = rowSize.Width + 4;
                        else
                            rowSize.Width = rowSize.Width + 2;
                    }

                    this.b(rowSize.Width, (ICollection)row.a(), InheritedTextAlign);
                    width += rowSize.Width;
                    row.b = rowSize.Width;
                    if (rowSize.Height > height)
                        height = rowSize.Height;
                }

                if (width == 0)
                    width = 21;

                if (height <= 63)
                    height = 63;

                return new System.Drawing.Size(width, height);
            }
        }
        /// <summary>
        /// The measured rectangles of each item are shifted by the running left position and moved
        /// to the row's top, so items sit end to end. The row height is never below 22, and the
        /// returned width is the final left, so it includes the client left edge. For example,
        /// widths 23 and 40 measured at X 0 from a left of 0 land at 0 and 23 and return 63.
        /// </summary>
        private System.Drawing.Size ArrangeHorizontalRow(CommandItemGroup row, int top)
        {
            int left = this.ClientRectangle.Left;
            int height = 22;
            foreach (CommandItem item in row.a())
            {
                System.Drawing.Rectangle bounds = new Rectangle(item.Bounds.X + left, top, item.Bounds.Width, item.Bounds.Height);
                item.Bounds = bounds;
                // TextBoxRectangle is shifted only for items whose a() is true on non-menu bars, and only when
                // the item has no command or its command is a split button.
                if (item.a() && commandBarType != Janus.Windows.UI.CommandBars.CommandBarType.Menu)
                {
                    if (item.Command == null || item.Command.GetDropDownButtonStyle() == DropDownButtonStyle.SplitButton)
                    {
                        item.TextBoxRectangle = new Rectangle(item.TextBoxRectangle.X + left, top, item.TextBoxRectangle.Width, item.TextBoxRectangle.Height);
                    }
                }
                System.Drawing.Rectangle imageBounds = new Rectangle(item.TextBounds.X + left, item.TextBounds.Y + top, item.TextBounds.Width, item.TextBounds.Height);
                item.TextBounds = imageBounds;
                System.Drawing.Rectangle textBounds = new Rectangle(item.ImageBounds.X + left, item.ImageBounds.Top + top, item.ImageBounds.Width, item.ImageBounds.Height);
                item.ImageBounds = textBounds;
                if (bounds.Height > height)
                    height = bounds.Height;
                left = left + bounds.Width;

                // The hosted control is right-aligned 2 pixels inside the item and centered across
                // it. For example, an item at y 4 that is 22 tall with a 20-pixel control gives y
                // = 4+1 = 5. Its Enabled state follows the item.
                if (item.Command != null && item.HostsControl)
                {
                    Control hosted = item.Command.Control;
                    int x = item.Bounds.Right - hosted.Width - 2;
                    int y = item.Bounds.Y + (item.Bounds.Height - hosted.Height) / 2;
                    yd = false;
                    Rectangle hostedBounds = new Rectangle(x, y, hosted.Width, hosted.Height);
                    hosted.Bounds = hostedBounds;
                    hosted.Enabled = ((ControlItem)item).b();

                    // Handlers are attached only when the control is first added to Controls, so
                    // later layout passes never subscribe twice.
                    if (!this.Controls.Contains(hosted))
                    {
                        hosted.Resize += new EventHandler(HostedControl_Resize);
                        hosted.MouseEnter += new EventHandler(HostedControl_MouseEnter);
                        hosted.MouseLeave += new EventHandler(HostedControl_MouseLeave);
                        hosted.GotFocus += new EventHandler(HostedControl_GotFocus);
                        hosted.LostFocus += new EventHandler(HostedControl_LostFocus);
                        Controls.Add(hosted);
                    }

                    if (hosted is UIFontPicker) ((UIFontPicker)hosted).UseFontInFontNames = CommandManager.UseFontInFontNames;

                    yd = false;
                }
            }
            return new System.Drawing.Size(left, height);
        }
        /// <summary>
        /// Same offsetting as the horizontal case, stacking items down from the client top. The
        /// width is the widest item with no minimum, and the returned height is the final top.
        /// Hosted controls are not positioned here.
        /// </summary>
        private System.Drawing.Size ArrangeVerticalRow(CommandItemGroup row, int left)
        {
            int top = this.ClientRectangle.Top;
            int width = 0;
            foreach (CommandItem item in row.a())
            {
                System.Drawing.Rectangle bounds = new Rectangle(left, top + item.Bounds.Y, item.Bounds.Width, item.Bounds.Height);
                item.Bounds = bounds;
                if (item.a() && commandBarType != Janus.Windows.UI.CommandBars.CommandBarType.Menu)
                {
                    if (item.Command == null || item.Command.GetDropDownButtonStyle() == DropDownButtonStyle.SplitButton)
                    {
                        item.TextBoxRectangle = new Rectangle(left + item.TextBoxRectangle.X, item.TextBoxRectangle.Y + top, item.TextBoxRectangle.Width, item.TextBoxRectangle.Height);
                    }
                }
                System.Drawing.Rectangle imageBounds = new Rectangle(item.TextBounds.X + left, item.TextBounds.Y + top, item.TextBounds.Width, item.TextBounds.Height);
                item.TextBounds = imageBounds;
                System.Drawing.Rectangle textBounds = new Rectangle(item.ImageBounds.X + left, item.ImageBounds.Top + top, item.ImageBounds.Width, item.ImageBounds.Height);
                item.ImageBounds = textBounds;
                if (bounds.Width > width)
                    width = bounds.Width;
                top = top + bounds.Height;
            }
            return new System.Drawing.Size(width, top);
        }

        private void HostedControl_MouseEnter(object sender, EventArgs args)
        {
            // For combos, when there is no manager, the manager's e(this) is false, or it is in customise mode,
            // the combo gets b(false) and nothing else happens.
            if (sender is UIComboBase)
            {
                UIComboBase combo = sender as UIComboBase;
                if (CommandManager == null || !CommandManager.e(this) || CommandManager.IsCustomizing)
                {
                    combo.b(false);
                    return;
                }
            }

            if (CommandManager != null)
            {
                // Hover is ignored while aE() exists without focus; otherwise the item under the
                // cursor, in bar coordinates, is passed to d and e.
                if (aE() != null && !aE().ContainsFocus)
                    return;

                Point point = PointToClient(System.Windows.Forms.Cursor.Position);
                CommandItem item = a(point.X, point.Y);
                d(item);
                e(item);
            }
        }

        private void HostedControl_GotFocus(object sender, EventArgs args)
        {
            U();
            if (CommandManager != null)
            {
                // When the manager's H() is a different bar, its open menus close (AppClicked) before
                // the focused control is handed to the manager.
                if (CommandManager.H() != this)
                {
                    commandManager.BroadcastCommandClicking(Janus.Windows.UI.CommandBars.CommandCloseReason.AppClicked);
                }

                CommandManager.d(sender as Control);
            }
        }

        private void HostedControl_LostFocus(object sender, EventArgs args)
        {
            Control control = sender as Control;
            // The manager's focused control is cleared only when neither the control nor any of
            // its children still holds focus, so focus moving inside the control keeps it.
            if (!control.ContainsFocus)
            {
                if (CommandManager != null)
                {
                    CommandManager.d((Control)null);
                }
            }
        }

        private void HostedControl_MouseLeave(object sender, EventArgs args)
        {
            if (CommandManager == null || CommandManager.IsCustomizing)
                return;

            Point point = PointToClient(System.Windows.Forms.Cursor.Position);
            CommandItem item = a(point.X, point.Y);
            this.d(item);
            // While this bar is the manager's H(), leaving a combo toward no item or toward the
            // item hosting that same control calls b(true) on the combo and returns before
            // e(item).
            if (CommandManager.H() == this)
            {
                if (item == null || item.Command.Control == sender)
                {
                    if (sender is UIComboBase)
                    {
                        UIComboBase combo = sender as UIComboBase;
                        combo.b(true);
                    }
                    return;
                }
            }

            if (CommandManager.e(this))
                e(item);
        }

        private void HostedControl_Resize(object sender, EventArgs args)
        {
            // Any size change of a hosted control calls X(), but only when a manager is attached.
            if (CommandManager != null)
            {
                X();
            }
        }

        /// <summary>
        /// Indicates whether the CommandBar is using all of the space available.
        /// </summary>
        [Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsFullShown
        {
            get { return abi; }
        }

        internal void ar()
        {
            abj = za;
            if (abk == -1)
                abk = RowIndex;
            abl = Location;
        }

        /// <summary>
        /// Restores Wrappable and the row index only where they differ from the snapshot, and
        /// reports whether either was changed. abk is always reset to -1 so the next ar records
        /// again. The stored location is not applied here.
        /// </summary>
        internal bool @as()
        {
            bool changed = false;
            if (abj != za)
            {
                Wrappable = abj;
                changed = true;
            }
            if (abk >= 0)
            {
                if (abk != RowIndex)
                {
                    b(abk);
                    changed = true;
                }
                abk = -1;
            }

            return changed;
        }

        /// <summary>
        /// Lays out within a bottom limit taken from CurrentRow.e(this) when limitToRebar is set, from the
        /// bar's own bottom when CurrentRow.f() is false, and from the CurrentRow.ayc height otherwise. When the
        /// bar would extend past that limit by MinimumLength, it is first moved up instead. For example,
        /// bottom 300, Top 250 and MinimumLength 80 give a new top of 220; if that is not above CurrentRow.b(this),
        /// d(220) is called and no layout happens.
        /// </summary>
        internal void a(Graphics graphics, TextFormat painter, UIStateStyles styles, bool limitToRebar)
        {
            if (dockedRow.ayc.Height <= 0)
                return;

            int top, left, bottom, extraLength, newTop, minTop, chevronSize;
            ImageList imageList;
            Rectangle clientBounds = this.ClientRectangle;
            top = clientBounds.Top + 1;
            Rectangle clientArea = this.ClientRectangle;
            left = clientArea.Left;
            bottom = CurrentRow.ayc.Height;

            extraLength = 2;

            if (limitToRebar)
            {
                bottom = CurrentRow.e(this);
            }
            else if (!CurrentRow.f())
            {
                bottom = Location.Y + Height;
            }

            if (Top + MinimumLength > bottom)
            {
                newTop = bottom - MinimumLength;
                minTop = CurrentRow.b(this);
                if (newTop >= minTop)
                {
                    d(bottom - MinimumLength);
                    return;
                }
            }

            // One pixel is taken off the limit before ye is cleared and the items are rebuilt.
            bottom--;
            ye.Clear();

            if (r())
            {
                if (grip == null)
                {
                    grip = new ControlItem((Control)this);
                }

                // grip is always an 8-pixel strip along the top in this pass, and its 8 pixels
                // count toward extraLength.
                grip.Bounds = new Rectangle(left, top, ClientRectangle.Width - 2, 8);
                top += 8;
                extraLength += 8;
            }
            else
            {
                grip = null;
            }

            chevronSize = 0;

            if (t() && !w())
            {
                chevronSize = 17;
            }
            else
            {
                chevronSize = 13;
                imageList = this.a(C(), (UICommand)null);
                if (imageList != null)
                {
                    chevronSize = imageList.ImageSize.Width / 2 + 5;
                }
            }

            // The chevron length is reserved from the bottom and added to extraLength only when
            // n() is true.
            if (n())
            {
                bottom -= chevronSize;
                extraLength += chevronSize;
            }

            // abi is set to true before PushVerticalCommands, and the overflow check below reads the value left
            // after that call.
            abi = true;
            this.PushVerticalCommands(graphics, painter, styles, left, top, bottom - Top, extraLength, chevronSize, limitToRebar);
            yd = false;

            if (grip != null)
            {
                grip.Bounds.Width = am() - 2;
            }

            // When CurrentRow exists and CurrentRow.i() is false, a bar that ends below CurrentRow.ayc.Bottom is moved
            // up to end there. Otherwise, when abi is false and Top plus LengthMax overflows, d(Top) is
            // called.
            if (CurrentRow != null && !CurrentRow.i())
            {
                if (Top + Height > CurrentRow.ayc.Bottom)
                {
                    d(CurrentRow.ayc.Bottom - Height);
                }
                else if (!abi && Top + LengthMax > CurrentRow.ayc.Bottom)
                {
                    d(Top);
                }
            }

            if (W() != null)
            {
                // The item for W()'s command is looked up again in the rebuilt ye before it is
                // passed to e.
                e(ye.a(W().Command));
            }
        }

        /// <summary>
        /// Fills the bar with J().Control. grip is dropped, a color picker takes the bar's theme and
        /// visual style with a transparent background, and the control is added once with only a
        /// resize handler. It is placed at the client origin, the bar is sized to it, and abn is
        /// set. yd is false while this runs and true afterward.
        /// </summary>
        private void at()
        {
            grip = null;
            System.Windows.Forms.Control control = J().Control;
            yd = false;
            if (control is UIColorPicker)
            {
                UIColorPicker colorPicker = (UIColorPicker)control;
                colorPicker.UseThemes = t();
                colorPicker.VisualStyle = InheritsVisualStyle;
                colorPicker.BackColor = Color.Transparent;
                colorPicker.f();
            }

            if (!Controls.Contains(control))
            {
                Controls.Add(control);
                control.Resize += new EventHandler(HostedControl_Resize);
            }
            control.Top = ClientRectangle.Top;
            control.Left = ClientRectangle.Left;
            yd = true;

            Size = new Size(control.Width, control.Height);
            abn = true;
        }

        /// <summary>
        /// Places an item's hosted control the same way as the horizontal row pass, right-aligned 2
        /// pixels inside the item and centered, but Enabled is set before Bounds and yd is left
        /// untouched. Handlers are attached only on first add.
        /// </summary>
        internal void f(CommandItem item)
        {
            Control hosted = item.Command.Control;
            int x = item.Bounds.Right - hosted.Width - 2;
            int y = item.Bounds.Y + (item.Bounds.Height - hosted.Height) / 2;
            System.Drawing.Rectangle bounds = new Rectangle(x, y, hosted.Width, hosted.Height);
            hosted.Enabled = ((ControlItem)item).b();
            hosted.Bounds = bounds;

            if (!Controls.Contains(hosted))
            {
                hosted.Resize += new EventHandler(HostedControl_Resize);
                hosted.MouseEnter += new EventHandler(HostedControl_MouseEnter);
                hosted.MouseLeave += new EventHandler(HostedControl_MouseLeave);
                hosted.GotFocus += new EventHandler(HostedControl_GotFocus);
                hosted.LostFocus += new EventHandler(HostedControl_LostFocus);

                Controls.Add(hosted);
            }

            if (hosted is UIFontPicker) ((UIFontPicker)hosted).UseFontInFontNames = CommandManager.UseFontInFontNames;
        }
    }
}
