/*
 * Runs a drag of a UICommand inside its own message loop. The constructor records the source
 * collection, the source bounds and the starting pointer position. DragStart then reads messages
 * until a drop, a cancel or an activation change ends the drag. Mouse moves first go through
 * TrackStartDragging, which latches the dragging flag once the pointer leaves the drag rectangle.
 * They then go to OnDragMove, which picks the bar under the pointer, sets the cursor and forwards
 * the position to that bar as an ICommandDropTarget. OnEndDragging hands the command to the bar
 * and removes it from its source when moving; on a cancel it resets every bar. The targetBar field
 * carries the current bar between these calls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Security.Permissions;
using Janus.Windows.UI.CommandBars;
using System.Drawing.Design;
using System.Data.Common;
using System.IO;
using Janus.Windows.UI.Internal;
	using JNSBV = Janus.Windows.UI.BRARORA;


namespace Janus.Windows.UI.CommandBars
{
    internal class DragOperation
    {
        #region Constants
        private const int WM_ACTIVATE = 0x0006;
        private const int WM_ACTIVATEAPP = 0x001C;
        private const int WM_SETCURSOR = 0x0020;
        private const int WM_NCLBUTTONDOWN = 0x00A1;
        private const int WM_NCLBUTTONUP = 0x00A2;
        private const int WM_NCRBUTTONDOWN = 0x00A4;
        private const int WM_NCRBUTTONUP = 0x00A5;
        private const int WM_NCMBUTTONDOWN = 0x00A7;
        private const int WM_NCMBUTTONUP = 0x00A8;
        private const int WM_NCXBUTTONDOWN = 0x00AB;
        private const int WM_NCXBUTTONUP = 0x00AC;
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_SYSKEYUP = 0x0105;
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_RBUTTONUP = 0x0205;
        private const int WM_MBUTTONDOWN = 0x0207;
        private const int WM_MBUTTONUP = 0x0208;
        private const int WM_XBUTTONDOWN = 0x020B;
        private const int WM_XBUTTONUP = 0x020C;
        private const int WM_MOUSELEAVE = 0x02A3;
        #endregion

        #region Fields
        /// <summary>
        /// True while the drag copies instead of moving. It is set only when Control alone is held
        /// and the command is not a ControlContainer, and Control key messages update it during the
        /// loop.
        /// </summary>
        private bool ctrlCopy;
        /// <summary>
        /// Source collection of the command. When it is null, the drag shows the copy cursor,
        /// starts at once and never removes anything.
        /// </summary>
        private UICommandCollection collection;
        private UICommand dragCommand;
        private UICommandManager commandManager;
        /// <summary>
        /// Latched to true once the drag threshold is crossed and never reset afterwards.
        /// </summary>
        private bool dragging = false;
        /// <summary>
        /// Cursor cache, filled lazily by GetEmbeddedCursor.
        /// </summary>
        private Cursor copyCursor;
        private Cursor noDropCursor;
        private Cursor moveCursor;        
        /// <summary>
        /// Bar currently under the pointer, kept between OnDragMove calls so that this bar is
        /// tested first and can be reset when the pointer leaves it.
        /// </summary>
        private UICommandBar targetBar;
        #endregion

        /// <summary>
        /// Intializes a new instance of the <see cref="DragOperation"/> class.
        /// </summary>
        /// <param name="commandManager">The command manager.</param>
        /// <param name="dragCommand">The drag command.</param>
        internal DragOperation(UICommandManager commandManager, UICommand dragCommand) : this(commandManager, dragCommand, null, Rectangle.Empty)
        {
        }
        /// <summary>
        /// With the short constructor this stays Rectangle.Empty, whose Contains is false for every
        /// point, so a drop is never treated as landing on its source.
        /// </summary>
        private Rectangle sourceBounds = Rectangle.Empty;
        /// <summary>
        /// Holds what JNSBV.d returned when the drag cursor was applied. It is passed back to
        /// JNSBV.d when dragging ends, and it stays zero when no cursor was loaded.
        /// </summary>
        private IntPtr previousCursor = IntPtr.Zero;
        private Point startPosition = Point.Empty;
        
        #region Constructors

        /// <summary>
        /// Intializes a new instance of the <see cref="DragOperation"/> class.
        /// </summary>
        /// <param name="commandManager">The command manager.</param>
        /// <param name="dragCommand">The drag command.</param>
        /// <param name="collectionOwner">The collection owner.</param>
        /// <param name="itemBounds">The item bounds.</param>
        internal DragOperation(UICommandManager commandManager, UICommand dragCommand, UICommandCollection collectionOwner, Rectangle itemBounds)
        {
            sourceBounds = itemBounds;

            collection = collectionOwner;
            // Without a source collection there is no threshold to wait for, so dragging begins
            // immediately. Otherwise the pointer position is saved as the centre of the drag
            // rectangle.
            if (collection == null)
            {
                dragging = true;
            }
            else
            {
                // Save the coordinates of the mouse pointer when the drag 
                // operation is initialized. 
                startPosition = Cursor.Position;
            }

            this.commandManager = commandManager;
            this.dragCommand = dragCommand;
            // Control must be the only modifier: Control with Shift does not equal Keys.Control,
            // so that combination moves instead of copying.
            ctrlCopy = Control.ModifierKeys == Keys.Control && dragCommand.CommandType != CommandType.ControlContainer;
            Cursor customCursor = null;
            // The first cursor follows the same copy-or-move rule that OnDragMove uses.
            if (collection == null || ctrlCopy)
                customCursor = GetEmbeddedCursor("Copy.cur");
            else
                customCursor = GetEmbeddedCursor("Move.cur");
            if (customCursor != null)
            {
                previousCursor = JNSBV.d(customCursor.Handle);
            }
        }
       
       
        #endregion

       
        /// <summary>
        /// Determines whether the mouse has moved far enough to start dragging.
        /// </summary>
        /// <returns></returns>
        private bool TrackStartDragging()
        {
            if (dragging)
                return true;

            // Get the coordinates of the mouse pointer in screen coordinates (pixels). 
            Point cp = Cursor.Position;
            Size ds = SystemInformation.DragSize;
            // The rectangle is centred on the start point and is twice the drag size across. With
            // a drag size of 4 by 4 and a start of (100, 50), it covers X 96 to 103 and Y 46 to
            // 53, so a pointer at (104, 50) is outside and begins the drag.
            Rectangle r = new Rectangle(
                startPosition.X - ds.Width, 
                startPosition.Y - ds.Height, 
                ds.Width * 2,
                ds.Height * 2);
            // Once dragging is true, the early return above skips this test, so moving back inside
            // the rectangle does not stop the drag.
            if (!r.Contains(cp.X, cp.Y))
            {                
                dragging = true;
            }
            return dragging;
        }

        // A bar in customize mode starts the drag of the command pressed on it under this name.
        internal void ddb()
        {
            this.DragStart();
        }

        /// <summary>
        /// Reads messages until the drag ends, and every path that sets end calls OnEndDragging
        /// first.
        /// </summary>
        internal void DragStart()
        {
            JNSBV.MSG msg = default(JNSBV.MSG);
            bool end = false;
            while (!end)
            {
                // The inner loop runs only after JNSBV.czz returns true; otherwise the outer loop
                // tries again.
                if (!JNSBV.czz())
                    continue;

                while (!end && JNSBV.a(ref msg, 0, 0, 0, 0))
                {
                    bool handle = false;
                    // msg.buw is compared with the window message constants declared above.
                    switch (msg.buw)
                    {
                        // Activation changes cancel the drag instead of dropping the command.
                        case WM_ACTIVATE:
                        case WM_ACTIVATEAPP:
                            {
                                OnEndDragging(true);
                                end = true;
                                break;
                            }
                        case WM_MOUSEMOVE:
                            {
                                // Before the threshold is crossed, moves are consumed without any
                                // feedback.
                                if (TrackStartDragging())
                                {
                                    OnDragMove(System.Windows.Forms.Cursor.Position);
                                }
                                handle = true;
                                break;
                            }
                        // Releasing the left button is the only message that ends the drag with a
                        // drop.
                        case WM_LBUTTONUP:
                            {
                                OnEndDragging(false);
                                end = true;
                                break;
                            }
                        case WM_RBUTTONUP:
                        case WM_MBUTTONUP:
                        case WM_XBUTTONUP:
                            {
                                handle = true;
                                break;
                            }
                        // A button release over a window's non-client area cancels the drag.
                        case WM_NCLBUTTONUP:
                        case WM_NCRBUTTONUP:
                        case WM_NCMBUTTONUP:
                        case WM_NCXBUTTONUP:
                            {
                                OnEndDragging(true);
                                end = true;
                                handle = true;
                                break;
                            }
                        // Button presses are swallowed and do not end the drag.
                        case WM_NCLBUTTONDOWN:
                        case WM_NCRBUTTONDOWN:
                        case WM_NCMBUTTONDOWN:
                        case WM_NCXBUTTONDOWN:
                        case WM_LBUTTONDOWN:
                        case WM_RBUTTONDOWN:
                        case WM_MBUTTONDOWN:
                        case WM_XBUTTONDOWN:
                        {
                            handle = true;
                            break;
                        }
                        case WM_KEYUP:
                        case WM_SYSKEYDOWN:
                            {
                                // msg.b is compared with key codes. When it is the Control key,
                                // copy mode is switched off and OnDragMove refreshes the cursor
                                // and target at the current position.
                                if ((int)msg.b == (int)Keys.ControlKey)
                                {
                                    ctrlCopy = false;
                                    OnDragMove(Cursor.Position);
                                }
                                handle = true;
                                break;
                            }
                        case WM_SYSKEYUP:
                            {
                                handle = true;
                                break;
                            }
                        case WM_KEYDOWN:
                            {
                                // The Windows key and Escape both cancel the drag.
                                if ((int)msg.b == (int)Keys.LWin)
                                {
                                    OnEndDragging(true);
                                    end = true;
                                }
                                else if ((int)msg.b == (int)Keys.Escape)
                                {
                                    OnEndDragging(true);
                                    end = true;
                                }
                                else if ((int)msg.b == (int)Keys.ControlKey)
                                {
                                    // Pressing Control turns copy mode back on unless the command
                                    // is a ControlContainer, the same rule the constructor
                                    // applies.
                                    ctrlCopy = dragCommand.CommandType != CommandType.ControlContainer;
                                    OnDragMove(Cursor.Position);
                                }
                                handle = true;
                                break;                                
                            }
						case WM_SETCURSOR:
                            {
                                handle = true;
		                        break;
                            }
                        case WM_MOUSELEAVE:
                            {
                            	handle = true;
                            	break;
                            }
                    }

                    // Handled messages take the dummy call and skip the JNSBV.a and JNSBV.b calls
                    // below, so only unhandled messages reach them.
                    if (handle)
                    {
                        JNSBV.MSG dummy = default(JNSBV.MSG);
                        JNSBV.a(ref dummy, IntPtr.Zero, 0, 0);
                        continue;
                    }

                    if (JNSBV.a(ref msg, IntPtr.Zero, 0, 0))
                    {
                        JNSBV.a(ref msg);
                        JNSBV.b(ref msg);
                    }
                }
            }
        }

       
       
        /// <summary>
        /// Each of the three cursors is built once from the BuiltInPictures bytes and cached in its
        /// field, and later calls return the cached instance. The stream is closed right after the
        /// Cursor is constructed from it. Any other name returns null.
        /// </summary>
        private Cursor GetEmbeddedCursor(string name)
        {
            System.IO.Stream stream = null;
            if (name == "Copy.cur")
            {
                if (copyCursor == null)
                {
                    stream = new MemoryStream(BuiltInPictures.c());
                    copyCursor = new Cursor(stream);
                    stream.Close();
                }
                return copyCursor;
            }
            else if (name == "No.cur")
            {
                if (noDropCursor == null)
                {
                    stream = new MemoryStream(BuiltInPictures.d());
                    noDropCursor = new Cursor(stream);
                    stream.Close();
                }
                return noDropCursor;
            }
            else if (name == "Move.cur")
            {
                if (moveCursor == null)
                {

                    stream = new MemoryStream(BuiltInPictures.e());
                    moveCursor = new Cursor(stream);
                    stream.Close();
                }
                return moveCursor;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Provides visual feedback to the user whilst dragging a command.
        /// </summary>
        /// <param name="pos"></param>
        public void OnDragMove(Point pos)
        {
            Cursor cursor;

            UICommandBar bar = null;
            // The last target is tested first, then the bars in CommandBars order, and the first
            // bar whose e call accepts the position wins.
            if (targetBar != null && targetBar.e(pos))
            {
                bar = targetBar;
            }
            if (bar == null)
            {
                foreach (UICommandBar b in commandManager.CommandBars)
                {
                    if (b.e(pos))
                    {
                        bar = b;
                        break;
                    }
                }
            }

            if (bar != null)
            {
                // When the bar changes, the old target gets h(-1) and a(null). When this is the
                // first bar found, a(null) is called on every other bar instead.
                if (targetBar != bar)
                {
                    if (targetBar != null)
                    {
                        targetBar.h(-1);
                        targetBar.a((PopupMenuControl)null);
                    }
                    else
                    {
                        // clear selection in all other command bars
                        foreach (UICommandBar b in commandManager.CommandBars)
                        {
                            if (b != bar)
                            {
                                b.a((PopupMenuControl)null);
                            }
                        }
                    }
                    targetBar = bar;
                }
                
                // The copy cursor is shown when there is no source collection or Control is held,
                // the same rule as in the constructor.
                if (collection == null || ctrlCopy)
                    cursor = GetEmbeddedCursor("Copy.cur");
                else
                    cursor = GetEmbeddedCursor("Move.cur");

                if (cursor != null)
                {
                    JNSBV.d(cursor.Handle);
                }
                ((ICommandDropTarget)bar).a(dragCommand, pos, collection, ctrlCopy);
            }
            else
            {
                // Over no bar, the previous target receives aS() and is forgotten, and the no-drop
                // cursor is shown.
                if (targetBar != null)
                {
                    targetBar.aS();
                    targetBar = null;
                }
                cursor = GetEmbeddedCursor("No.cur");
                if (cursor != null)
                {
                    JNSBV.d(cursor.Handle);
                }
            }
        }

        /// <summary>
        /// Ends the drag operation and removes any drag user feedback.
        /// </summary>
        /// <param name="cancel"></param>
        public void OnEndDragging(bool cancel)
        {
            // The previous cursor is handed back before the threshold check, so this happens even
            // when the drag never started.
            if (previousCursor != IntPtr.Zero)
                JNSBV.d(previousCursor);
            
            // This call also tests the current pointer position, so a release just outside the
            // drag rectangle still counts as a drag. A release inside the rectangle returns with
            // nothing changed, not even the reset done on a cancel.
            if (!TrackStartDragging())
                return;

            if (!cancel)
            {
                Point cp = Cursor.Position;
                bool droppedOnSource = false;
                // Dropping back on the source item's bounds changes nothing.
                if (sourceBounds.Contains(cp))
                {
                    droppedOnSource = true;
                }
                if (!droppedOnSource)
                {
                    if (targetBar != null)
                    {
                        if (targetBar.e(cp))
                        {
                            ((ICommandDropTarget)targetBar).b(dragCommand, cp, collection, ctrlCopy);
                        }
                        else //If the command is dropped outside a command bar
                        {
                            // When the drop lands outside the last target, a moved command is
                            // removed from its source collection, while a copy is left in place.
                            if (collection != null && !ctrlCopy)
                            {
                                collection.Remove(dragCommand);
                                commandManager.a((ICommandDropTarget)null);
                            }
                            targetBar.h(-1);
                            targetBar.a((PopupMenuControl)null);
                        }
                    }
                    else if (collection != null && !ctrlCopy)//Delete command only if we are MOVING (not copying)
                    {
                        // A merged command is hidden first. When its owner is a UICommandBar whose
                        // ap call returns true, the method returns after the two manager calls and
                        // the command stays in the collection.
                        if (dragCommand.IsMergedCommand)
                        {
                            dragCommand.Visible = InheritableBoolean.False;
                            if (collection.owner is UICommandBar && ((UICommandBar)collection.owner).ap())
                            {
                                commandManager.a((ICommandDropTarget)null);
                                commandManager.r();

                                return;
                            }
                        }
                        collection.Remove(dragCommand);
                        commandManager.a((ICommandDropTarget)null);
                    }
                }
            }
            else
            {
                // A cancel calls h(-1) and a(null) on every bar, not just on the last target.
                foreach (UICommandBar bar in commandManager.CommandBars)
                {
                    bar.h(-1);
                    bar.a((PopupMenuControl)null);
                }
            }
        }
    }
}
