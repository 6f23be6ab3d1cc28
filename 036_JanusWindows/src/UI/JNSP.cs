/*
 * Hosts a bordered, custom-painted area that lays out its own vertical and horizontal scroll bars
 * and reports the space left for content. UpdateClientArea works out the border inset from the
 * border style, decides which bars show from LayoutScrollBars and the RequireScroll flags, and
 * places the bars. It then stores the rectangle that remains as ClientArea and calls
 * OnClientResize when that rectangle changes. Scroll bar events arrive at OnScrollBarScroll as a
 * numeric code, and mouse wheel input moves the vertical bar. Style, Office colour and appearance
 * settings are pushed down to both bars, which share one appearance object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using Janus.Windows.EditControls;
using Janus.Windows.UI.Internal;
using Janus.Windows.UI.Dock;
using Janus.Windows.UI.CommandBars;
using ScrollBars = Janus.Windows.EditControls.ScrollBars;

namespace Janus.Windows.UI
{
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Advanced), ToolboxItem(false)]
    internal class JNSP : Control, JNSO
    {
        #region JNSP

        /// <summary>
        /// Default border; UpdateBorderSpacing turns it into an inset of 1 pixel, or 2 when visual
        /// styles are enabled.
        /// </summary>
        private BorderStyle borderstyle = BorderStyle.SunkenLight3D;
        /// <summary>
        /// Border inset in pixels on every side, recomputed by UpdateBorderSpacing before each size
        /// calculation.
        /// </summary>
        internal int nBorderDisplace;
        private bool visualStyle = true;
        private VisualStyle style = VisualStyle.Standard;
        private ScrollBars layoutScrollBars = ScrollBars.Automatic;
        private Office2007ColorScheme office2007ColorScheme;
        private Color office2007CustomColor;

        /// <summary>
        /// The vertical bar is a direct child of this control, while the horizontal bar lives
        /// inside the jnspB panel.
        /// </summary>
        private JNSBI jnspV;
        private JNSBI jnspH;
        internal Panel jnspB;
        /// <summary>
        /// Interior left after removing the border and any visible bars; exposed through
        /// ClientArea.
        /// </summary>
        private Rectangle rclient;
        private bool showScrollButtons;
        private bool hasVScroll;
        private bool hasHScroll;
        /// <summary>
        /// Set through RequireScroll; in Automatic mode it decides whether the vertical bar shows,
        /// and it also gates mouse wheel scrolling.
        /// </summary>
        private bool requireScroll;
        private bool requireScrollHorizontal;

        private Color flatBorderColor = Color.Empty;
        private UIControlAppearance uiappearance;

        internal JNSP()
        {
            // The bars must exist before UpdateClientArea runs, because that method returns early
            // while jnspB is still null.
            InitializeComponent();

            InitScrollBars();

            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            SetStyle(ControlStyles.ContainerControl, true);

            UpdateClientArea();
        }

        /// <summary>
        /// Every child, including the scroll bars and their panel, is made a non-tab-stop as it is
        /// added.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.TabStop = false;
        }

        #endregion

        #region Common

        private void InitializeComponent()
        {
            
        }

        /// <summary>
        /// Re-reads the panel colour from the current appearance and repaints this control together
        /// with its children.
        /// </summary>
        void JNSO.OnControlStyleChanged()
        {
            jnspB.BackColor = uiappearance.ControlColor;
            this.Invalidate(true);
        }

        private void InitScrollBars()
        {
            
            // One appearance object is shared by both bars; InnerSetAppearance later replaces it
            // for all three consumers together.
            this.uiappearance = new UIControlAppearance(this);

            // Initialize vertical scroll bar
            jnspV = new JNSBI(ScrollBarType.Vertical);
            jnspV.UIControlAppearance = this.uiappearance;
            // Initialize horizontal scroll bar
            jnspH = new JNSBI(ScrollBarType.Horizontal);
            jnspH.UIControlAppearance = this.uiappearance;
            // Initialize scroll bar container
            jnspB = new Panel();
            // Disable tab stops
            jnspB.TabStop = false;
            jnspV.Visible = false;
            jnspV.TabStop = false;
            // Scroll and ValueChanged bind to different VScroll overloads, selected by their
            // argument types.
            jnspV.Scroll += new System.Windows.Forms.ScrollEventHandler(this.VScroll);
            jnspV.ValueChanged += new EventHandler(this.VScroll);
            jnspH.TabStop = false;
            jnspH.Scroll += new System.Windows.Forms.ScrollEventHandler(this.HScroll);
            jnspH.ValueChanged += new System.EventHandler(this.HScroll);
            jnspB.TabStop = false;
            jnspB.Resize += new EventHandler(this.jnspB_Resize);
            // The panel colour is later replaced by the appearance ControlColor through
            // OnControlStyleChanged or InnerSetAppearance.
            jnspB.BackColor = SystemColors.Control;
            jnspB.Visible = false;
            // Matches the default declared on BackgroundColor, so ShouldSerializeBackgroundColor
            // returns false right after construction.
            BackColor = SystemColors.Window;
            // Add scroll bar container to the control
            this.Controls.Add(jnspB);
            // Add horizontal scroll bar to the container
            jnspB.Controls.Add(jnspH);
            // Add vertical scroll bar to the control
            this.Controls.Add(jnspV);
        }

        /// <summary>
        /// Fits the horizontal bar inside its panel and leaves a square corner where the vertical
        /// bar sits. That corner is on the left in right-to-left layout, because UpdateClientArea
        /// then places the vertical bar at the left edge.
        /// </summary>
        private void jnspB_Resize(object sender, EventArgs e)
        {
            if (RightToLeft == RightToLeft.Yes && hasVScroll)
            {
                jnspH.Location =
                    new Point(jnspB.ClientRectangle.Left + SystemInformation.VerticalScrollBarWidth,
                              jnspB.ClientRectangle.Top);
            }
            else
            {
                jnspH.Location = new Point(jnspB.ClientRectangle.X, jnspB.ClientRectangle.Top);
            }
            if (hasVScroll)
            {
                // Example: a 300 pixel wide panel with a vertical bar of width W gives a
                // horizontal bar 300 - W wide.
                jnspH.Size = new Size(jnspB.ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth,
                                      jnspB.ClientRectangle.Height);
            }
            else
            {
                jnspH.Size = jnspB.ClientRectangle.Size;
            }
        }

        /// <summary>
        /// Scroll codes passed on to OnScrollBarScroll: 0 is a vertical value change, 1 is vertical
        /// thumb tracking, 2 is a horizontal value change, and 3 is horizontal thumb tracking.
        /// </summary>
        private void VScroll(object sender, EventArgs e)
        {
            OnScrollBarScroll(0);
        }
        private void VScroll(object sender, ScrollEventArgs e)
        {
            // Only thumb dragging is reported from the Scroll event; other scroll types are
            // reported through ValueChanged.
            if (e.Type == ScrollEventType.ThumbTrack)
            {
                OnScrollBarScroll(1);
            }
        }
        private void HScroll(object sender, System.EventArgs e)
        {
            OnScrollBarScroll(2);
        }
        private void HScroll(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.ThumbTrack)
            {
                OnScrollBarScroll(3);                
            }
        }

        public BorderStyle BorderStyle
        {
            get
            {
                return borderstyle;
            }
            set
            {
                // Values outside the enum throw before any state changes.
                if (!Enum.IsDefined(typeof (BorderStyle), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (borderstyle != value)
                {
                    borderstyle = value;
                    UpdateClientArea();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The getter returns the content size; the setter grows the control so that the content
        /// area gets the requested size.
        /// </summary>
        public Size JNSize
        {
            get
            {
                return ClientArea.Size;
            }
            set
            {
                // Example: with a Sunken border and no visual styles the inset is 2, so a
                // requested 100x50 becomes 104x54, plus jnspB.Height when the horizontal bar shows
                // and jnspV.Width when the vertical bar shows.
                UpdateBorderSpacing();
                Size size = new Size(value.Width + nBorderDisplace * 2, value.Height + nBorderDisplace * 2);
                // Lays out against the proposed outer size first so that the bar flags and panel
                // height read below are current.
                UpdateClientArea(new Rectangle(0, 0, size.Width, size.Height));
                if (hasHScroll)
                {
                    size.Height += jnspB.Height;
                }
                if (hasVScroll)
                {
                    size.Width += jnspV.Width;
                }
                // Setting ClientSize raises OnResize, which runs the layout again with the real
                // rectangle.
                ClientSize = size;
            }
        }

        /// <summary>
        /// Same size arithmetic as the JNSize setter, but without a layout pass, so it relies on
        /// the bar flags and bar sizes from the last layout.
        /// </summary>
        internal Size GetControlSize(Size size)
        {
            UpdateBorderSpacing();
            Size size2 = new Size(size.Width + nBorderDisplace * 2, size.Height + nBorderDisplace * 2);
            if (hasHScroll)
            {
                size2.Height += jnspB.Height;
            }
            if (hasVScroll)
            {
                size2.Width += jnspV.Width;
            }
            return size2;
        }

        protected override void OnResize(EventArgs e)
        {
            UpdateClientArea();
            base.OnResize(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Maps the border style to an inset: 1 for Flat and the light 3D styles, 2 for Raised and
        /// Sunken, and 0 otherwise.
        /// </summary>
        private void UpdateBorderSpacing()
        {
            switch (borderstyle)
            {
                case BorderStyle.Flat:
                case BorderStyle.RaisedLight3D:
                case BorderStyle.SunkenLight3D:
                    {
                        nBorderDisplace = 1;
                        break;
                    }
                case BorderStyle.Raised:
                case BorderStyle.Sunken:
                    {
                        nBorderDisplace = 2;
                        break;
                    }
                default:
                    {
                        nBorderDisplace = 0;
                        break;
                    }
            }
            // A themed frame is always 2 pixels, so a Flat border becomes 2 when visual styles are
            // active; no border stays at 0.
            if (nBorderDisplace != 0 && VisualStyle && VisualStyleSupport.IsVisualStyleEnabled())
            {
                nBorderDisplace = 2;
            }
        }

        /// <summary>
        /// With visual styles on and a non-null z, a themed text box frame is drawn only when there
        /// is a border. Without either, the border is painted from the appearance and the
        /// appearance cache is then cleared.
        /// </summary>
        internal void OnPaint(Graphics g, VisualStyleSupport z)
        {
            if (VisualStyle && z != null)
            {
                if (borderstyle != BorderStyle.None)
                {
                    VisualStyleSupport.DrawTextBox(g, ClientRectangle, true, true);
                    return;
                }
            }
            else
            {
                JNSCB.PaintBorder(g, uiappearance, ClientRectangle, borderstyle);
                uiappearance.InvalidateCache();
            }
        }

        public bool VisualStyle
        {
            get
            {
                return visualStyle;
            }
            set
            {
                if (visualStyle != value)
                {
                    visualStyle = value;
                    OnVisualStyleChanged();
                    Invalidate(true);
                }
            }
        }

        internal VisualStyle Style
        {
            get
            {
                return style;
            }
            set
            {
                // Values outside the enum throw; only a real change reaches the bars through
                // OnVisualStyleChanged.
                if (!Enum.IsDefined(typeof (VisualStyle), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (style != value)
                {
                    style = value;
                    OnVisualStyleChanged();
                }
            }
        }

        internal Office2007ColorScheme OfficeColors
        {
            get
            {
                return office2007ColorScheme;
            }
            set
            {
                if (!Enum.IsDefined(typeof (Office2007ColorScheme), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value != office2007ColorScheme)
                {
                    office2007ColorScheme = value;
                    OnVisualStyleChanged();
                }
            }
        }

        internal Color OfficeCustomColor
        {
            get
            {
                return office2007CustomColor;
            }
            set
            {
                if (office2007CustomColor != value)
                {
                    office2007CustomColor = value;
                    OnVisualStyleChanged();
                }
            }
        }

        #endregion

        #region Client Area
        /// <exclude/>
        private void UpdateClientArea()
        {
            this.UpdateClientArea(this.ClientRectangle);
        }

        /// <exclude/>
        private void UpdateClientArea(Rectangle rectangle)
        {
            // Returns without doing anything until InitScrollBars has created the panel, so resize
            // calls that come earlier do nothing.
            if (jnspB == null)
            {
                return;
            }
            SuspendLayout();
            UpdateBorderSpacing();
            int width = 0;
            int height = 0;
            int horizontalWidth = 0;
            Rectangle client = rectangle;
            // Example: a 200x100 rectangle with an inset of 2 becomes (2,2,196,96) before any bar
            // space is taken off.
            client.Inflate(-nBorderDisplace, -nBorderDisplace);
            switch (layoutScrollBars)
            {
                case ScrollBars.Automatic:
                    hasVScroll = requireScroll;
                    break;
                case ScrollBars.Vertical:
                case ScrollBars.Both:
                    hasVScroll = true;
                    break;
                default:
                    hasVScroll = false;
                    break;
            }
            // A bar that is forced on while no scrolling is needed shows up disabled. Example:
            // Vertical mode with requireScroll false shows the bar with Enabled false.
            jnspV.Enabled = (!hasVScroll || requireScroll);
            switch (layoutScrollBars)
            {
                case ScrollBars.Automatic:
                    hasHScroll = requireScrollHorizontal;
                    break;
                case ScrollBars.Horizontal:
                case ScrollBars.Both:
                    hasHScroll = true;
                    break;
                default:
                    hasHScroll = false;
                    break;
            }
            jnspH.Enabled = (!hasHScroll || requireScrollHorizontal);

            if (hasVScroll)
            {
                width = SystemInformation.VerticalScrollBarWidth;
            }
            if (hasHScroll)
            {
                horizontalWidth = SystemInformation.HorizontalScrollBarHeight;
            }
            // The vertical bar stops above the horizontal strip. Continuing the example with bar
            // sizes W and H, the vertical bar is W by 96 - H.
            height = client.Height - horizontalWidth;
            if (RightToLeft == RightToLeft.Yes)
            {
                jnspV.Location = new Point(client.Left, client.Top);
            }
            else
            {
                // Left-to-right layout puts the vertical bar at the right inner edge, at x = 198 -
                // W in the example; right-to-left layout puts it at the left inner edge.
                jnspV.Location = new Point(client.Right - width, client.Top);
            }

            jnspV.Size = new Size(width, height);
            if (hasHScroll)
            {
                // The panel spans the full inner width at the bottom, at (2, 98 - H) and 196 by H
                // in the example; the horizontal bar inside it is shortened by jnspB_Resize.
                jnspB.Location = new Point(client.Left, client.Bottom - horizontalWidth);
                jnspB.Size = new Size(client.Width, horizontalWidth);
            }
            jnspB.Visible = hasHScroll;
            if (hasHScroll)
            {
                client.Height = client.Height - jnspB.Height;
            }
            switch (layoutScrollBars)
            {
                case ScrollBars.Automatic:
                    hasHScroll = requireScrollHorizontal;
                    break;
                case ScrollBars.Horizontal:
                case ScrollBars.Both:
                    hasHScroll = true;
                    break;
                default:
                    hasHScroll = false;
                    break;
            }

            jnspH.Visible = hasHScroll;

            // Called directly because a change in the vertical bar may not change the panel size,
            // and then no Resize event would fire to refit the horizontal bar.
            jnspB_Resize(jnspB, new EventArgs());
            jnspV.Visible = hasVScroll;
            if (hasVScroll)
            {
                if (RightToLeft == RightToLeft.Yes)
                {
                    // In right-to-left layout the content begins just past the right edge of the
                    // vertical bar, which sits on the left.
                    client.X = jnspV.Bounds.Right;
                }
                client.Width = client.Width - jnspV.Width;
            }
            ResumeLayout(true);
            // OnClientResize is raised only when the interior actually changes, so a repeated
            // layout with the same result notifies no one.
            if (!client.Equals(rclient))
            {
                rclient = client;
                OnClientResize();
            }
        }

        /// <summary>
        /// Removing and re-adding moves the panel, then the vertical bar, to the end of the
        /// Controls collection, in that order.
        /// </summary>
        internal void BringInnerControlsToFront()
        {
            Controls.Remove(jnspB);
            Controls.Add(jnspB);
            Controls.Remove(jnspV);
            Controls.Add(jnspV);            
        }

        public Rectangle ClientArea
        {
            get
            {
                return rclient;
            }
        }

        /// <summary>
        /// The bar side and the client offset depend on RightToLeft, so the layout is redone after
        /// it changes.
        /// </summary>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            UpdateClientArea();
        }

        /// <summary>
        /// Override point for subclasses; called with the new interior already stored in
        /// ClientArea.
        /// </summary>
        protected virtual void OnClientResize()
        {
        }
        #endregion

        #region Scrollbars

        #region Properties

        internal bool RequireScroll
        {
            get
            {
                return requireScroll;
            }
            // Only a change triggers a new layout, which in Automatic mode can show or hide the
            // vertical bar.
            set
            {
                if (requireScroll == value)
                {
                    return ;
                }
                requireScroll = value;
                UpdateClientArea();
            }
        }

        internal bool RequireScrollHorizontal
        {
            get
            {
                return requireScrollHorizontal;
            }
            set
            {
                if (requireScrollHorizontal == value)
                {
                    return ;
                }
                requireScrollHorizontal = value;
                UpdateClientArea();
            }
        }

        /// <summary>
        /// nPos becomes SmallChange and nTrackPos becomes LargeChange. A non-positive nPage leaves
        /// the current Page as it is, and an exception from any assignment is discarded, which
        /// skips the assignments after it.
        /// </summary>
        internal void InitHScrollBar(int nPos, int nTrackPos, int nPage, int nValue)
        {
            try
            {
                jnspH.SmallChange = nPos;
                jnspH.LargeChange = nTrackPos;
                if (nPage > 0)
                {
                    jnspH.Page = nPage;
                }
                jnspH.Value = nValue;
            }
            catch(Exception)
            {
            }
        }

        internal JNSBI HorizontalScrollBar
        {
            get
            {
                return jnspH; 
            }
        }

        internal void InitVScrollBar(int nPos, int nTrackPos, int nPage, int nValue)
        {
            try
            {
                jnspV.SmallChange = nPos;
                jnspV.LargeChange = nTrackPos;
                if (nPage > 0)
                {
                    jnspV.Page = nPage;
                }
                else
                {
                    // Unlike the horizontal version, a non-positive page falls back to 1 instead
                    // of keeping the previous Page.
                    jnspV.Page = 1;
                }
                jnspV.Value = nValue;
            }
            catch (Exception)
            {
            }
        }

        internal JNSBI VerticalScrollBar
        {
            get
            {
                return jnspV;
            }
        }

        /// <summary>
        /// Automatic shows each bar only when its Require flag is set; Vertical, Horizontal and
        /// Both force the named bars on; any other value hides both.
        /// </summary>
        public ScrollBars LayoutScrollBars
        {
            get
            {
                return layoutScrollBars;
            }
            set
            {
                if (layoutScrollBars == value)
                {
                    return ;
                }
                layoutScrollBars = value;
                UpdateClientArea();
            }
        }

        /// <summary>
        /// Empty hook that subclasses override to react to the codes described at VScroll.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void OnScrollBarScroll(int ScrollCode)
        {
        }

        internal bool ShowScrollButtons
        {
            get
            {
                return showScrollButtons;
            }
            set
            {
                showScrollButtons = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void OnNavigatorMoveToRow(int row)
        {
        }
        #endregion
        #endregion

        #region Appearance information
        
        public UIControlAppearance InnerAppearance
        {
            get
            {                
                return this.uiappearance;
            }
            
        }

        /// <summary>
        /// Replaces the shared appearance and pushes it to the panel colour and both bars; an
        /// exception during that push is discarded.
        /// </summary>
        internal void InnerSetAppearance(UIControlAppearance value)
        {
            this.uiappearance = value;
            try
            {
                this.jnspB.BackColor = this.uiappearance.ControlColor;
                this.jnspV.UIControlAppearance = value;
                this.jnspH.UIControlAppearance = value;
            }
            catch (Exception)
            {
            }
        }
        
        #endregion

        #region Appearance information

        /// <summary>
        /// Color.Empty means no custom flat border colour; only a real change repaints.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(typeof(Color), "Empty"), EditorBrowsable(EditorBrowsableState.Never)]
        public Color FlatBorderColor
        {
            get { return flatBorderColor; }
            set
            {
                if (!flatBorderColor.Equals(value))
                {
                    flatBorderColor = value;
                    Invalidate();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFlatBorderColor()
        {
            FlatBorderColor = Color.Empty;
        }

        /// <summary>
        /// Follows the WinForms designer ShouldSerialize convention, so only a non-empty colour is
        /// written out.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFlatBorderColor()
        {
            return !flatBorderColor.IsEmpty;
        }

        Color JNSO.FlatBorderColor
        {
            get { return FlatBorderColor; }
        }        
        #endregion

        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged(e);
            this.Invalidate();
        }

        #region Visual styles
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            this.OnMouseWheelScroll(e.Delta);
        }

        /// <summary>
        /// A negative delta scrolls down and a positive one scrolls up, by SmallChange times the
        /// system wheel line count. Example: SmallChange 1 and 3 lines move the value by 3. Nothing
        /// happens when RequireScroll is false.
        /// </summary>
        internal void OnMouseWheelScroll(int delta)
        {
            if (delta < 0)
            {
                if (RequireScroll)
                {
                    jnspV.Value = jnspV.Value + jnspV.SmallChange * SystemInformation.MouseWheelScrollLines;
                }
            } else if (delta > 0)
            {
                if (RequireScroll)
                {
                    jnspV.Value = jnspV.Value - jnspV.SmallChange * SystemInformation.MouseWheelScrollLines;
                }
            }
        }

        /// <summary>
        /// Copies the style, Office colour scheme and custom colour to each bar, skipping any bar
        /// that has not been created yet.
        /// </summary>
        protected virtual void OnVisualStyleChanged()
        {
            if (jnspV != null)
            {
                jnspV.VisualStyle = VisualStyle;
                jnspV.Style = Style;
                jnspV.OfficeColors = OfficeColors;
                jnspV.CustomColor = OfficeCustomColor;
            }
            if (jnspH != null)
            {
                jnspH.VisualStyle = VisualStyle;
                jnspH.Style = Style;
                jnspH.OfficeColors = OfficeColors;
                jnspH.CustomColor = OfficeCustomColor;
            }
        }

        #endregion

        #region Bachground color
        /// <summary>
        /// Wraps BackColor so the designer can use Window as the default, with the matching
        /// ShouldSerialize and Reset methods below.
        /// </summary>
        [DefaultValue(typeof(Color), "Window")]
        public Color BackgroundColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackgroundColor()
        {
            return !BackgroundColor.Equals(SystemColors.Window);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackgroundColor()
        {
            BackgroundColor = SystemColors.Window;
        }
        #endregion
    }
}
