/*
 * Hosts a vertical scroll bar and, inside a panel, a horizontal one, and places them within the
 * border of a control. Whatever space is left becomes ClientArea. Each bar is shown according to
 * the ScrollBars mode and the VerticalScrollNeeded and HorizontalScrollNeeded flags. Layout reruns
 * on resize, right-to-left changes, and changes to the border style, mode or those flags. Results
 * reach overriding types through the empty virtual hooks OnClientResize and OnScrollBarScroll. One
 * UIControlAppearance is shared by both bars and sets the panel's color.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI
{
    /// <summary>
    /// Provides a surface with a vertical and a horizontal scroll bar.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced), ToolboxItem(false)]
    internal class ScrollSurface : System.Windows.Forms.Control, Janus.Windows.EditControls.IControlAppearanceOwner
    {
        /// <summary>
        /// Lives inside hScrollPanel rather than in Controls. When the vertical bar shows, this bar
        /// is narrowed and the panel's color fills the corner beside it.
        /// </summary>
        private Janus.Windows.EditControls.ScrollBarControl hScrollBar;
        internal Panel hScrollPanel;
        private Janus.Windows.EditControls.ScrollBarControl vScrollBar;
        private BorderStyle borderStyle = BorderStyle.SunkenLight3D;
        private Rectangle clientArea;
        /// <summary>
        /// Results of the last layout, as opposed to the "needed" inputs below.
        /// </summary>
        private bool hScrollVisible = false;
        private bool vScrollVisible = false;
        /// <summary>
        /// Recomputed by UpdateBorderWidth before every use, so it reflects the current style and
        /// theme.
        /// </summary>
        internal int borderWidth = 0;
        private bool useThemes = true;
        private bool vScrollNeeded = false;
        private bool hScrollNeeded = false;
        private Janus.Windows.EditControls.ScrollBars scrollBars = Janus.Windows.EditControls.ScrollBars.Automatic;
        /// <summary>
        /// Shared with both scroll bars; SetControlsLayout replaces it in all three places.
        /// </summary>
        internal Janus.Windows.EditControls.UIControlAppearance controlsLayout;
        private bool navigatorEnabled = false;
        private Color flatBorderColor = SystemColors.WindowFrame;
        /// <summary>
        /// Created lazily by FlatBorderPen and dropped whenever the color or system colors change.
        /// </summary>
        private Pen flatBorderPen = null;

        /// <summary>
        /// InitializeComponents must run before UpdateLayout, since LayoutScrollBars does nothing
        /// while hScrollPanel is null.
        /// </summary>
        internal ScrollSurface()
        {
            InitializeBackColor();
            InitializeComponents();
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ContainerControl, true);
            UpdateLayout();
        }


        /// <summary>
        /// Each child control, including the scroll bars and panel, is taken out of the tab order.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.TabStop = false;
        }

        private void InitializeBackColor()
        {
            this.BackColor = SystemColors.Window;
        }

        /// <summary>
        /// Invalidate(true) also repaints the child bars, which draw with the same appearance.
        /// </summary>
        void Janus.Windows.EditControls.IControlAppearanceOwner.OnControlStyleChanged()
        {
            hScrollPanel.BackColor = this.controlsLayout.ControlColor;
            this.Invalidate(true);
        }

        /// <summary>
        /// Both bars start hidden. LayoutScrollBars decides what is actually visible.
        /// </summary>
        private void InitializeComponents()
        {
            this.controlsLayout = new Janus.Windows.EditControls.UIControlAppearance(this);
            this.vScrollBar = new Janus.Windows.EditControls.ScrollBarControl(Janus.Windows.EditControls.ScrollBarType.Vertical);
            this.vScrollBar.Appearance = this.controlsLayout;
            this.hScrollBar = new Janus.Windows.EditControls.ScrollBarControl(Janus.Windows.EditControls.ScrollBarType.Horizontal);
            this.hScrollBar.Appearance = this.controlsLayout;
            this.hScrollPanel = new System.Windows.Forms.Panel();
            this.hScrollPanel.TabStop = false;

            this.vScrollBar.Visible = false;
            this.vScrollBar.TabStop = false;
            this.vScrollBar.Scroll += new ScrollEventHandler(this.OnVScrollBarScroll);
            this.vScrollBar.ValueChanged += new System.EventHandler(this.OnVScrollBarChanged);

            this.hScrollBar.TabStop = false;
            this.hScrollBar.Scroll += new ScrollEventHandler(this.OnHScrollBarScroll);
            this.hScrollBar.ValueChanged += new System.EventHandler(this.OnHScrollBarChanged);
            this.hScrollPanel.TabStop = false;
            this.hScrollPanel.Resize += new System.EventHandler(this.OnHScrollPanelResize);
            this.hScrollPanel.BackColor = System.Drawing.SystemColors.Control;
            this.hScrollPanel.Visible = false;
            this.BackColor = System.Drawing.SystemColors.Window;

            this.Controls.Add(this.hScrollPanel);
            this.hScrollPanel.Controls.Add(this.hScrollBar);
            this.Controls.Add(this.vScrollBar);
        }

        /// <summary>
        /// Sizes the horizontal bar within its panel. For example, with a panel 300 wide, the
        /// vertical bar showing and VerticalScrollBarWidth at 17, the bar is 283 wide. It sits at x
        /// 0, or at x 17 under right-to-left, which leaves the corner on the vertical bar's side.
        /// </summary>
        private void OnHScrollPanelResize(object sender, System.EventArgs e)
        {
            if (this.RightToLeft == RightToLeft.Yes && this.vScrollVisible)
                this.hScrollBar.Location = new Point(this.hScrollPanel.ClientRectangle.Left + System.Windows.Forms.SystemInformation.VerticalScrollBarWidth, this.hScrollPanel.ClientRectangle.Top);
            else
                this.hScrollBar.Location = new Point(this.hScrollPanel.ClientRectangle.X, this.hScrollPanel.ClientRectangle.Top);

            if (this.vScrollVisible)
                this.hScrollBar.Size = new Size(this.hScrollPanel.ClientRectangle.Width - System.Windows.Forms.SystemInformation.VerticalScrollBarWidth, this.hScrollPanel.ClientRectangle.Height);
            else
                this.hScrollBar.Size = this.hScrollPanel.ClientRectangle.Size;
        }

        /// <summary>
        /// Each bar event reaches OnScrollBarScroll as a code: 0 for a vertical value change, 1 for
        /// the end of a vertical scroll, 2 for a horizontal value change and 3 for the end of a
        /// horizontal scroll.
        /// </summary>
        private void OnVScrollBarChanged(object sender, System.EventArgs e)
        {
            OnScrollBarScroll(0);
        }

        /// <summary>
        /// Only EndScroll is forwarded; intermediate thumb tracking is reported through
        /// ValueChanged.
        /// </summary>
        private void OnVScrollBarScroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.EndScroll)
                OnScrollBarScroll(1);
        }

        private void OnHScrollBarChanged(object sender, System.EventArgs e)
        {
            OnScrollBarScroll(2);
        }

        private void OnHScrollBarScroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.EndScroll)
                OnScrollBarScroll(3);
        }

        public BorderStyle BorderStyle
        {
            get { return borderStyle; }
            // Values outside the enum throw InvalidEnumArgumentException. Setting the current
            // value again does nothing.
            set
            {
                if (!Enum.IsDefined(typeof(BorderStyle), value))
                    throw new InvalidEnumArgumentException();
                if (borderStyle != value)
                {
                    borderStyle = value;
                    UpdateLayout();
                    this.Invalidate();
                }
            }
        }

        public Size ClientAreaSize
        {
            get { return ClientArea.Size; }
            // Sizes the control so the area left inside the border and bars equals the value. With
            // a one-pixel border, 100x50 becomes 102x52. Bars are laid out on that rectangle, then
            // the panel's height and the vertical bar's width are added for whichever ones are
            // visible.
            set
            {
                this.UpdateBorderWidth();
                Size size = new Size(value.Width + this.borderWidth * 2, value.Height + this.borderWidth * 2);
                this.LayoutScrollBars(new Rectangle(0, 0, size.Width, size.Height));
                if (this.hScrollVisible)
                    size.Height += this.hScrollPanel.Height;
                if (this.vScrollVisible)
                    size.Width += this.vScrollBar.Width;
                this.ClientSize = size;
            }
        }

        /// <summary>
        /// Same arithmetic as the ClientAreaSize setter, but it uses visibility from the last
        /// layout and changes nothing.
        /// </summary>
        internal Size GetSizeFromClientAreaSize(Size clientAreaSize)
        {
            this.UpdateBorderWidth();
            Size size = new Size(clientAreaSize.Width + this.borderWidth * 2, clientAreaSize.Height + this.borderWidth * 2);
            if (this.hScrollVisible)
                size.Height += this.hScrollPanel.Height;
            if (this.vScrollVisible)
                size.Width += this.vScrollBar.Width;
            return size;
        }

        /// <summary>
        /// Layout runs before the base raises Resize, so handlers already see the new ClientArea.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            UpdateLayout();
            base.OnResize(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Flat and the light 3D styles give 1 pixel, Raised and Sunken give 2, and any other style
        /// gives 0.
        /// </summary>
        private void UpdateBorderWidth()
        {
            switch (this.borderStyle)
            {
                case BorderStyle.Flat:
                case BorderStyle.RaisedLight3D:
                case BorderStyle.SunkenLight3D:
                    this.borderWidth = 1;
                    break;
                case BorderStyle.Raised:
                case BorderStyle.Sunken:
                    this.borderWidth = 2;
                    break;
                default:
                    this.borderWidth = 0;
                    break;
            }
        
            // When ThemeSupport.d() is true and themes are on, any nonzero border becomes 2.
            if ((this.borderWidth != 0 && this.UseThemes) && Janus.Windows.UI.Internal.ThemeSupport.d())
                this.borderWidth = 2;

        }

        // The border around the surface: the themed text box border when themes are on and active, else
        // the control appearance's pens for the border style.
        internal void DrawBorder(Graphics graphics)
        {
            if (this.borderStyle == BorderStyle.None)
                return;
            if (this.UseThemes && ThemeSupport.d() && System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported)
            {
                ControlPaint.DrawBorder(graphics, base.ClientRectangle,
                    System.Windows.Forms.VisualStyles.VisualStyleInformation.TextControlBorder, ButtonBorderStyle.Solid);
            }
            else
            {
                DrawingHelper.DrawBorders(graphics, this.controlsLayout, base.ClientRectangle, this.borderStyle);
            }
        }

        /// <summary>
        /// Changing it pushes the flag to the bars' Shadowed property and repaints children.
        /// </summary>
        public bool UseThemes
        {
            get { return useThemes; }
            set
            {
                if (useThemes != value)
                {
                    useThemes = value;
                    this.OnThemedAreasChanged();
                    this.Invalidate(true);
                }
            }
        }

        private void UpdateLayout()
        {
            this.LayoutScrollBars(base.ClientRectangle);
        }

        /// <summary>
        /// Main layout pass over a given rectangle. For example, take 200x100, a 2-pixel border,
        /// Automatic mode, both bars needed and both bar sizes at 17. The area becomes (2,2)
        /// 196x96. The vertical bar sits at (181,2) with size 17x79, and the panel at (2,81) with
        /// size 196x17. That leaves a client area of 179x79.
        /// </summary>
        private void LayoutScrollBars(Rectangle bounds)
        {
            if (this.hScrollPanel == null)
                return;

            // Suspending layout batches the bounds changes below into one layout when
            // ResumeLayout(true) runs.
            this.SuspendLayout();
            this.UpdateBorderWidth();
            int vScrollWidth = 0, vScrollHeight = 0, hScrollHeight = 0;
            Rectangle area = bounds;
            area.Inflate(-this.borderWidth, -this.borderWidth);

            switch (this.scrollBars)
            {
                case Janus.Windows.EditControls.ScrollBars.Automatic:
                    this.vScrollVisible = this.vScrollNeeded;
                    break;
                case Janus.Windows.EditControls.ScrollBars.Vertical:
                case Janus.Windows.EditControls.ScrollBars.Both:
                    this.vScrollVisible = true;
                    break;
                default:
                    this.vScrollVisible = false;
                    break;
            }
            // A bar forced visible by the Vertical or Both modes but not needed is shown disabled.
            // A hidden bar stays enabled.
            this.vScrollBar.Enabled = !this.vScrollVisible || this.vScrollNeeded;

            switch (this.scrollBars)
            {
                case Janus.Windows.EditControls.ScrollBars.Automatic:
                    this.hScrollVisible = this.hScrollNeeded;
                    break;
                case Janus.Windows.EditControls.ScrollBars.Horizontal:
                case Janus.Windows.EditControls.ScrollBars.Both:
                    this.hScrollVisible = true;
                    break;
                default:
                    this.hScrollVisible = false;
                    break;
            }
            this.hScrollBar.Enabled = !this.hScrollVisible || this.hScrollNeeded;

            if (this.vScrollVisible)
                vScrollWidth = System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
            if (this.hScrollVisible)
                hScrollHeight = System.Windows.Forms.SystemInformation.HorizontalScrollBarHeight;

            // The vertical bar stops above the horizontal panel, so the two never overlap.
            vScrollHeight = area.Height - hScrollHeight;

            if (this.RightToLeft == RightToLeft.Yes)
                this.vScrollBar.Location = new Point(area.Left, area.Top);
            else
                this.vScrollBar.Location = new Point(area.Right - vScrollWidth, area.Top);

            this.vScrollBar.Size = new Size(vScrollWidth, vScrollHeight);


            // When hidden, the panel keeps its old bounds and is only made invisible.
            if (this.hScrollVisible)
            {
                this.hScrollPanel.Location = new Point(area.Left, area.Bottom - hScrollHeight);
                this.hScrollPanel.Size = new Size(area.Width, hScrollHeight);
            }
            this.hScrollPanel.Visible = this.hScrollVisible;
            if (this.hScrollVisible)
                area.Height = area.Height - this.hScrollPanel.Height;

            // Applies the same mode rule again to decide whether the bar inside the panel is
            // visible.
            switch (this.scrollBars)
            {
                case Janus.Windows.EditControls.ScrollBars.Automatic:
                    this.hScrollVisible = this.hScrollNeeded;
                    break;
                case Janus.Windows.EditControls.ScrollBars.Horizontal:
                case Janus.Windows.EditControls.ScrollBars.Both:
                    this.hScrollVisible = true;
                    break;
                default:
                    this.hScrollVisible = false;
                    break;
            }
            this.hScrollBar.Visible = this.hScrollVisible;

            // Called directly because the panel's Resize does not fire when only the vertical
            // bar's visibility changed.
            this.OnHScrollPanelResize((object)this.hScrollPanel, new EventArgs());

            this.vScrollBar.Visible = this.vScrollVisible;
            if (this.vScrollVisible)
            {
                // Under right-to-left the vertical bar is on the left, so the area starts at its
                // right edge.
                if (this.RightToLeft == RightToLeft.Yes)
                    area.X = this.vScrollBar.Bounds.Right;
                area.Width = area.Width - this.vScrollBar.Width;
            }

            this.ResumeLayout(true);

            // OnClientResize fires only when the resulting area actually differs from the previous
            // one.
            if (!area.Equals(this.clientArea))
            {
                this.clientArea = area;
                this.OnClientResize();
            }
        }


        /// <summary>
        /// Removing and re-adding the panel and the vertical bar moves them to the end of the
        /// Controls collection.
        /// </summary>
        internal void BringScrollBarsToFront()
        {
            this.Controls.Remove(this.hScrollPanel);
            this.Controls.Add(this.hScrollPanel);
            this.Controls.Remove(this.vScrollBar);
            this.Controls.Add(this.vScrollBar);
        }

        public Rectangle ClientArea
        {
            get { return this.clientArea; }
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            this.UpdateLayout();
        }

        protected virtual void OnClientResize()
        {
        }

        /// <summary>
        /// Changing either flag relayouts at once. ScrollByWheel also needs this flag set before it
        /// scrolls.
        /// </summary>
        internal bool VerticalScrollNeeded
        {
            get { return vScrollNeeded; }
            set
            {
                if (this.vScrollNeeded != value)
                {
                    this.vScrollNeeded = value;
                    this.UpdateLayout();
                }
            }
        }

        internal bool HorizontalScrollNeeded
        {
            get { return hScrollNeeded; }
            set
            {
                if (this.hScrollNeeded != value)
                {
                    this.hScrollNeeded = value;
                    this.UpdateLayout();
                }
            }
        }

        /// <summary>
        /// Maximum is set before Value so a larger value is accepted. Any exception is swallowed,
        /// which leaves the later assignments unapplied. A non-positive large change keeps the
        /// previous LargeChange.
        /// </summary>
        internal void SetHorizontalScrollValues(int max, int small, int large, int value)
        {
            try
            {
                this.hScrollBar.Maximum = max;
                this.hScrollBar.SmallChange = small;
                if (large > 0)
                    this.hScrollBar.LargeChange = large;
                this.hScrollBar.Value = value;
            }
            catch { }
        }
        
        internal Janus.Windows.EditControls.ScrollBarControl HorizontalScrollBar
        {
            get { return this.hScrollBar; }
        }

        /// <summary>
        /// Unlike the horizontal version, a non-positive large change sets LargeChange to 1.
        /// </summary>
        internal void SetVerticalScrollValues(int max, int small, int large, int value)
        {
            try
            {
                this.vScrollBar.Maximum = max;
                this.vScrollBar.SmallChange = small;
                if (large > 0)
                    this.vScrollBar.LargeChange = large;
                else
                    this.vScrollBar.LargeChange = 1;
                this.vScrollBar.Value = value;
            }
            catch { }
        }

        internal Janus.Windows.EditControls.ScrollBarControl VerticalScrollBar
        {
            get { return this.vScrollBar; }
        }

        public Janus.Windows.EditControls.ScrollBars ScrollBars
        {
            get { return this.scrollBars; }
            set
            {
                if (this.scrollBars == value)
                    return;

                this.scrollBars = value;
                this.UpdateLayout();
            }
        }

        /// <summary>
        /// Receives the codes 0 to 3 from the bar handlers above. It is empty here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void OnScrollBarScroll(int ScrollCode)
        {
        }

        internal bool NavigatorEnabled
        {
            get { return this.navigatorEnabled; }
            set { this.navigatorEnabled = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void OnNavigatorMoveToRow(int row)
        {
        }

        public Janus.Windows.EditControls.UIControlAppearance ControlsLayout
        {
            get { return this.controlsLayout; }
        }

        /// <summary>
        /// The field is replaced before the try block. If reading ControlColor throws, for example
        /// when the value is null, the bars keep their old appearance.
        /// </summary>
        internal void SetControlsLayout(Janus.Windows.EditControls.UIControlAppearance value)
        {
            this.controlsLayout = value;
            try
            {
                this.hScrollPanel.BackColor = this.controlsLayout.ControlColor;
                this.vScrollBar.Appearance = value;
                this.hScrollBar.Appearance = value;
            }
            catch { }
        }

        /// <summary>
        /// After calling cow() on the appearance, the pen is dropped so it is rebuilt on next use.
        /// </summary>
        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged(e);
            if (this.controlsLayout != null)
            {
                this.controlsLayout.cow();
                this.DisposeFlatBorderPen();
                this.Invalidate();
            }
        }

        public Color FlatBorderColor
        {
            get { return this.flatBorderColor; }
            // A new color disposes the cached pen so FlatBorderPen builds one with that color.
            set
            {
                if (!this.flatBorderColor.Equals(value))
                {
                    this.flatBorderColor = value;
                    this.DisposeFlatBorderPen();
                    this.Invalidate();
                }
            }
        }

        public void ResetFlatBorderColor()
        {
            this.FlatBorderColor = SystemColors.WindowFrame;
        }

        /// <summary>
        /// Used by the designer together with ResetFlatBorderColor; WindowFrame is the default and
        /// is not written.
        /// </summary>
        public bool ShouldSerializeFlatBorderColor()
        {
            return !this.flatBorderColor.Equals(SystemColors.WindowFrame);
        }
        internal void DisposeFlatBorderPen()
        {
            if (this.flatBorderPen != null)
            {
                this.flatBorderPen.Dispose();
                this.flatBorderPen = null;
            }
        }

        /// <summary>
        /// The pen is owned by this control. Callers must not dispose it, because it is reused
        /// until the color changes.
        /// </summary>
        internal Pen FlatBorderPen
        {
            get
            {
                if (this.flatBorderPen == null)
                    this.flatBorderPen = new Pen(this.flatBorderColor);
                return this.flatBorderPen;
            }
        }

        System.Drawing.Pen Janus.Windows.EditControls.IControlAppearanceOwner.FlatBorderPen
        {
            get
            {
                return this.FlatBorderPen;
            }
        }

        protected override void WndProc(ref Message msg)
        {
            // The high word of WParam is the signed wheel delta, 120 per notch. A delta of -240
            // gives -2, and one under 120 in size gives 0, which scrolls nothing. The message is
            // not passed to the base.
            if (msg.Msg == 0x20a)
            {//WM_MOUSEWHEEL
                int scrollvalue = (((int)(long)msg.WParam) >> 16) / 120;
                this.ScrollByWheel(scrollvalue);
            }
            else
                base.WndProc(ref msg);
        }

        /// <summary>
        /// Only the sign matters. Toward the user (negative) adds SmallChange times
        /// MouseWheelScrollLines to Value; with SmallChange 1 and 3 lines that is +3. The other
        /// direction subtracts the same amount.
        /// </summary>
        internal void ScrollByWheel(int scrollvalue)
        {
            if (scrollvalue < 0)
            {
                if (VerticalScrollNeeded)
                    this.vScrollBar.Value = this.vScrollBar.Value + this.vScrollBar.SmallChange * System.Windows.Forms.SystemInformation.MouseWheelScrollLines;
            }
            else if (scrollvalue > 0)
            {
                if (VerticalScrollNeeded)
                    this.vScrollBar.Value = this.vScrollBar.Value - this.vScrollBar.SmallChange * System.Windows.Forms.SystemInformation.MouseWheelScrollLines;
            }
        }

        /// <summary>
        /// Also called from the UseThemes setter; the null checks allow calls before the bars
        /// exist.
        /// </summary>
        protected virtual void OnThemedAreasChanged()
        {
            if (this.vScrollBar != null)
                this.vScrollBar.Shadowed = this.UseThemes;
            if (this.hScrollBar != null)
                this.hScrollBar.Shadowed = this.UseThemes;
        }

        /// <summary>
        /// Redeclared so the designer's ShouldSerializeBackColor and ResetBackColor pair with it,
        /// using Window as the default.
        /// </summary>
        public new Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        public bool ShouldSerializeBackColor()
        {
            return !this.BackColor.Equals(SystemColors.Window);
        }
        public void ResetBackColor()
        {
            this.BackColor = SystemColors.Window;
        }
    }
}
