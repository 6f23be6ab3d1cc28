/*
 * Hosts a base control that reserves room for a border, a vertical scrollbar and a bottom strip
 * holding a horizontal scrollbar and a record navigator, and works out the inner ClientRectangle
 * left for content. Derived classes report whether their content overflows through
 * ScrollableVertical and ScrollableHorizontal, and push ranges through UpdateVScroll and
 * UpdateHScroll. They receive scrollbar, navigator and client-resize notifications through empty
 * virtual hooks. UpdateLayout reruns on resize, visibility, right-to-left, border, scrollbar-mode,
 * navigator and theme changes. A single ControlStyle instance is shared with both scrollbars and
 * the navigator so they repaint in step.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Reflection;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Scrollable base control.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced), ToolboxItem(false)]
	public class ScrollableBase : System.Windows.Forms.Control, IControlStyle
	{
		private BorderStyle borderStyle = BorderStyle.SunkenLight3D;
		private ScrollBarEx hScroll;
		internal Panel Bottom;
		private ScrollBarEx vScroll;
		internal RecordNavigatorBar RecordNavigatorControl;
		private Rectangle clientRectangle;
		internal int BorderWidth;

		private bool hScrollVisible = false;
		private bool vScrollVisible = false;
		/// <summary>
		/// Whether the content actually overflows vertically, as set through ScrollableVertical; in
		/// Automatic mode this alone decides visibility, and in other modes it decides whether a
		/// forced-visible bar is enabled.
		/// </summary>
		private bool vScrollVisibleReal = false;
		private bool hScrollVisibleReal = false;
		private ScrollBars scrollBars = ScrollBars.Automatic;
		private bool autoSizeMode = false;
		private bool showRecordNavigator = false;
		internal ControlStyle controlStyle;
		private System.Drawing.Color flatBorderColor = SystemColors.WindowFrame;
		private System.Drawing.Pen flatBorderPen = null;
        private ThemedArea _ThemedAreas = ThemedArea.All;

        /// <summary>
        /// UpdateLayout must come after InitializeComponent, because it returns early while Bottom
        /// is still null.
        /// </summary>
        internal ScrollableBase()
		{
			InitBase();
			InitializeComponent();

			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.Selectable, true);

			UpdateLayout();
		}
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			// Every child, including the scrollbars and the bottom panel, is taken out of the tab
			// order so focus stays on this control.
			e.Control.TabStop = false;
		}
        
		/// <summary>
		/// Initializes Class
		/// </summary>
		private void InitBase()
		{
			BackColor = SystemColors.Window;
		}

		/// <summary>
		/// Pushes the shared style's color to the bottom panel and navigator, then invalidates the
		/// children too so the scrollbars repaint with it.
		/// </summary>
		void IControlStyle.OnControlStyleChanged()
		{
			Bottom.BackColor = controlStyle.ControlColor;
            RecordNavigatorControl.SetControlStyle(controlStyle);
			Invalidate(true);
		}

        /// <summary>
        /// Initializes the ScrollableBase component.
        /// </summary>
        private void InitializeComponent()
        {
            this.controlStyle = new ControlStyle(this);
            //
            //Vertical Scrollbar
            //
            this.vScroll = new ScrollBarEx(ScrollBarType.Vertical);
            this.vScroll.ControlStyle = this.controlStyle;
            //
            //Horizontal Scrollbar
            //
            this.hScroll = new ScrollBarEx(ScrollBarType.Horizontal);
            this.hScroll.ControlStyle = this.controlStyle;
            //
            //Bottom panel
            //
            this.Bottom = new Panel();
            this.Bottom.TabStop = false;

            this.RecordNavigatorControl = new RecordNavigatorBar();
            this.RecordNavigatorControl.TabStop = false;
            this.RecordNavigatorControl.SetControlStyle(this.controlStyle);
			this.RecordNavigatorControl.Enabled = false;
            this.RecordNavigatorControl.Resize += new EventHandler(this.OnRecordNavigatorResize);
            this.RecordNavigatorControl.OnNavigatorButtonClick += new NavigatorButtonClickEventHandler(RecordNavigatorControl_OnNavigatorButtonClick);
            this.RecordNavigatorControl.OnMoveToRow += new EventHandler(this.OnNavigatorMoveToRow);
            this.RecordNavigatorControl.Visible = this.showRecordNavigator;
            //
            //Scrollbar events
            //
            this.vScroll.Visible = false;
            this.vScroll.TabStop = false;
            this.vScroll.Scroll += new ScrollEventHandler(this.OnVScrollScroll);
            this.vScroll.ValueChanged += new System.EventHandler(this.OnVScrollChanged);
            //
            //Horizontal scrollbar events
            //
            this.hScroll.TabStop = false;
            this.hScroll.Scroll += new ScrollEventHandler(this.OnHScrollScroll);
            this.hScroll.ValueChanged += new System.EventHandler(this.OnHScrollChanged);
            //
            //Bottom panel events
            //
            this.Bottom.TabStop = false;

            this.Bottom.Resize += new EventHandler(this.UpdateLayout);
            this.Bottom.BackColor = System.Drawing.SystemColors.Control;
            this.Bottom.Visible = false;
            //
            //ScrollableBase
            //
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(Bottom);
            this.Bottom.Controls.Add(this.RecordNavigatorControl);
            this.Bottom.Controls.Add(this.hScroll);
            this.Controls.Add(vScroll);
        }
        /// <summary>
        /// Lays out the bottom strip: the navigator takes its own width and the horizontal
        /// scrollbar fills the rest, minus a scrollbar-width gap under the vertical bar when that
        /// bar is shown. For example, with a 298-pixel strip, a 100-pixel navigator and a 17-pixel
        /// vertical bar, left-to-right puts the navigator at 0 and the scrollbar at 100 with width
        /// 181; right-to-left puts the scrollbar at 17 with width 181 and the navigator at 198.
        /// </summary>
        private void UpdateLayout(object sender, System.EventArgs e)
		{
			//
			//Bottom panel size
			//
			int leftWidth = 0;
			if(this.showRecordNavigator)
			{
				this.RecordNavigatorControl.Top = 0;
				this.RecordNavigatorControl.Visible = true;
				this.RecordNavigatorControl.UpdateButtonsSize();
				leftWidth = this.RecordNavigatorControl.Width;
			}
			else 
			{
				this.RecordNavigatorControl.Visible = false;
				// Moving the hidden navigator below the strip's height keeps it out of the visible
				// area.
				this.RecordNavigatorControl.Top = Bottom.Height;
			}
            // In right-to-left mode the vertical bar sits on the left, so the gap and the
            // navigator swap sides.
            if (this.RightToLeft == RightToLeft.Yes && this.vScrollVisible)
            {
                hScroll.Location = new Point(Bottom.ClientRectangle.Left + SystemInformation.VerticalScrollBarWidth, Bottom.ClientRectangle.Top);
                if (showRecordNavigator)
                    RecordNavigatorControl.Location = new Point(Bottom.ClientRectangle.Right - RecordNavigatorControl.Width, Bottom.ClientRectangle.Top);
            }
            else
            {
                if (showRecordNavigator)
                    RecordNavigatorControl.Location = new Point(Bottom.ClientRectangle.X, Bottom.ClientRectangle.Top);
                hScroll.Location = new Point(Bottom.ClientRectangle.X + leftWidth, Bottom.ClientRectangle.Top);
            }

			//
			//HScroll - VScroll - RecordNavigator Layout 
			//
			if(this.vScrollVisible)
			{
				if(this.showRecordNavigator)
					hScroll.Size = new Size(Bottom.ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth - leftWidth, Bottom.ClientRectangle.Height);
				else
					hScroll.Size = new Size(Bottom.ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth, Bottom.ClientRectangle.Height);
			}
			else
			{
				if(this.showRecordNavigator)
					hScroll.Size = new Size(Bottom.ClientRectangle.Width - leftWidth, Bottom.ClientRectangle.Height);
				else
					hScroll.Size = Bottom.ClientRectangle.Size;
			}
		}
		private void OnHScrollChanged(object sender, System.EventArgs e)
		{
			// Scroll codes passed to OnScrollBarScroll: 0 vertical value changed, 1 vertical thumb
			// drag, 2 horizontal value changed, 3 horizontal thumb drag.
			OnScrollBarScroll(2);
		}

		private void OnHScrollScroll(object sender, ScrollEventArgs e)
		{
			// Only thumb dragging is forwarded here; other scroll kinds reach the hook through
			// ValueChanged.
			if(e.Type == ScrollEventType.ThumbTrack)
				OnScrollBarScroll(3);
		}
		private void OnVScrollChanged(object sender, System.EventArgs e)
		{
			OnScrollBarScroll(0);
		}

		private void OnVScrollScroll(object sender, ScrollEventArgs e)
		{
			if(e.Type == ScrollEventType.ThumbTrack)
				OnScrollBarScroll(1);
		}

		/// <summary>
		/// Border Style.
		/// </summary>
		[DefaultValue(BorderStyle.SunkenLight3D), Category("Appearance")]
		public BorderStyle BorderStyle
		{
			get
			{
				return this.borderStyle;
			}
			set
			{
				if (!Enum.IsDefined(typeof(BorderStyle), value))
					throw new InvalidEnumArgumentException();

				if (borderStyle != value)
				{
					borderStyle = value;
					// The border width feeds the inner rectangle, so layout is redone before
					// repainting.
					UpdateLayout();
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Control size does not include borderStyle.
		/// </summary>
		public Size ClientSize
		{
			get
			{
				return ClientRectangle.Size;
			}
			// Converts a desired content size into the outer size. For example, 200x100 with a
			// one-pixel border becomes 202x102, plus the bottom strip's height and the vertical
			// bar's width when shown. UpdateLayout runs first on that rectangle so the visibility
			// flags match the new size.
			set
			{
				UpdateBorderWidth();
				Size size = new Size(value.Width + BorderWidth * 2, value.Height + BorderWidth * 2);
				UpdateLayout(new Rectangle(0, 0, size.Width, size.Height));

				// After UpdateLayout, hScrollVisible reflects only the scrollbar mode, so the
				// navigator is checked separately, because it also keeps the bottom strip visible.
				if (hScrollVisible || this.showRecordNavigator)
					size.Height += this.Bottom.Height;

				if (vScrollVisible)
					size.Width += this.vScroll.Width;
				base.ClientSize = size;
			}
		}

		/// <summary>
		/// Same outer-size sum as the ClientSize setter, but it uses the current visibility flags
		/// without re-running layout and adds the strip height only for the horizontal scrollbar.
		/// </summary>
		internal Size GetSizeWithScrollbars(Size value)
		{
			UpdateBorderWidth();
			Size size = new Size(value.Width + BorderWidth * 2, value.Height + BorderWidth * 2);

			if (hScrollVisible)
				size.Height += this.Bottom.Height;

			if (vScrollVisible)
				size.Width += this.vScroll.Width;

			return size;
		}
		/// <summary>
		/// On Resize.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			// Layout runs before the base raises Resize, so handlers already see the new
			// ClientRectangle.
			UpdateLayout();
			base.OnResize(e);
		}

        /// <summary>
        /// On Visible Changed.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                UpdateLayout();
        }

		/// <summary>
		/// Update Border Width.
		/// </summary>
		private void UpdateBorderWidth()
		{
			switch(borderStyle)
			{
				case BorderStyle.Flat:
				case BorderStyle.RaisedLight3D:
				case BorderStyle.SunkenLight3D:
					BorderWidth = 1;
					break;
				case BorderStyle.Sunken:
				case BorderStyle.Raised:
					BorderWidth = 2;
					break;
				default:
					BorderWidth = 0;
					break;
			}

			if (BorderWidth != 0 && IsThemedArea(ThemedArea.ControlBorder) && ThemeHelper.IsThemeActive())
                    BorderWidth = 2;
		}

        /// <summary>
        /// True only when at least one requested flag is enabled and a visual theme is active.
        /// </summary>
        internal bool IsThemedArea(ThemedArea areaFlags)
		{
            return (this._ThemedAreas & areaFlags) != 0 && ThemeHelper.IsThemeActive();
        }

        /// <summary>
        /// The themed branch draws the theme's border, then outlines the remaining inner rectangle
        /// in the window color. Otherwise the style-specific painter draws borderStyle with the
        /// shared ControlStyle.
        /// </summary>
        internal void DrawBorder(System.Drawing.Graphics g, ThemeVisualStyle Theming)
		{
			Rectangle r = base.ClientRectangle;
            
            if (IsThemedArea(ThemedArea.ControlBorder) && Theming != null)
            {
                BorderStyle borderStyle = this.borderStyle;
                if (borderStyle != BorderStyle.None)
                {
                    r = Janus.Windows.GridEX.Internal.BorderPainter.DrawThemedBorder(g, Theming.GetScrollableTheme(), r);

                    Pen p = new Pen(SystemColors.Window);
                    Janus.Windows.GridEX.Internal.BorderPainter.DrawRectangle(g,
                        p, r);
                    p.Dispose();
                }
            }
            else
            {
                Janus.Windows.GridEX.Internal.BorderPainter.DrawBorder(g, controlStyle, r, borderStyle);
            }
        }

		private void UpdateLayout()
		{
			UpdateLayout(base.ClientRectangle);
		}
        
        /// <summary>
        /// Computes scrollbar visibility, places the vertical bar and the bottom strip inside the
        /// border, and shrinks the rectangle to the content area. For example, with a 300x200 area,
        /// a one-pixel border and 17-pixel bars on both axes, the inner rectangle is 298x198 at
        /// (1,1). The vertical bar goes to (282,1) at 17x181, the strip to (1,182) at 298x17, and
        /// the content area ends up 281x181.
        /// </summary>
        private void UpdateLayout(Rectangle cr)
		{
			// Resize and other events can arrive before InitializeComponent has created the
			// children.
			if (Bottom == null)
				return;

			SuspendLayout();
			UpdateBorderWidth();
			int vScrollWidth = 0;
			int RecordNavigatorHeight = 0;
			Rectangle rect = cr;
			
			rect.Inflate(-BorderWidth, -BorderWidth);

			//
			//VScroll visibility
			//
			switch(this.scrollBars)
			{
				case ScrollBars.Automatic :
					this.vScrollVisible = this.vScrollVisibleReal;
					break;

				case ScrollBars.Both:
				case ScrollBars.Vertical :
					this.vScrollVisible = true;
					break;
				default:
					this.vScrollVisible = false;
					break;
			}
			// A bar forced visible by the mode but with no overflowing content stays shown but
			// disabled.
			this.vScroll.Enabled = !this.vScrollVisible || this.vScrollVisibleReal;

            //
            //Navigator
            //
            if (this.showRecordNavigator)
            {
                // The navigator lives in the bottom strip, so the strip is kept visible even when
                // no horizontal scrolling is needed.
                hScrollVisible = true;
            }
            else
            {
                //
                //HScroll visibility
                //
                switch (this.scrollBars)
                {
                    case ScrollBars.Automatic:
                        hScrollVisible = this.hScrollVisibleReal;
                        break;

                    case ScrollBars.Both:
                    case ScrollBars.Horizontal:
                        hScrollVisible = true;
                        break;
                    default:
                        hScrollVisible = false;
                        break;
                }
            }
            this.hScroll.Enabled = !this.hScrollVisible || this.hScrollVisibleReal;

            if (this.vScrollVisible)
                vScrollWidth = SystemInformation.VerticalScrollBarWidth;

            if (hScrollVisible)
                RecordNavigatorHeight = SystemInformation.HorizontalScrollBarHeight;

			int v2 = rect.Height - RecordNavigatorHeight;

			if(RightToLeft == RightToLeft.Yes)
				vScroll.Location = rect.Location;
			else 
				vScroll.Location = new Point(rect.Right - vScrollWidth, rect.Top);
			vScroll.Size = new Size(vScrollWidth, v2);

			//
			//Bottom location and size
			//
			if (this.hScrollVisible)
			{
				Bottom.Location = new Point(rect.Left, rect.Bottom - RecordNavigatorHeight);
				Bottom.Size = new Size(rect.Width, RecordNavigatorHeight);
			}
			Bottom.Visible = this.hScrollVisible;

			if(this.hScrollVisible)
				rect.Height = rect.Height - Bottom.Height;

			// From here hScrollVisible governs only the scrollbar itself, which may be hidden
			// while the strip stays up for the navigator.
			switch(this.scrollBars)
			{
				case ScrollBars.Automatic :
					this.hScrollVisible = this.hScrollVisibleReal;
					break;

				case ScrollBars.Horizontal:
				case ScrollBars.Both:
					this.hScrollVisible = true;
					break;
				case ScrollBars.Vertical :
				default:
					this.hScrollVisible = false;
					break;
			}

			this.hScroll.Visible = this.hScrollVisible;

			this.UpdateLayout(this.Bottom, new EventArgs());

			this.vScroll.Visible = this.vScrollVisible;
			if (this.vScrollVisible)
			{
				if (RightToLeft == RightToLeft.Yes)
				{
					rect.X = rect.X + vScroll.Width;
					rect.Width = rect.Width - vScroll.Width;
				}
				else
					rect.Width = rect.Width - vScroll.Width;
			}
            ResumeLayout(true);

            // OnClientResize fires only when the content rectangle actually changed, so repeated
            // layouts with the same result do not notify derived classes.
            if (!rect.Equals(clientRectangle))
			{
				clientRectangle = rect;
				OnClientResize();
			}
		}
		/// <summary>
		/// Removing and re-adding moves the bottom strip and the vertical bar to the end of the
		/// Controls collection, after any controls added since.
		/// </summary>
		internal void Reorder()
		{
			Controls.Remove(this.Bottom);
			Controls.Add(this.Bottom);
			Controls.Remove(this.vScroll);
			Controls.Add(this.vScroll);
		}
		/// <summary>
		/// Client Rectangle.
		/// </summary>
		public new Rectangle ClientRectangle
		{
			get
			{
				return clientRectangle;
			}
		}
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged(e);
			UpdateLayout();
		}

		/// <summary>
		/// Hook for derived classes, called after UpdateLayout stores a changed content rectangle.
		/// </summary>
		protected virtual void OnClientResize()
		{
		}
		/// <summary>
		/// Set by the derived control when its content overflows vertically; it triggers a relayout
		/// only when the value changes.
		/// </summary>
		internal bool ScrollableVertical
		{
			get
			{
				return this.vScrollVisibleReal;
			}
			set
			{
				if(this.vScrollVisibleReal == value)
					return;

				this.vScrollVisibleReal = value;
				UpdateLayout();
			}
		}

		internal bool ScrollableHorizontal
		{
			get
			{
				return this.hScrollVisibleReal;
			}
			set
			{
				if(this.hScrollVisibleReal == value)
					return;

				this.hScrollVisibleReal = value;
				UpdateLayout();
			}
		}
		/// <summary>
		/// Sets minimum, then maximum, then value, with SmallChange falling back to 1 when
		/// non-positive. Any exception, for example a value outside the range, is swallowed, which
		/// can leave earlier properties already applied.
		/// </summary>
		internal void UpdateVScroll(int minimum,int maximum, int SmallChange,int val)
		{
			try 
			{
				this.vScroll.Minimum = minimum;
				this.vScroll.Maximum = maximum;
				if(SmallChange > 0) 
					this.vScroll.SmallChange = SmallChange;
				else 
					this.vScroll.SmallChange = 1;
				this.vScroll.Value = val;
			}
			catch
			{
			}
		}

		internal ScrollBarEx VerticalScroll
		{
			get
			{
				return this.vScroll;
			}
		}
		/// <summary>
		/// Same as UpdateVScroll, except that a non-positive SmallChange leaves the previous
		/// SmallChange in place.
		/// </summary>
		internal void UpdateHScroll(int minimum ,int maximum, int SmallChange, int val)
		{
			try 
			{
				this.hScroll.Minimum = minimum;
				this.hScroll.Maximum = maximum;
				if(SmallChange > 0) 
					this.hScroll.SmallChange = SmallChange;
				this.hScroll.Value = val;
			}
			catch
			{
			}
		}
	
		internal ScrollBarEx HorizontalScroll
		{
			get
			{
				return this.hScroll;
			}
		}

		/// <summary>
		/// Scroll Bars.
		/// </summary>
		[
		DefaultValue (ScrollBars.Automatic),
		Category ("Behavior")
		]
		public ScrollBars ScrollBars
		{
			get
			{
				return scrollBars;
			}
			set
			{
				if (scrollBars == value) 
					return;
				scrollBars = value;
				UpdateLayout();
			}
		}

		/// <summary>
		/// Scroll Bar Scroll.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] protected internal virtual void OnScrollBarScroll(int ScrollCode)
		{
		}

		internal bool AutoSizeMode
		{
			get
			{
				return this.autoSizeMode;
			}
			set
			{
				this.autoSizeMode = value;
			}
		}

		/// <summary>
		/// Show Record Navigator.
		/// </summary>
		[Category("Behavior"),DefaultValue(false)]
		public bool RecordNavigator
		{
			get 
			{
				return this.showRecordNavigator;
			}
			set
			{
				if(value != this.showRecordNavigator)
				{
					this.showRecordNavigator = value ;
					this.UpdateLayout();
					this.UpdateLayout(this.Bottom,EventArgs.Empty);
				}
			}
		}
        
		private void OnRecordNavigatorResize(object sender,EventArgs e)
		{
			// A navigator width change shifts the horizontal scrollbar, so only the bottom strip
			// is relaid out.
			this.UpdateLayout(null,e);
		}

		private void RecordNavigatorControl_OnNavigatorButtonClick(object sender, NavigatorButtonClickEventArgs e)
		{
			this.OnNavigatorButtonClick((int)e.ButtonType);
		}
		/// <summary>
		/// Navigator Button Click.
		/// </summary>
		protected internal virtual void OnNavigatorButtonClick(int navigatorButton)
		{
		}
		
		private void OnNavigatorMoveToRow(object sender, EventArgs e)
		{
			// Passes the navigator's TextPosition as the row to move to.
			this.OnNavigatorMoveToRow(this.RecordNavigatorControl.TextPosition);
		}
		/// <summary>
		/// Navigator Move To Row.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] protected internal virtual void OnNavigatorMoveToRow(int row)
		{
		}

		/// <summary>
		/// Control Style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Appearance")]
		public ControlStyle ControlStyle
		{
			get
			{
				return this.controlStyle;
			}
		}
		/// <summary>
		/// Replaces the shared style and hands it to both scrollbars and the navigator. Any
		/// exception during that is swallowed, and a null style skips only the panel color.
		/// </summary>
		internal void SetControlStyle(ControlStyle value)
		{
			this.controlStyle = value;
			try 
			{
				if (this.controlStyle != null)
				{
					Bottom.BackColor = controlStyle.ControlColor;
				}
				
				vScroll.ControlStyle = value;
				hScroll.ControlStyle = value;
				RecordNavigatorControl.SetControlStyle(value);
			}
			catch
			{
			}
		}
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged(e);
			if (this.controlStyle != null)
			{
				this.controlStyle.UpdateSystemColors();
				// Dropping the cached pen makes the next FlatBorderPen read build a new one.
				ResetFlatBorderPen();
			}
		}
		/// <summary>
		/// Flat Border Color used when BorderStyle is BorderStyle.Flat;
		/// </summary>
		public System.Drawing.Color FlatBorderColor
		{
			get
			{
				return this.flatBorderColor;
			}
			set
			{
				if (!this.flatBorderColor.Equals(value))
				{
					this.flatBorderColor = value;
					// The cached pen was made with the old color, so it is disposed and rebuilt
					// lazily.
					ResetFlatBorderPen();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Reset FlatBorder Color.
		/// </summary>
		public void ResetFlatBorderColor()
		{
			FlatBorderColor = SystemColors.WindowFrame;
		}

		/// <summary>
		/// Should Serialize FlatBorder Color.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeFlatBorderColor()
		{
			return !this.flatBorderColor.Equals(SystemColors.WindowFrame);
		}

		internal void ResetFlatBorderPen()
		{
			if (this.flatBorderPen != null)
			{
				this.flatBorderPen.Dispose();
				this.flatBorderPen = null;
			}
		}

		/// <summary>
		/// Created on first read from the current flatBorderColor and reused until
		/// ResetFlatBorderPen disposes it.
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
		System.Drawing.Pen IControlStyle.FlatBorderPen
		{
			get
			{
				return this.FlatBorderPen;
			}
		}
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			OnMouseWheelValue(e.Delta);
		}

		/// <summary>
		/// Negative deltas (wheel toward the user) increase Value and positive deltas decrease it,
		/// by SmallChange times the system's wheel scroll lines; with SmallChange 1 and 3 lines,
		/// one notch moves 3. Nothing happens unless content overflows vertically, and a zero delta
		/// is ignored.
		/// </summary>
		internal void OnMouseWheelValue(int mouseWheelValue)
		{
			if (mouseWheelValue < 0)
			{
				if (ScrollableVertical)
				{
					this.VerticalScroll.Value = this.VerticalScroll.Value + (this.VerticalScroll.SmallChange * SystemInformation.MouseWheelScrollLines);
				}
			}
			else if (mouseWheelValue > 0)
			{
				if (ScrollableVertical)
				{
					this.VerticalScroll.Value = this.VerticalScroll.Value - (this.VerticalScroll.SmallChange * SystemInformation.MouseWheelScrollLines);
				}
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether the control is going to be drawn using visual styles.
        /// </summary>
        [Editor(typeof(Janus.Windows.GridEX.Design.FlagsEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(ThemedArea.All)]
        [TypeConverter(typeof(Janus.Windows.GridEX.Design.FlagsEnumConverter))]
        public ThemedArea ThemedAreas
        {
            get
            {
                return this._ThemedAreas;
            }
            set
            {
                if (this._ThemedAreas != value)
                {
                    this._ThemedAreas = value;
                    // Layout is redone because the themed control border changes BorderWidth.
                    this.UpdateLayout();
                    this.OnThemedAreasChanged();
                    this.Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Occurs when the value of ThemedAreas changed.
        /// </summary>
        protected virtual void OnThemedAreasChanged()
        {
            if (this.vScroll != null)
                this.vScroll.ThemedScrollBar = this.IsThemedArea(ThemedArea.ScrollBars);

            if (this.hScroll != null)
                this.hScroll.ThemedScrollBar = this.IsThemedArea(ThemedArea.ScrollBars);

            if (this.RecordNavigatorControl != null)
                this.RecordNavigatorControl.Themed = this.IsThemedArea(ThemedArea.ScrollBars);
        }

        public new System.Drawing.Color BackColor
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

        /// <summary>
        /// Together with ResetBackColor, this makes the Window color the designer default that the
        /// constructor also sets.
        /// </summary>
        public new bool ShouldSerializeBackColor()
        {
            return !this.BackColor.Equals(SystemColors.Window);
        }

        public new void ResetBackColor()
        {
            this.BackColor = SystemColors.Window;
        }
    }
}
