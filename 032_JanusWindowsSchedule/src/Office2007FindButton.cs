/*
 * Implements a small owner-drawn button that cannot take focus and moves the owning schedule to
 * its next or previous appointment when clicked. The direction comes from the button type given at
 * construction. Mouse enter and leave toggle a hover flag that repaints the control. Every paint
 * is handed to the schedule's color object, which receives the button itself and can read its
 * hover state, compact flag and inner bounds, so SetCompact needs to run before any paint that
 * relies on those bounds.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System;

namespace Janus.Windows.Schedule
{
    internal class Office2007FindButton : Control
    {
        private IContainer components;
        internal Schedule schedule;
        internal FindButtonType buttonType;
        internal bool isCompact;
        internal Rectangle innerBounds;
        private bool hovered;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }


        #region Methods

        private void InitializeComponent()
        {
            this.components = new Container();
        }
        #endregion Methods

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the Office2007FindButton class.
        /// </summary>
        public Office2007FindButton(Schedule schedule, String text, FindButtonType buttonType)
        {
            // The style bits are set before BackColor because WinForms rejects a transparent back
            // color unless SupportsTransparentBackColor is already on. UserPaint with
            // AllPaintingInWmPaint routes all drawing, background included, through OnPaint, and
            // that drawing is double-buffered.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            InitializeComponent();

            BackColor = Color.Transparent;
            Text = text;
            this.schedule = schedule;
            this.buttonType = buttonType;
        }
        #endregion Constructors

        #region Properties

        [Category("Appearance")]
        [Description("Specifies whether the JNSP is in hovered state.")]
        [DefaultValue(false)]
        internal bool Hovered
        {
            get
            {
                return this.hovered;
            }
            set
            {
                // Invalidating only on a real change avoids a repaint for every repeated enter or
                // leave.
                if (this.hovered != value)
                {
                    this.hovered = value;
                    Invalidate();
                }
            }
        }
        #endregion Properties

        #region Event Handling

        #region Protected

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Hovered = false;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Hovered = true;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Releasing any mouse button over the control triggers the search, and any button type
            // other than FindNext searches backward.
            if (this.buttonType == FindButtonType.FindNext)
                this.schedule.FindNextAppointment(true);
            else
                this.schedule.FindPreviousAppointment(true);
        }

        #region Office2007FindButton specific

        internal void SetCompact(Graphics graphics, Boolean compact)
        {
            this.isCompact = compact;

            if (compact == false)
            {
                // Non-compact inner bounds drop 32 pixels from the top and 32 from the bottom: a
                // 20x200 client area at the origin gives (0, 32, 20, 136). Compact mode leaves
                // them empty.
                this.innerBounds = new Rectangle(ClientRectangle.Left, ClientRectangle.Top + 32, ClientRectangle.Width,
                                          ClientRectangle.Height - 64);
            }
            else
                this.innerBounds = Rectangle.Empty;

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            this.schedule.GetOffice2007Colors().PaintFindButton(e.Graphics, this);
        }
        #endregion Office2007FindButton specific

        #endregion Protected

        #endregion Event Handling
    }
}
