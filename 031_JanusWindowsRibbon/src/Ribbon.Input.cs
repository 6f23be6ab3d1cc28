/*
 * The ribbon's mouse input. A press, release, move or double click is offered in turn to the
 * title bar (titleBar), the quick access toolbar when it sits below the ribbon (quickAccessBar), the tab row (tabStrip)
 * and the tab content (tabContent); the first part that takes it ends the chain. The public mouse events
 * are raised only for what the title bar leaves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    public partial class Ribbon
    {
        private bool QuickAccessBelow
        {
            get { return quickAccessBar != null && QuickAccessPosition == QuickAccessPosition.BelowRibbon; }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A click ends keyboard navigation: the keyboard focus item is cleared first.
            this.SetFocusedItem((LayoutItem)null);
            Point point = new Point(e.X, e.Y);
            bool taken = e.Button == MouseButtons.Right ? titleBar.HandleRightButtonDown(point) : titleBar.HandleMouseDown(point);
            if (taken)
            {
                return;
            }
            base.OnMouseDown(e);
            if (QuickAccessBelow && quickAccessBar.FormMouseDown(point, e.Button))
            {
                return;
            }
            if (tabStrip.OnMouseDown(e))
            {
                return;
            }
            tabContent.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Point point = new Point(e.X, e.Y);
            if (titleBar.HandleMouseUp(point, e.Button))
            {
                return;
            }
            if (QuickAccessBelow && quickAccessBar.FormMouseUp(point, e.Button))
            {
                return;
            }
            if (tabStrip.OnMouseUp(e))
            {
                return;
            }
            tabContent.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            Point point = new Point(e.X, e.Y);
            if (titleBar.HandleMouseMove(point))
            {
                tabStrip.OnMouseLeave();
                tabContent.OnMouseLeave();
                return;
            }
            base.OnMouseMove(e);
            if (QuickAccessBelow && quickAccessBar.FormMouseMove(point))
            {
                return;
            }
            if (tabStrip.OnMouseMove(point))
            {
                tabContent.OnMouseLeave();
                return;
            }
            tabContent.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            titleBar.ClearButtonStates();
            if (quickAccessBar != null)
            {
                quickAccessBar.SetItemUnderMouse(null);
            }
            tabStrip.OnMouseLeave();
            tabContent.OnMouseLeave();
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            // EventArgs carries no position, so the cursor position is read.
            Point point = PointToClient(Cursor.Position);
            if (titleBar.HandleDoubleClick(point))
            {
                return;
            }
            tabStrip.OnDoubleClick(point);
        }
    }
}
