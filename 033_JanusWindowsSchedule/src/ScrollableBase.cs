/*
 * Hosts custom vertical and horizontal scroll bars inside a Control that draws its own border, and
 * works out the inner rectangle that derived controls paint into. RefreshBorder is the central
 * layout step: it picks a border width from the border style, visual style and themed areas, and
 * decides which bars to show from the scroll bar mode and the visibility flags set by derived
 * code. It then places the bars and calls OnClientResize when the remaining rectangle changes.
 * Appearance comes from local VisualStyle and Office color settings, or, once a VisualStyleManager
 * and a ColorScheme name resolve to a JanusColorScheme, from that scheme, which then takes over
 * several getters. Scroll bar events and style changes go to empty virtual hooks that derived
 * controls override.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;
using JanusWindowsVisualStyle = Janus.Windows.Common.VisualStyle;

namespace Janus.Windows.Schedule
{
    /// <summary>
    /// Hidden from the toolbox and meant to be derived from: the subclass overrides the empty hooks
    /// and drives the bars through the internal SetHorizontalScrollValues, SetVerticalScrollValues
    /// and the Set...ScrollBarVisible methods.
    /// </summary>
    [ToolboxItem(false)]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class ScrollableBase : Control, ISupportVisualStyles, IVisualStyleManagerListener
    {
        #region Private Members

        /// <summary>
        /// The horizontal bar sits inside hscrollPanel rather than directly on the control, so the
        /// panel can fill the whole bottom strip while the bar itself is shortened beside the
        /// vertical bar.
        /// </summary>
        private ScheduleScrollBar _hScroll;
        internal Panel hscrollPanel;
        private ScheduleScrollBar _vScroll;
        /// <summary>
        /// Offset from the top of the inner area at which the vertical bar starts; Init sets it to
        /// 100 and BarWidth changes it.
        /// </summary>
        private int _barWidth;

        private ScheduleVisualStyleAreas visualStyleAreas;

        /// <summary>
        /// _colorScheme is the name looked up in the VisualStyleManager; _scheme is the resolved
        /// scheme, and while it is non-null it overrides VisualStyle, OfficeColorScheme,
        /// OfficeCustomColor, ThemedAreas and the default FlatBorderColor.
        /// </summary>
        private string _colorScheme;
        private JanusColorScheme _scheme;
        
        /// <summary>
        /// Inner area left after removing the border and any shown scroll bars, recomputed by
        /// RefreshBorder and returned by ClientRectangle.
        /// </summary>
        private Rectangle clientRect;
        /// <summary>
        /// Layout decisions from the last RefreshBorder, also read by ClientSize and
        /// RefreshHScrollBarLocation.
        /// </summary>
        private bool useHorizontalScroll, useVerticalScroll;

        private VisualStyle _visualStyle = VisualStyle.Standard;

        private OfficeScrollBarStyle _officeScrollBarStyle;
        private OfficeColorScheme _officeColorScheme;
        private Color _officeCustomColor = Color.Empty;
        private VisualStyleManager _VisualStyleManager;
        private BorderStyle _borderStyle = BorderStyle.SunkenLight3D;
        private Color _flatBorderColor = Color.Empty;
        
        /// <summary>
        /// Changed only through VerticalScrollBar; None hides both bars, while Automatic shows a
        /// bar only when its visible flag below is set.
        /// </summary>
        private ScrollBars _Scrollbars = ScrollBars.Automatic;
        private VerticalScrollBar _verticalScrollBar = VerticalScrollBar.Automatic;
        /// <summary>
        /// Pixels of border on each side, 0, 1 or 2, set by CalcBorder.
        /// </summary>
        internal int borderWidth;
        /// <summary>
        /// Set by derived code through SetHorizontalScrollBarVisible and
        /// SetVerticalScrollBarVisible; under Automatic mode these alone decide whether a bar is
        /// shown.
        /// </summary>
        private bool horzScrollBarVisible = false;
        private bool vertScrollBarVisible = false;
        internal ScrollBarStyle scrollBarStyle;

        private ThemedArea _ThemedAreas = ThemedArea.All;

        #endregion
        #region Constructors
        public ScrollableBase()
        {
            this.OnCreateControl();

            // Init runs before visualStyleAreas exists; RefreshBorder returns early only while
            // hscrollPanel is null, so Init must create the panel before any layout can happen.
            Init();

            // With user painting, double buffering and all painting done in WM_PAINT, the control
            // draws itself to an off-screen buffer, which avoids flicker.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.Selectable, true);

            // visualstyle area
            visualStyleAreas = new ScheduleVisualStyleAreas(this);

            // Must come after visualStyleAreas is created, because CalcBorder and GetBorderStyle
            // read visualStyleAreas.ControlBorderStyle for any border other than None.
            RefreshBorder();
        }
        #endregion
        /// <summary>
        /// Routes the interface member through the public property so its setter re-resolves the
        /// scheme.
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

        #region Base class overrides
        /// <summary>
        /// Unhooks ColorSchemeChanged so the manager no longer calls into this control, then undoes
        /// the AddListener call made in Init.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_VisualStyleManager != null)
            {
                _VisualStyleManager.ColorSchemeChanged -= OnColorSchemeChanged;
                _VisualStyleManager = null;
            }
            VisualStyleManager.RemoveListener(this);

            base.Dispose(disposing);
        }
        #endregion
        private void OnCreateControl()
        {
        }

        /// <summary>
        /// Invalidate(true) also repaints child controls, so the panel and both bars pick up the
        /// new color.
        /// </summary>
        internal void SetScrollPanelBackColor()
        {
            hscrollPanel.BackColor = scrollBarStyle.ControlColor;
            this.Invalidate(true);
        }
        #region Init methods.
        private void Init()
        {
            // One ScrollBarStyle instance is shared by both bars, so changing its properties
            // restyles both at once.
            scrollBarStyle = new ScrollBarStyle(this);

            _vScroll = new ScheduleScrollBar(ScrollBarType.Vertical);
            _vScroll.BarStyle = scrollBarStyle;
            _hScroll = new ScheduleScrollBar(ScrollBarType.Horizontal);
            _hScroll.BarStyle = scrollBarStyle;

            hscrollPanel = new Panel();

            // The vertical bar starts hidden; RefreshBorder decides its real visibility and size.
            _vScroll.Visible = false;
            _vScroll.TabStop = false;
            // Only the vertical bar forwards the cancelable Scrolling notification, which reaches
            // OnScrolling.
            _vScroll.InternalScroll += new ScrollEventHandler(verticalScroll_Scroll);
            _vScroll.InternalScrolling += new System.ComponentModel.CancelEventHandler(verticalScroll_Scrolling);
            _vScroll.ValueChanged += new EventHandler(verticalScroll_ValueChanged);
            
            _hScroll.TabStop = false;
            _hScroll.InternalScroll += new ScrollEventHandler(horizontalScroll_Scroll);
            _hScroll.ValueChanged += new EventHandler(this.horizontalScroll_ValueChanged);

            hscrollPanel.TabStop = false;
            hscrollPanel.Resize += new EventHandler(this.hscrollPanel_Resize);
            hscrollPanel.BackColor = SystemColors.Control;
            hscrollPanel.Visible = false;

            this.BackColor = SystemColors.Window;
            this.Controls.Add(hscrollPanel);
            this.hscrollPanel.Controls.Add(_hScroll);
            this.Controls.Add(_vScroll);

            // Default offset of the vertical bar below the top of the inner area; see _barWidth.
            _barWidth = 100;
            // Registers for default-settings notifications, which arrive through
            // IVisualStyleManagerListener.OnDefaultSettingsChanged.
            VisualStyleManager.AddListener(this);
        }
        #endregion

        #region Private Methods
        #region RightToLeft methods
        /// <summary>
        /// Only RightToLeft.Yes counts as a right-to-left layout; No and Inherit both return false.
        /// </summary>
        private bool rightLayout()
        {
            if (RightToLeft == RightToLeft.Yes)
            {
                return true;
            }

            return false;
        }
        #endregion
        private void hscrollPanel_Resize(object sender, EventArgs e)
        {
            RefreshHScrollBarLocation();
        }

        /// <summary>
        /// The panel spans the full inner width, so when a vertical bar is shown the horizontal bar
        /// is shortened by its width, and in right-to-left layout also shifted right by it, leaving
        /// the corner under the vertical bar free. Example: a 300-pixel panel with a 17-pixel
        /// vertical bar gives a 283-pixel horizontal bar at x=17 in right-to-left layout and x=0
        /// otherwise.
        /// </summary>
        private void RefreshHScrollBarLocation()
        {
            if (rightLayout() && useVerticalScroll)
            {
                _hScroll.Location = new Point(hscrollPanel.ClientRectangle.Left + VScrollBarWidth, hscrollPanel.ClientRectangle.Top);
            }
            else
            {
                _hScroll.Location = new Point(hscrollPanel.ClientRectangle.X, hscrollPanel.ClientRectangle.Top);
            }

            if (useVerticalScroll)
            {
                _hScroll.Size = new Size(hscrollPanel.ClientRectangle.Width - VScrollBarWidth, hscrollPanel.ClientRectangle.Height);
            }
            else
            {
                _hScroll.Size = hscrollPanel.ClientRectangle.Size;
            }
        }

        
        /// <summary>
        /// Each handler forwards to OnScrollBarScroll, which does nothing here; vertical handlers
        /// pass 0 and 1, horizontal ones 7 and 8.
        /// </summary>
        protected void verticalScroll_ValueChanged(object sender, EventArgs e)
        {
            OnScrollBarScroll(0);
        }
        protected void verticalScroll_Scrolling(object sender, System.ComponentModel.CancelEventArgs e)
        {
            OnScrolling(e);
        }
        /// <summary>
        /// Empty hook for derived controls; receives every event type of the vertical bar's Scroll
        /// event.
        /// </summary>
        protected internal virtual void OnVerticalScroll(ScrollEventType eventType)
        {
        }
        /// <summary>
        /// Thumb tracking additionally gets its own code; every event type, ThumbTrack included, is
        /// then passed to OnVerticalScroll.
        /// </summary>
        protected void verticalScroll_Scroll(object sender, ScrollEventArgs e)
        {

            if (e.Type == ScrollEventType.ThumbTrack)
            {
                OnScrollBarScroll(1);
            }

            OnVerticalScroll(e.Type);
        }

        protected void horizontalScroll_ValueChanged(object sender, EventArgs e)
        {
            this.OnScrollBarScroll(7);
        }

        /// <summary>
        /// Unlike the vertical handler, only thumb tracking is forwarded here and there is no
        /// separate hook for other event types.
        /// </summary>
        protected void horizontalScroll_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.ThumbTrack)
            {
                this.OnScrollBarScroll(8);
            }
        }
        #endregion
        /// <summary>
        /// Per-area style settings; the ControlBorderStyle entry feeds CalcBorder and
        /// GetBorderStyle, with Default falling back to VisualStyle.
        /// </summary>
        [Category("Appearance")]
        [Description("Returns the ScheduleAreasStyle object used to specify the visual style for the areas in the Schedule control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ScheduleVisualStyleAreas VisualStyleAreas
        {
            get { return this.visualStyleAreas; }
        }

        #region VisualStyle

        /// <summary>
        /// True for the five Office and Visual Studio styles; Standard and any other value return
        /// false.
        /// </summary>
        internal bool IsVisualStyleUsed()
        {
            switch (this.VisualStyle)
            {
                case VisualStyle.Office2003:
                case VisualStyle.VS2005:
                case VisualStyle.Office2007:
                case VisualStyle.Office2010:
                case VisualStyle.VS2010:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// While a color scheme is resolved, the getter reports the scheme's style and ignores the
        /// stored value, so setting this has no visible effect until the scheme is cleared.
        /// </summary>
        [Description("Specifies the the appearance for the Schedule control.")]
        [Category("Appearance")]
        public VisualStyle VisualStyle
        {
            get
            {
                if (VisualStyleScheme != null)
                {
                    if (VisualStyleScheme.VisualStyle == JanusWindowsVisualStyle.Standard)
                    {
                        return VisualStyle.Standard;
                    }
                    else if (VisualStyleScheme.VisualStyle == JanusWindowsVisualStyle.VS2005)
                    {
                        return VisualStyle.VS2005;
                    }
                    else if (VisualStyleScheme.VisualStyle == JanusWindowsVisualStyle.VS2010)
                    {
                        return VisualStyle.VS2010;
                    }
                    else if (VisualStyleScheme.VisualStyle == JanusWindowsVisualStyle.Office2007)
                    {
                        return VisualStyle.Office2007;
                    }
                    else if (VisualStyleScheme.VisualStyle == JanusWindowsVisualStyle.Office2010)
                    {
                        return VisualStyle.Office2010;
                    }
                    else
                    {
                        // Any scheme style not matched above maps to Office2003.
                        return VisualStyle.Office2003;
                    }
                }

                return _visualStyle;
            }

            set
            {
                // Undefined numeric values are rejected before anything is stored.
                if (!Enum.IsDefined(typeof(VisualStyle), value))
                {
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }

                // Default is stored as Standard, so ShouldSerializeVisualStyle never sees Default.
                if (value == VisualStyle.Default)
                {
                    value = VisualStyle.Standard;
                }

                // Border width and scroll bar sizes depend on the style, so a change needs a full
                // layout pass, the area-style hook and a repaint of child controls.
                if (this._visualStyle != value)
                {
                    this._visualStyle = value;
                    RefreshBorder();
                    OnAreaStyleChanged(EventArgs.Empty);
                    this.Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Re-runs layout and notifies derived controls because the Office scroll bar look can
        /// affect borders and bar appearance.
        /// </summary>
        [DefaultValue(OfficeScrollBarStyle.Dark)]
        [Description("Represents the style of the scrollbar when the VisualStyle of the control is Office2010")]
        public OfficeScrollBarStyle OfficeScrollBarStyle
        {
            get
            {
                return this._officeScrollBarStyle;
            }

            set
            {
                if (this._officeScrollBarStyle != value)
                {
                    this._officeScrollBarStyle = value;
                    this.RefreshBorder();
                    this.OnAreaStyleChanged(EventArgs.Empty);
                    this.Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Standard designer pattern: the designer writes VisualStyle to code only when this
        /// returns true, and ResetVisualStyle restores it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeVisualStyle()
        {
            return (_visualStyle != VisualStyle.Standard);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetVisualStyle()
        {
            this.VisualStyle = VisualStyle.Standard;
        }
        #endregion

        #region VisualStyle and office2010 related properties.

        /// <summary>
        /// The getter converts the scheme's Office color scheme whenever a scheme is resolved; the
        /// stored value is used only without one.
        /// </summary>
        [Localizable(false)]
        [Description("Specifies the color scheme used when VisualStyle of the control is Office2007 or Office2010.")]
        [DefaultValue(OfficeColorScheme.Default)]
        public OfficeColorScheme OfficeColorScheme
        {
            get
            {
                if (_scheme != null)
                {
                    // colorscheme is related to visual style manager returns the colorscheme of visual style manager
                    return ScheduleHelper.ConvertFromOffice2003ColorScheme(this._scheme.OfficeColorScheme);
                }

                return _officeColorScheme;
            }

            set
            {
                if (!Enum.IsDefined(typeof(OfficeColorScheme), value))
                {
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }

                // Re-resolving the scheme also refreshes the border, the scroll bar colors and the
                // area-style hook.
                if (value != _officeColorScheme)
                {
                    _officeColorScheme = value;
                    this.RefreshColorSchemeImplementation();
                }
            }
        }

        /// <summary>
        /// Comes from the resolved scheme when there is one; otherwise Color.Empty means no custom
        /// color has been set.
        /// </summary>
        [Description("Represents the base color used to paint the control when the OfficeColorScheme property is set to Custom.")]
        public Color OfficeCustomColor
        {
            get
            {
                if (VisualStyleScheme != null)
                {
                    return VisualStyleScheme.OfficeCustomColor;
                }

                return _officeCustomColor;
            }

            set
            {
                if (_officeCustomColor != value)
                {
                    _officeCustomColor = value;
                    this.RefreshColorSchemeImplementation();
                }
            }
        }

        /// <summary>
        /// Kept for older code and designer files; it converts to and from OfficeColorScheme, so
        /// both names share one stored value.
        /// </summary>
        [Obsolete("Office2007ColorScheme was replaced by OfficeColorScheme"), EditorBrowsable(EditorBrowsableState.Never), Description("Specifies the color scheme used when VisualStyle of the control is Office2007."), Localizable(false), Browsable(false)]
        public Office2007ColorScheme Office2007ColorScheme
        {
            get
            {
                return ScheduleHelper.ConvertToOffice2007ColorScheme(this.OfficeColorScheme);
            }

            set
            {
                this.OfficeColorScheme = ScheduleHelper.ConvertFromOffice2007ColorScheme(value);
            }
        }

        /// <summary>
        /// Always false, so the obsolete property is never written by the designer; the value is
        /// saved through OfficeColorScheme.
        /// </summary>
        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOffice2007ColorScheme()
        {
            return false;
        }

        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetOffice2007ColorScheme()
        {
            this.OfficeColorScheme = OfficeColorScheme.Default;
        }

        [Obsolete("Office2007CustomColor was replaced by OfficeCustomColor"), Browsable(false), EditorBrowsable(EditorBrowsableState.Never), Description("Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.")]
        public Color Office2007CustomColor
        {
            get
            {
                return OfficeCustomColor;
            }

            set
            {
                OfficeCustomColor = value;
            }
        }

        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOffice2007CustomColor()
        {
            return false;
        }

        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetOffice2007CustomColor()
        {
            ResetOfficeCustomColor();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOfficeCustomColor()
        {
            return !this._officeCustomColor.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetOfficeCustomColor()
        {
            OfficeCustomColor = Color.Empty;
        }
        #endregion

        #region VisualStyleManager implementation

        /// <summary>
        /// Moves the ColorSchemeChanged subscription from the old manager to the new one, then
        /// re-resolves the scheme so the control follows the new manager right away.
        /// </summary>
        [Category("Appearance")]
        [Description("Represents the VisualStyleManager that defines the appearance of the control.")]
        [DefaultValue(null)]
        public VisualStyleManager VisualStyleManager
        {
            get
            {
                return this._VisualStyleManager;
            }

            set
            {
                if (this._VisualStyleManager != value)
                {
                    if (this._VisualStyleManager != null)
                    {
                        this._VisualStyleManager.ColorSchemeChanged -= OnColorSchemeChanged;
                    }

                    this._VisualStyleManager = value;

                    if (this._VisualStyleManager != null)
                    {
                        this._VisualStyleManager.ColorSchemeChanged += OnColorSchemeChanged;
                    }

                    this.RefreshColorSchemeImplementation();
                }
            }
        }

        /// <summary>
        /// The name is looked up in the manager's ColorSchemes collection; without a manager the
        /// scheme resolves to null and local settings apply.
        /// </summary>
        [Editor(typeof(Design.ColorSchemeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(Design.ColorSchemeConverter))]
        [Description("Indicates the name of the ColorScheme in the VisualStyleManager that defines the appearance of the control.")]
        [DefaultValue(null)]
        [Category("Appearance")]
        public string ColorScheme
        {
            get
            {
                return this._colorScheme;
            }

            set
            {
                if (this._colorScheme != value)
                {
                    this._colorScheme = value;
                    RefreshColorSchemeImplementation();
                }
            }
        }

        internal JanusColorScheme VisualStyleScheme
        {
            get
            {
                return _scheme;
            }
        }

        /// <summary>
        /// Only stores the scheme; callers must refresh layout and painting themselves, as
        /// RefreshColorSchemeImplementation does.
        /// </summary>
        internal void SetJanusScheme(JanusColorScheme scheme)
        {
            this._scheme = scheme;
        }

        // Refreshes color scheme
        private void RefreshColorSchemeImplementation()
        {
            // The scheme is stored first because RefreshBorder, through the VisualStyle and
            // ThemedAreas getters, and the scroll bar style both read VisualStyleScheme.
            SetJanusScheme(GetActiveColorScheme());
            RefreshBorder();
            this.scrollBarStyle.SetColorScheme(VisualStyleScheme);
            this.OnAreaStyleChanged(EventArgs.Empty);
            this.Invalidate(true);
        }

        // Get the active color scheme
        internal JanusColorScheme GetActiveColorScheme()
        {
            // Returns null whenever no manager is set, which switches every scheme-aware getter
            // back to its local field.
            if (VisualStyleManager != null)
            {
                return VisualStyleManager.ColorSchemes[_colorScheme];
            }

            return null;
        }

        // Colorscheme changed event handler
        private void OnColorSchemeChanged(object sender, ColorSchemeChangedEventArgs e)
        {
            // A null scheme in the event is treated as affecting every control; otherwise only a
            // change to the scheme this control uses triggers a refresh.
            if (e.ColorScheme == null || e.ColorScheme == GetActiveColorScheme())
            {
                RefreshColorSchemeImplementation();
            }
        }
        #endregion

        #region VisualStyleManager Implementation

        /// <summary>
        /// Only the ControlBorder area triggers a relayout here; derived controls can override to
        /// react to other areas.
        /// </summary>
        internal virtual void InvalidateAreasStyle(ScheduleArea invalidArea)
        {
            if (invalidArea == ScheduleArea.ControlBorder)
            {
                this.RefreshBorder();
            }
        }


        // Get the active border style.
        internal BorderStyle GetBorderStyle()
        {
            // None is kept as is; any other style becomes Flat when the border area's effective
            // style uses visual-style-manager support, and stays as set otherwise.
            if (this.BorderStyle == BorderStyle.None)
            {
                return this.BorderStyle;
            }

            VisualStyle style = visualStyleAreas.ControlBorderStyle;
            if (style == VisualStyle.Default)
            {
                style = VisualStyle;
            }

            if (ScheduleHelper.UseVisualStyleManagerSupport(style))
            {
                return BorderStyle.Flat;
            }

            return this.BorderStyle;
        }

        [DefaultValue(BorderStyle.SunkenLight3D)]
        [Description("Gets or sets the Schedule's border style")]
        [Category("Appearance")]
        public BorderStyle BorderStyle
        {
            get
            {
                return _borderStyle;
            }

            // Undefined values throw; a real change recomputes border width and the inner
            // rectangle before repainting.
            set
            {
                if (!Enum.IsDefined(typeof(BorderStyle), value))
                {
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }

                if (_borderStyle != value)
                {
                    _borderStyle = value;

                    this.RefreshBorder();

                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Hides Control.ClientSize: the getter returns the inner size, and the setter turns a
        /// wanted inner size into an outer one. Example: 200x100 with a 2-pixel border and both
        /// bars at 17 pixels gives 221x121.
        /// </summary>
        public new Size ClientSize
        {
            get
            {
                return this.ClientRectangle.Size;
            }
            set
            {
                // CalcBorder refreshes borderWidth first; the scroll bar flags still come from the
                // last RefreshBorder.
                CalcBorder();

                Size newSize = new Size(value.Width + borderWidth * 2, value.Height + borderWidth * 2);

                if (useHorizontalScroll)
                {
                    newSize.Height += hscrollPanel.Height;
                }

                if (useVerticalScroll)
                {
                    newSize.Width += _vScroll.Width;
                }

                base.ClientSize = newSize;
            }
        }

        /// <summary>
        /// Uses the base client rectangle, so the result is the full width minus the border on both
        /// sides and ignores the vertical bar. Example: width 300 with borderWidth 2 gives 296.
        /// </summary>
        internal virtual int GetHeaderControlWidth()
        {
            int width;

            width = base.ClientRectangle.Width;
            width -= (borderWidth * 2);

            return width;
        }

        /// <summary>
        /// Every resize re-runs layout so the bars and the inner rectangle follow the new size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            RefreshBorder();
        }

        /// <summary>
        /// Works out borderWidth in pixels per side.
        /// </summary>
        private void CalcBorder()
        {
            // When the control border is themed and area styles apply, a set border is 1 pixel for
            // styles with visual-style-manager support and 2 pixels otherwise.
            if ((this.ThemedAreas & ThemedArea.ControlBorder) == ThemedArea.ControlBorder && VisualStyleHelper.UseAreaStyle(IsVisualStyleUsed()))
            {
                if (this.BorderStyle != BorderStyle.None)
                {
                    VisualStyle controlBorderAreaStyle = visualStyleAreas.ControlBorderStyle;
                    if (controlBorderAreaStyle == VisualStyle.Default)
                    {
                        controlBorderAreaStyle = VisualStyle;
                    }

                    if (ScheduleHelper.UseVisualStyleManagerSupport(controlBorderAreaStyle))
                    {
                        borderWidth = 1;
                        return;
                    }
                    else
                    {
                        borderWidth = 2;
                        return;
                    }
                }
            }

            // Otherwise the width follows the effective border style: 1 for Flat and the light 3D
            // styles, 2 for Raised and Sunken, 0 for None.
            switch (GetBorderStyle())
            {
                case BorderStyle.Flat:
                case BorderStyle.RaisedLight3D:
                case BorderStyle.SunkenLight3D:
                    borderWidth = 1;
                    break;
                case BorderStyle.Raised:
                case BorderStyle.Sunken:
                    borderWidth = 2;
                    break;
                default:
                    borderWidth = 0;
                    break;
            }
        }

        /// <summary>
        /// Central layout pass, called from most setters, OnResize and the visibility methods.
        /// </summary>
        internal void RefreshBorder()
        {
            // hscrollPanel is null until Init runs, so calls made during construction before then
            // do nothing.
            if (hscrollPanel == null)
            {
                return;
            }

            // Layout is suspended while bars are moved and resized, then resumed once with a
            // layout pass.
            this.SuspendLayout();
            this.CalcBorder();

            int _vscrollWidth = 0;
            int _vscrollHeight = 0;
            int _hscrollHeight = 0;

            // Starts from the base client rectangle, not the hidden ClientRectangle property, and
            // shrinks it by the border on every side. Example: 300x200 with borderWidth 1 gives
            // 298x198 at (1,1).
            Rectangle rect = base.ClientRectangle;
            rect.Inflate(-borderWidth, -borderWidth);

            // The vertical bar is used when the derived control flagged it or the mode forces it;
            // None overrides the flag.
            if (_Scrollbars == ScrollBars.None)
            {
                useVerticalScroll = false;
            }
            else if ((vertScrollBarVisible == true) || (_Scrollbars == ScrollBars.Vertical) || (_Scrollbars == ScrollBars.Both))
            {
                useVerticalScroll = true;
            }
            else
            {
                useVerticalScroll = false;
            }

            
            // A bar shown only because the mode forces it, while its visible flag is clear, is
            // disabled rather than hidden.
            _vScroll.Enabled = (!useVerticalScroll || vertScrollBarVisible);

            if (_Scrollbars == ScrollBars.None)
            {
                useHorizontalScroll = false;
            }
            else if ((horzScrollBarVisible == true) || (_Scrollbars == ScrollBars.Horizontal) || (_Scrollbars == ScrollBars.Both))
            {
                useHorizontalScroll = true;
            }
            else
            {
                useHorizontalScroll = false;
            }
            _hScroll.Enabled = !useHorizontalScroll || horzScrollBarVisible;


            if (useVerticalScroll)
            {
                 _vscrollWidth = VScrollBarWidth;
            }
            else
            {
                _vscrollWidth = 0;
            }

            if (useHorizontalScroll)
            {
                _hscrollHeight = HScrollBarHeight;
            }

            // The vertical bar sits below the _barWidth offset and above the horizontal strip.
            // Example: inner height 400, horizontal bar 17 and offset 100 give a 283-pixel bar.
            _vscrollHeight = rect.Height - _hscrollHeight - this._barWidth;

            // In right-to-left layout the vertical bar goes on the left edge, otherwise on the
            // right edge.
            if (rightLayout())
            {
                _vScroll.Location = new Point(rect.Left, rect.Top + this._barWidth);
            }
            else
            {
                _vScroll.Location = new Point(rect.Right - _vscrollWidth, rect.Top + this._barWidth);
            }

            
            _vScroll.Size = new Size(_vscrollWidth, _vscrollHeight);

            // The panel is only repositioned when shown; its last size is kept while hidden.
            if (useHorizontalScroll)
            {  
                hscrollPanel.Location = new Point(rect.Left, rect.Bottom - _hscrollHeight);
                hscrollPanel.Size = new Size(rect.Width, _hscrollHeight);
            }

            hscrollPanel.Visible = useHorizontalScroll;

            // The horizontal strip is taken off the bottom of the inner rectangle.
            if (useHorizontalScroll)
            {
                rect.Height -=HScrollBarHeight;
            }

            if (_Scrollbars == ScrollBars.None)
            {
                useHorizontalScroll = false;
            }
            else if ((horzScrollBarVisible == true) || (_Scrollbars == ScrollBars.Horizontal) || (_Scrollbars == ScrollBars.Both))
            {
                useHorizontalScroll = true;
            }
            else
            {
                useHorizontalScroll = false;
            }

            // RefreshHScrollBarLocation needs useVerticalScroll, which is already final here, to
            // size the bar beside the vertical one.
            _hScroll.Visible = useHorizontalScroll;
            RefreshHScrollBarLocation();
            _vScroll.Visible = useVerticalScroll;

            // In right-to-left layout the inner area starts at the right edge of the left-side
            // bar; either way it loses the bar's width.
            if (useVerticalScroll)
            {
                if (rightLayout())
                {
                    rect.X = _vScroll.Bounds.Right;
                    rect.Width -= VScrollBarWidth;
                }
                else
                {
                    rect.Width -= VScrollBarWidth;
                }
            }


            this.ResumeLayout(true);

            // Derived controls are told only when the inner rectangle actually changed, so
            // repeated refreshes with the same layout cost no extra work in OnClientResize.
            if (!rect.Equals(this.clientRect))
            {
                this.clientRect = rect;
                this.OnClientResize();
            }
        }

        /// <summary>
        /// Hides Control.ClientRectangle and returns the inner area from the last RefreshBorder,
        /// excluding border and bars.
        /// </summary>
        public Rectangle ClientRectangle
        {
            get { return clientRect; }
        }

        /// <summary>
        /// Bar placement depends on direction, so every change relays the control out.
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
                RefreshBorder();                
            }
        }

        /// <summary>
        /// Empty hook, called after RefreshBorder finds a new inner rectangle.
        /// </summary>
        protected virtual void OnClientResize()
        {
        }

        internal bool IsHorizontalScrollBarVisible()
        {
            return this.horzScrollBarVisible;
        }

        /// <summary>
        /// Relayout happens only on an actual change, which matters because RefreshBorder ends with
        /// a layout pass.
        /// </summary>
        internal void SetHorizontalScrollBarVisible(bool value)
        {
            if (horzScrollBarVisible != value)
            {
                horzScrollBarVisible = value;
                RefreshBorder();
            }
        }

        internal bool IsVerticalScrollBarVisible()
        {
            return this.vertScrollBarVisible;
        }

        internal void SetVerticalScrollBarVisible(bool value)
        {
            if (vertScrollBarVisible != value)
            {
                vertScrollBarVisible = value;
                this.RefreshBorder();
            }
        }
        /// <summary>
        /// Value is assigned last, after the new range. A smallChange of zero or less leaves the
        /// previous SmallChange in place. If any assignment throws, the remaining ones are skipped
        /// and the exception goes no further.
        /// </summary>
        internal void SetHorizontalScrollValues(int min, int max, int smallChange, int value)
        {
            try
            {
                _hScroll.Minimum = min;
                _hScroll.Maximum = max;
                if (smallChange > 0)
                    _hScroll.SmallChange = smallChange;
                _hScroll.Value = value;

            }
            catch
            {
            }
        }

        internal ScheduleScrollBar HorzScrollBar
        {
            get { return _hScroll; }
        }

        /// <summary>
        /// For Office2010 the system height is rounded down to an even number. Example: 17 gives
        /// 16, while 18 stays 18.
        /// </summary>
        internal int HScrollBarHeight
        {
            get
            {
                int _value = SystemInformation.HorizontalScrollBarHeight;
                if (this.VisualStyle == VisualStyle.Office2010)
                    _value -= SystemInformation.HorizontalScrollBarHeight % 2;
                return _value;
            }
        }

        internal int VScrollBarWidth
        {
            get
            {
                int _value = SystemInformation.VerticalScrollBarWidth;
                if (this.VisualStyle == VisualStyle.Office2010)
                    _value -= SystemInformation.VerticalScrollBarWidth % 2;
                return _value;
            }
        }

        /// <summary>
        /// Same as the horizontal version, except a smallChange of zero or less sets SmallChange to
        /// 1, which keeps mouse-wheel scrolling in PerformScroll moving.
        /// </summary>
        internal void SetVerticalScrollValues(int min, int max, int smallChange, int value)
        {
            try
            {
                _vScroll.Minimum = min;
                _vScroll.Maximum = max;
                if (smallChange > 0)
                    _vScroll.SmallChange = smallChange;
                else
                    _vScroll.SmallChange = 1;
                _vScroll.Value = value;
            }
            catch { }
        }

        internal ScheduleScrollBar VertScrollBar
        {
            get { return _vScroll; }
        }

        /// <summary>
        /// Private; only VerticalScrollBar sets it, so a change to it also affects the horizontal
        /// bar.
        /// </summary>
        private ScrollBars Scrollbars
        {
            get
            {
                return _Scrollbars;
            }
            set
            {
                if (_Scrollbars != value)
                {
                    _Scrollbars = value;
                    RefreshBorder();
                }
            }
        }

        /// <summary>
        /// Changing it relayouts so the vertical bar's top and height follow the new offset.
        /// </summary>
        internal int BarWidth
        {
            get
            {
                return _barWidth;
            }
            set
            {
                if (_barWidth != value)
                {
                    _barWidth = value;
                    RefreshBorder();
                }
            }
        }

        /// <summary>
        /// Always maps to the Vertical mode, Automatic to Automatic and Never to None, which also
        /// hides the horizontal bar.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(VerticalScrollBar.Automatic)]
        [Description("Indicates when the vertical scroll bar will be visible.")]
        public VerticalScrollBar VerticalScrollBar
        {
            get
            {
                return this._verticalScrollBar;
            }
            set
            {
                if (!Enum.IsDefined(typeof(VerticalScrollBar), value))
                {
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }

                if (this._verticalScrollBar != value)
                {
                    this._verticalScrollBar = value;

                    switch (this._verticalScrollBar)
                    {
                        case VerticalScrollBar.Always:
                            this.Scrollbars = ScrollBars.Vertical;
                            break;

                        case VerticalScrollBar.Automatic:
                            this.Scrollbars = ScrollBars.Automatic;
                            break;

                        case VerticalScrollBar.Never:
                            this.Scrollbars = ScrollBars.None;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Empty hook for derived controls; see the scroll bar handlers above for the codes passed.
        /// </summary>
        protected virtual void OnScrollBarScroll(int ScrollCode)
        {
        }

        /// <summary>
        /// Empty hook, called after visual style, Office scroll bar style or color scheme changes.
        /// </summary>
        internal virtual void OnAreaStyleChanged(EventArgs e)
        {
        }

        /// <summary>
        /// Empty hook; receives the vertical bar's cancelable Scrolling notification.
        /// </summary>
        protected internal virtual void OnScrolling(System.ComponentModel.CancelEventArgs e)
        {
        }
        /// <summary>
        /// Designer writes the style's own properties because of Content serialization.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Representes the style used to draw the vertical scroll bar.")]
        [Category("Appearance")]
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
            return this.scrollBarStyle.ShouldSerialize();
        }

        /// <summary>
        /// Replaces the style only when it differs from a fresh one, so an untouched style object
        /// is kept.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetScrollBarStyle()
        {
            if (this.scrollBarStyle.ShouldSerialize())
            {
                this.setScrollbarStyle(new ScrollBarStyle(this));
            }
        }

        /// <summary>
        /// Replaces the shared style and pushes it to the panel color and both bars; if any of
        /// these throws, the rest are skipped.
        /// </summary>
        internal void setScrollbarStyle(ScrollBarStyle barstyle)
        {
            scrollBarStyle = barstyle;
            try { hscrollPanel.BackColor = scrollBarStyle.ControlColor; _vScroll.BarStyle = barstyle; _hScroll.BarStyle = barstyle; }
            catch { }
        }


        /// <summary>
        /// An empty stored color means derived: the scheme's dark control color when a scheme is
        /// resolved, else SystemColors.ControlDark.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Description("The color of the border and headers and the control when it´s border is Flat.")]
        public Color FlatBorderColor
        {
            get
            {
                if (_flatBorderColor.IsEmpty)
                {
                    if (VisualStyleScheme != null)
                    {
                        return VisualStyleScheme.ControlDarkColor;
                    }

                    return SystemColors.ControlDark;
                }

                return _flatBorderColor;
            }

            set
            {
                // Only repaints, since the color does not change border width or layout.
                if (!_flatBorderColor.Equals(value))
                {
                    _flatBorderColor = value;
                    this.Invalidate();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFlatBorderColor()
        {
            return !_flatBorderColor.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFlatBorderColor()
        {
            FlatBorderColor = Color.Empty;
        }

        /// <summary>
        /// The base handler runs first, then the wheel delta scrolls the vertical bar.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            this.PerformScroll(e.Delta);
        }

        /// <summary>
        /// A negative delta scrolls down and a positive one up, by SmallChange times the system
        /// wheel scroll lines. Example: SmallChange 1 and 3 lines move Value by 3 per call. Nothing
        /// happens for a zero delta or when the vertical visible flag is clear.
        /// </summary>
        internal void PerformScroll(int value)
        {
            if (value < 0)
            {
                if (IsVerticalScrollBarVisible())
                {
                    this.VertScrollBar.Value = this.VertScrollBar.Value + VertScrollBar.SmallChange * SystemInformation.MouseWheelScrollLines;
                }
            }
            else if (value > 0)
            {
                if (IsVerticalScrollBarVisible())
                {
                    this.VertScrollBar.Value = this.VertScrollBar.Value - VertScrollBar.SmallChange * SystemInformation.MouseWheelScrollLines;
                }
            }

            return;
        }

        /// <summary>
        /// With a resolved scheme this is All or None from the scheme's UseThemes and the stored
        /// flags are ignored.
        /// </summary>
        [Description("Specifies which parts of the Schedule will be draw using Windows XP visual styles.")]
        [Category("Appearance")]
        [Editor(typeof(FlagsEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(FlagsEnumConverter))]
        public ThemedArea ThemedAreas
        {
            get
            {
                if (VisualStyleScheme != null)
                {
                    if (VisualStyleScheme.UseThemes)
                    {
                        return ThemedArea.All;
                    }

                    return ThemedArea.None;
                }

                return _ThemedAreas;
            }

            set
            {
                // The ControlBorder flag changes border width in CalcBorder, so a relayout is
                // needed.
                if (_ThemedAreas != value)
                {
                    _ThemedAreas = value;
                    this.RefreshBorder();
                    this.Invalidate(true);
                }
            }
        }

        /// <summary>
        /// All is the default, so only other combinations are written by the designer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeThemedAreas()
        {
            return (_ThemedAreas != ThemedArea.All);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetThemedAreas()
        {
            ThemedAreas = ThemedArea.All;
        }


        #region IVisualStyleManagerListener Members

        /// <summary>
        /// Manager default settings may change the resolved scheme, so it is resolved again and the
        /// control repainted.
        /// </summary>
        void IVisualStyleManagerListener.OnDefaultSettingsChanged()
        {
            this.RefreshColorSchemeImplementation();
        }

        #endregion
        #endregion
    }
}
