/*
 * The ribbon's mouse input. A press, release, move or double click is offered in turn to the
 * title bar (bfz), the quick access toolbar when it sits below the ribbon (bem), the tab row (bek)
 * and the tab content (bel); the first part that takes it ends the chain. The public mouse events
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
            get { return bem != null && QuickAccessPosition == QuickAccessPosition.BelowRibbon; }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A click ends keyboard navigation: the keyboard focus item is cleared first.
            this.a((LayoutItem)null);
            Point point = new Point(e.X, e.Y);
            bool taken = e.Button == MouseButtons.Right ? bfz.HandleRightButtonDown(point) : bfz.HandleMouseDown(point);
            if (taken)
            {
                return;
            }
            base.OnMouseDown(e);
            if (QuickAccessBelow && bem.FormMouseDown(point, e.Button))
            {
                return;
            }
            if (bek.OnMouseDown(e))
            {
                return;
            }
            bel.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Point point = new Point(e.X, e.Y);
            if (bfz.HandleMouseUp(point, e.Button))
            {
                return;
            }
            if (QuickAccessBelow && bem.FormMouseUp(point, e.Button))
            {
                return;
            }
            if (bek.OnMouseUp(e))
            {
                return;
            }
            bel.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            Point point = new Point(e.X, e.Y);
            if (bfz.HandleMouseMove(point))
            {
                bek.OnMouseLeave();
                bel.OnMouseLeave();
                return;
            }
            base.OnMouseMove(e);
            if (QuickAccessBelow && bem.FormMouseMove(point))
            {
                return;
            }
            if (bek.OnMouseMove(point))
            {
                bel.OnMouseLeave();
                return;
            }
            bel.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            bfz.ClearButtonStates();
            if (bem != null)
            {
                bem.SetItemUnderMouse(null);
            }
            bek.OnMouseLeave();
            bel.OnMouseLeave();
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            // EventArgs carries no position, so the cursor position is read.
            Point point = PointToClient(Cursor.Position);
            if (bfz.HandleDoubleClick(point))
            {
                return;
            }
            bek.OnDoubleClick(point);
        }
    }
}
