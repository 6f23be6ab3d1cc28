/*
 * Tracks a panel drag through an application-wide message filter. Start registers the filter, and
 * after that every mouse move and non-Escape key runs UpdateFeedback, which asks the panel manager
 * for a target at the cursor. The feedback fields hold the rectangles last passed to Janusf.a.
 * Releasing the left button ends the drag through End(false), and Escape ends it through
 * End(true).
 */
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    internal class PanelDockingDragFilter : IMessageFilter
    {
        /// <summary>
        /// Standard Win32 message numbers and the Escape virtual-key code, matched against Msg and
        /// WParam in PreFilterMessage.
        /// </summary>
        private const int WM_PAINT = 15;
        private const int WM_SETCURSOR = 32;
        private const int WM_NCLBUTTONUP = 162;
        private const int WM_NCRBUTTONUP = 165;
        private const int WM_NCMBUTTONUP = 168;
        private const int WM_NCXBUTTONUP = 172;
        private const int WM_KEYDOWN = 256;
        private const int WM_MOUSEMOVE = 512;
        private const int WM_LBUTTONDOWN = 513;
        private const int WM_LBUTTONUP = 514;
        private const int WM_RBUTTONUP = 517;
        private const int WM_MBUTTONUP = 520;
        private const int WM_XBUTTONUP = 524;
        private const int VK_ESCAPE = 27;

        private Rectangle feedbackBounds;
        private Rectangle feedbackTabBounds;
        /// <summary>
        /// Cached at construction and used only by End; UpdateFeedback goes through the
        /// PanelManager property, which reads the panel's manager on each call.
        /// </summary>
        private UIPanelManager panelManager;
        private UIPanelBase panel;
        private Point dragStart;

        internal PanelDockingDragFilter(UIPanelBase panel)
        {
            this.panel = panel;
            this.panelManager = panel.PanelManager;
        }

        private UIPanelManager PanelManager
        {
            get { return panel.PanelManager; }
        }

        internal Point DragStart
        {
            get { return dragStart; }
            set { dragStart = value; }
        }

        internal void Start()
        {
            Application.AddMessageFilter(this);
            UpdateFeedback();
        }

        private void UpdateFeedback()
        {
            Point cursorPosition = Cursor.Position;
            Janus.Windows.UI.Dock.Internal.Janusd target = PanelManager.c(panel, cursorPosition);
            // Feedback is used only when a target exists and its i flag is true; otherwise any
            // pending feedback is cleared.
            if (target != null && target.i)
            {
                // Moves that stay within the same target rectangles make no Janusf.a calls.
                if (feedbackBounds != target.c || feedbackTabBounds != target.h)
                {
                    // Called with the old rectangles before the fields change and again with the
                    // new ones, so the fields always match the last set passed in.
                    Janus.Windows.UI.Janusf.a(GetFeedbackRectangles());
                    feedbackBounds = target.c;
                    feedbackTabBounds = target.h;
                    Janus.Windows.UI.Janusf.a(GetFeedbackRectangles());
                }
            }
            else
            {
                ClearFeedback();
            }
        }

        private Rectangle[] GetFeedbackRectangles()
        {
            if (!feedbackTabBounds.IsEmpty)
            {
                // Adds an 8-pixel strip across the tab's top edge, inset 4 pixels on each side:
                // tab bounds (100, 200, 60, 20) give (104, 196, 52, 8).
                Rectangle connector = new Rectangle(feedbackTabBounds.X + 4, feedbackTabBounds.Y - 4, feedbackTabBounds.Width - 8, 8);
                return new Rectangle[] { feedbackBounds, feedbackTabBounds, connector };
            }
            return new Rectangle[] { feedbackBounds };
        }

        private void ClearFeedback()
        {
            // An empty feedbackBounds means nothing is pending, so repeated calls, such as one for
            // each WM_PAINT, make no Janusf.a call.
            if (!feedbackBounds.IsEmpty)
            {
                Janus.Windows.UI.Janusf.a(GetFeedbackRectangles());
                feedbackBounds = Rectangle.Empty;
                feedbackTabBounds = Rectangle.Empty;
            }
        }

        internal void End(bool cancel)
        {
            ClearFeedback();
            if (!cancel)
            {
                // The target is looked up again and passed on even when its i flag is false; only
                // a null result skips the call.
                Janus.Windows.UI.Dock.Internal.Janusd target = panelManager.c(panel, Cursor.Position);
                if (target != null)
                    panelManager.c(panel, target);
            }
            else
            {
                panelManager.ar();
            }
            Application.RemoveMessageFilter(this);
            // Walks up the parent chain and releases capture on the first control that holds it,
            // then stops.
            for (Control control = panel; control != null; control = control.Parent)
            {
                if (control.Capture)
                {
                    control.Capture = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Returning true swallows the message; returning false lets normal dispatch continue.
        /// </summary>
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_LBUTTONUP:
                    End(false);
                    return false;
                case WM_KEYDOWN:
                    // Escape cancels and any other key refreshes the feedback; either way the key
                    // is swallowed.
                    if ((int)m.WParam == VK_ESCAPE)
                        End(true);
                    else
                        UpdateFeedback();
                    return true;
                case WM_PAINT:
                    ClearFeedback();
                    return false;
                case WM_MOUSEMOVE:
                    UpdateFeedback();
                    return true;
                // Swallowed while dragging, so these button releases and cursor updates never
                // reach any window.
                case WM_SETCURSOR:
                case WM_NCLBUTTONUP:
                case WM_NCRBUTTONUP:
                case WM_NCMBUTTONUP:
                case WM_NCXBUTTONUP:
                case WM_RBUTTONUP:
                case WM_MBUTTONUP:
                case WM_XBUTTONUP:
                    return true;
                case WM_LBUTTONDOWN:
                default:
                    return false;
            }
        }
    }
}
