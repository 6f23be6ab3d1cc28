/*
 * A thin bar between one MDI tab group and the group after it, which lets the user resize the two
 * by dragging. A left mouse down sets screen-coordinate limits and draws a frame over the bar.
 * Mouse moves clamp the cursor to those limits and move the frame through the SplitterRectangle
 * setter. Mouse up turns the frame position into new fixed docked sizes for both groups, keeping
 * their sum, then erases the frame and asks the panel manager to lay out again. The group
 * orientation from the panel manager's tabbed MDI settings picks the Y or X axis in every step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.UI.Dock
{
    [ToolboxItem(false)]
    public class UISplitterMdi : Control
    {
        /// <summary>
        /// The group on the near side of the bar; the mouse handlers take the group at GroupIndex +
        /// 1 in its TabGroups as the far side.
        /// </summary>
        private UIMdiTabGroup tabGroup;

        /// <summary>
        /// Set by a left mouse down and cleared on mouse up; mouse moves only move the frame while
        /// it is set.
        /// </summary>
        private bool isDraging;
        /// <summary>
        /// Screen coordinates that bound the cursor during a drag; only the axis given by the
        /// orientation is read.
        /// </summary>
        private Point minLimit;
        private Point maxLimit;
        /// <summary>
        /// Screen rectangle of the drag frame now on screen, or empty when none is drawn.
        /// </summary>
        private Rectangle splitterRectangle;

        internal UISplitterMdi(UIMdiTabGroup tabGroup)
        {
            this.tabGroup = tabGroup;
            // Not selectable, so clicking the bar does not move focus to it.
            this.SetStyle(ControlStyles.Selectable, false);
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            this.tabGroup.PanelManager.GetDisplayManager().DrawBackground(e.Graphics, this, this.ClientRectangle);
            Pen borderPen = new Pen(this.tabGroup.PanelManager.TabbedMdiSettings.BorderColor);

            // Vertical orientation stacks the groups, so the bar is horizontal and gets border
            // lines on its top and bottom edges. Otherwise the lines go on its left and right
            // edges.
            if (Orientation == MdiGroupOrientation.Vertical)
            {
                e.Graphics.DrawLine(borderPen,
                    this.ClientRectangle.X,
                    this.ClientRectangle.Top,
                    this.ClientRectangle.Right,
                    this.ClientRectangle.Top);

                // Bottom and Right are one past the last pixel, so the -1 keeps the line inside
                // the client area.
                e.Graphics.DrawLine(borderPen,
                    this.ClientRectangle.X,
                    this.ClientRectangle.Bottom - 1,
                    this.ClientRectangle.Right,
                    this.ClientRectangle.Bottom - 1);
            }
            else
            {
                e.Graphics.DrawLine(borderPen,
                    this.ClientRectangle.X,
                    this.ClientRectangle.Y,
                    this.ClientRectangle.X,
                    this.ClientRectangle.Bottom);

                e.Graphics.DrawLine(borderPen,
                    this.ClientRectangle.Right - 1,
                    this.ClientRectangle.Y,
                    this.ClientRectangle.Right - 1,
                    this.ClientRectangle.Bottom);
            }

            // A new pen is made on every paint and released here.
            borderPen.Dispose();
            base.OnPaint(e);
        }

        private MdiGroupOrientation Orientation
        {
            get { return this.tabGroup.PanelManager.TabbedMdiSettings.GroupOrientation; }
        }

        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged(e);
            // Repaints so the background and border pick up the new system colors.
            this.Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.isDraging = true;
                // The starting frame is the bar shrunk by one pixel on each long side, which is
                // the inside of its two border lines. It is then moved to screen coordinates.
                Rectangle limits = this.ClientRectangle;

                if (this.Orientation == MdiGroupOrientation.Vertical)
                {
                    this.minLimit = new Point(0, this.tabGroup.Height + 4);
                    this.minLimit = this.tabGroup.PointToScreen(this.minLimit);
                    UIMdiTabGroup gr2 = (UIMdiTabGroup)this.tabGroup.TabGroups[this.tabGroup.GroupIndex + 1];
                    this.maxLimit = new Point(0, gr2.TabGroupStrip.Bottom - (gr2.Height + 4 + this.Height));
                    this.maxLimit = gr2.PanelManager.PointToScreen(this.maxLimit);
                    limits.Inflate(0, -1);
                }
                else
                {
                    this.minLimit = new Point(this.tabGroup.Height + 4, 0);
                    this.minLimit = this.tabGroup.PointToScreen(this.minLimit);
                    UIMdiTabGroup gr2 = (UIMdiTabGroup)this.tabGroup.TabGroups[this.tabGroup.GroupIndex + 1];
                    this.maxLimit = new Point(gr2.TabGroupStrip.Right - (gr2.Height + 4 + this.Width));
                    this.maxLimit = gr2.PanelManager.PointToScreen(this.maxLimit);
                    limits.Inflate(-1, 0);
                }

                // Converting to screen coordinates makes the frame comparable with Cursor.Position
                // and the limits.
                limits.Location = this.PointToScreen(limits.Location);
                this.SplitterRectangle = limits;
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// The old frame is drawn again before the new one so that the reversible draw erases it.
        /// An equal value draws nothing, so the frame stays visible. Rectangle.Empty only erases.
        /// </summary>
        private Rectangle SplitterRectangle
        {
            get { return this.splitterRectangle; }
            set
            {
                if (this.splitterRectangle != value)
                {
                    if (!this.splitterRectangle.IsEmpty)
                        DrawingUtilities.DrawReversibleFrames(new Rectangle[] { this.splitterRectangle });

                    this.splitterRectangle = value;

                    if (!this.splitterRectangle.IsEmpty)
                        DrawingUtilities.DrawReversibleFrames(new Rectangle[] { this.splitterRectangle });
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.isDraging)
            {
                if (this.Orientation == MdiGroupOrientation.Vertical)
                {
                    // Cursor.Position is in screen coordinates, like the limits.
                    int newY = Cursor.Position.Y;

                    if (newY < this.minLimit.Y)
                        newY = this.minLimit.Y;
                    else if (newY > this.maxLimit.Y)
                        newY = this.maxLimit.Y;

                    // Centres the frame on the cursor. With a bar height of 6, (6 - 2) / 2 = 2, so
                    // the frame's top sits 2 pixels above the clamped cursor.
                    newY -= (this.ClientRectangle.Height - 2) / 2;

                    // Only Y changes; the frame keeps the bar's screen X and its shrunk size.
                    Rectangle r = this.ClientRectangle;
                    r.Inflate(0, -1);
                    r.Location = this.PointToScreen(r.Location);
                    r.Y = newY;
                    this.SplitterRectangle = r;
                }
                else
                {
                    int newX = Cursor.Position.X;

                    if (newX < this.minLimit.X)
                        newX = this.minLimit.X;
                    else if (newX > this.maxLimit.X)
                        newX = this.maxLimit.X;

                    newX -= (this.ClientRectangle.Width - 2) / 2;

                    Rectangle r = this.ClientRectangle;
                    r.Inflate(-1, 0);
                    r.Location = this.PointToScreen(r.Location);
                    r.X = newX;
                    this.SplitterRectangle = r;
                }
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (this.isDraging)
            {
                UIMdiTabGroup tg = (UIMdiTabGroup)this.tabGroup.TabGroups[this.tabGroup.GroupIndex + 1];

                // The group's Location is in its parent's coordinates; it is converted through
                // this bar's Parent so it can be subtracted from the frame's screen position.
                Point p = this.tabGroup.Location;
                p = this.Parent.PointToScreen(p);

                if (Orientation == MdiGroupOrientation.Vertical)
                {
                    // Scales the group's size by how far the frame moved from the group's top.
                    // With FixedDockedHeight 300, Height 200 and newSpace 150, the group gets 225,
                    // and a next group at 100 gets 175, so the total stays 400.
                    int newSpace = this.splitterRectangle.Y - p.Y;

                    float newSpaceFactor = this.tabGroup.FixedDockedHeight *
                        ((float)newSpace / this.tabGroup.Height);

                    float nextSpaceFactor = tg.FixedDockedHeight +
                        (this.tabGroup.FixedDockedHeight - newSpaceFactor);

                    this.tabGroup.FixedDockedHeight = newSpaceFactor;
                    tg.FixedDockedHeight = nextSpaceFactor;
                }
                else
                {
                    // The same scaling as above, along X with dFixedDockedWidth and Width.
                    int newSpace = this.splitterRectangle.X - p.X;

                    float newSpaceFactor = this.tabGroup.dFixedDockedWidth *
                        ((float)newSpace / this.tabGroup.Width);

                    float nextSpaceFactor = tg.dFixedDockedWidth +
                        (this.tabGroup.dFixedDockedWidth - newSpaceFactor);

                    this.tabGroup.dFixedDockedWidth = newSpaceFactor;
                    tg.dFixedDockedWidth = nextSpaceFactor;
                }

                // The frame is erased before the flag clears, so a later move cannot leave a frame
                // on screen.
                this.SplitterRectangle = Rectangle.Empty;
                this.isDraging = false;

                // The new sizes only take effect in this layout pass.
                this.tabGroup.PanelManager.OnLayout();
            }

            base.OnMouseUp(e);
        }

        public override Cursor Cursor
        {
            // Returns HSplit for a horizontal bar (vertical orientation) and VSplit otherwise,
            // whatever value was set.
            get
            {
                if (this.tabGroup.PanelManager.TabbedMdiSettings.GroupOrientation == MdiGroupOrientation.Vertical)
                    return Cursors.HSplit;
                else
                    return Cursors.VSplit;
            }
            set
            {
                base.Cursor = value;
            }
        }
    }
}
