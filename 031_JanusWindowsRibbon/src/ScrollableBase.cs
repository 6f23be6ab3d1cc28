/*
 * A container control that draws its own vertical scroll bar and a horizontal scroll bar hosted in
 * a panel, inside an optional border, and reports the area left over as its ClientRectangle.
 * Resizing or changing MinSize sets the show flags through UpdateScrollBarVisibility;
 * ComputeLayout then places the bars, shrinks the inner rectangle, calls OnClientResize when that
 * rectangle changes, and reloads the bar ranges from MinSize, the control size and ScrollPosition.
 * Scroll events from either bar go to OnScrollBarScroll, which copies the bar positions into
 * ScrollPosition and reruns ComputeLayout; virtual hooks let derived controls respond. Appearance
 * properties push visual style, scheme and color settings into both bars and repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    [EditorBrowsable(EditorBrowsableState.Advanced), ToolboxItem(false)]
    public class ScrollableBase : ContainerControl
    {
        /// <summary>
        /// Sits inside scrollBarPanel rather than directly on the control, so the panel's Resize
        /// handler is what sizes it.
        /// </summary>
        private StyledScrollBar hScrollBar;

        /// <summary>
        /// Strip along the bottom edge that hosts hScrollBar; ComputeLayout sizes it to the full
        /// inner width, so when both bars show, the panel's own color fills the corner next to
        /// hScrollBar.
        /// </summary>
        internal Panel scrollBarPanel;

        private StyledScrollBar vScrollBar;

        /// <summary>
        /// Updated from the bars in OnScrollBarScroll and fed back to them as their current values
        /// at the end of ComputeLayout.
        /// </summary>
        private Point formScrollPosition;

        /// <summary>
        /// Cached inner area after removing the border and any visible bars; returned by the hiding
        /// ClientRectangle property and compared in ComputeLayout to decide whether OnClientResize
        /// fires.
        /// </summary>
        private Rectangle clientRectangle;

        /// <summary>
        /// Copied from the show flags in ComputeLayout, so it lags behind them until the next
        /// layout pass.
        /// </summary>
        private bool horizontalBarVisible;

        private bool verticalBarVisible;

        /// <summary>
        /// Starts at -1 and is only overwritten by StoreHorizontalScrollValue.
        /// </summary>
        internal int horizontalScrollValue = -1;

        /// <summary>
        /// Inset applied to every side of the base client area by ComputeLayout and added back
        /// twice per axis in the ClientSize setter.
        /// </summary>
        internal int borderSize;

        private int borderThickness;

        private OfficeScrollBarStyle officeScrollBarStyle;

        private VisualStyle visualStyle;

        private OfficeColorScheme officeColorScheme;

        private Color officeCustomColor;

        private Size minSize;

        /// <summary>
        /// Set by UpdateScrollBarVisibility when MinSize is taller than the control; read by
        /// ComputeLayout and by ScrollByWheel.
        /// </summary>
        private bool showVerticalBar;

        private bool showHorizontalBar;

        /// <summary>
        /// Scroll bars must exist before ComputeLayout runs at the end, because ComputeLayout
        /// returns immediately while scrollBarPanel is still null.
        /// </summary>
        public ScrollableBase()
        {
            // UserPaint, OptimizedDoubleBuffer and AllPaintingInWmPaint together make painting
            // happen in double-buffered OnPaint, and ResizeRedraw repaints the whole control on
            // every resize.
            this.InitializeBackColor();
            this.InitializeScrollBars();
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ContainerControl, true);
            this.ComputeLayout();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gives internal code the unmodified Windows client area, since ClientRectangle on this
        /// type is hidden and returns the inner rectangle.
        /// </summary>
        internal Rectangle BaseClientRectangle
        {
            get
            {
                return base.ClientRectangle;
            }
        }

        /// <summary>
        /// The setter only stores the point; the bars take it up as their values on the next
        /// ComputeLayout.
        /// </summary>
        public Point ScrollPosition
        {
            get
            {
                return this.formScrollPosition;
            }
            set
            {
                if (this.formScrollPosition != value)
                {
                    this.formScrollPosition = value;
                }
            }
        }

        private void InitializeBackColor()
        {
            this.BackColor = SystemColors.Window;
        }

        /// <summary>
        /// The vertical bar is added straight to the control, while the horizontal bar goes into
        /// scrollBarPanel, whose Resize event relays it. Both bars and the panel have TabStop off
        /// so keyboard focus skips them.
        /// </summary>
        private void InitializeScrollBars()
        {
            this.vScrollBar = new StyledScrollBar(ScrollBarType.Vertical);
            this.hScrollBar = new StyledScrollBar(ScrollBarType.Horizontal);
            this.scrollBarPanel = new Panel();
            this.vScrollBar.Visible = false;
            this.vScrollBar.TabStop = false;
            this.vScrollBar.a(new ScrollEventHandler(this.verticalScroll_Scroll));
            this.vScrollBar.a(new EventHandler(this.verticalScroll_ValueChanged));
            this.hScrollBar.TabStop = false;
            this.hScrollBar.a(new ScrollEventHandler(this.horizontalScroll_Scroll));
            this.hScrollBar.a(new EventHandler(this.horizontalScroll_ValueChanged));
            this.scrollBarPanel.TabStop = false;
            // Resizing the panel, including the explicit call from ComputeLayout, reruns
            // LayoutHorizontalScrollBar.
            this.scrollBarPanel.Resize += new EventHandler(this.scrollBarPanel_Resize);
            // Showing or hiding either bar repaints the control and its children so the freed or
            // covered area is redrawn.
            this.hScrollBar.VisibleChanged += new EventHandler(this.scrollBar_VisibleChanged);
            this.vScrollBar.VisibleChanged += new EventHandler(this.scrollBar_VisibleChanged);
            this.scrollBarPanel.BackColor = SystemColors.Control;
            this.scrollBarPanel.Visible = false;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.scrollBarPanel);
            this.scrollBarPanel.Controls.Add(this.hScrollBar);
            this.Controls.Add(this.vScrollBar);
        }

        private bool IsRightToLeft()
        {
            return this.RightToLeft == RightToLeft.Yes;
        }

        private void scrollBarPanel_Resize(object sender, EventArgs e)
        {
            this.LayoutHorizontalScrollBar();
        }

        /// <summary>
        /// In right-to-left layout the vertical bar sits on the left, so hScrollBar starts
        /// VerticalScrollBarWidth in from the panel's left edge; otherwise it starts at the panel
        /// origin. Example: panel 300 wide, vertical bar 16 wide and visible, gives hScrollBar
        /// width 284, at X 16 in right-to-left and X 0 otherwise.
        /// </summary>
        private void LayoutHorizontalScrollBar()
        {
            if (this.IsRightToLeft() && this.verticalBarVisible)
            {
                this.hScrollBar.Location = new Point(this.scrollBarPanel.ClientRectangle.Left + this.VerticalScrollBarWidth, this.scrollBarPanel.ClientRectangle.Top);
            }
            else
            {
                this.hScrollBar.Location = new Point(this.scrollBarPanel.ClientRectangle.X, this.scrollBarPanel.ClientRectangle.Top);
            }
            if (this.verticalBarVisible)
            {
                this.hScrollBar.Size = new Size(this.scrollBarPanel.ClientRectangle.Width - this.VerticalScrollBarWidth, this.scrollBarPanel.ClientRectangle.Height);
                return;
            }
            this.hScrollBar.Size = this.scrollBarPanel.ClientRectangle.Size;
        }

        /// <summary>
        /// Each bar handler passes its own fixed code to OnScrollBarScroll: value changes send 0
        /// (vertical) or 7 (horizontal), thumb dragging sends 1 or 8.
        /// </summary>
        protected void verticalScroll_ValueChanged(object sender, EventArgs e)
        {
            this.OnScrollBarScroll(0);
        }

        protected internal virtual void OnVerticalScroll(ScrollEventType eventType)
        {
        }

        protected internal virtual void OnHorizontalScroll(ScrollEventType eventType)
        {
        }

        protected internal virtual void OnScrollFindNext(EventArgs e)
        {
        }

        protected internal virtual void OnScrollFindPrevious(EventArgs e)
        {
        }

        /// <summary>
        /// During ThumbTrack the position is pushed through OnScrollBarScroll at once, and every
        /// scroll type is also forwarded to the OnVerticalScroll hook.
        /// </summary>
        protected void verticalScroll_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.ThumbTrack)
            {
                this.OnScrollBarScroll(1);
            }
            this.OnVerticalScroll(e.Type);
        }

        internal void StoreHorizontalScrollValue(object sender, EventArgs e)
        {
            this.horizontalScrollValue = this.hScrollBar.k();
        }

        protected void horizontalScroll_ValueChanged(object sender, EventArgs e)
        {
            this.OnScrollBarScroll(7);
        }

        protected void horizontalScroll_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.ThumbTrack)
            {
                this.OnScrollBarScroll(8);
            }
            this.OnHorizontalScroll(e.Type);
        }

        private void scrollBar_VisibleChanged(object sender, EventArgs e)
        {
            this.Invalidate(true);
        }

        /// <summary>
        /// Forward to the virtual find hooks; these two handlers are not attached to any bar within
        /// this class.
        /// </summary>
        protected void horizontalScroll_ScrollFindNext(object sender, EventArgs e)
        {
            this.OnScrollFindNext(e);
        }

        protected void horizontalScroll_ScrollFindPrevious(object sender, EventArgs e)
        {
            this.OnScrollFindPrevious(e);
        }

        /// <summary>
        /// The getter returns the inner rectangle's size, excluding border and bars. The setter
        /// works backwards to the outer client size: 200x100 with borderSize 1 becomes 202x102,
        /// then 202x118 when the 16-high bar panel is visible, then 218x118 when a 16-wide vertical
        /// bar is also visible.
        /// </summary>
        public Size ClientSize
        {
            get
            {
                return this.ClientRectangle.Size;
            }
            set
            {
                Size size = new Size(value.Width + this.borderSize * 2, value.Height + this.borderSize * 2);
                if (this.horizontalBarVisible)
                {
                    size.Height += this.scrollBarPanel.Height;
                }
                if (this.verticalBarVisible)
                {
                    size.Width += this.vScrollBar.Width;
                }
                base.ClientSize = size;
            }
        }

        /// <summary>
        /// Same arithmetic as the ClientSize setter, returning the outer size instead of applying
        /// it.
        /// </summary>
        internal Size GetSizeFromClientSize(Size clientSize)
        {
            Size result = new Size(clientSize.Width + this.borderSize * 2, clientSize.Height + this.borderSize * 2);
            if (this.horizontalBarVisible)
            {
                result.Height += this.scrollBarPanel.Height;
            }
            if (this.verticalBarVisible)
            {
                result.Width += this.vScrollBar.Width;
            }
            return result;
        }

        internal void PaintBorder(Graphics g, Rectangle bounds)
        {
        }

        /// <summary>
        /// Changing the value reruns ComputeLayout, though the inset that layout applies comes from
        /// borderSize.
        /// </summary>
        internal int BorderThickness
        {
            get
            {
                return this.borderThickness;
            }
            set
            {
                if (this.borderThickness != value)
                {
                    this.borderThickness = value;
                    this.ComputeLayout();
                }
            }
        }

        /// <summary>
        /// Under the Office2010 style an odd system height is rounded down to even: 17 becomes 16
        /// because 17 % 2 is 1; an even height is kept.
        /// </summary>
        internal int HorizontalScrollBarHeight
        {
            get
            {
                int num = SystemInformation.HorizontalScrollBarHeight;
                if (this.VisualStyle == VisualStyle.Office2010)
                {
                    num -= SystemInformation.HorizontalScrollBarHeight % 2;
                }
                return num;
            }
        }

        internal int VerticalScrollBarWidth
        {
            get
            {
                int num = SystemInformation.VerticalScrollBarWidth;
                if (this.VisualStyle == VisualStyle.Office2010)
                {
                    num -= SystemInformation.VerticalScrollBarWidth % 2;
                }
                return num;
            }
        }

        /// <summary>
        /// Recomputes bar visibility, bar bounds, the inner rectangle and bar ranges in one pass;
        /// it is reached from resize, MinSize, visual style, scroll bar style, right-to-left and
        /// scroll changes.
        /// </summary>
        protected virtual void ComputeLayout()
        {
            // scrollBarPanel is null until InitializeScrollBars runs, so any call before that
            // returns without doing layout.
            if (this.scrollBarPanel == null)
            {
                return;
            }
            // Layout is suspended while child bounds are set one by one and resumed with a forced
            // layout once all are placed.
            this.SuspendLayout();
            int num = 0;
            int num2 = 0;
            int num3 = 0;
            Rectangle rect = base.ClientRectangle;
            rect.Inflate(-this.borderSize, -this.borderSize);
            this.verticalBarVisible = this.showVerticalBar;
            this.horizontalBarVisible = this.showHorizontalBar;
            this.vScrollBar.Enabled = (!this.verticalBarVisible || this.showVerticalBar);
            this.hScrollBar.Enabled = (!this.horizontalBarVisible || this.showHorizontalBar);
            this.vScrollBar.a(this.OfficeColorScheme);
            this.vScrollBar.a(this.OfficeCustomColor);
            this.hScrollBar.a(this.OfficeColorScheme);
            this.hScrollBar.a(this.OfficeCustomColor);
            if (this.verticalBarVisible)
            {
                num = this.VerticalScrollBarWidth;
            }
            if (this.horizontalBarVisible)
            {
                num3 = this.HorizontalScrollBarHeight;
            }
            // The vertical bar is moved down 2 pixels and made 2 shorter, and also stops above the
            // horizontal bar. Example: inner height 200 with a 16-high horizontal bar gives a
            // vertical bar height of 182.
            num2 = rect.Height - num3 - 2;
            // In right-to-left layout the vertical bar goes on the left edge of the inner
            // rectangle; otherwise its width is subtracted from the right edge.
            if (this.IsRightToLeft())
            {
                this.vScrollBar.Location = new Point(rect.Location.X, rect.Location.Y + 2);
            }
            else
            {
                this.vScrollBar.Location = new Point(rect.Right - num, rect.Top + 2);
            }
            // The bar is always sized, with width 0 when hidden, so stale bounds never linger.
            this.vScrollBar.Size = new Size(num, num2);
            if (this.horizontalBarVisible)
            {
                this.scrollBarPanel.Location = new Point(rect.Left, rect.Bottom - num3);
                this.scrollBarPanel.Size = new Size(rect.Width, num3);
            }
            this.scrollBarPanel.Visible = this.horizontalBarVisible;
            if (this.horizontalBarVisible)
            {
                // The inner rectangle loses the bar height at the bottom, then loses the vertical
                // bar width either on the left (by moving X past the bar) or on the right.
                // Example: 300x200, both bars 16 thick, left-to-right, gives 284x184 at the
                // origin.
                rect.Height -= this.HorizontalScrollBarHeight;
            }
            if (this.showHorizontalBar)
            {
                this.horizontalBarVisible = true;
            }
            else
            {
                this.horizontalBarVisible = false;
            }
            this.hScrollBar.Visible = this.horizontalBarVisible;
            // Called directly because the panel's Resize event does not fire when its size is
            // unchanged, yet hScrollBar still has to follow a change in vertical bar visibility.
            this.scrollBarPanel_Resize(this.scrollBarPanel, new EventArgs());
            this.vScrollBar.Visible = this.verticalBarVisible;
            if (this.verticalBarVisible)
            {
                if (this.IsRightToLeft())
                {
                    rect.X = this.vScrollBar.Bounds.Right;
                }
                else
                {
                    rect.Width -= this.VerticalScrollBarWidth;
                }
            }
            this.ResumeLayout(true);
            if (!rect.Equals(this.clientRectangle))
            {
                this.clientRectangle = rect;
                this.OnClientResize();
            }
            // Scroll range runs from 0 to the larger of MinSize and the current size on each axis,
            // with the current size as the large change and ScrollPosition as the value. Example:
            // MinSize height 600, Height 400, gives vertical range 0 to 600, large change 400.
            Size minSize = this.MinSize;
            int num4 = Math.Max(minSize.Height, this.Height);
            int num5 = Math.Max(this.MinSize.Width, this.Width);
            this.vScrollBar.e(5);
            this.hScrollBar.e(5);
            this.SetVerticalScrollBar(0, num4, this.Height, this.ScrollPosition.Y);
            this.SetHorizontalScrollBar(0, num5, this.Width, this.ScrollPosition.X);
        }

        /// <summary>
        /// Changing the style is pushed to both bars before the layout pass and repaint.
        /// </summary>
        [DefaultValue(OfficeScrollBarStyle.Dark), Description("Represents the style of the scrollbar when the VisualStyle of the control is Office2010")]
        public OfficeScrollBarStyle OfficeScrollBarStyle
        {
            get
            {
                return this.officeScrollBarStyle;
            }
            set
            {
                if (this.officeScrollBarStyle != value)
                {
                    this.officeScrollBarStyle = value;
                    if (this.HorizontalScrollBar != null)
                    {
                        this.HorizontalScrollBar.a(this.OfficeScrollBarStyle);
                    }
                    if (this.VerticalScrollBar != null)
                    {
                        this.VerticalScrollBar.a(this.OfficeScrollBarStyle);
                    }
                    this.ComputeLayout();
                    this.Invalidate(true);
                }
            }
        }

        [Category("Appearance"), Description("Specifies the the appearance for the control.")]
        public VisualStyle VisualStyle
        {
            get
            {
                return this.visualStyle;
            }
            set
            {
                if (this.visualStyle != value)
                {
                    this.visualStyle = value;
                    this.OnVisualStyleChanged();
                }
            }
        }

        /// <summary>
        /// Both bars get the new style before ComputeLayout, because the bar dimensions used in
        /// layout depend on whether the style is Office2010.
        /// </summary>
        protected virtual void OnVisualStyleChanged()
        {
            this.HorizontalScrollBar.a(this.VisualStyle);
            this.VerticalScrollBar.a(this.VisualStyle);
            this.ComputeLayout();
            this.Invalidate(true);
        }

        [Localizable(false), DefaultValue(OfficeColorScheme.Default), Description("Specifies the color scheme used when VisualStyle of the control is Office2007 or Office2010.")]
        public OfficeColorScheme OfficeColorScheme
        {
            get
            {
                return this.officeColorScheme;
            }
            // Undefined enum values throw InvalidEnumArgumentException before the equality check,
            // so they are rejected even when a no-op.
            set
            {
                if (!Enum.IsDefined(typeof(OfficeColorScheme), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value != this.officeColorScheme)
                {
                    this.officeColorScheme = value;
                    this.OnColorSchemeChanged();
                }
            }
        }

        [Description("Represents the base color used to paint the control when the OfficeColorScheme property is set to Custom.")]
        public Color OfficeCustomColor
        {
            get
            {
                return this.officeCustomColor;
            }
            set
            {
                if (this.officeCustomColor != value)
                {
                    this.officeCustomColor = value;
                    this.OnColorSchemeChanged();
                }
            }
        }

        /// <summary>
        /// Legacy property kept for compatibility; both accessors convert through RibbonUtilities
        /// to and from OfficeColorScheme, so the two always agree.
        /// </summary>
        [Description("Specifies the color scheme used when VisualStyle of the control is Office2007."), Localizable(false), Browsable(false), EditorBrowsable(EditorBrowsableState.Never), Obsolete("Office2007ColorScheme was replaced by OfficeColorScheme")]
        public Office2007ColorScheme Office2007ColorScheme
        {
            get
            {
                return Janus.Windows.Ribbon.RibbonUtilities.ConvertToOffice2007OfficeColorScheme(this.OfficeColorScheme);
            }
            set
            {
                this.OfficeColorScheme = Janus.Windows.Ribbon.RibbonUtilities.ConvertOfficeColorScheme(value);
            }
        }

        /// <summary>
        /// Returns false so the designer never writes the legacy property; the value is persisted
        /// through OfficeColorScheme instead.
        /// </summary>
        [Obsolete, EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOffice2007ColorScheme()
        {
            return false;
        }

        [Obsolete, EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetOffice2007ColorScheme()
        {
            this.OfficeColorScheme = Janus.Windows.Ribbon.OfficeColorScheme.Default;
        }

        /// <summary>
        /// Legacy alias that reads and writes OfficeCustomColor directly.
        /// </summary>
        [Obsolete("Office2007CustomColor was replaced by OfficeCustomColor"), Description("Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom."), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public Color Office2007CustomColor
        {
            get
            {
                return this.OfficeCustomColor;
            }
            set
            {
                this.OfficeCustomColor = value;
            }
        }

        [Obsolete, EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOffice2007CustomColor()
        {
            return false;
        }

        [Obsolete, EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetOffice2007CustomColor()
        {
            this.ResetOfficeCustomColor();
        }

        /// <summary>
        /// The designer writes OfficeCustomColor only when it is not Color.Empty, which is also
        /// what ResetOfficeCustomColor restores.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOfficeCustomColor()
        {
            return !this.officeCustomColor.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetOfficeCustomColor()
        {
            this.OfficeCustomColor = Color.Empty;
        }

        /// <summary>
        /// Pushes scheme and custom color to both bars and repaints; no layout pass, since colors
        /// do not change sizes.
        /// </summary>
        private void OnColorSchemeChanged()
        {
            this.vScrollBar.a(this.OfficeColorScheme);
            this.vScrollBar.a(this.OfficeCustomColor);
            this.hScrollBar.a(this.OfficeColorScheme);
            this.hScrollBar.a(this.OfficeCustomColor);
            this.Invalidate(true);
        }

        /// <summary>
        /// Hides the base property with the inner rectangle computed by ComputeLayout, so derived
        /// painting and hit testing see the area inside the border and bars; BaseClientRectangle
        /// still reaches the base value.
        /// </summary>
        public new Rectangle ClientRectangle
        {
            get
            {
                return this.clientRectangle;
            }
        }

        /// <summary>
        /// The setter reruns ComputeLayout because right-to-left decides which side the vertical
        /// bar and the horizontal bar offset go to.
        /// </summary>
        public override RightToLeft RightToLeft
        {
            get
            {
                return base.RightToLeft;
            }
            set
            {
                base.RightToLeft = value;
                this.ComputeLayout();
            }
        }

        /// <summary>
        /// Called by ComputeLayout only when the inner rectangle actually changes.
        /// </summary>
        protected virtual void OnClientResize()
        {
        }

        /// <summary>
        /// Drives scroll bar visibility: a change reruns UpdateScrollBarVisibility and therefore
        /// ComputeLayout.
        /// </summary>
        public Size MinSize
        {
            get
            {
                return this.minSize;
            }
            set
            {
                if (this.minSize != value)
                {
                    this.minSize = value;
                    this.UpdateScrollBarVisibility();
                }
            }
        }

        /// <summary>
        /// The setter only stores the flag; the bar appears or hides on the next ComputeLayout.
        /// </summary>
        internal bool ShowVerticalScrollBar
        {
            get
            {
                return this.showVerticalBar;
            }
            set
            {
                if (this.showVerticalBar != value)
                {
                    this.showVerticalBar = value;
                }
            }
        }

        internal bool ShowHorizontalScrollBar
        {
            get
            {
                return this.showHorizontalBar;
            }
            set
            {
                if (this.showHorizontalBar != value)
                {
                    this.showHorizontalBar = value;
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.UpdateScrollBarVisibility();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            this.ScrollByWheel(e.Delta);
        }

        /// <summary>
        /// Only acts while the vertical bar is shown. A negative delta passes k plus l times
        /// MouseWheelScrollLines to d, a positive one the same with minus: k 40, l 5 and 3 lines
        /// gives 55 or 25. A zero delta does nothing.
        /// </summary>
        internal void ScrollByWheel(int delta)
        {
            if (delta < 0)
            {
                if (this.ShowVerticalScrollBar)
                {
                    this.vScrollBar.d(this.vScrollBar.k() + this.vScrollBar.l() * SystemInformation.MouseWheelScrollLines);
                    return;
                }
            }
            else if (delta > 0 && this.ShowVerticalScrollBar)
            {
                this.vScrollBar.d(this.vScrollBar.k() - this.vScrollBar.l() * SystemInformation.MouseWheelScrollLines);
            }
        }

        /// <summary>
        /// A bar is shown only when MinSize exceeds the control size on that axis: MinSize 500x300
        /// on a 400x400 control shows the horizontal bar only. Both flags are set before the single
        /// ComputeLayout call.
        /// </summary>
        private void UpdateScrollBarVisibility()
        {
            this.ShowHorizontalScrollBar = this.minSize.Width > this.Width;
            this.ShowVerticalScrollBar = this.minSize.Height > this.Height;
            this.ComputeLayout();
        }

        /// <summary>
        /// Any exception raised by these bar calls is caught and the method returns normally. A
        /// non-positive largeChange is not passed on here, unlike the vertical version.
        /// </summary>
        internal void SetHorizontalScrollBar(int minimum, int maximum, int largeChange, int value)
        {
            try
            {
                this.hScrollBar.b(minimum);
                this.hScrollBar.c(maximum);
                if (largeChange > 0)
                {
                    this.hScrollBar.a(largeChange);
                }
                this.hScrollBar.d(value);
            }
            catch
            {
            }
        }

        internal StyledScrollBar HorizontalScrollBar
        {
            get
            {
                return this.hScrollBar;
            }
        }

        /// <summary>
        /// A non-positive largeChange is replaced by 1 before being passed to the bar; exceptions
        /// from the bar calls are caught.
        /// </summary>
        internal void SetVerticalScrollBar(int minimum, int maximum, int largeChange, int value)
        {
            try
            {
                this.vScrollBar.b(minimum);
                this.vScrollBar.c(maximum);
                if (largeChange > 0)
                {
                    this.vScrollBar.a(largeChange);
                }
                else
                {
                    this.vScrollBar.a(1);
                }
                this.vScrollBar.d(value);
            }
            catch
            {
            }
        }

        internal StyledScrollBar VerticalScrollBar
        {
            get
            {
                return this.vScrollBar;
            }
        }

        /// <summary>
        /// Reads both bars at once so ScrollPosition always holds the current pair, then relays
        /// out, which feeds that position back to the bars as their values.
        /// </summary>
        protected virtual void OnScrollBarScroll(int ScrollCode)
        {
            this.ScrollPosition = new Point(this.hScrollBar.k(), this.vScrollBar.k());
            this.ComputeLayout();
        }
    }
}
