/*
 * Runs a modal drag of a command between command bars, started either from an owning collection (a
 * move, or a copy with Ctrl) or with no owning collection (always a copy). The constructor swaps
 * in a move or copy cursor, and the caller then runs MessageLoop, which filters the thread's
 * messages until the button is released, activation changes or the drag is cancelled. Mouse moves
 * go to MoveTo, which hit-tests the manager's bars, shows drop feedback and tracks the bar under
 * the pointer. Finish restores the cursor and then drops, removes, hides or leaves the command,
 * using the copy flag and the current bar set during the loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;
using System.Drawing;

namespace Janus.Windows.UI.CommandBars
{
    #region CommandDragDrop

    internal class CommandDragDrop
    {
        /// <summary>
        /// These cursors are loaded lazily by GetCursor and cached for this drag; oldCursor holds
        /// the NoMove cursor, not a saved earlier cursor.
        /// </summary>
        private Cursor curMove;
        private Cursor curCopy;
        private Cursor oldCursor;

        /// <summary>
        /// Starts a drag with no owning collection and empty item bounds, so it is always a copy
        /// and needs no movement threshold.
        /// </summary>
        internal CommandDragDrop(UICommandManager commandManager, UICommand dragCommand)
            : this(commandManager, dragCommand, null, Rectangle.Empty)
        {
        }

        /// <summary>
        /// True while the drop should duplicate the command rather than move it; Ctrl key messages
        /// change it during the loop.
        /// </summary>
        private bool copy = false;
        /// <summary>
        /// Screen area of the dragged item; a drop that ends inside it does nothing.
        /// </summary>
        private Rectangle itemBounds = Rectangle.Empty;
        private UICommandCollection collectionOwner = null;
        private UICommand dragCommand = null;
        private UICommandManager commandManager = null;
        /// <summary>
        /// Cursor handle returned by SetCursor in the constructor, put back by Finish.
        /// </summary>
        private IntPtr oldCursorHandle = IntPtr.Zero;
        /// <summary>
        /// Latched true once the pointer has moved far enough to count as a drag, and true from the
        /// start when there is no owning collection.
        /// </summary>
        private bool destroyThread = false;
        /// <summary>
        /// Cursor position when a drag from a collection began, used as the centre of the threshold
        /// box.
        /// </summary>
        private Point endPos = Point.Empty;
        /// <summary>
        /// The bar last found under the pointer by MoveTo, or null.
        /// </summary>
        private UICommandBar currentCommandBar = null;

        internal CommandDragDrop(UICommandManager commandManager, UICommand dragCommand, UICommandCollection collectionOwner,
            Rectangle itemBounds)
        {
            this.itemBounds = itemBounds;
            this.collectionOwner = collectionOwner;
            if (collectionOwner == null)
            {
                this.destroyThread = true;
            }
            else
            {
                this.endPos = System.Windows.Forms.Cursor.Position;
            }
            this.commandManager = commandManager;
            this.dragCommand = dragCommand;
            // Copy only when Ctrl is the sole modifier held and the command is not a control
            // container; containers are always moved.
            copy = Control.ModifierKeys == Keys.Control && dragCommand.CommandType != CommandType.ControlContainer;

            Cursor newCursor = null;
            if (collectionOwner == null || copy)
            {
                newCursor = GetCursor("Copy");
            }
            else
            {
                newCursor = GetCursor("Move");
            }
            if (newCursor != null)
            {
                // SetCursor returns the previous cursor handle, which is kept so Finish can
                // restore it.
                oldCursorHandle = NativeMethods.SetCursor(newCursor.Handle);
            }
        }

        /// <summary>
        /// Reports whether the pointer has left a box twice the system drag size centred on the
        /// start point; once it has, the flag stays set. Example: with a 4x4 drag size and a start
        /// of (100,100), the box is at (96,96) and 8x8, so a move to (104,100) starts the drag
        /// while (102,101) does not.
        /// </summary>
        private bool IsValidDragMove()
        {
            if (destroyThread)
            {
                return true;
            }
            Point cursorPos = System.Windows.Forms.Cursor.Position;
            Size dragSize = SystemInformation.DragSize;
            Rectangle validRect = new Rectangle(endPos.X - dragSize.Width, endPos.Y - dragSize.Height,
                                                dragSize.Width * 2, dragSize.Height * 2);
            if (!validRect.Contains(cursorPos.X, cursorPos.Y))
            {
                destroyThread = true;
            }
            return destroyThread;
        }

        /// <summary>
        /// Blocks in its own loop until the drag ends. WaitMessage sleeps until input arrives,
        /// PeekMessage with PM_NOREMOVE inspects the next message for any window of the thread, and
        /// the message is then either taken and discarded or taken, translated and dispatched.
        /// Discarding mouse and key messages keeps other controls from acting on them while the
        /// drag runs.
        /// </summary>
        internal void MessageLoop()
        {
            NativeMethods.MSG msg = new NativeMethods.MSG();
            bool finish = false;
            while (!finish)
            {
                if (NativeMethods.WaitMessage())
                {
                    // Drains every queued message before waiting again, stopping as soon as the
                    // drag finishes.
                    while (!finish && NativeMethods.PeekMessage(ref msg, 0, 0,
                                                               0, NativeMethods.PM_NOREMOVE))
                    {
                        bool doNothing = false;
                        switch (msg.message)
                        {
                            // Any activation change cancels the drag, and the message itself is
                            // still dispatched.
                            case NativeMethods.WM_ACTIVATE:
                            case NativeMethods.WM_ACTIVATEAPP:
                                this.Finish(true);
                                finish = true;
                                break;

                            // Below the threshold a move is ignored, so a short click never shows
                            // drop feedback.
                            case NativeMethods.WM_MOUSEMOVE:
                                if (IsValidDragMove())
                                {
                                    this.MoveTo(System.Windows.Forms.Cursor.Position);
                                }
                                doNothing = true;
                                break;

                            // Releasing the left button completes the drop, and the message is
                            // then dispatched normally.
                            case NativeMethods.WM_LBUTTONUP:
                                this.Finish(false);
                                finish = true;
                                break;

                            // Other button releases in the client area are discarded and do not
                            // end the drag.
                            case NativeMethods.WM_RBUTTONUP:
                            case NativeMethods.WM_MBUTTONUP:
                            case NativeMethods.WM_XBUTTONUP:
                                doNothing = true;
                                break;

                            // A button released in a non-client area cancels the drop and ends
                            // the loop.
                            case NativeMethods.WM_NCLBUTTONUP:
                            case NativeMethods.WM_NCRBUTTONUP:
                            case NativeMethods.WM_NCMBUTTONUP:
                            case NativeMethods.WM_NCXBUTTONUP:
                                this.Finish(true);
                                finish = true;
                                doNothing = true;
                                break;

                            // Button presses are discarded so no control starts its own action in
                            // the middle of the drag.
                            case NativeMethods.WM_NCLBUTTONDOWN:
                            case NativeMethods.WM_NCRBUTTONDOWN:
                            case NativeMethods.WM_NCMBUTTONDOWN:
                            case NativeMethods.WM_NCXBUTTONDOWN:
                            case NativeMethods.WM_LBUTTONDOWN:
                            case NativeMethods.WM_RBUTTONDOWN:
                            case NativeMethods.WM_MBUTTONDOWN:
                            case NativeMethods.WM_XBUTTONDOWN:
                                doNothing = true;
                                break;

                            // Releasing Ctrl, or a system key-down that reports Ctrl, switches
                            // back to a move and refreshes the cursor and feedback at once instead
                            // of waiting for a mouse move.
                            case NativeMethods.WM_KEYUP:
                            case NativeMethods.WM_SYSKEYDOWN:
                                if ((int) msg.wParam == (int) Keys.ControlKey)
                                {
                                    this.copy = false;
                                    this.MoveTo(System.Windows.Forms.Cursor.Position);
                                }
                                doNothing = true;
                                break;

                            case NativeMethods.WM_SYSKEYUP:
                                doNothing = true;
                                break;

                            // The Windows key and Escape cancel the drag; pressing Ctrl switches
                            // to a copy unless the command is a control container.
                            case NativeMethods.WM_KEYDOWN:
                                if ((int) msg.wParam == (int) Keys.LWin)
                                {
                                    this.Finish(true);
                                    finish = true;
                                }
                                else if ((int) msg.wParam == (int) Keys.Escape)
                                {
                                    this.Finish(true);
                                    finish = true;
                                }
                                else if ((int) msg.wParam == (int) Keys.ControlKey)
                                {
                                    this.copy = dragCommand.CommandType != CommandType.ControlContainer;
                                    this.MoveTo(System.Windows.Forms.Cursor.Position);
                                }
                                doNothing = true;
                                break;

                            case NativeMethods.WM_SETCURSOR:
                                doNothing = true;
                                break;

                            case NativeMethods.WM_MOUSELEAVE:
                                doNothing = true;
                                break;
                        }

                        // The peeked message is removed with GetMessage into a scratch structure
                        // and is not dispatched.
                        if (doNothing)
                        {
                            NativeMethods.MSG msgNone = new NativeMethods.MSG();
                            NativeMethods.GetMessage(ref msgNone, IntPtr.Zero,
                                                     0, 0);
                        }
                        else
                        {
                            if (NativeMethods.GetMessage(ref msg, IntPtr.Zero,
                                                         0, 0))
                            {
                                NativeMethods.TranslateMessage(ref msg);
                                NativeMethods.DispatchMessage(ref msg);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the named cursor from a resource embedded next to UIFormatStyle on first request
        /// and caches it in a field for the rest of the drag. Any name other than Move, NoMove or
        /// Copy returns null, and callers then skip SetCursor.
        /// </summary>
        private Cursor GetCursor(string name)
        {
            Stream s = null;
            if (name == "Move")
            {
                if (curMove == null)
                {
                    s =
                        typeof (UIFormatStyle).Assembly.GetManifestResourceStream(typeof (UIFormatStyle),
                                                                                  "Janus.Windows.UI.CommandBars.Move.cur");
                    curMove = new Cursor(s);
                    s.Close();
                }
                return curMove;
            }

            if (name == "NoMove")
            {
                if (oldCursor == null)
                {
                    s =
                        typeof (UIFormatStyle).Assembly.GetManifestResourceStream(typeof (UIFormatStyle),
                                                                                  "Janus.Windows.UI.CommandBars.NoMove.cur");
                    oldCursor = new Cursor(s);
                    s.Close();
                }
                return oldCursor;
            }

            if (name == "Copy")
            {
                if (curCopy == null)
                {
                    s =
                        typeof (UIFormatStyle).Assembly.GetManifestResourceStream(typeof (UIFormatStyle),
                                                                                  "Janus.Windows.UI.CommandBars.dup.cur");
                    curCopy = new Cursor(s);
                    s.Close();
                }
                return curCopy;
            }
            return null;
        }

        public void MoveTo(Point pt)
        {
            Cursor newCursor;
            UICommandBar found = null;
            // The current bar is tested first; otherwise every bar of the manager is checked in
            // order and the first hit wins.
            if (currentCommandBar != null && currentCommandBar.ContainsPoint(pt))
            {
                found = currentCommandBar;
            }
            if (found == null)
            {
                foreach (UICommandBar cb in this.commandManager.CommandBars)
                {
                    if (cb.ContainsPoint(pt))
                    {
                        found = cb;
                        break;
                    }
                }
            }
            if (found != null)
            {
                // On entering a different bar, the previous bar's active row and popup are reset.
                // If there was no previous bar, popups on all other bars are closed instead.
                if (currentCommandBar != found)
                {
                    if (currentCommandBar != null)
                    {
                        currentCommandBar.ActiveRowIndex = -1;
                        currentCommandBar.CurrentPopup = null;
                    }
                    else
                    {
                        foreach (UICommandBar cb in this.commandManager.CommandBars)
                        {
                            if (cb != found)
                            {
                                cb.CurrentPopup = null;
                            }
                        }
                    }
                    currentCommandBar = found;
                }
                if ((collectionOwner == null) || copy)
                {
                    newCursor = GetCursor("Copy");
                }
                else
                {
                    newCursor = GetCursor("Move");
                }
                if (newCursor != null)
                {
                    NativeMethods.SetCursor(newCursor.Handle);
                }
                // The bar under the pointer draws its own feedback for a move or a copy.
                found.DragOver(this.dragCommand, pt, this.collectionOwner, this.copy);
            }
            else
            {
                // Off every bar, the last bar's feedback is cleared and the NoMove cursor is
                // shown.
                if (currentCommandBar != null)
                {
                    currentCommandBar.ClearDragFeedback();
                    currentCommandBar = null;
                }
                newCursor = GetCursor("NoMove");
                if (newCursor != null)
                {
                    NativeMethods.SetCursor(newCursor.Handle);
                }
            }
        }

        /// <summary>
        /// Always restores the cursor first. If the pointer never passed the threshold, the call
        /// ends there, so a plain click changes nothing.
        /// </summary>
        public void Finish(bool cancel)
        {
            if (oldCursorHandle != IntPtr.Zero)
            {
                NativeMethods.SetCursor(oldCursorHandle);
            }
            if (!IsValidDragMove())
            {
                return;
            }
            if (!cancel)
            {
                Point endPos = System.Windows.Forms.Cursor.Position;
                // A drop back inside the item's own bounds leaves everything as it was.
                if (itemBounds.Contains(endPos))
                {
                    return;
                }
                if (currentCommandBar != null)
                {
                    // Pointer still over the bar it last entered: that bar performs the drop,
                    // moving or copying according to the copy flag.
                    if (currentCommandBar.ContainsPoint(endPos))
                    {
                        currentCommandBar.DropCommand(this.dragCommand, endPos, this.collectionOwner, this.copy);
                    }
                    else
                    {
                        // Released off the bar: a moved command is taken out of its collection,
                        // while a copy or an ownerless command is simply dropped.
                        if (this.collectionOwner != null && !this.copy)
                        {
                            this.collectionOwner.Remove(this.dragCommand);
                            this.commandManager.SelectedCommand = null;
                        }
                        currentCommandBar.ActiveRowIndex = -1;
                        currentCommandBar.CurrentPopup = null;
                    }
                }
                else
                {
                    // Never over any bar: for a move, a deletable command is hidden first. On a
                    // bar with large buttons it then stays in the collection, hidden, and the bars
                    // are only redrawn; otherwise it is removed.
                    if (collectionOwner != null && !this.copy)
                    {
                            if (this.dragCommand.IsDeletable())
                            {
                                this.dragCommand.Visible = InheritableBoolean.False;
                                if (this.collectionOwner.ParentCommand is UICommandBar && ((UICommandBar) this.collectionOwner.ParentCommand).HasLargeButtons())
                                {
                                    this.commandManager.SelectedCommand = null;
                                    this.commandManager.InvalidateCommandBars();
                                    return;
                                }
                            }
                            this.collectionOwner.Remove(this.dragCommand);
                            this.commandManager.SelectedCommand = null;
                    }
                }
            }
            else
            {
                // Cancel resets every bar's active row and closes its popup.
                foreach (UICommandBar cb in this.commandManager.CommandBars)
                {
                    cb.ActiveRowIndex = -1;
                    cb.CurrentPopup = null;
                }
            }
        }
    }

    #endregion
}
