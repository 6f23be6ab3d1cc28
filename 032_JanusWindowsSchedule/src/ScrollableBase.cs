/*
 * Provides a control base that reserves a bordered client area, lays out a vertical scroll bar and
 * a panel-hosted horizontal scroll bar inside it, and reports the remaining rectangle to
 * subclasses. UpdateBorders is the central layout pass. It recomputes the border width, decides
 * each bar's visibility from the ScrollBars mode and the "required" flags, positions the bars, and
 * calls OnClientResize when the leftover area changes. Appearance comes from local fields unless a
 * VisualStyleManager plus a ColorScheme name resolve to a scheme; OnThemeChanged re-resolves that
 * scheme and refreshes layout and painting. Scroll bar events are forwarded to virtual hooks
 * (OnScrollBarScroll with numeric codes, OnVerticalScroll, OnScrolling) for subclasses to
 * override.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Schedule.Design;
using ColorSchemeEditor=Janus.Windows.Schedule.Design.ColorSchemeEditor;
using JanusColorScheme=Janus.Windows.Common.JanusColorScheme;
using ScrollBarStyle = Janus.Windows.Schedule.ScrollBarStyle;
using VerticalScrollBar = Janus.Windows.Schedule.VerticalScrollBar;

namespace Janus.Windows.Schedule
{
    [ToolboxItem(false)]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class ScrollableBase : Control, ISupportVisualStyles, IVisualStyleManagerListener
    {
        #region Private Variables
        /// <summary>
        /// The horizontal bar lives inside horizontalPanel rather than directly in the control. The
        /// panel spans the full width, and panel1_Resize shortens the bar to leave a corner gap
        /// under the vertical bar.
        /// </summary>
        private ScheduleScrollBar horizontalScroll;
        internal Panel horizontalPanel;
        private ScheduleScrollBar verticalScroll;
        /// <summary>
        /// Pixels between the top of the bordered area and the top of the vertical bar; the bar's
        /// height shrinks by the same amount.
        /// </summary>
        private int verticalScrollOffset;
        private VisualStyle visualStyle = VisualStyle.Standard;
        private ScheduleVisualStyleAreas visualStyleAreas;
        private Office2007ColorScheme office2007ColorScheme;
        private Color office2007CustomColor;
        private VisualStyleManager visualStyleManager;
        private string colorScheme;
        private JanusColorScheme janusColorScheme;
        private BorderStyle borderStyle = BorderStyle.SunkenLight3D;
        /// <summary>
        /// The area left after removing the border and any visible scroll bars, exposed by the
        /// ClientRectangle property that hides Control.ClientRectangle; it is written only by
        /// UpdateBorders.
        /// </summary>
        private Rectangle clientRectangle; // The client area
        private bool horizontalScrollVisible;
        private bool verticalScrollVisible;
        /// <summary>
        /// Pixels taken by the border on each side, set by CalcBorder to 0, 1 or 2.
        /// </summary>
        internal int borderWidth; // border in
        /// <summary>
        /// Set by subclasses through SetVerticalScrollRequired/SetHorizontalScrollRequired. In
        /// Automatic mode these flags alone decide visibility, and they also drive each bar's
        /// Enabled state.
        /// </summary>
        private bool verticalScrollRequired;
        private bool horizontalScrollRequired;
        /// <summary>
        /// Changed only through SetScrollBars, which the VerticalScrollBar property calls.
        /// </summary>
        private ScrollBars scrollBars = ScrollBars.Automatic;
        private VerticalScrollBar verticalScrollBar;
        internal ScrollBarStyle scrollBarStyle;
        /// <summary>
        /// Color.Empty means unset, so FlatBorderColor falls back to the scheme or system color.
        /// </summary>
        private Color flatBorderColor = Color.Empty;
        /// <summary>
        /// Local value only; the ThemedAreas getter ignores it while a color scheme is resolved.
        /// </summary>
        private ThemedArea themedAreas = ThemedArea.All;
        #endregion

        /// <summary>
        /// InitScrollBars must run before UpdateBorders, because UpdateBorders returns early while
        /// horizontalPanel is null. visualStyleAreas must also exist first, because CalcBorder
        /// reads VisualStyleAreas.ControlBorderStyle.
        /// </summary>
        public ScrollableBase()
        {
            InitializeComponent();
            InitScrollBars();
            // Together these styles make the control paint everything itself in WM_PAINT through a
            // back buffer; Selectable lets it take focus.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.Selectable, true);
            visualStyleAreas = new ScheduleVisualStyleAreas(this);
            UpdateBorders();
        }

        /// <summary>
        /// Forwards to the public property so an interface caller still goes through change
        /// detection and OnThemeChanged.
        /// </summary>
        string ISupportVisualStyles.ColorScheme
        {
            get
            {
                return ColorScheme;
            }
            set
            {
                ColorScheme = value;
            }
        }
        VisualStyleManager ISupportVisualStyles.VisualStyleManager
        {
            get
            {
                return VisualStyleManager;
            }
            set
            {
                VisualStyleManager = value;
            }
        }

        /// <summary>
        /// Unhooks ColorSchemeChanged so the manager holds no handler into this control, and calls
        /// RemoveListener to pair with the AddListener made in InitScrollBars; both run whatever
        /// the value of disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (visualStyleManager != null)
            {
                visualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(visualStyleManager_ColorSchemeChanged);
                visualStyleManager = null;
            }
            VisualStyleManager.RemoveListener(this);
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
        }

        /// <summary>
        /// The panel's background shows in the corner gap left beside the shortened horizontal bar;
        /// Invalidate(true) repaints the child bars as well.
        /// </summary>
        internal void UpdateScrollBarColors()
        {
            horizontalPanel.BackColor = scrollBarStyle.ControlColor;
            Invalidate(true);
        }
        /// <summary>
        /// Both bars share the single ScrollBarStyle instance through amg. The vertical bar starts
        /// hidden; the horizontal bar is visible but sits in a hidden panel, so neither shows until
        /// UpdateBorders decides. Only the vertical bar gets a cancelable Scrolling handler.
        /// </summary>
        private void InitScrollBars()
        {
            scrollBarStyle = new ScrollBarStyle(this);
            verticalScroll = new ScheduleScrollBar(ScrollBarType.Vertical);
            verticalScroll.amg = scrollBarStyle;
            horizontalScroll = new ScheduleScrollBar(ScrollBarType.Horizontal);
            horizontalScroll.amg = scrollBarStyle;
            horizontalPanel = new Panel();
            verticalScroll.Visible = false;
            verticalScroll.TabStop = false;
            verticalScroll.a(new ScrollEventHandler(verticalScroll_Scroll));
            verticalScroll.a(new CancelEventHandler(verticalScroll_Scrolling));
            verticalScroll.AddValueChanged(new EventHandler(verticalScroll_ValueChanged));
            horizontalScroll.TabStop = false;
            horizontalScroll.a(new ScrollEventHandler(horizontalScroll_Scroll));
            horizontalScroll.AddValueChanged(new EventHandler(horizontalScroll_ValueChanged));
            horizontalPanel.TabStop = false;
            horizontalPanel.Resize += new EventHandler(panel1_Resize);
            horizontalPanel.BackColor = SystemColors.Control;
            horizontalPanel.Visible = false;
            BackColor = SystemColors.Window;
            Controls.Add(horizontalPanel);
            horizontalPanel.Controls.Add(horizontalScroll);
            Controls.Add(verticalScroll);
            // Initial offset; SetVerticalScrollOffset changes it and re-runs the layout.
            verticalScrollOffset = 100;

            // Listen for the visual style of Windows changing.
            VisualStyleManager.AddListener(this);
        }

        private bool IsRightToLeft()
        {
            if (RightToLeft == RightToLeft.Yes)
                return true;
            return false;
        }

        /// <summary>
        /// Sizes the horizontal bar inside its panel. When the vertical bar is visible, the bar is
        /// shortened by VerticalScrollBarWidth, and in right-to-left layout it is also shifted
        /// right, because the gap is then on the left. Example: a 400x17 panel with a 17-pixel
        /// vertical bar gives a 383x17 bar at (0,0), or at (17,0) in RTL.
        /// </summary>
        private void panel1_Resize(object sender, EventArgs e)
        {
            if (IsRightToLeft() && verticalScrollVisible)
                horizontalScroll.Location = new Point(horizontalPanel.ClientRectangle.Left + SystemInformation.VerticalScrollBarWidth, horizontalPanel.ClientRectangle.Top);
            else
                horizontalScroll.Location = new Point(horizontalPanel.ClientRectangle.X, horizontalPanel.ClientRectangle.Top);
            if (verticalScrollVisible)
                horizontalScroll.Size = new Size(horizontalPanel.ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth, horizontalPanel.ClientRectangle.Height);
            else
                horizontalScroll.Size = horizontalPanel.ClientRectangle.Size;
        }
        #region vertical scroll events

        /// <summary>
        /// Subclasses tell the source apart by code: 0 for vertical value changes, 1 for vertical
        /// thumb drags, 7 and 8 for the horizontal equivalents.
        /// </summary>
        protected void verticalScroll_ValueChanged(object sender, EventArgs e)
        {
            OnScrollBarScroll(0);
        }
        /// <summary>
        /// Passes the same CancelEventArgs instance, so an override that sets Cancel changes the
        /// object the scroll bar raised.
        /// </summary>
        protected void verticalScroll_Scrolling(object sender, CancelEventArgs e)
        {
            OnScrolling(e);
        }

        protected internal virtual void OnVerticalScroll(ScrollEventType eventType)
        {

        }
        /// <summary>
        /// OnVerticalScroll receives every scroll type, while OnScrollBarScroll is called here only
        /// for ThumbTrack.
        /// </summary>
        protected void verticalScroll_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.ThumbTrack)
                OnScrollBarScroll(1);
            OnVerticalScroll(e.Type);
        }
        #endregion
        #region Horizontal scroll events

        protected void horizontalScroll_ValueChanged(object sender, EventArgs e)
        {
            OnScrollBarScroll(7);
        }
        protected void horizontalScroll_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.ThumbTrack)
                OnScrollBarScroll(8);
        }
        #endregion
        /// <summary>
        /// Content serialization makes the designer write the inner properties of this object
        /// instead of replacing it; the object was built with a reference to this control.
        /// </summary>
        [Category("Appearance"), Description("Returns the ScheduleAreasStyle object used to specify the visual style for the areas in the Schedule control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ScheduleVisualStyleAreas VisualStyleAreas
        {
            get { return visualStyleAreas; }
        }
        /// <summary>
        /// Reads the VisualStyle property, so a style supplied by the resolved color scheme counts
        /// too.
        /// </summary>
        internal bool IsOfficeVisualStyle()
        {
            if (this.VisualStyle == VisualStyle.Office2003 ||
                this.VisualStyle == VisualStyle.VS2005 ||
                this.VisualStyle == VisualStyle.Office2007)
                return true;
            return false;
        }

        [Description("Specifies the the appearance for the Schedule control."), Category("Appearance")]
        public VisualStyle VisualStyle
        {
            // A resolved scheme overrides the stored value. Any scheme style other than Standard,
            // VS2005 or Office2007 is reported as Office2003.
            get
            {
                if (GetJanusColorScheme() != null)
                {
                    if (GetJanusColorScheme().VisualStyle == Common.VisualStyle.Standard)
                        return VisualStyle.Standard;
                    else if (GetJanusColorScheme().VisualStyle == Common.VisualStyle.VS2005)
                        return VisualStyle.VS2005;
                    else if (GetJanusColorScheme().VisualStyle == Common.VisualStyle.Office2007)
                        return VisualStyle.Office2007;
                    return VisualStyle.Office2003;
                }
                return visualStyle;
            }
            // Default is normalized to Standard, so the field never holds Default. The field is
            // stored even while a scheme is active, but the getter keeps reporting the scheme's
            // style until the scheme is cleared.
            set
            {
                if (!Enum.IsDefined(typeof(VisualStyle), value))
                    throw new InvalidEnumArgumentException();
                if (value == VisualStyle.Default)
                    value = VisualStyle.Standard;
                if (visualStyle != value)
                {
                    visualStyle = value;
                    UpdateBorders();
                    OnAreaStyleChanged(EventArgs.Empty);
                    Invalidate(true);
                }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeVisualStyle()
        {
            // Compares the field, not the property, so a style coming from a scheme is not
            // serialized.
            return visualStyle != VisualStyle.Standard;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetVisualStyle()
        {
            VisualStyle = VisualStyle.Standard;
        }

        [DefaultValue(Office2007ColorScheme.Default), Description("Specifies the color scheme used when VisualStyle of the control is Office2007.")]
        [Localizable(false)]
        public Office2007ColorScheme Office2007ColorScheme
        {
            // With a scheme resolved, the scheme's value is converted through JNSAT.a; otherwise
            // the local field is returned.
            get
            {
                if (janusColorScheme != null)
                    return JNSAT.a(janusColorScheme.Office2007ColorScheme);
                else
                    return office2007ColorScheme;
            }
            // The comparison uses the local field, and OnThemeChanged re-resolves the scheme and
            // repaints.
            set
            {
                if (!System.Enum.IsDefined(typeof(Office2007ColorScheme), value))
                    throw new InvalidEnumArgumentException();
                if (value != office2007ColorScheme)
                {
                    office2007ColorScheme = value;
                    OnThemeChanged();
                }
            }
        }
        [Description("Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.")]
        public Color Office2007CustomColor
        {
            // Color.Empty in the local field means no custom color has been set.
            get
            {
                if (GetJanusColorScheme() != null)
                    return GetJanusColorScheme().Office2007CustomColor;
                else
                    return office2007CustomColor;
            }
            set
            {
                if (office2007CustomColor != value)
                {
                    office2007CustomColor = value;
                    OnThemeChanged();
                }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOffice2007CustomColor()
        {
            return !office2007CustomColor.IsEmpty;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetOffice2007CustomColor()
        {
            this.Office2007CustomColor = Color.Empty;
        }

        /// <summary>
        /// Gets or sets the <see cref="VisualStyleManager"/> that defines the appearance of the control.
        /// </summary>
        [DefaultValue(null), Description("Represents the VisualStyleManager that defines the appearance of the control."), Category("Appearance")]
        public VisualStyleManager VisualStyleManager
        {
            get
            {
                return visualStyleManager;
            }
            // Moves the ColorSchemeChanged subscription from the old manager to the new one, so at
            // most one manager is subscribed. Setting null makes FindColorScheme return null,
            // which reverts the control to its local appearance settings.
            set
            {
                if (visualStyleManager != value)
                {
                    if (visualStyleManager != null)
                        visualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(visualStyleManager_ColorSchemeChanged);
                    visualStyleManager = value;
                    if (visualStyleManager != null)
                        visualStyleManager.ColorSchemeChanged += new ColorSchemeChangedEventHandler(visualStyleManager_ColorSchemeChanged);
                    OnThemeChanged();
                }
            }
        }

		[Category("Appearance"), Description("Indicates the name of the ColorScheme in the VisualStyleManager that defines the appearance of the control.")]
		[TypeConverter(typeof(ColorSchemeConverter))]
		[Editor(typeof(ColorSchemeEditor), typeof(System.Drawing.Design.UITypeEditor)), DefaultValue(null)]
        public string ColorScheme
        {
            get
            {
                return colorScheme;
            }
            // Changing the name re-resolves the scheme against the current manager through
            // OnThemeChanged.
            set
            {
                if (colorScheme != value)
                {
                    colorScheme = value;
                    OnThemeChanged();
                }
            }
        }
        /// <summary>
        /// Returns the scheme cached by the last OnThemeChanged, not a live lookup. The properties
        /// that defer to a scheme therefore follow a manager or name change only after
        /// OnThemeChanged has run.
        /// </summary>
        internal JanusColorScheme GetJanusColorScheme()
        {
            return janusColorScheme;
        }
        internal void SetJanusColorScheme(JanusColorScheme value)
        {
            janusColorScheme = value;
        }
        /// <summary>
        /// The scheme is resolved first because UpdateBorders reads ThemedAreas and VisualStyle,
        /// and both depend on the cached scheme. The scroll bar style then receives the scheme,
        /// subclasses are notified, and the whole control including its child bars is repainted.
        /// </summary>
        void OnThemeChanged()
        {
            this.SetJanusColorScheme(FindColorScheme());
            this.UpdateBorders();
            this.scrollBarStyle.a(this.GetJanusColorScheme());
            this.OnAreaStyleChanged(EventArgs.Empty);
            Invalidate(true);
        }
        /// <summary>
        /// Looks the scheme up by name in the manager's ColorSchemes collection; with no manager
        /// the result is null.
        /// </summary>
        internal JanusColorScheme FindColorScheme()
        {
            if (visualStyleManager != null)
                return visualStyleManager.ColorSchemes[colorScheme];
            return null;
        }
        /// <summary>
        /// A null scheme in the event, or the scheme this control currently resolves to, triggers a
        /// refresh; changes to any other scheme are ignored.
        /// </summary>
        private void visualStyleManager_ColorSchemeChanged(object sender, ColorSchemeChangedEventArgs e)
        {
            if (e.ColorScheme == null || e.ColorScheme == FindColorScheme())
                this.OnThemeChanged();
        }
        /// <summary>
        /// Only the ControlBorder area affects layout here, since it can change the border width;
        /// overrides can react to other areas.
        /// </summary>
        internal virtual void InvalidateAreasStyle(ScheduleArea invalidArea)
        {
            if (invalidArea == ScheduleArea.ControlBorder)
                UpdateBorders();
        }
        /// <summary>
        /// Example: BorderStyle Sunken, ControlBorderStyle Default, and a control VisualStyle for
        /// which JNSAT.a returns true give Flat. CalcBorder's non-themed branch then yields 1 pixel
        /// instead of 2.
        /// </summary>
        internal BorderStyle GetEffectiveBorderStyle()
        {
            if (this.BorderStyle == BorderStyle.None)
                return this.BorderStyle;
            VisualStyle visualStyle = this.VisualStyleAreas.ControlBorderStyle;
            if (visualStyle == VisualStyle.Default)
                visualStyle = this.VisualStyle;
            if (JNSAT.a(visualStyle))
                return Janus.Windows.Schedule.BorderStyle.Flat;
            return this.BorderStyle;
        }

        [Description("Gets or sets the Schedule's border style"), Category("Appearance"), DefaultValue(BorderStyle.SunkenLight3D)]
        public BorderStyle BorderStyle
        {
            get
            {
                return borderStyle;
            }
            // UpdateBorders recomputes the border width and client rectangle before the repaint.
            set
            {
                if (!Enum.IsDefined(typeof(BorderStyle), value))
                    throw new InvalidEnumArgumentException();
                if (borderStyle != value)
                {
                    borderStyle = value;
                    UpdateBorders();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Hides Control.ClientSize. The getter returns the size of the reduced area.
        /// </summary>
        public Size ClientSize
        {
            get { return ClientRectangle.Size; }
            // The setter grows the request by both borders and the currently visible bars.
            // Example: 300x200 with borderWidth 2, a 17-pixel panel and a 17-pixel vertical bar
            // gives a base size of 321x221. Visibility is taken as it stands, not recalculated.
            set
            {
                CalcBorder();
                Size mySize = new Size(value.Width + borderWidth * 2, value.Height + borderWidth * 2);

                if (horizontalScrollVisible)
                    mySize.Height += horizontalPanel.Height;
                if (verticalScrollVisible)
                    mySize.Width += verticalScroll.Width;

                base.ClientSize = mySize;
            }
        }

        /// <summary>
        /// Full base client width minus both borders, ignoring the vertical bar; for example 400
        /// with a 1-pixel border gives 398.
        /// </summary>
        internal virtual int GetHeaderControlWidth()
        {
            int myWidth = base.ClientRectangle.Width;
            myWidth -= borderWidth * 2;
            return myWidth;
        }

        /// <summary>
        /// Every resize re-runs the layout so the bars and client rectangle track the new size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateBorders();
        }

        private void CalcBorder()
        {
            // When the border is themed under the condition tested by ScrollBarThemeRenderer.a, its width follows
            // the border visual style: 1 pixel for the flat case and 2 otherwise. In all other
            // cases it follows the effective BorderStyle: 1 pixel for flat and light 3D styles, 2
            // for full 3D styles, and 0 for None.
            if ((ThemedAreas & ThemedArea.ControlBorder) != 0 &&
                ScrollBarThemeRenderer.a(IsOfficeVisualStyle()) && borderStyle != BorderStyle.None)
            {
                VisualStyle visualStyle = VisualStyleAreas.ControlBorderStyle;
                if (visualStyle == VisualStyle.Default)
                    visualStyle = this.VisualStyle;
                if (JNSAT.a(visualStyle))
                    borderWidth = 1; // for 1d border
                else
                    borderWidth = 2; // for 3d border
            }
            else
            {
                // GetEffectiveBorderStyle may turn a 3D style into Flat, so a Sunken border can
                // end up 1 pixel wide here.
                switch (this.GetEffectiveBorderStyle())
                {
                    case Janus.Windows.Schedule.BorderStyle.Flat:
                    case Janus.Windows.Schedule.BorderStyle.RaisedLight3D:
                    case Janus.Windows.Schedule.BorderStyle.SunkenLight3D:
                        borderWidth = 1;
                        break;
                    case Janus.Windows.Schedule.BorderStyle.Raised:
                    case Janus.Windows.Schedule.BorderStyle.Sunken:
                        borderWidth = 2;
                        break;
                    default:
                        borderWidth = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// Draws the themed border when ThemedAreas includes ControlBorder, colors are supplied and
        /// the effective style is not None. Otherwise it falls back to drawing through
        /// scrollBarStyle with the effective border style.
        /// </summary>
        internal void DrawBorder(Graphics graphics, JNSY borderColors)
        {
            Rectangle myRect = base.ClientRectangle;
            if ((ThemedAreas & ThemedArea.ControlBorder) != 0 && borderColors != null &&
                    GetEffectiveBorderStyle() != Janus.Windows.Schedule.BorderStyle.None)
            {
                VisualStyle visualStyle = VisualStyleAreas.ControlBorderStyle;
                if (visualStyle == VisualStyle.Default)
                    visualStyle = this.VisualStyle;

                if (JNSAT.a(visualStyle))
                {
                    // The flat variant draws with a pen made from borderColors.m and disposes the
                    // pen right after use.
                    Pen paintPen2 = new Pen(borderColors.m);
                    myRect = JNSAT.a(graphics, paintPen2, myRect);
                    paintPen2.Dispose();
                    paintPen2 = null;
                }
                else
                {
                    // The rectangle returned by the first drawing call is passed to the second,
                    // which draws with the ControlLightLight pen.
                    myRect = JNSAT.a(graphics, borderColors.a(), myRect);
                    JNSAT.a(graphics, SystemPens.ControlLightLight, myRect);
                }
                return;
            }
            else
                JNSAT.a(graphics, scrollBarStyle, myRect, this.GetEffectiveBorderStyle());
        }

        /// <summary>
        /// Runs the whole layout pass. SuspendLayout and ResumeLayout(true) batch the child moves,
        /// and the rectangle starts as the base client area shrunk by the border on every side.
        /// </summary>
        internal void UpdateBorders()
        {
            if (horizontalPanel == null)
                return;

            SuspendLayout();
            CalcBorder();

            int scrollWidth = 0;
            int scrollHeigth = 0;
            int horizSBHW = 0;

            Rectangle rect = base.ClientRectangle;
            rect.Inflate(-borderWidth, -borderWidth);
            // spaces of SB

            // vertical SB.
            if (scrollBars == ScrollBars.None)
                verticalScrollVisible = false;
            else if (verticalScrollRequired || scrollBars == ScrollBars.Vertical || scrollBars == ScrollBars.Both)
                verticalScrollVisible = true;
            else
                verticalScrollVisible = false;

            // A bar shown only because the mode forces it, without overflow, is disabled. For
            // example, ScrollBars.Vertical with no overflow gives a visible but disabled bar. A
            // hidden bar is left enabled.
            verticalScroll.Enabled = (!verticalScrollVisible || verticalScrollRequired);
            // horizontal SB.
            if (scrollBars == ScrollBars.None)
                horizontalScrollVisible = false;
            else if (horizontalScrollRequired || scrollBars == ScrollBars.Horizontal || scrollBars == ScrollBars.Both)
                horizontalScrollVisible = true;
            else
                horizontalScrollVisible = false;
            horizontalScroll.Enabled = (!horizontalScrollVisible || horizontalScrollRequired);

            if (verticalScrollVisible)
                scrollWidth = SystemInformation.VerticalScrollBarWidth;
            if (horizontalScrollVisible)
                horizSBHW = SystemInformation.HorizontalScrollBarHeight;
            // Example: base client 500x400 with a 2-pixel border gives rect 496x396 at (2,2). With
            // both bars of 17 pixels and offset 100, the vertical bar goes to (481,102) with size
            // 17x279, and the panel goes to (2,381) with size 496x17.
            scrollHeigth = rect.Height - horizSBHW - GetVerticalScrollOffset();

            if (IsRightToLeft())
                verticalScroll.Location = new Point(rect.Left, rect.Top + GetVerticalScrollOffset());
            else
                verticalScroll.Location = new Point(rect.Right - scrollWidth, rect.Top + GetVerticalScrollOffset());
            // The vertical bar is sized even when hidden, with width 0 in that case.
            verticalScroll.Size = new Size(scrollWidth, scrollHeigth);

            if (horizontalScrollVisible)
            {
                horizontalPanel.Location = new Point(rect.Left, rect.Bottom - horizSBHW);
                horizontalPanel.Size = new Size(rect.Width, horizSBHW);
            }
            horizontalPanel.Visible = horizontalScrollVisible;
            if (horizontalScrollVisible)
                rect.Height = rect.Height - horizontalPanel.Height;

            if (scrollBars == ScrollBars.None)
                horizontalScrollVisible = false;
            else if (horizontalScrollRequired || scrollBars == ScrollBars.Horizontal || scrollBars == ScrollBars.Both)
                horizontalScrollVisible = true;
            else
                horizontalScrollVisible = false;
            // The bar's visibility mirrors the panel's. panel1_Resize is called directly because
            // the panel's Resize event fires only when its size changes, while the gap still has
            // to follow the vertical bar's visibility.
            horizontalScroll.Visible = horizontalScrollVisible;
            this.panel1_Resize(horizontalPanel, new EventArgs());
            verticalScroll.Visible = verticalScrollVisible;
            // In right-to-left layout the client area starts just right of the vertical bar.
            // Continuing the example, it becomes 479x379 at (19,2), or at (2,2) in left-to-right
            // layout.
            if (verticalScrollVisible)
            {
                if (IsRightToLeft())
                {
                    rect.X = verticalScroll.Bounds.Right;
                    rect.Width = rect.Width - verticalScroll.Width;
                }
                else
                    rect.Width = rect.Width - verticalScroll.Width;
            }
            ResumeLayout(true);
            // Subclasses are notified only when the rectangle actually changed, so repeated
            // layouts with the same geometry do not call OnClientResize.
            if (!rect.Equals(clientRectangle))
            {
                clientRectangle = rect;
                OnClientResize();
            }
        }
        /// <summary>
        /// Hides Control.ClientRectangle. Code in this class that needs the full area uses
        /// base.ClientRectangle instead.
        /// </summary>
        public Rectangle ClientRectangle
        {
            get { return clientRectangle; }
        }

        public override RightToLeft RightToLeft
        {
            get
            {
                return base.RightToLeft;
            }
            // The vertical bar and the corner gap switch sides, so the layout must be recomputed.
            set
            {
                base.RightToLeft = value;
                UpdateBorders();
            }
        }
        protected virtual void OnClientResize()
        {
        }

        internal bool IsVerticalScrollRequired()
        {
            return verticalScrollRequired;
        }
        /// <summary>
        /// A subclass sets this when content overflows vertically; the layout re-runs only on a
        /// real change.
        /// </summary>
        internal void SetVerticalScrollRequired(bool value)
        {
            if (verticalScrollRequired != value)
            {
                verticalScrollRequired = value;
                UpdateBorders();
            }
        }

        internal bool IsHorizontalScrollRequired()
        {
            return horizontalScrollRequired;
        }
        internal void SetHorizontalScrollRequired(bool value)
        {
            if (horizontalScrollRequired != value)
            {
                horizontalScrollRequired = value;
                UpdateBorders();
            }
        }

        /// <summary>
        /// Applied in the order minimum, maximum, large change, value; a largeChange of 0 or less
        /// keeps the previous large change. Any exception from these setters is swallowed, leaving
        /// whichever earlier setters already ran.
        /// </summary>
        internal void SetHorizontalScrollValues(int minimum, int maximum, int largeChange, int value)
        {
            try
            {
                horizontalScroll.SetMinimum(minimum);
                horizontalScroll.SetMaximum(maximum);
                if (largeChange > 0)
                    horizontalScroll.SetLargeChange(largeChange);
                horizontalScroll.SetValue(value);
            }
            catch { }
        }
        internal ScheduleScrollBar GetHorizontalScroll()
        {
            return horizontalScroll;
        }
        /// <summary>
        /// Unlike the horizontal version, a non-positive largeChange is replaced by 1.
        /// </summary>
        internal void SetVerticalScrollValues(int minimum, int maximum, int largeChange, int value)
        {
            try
            {
                verticalScroll.SetMinimum(minimum);
                verticalScroll.SetMaximum(maximum);
                if (largeChange > 0)
                    verticalScroll.SetLargeChange(largeChange);
                else
                    verticalScroll.SetLargeChange(1);
                verticalScroll.SetValue(value);
            }
            catch { }
        }
        internal ScheduleScrollBar GetVerticalScroll()
        {
            return verticalScroll;
        }
        private ScrollBars GetScrollBars()
        {
            return scrollBars;
        }
        /// <summary>
        /// The only writer of scrollBars; it re-runs the layout on change.
        /// </summary>
        private void SetScrollBars(ScrollBars value)
        {
            if (scrollBars != value)
            {
                scrollBars = value;
                UpdateBorders();
            }
        }
        internal int GetVerticalScrollOffset()
        {
            return verticalScrollOffset;
        }
        /// <summary>
        /// Moving the vertical bar's top changes its height and position, so the layout re-runs on
        /// change.
        /// </summary>
        internal void SetVerticalScrollOffset(int offset)
        {
            if (verticalScrollOffset != offset)
            {
                verticalScrollOffset = offset;
                UpdateBorders();
            }
        }
        [DefaultValue(VerticalScrollBar.Automatic), Description("Indicates when the vertical scroll bar will be visible."),
        Category("Behavior")]
        public VerticalScrollBar VerticalScrollBar
        {
            get
            {
                return verticalScrollBar;
            }
            // Always maps to ScrollBars.Vertical, which keeps the vertical bar visible while the
            // horizontal bar still depends on its required flag. Never maps to ScrollBars.None,
            // which hides both bars, the horizontal one included.
            set
            {
                if (!Enum.IsDefined(typeof(VerticalScrollBar), value))
                    throw new InvalidEnumArgumentException();
                if (verticalScrollBar != value)
                {
                    verticalScrollBar = value;
                    switch (verticalScrollBar)
                    {
                        case VerticalScrollBar.Always:
                            SetScrollBars(ScrollBars.Vertical);
                            break;
                        case VerticalScrollBar.Automatic:
                            SetScrollBars(ScrollBars.Automatic);
                            break;
                        case VerticalScrollBar.Never:
                            SetScrollBars(ScrollBars.None);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Receives the codes 0, 1, 7 and 8 set by the scroll handlers above; the base does
        /// nothing.
        /// </summary>
        protected virtual void OnScrollBarScroll(int ScrollCode)
        {

        }
        /// <summary>
        /// Called after visual style or theme changes; the base does nothing.
        /// </summary>
        internal virtual void OnAreaStyleChanged(EventArgs e)
        {

        }

        /// <summary>
        /// Called from the vertical bar's Scrolling event with its CancelEventArgs; the base does
        /// nothing.
        /// </summary>
        protected internal virtual void OnScrolling(CancelEventArgs e)
        {

        }
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Representes the style used to draw the vertical scroll bar.")]
        public ScrollBarStyle ScrollBarStyle
        {
            get
            {
                return scrollBarStyle;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeScrollBarStyle()
        {
            return scrollBarStyle.ShouldSerialize();
        }
        /// <summary>
        /// A fresh ScrollBarStyle bound to this control replaces the current one only when the
        /// current one holds non-default values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetScrollBarStyle()
        {
            if (scrollBarStyle.ShouldSerialize())
                this.SetScrollBarStyle(new ScrollBarStyle(this));
        }
        /// <summary>
        /// Swaps in the new style, reapplies it to both bars and the panel color, and swallows any
        /// exception from those steps; no repaint is requested here.
        /// </summary>
        internal void SetScrollBarStyle(ScrollBarStyle newStyle)
        {
            scrollBarStyle = newStyle;
            try
            {
                horizontalPanel.BackColor = scrollBarStyle.ControlColor;
                verticalScroll.amg = newStyle;
                horizontalScroll.amg = newStyle;
            }
            catch { }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("The color of the border and headers and the control when it´s border is Flat.")]
        public Color FlatBorderColor
        {
            // An empty field falls back to the scheme's ControlDarkColor, or to
            // SystemColors.ControlDark when no scheme is resolved.
            get
            {
                return flatBorderColor.IsEmpty ? (GetJanusColorScheme() != null ? GetJanusColorScheme().ControlDarkColor : SystemColors.ControlDark) : flatBorderColor;
            }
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
        public bool ShouldSerializeFlatBorderColor()
        {
            return !flatBorderColor.IsEmpty;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFlatBorderColor()
        {
            this.FlatBorderColor = Color.Empty;
        }

        /// <summary>
        /// The base handler runs first, then the vertical bar moves.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            ScrollByWheel(e.Delta);
        }
        /// <summary>
        /// Only the sign of delta is used: negative moves down, positive moves up, and zero does
        /// nothing. The step is k() times the system wheel-lines setting. Example: value 10, k() 1,
        /// 3 lines, wheel down gives 13. Nothing happens unless vertical scrolling is required.
        /// </summary>
        internal void ScrollByWheel(int delta)
        {
            if (delta < 0)
            {
                if (IsVerticalScrollRequired())
                    verticalScroll.SetValue(verticalScroll.GetValue() + verticalScroll.k() * SystemInformation.MouseWheelScrollLines);
            }
            else if (delta > 0 && IsVerticalScrollRequired())
                verticalScroll.SetValue(verticalScroll.GetValue() - verticalScroll.k() * SystemInformation.MouseWheelScrollLines);
        }

        [TypeConverter(typeof(FlagsEnumConverter)), Description("Specifies which parts of the Schedule will be draw using Windows XP visual styles."), Category("Appearance"), Editor(typeof(FlagsEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public ThemedArea ThemedAreas
        {
            // A resolved scheme maps its UseThemes flag to All or None, ignoring the stored value.
            get
            {
                if (GetJanusColorScheme() != null)
                    return GetJanusColorScheme().UseThemes ? ThemedArea.All : ThemedArea.None;
                else
                    return themedAreas;
            }
            // The ControlBorder flag changes the border width in CalcBorder, so the layout is
            // recomputed before repainting.
            set
            {
                if (themedAreas != value)
                {
                    themedAreas = value;
                    UpdateBorders();
                    Invalidate(true);
                }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeThemedAreas()
        {
            // This compares the stored field rather than the property, so a value supplied by a
            // scheme is never serialized.
            return themedAreas != ThemedArea.All;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetThemedAreas()
        {
            ThemedAreas = ThemedArea.All;
        }

        /// <summary>
        /// Called through the listener registered in InitScrollBars when default settings change;
        /// it runs the full theme refresh.
        /// </summary>
        void IVisualStyleManagerListener.OnDefaultSettingsChanged()
        {
            OnThemeChanged();
        }
    }
}
