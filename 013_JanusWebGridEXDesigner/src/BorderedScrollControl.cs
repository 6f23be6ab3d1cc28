/*
 * Provides a control that draws its own border and places a vertical scroll bar, plus a panel
 * holding the horizontal scroll bar, inside that border. The rectangle left over becomes the
 * client area that subclasses paint into. Every change to border style, scroll bar mode, required
 * flags, size or right-to-left reading runs LayoutControls. It shrinks the bounds by the border
 * width, decides which bars show, positions them, and calls OnClientResize when the leftover
 * rectangle differs from the stored one. Scroll bar events reach OnScrollBarScroll as one of four
 * codes, and the mouse wheel moves the vertical bar. The ButtonVisualStyle style object is shared with both
 * bars and colors the horizontal panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Designer.EditControls;
using Janus.Web.GridEX.Designer.Internal;

namespace Janus.Web.GridEX.Designer
{
	/// <summary>
	/// Implements IButtonVisualStyleOwner so a style change can recolor the horizontal panel and repaint the children.
	/// Subclasses override OnScrollBarScroll and OnClientResize to react to scrolling and to a new
	/// client rectangle.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced), System.ComponentModel.ToolboxItem(false)]
	internal class BorderedScrollControl : System.Windows.Forms.Control, IButtonVisualStyleOwner {
		/// <summary>
		/// Codes passed to OnScrollBarScroll: the Changed codes come from the bars' EventHandler
		/// subscriptions, and the ThumbTrack codes only from scroll events of type ThumbTrack.
		/// </summary>
		internal const int VerticalScrollChanged = 0;
		internal const int VerticalThumbTrack = 1;
		internal const int HorizontalScrollChanged = 2;
		internal const int HorizontalThumbTrack = 3;

		private BorderStyle borderStyle = BorderStyle.SunkenLight3D;
		/// <summary>
		/// The horizontal bar is never a direct child of this control: it lives inside
		/// horizontalPanel, which is what LayoutControls moves and shows.
		/// </summary>
		private DesignerScrollBar horizontalScrollBar, verticalScrollBar;
		internal Panel horizontalPanel;
		/// <summary>
		/// The rectangle left after removing the border and the visible bars; only LayoutControls
		/// writes it, and GetClientArea returns it without recomputing.
		/// </summary>
		private System.Drawing.Rectangle clientArea;
		private ScrollBars scrollBars = ScrollBars.Automatic;
		/// <summary>
		/// The Visible flags hold what LayoutControls decided for the current ScrollBars mode. The
		/// Required flags are set by owners and decide visibility only in Automatic mode, but they
		/// always decide whether a shown bar is enabled.
		/// </summary>
		private bool horizontalVisible, verticalVisible, horizontalRequired, verticalRequired;
		private System.Drawing.Color borderColor = System.Drawing.SystemColors.WindowFrame;
		/// <summary>
		/// Created on first use by GetBorderPen and disposed by ClearBorderPen whenever the border
		/// color or the system colors change.
		/// </summary>
		private System.Drawing.Pen borderPen;
		private ThemedArea themedAreas = ThemedArea.All;

		/// <summary>
		/// Border thickness in pixels, recomputed by UpdateBorderWidth before every layout; always
		/// 0, 1 or 2.
		/// </summary>
		internal int borderWidth;
		private bool stateFlag;
		internal ButtonVisualStyle controlStyle;

		/// <summary>
		/// InitializeComponents must run before UpdateLayout, because LayoutControls returns at
		/// once while horizontalPanel is null; the final layout sets the first clientArea.
		/// </summary>
		internal BorderedScrollControl()
			: base() {
			this.InitializeBackColor();

            this.InitializeComponents();

			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.Selectable, true);
			this.UpdateLayout();
		}
        #region Métodos de IButtonVisualStyleOwner
        #region ControlStyleChanged, LayoutChanged, ManagerChanged
        void IButtonVisualStyleOwner.OnControlStyleChanged()
        {
            // Invalidate(true) also repaints the scroll bars, which share the same style object.
            this.horizontalPanel.BackColor = controlStyle.Control;
            this.Invalidate(true);
        }
        #endregion
        #endregion
        #region Méetodos
        /// <summary>
        /// Every child added here, including the scroll bar and the panel, is taken out of the tab
        /// order so focus stays on this control.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e) {
			base.OnControlAdded (e);
            e.Control.TabStop = false;
		}
		private void InitializeBackColor() {
			SetBackColor(System.Drawing.SystemColors.Window);
		}

        /// <summary>
        /// The style is created first because both bars receive it through dz. The vertical bar and
        /// the panel start hidden until LayoutControls decides otherwise, and each bar gets one
        /// ScrollEventHandler and one EventHandler through AddScrollHandler and AddValueChangedHandler.
        /// </summary>
        private void InitializeComponents()
        {
            this.controlStyle = new ButtonVisualStyle(this);
            this.verticalScrollBar = new DesignerScrollBar(ScrollBarType.Vertical);
            this.verticalScrollBar.dz = this.controlStyle;
            this.horizontalScrollBar = new DesignerScrollBar(ScrollBarType.Horizontal);
            this.horizontalScrollBar.dz = this.controlStyle;
            this.horizontalPanel = new Panel();
            this.horizontalPanel.TabStop = false;
            this.verticalScrollBar.Visible = false;
            this.verticalScrollBar.TabStop = false;
            this.verticalScrollBar.AddScrollHandler(new ScrollEventHandler(this.OnVerticalScroll));
            this.verticalScrollBar.AddValueChangedHandler(new System.EventHandler(OnVerticalScrollChanged));
            this.horizontalScrollBar.TabStop = false;
            this.horizontalScrollBar.AddScrollHandler(new System.Windows.Forms.ScrollEventHandler(this.OnHorizontalScroll));
            this.horizontalScrollBar.AddValueChangedHandler(new System.EventHandler(this.OnHorizontalScrollChanged));

            this.horizontalPanel.TabStop = false;
            // Any resize of the panel fits the horizontal bar inside it again.
            this.horizontalPanel.Resize+=new EventHandler(this.OnHorizontalPanelResize);
            this.horizontalPanel.BackColor = System.Drawing.SystemColors.Control;
            this.horizontalPanel.Visible = false;

            SetBackColor(System.Drawing.SystemColors.Window);
            this.Controls.Add(this.horizontalPanel);
            // The panel goes in before the vertical bar; BringScrollBarsToFront adds them again in
            // the same order.
            this.horizontalPanel.Controls.Add(horizontalScrollBar);
            this.Controls.Add(this.verticalScrollBar);
        }

        /// <summary>
        /// Fits the horizontal bar into the panel and leaves a square of VerticalScrollBarWidth
        /// free where the vertical bar ends. The square is on the left with right-to-left reading
        /// and on the right otherwise. For example, with a panel 200 wide, a bar width of 17 and
        /// the vertical bar visible, the horizontal bar is 183 wide, at x 17 in right-to-left mode
        /// or at x 0 otherwise.
        /// </summary>
        private void OnHorizontalPanelResize(object sender, System.EventArgs e)
        {
            int width = 0;

            if (this.RightToLeft == RightToLeft.Yes && this.verticalVisible)
                this.horizontalScrollBar.Location = new Point(this.horizontalPanel.ClientRectangle.Left + SystemInformation.VerticalScrollBarWidth, this.horizontalPanel.ClientRectangle.Top);
            else
                this.horizontalScrollBar.Location = new Point(this.horizontalPanel.ClientRectangle.X + width, this.horizontalPanel.ClientRectangle.Top);

            if (this.verticalVisible)
                this.horizontalScrollBar.Size = new Size(this.horizontalPanel.ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth, this.horizontalPanel.ClientRectangle.Height);
            else
                this.horizontalScrollBar.Size = this.horizontalPanel.ClientRectangle.Size;
        }

        private void OnVerticalScrollChanged(object sender, EventArgs e)
        {
            OnScrollBarScroll(VerticalScrollChanged);
        }
        /// <summary>
        /// Only thumb dragging is forwarded from the scroll event; all other scroll event types
        /// stop here.
        /// </summary>
        private void OnVerticalScroll(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.ThumbTrack)
                OnScrollBarScroll(VerticalThumbTrack);
        }

        private void OnHorizontalScrollChanged(object sender, EventArgs e)
        {
            OnScrollBarScroll(HorizontalScrollChanged);

        }
        private void OnHorizontalScroll(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.ThumbTrack) 
                OnScrollBarScroll(HorizontalThumbTrack);
        }
        #region Propiedades Internas

		[global::System.Runtime.CompilerServices.SpecialName]
		public BorderStyle GetBorderStyle() {
			return borderStyle;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetBorderStyle(BorderStyle value) {
			// Values outside the BorderStyle enum throw InvalidEnumArgumentException before any
			// state changes.
			if(!System.Enum.IsDefined(typeof(BorderStyle),  value))
				throw new InvalidEnumArgumentException();

			// Only a real change lays the control out again, since the border width, and with it
			// the client area, can change.
			if(borderStyle != value) {
				borderStyle = value;
				this.UpdateLayout();
				Invalidate();
			}
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public Size GetClientAreaSize() {
			return this.GetClientArea().Size;
		}

		/// <summary>
		/// Sizes the control so its client area becomes value. It adds the border on both sides,
		/// lays out that trial rectangle to learn which bars will show, then adds their thickness.
		/// For example, 100x80 with a border of 2 and a 17-wide vertical bar gives a ClientSize of
		/// 121x84. The trial layout already updates clientArea and may call OnClientResize before
		/// the real layout.
		/// </summary>
		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetClientAreaSize(Size value) {
			UpdateBorderWidth();

			Size size = new Size(value.Width + borderWidth * 2, value.Height + borderWidth * 2);
			this.LayoutControls(new System.Drawing.Rectangle(0, 0, size.Width, size.Height));

			if(this.horizontalVisible)
				size.Height += this.horizontalPanel.Height;

			if(this.verticalVisible)
				size.Width += this.verticalScrollBar.Width;

			ClientSize = size;
		}
		/// <summary>
		/// Uses the same sums as SetClientAreaSize, but relies on the bar visibility from the last
		/// layout and changes nothing except borderWidth.
		/// </summary>
		internal Size CalculateSize(Size value) {
			UpdateBorderWidth();

			Size size = new Size(value.Width + borderWidth * 2, value.Height + borderWidth * 2);

			if(this.horizontalVisible)
				size.Height += this.horizontalPanel.Height;

			if(this.verticalVisible)
				size.Width += this.verticalScrollBar.Width;
			return size;
		}

		/// <summary>
		/// Layout runs before base.OnResize, so Resize subscribers already see the new clientArea.
		/// </summary>
		protected override void OnResize(EventArgs e) {
			UpdateLayout();
			base.OnResize(e);
		}

		protected override void OnVisibleChanged(EventArgs e) {
			base.OnVisibleChanged (e);
		}

		/// <summary>
		/// Flat and both Light3D styles give 1 pixel, Raised and Sunken give 2, and any other style
		/// gives 0. Any non-zero width becomes 2 when the border area is themed and ThemePainter.IsThemingAvailable()
		/// returns true.
		/// </summary>
		private void UpdateBorderWidth() {
            switch (this.borderStyle)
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
            if (borderWidth != 0 && IsThemed(ThemedArea.ControlBorder) && ThemePainter.IsThemingAvailable())
                borderWidth = 2;
		}

        /// <summary>
        /// True only when the area's flag is set in themedAreas and ThemePainter.IsThemingAvailable() also returns true.
        /// </summary>
        internal bool IsThemed(ThemedArea area)
        {
            if ((themedAreas & area) != 0 && ThemePainter.IsThemingAvailable())
                return true;
            return false;
        }

		/// <summary>
		/// With a themed border and a non-null theme, the rectangle goes through JNSAC.a with
		/// theme.b(). The rectangle that comes back is then passed, with a temporary Window-colored
		/// pen, to another JNSAC.a overload, and the pen is disposed afterwards. Style None draws
		/// nothing on this path. Every other case hands the style and borderStyle to JNSAC.a.
		/// </summary>
		internal void DrawBorder(Graphics g, JanusGridEXUIRenderer theme) {
            System.Drawing.Rectangle rect = this.ClientRectangle;
			if(IsThemed(ThemedArea.ControlBorder) && theme != null) {
				BorderStyle style = borderStyle;

				if(style != BorderStyle.None) {
					rect = PaintHelper.DrawFlatBorder(g, theme.PenShadowControlDark, rect);

					Pen pen = new Pen(System.Drawing.SystemColors.Window );

					PaintHelper.DrawFlatBorder(g, pen, rect);

					pen.Dispose();
				}
			}
			else
				PaintHelper.DrawBorder(g, controlStyle, rect, borderStyle);
		}
		private void UpdateLayout() {
			LayoutControls(ClientRectangle);
		}

		/// <summary>
		/// Works on rect instead of ClientRectangle so SetClientAreaSize can try out a size first.
		/// For each axis, Automatic follows the Required flag, the axis's own mode or Both forces
		/// the bar on, and any other mode hides it.
		/// </summary>
		private void LayoutControls(System.Drawing.Rectangle rect) {
			if(horizontalPanel == null)
				return;

			this.SuspendLayout();
			UpdateBorderWidth();

			int width = 0, height = 0, sb_height = 0;

			System.Drawing.Rectangle bounds = rect;
			bounds.Inflate(-borderWidth, -borderWidth);
			
			ScrollBars vs = scrollBars;

			switch(vs) {
				case ScrollBars.Automatic:
					verticalVisible = verticalRequired;
					break;
				case ScrollBars.Vertical:
				case ScrollBars.Both:
					verticalVisible = true;
					break;
				default:
					verticalVisible = false;
					break;
			}

			// A bar shown only because the mode forces it, with no scrolling required, is shown
			// disabled; a hidden bar is left enabled.
			verticalScrollBar.Enabled = !verticalVisible || verticalRequired;
			ScrollBars hs = scrollBars;

			switch(hs) {
				case ScrollBars.Automatic:
					horizontalVisible = horizontalRequired;
					break;
				case ScrollBars.Horizontal:
				case ScrollBars.Both:
					horizontalVisible = true;
					break;
				default:
					horizontalVisible = false;
					break;
			}

			horizontalScrollBar.Enabled = !horizontalVisible || horizontalRequired;

			// Bar thickness comes from system metrics, not from the bars' own sizes; a hidden axis
			// adds 0.
			if(verticalVisible)
				width = SystemInformation.VerticalScrollBarWidth;

			if(horizontalVisible)
				sb_height = SystemInformation.HorizontalScrollBarHeight;

			// The vertical bar stops above the horizontal panel so the two don't overlap. For
			// example, bounds 200 high with a horizontal bar 17 high give a vertical bar 183 high.
			height = bounds.Height - sb_height;

			// With right-to-left reading the vertical bar sits at the left edge of the bounds;
			// otherwise it sits flush with the right edge. When hidden, its width is 0.
			if(this.RightToLeft == RightToLeft.Yes)
				verticalScrollBar.Location = bounds  .Location;
			else
				verticalScrollBar.Location = new System.Drawing.Point(bounds.Right - width,
					bounds.Top);

			verticalScrollBar.Size = new System.Drawing.Size(width, height);

			// The panel is moved only when shown; a hidden panel keeps its last bounds.
			if(horizontalVisible) {
				horizontalPanel.Location = new System.Drawing.Point(bounds.Left,
				bounds.Bottom - sb_height);
				horizontalPanel.Size = new System.Drawing.Size(bounds.Width, sb_height);
			}

			horizontalPanel.Visible = horizontalVisible;

			if(horizontalVisible)
				bounds.Height -= horizontalPanel.Height;


			ScrollBars vs2 = scrollBars;

			switch(vs2) {
				case ScrollBars.Automatic:
					horizontalVisible = horizontalRequired;
					break;
				case ScrollBars.Horizontal:
				case ScrollBars.Both:
					horizontalVisible = true;
					break;
				default:
					horizontalVisible = false;
					break;
			}

			horizontalScrollBar.Visible = horizontalVisible;

			// Called directly because the panel's size may not change, so it raises no Resize, yet
			// the vertical bar's visibility still changes how the horizontal bar fits.
			OnHorizontalPanelResize(horizontalPanel, new EventArgs());

			verticalScrollBar.Visible = verticalVisible;

			// With right-to-left reading the client area starts just right of the vertical bar;
			// in both cases the bar's width is taken off the client width.
			if(verticalVisible) {
				if(RightToLeft == RightToLeft. Yes)
					bounds.X = verticalScrollBar.Bounds.Right;
				bounds.Width -= verticalScrollBar.Width;
			}

			// ResumeLayout(true) runs any pending child layout before the new client rectangle is
			// compared with the stored one.
			this.ResumeLayout(true);

			// OnClientResize fires only when the rectangle really changed, so repeated layouts
			// with the same result don't make subclasses rebuild.
			if(!bounds.Equals(clientArea)) {
				clientArea = bounds;
				OnClientResize();
			}
		}

        /// <summary>
        /// Removing and adding each one again moves it to the end of the Controls collection, which
        /// changes its z-order relative to children that subclasses added.
        /// </summary>
        internal void BringScrollBarsToFront()
        {
            this.Controls.Remove(this.horizontalPanel);
            this.Controls.Add(this.horizontalPanel);
            this.Controls.Remove(this.verticalScrollBar);
            this.Controls.Add(this.verticalScrollBar);
        }

		[global::System.Runtime.CompilerServices.SpecialName]
		public Rectangle GetClientArea() {
			return clientArea;
		}

		protected override void OnRightToLeftChanged(EventArgs e) {
			base.OnRightToLeftChanged(e);

			UpdateLayout();
		}

		/// <summary>
		/// Called by LayoutControls only when clientArea changes; the base version does nothing.
		/// </summary>
		protected virtual void OnClientResize() {
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		internal bool GetVerticalScrollRequired() {
			return this.verticalRequired;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetVerticalScrollRequired(bool value) {
			// The same value is ignored; a change runs layout again, which can show or hide the
			// bar in Automatic mode and enables or disables it.
			if(verticalRequired == value)
				return;

			verticalRequired = value;
			UpdateLayout();
		}
		[global::System.Runtime.CompilerServices.SpecialName]
		internal bool GetHorizontalScrollRequired() {
			return horizontalRequired;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetHorizontalScrollRequired(bool value) {
			if(horizontalRequired == value)
				return;

			horizontalRequired = value;
			UpdateLayout();
		}

		/// <summary>
		/// Hands minimum, maximum, itemHeight and value to the bar in that order; a non-positive
		/// itemHeight makes no SetLargeChange call. Any exception is swallowed, so callers never see a
		/// failure, and the steps after the failing one are skipped.
		/// </summary>
		internal void SetHorizontalScrollRange(int minimum, int maximum, int itemHeight, int value) {
			try {
			this.horizontalScrollBar.SetMinimum(minimum);
			this.horizontalScrollBar.SetMaximum(maximum);
			if(itemHeight > 0)
				this.horizontalScrollBar.SetLargeChange(itemHeight);
			this.horizontalScrollBar.SetValue(value);
			}
			catch {}
		}
		[global::System.Runtime.CompilerServices.SpecialName]
		internal DesignerScrollBar GetHorizontalScrollBar() {
			return horizontalScrollBar;
		}

		/// <summary>
		/// Unlike the horizontal version, a non-positive itemHeight is replaced by 1 instead of
		/// being skipped.
		/// </summary>
		internal void SetVerticalScrollRange(int minimum, int maximum, int itemHeight, int value) {
			try {
			this.verticalScrollBar.SetMinimum(minimum);
			this.verticalScrollBar.SetMaximum(maximum);
			if(itemHeight > 0)
				this.verticalScrollBar.SetLargeChange(itemHeight);
			else
				this.verticalScrollBar.SetLargeChange(1);
			this.verticalScrollBar.SetValue(value);
			}
			catch {}
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		internal DesignerScrollBar GetVerticalScrollBar() {
			return verticalScrollBar;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public ScrollBars GetScrollBars() {
			return scrollBars;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetScrollBars(ScrollBars value) {
			if(scrollBars == value)
				return;

			scrollBars = value;
			UpdateLayout();
		}

		/// <summary>
		/// Called with one of the four scroll codes above; the base version does nothing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void OnScrollBarScroll(int ScrollCode)
        {
           
        }
		
		[global::System.Runtime.CompilerServices.SpecialName]
		internal bool GetStateFlag() {
			return stateFlag;
		}
		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetStateFlag(bool value) {
			stateFlag = value;
		}
		#endregion
		#region Propiedades Públicas

		[global::System.Runtime.CompilerServices.SpecialName]
		public ButtonVisualStyle GetControlStyle() {
			return controlStyle;
		}

		/// <summary>
		/// The style is stored before the try, so it is kept even if recoloring or passing it to
		/// the bars throws; such exceptions are swallowed.
		/// </summary>
		internal void SetControlStyle(ButtonVisualStyle value) {
			controlStyle = value;

            try
            {
                this.horizontalPanel.BackColor = controlStyle.Control;
                this.verticalScrollBar.dz = value;
                this.horizontalScrollBar.dz = value;
            }
            catch { }
		}

		/// <summary>
		/// When the system colors change, adw() is called on the style and the cached pen is
		/// dropped, so the next GetBorderPen builds a new one.
		/// </summary>
		protected override void OnSystemColorsChanged(EventArgs e) {
			base.OnSystemColorsChanged (e);
			if(controlStyle != null) {
				controlStyle.Reset();
				ClearBorderPen();
			}
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public System.Drawing.Color GetBorderColor() {
			return borderColor;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetBorderColor(Color  value) {
			// An equal color is ignored; a new one discards the cached pen and repaints.
			if(!borderColor.Equals(value)) {
				borderColor = value;
				ClearBorderPen();
				Invalidate();
			}
		}

		public void RestoreDefaultBorderColor() {
			SetBorderColor(System.Drawing.SystemColors.WindowFrame);
		}

		/// <summary>
		/// Color.Equals also compares how a color was created, so an ARGB color equal in value to
		/// WindowFrame still counts as changed.
		/// </summary>
		public bool IsBorderColorChanged() {
			return !borderColor.Equals(System.Drawing.SystemColors.WindowFrame);
		}

		internal void ClearBorderPen() {
			if(borderPen != null) {
				borderPen.Dispose();
				borderPen = null;
			}
		}

		/// <summary>
		/// Builds a pen in borderColor on first use and caches it. Callers must not dispose it,
		/// because ClearBorderPen owns that step.
		/// </summary>
		[global::System.Runtime.CompilerServices.SpecialName]
		internal System.Drawing.Pen GetBorderPen() {
			if(borderPen == null)
				borderPen = new Pen(borderColor);

			return borderPen;
		}

        System.Drawing.Pen IButtonVisualStyleOwner.FlatBorderPen
        {
            get { return this.GetBorderPen(); }
        }



		protected override void OnMouseWheel(MouseEventArgs e) {
			base.OnMouseWheel (e);
            ScrollByWheel(e.Delta);
		}

		/// <summary>
		/// A negative delta adds g() times the system wheel line count to f() and passes the sum to
		/// d(); a positive delta subtracts it. A zero delta, or no required vertical scrolling,
		/// does nothing. For example, with f() 10, g() 1, 3 lines and delta -120, the call is
		/// d(13).
		/// </summary>
		internal void ScrollByWheel(int delta) {
			if(delta < 0) {
				if(GetVerticalScrollRequired()) {
					verticalScrollBar.SetValue(verticalScrollBar.GetValue() + verticalScrollBar.GetSmallChange() * System.Windows.Forms.SystemInformation.MouseWheelScrollLines);
				}
			}
			else
				if(delta > 0)
					if(GetVerticalScrollRequired()) {
						verticalScrollBar.SetValue(verticalScrollBar.GetValue() - verticalScrollBar.GetSmallChange() * System.Windows.Forms.SystemInformation.MouseWheelScrollLines);

					}
		}

        [global::System.Runtime.CompilerServices.SpecialName]
        public ThemedArea GetThemedAreas()
        {
            return themedAreas;
        }

        /// <summary>
        /// A change updates the bars' theming through OnThemedAreasChanged before repainting the
        /// children.
        /// </summary>
        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetThemedAreas(ThemedArea value)
        {
            if (themedAreas != value)
            {
                themedAreas = value;
                OnThemedAreasChanged();
                UpdateLayout();
                Invalidate(true);
            }
        }
        /// <summary>
        /// Tells each bar, through a(), whether scroll bars are themed; the null checks guard bars
        /// that don't exist yet.
        /// </summary>
        protected virtual void OnThemedAreasChanged()
        {
            if (verticalScrollBar != null)
                verticalScrollBar.SetThemed(IsThemed(ThemedArea.ScrollBars));
            if (horizontalScrollBar != null)
                horizontalScrollBar.SetThemed(IsThemed(ThemedArea.ScrollBars));
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public Color GetBackColor()
        {
            return base.BackColor;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public void SetBackColor(Color value)
        {
            // Writes base.BackColor directly. The initial color is Window, which
            // IsBackColorChanged and RestoreDefaultBackColor treat as the default.
            base.BackColor = value; 
        }

        public bool IsBackColorChanged()
        {
            return !GetBackColor().Equals(System.Drawing.SystemColors.Window);
        }

        public void RestoreDefaultBackColor()
        {
            SetBackColor(System.Drawing.SystemColors.Window);
        }
	

	#endregion
	#endregion

}
}
