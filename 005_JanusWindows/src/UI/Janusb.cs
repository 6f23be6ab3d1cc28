/*
 * Hosts a vertical scroll bar and a horizontal scroll bar inside a border, and works out the
 * rectangle left over for content. The horizontal bar sits in a panel (axf), while the vertical
 * bar is a direct child. Every layout pass first recomputes the border thickness l. Layout runs
 * again when the scroll mode, either "needs scroll" flag, the size or the right-to-left setting
 * changes. Subclasses are told through o() when the content rectangle changes, and through a(int)
 * when a bar scrolls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.EditControls;
using Janus.Windows.UI.Internal;
using ScrollBars = Janus.Windows.EditControls.ScrollBars;

namespace Janus.Windows.UI
{
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [ToolboxItem(false)]
    internal class Janusb : Control, Januse
    {
        /// <summary>
        /// Scroll event codes passed to a(int): 0 and 2 when the vertical and horizontal values
        /// change, 1 and 3 when a vertical or horizontal scroll ends.
        /// </summary>
        internal const int axa = 0;
        internal const int axb = 1;
        internal const int axc = 2;
        internal const int axd = 3;
        private Janusd horizontalScrollBar;
        /// <summary>
        /// Strip that holds the horizontal scroll bar. It spans the full inner width, so when both
        /// bars show it also fills the corner square under the vertical bar.
        /// </summary>
        internal Panel axf;
        private Janusd verticalScrollBar;
        /// <summary>
        /// Inner rectangle left after the border and visible bars are removed; changes to it
        /// trigger o().
        /// </summary>
        private Rectangle contentBounds;
        /// <summary>
        /// Border thickness in pixels (0, 1 or 2), set by UpdateBorderWidth and applied on every
        /// side.
        /// </summary>
        internal int l;
        internal UIControlAppearance axm;
        private BorderStyle borderStyle;
        private bool horizontalScrollVisible;
        private bool verticalScrollVisible;
        private bool useVisualStyles;
        /// <summary>
        /// Whether content actually overflows, as opposed to verticalScrollVisible, which is
        /// whether the bar is shown.
        /// </summary>
        private bool needsVerticalScroll;
        private bool needsHorizontalScroll;
        private ScrollBars scrollBars;
        private bool scrollFlag;
        private Color borderColor;
        private Pen borderPen;

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Each child added here, including the scroll bars and their panel, is kept out of the
            // tab order.
            e.Control.TabStop = false;
        }

        private void ApplyDefaultBackColor()
        {
            a(SystemColors.Window);
        }

        /// <summary>
        /// Refreshes the panel colour from the shared appearance and repaints all children.
        /// </summary>
        void Januse.a()
        {
            axf.BackColor = axm.ControlColor;
            Invalidate(true);
        }

        /// <summary>
        /// Both bars share one appearance object (axm). The vertical bar is added straight to this
        /// control, the horizontal one inside axf. Until this runs, axf is null and
        /// LayoutScrollBars does nothing.
        /// </summary>
        private void InitializeScrollBars()
        {
            axm = new UIControlAppearance(this);
            verticalScrollBar = new Janusd(Janusi.a);
            verticalScrollBar.x = axm;
            horizontalScrollBar = new Janusd(Janusi.b);
            horizontalScrollBar.x = axm;
            axf = new Panel();
            axf.TabStop = false;
            verticalScrollBar.Visible = false;
            verticalScrollBar.TabStop = false;
            verticalScrollBar.b(new ScrollEventHandler(VerticalScrollBar_Scroll));
            verticalScrollBar.b(new EventHandler(VerticalScrollBar_ValueChanged));
            horizontalScrollBar.TabStop = false;
            horizontalScrollBar.b(new ScrollEventHandler(HorizontalScrollBar_Scroll));
            horizontalScrollBar.b(new EventHandler(HorizontalScrollBar_ValueChanged));
            axf.TabStop = false;
            axf.Resize += HorizontalPanel_Resize;
            axf.BackColor = SystemColors.Control;
            axf.Visible = false;
            a(SystemColors.Window);
            Controls.Add(axf);
            axf.Controls.Add(horizontalScrollBar);
            Controls.Add(verticalScrollBar);
        }

        /// <summary>
        /// When the vertical bar shows, the horizontal bar is shortened by its width to leave the
        /// corner square. In right-to-left mode that gap is on the left, so the bar is shifted
        /// right. Example: panel 200 wide, vertical width 17 gives a bar 183 wide at x 0, or at x
        /// 17 in right-to-left.
        /// </summary>
        private void HorizontalPanel_Resize(object sender, EventArgs e)
        {
            if (RightToLeft == RightToLeft.Yes && verticalScrollVisible)
                horizontalScrollBar.Location = new Point(axf.ClientRectangle.Left + SystemInformation.VerticalScrollBarWidth,
                    axf.ClientRectangle.Top);
            else
                horizontalScrollBar.Location = new Point(axf.ClientRectangle.X, axf.ClientRectangle.Top);
            if (verticalScrollVisible)
                horizontalScrollBar.Size = new Size(axf.ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth,
                    axf.ClientRectangle.Height);
            else horizontalScrollBar.Size = axf.ClientRectangle.Size;
        }

        private void VerticalScrollBar_ValueChanged(object sender, EventArgs e)
        {
            a(0);
        }

        /// <summary>
        /// Only the end of a scroll gesture is reported here; each intermediate value arrives
        /// through ValueChanged.
        /// </summary>
        private void VerticalScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.EndScroll) a(1);
        }

        private void HorizontalScrollBar_ValueChanged(object sender, EventArgs e)
        {
            a(2);
        }

        private void HorizontalScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.EndScroll) a(3);
        }

        public BorderStyle u()
        {
            return borderStyle;
        }

        public Size s()
        {
            return ad().Size;
        }

        /// <summary>
        /// Sizes the control so the content area matches value. It adds the border on both sides,
        /// lays out against that rectangle so bar visibility is current, then adds bar thickness.
        /// Example: content 100x50 with l=2 gives 104x54, and with both bars 17 thick, a ClientSize
        /// of 121x71.
        /// </summary>
        public void a(Size value)
        {
            UpdateBorderWidth();
            Size size = new Size(value.Width + l * 2, value.Height + l * 2);
            LayoutScrollBars(new Rectangle(0, 0, size.Width, size.Height));
            if (horizontalScrollVisible) size.Height = size.Height + axf.Height;
            if (verticalScrollVisible) size.Width = size.Width + verticalScrollBar.Width;
            ClientSize = size;
        }

        /// <summary>
        /// Same size computation as a(Size), but without a layout pass, so it relies on the bar
        /// visibility left by the last layout.
        /// </summary>
        internal Size b(Size value)
        {
            UpdateBorderWidth();
            var size = new Size(value.Width + l * 2, value.Height + l * 2);
            if (horizontalScrollVisible) size.Height = size.Height + axf.Height;
            if (verticalScrollVisible) size.Width = size.Width + verticalScrollBar.Width;
            return size;
        }

        protected override void OnResize(EventArgs e)
        {
            LayoutScrollBars();
            base.OnResize(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }

        private void UpdateBorderWidth()
        {
            switch (borderStyle)
            {
                case BorderStyle.Flat:
                case BorderStyle.RaisedLight3D:
                case BorderStyle.SunkenLight3D:
                    l = 1;
                    break;
                case BorderStyle.Raised:
                case BorderStyle.Sunken:
                    l = 2;
                    break;
                default:
                    l = 0;
                    break;
            }

            // With visual styles on and ThemeSupport.d() true, every non-zero border becomes 2
            // pixels; a zero border stays zero.
            if (l != 0 && p() && ThemeSupport.d()) l = 2;
        }

        /// <summary>
        /// The themed path draws only when borderStyle is not the enum's zero value. Otherwise
        /// Janusf.a draws using the appearance and the border style.
        /// </summary>
        internal void a(Graphics graphics, ThemeSupport theme)
        {
            if (p() && theme != null)
            {
                if (borderStyle != 0)
                    ThemeSupport.a(graphics, ClientRectangle, true, true);
            }
            else
            {
                Janusf.a(graphics, axm, ClientRectangle, borderStyle);
            }
        }

        public bool p()
        {
            return useVisualStyles;
        }

        /// <summary>
        /// Pushes the new setting to both bars through ac(), then repaints children; setting the
        /// same value does nothing.
        /// </summary>
        public void f(bool value)
        {
            if (useVisualStyles != value)
            {
                useVisualStyles = value;
                ac();
                Invalidate(true);
            }
        }

        private void LayoutScrollBars()
        {
            LayoutScrollBars(ClientRectangle);
        }

        /// <summary>
        /// Insets bounds by l and decides each bar's visibility from the scroll mode. The
        /// horizontal panel is placed at the bottom and the vertical bar along the side. The
        /// content rectangle shrinks by what is visible, and o() runs only if that rectangle
        /// differs from the stored one.
        /// </summary>
        private void LayoutScrollBars(Rectangle bounds)
        {
            if (axf == null) return;
            SuspendLayout();
            UpdateBorderWidth();
            var verticalWidth = 0;
            var verticalHeight = 0;
            var horizontalHeight = 0;
            var rectangle = bounds;
            rectangle.Inflate(-l, -l);
            switch (scrollBars)
            {
                case ScrollBars.Automatic:
                    verticalScrollVisible = needsVerticalScroll;
                    break;
                case ScrollBars.Vertical:
                case ScrollBars.Both:
                    verticalScrollVisible = true;
                    break;
                default:
                    verticalScrollVisible = false;
                    break;
            }

            // A bar forced visible by Vertical or Both but not needed is shown disabled. Example:
            // Vertical with no overflow gives visible and disabled; Automatic with no overflow
            // gives hidden and enabled.
            verticalScrollBar.Enabled = !verticalScrollVisible || needsVerticalScroll;
            switch (scrollBars)
            {
                case ScrollBars.Automatic:
                    horizontalScrollVisible = needsHorizontalScroll;
                    break;
                case ScrollBars.Horizontal:
                case ScrollBars.Both:
                    horizontalScrollVisible = true;
                    break;
                default:
                    horizontalScrollVisible = false;
                    break;
            }

            horizontalScrollBar.Enabled = !horizontalScrollVisible || needsHorizontalScroll;
            if (verticalScrollVisible)
                verticalWidth = SystemInformation.VerticalScrollBarWidth;
            if (horizontalScrollVisible) horizontalHeight = SystemInformation.HorizontalScrollBarHeight;
            // Example: inner height 100 with a 17-pixel horizontal bar leaves the vertical bar 83
            // tall, so it stops above the panel.
            verticalHeight = rectangle.Height - horizontalHeight;
            // In right-to-left mode the vertical bar goes on the left edge of the inner rectangle.
            if (RightToLeft == RightToLeft.Yes)
                verticalScrollBar.Location = rectangle.Location;
            else
                verticalScrollBar.Location = new Point(rectangle.Right - verticalWidth, rectangle.Top);
            verticalScrollBar.Size = new Size(verticalWidth, verticalHeight);
            if (horizontalScrollVisible)
            {
                axf.Location = new Point(rectangle.Left, rectangle.Bottom - horizontalHeight);
                axf.Size = new Size(rectangle.Width, horizontalHeight);
            }

            axf.Visible = horizontalScrollVisible;
            if (horizontalScrollVisible) rectangle.Height = rectangle.Height - axf.Height;
            switch (scrollBars)
            {
                case ScrollBars.Automatic:
                    horizontalScrollVisible = needsHorizontalScroll;
                    break;
                case ScrollBars.Horizontal:
                case ScrollBars.Both:
                    horizontalScrollVisible = true;
                    break;
                default:
                    horizontalScrollVisible = false;
                    break;
            }

            horizontalScrollBar.Visible = horizontalScrollVisible;
            // Called directly because the panel size may not change while vertical visibility
            // does, and the bar's width and offset depend on that.
            HorizontalPanel_Resize(axf, new EventArgs());
            verticalScrollBar.Visible = verticalScrollVisible;
            if (verticalScrollVisible)
            {
                // In right-to-left mode the content's left edge moves to the vertical bar's right
                // edge.
                if (RightToLeft == RightToLeft.Yes)
                    rectangle.X = verticalScrollBar.Bounds.Right;
                else
                    rectangle.Width = rectangle.Width - verticalScrollBar.Width;
            }

            // Layout resumes before the comparison, so o() sees children already in their new
            // places.
            ResumeLayout(true);
            if (!rectangle.Equals(contentBounds))
            {
                contentBounds = rectangle;
                o();
            }
        }

        /// <summary>
        /// Removing and re-adding moves the panel and vertical bar to the end of the Controls
        /// collection, after any children added since. Re-adding also runs OnControlAdded again.
        /// </summary>
        internal void n()
        {
            Controls.Remove(axf);
            Controls.Add(axf);
            Controls.Remove(verticalScrollBar);
            Controls.Add(verticalScrollBar);
        }

        public Rectangle ad()
        {
            return contentBounds;
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            LayoutScrollBars();
        }

        /// <summary>
        /// Hook called by LayoutScrollBars only when the content rectangle changes; the base
        /// version does nothing.
        /// </summary>
        protected virtual void o()
        {
        }

        internal bool af()
        {
            return needsVerticalScroll;
        }

        /// <summary>
        /// Relays out only when the flag actually changes; h(bool) and e(bool) share this pattern.
        /// </summary>
        internal void h(bool value)
        {
            if (needsVerticalScroll == value) return;
            needsVerticalScroll = value;
            LayoutScrollBars();
        }

        internal bool ah()
        {
            return needsHorizontalScroll;
        }

        internal void e(bool value)
        {
            if (needsHorizontalScroll == value) return;
            needsHorizontalScroll = value;
            LayoutScrollBars();
        }

        /// <summary>
        /// Passes minimum, maximum, largeChange and value to the horizontal bar's g, f, d and e, in
        /// that order. A non-positive largeChange skips d. Any exception is swallowed, leaving
        /// calls made before it in effect.
        /// </summary>
        internal void a(int minimum, int maximum, int largeChange, int value)
        {
            try
            {
                horizontalScrollBar.g(minimum);
                horizontalScrollBar.f(maximum);
                if (largeChange > 0) horizontalScrollBar.d(largeChange);
                horizontalScrollBar.e(value);
            }
            catch
            {
            }
        }

        internal Janusd q()
        {
            return horizontalScrollBar;
        }

        internal void b(int minimum, int maximum, int largeChange, int value)
        {
            try
            {
                verticalScrollBar.g(minimum);
                verticalScrollBar.f(maximum);
                // Unlike the horizontal version, a non-positive largeChange is replaced by 1
                // instead of skipped.
                if (largeChange > 0)
                    verticalScrollBar.d(largeChange);
                else
                    verticalScrollBar.d(1);
                verticalScrollBar.e(value);
            }
            catch
            {
            }
        }

        internal Janusd aa()
        {
            return verticalScrollBar;
        }

        public ScrollBars w()
        {
            return scrollBars;
        }

        /// <summary>
        /// Setting the same mode again does not trigger a layout.
        /// </summary>
        public void a(ScrollBars value)
        {
            if (scrollBars == value) return;
            scrollBars = value;
            LayoutScrollBars();
        }

        /// <summary>
        /// Receives the codes 0 to 3 from the scroll bar handlers; the base version does nothing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void a(int scrollEvent)
        {
        }

        /// <summary>
        /// scrollFlag is only stored and returned here.
        /// </summary>
        internal bool x()
        {
            return scrollFlag;
        }

        internal void g(bool value)
        {
            scrollFlag = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void g(int value)
        {
        }

        public UIControlAppearance y()
        {
            return axm;
        }

        /// <summary>
        /// axm is replaced before the try, so if a later assignment throws, the exception is
        /// swallowed and the bars may keep the old appearance.
        /// </summary>
        internal void a(UIControlAppearance appearance)
        {
            axm = appearance;
            try
            {
                axf.BackColor = axm.ControlColor;
                verticalScrollBar.x = appearance;
                horizontalScrollBar.x = appearance;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does nothing before the appearance exists. Otherwise it drops the cached pen so the next
        /// v() builds a new one.
        /// </summary>
        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged(e);
            if (axm == null) return;
            axm.w();
            r();
            Invalidate();
        }

        public Color ai()
        {
            return borderColor;
        }

        /// <summary>
        /// Changing the colour disposes the cached pen, so v() recreates it with the new colour.
        /// </summary>
        public void b(Color value)
        {
            if (!borderColor.Equals(value))
            {
                borderColor = value;
                r();
                Invalidate();
            }
        }

        public void ag()
        {
            b(SystemColors.WindowFrame);
        }

        /// <summary>
        /// True when the border colour differs from WindowFrame, the value ag() restores.
        /// </summary>
        public bool ab()
        {
            return !borderColor.Equals(SystemColors.WindowFrame);
        }

        internal void r()
        {
            if (borderPen == null) return;
            borderPen.Dispose();
            borderPen = null;
        }

        /// <summary>
        /// Creates the pen lazily and returns the same instance until r() disposes it.
        /// </summary>
        internal Pen v()
        {
            if (borderPen == null) borderPen = new Pen(borderColor);
            return borderPen;
        }

        Pen Januse.a()
        {
            return v();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            h(e.Delta);
        }

        /// <summary>
        /// Only the sign of delta matters: -120 and -240 move the same distance. The new value is
        /// k() plus or minus h() times the system wheel-lines setting, applied only when af()
        /// reports vertical overflow. Negative delta adds, positive subtracts.
        /// </summary>
        internal void h(int delta)
        {
            if (delta < 0)
            {
                if (af()) verticalScrollBar.e(verticalScrollBar.k() + verticalScrollBar.h()*SystemInformation.MouseWheelScrollLines);
            }
            else if (delta > 0 && af())
            {
                verticalScrollBar.e(verticalScrollBar.k() - verticalScrollBar.h()*SystemInformation.MouseWheelScrollLines);
            }
        }

        /// <summary>
        /// The null checks let this run before the scroll bars are created.
        /// </summary>
        protected virtual void ac()
        {
            if (verticalScrollBar != null) verticalScrollBar.b(p());
            if (horizontalScrollBar != null) horizontalScrollBar.b(p());
        }

        public Color ae()
        {
            return BackColor;
        }

        public void a(Color value)
        {
            BackColor = value;
        }

        /// <summary>
        /// True when BackColor differs from Window, the value t() restores.
        /// </summary>
        public bool z()
        {
            return !ae().Equals(SystemColors.Window);
        }

        public void t()
        {
            a(SystemColors.Window);
        }
    }
}
