/*
 * A popup window that shows the ribbon's shared drop-down content and passes layout, painting,
 * mouse input and key tips on to that content. ComputeMenuBounds works out a size from the
 * ribbon's width and item rows. GetPosition then places the window below or above the reference
 * rectangle, or beside it, and may shorten its height through clippedHeight. The mouse-message
 * overrides keep clicks on the ribbon from running the base handling, and a click on a different
 * tab ends the loop.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using System.Collections;
using System.Drawing.Drawing2D;

namespace Janus.Windows.Ribbon
{
    internal class MDISysmenu : PopupMenuWindow
    {
        JNSAY dropDownContent;
        /// <summary>
        /// Before GetPosition runs, this is set to the full window height, and it is reduced only
        /// when the window would start above screen y = 0.
        /// </summary>
        int clippedHeight;
        public MDISysmenu(Ribbon ribbon)
            : base(ribbon, null, null, null)
        {
            this.ribbon = ribbon;
            dropDownContent = ribbon._dropDownContent;
        }


        protected override Point GetPosition(Size winSize)
        {
            control = refControl;
            Rectangle workingArea = Screen.GetWorkingArea(control);

            Point winLocation = control.Location;
            if (!position.IsEmpty)
                winLocation = position;
            // A rightBorder value left over from an earlier call moves a horizontal popup left by
            // the control's width.
            if (rightBorder && !vertical)
                winLocation.X -= control.Width;
            if (alignRight && vertical)
            {
                winLocation.X = control.Right - winSize.Width;
                if (winLocation.X < workingArea.X)
                    winLocation.X = workingArea.X;
            }

            if (vertical)
            {
                rightBorder = false;
                // The popup opens upward only when it does not fit below and there is more room
                // above than below. For example, with the working area spanning 0 to 1000, control
                // top 850 and bottom 900, there is 100 pixels below and 850 above, so it opens
                // upward.
                if (winLocation.Y + winSize.Height + control.Height > workingArea.Bottom)
                    if ((workingArea.Bottom - control.Bottom) < (control.Top - workingArea.Top))
                        rightBorder = true;
                if (!rightBorder)
                {
                    if (bottomAligned != null)
                        winLocation.Y = control.Bottom;
                    workingAreaOffset = workingArea.Bottom - control.Bottom;
                }
                else
                {
                    // Moves the reference rectangle up by verticalOffset before the height is
                    // subtracted from its top.
                    if (verticalOffset > 0)
                        control.Y -= verticalOffset;
                    if (bottomAligned != null)
                        winLocation.Y = control.Top - winSize.Height;
                    else
                        winLocation.Y = control.Top - winSize.Height - mainMenuStrip.Height;
                    if (winLocation.Y < 0)
                    {
                        // Example: for a height of 200 and a computed Y of -50, clippedHeight
                        // becomes 150 and the window starts at 0.
                        clippedHeight = winSize.Height + winLocation.Y;
                        winLocation.Y = 0;
                    }
                    if (winLocation.Y < workingArea.Top)
                        winLocation.Y = workingArea.Top;

                    workingAreaOffset = control.Top - workingArea.Top;
                }
            }
            else
            {
                // Horizontal placement opens to the left only when the popup overflows on the
                // right and there is more room on the left.
                if (winLocation.X + winSize.Width + control.Width > workingArea.Right)
                    if ((workingArea.Right - control.Right) < (control.X - workingArea.X))
                        rightBorder = true;
                if (!rightBorder)
                    winLocation.X = control.Right;
                else
                {
                    winLocation.X = control.Left - winSize.Width;
                    if (winLocation.X < workingArea.Left) winLocation.X = workingArea.Left;
                }

                // A popup that would run past the bottom of the working area is shifted up so that
                // its bottom edge meets it.
                if (control.Top + winSize.Height > workingArea.Bottom)
                    winLocation.Y = workingArea.Bottom - winSize.Height;
                workingAreaOffset = workingArea.Height;
                if (winLocation.Y < workingArea.Top)
                    winLocation.Y = workingArea.Top;
            }
            return winLocation;
        }

        public override void ComputeMenuBounds(Graphics g)
        {
            // The row height is the small image height, raised to this window's font height plus
            // one when the ribbon's font height plus one is larger, then padded by 6. For example,
            // with an image height of 16 and font height 13 a row is 22, and three rows give
            // 22*3+1+14+4+7 = 92.
            int height = ribbon.SmallImageSize.Height;
            if (ribbon.Font.Height + 1 > height)
                height = this.Font.Height + 1;
            height += 6;

            int keyTipHeight = this.Font.Height + 1;

            int winHeight = height * ribbon.ItemRows + 1 + keyTipHeight + 4 + 7;
            control = refControl;
            Rectangle workingArea = Screen.GetWorkingArea(control);
            Rectangle rect = ribbon.ClientRectangle;
            int width = rect.Width;
            Point menuLocation = control.Location;
            // The width is cut so the popup does not extend past the right edge of the working
            // area.
            if (menuLocation.X + ribbon.ClientRectangle.Width > workingArea.Right)
            {
                width = workingArea.Right - control.Location.X;
            }

            Size winSize = new Size(width, winHeight);
            clippedHeight = winHeight;
            Point winLocation = GetPosition(winSize);
            // GetPosition may have lowered clippedHeight, so the bounds use the height after
            // clipping.
            winSize.Height = clippedHeight;
            this.Bounds = new Rectangle(winLocation, winSize);
            ComputeLayout(g, null);
        }

        public override void ComputeLayout(Graphics g, JNST textRenderer)
        {
            dropDownContent.Layout(g, this.ClientRectangle);
            // Clearing invalid stops OnPaint from laying out again until something marks the
            // window invalid.
            invalid = false;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            dropDownContent.MouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            dropDownContent.MouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            dropDownContent.MouseMove(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (invalid)
            {
                // Layout is done lazily at paint time, with the text renderer mode taken from the
                // owner control's UseCompatibleTextRendering.
                JNST textRenderer = new JNST(!ownerControl.UseCompatibleTextRendering);

                ComputeLayout(e.Graphics, textRenderer);
            }
            dropDownContent.Paint(e.Graphics, e.ClipRectangle);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            dropDownContent.MouseOut();
        }

        internal override IList<JNSAG> GetKeyTips(Graphics g, JNST textRenderer)
        {
            // When a submenu is open, only its key tips are returned, so the tips always belong to
            // the deepest open level.
            if (ChildSubMenu != null)
                return ChildSubMenu.GetKeyTips(g, textRenderer);

            IList<JNSAG> keyTips = new List<JNSAG>();
            foreach (JNSL category in dropDownContent.Categories)
            {
                category.AddKeyTips(g, textRenderer, this.Font, keyTips, true);
            }
            return keyTips;
        }


        public override void DropCommand(DropDownCommand cmd)
        {
            // If the command belongs to a different drop-down, that owner is opened first by
            // recursion, and the command is then handed to the submenu that opened.
            if (cmd._getCommandsOwner() is DropDownCommand && cmd._getCommandsOwner() != Command)
            {
                DropCommand(cmd._getCommandsOwner() as DropDownCommand);
                if (ChildSubMenu != null)
                    ChildSubMenu.DropCommand(cmd);
                return;
            }

            foreach (JNSAP category in dropDownContent.Categories)
            {
                foreach (JNSI gallery in category.Galleries)
                {
                    if (gallery.RootCommand == cmd)
                    {
                        // A matching gallery that is not a JNSR only ends the scan of that
                        // category; the other categories are still searched.
                        if (!(gallery is JNSR)) break;
                        ((JNSR)gallery).DropDown(true);
                        return;
                    }
                }
            }
        }
        #region Control command


        protected override void OnWMMouseDown(JNSCN.MSG msg)
        {
            Point screenPoint = Cursor.Position;
            Point clientPoint = ribbon.PointToClient(screenPoint);

            JNSCA tab = ribbon.ribbonTabCollection.HitTest(clientPoint.X, clientPoint.Y);
            if (tab != null && tab.Tab != null)
            {
                // A press on a tab other than the selected one ends the menu loop.
                if (ribbon.SelectedTab != tab.Tab)
                    EndLoop();
            }

            Rectangle clientRect = ribbon.ClientRectangle;
            if (clientRect.Contains(clientPoint))
            {
                // Presses inside the ribbon's client area are swallowed unless they land on the
                // caption buttons.
                if (ribbon.captionButtonsRectangle == null || !ribbon.captionButtonsRectangle.Bounds.Contains(clientPoint))
                    return;
            }

            base.OnWMMouseDown(msg);
        }

        protected override void OnWMMouseUp(JNSCN.MSG msg)
        {
            Point screenPoint = Cursor.Position;
            Point clientPoint = ribbon.PointToClient(screenPoint);

            JNSCA tab = ribbon.ribbonTabCollection.HitTest(clientPoint.X, clientPoint.Y);
            if (tab != null && tab.Tab != null)
                return;  // Click on the ribbon tabs
            base.OnWMMouseUp(msg);
        }

        protected override ContainerControlCommand GetParentCommand(Control childControl, ref bool exitLoop)
        {
            // The content's categories are copied into a list for the base overload, and the list
            // stays empty when there is no content.
            ArrayList categoryList = new ArrayList();
            if (dropDownContent != null)
            {
                foreach (JNSAP item in dropDownContent.Categories)
                {
                    categoryList.Add(item);
                }
            }
            return GetParentCommand(childControl, ref exitLoop, categoryList);
        }
        #endregion

    }
}
