/*
 * Runs a single toolbar drag session as an application message filter: activation changes, Escape,
 * and presses of any non-client button or of the right, middle or X client buttons end it through
 * Clean. The matching button-up messages are swallowed. Move takes screen mouse positions and, in
 * order, handles a drop onto the drag frame window, resizes a floating bar when a resize edge is
 * active, tries docking through DockToRebar, floats the bar at the mouse minus the grab offset, or
 * slides a docked bar along its row. DockToRebar finds a rebar by hit zones, and the private Move
 * overload picks the row there. The fields hCursor, unCloneable, allowFloating and lastLocation
 * carry state between Move calls. Clean restores the cursor, closes the drag frame and raises the
 * manager's move notification.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Janus.Windows.UI.Internal;
using Janus.Windows.Common;
using Janus.Windows.UI.StatusBar;

namespace Janus.Windows.UI.CommandBars
{
    internal class JanusSelectionUI : IMessageFilter
    {
        /// <summary>
        /// Distance in pixels from a multi-bar row's outer edge within which a drop opens a
        /// separate row (isSpecial) instead of joining the row.
        /// </summary>
        private const int DragBorder = 5;

        /// <summary>
        /// Standard Win32 system cursor ids passed to LoadCursor: horizontal sizing and four-way
        /// move.
        /// </summary>
        private const uint IDC_SIZEWE = 32644;
        private const uint IDC_SIZEALL = 32646;

        /// <summary>
        /// Win32 message and virtual-key codes examined by PreFilterMessage.
        /// </summary>
        private const int WM_ACTIVATE = 0x0006;
        private const int WM_ACTIVATEAPP = 0x001C;
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_NCLBUTTONDOWN = 0x00A1;
        private const int WM_NCLBUTTONUP = 0x00A2;
        private const int WM_NCRBUTTONDOWN = 0x00A4;
        private const int WM_NCRBUTTONUP = 0x00A5;
        private const int WM_NCMBUTTONDOWN = 0x00A7;
        private const int WM_NCMBUTTONUP = 0x00A8;
        private const int WM_NCXBUTTONDOWN = 0x00AB;
        private const int WM_NCXBUTTONUP = 0x00AC;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_RBUTTONUP = 0x0205;
        private const int WM_MBUTTONDOWN = 0x0207;
        private const int WM_MBUTTONUP = 0x0208;
        private const int WM_XBUTTONDOWN = 0x020B;
        private const int WM_XBUTTONUP = 0x020C;
        private const int VK_ESCAPE = 0x1B;

        /// <summary>
        /// Edge that Resize works on; while it is Floating, Move never resizes.
        /// </summary>
        private ResizeMode resizeMode;

        private UICommandBar dragBar = null;
        internal UICommandManager commandManager = null;
        /// <summary>
        /// Cursor that was active before this session changed it; zero means the cursor has not
        /// been changed and Clean has nothing to restore.
        /// </summary>
        private IntPtr hCursor = IntPtr.Zero;
        /// <summary>
        /// Once true, Move skips both floating and DockToRebar and only slides the bar within its
        /// current row, using the horizontal sizing cursor.
        /// </summary>
        private bool unCloneable = false;
        /// <summary>
        /// Cleared by the private Move once the bar goes to another row or a special row; while
        /// false, the slide branch never sets unCloneable.
        /// </summary>
        private bool allowFloating = true;
        private Point mouseOffset = Point.Empty;
        internal DragFrameWindow dragForm = null;
        internal Rectangle dragBounds = Rectangle.Empty;
        /// <summary>
        /// Grab point scaled to the floating size; subtracting it from the mouse position keeps the
        /// pointer over the same spot of the floating window.
        /// </summary>
        internal Point offset = Point.Empty;
        private bool allowFloatingDuringDrag = false;
        /// <summary>
        /// Screen reference point, starting at the bar's top-left corner; the slide branch measures
        /// its lock threshold from it, and Resize stores the last edge position in it.
        /// </summary>
        private Point lastLocation = Point.Empty;

        internal JanusSelectionUI(UICommandManager commandManager, UICommandBar dragBar, Point ptOffset)
        {
            this.commandManager = commandManager;
            this.dragBar = dragBar;

            // Taken before any repositioning, so the slide threshold is measured from where the
            // drag started.
            lastLocation = dragBar.PointToScreen(new Point(0, 0));

            mouseOffset = ptOffset;

            if (this.dragBar.IsHorizontal)
            {
                // For example, grabbing at Y=10 on a docked bar 20 pixels high with a floating
                // height of 60 gives offset.Y = 10/20*60 = 30, half way down the floating window.
                this.offset.Y = (int)(((float)mouseOffset.Y / (float)this.dragBar.Height) * (float) this.dragBar.FloatingSize.Height);
                this.offset.X = 0;
            }
            else
            {
                // For vertical bars only X is scaled, and offset.Y keeps its default of 0.
                this.offset.X = (int)(((float)mouseOffset.X / (float)this.dragBar.Width) * (float)this.dragBar.FloatingSize.Width);
            }

            // When the bar's row is no longer in its rebar's Rows collection, RowIndex is advanced
            // by one.
            if (this.dragBar.ParentRow != null && !this.dragBar.ParentRebar.Rows.Contains(this.dragBar.ParentRow))
            {
                this.dragBar.RowIndex = this.dragBar.RowIndex + 1;
            }
        }


        /// <summary>
        /// This cleans up any local resources we're using.
        /// </summary>
        public void Clean()
        {
            // Clean up our message filter
            System.Security.Permissions.SecurityPermission permission = new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode);
            // The unmanaged-code assert covers RemoveMessageFilter and is reverted in the finally
            // block so it ends with this call; a failure to remove is ignored so the rest of the
            // cleanup still runs.
            permission.Assert();
            try
            {
                try
                {
                    Application.RemoveMessageFilter(this);
                }
                catch
                {
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
            // The notification has no guard, so each call to Clean raises it again.
            commandManager.OnCommandBarMove(EventArgs.Empty);

            if (dragForm != null)
                dragForm.CloseWindow(false);

            // Restore the previous cursor
            if (hCursor != IntPtr.Zero)
            {
                // SetCursor restores the handle saved when the session first changed the cursor;
                // zeroing it makes a repeated Clean skip this step.
                CursorNativeMethods.SetCursor(hCursor);
                hCursor = IntPtr.Zero;
            }

            this.dragBar.ResetMoveActiveMode();
        }

        private void GrowWidth()
        {
            // For example, with MaxColumn 10 and MinColumn 3: columns start at 10/4 = 2 (if
            // MinimumFloatingWidth is not larger), giving 10/2 = 5 rows. The loop then tries 3
            // columns, giving 10/3 = 3 plus 1 for the remainder = 4 rows, which is not above 4, so
            // the width becomes 3.
            int computedColumns = dragBar.MaxColumn / (dragBar.MinColumn + 1);

            if (computedColumns < dragBar.MinimumFloatingWidth)
            {
                computedColumns = dragBar.MinimumFloatingWidth;
            }

            int computedRows = dragBar.MaxColumn / computedColumns;

            // Integer division rounds down, so a remainder adds one more row.
            if (dragBar.MaxColumn % computedColumns != 0)
            {
                computedRows++;
            }

            while (computedRows > dragBar.MinColumn + 1)
            {
                computedColumns++;
                computedRows = dragBar.MaxColumn / computedColumns;

                if (dragBar.MaxColumn % computedColumns != 0)
                {
                    computedRows++;
                }
            }

            dragBar.FloatingSize = new Size(computedColumns, dragBar.FloatingSize.Height);

            dragBar.CalculateBarSize();

            // CalculateBarSize runs a second time when MaxColumn divided by the resulting width
            // still falls below the computed row count.
            if (dragBar.MaxColumn / dragBar.FloatingSize.Width < computedRows)
            {
                dragBar.CalculateBarSize();
            }

            dragBar.FloatingWindow.Redraw(null);
        }

        private void Grow()
        {
            this.Grow(dragBar.MinColumn, 0);
        }

        /// <summary>
        /// Only runs while currentRowFloatSize exceeds 1. Recursion happens only while MinColumn
        /// still equals that value, so MinColumn - 1 is at least 1 and the division cannot be by
        /// zero.
        /// </summary>
        private void Grow(int currentRowFloatSize, int growPixelCount)
        {
            if (currentRowFloatSize > 1)
            {
                // For example, MaxColumn 12 and MinColumn 3 give 12/2 + 0 = 6. If MinColumn is
                // still 3 after recalculating, the next call uses an extra 4 pixels, giving 10.
                dragBar.FloatingSize = new Size(dragBar.MaxColumn / (dragBar.MinColumn - 1) + growPixelCount,
                                                dragBar.FloatingSize.Height);
                dragBar.CalculateBarSize();

                dragBar.FloatingWindow.Redraw(null);

                if (dragBar.MinColumn == currentRowFloatSize)
                {
                    Grow(currentRowFloatSize, growPixelCount + 4);
                }
            }
        }

        private void Resize(Point ptMousePos)
        {
            // MinColumn is captured before growing so the branches below can tell whether the
            // layout actually changed.
            int currentRowFloatSize = dragBar.MinColumn;
            Point clientPoint = Point.Empty;

            switch (resizeMode)
            {
                case ResizeMode.Left:
                    // Moving out past the left edge calls Grow, and moving back right past the
                    // recorded edge calls GrowWidth.
                    if (ptMousePos.X < lastLocation.X)
                    {
                        if (ptMousePos.X < this.dragBar.FloatingWindow.Left)
                        {
                            int width = this.dragBar.Width;
                            this.Grow();

                            if (currentRowFloatSize != this.dragBar.MinColumn)
                            {
                                // Growth extends to the right, so Left is shifted back by the
                                // width gained to keep the right edge in place, but only when
                                // MinColumn changed.
                                this.dragBar.FloatingWindow.Left -= (dragBar.Width - width);
                            }

                            if (this.dragBar.FloatingWindow.OwnerContainer != null)
                            {
                                this.dragBar.FloatingWindow.OwnerContainer.Update();
                            }

                            lastLocation.X = this.dragBar.FloatingWindow.Left;
                        }
                    }
                    else if(ptMousePos.X > this.lastLocation.X && ptMousePos.X > this.dragBar.FloatingWindow.Left)
                    {
                        lastLocation.X = this.dragBar.FloatingWindow.Left;

                        int width = this.dragBar.Width;
                        this.GrowWidth();

                        if (currentRowFloatSize != this.dragBar.MinColumn)
                        {
                            this.dragBar.FloatingWindow.Left -= (dragBar.Width - width);
                        }

                        if (this.dragBar.FloatingWindow.OwnerContainer != null)
                        {
                            this.dragBar.FloatingWindow.OwnerContainer.Update();
                        }
                    }

                    break;

                case ResizeMode.Right:
                    
                    // Right edge: moving out past it calls Grow, and moving back inside calls
                    // GrowWidth. The recorded edge is updated before growing inward but after
                    // growing outward.
                    clientPoint = dragBar.PointToScreen(new Point(dragBar.Right, dragBar.Top));
                    
                    if (ptMousePos.X > lastLocation.X)
                    {
                        if (ptMousePos.X > clientPoint.X)
                        {
                            this.Grow();

                            if (this.dragBar.FloatingWindow.OwnerContainer != null)
                            {
                                this.dragBar.FloatingWindow.OwnerContainer.Update();
                            }

                            lastLocation.X = clientPoint.X;
                        }
                    }
                    else if (ptMousePos.X < clientPoint.X)
                    {
                        lastLocation.X = clientPoint.X;

                        this.GrowWidth();

                        if (this.dragBar.FloatingWindow.OwnerContainer != null)
                        {
                            this.dragBar.FloatingWindow.OwnerContainer.Update();
                        }
                    }

                    break;

                case ResizeMode.Top:
                    // Top edge: moving down past the window's top calls Grow, and moving up above
                    // both the recorded point and the top calls GrowWidth. Top is shifted by the
                    // height change whenever MinColumn changed.
                    if (ptMousePos.Y > lastLocation.Y)
                    {
                        if (ptMousePos.Y > this.dragBar.FloatingWindow.Top)
                        {
                            int height = dragBar.Height;
                            this.Grow();

                            if (currentRowFloatSize != this.dragBar.MinColumn)
                            {
                                this.dragBar.FloatingWindow.Top -= (dragBar.Height - height);
                            }

                            if (this.dragBar.FloatingWindow.OwnerContainer != null)
                            {
                                this.dragBar.FloatingWindow.OwnerContainer.Update();
                            }
                            lastLocation.Y = this.dragBar.FloatingWindow.Top;
                        }
                    }
                    else if (ptMousePos.Y < lastLocation.Y && ptMousePos.Y < this.dragBar.FloatingWindow.Top)
                    {
                        lastLocation.Y = this.dragBar.FloatingWindow.Top;

                        int height = dragBar.Height;
                        this.GrowWidth();

                        if (currentRowFloatSize != this.dragBar.MinColumn)
                        {
                            this.dragBar.FloatingWindow.Top -= (dragBar.Height - height);
                        }

                        if (this.dragBar.FloatingWindow.OwnerContainer != null)
                        {
                            this.dragBar.FloatingWindow.OwnerContainer.Update();
                        }
                    }

                    break;

                case ResizeMode.Bottom:
                    // Bottom edge: moving down past it calls GrowWidth and moving up inside calls
                    // Grow, the reverse of the Right case.
                    clientPoint = dragBar.PointToScreen(new Point(dragBar.Left, dragBar.Height));
                    if (ptMousePos.Y > lastLocation.Y)
                    {
                        if (ptMousePos.Y > clientPoint.Y)
                        {
                            this.GrowWidth();

                            if (this.dragBar.FloatingWindow.OwnerContainer != null)
                            {
                                this.dragBar.FloatingWindow.OwnerContainer.Update();
                            }

                            lastLocation.Y = clientPoint.Y;
                        }
                    }
                    else if(ptMousePos.Y < clientPoint.Y)
                    {
                        lastLocation.Y = clientPoint.Y;
                        this.Grow();

                        if (this.dragBar.FloatingWindow.OwnerContainer != null)
                        {
                            this.dragBar.FloatingWindow.OwnerContainer.Update();
                        }
                    }

                    break;
            }
            
        }

        public void Move(Point ptMousePos)
        {
            // Clears the hot item so no button stays highlighted while the bar is dragged.
            this.dragBar.HotItemIndex = -1;

            // Drop onto the drag frame: the bar is removed from the manager's CommandBars, the
            // frame is shown, and the session ends here.
            if (this.dragBar.TargetWindow != null && dragForm != null && dragBounds.Contains(ptMousePos))
            {                
                ControlHelper.BringToFront(this.dragForm, true);
                this.commandManager.CommandBars.Remove(this.dragBar);               
                this.dragForm.Visible = true;

                Clean();
                return;
            }    
        
            // While a resize edge is active, the mouse only resizes the floating window and never
            // moves or docks the bar.
            if(this.allowFloatingDuringDrag && resizeMode != ResizeMode.Floating )
            {
                this.Resize(ptMousePos);
                return;
            }
            
            // The move cursor is set once per session, and SetCursor's return value is kept so
            // Clean can restore the previous cursor.
            if (hCursor == IntPtr.Zero)
            {
                // Set the move cursor and record the previous one
                hCursor = CursorNativeMethods.SetCursor(CursorNativeMethods.LoadCursor(IntPtr.Zero, IDC_SIZEALL));
            }

            // DockToRebar is only called when unCloneable is false and already repositions the bar
            // when it returns true. Floating happens only when no rebar zone contains the mouse.
            if (!this.unCloneable && !this.DockToRebar(ptMousePos))
            {
                // Offset our UI coords by the frame dimensions, to get
                // us the actual form coords.
                ptMousePos.Y -= offset.Y;
                ptMousePos.X -= offset.X;

                // Exceptions while floating are ignored, and the next mouse move simply tries
                // again.
                try
                {
                    this.dragBar.FloatingLocation = ptMousePos;
                    
                    // Switching DockStyle to Floating is expected to give the bar a
                    // FloatingWindow; the null check below covers the case where it does not.
                    if (this.dragBar.FloatingWindow == null)
                    {
                        this.dragBar.DockStyle = BarsDockStyle.Floating;
                    }

                    if (this.dragBar.FloatingWindow != null)
                    {
                        this.dragBar.FloatingWindow.UpdateSize();
                        // Called after UpdateSize so the location check uses the window's new
                        // size.
                        this.dragBar.EnsureValidFloatingLocation();

                        if (this.dragBar.FloatingWindow.OwnerContainer != null)
                            this.dragBar.FloatingWindow.OwnerContainer.Update();
                        this.dragBar.FloatingWindow.Update();
                    }
                }
                catch
                {
                }

            }
            else if (!this.dragBar.IsFloating)
            {
                // Reached for a docked bar when unCloneable is set or after DockToRebar docked it;
                // the bar slides along its row in rebar client coordinates.
                UIRebar rebar = this.dragBar.ParentRebar;
                if (rebar != null)
                {
                    Point ptRebar = rebar.PointToClient(ptMousePos);
                    // Location changes are made between EnablePositioning(true) and
                    // EnablePositioning(false).
                    this.dragBar.EnablePositioning(true);

                    if (this.dragBar.IsHorizontal)
                    {
                        if (this.dragBar.ParentRow.HasMultipleBars && this.allowFloating)
                        {
                            if (this.unCloneable)
                            {
                                // Restoring the original cursor first means SetCursor returns that
                                // original handle again, so hCursor keeps the pre-session cursor
                                // across repeated switches.
                                if (hCursor != IntPtr.Zero)
                                {
                                    CursorNativeMethods.SetCursor(hCursor);
                                    hCursor = IntPtr.Zero;
                                }
                                hCursor = CursorNativeMethods.SetCursor(CursorNativeMethods.LoadCursor(IntPtr.Zero, IDC_SIZEWE));
                            }
                            else if (ptMousePos.X < lastLocation.X - 7 || ptMousePos.X > lastLocation.X + 7)
                            {
                                this.unCloneable = true;
                            }
                        }

                        // Clamps the position to the range from 0 to the row's right edge.
                        if (ptRebar.X < 0)
                            ptRebar.X = 0;
                        else if (ptRebar.X > this.dragBar.ParentRow.Bounds.Right)
                            ptRebar.X = this.dragBar.ParentRow.Bounds.Right;

                        // Until the lock is set, the docked location follows the mouse as well as
                        // the visible location.
                        if (!this.unCloneable)
                            this.dragBar.SetDockedLocation(new Point(ptRebar.X, this.dragBar.DockedLocation.Y));

                        this.dragBar.Location = new Point(ptRebar.X, this.dragBar.DockedLocation.Y);
                    }
                    else
                    {
                        if (this.dragBar.ParentRow.HasMultipleBars && this.allowFloating)
                        {
                            if (this.unCloneable)
                            {
                                if (hCursor != IntPtr.Zero)
                                {
                                    CursorNativeMethods.SetCursor(hCursor);
                                    hCursor = IntPtr.Zero;
                                }
                                hCursor = CursorNativeMethods.SetCursor(CursorNativeMethods.LoadCursor(IntPtr.Zero, IDC_SIZEWE));
                            }
                            else if (ptMousePos.Y <= lastLocation.Y - 5 || ptMousePos.Y >= lastLocation.Y + 5)
                            {
                                this.unCloneable = true;
                            }
                        }

                        if (ptRebar.Y < 0)
                            ptRebar.Y = 0;
                        else if (ptRebar.Y > this.dragBar.ParentRow.Bounds.Bottom)
                            ptRebar.Y = this.dragBar.ParentRow.Bounds.Bottom;

                        if (!this.unCloneable)
                            this.dragBar.SetDockedLocation(new Point(this.dragBar.DockedLocation.X, ptRebar.Y));

                        this.dragBar.Location = new Point(this.dragBar.DockedLocation.X, ptRebar.Y);
                    }

                    // If Location differs from DockedLocation it is stored as the new docked
                    // location; otherwise only the coordinate along the row is reapplied.
                    if (this.dragBar.DockedLocation != this.dragBar.Location)
                        this.dragBar.SetDockedLocation(this.dragBar.Location);
                    else if (this.dragBar.IsHorizontal)
                        this.dragBar.SetDockedLeft(this.dragBar.DockedLocation.X);
                    else
                        this.dragBar.SetDockedTop(this.dragBar.DockedLocation.Y);

                    this.dragBar.EnablePositioning(false);
                    rebar.Update();
                }
            }
        }

        private void Move(UIRebar uiRebar, Point ptMousePos)
        {
            // Negative values are clamped to 0 because DockToRebar's hit zones reach a few pixels
            // outside the rebar.
            if (ptMousePos.X < 0)
                ptMousePos.X = 0;
            if (ptMousePos.Y < 0)
                ptMousePos.Y = 0;

            // On the first docking move the bar is brought to front and BarInfo is set to this
            // session.
            if(this.dragBar.BarInfo == null)
            {
                ControlHelper.BringToFront(this.dragBar, true);
                this.dragBar.BarInfo = this;
            }

            bool isSpecial = false;
            // GetRowAtPoint may itself set isSpecial through the ref argument.
            int rowIndex = uiRebar.GetRowAtPoint(ptMousePos.X, ptMousePos.Y, ref isSpecial);

            if (rowIndex >= 0)
            {
                CommandBarRow bandInfo;

                if (dragBar.ParentRow != null)
                {
                    if (rowIndex < dragBar.ParentRebar.Rows.Count)
                    {
                        bandInfo = (CommandBarRow)dragBar.ParentRebar.Rows[rowIndex];
                        // In a multi-bar row, a point within DragBorder of the outer edge opens a
                        // new row. For example, in a top-docked rebar with a row Top of 30, Y=33
                        // (at most 35) is special. Bottom- and right-docked rebars also place the
                        // new row after the hit row.
                        if (bandInfo.Bars.Count > 1)
                        {
                            if (this.dragBar.IsHorizontal)
                            {
                                if (dragBar.ParentRebar.Dock == System.Windows.Forms.DockStyle.Bottom)
                                {
                                    if (ptMousePos.Y >= bandInfo.Bounds.Bottom - DragBorder)
                                    {
                                        isSpecial = true;
                                        rowIndex = rowIndex + 1;
                                    }
                                }
                                else
                                {
                                    if (ptMousePos.Y <= bandInfo.Bounds.Top + DragBorder)
                                        isSpecial = true;
                                }
                            }
                            else
                            {
                                if (dragBar.ParentRebar.Dock == System.Windows.Forms.DockStyle.Right)
                                {
                                    if (ptMousePos.X >= bandInfo.Bounds.Right - DragBorder)
                                    {
                                        isSpecial = true;
                                        rowIndex = rowIndex + 1;
                                    }
                                }
                                else
                                {
                                    if (ptMousePos.X <= bandInfo.Bounds.X + DragBorder)
                                        isSpecial = true;
                                }
                            }
                        }
                        else
                        {
                            // A single-bar row that is not the bar's own and lies after its
                            // current index is only entered near its far edge. For example, in a
                            // top-docked rebar with a row Bottom of 60, Y=50 (below 55) keeps the
                            // current row while Y=57 moves the bar.
                            if (bandInfo.IsBarContained(dragBar) == false && rowIndex > dragBar.RowIndex)
                            {
                                switch (uiRebar.Dock)
                                {
                                    case System.Windows.Forms.DockStyle.Top:
                                        {
                                            if (ptMousePos.Y < bandInfo.Bounds.Bottom - DragBorder)
                                                rowIndex = dragBar.RowIndex;
                                        }
                                        break;

                                    case System.Windows.Forms.DockStyle.Bottom:
                                        {
                                            if (ptMousePos.Y > bandInfo.Bounds.Top + DragBorder)
                                                rowIndex = dragBar.RowIndex;
                                        }
                                        break;

                                    case System.Windows.Forms.DockStyle.Left:
                                        {
                                            if (ptMousePos.X < bandInfo.Bounds.Right - DragBorder)
                                                rowIndex = dragBar.RowIndex;
                                        }
                                        break;

                                    case System.Windows.Forms.DockStyle.Right:
                                        {
                                            if (ptMousePos.X > bandInfo.Bounds.X + DragBorder)
                                                rowIndex = dragBar.RowIndex;
                                        }
                                        break;
                                }
                            }

                            // Single-bar rows never produce a special row, whatever GetRowAtPoint
                            // reported.
                            isSpecial = false;
                        }
                    }
                    else
                    {
                        // For an index past the last row, a bar alone in its row is given the
                        // index one lower, so an index equal to Rows.Count becomes the last row.
                        if (dragBar.ParentRow.Bars.Count == 1)
                            rowIndex = rowIndex - 1;
                    }
                }

                this.dragBar.EnablePositioning(true);
                                
                // Once the bar changes row or opens a new one, allowFloating stays false for the
                // rest of the session.
                if (isSpecial || rowIndex != dragBar.RowIndex)
                    this.allowFloating = false;

                dragBar.IsSpecialRow = isSpecial;
                
                int currentRow = dragBar.RowIndex;
                dragBar.RowIndex = rowIndex;
                
                // The dock style is taken from the rebar under the mouse, which may differ from
                // the bar's current rebar.
                dragBar.DockStyle = uiRebar.AssociatedBarDockStyle;

                if (currentRow != dragBar.RowIndex)
                {
                    // ParentRow is read after RowIndex and DockStyle were assigned, and is updated
                    // only when the row index changed.
                    if (dragBar.ParentRow != null)
                        dragBar.ParentRow.Update();
                }

                this.dragBar.EnablePositioning(false);
            }
        }

        private bool DockToRebar(Point ptMousePos)
        {
            // During moving customization docking is never attempted, so Move floats the bar
            // instead.
            if (this.dragBar.IsInMovingCustomization)
                return false;

            Point ptClient;
            Rectangle rc;

            // The bar's own rebar is checked first, with its client area inflated by 4 pixels on
            // every side.
            if (this.dragBar.ParentRebar != null)
            {
                ptClient = this.dragBar.ParentRebar.PointToClient(ptMousePos);
                rc = this.dragBar.ParentRebar.ClientRectangle;
                rc.Inflate(4, 4);

                if (rc.Contains(ptClient))
                {
                    // Clamps the point along the rebar's main axis to the rebar's size.
                    if (!this.dragBar.ParentRebar.IsVertical)
                    {
                        if (ptClient.X > this.dragBar.ParentRebar.Width)
                            ptClient.X = this.dragBar.ParentRebar.Width;
                    }
                    else if (ptClient.Y > this.dragBar.ParentRebar.Height)
                    {
                        ptClient.Y = this.dragBar.ParentRebar.Height;
                    }

                    this.Move(this.dragBar.ParentRebar, ptClient);
                    return true;
                }
            }

            // The other rebars are checked in the order top, left, bottom, right, and the first
            // zone containing the mouse wins. A rebar with bars gets its client area extended 10
            // pixels inward; an empty one gets a 10-pixel strip along that edge of the container's
            // DisplayRectangle, in container coordinates.
            if (this.commandManager.TopRebar.HasBars)
            {
                ptClient = this.commandManager.TopRebar.PointToClient(ptMousePos);
                rc = this.commandManager.TopRebar.ClientRectangle;
                rc.Height += 10;
            }
            else
            {
                // For example, with a display rectangle of (0,0,800,600) and an empty top rebar,
                // the strip covers Y 0 to 9, so a client Y of 6 docks the bar at the top.
                rc = this.commandManager.ContainerControl.DisplayRectangle;
                rc.Height = 10;
                ptClient = this.commandManager.ContainerControl.PointToClient(ptMousePos);
            }

            if (rc.Contains(ptClient))
            {
                this.Move(this.commandManager.TopRebar, ptClient);
                return true;
            }

            if (this.commandManager.LeftRebar.HasBars)
            {
                ptClient = this.commandManager.LeftRebar.PointToClient(ptMousePos);
                rc = this.commandManager.LeftRebar.ClientRectangle;
                rc.Width += 10;
            }
            else
            {
                rc = this.commandManager.ContainerControl.DisplayRectangle;
                rc.Width = 10;
                ptClient = this.commandManager.ContainerControl.PointToClient(ptMousePos);
            }

            if (rc.Contains(ptClient))
            {
                this.Move(this.commandManager.LeftRebar, ptClient);
                return true;
            }

            if (this.commandManager.BottomRebar.HasBars)
            {
                ptClient = this.commandManager.BottomRebar.PointToClient(ptMousePos);
                rc = this.commandManager.BottomRebar.ClientRectangle;
                rc.Y -= 10;
                rc.Height += 10;
            }
            else
            {
                rc = this.commandManager.ContainerControl.DisplayRectangle;
                rc.Y = rc.Bottom - 10;
                rc.Height = 10;

                // The bottom strip is raised above bottom-docked status bars. For example, with a
                // display rectangle bottom of 600 and a 22-pixel status bar, the strip moves from
                // 590 to 568.
                foreach (Control control in this.commandManager.ContainerControl.Controls)
                {
                    if (control.Dock == System.Windows.Forms.DockStyle.Bottom)
                    {
                        if (control is UIStatusBar || control is System.Windows.Forms.StatusBar)
                            rc.Y -= control.Height;
                    }
                }

                ptClient = this.commandManager.ContainerControl.PointToClient(ptMousePos);
            }

            if (rc.Contains(ptClient))
            {
                this.Move(this.commandManager.BottomRebar, ptClient);
                return true;
            }

            if (this.commandManager.RightRebar.HasBars)
            {
                ptClient = this.commandManager.RightRebar.PointToClient(ptMousePos);
                rc = this.commandManager.RightRebar.ClientRectangle;
                rc.X -= 10;
                rc.Width += 10;
            }
            else
            {
                rc = this.commandManager.ContainerControl.DisplayRectangle;
                rc.X = rc.Right - 10;
                rc.Width = 10;
                ptClient = this.commandManager.ContainerControl.PointToClient(ptMousePos);
            }

            if (rc.Contains(ptClient))
            {
                this.Move(this.commandManager.RightRebar, ptClient);
                return true;
            }

            return false;
        }

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            switch (m.Msg)
            {
                // Any activation change ends the drag.
                case WM_ACTIVATE:
                case WM_ACTIVATEAPP:
                    this.Clean();
                    break;

                case WM_KEYDOWN:
                    // Only Escape ends the drag; other keys pass through unchanged.
                    if ((int)m.WParam == VK_ESCAPE)
                        this.Clean();
                    break;

                // These presses end the drag, but the message is still dispatched because false is
                // returned.
                case WM_NCLBUTTONDOWN:
                case WM_NCRBUTTONDOWN:
                case WM_NCMBUTTONDOWN:
                case WM_NCXBUTTONDOWN:
                case WM_RBUTTONDOWN:
                case WM_MBUTTONDOWN:
                case WM_XBUTTONDOWN:
                    this.Clean();
                    break;

                // Matching button-up messages are swallowed so no control receives them.
                // Left-button messages in the client area are not handled here.
                case WM_NCLBUTTONUP:
                case WM_NCRBUTTONUP:
                case WM_NCMBUTTONUP:
                case WM_NCXBUTTONUP:
                case WM_RBUTTONUP:
                case WM_MBUTTONUP:
                case WM_XBUTTONUP:
                    return true;
            }

            return false;
        }

    }
}
