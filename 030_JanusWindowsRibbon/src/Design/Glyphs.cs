/*
 * Draws small red arrow markers in the designer's adorner layer. A DropArrowGlyph stores a
 * rectangle relative to an owner control. Each Bounds query shifts that rectangle by the control's
 * position in the adorner window, so the marker follows the control. Paint draws a solid triangle
 * with a short stem from fixed pixel offsets inside those bounds, pointing in the chosen
 * direction. DropArrowBehavior is an empty Behavior passed to each glyph and adds nothing of its
 * own.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Drawing.Drawing2D;

namespace Janus.Windows.Ribbon.Design
{
    internal class DropArrowGlyph:Glyph
    {
        private BehaviorService behaviorService;
        /// <summary>
        /// Marker rectangle in the owner control's coordinates, not in adorner-window coordinates.
        /// </summary>
        Rectangle bounds;
        JNSD owner;
        ArrowDirection arrowDirection;

        public DropArrowGlyph(BehaviorService behaviorSvc, JNSD owner, Rectangle bounds, ArrowDirection arrowDirection)
            : base(new DropArrowBehavior())
        {
            this.behaviorService = behaviorSvc;
            this.bounds = bounds;
            this.owner = owner;
            this.arrowDirection = arrowDirection;
        }
        public override Rectangle Bounds
        {
            get
            {
                // This is recomputed on every call so the marker tracks the control; for example,
                // stored bounds at (10,5) on a control whose origin maps to (200,100) give a glyph
                // at (210,105).
                Point point = this.behaviorService.ControlToAdornerWindow(owner.Control);
                return new Rectangle(point.X + this.bounds.X, point.Y + this.bounds.Y, this.bounds.Width, this.bounds.Height);
            }
        }     
        /// <summary>
        /// Returning null means the glyph claims no hit area, so the mouse over a marker reaches
        /// whatever lies beneath it.
        /// </summary>
        public override Cursor GetHitTest(Point p) { return null; }
        public override void Paint(PaintEventArgs pe)
        {
            // An empty or negative rectangle draws nothing. Otherwise the drawing needs about a 10
            // by 10 area, since the offsets below reach 9 pixels from an edge.
            if (this.bounds.Width > 0 && this.bounds.Height > 0)
            {
                Pen pen = new Pen(Color.Red);
                Rectangle bounds = this.Bounds;
                int i = 0;
                switch (arrowDirection)
                {
                    case ArrowDirection.Down:
                        // Down arrow: four stem rows at x+3..x+6 from the top, then rows 4 to 8
                        // narrow from 10 pixels wide (x+0..x+9) to 2 (x+4..x+5), so the tip is at
                        // the bottom.
                        for (i = 0; i < 4; i++)
                        {
                            pe.Graphics.DrawLine(pen, bounds.X + 3, bounds.Top + i, bounds.X + 6, bounds.Top + i);
                        }
                        pe.Graphics.DrawLine(pen, bounds.X + 0, bounds.Y + 4, bounds.X + 9, bounds.Top + 4);
                        pe.Graphics.DrawLine(pen, bounds.X + 1, bounds.Y + 5, bounds.X + 8, bounds.Top + 5);
                        pe.Graphics.DrawLine(pen, bounds.X + 2, bounds.Y + 6, bounds.X + 7, bounds.Top + 6);
                        pe.Graphics.DrawLine(pen, bounds.X + 3, bounds.Y + 7, bounds.X + 6, bounds.Top + 7);
                        pe.Graphics.DrawLine(pen, bounds.X + 4, bounds.Y + 8, bounds.X + 5, bounds.Top + 8);
                        break;
                    case ArrowDirection.Up:
                        // The Up arrow mirrors Down from the bottom edge: stem rows run from
                        // Height-1 to Height-4, and the head narrows upward from Height-5 to
                        // Height-9.
                        for (i = 1; i < 5; i++)
                        {
                            pe.Graphics.DrawLine(pen, bounds.X + 3, bounds.Y + bounds.Height - i, bounds.X + 6, bounds.Y + bounds.Height - i);
                        }
                        pe.Graphics.DrawLine(pen, bounds.X + 0, bounds.Y + bounds.Height - 5, bounds.X + 9, bounds.Y + bounds.Height - 5);
                        pe.Graphics.DrawLine(pen, bounds.X + 1, bounds.Y + bounds.Height - 6, bounds.X + 8, bounds.Y + bounds.Height - 6);
                        pe.Graphics.DrawLine(pen, bounds.X + 2, bounds.Y + bounds.Height - 7, bounds.X + 7, bounds.Y + bounds.Height - 7);
                        pe.Graphics.DrawLine(pen, bounds.X + 3, bounds.Y + bounds.Height - 8, bounds.X + 6, bounds.Y + bounds.Height - 8);
                        pe.Graphics.DrawLine(pen, bounds.X + 4, bounds.Y + bounds.Height - 9, bounds.X + 5, bounds.Y + bounds.Height - 9);
                        break;

                    case ArrowDirection.Right:
                        // Right arrow: vertical stem lines at x+1..x+4 spanning y+3..y+6, then
                        // columns 4 to 8 shrink from y+0..y+9 to y+4..y+5, so the tip points
                        // right.
                        for (i = 1; i < 5; i++)
                        {
                            pe.Graphics.DrawLine(pen, bounds.X + i, bounds.Y + 3, bounds.X + i, bounds.Y + 6);
                        }
                        pe.Graphics.DrawLine(pen, bounds.X + 4, bounds.Y + 0, bounds.X + 4, bounds.Y + 9);
                        pe.Graphics.DrawLine(pen, bounds.X + 5, bounds.Y + 1, bounds.X + 5, bounds.Y + 8);
                        pe.Graphics.DrawLine(pen, bounds.X + 6, bounds.Y + 2, bounds.X + 6, bounds.Y + 7);
                        pe.Graphics.DrawLine(pen, bounds.X + 7, bounds.Y + 3, bounds.X + 7, bounds.Y + 6);
                        pe.Graphics.DrawLine(pen, bounds.X + 8, bounds.Y + 4, bounds.X + 8, bounds.Y + 5);
                        break;

                    case ArrowDirection.Left:
                        // The Left arrow mirrors Right from the right edge, using Width minus the
                        // same offsets.
                        for (i = 1; i < 5; i++)
                        {
                            pe.Graphics.DrawLine(pen, bounds.X + bounds.Width - i, bounds.Y + 3, bounds.X + bounds.Width - i, bounds.Y + 6);
                        }
                        pe.Graphics.DrawLine(pen, bounds.X + bounds.Width - 5, bounds.Y + 0, bounds.X + bounds.Width - 5, bounds.Y + 9);
                        pe.Graphics.DrawLine(pen, bounds.X + bounds.Width - 6, bounds.Y + 1, bounds.X + bounds.Width - 6, bounds.Y + 8);
                        pe.Graphics.DrawLine(pen, bounds.X + bounds.Width - 7, bounds.Y + 2, bounds.X + bounds.Width - 7, bounds.Y + 7);
                        pe.Graphics.DrawLine(pen, bounds.X + bounds.Width - 8, bounds.Y + 3, bounds.X + bounds.Width - 8, bounds.Y + 6);
                        pe.Graphics.DrawLine(pen, bounds.X + bounds.Width - 9, bounds.Y + 4, bounds.X + bounds.Width - 9, bounds.Y + 5);
                        break;
                }
                pen.Dispose();
            }
        }
    }

    /// <summary>
    /// Passed to every DropArrowGlyph through the base constructor; it overrides nothing, so the
    /// base Behavior handling applies.
    /// </summary>
    internal class DropArrowBehavior:Behavior
    {
        public DropArrowBehavior()
        {
        }
    }
}
