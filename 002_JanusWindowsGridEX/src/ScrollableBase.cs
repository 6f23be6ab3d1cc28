/*
 * Wraps a client area with a border, a vertical bar, and a bottom band holding a record navigator
 * and a horizontal bar. LayoutSubscrBand does the central work. It derives the border width from
 * the visual style and BorderStyle, picks which bars show from ScrollBars and the need flags set
 * through UseHScroll and UseVScroll, and places them. It also stores the inner rectangle that
 * ClientRectangle returns. Resizing, right-to-left, border, theme and style changes all lead back
 * to it. Bar movement, navigator actions and wheel input reach subclasses through virtual hooks
 * that carry numeric codes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
    #region Scroll management control
    /// <exclude/>
	[System.ComponentModel.ToolboxItem(false), System.ComponentModel.EditorBrowsable(EditorBrowsableState.Advanced)]
    public class ScrollableBase : System.Windows.Forms.Control, JNSL
    {
        #region member variables
        private BorderStyle borderStyle = BorderStyle.SunkenLight3D;
        
        private EditControls.JNSAT 
            hscrollBar,
            vscrollBar;
        
        internal Panel mainBand;
        internal EditControls.JNSAQ recordNavigator;

        /// <summary>
        /// useVS and useHS hold what the last layout chose to show, while needVS and needHS hold
        /// what the owner reported through UseVScroll and UseHScroll. After a layout, useHS
        /// reflects the horizontal bar itself, not the navigator band.
        /// </summary>
        private bool useHS = false, useVS = false, needVS = false, needHS = false;

        private ScrollBars scrollBars = ScrollBars.Automatic;

		private bool bottomToTop = false;

	    /// <summary>
	    /// Inner area left after the border, bottom band and vertical bar. ClientRectangle returns
	    /// it, and each layout compares against it to decide whether OnClientResize runs.
	    /// </summary>
	    private Rectangle currentClientBounds = Rectangle.Empty;
		/// <summary>
		/// Border thickness in pixels on each side, recomputed by VisualUpdateBorderSize before
		/// each size calculation.
		/// </summary>
		internal int borderSize = 0;
		private bool recordNav = false;
		private bool searchHighLight = false;

		internal ControlStyle currentStyle;
		private GridEXVisualStyleAreas visualStyleAreas;

		private ThemedArea themedArea = ThemedArea.All;
        #endregion

        #region construction

        /// <summary>
        /// Children are created before the first layout, because LayoutSubscrBand does nothing
        /// while mainBand is still null.
        /// </summary>
        internal ScrollableBase()
        {
            Init();
			InitSubscrBand();
            base.SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.Selectable, true);
			this.componentsLayout();
        }
        #endregion

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			// Every child added, including the bars, band and navigator, is kept out of the tab
			// order so focus stays on the control itself.
			e.Control.TabStop = false;
		}

		#region init
        private void Init()
		{
			BackColor = System.Drawing.SystemColors.Window;
        }
		#endregion

		void JNSL.OnControlStyleChanged()
		{
			// After a style change, the band takes the navigation border color and the navigator
			// takes the new style before everything repaints, children included.
			this.mainBand.BackColor = this.currentStyle.GetDrawingStyle().GridExColors.NavigationBorderColor;
			this.recordNavigator.SetCurrentLayoutStyle(this.currentStyle);
			this.Invalidate(true);
		}

		JNSBH JNSL.GetDrawingStyle(GridStyleArea styleArea)
		{
			return this.getStyle(styleArea);
		}

		Font JNSL.ControlStyleFont
		{
			get
			{
				return this.Font;
			}
		}

		ImageList JNSL.GetImageList()
		{
			return this.GetControlImageList();
		}

		bool JNSL.IsRightToLeft
		{
			get {return RightToLeft == RightToLeft.Yes;}
		}

		protected virtual ImageList GetControlImageList()
		{
			return null;
		}

		#region initialize Subscriber's band
        /// <summary>
        /// Builds the two bars, the bottom band and the navigator, and wires their events. The
        /// navigator and horizontal bar live inside mainBand, while the vertical bar is a direct
        /// child of the control.
        /// </summary>
        private void InitSubscrBand()
		{
			visualStyleAreas = new GridEXVisualStyleAreas(this);
			currentStyle = new ControlStyle(this);
			
			//Vertical Scroll
			this.vscrollBar = new Janus.Windows.GridEX.EditControls.JNSAT(ScrollBarType.Vertical);
			this.vscrollBar.CurrentControlStyle = currentStyle;

			//Horizontal Scroll
			this.hscrollBar = new Janus.Windows.GridEX.EditControls.JNSAT(ScrollBarType.Horizontal);
			this.hscrollBar.CurrentControlStyle = currentStyle;
            
			this.mainBand = new System.Windows.Forms.Panel();
			this.mainBand.TabStop = false;

			this.recordNavigator = new EditControls.JNSAQ();
			this.recordNavigator.TabStop = false;
			this.recordNavigator.SetCurrentLayoutStyle(this.currentStyle);
			this.recordNavigator.Enabled = false;

			this.recordNavigator.Resize += new EventHandler(recordNavigator_Resize);
			this.recordNavigator.ButtonClicked += new JNSAS(recordNavigator_ButtonClicked);
			this.recordNavigator.MoveToRow += new EventHandler(recordNavigator_MoveToRow);
			// The navigator starts hidden unless recordNav is already set; OnResizeScroll later
			// switches its visibility as recordNav changes.
			this.recordNavigator.Visible = this.recordNav;

 			this.vscrollBar.Visible = false;
			this.vscrollBar.TabStop = false;
			this.vscrollBar.Scroll += new ScrollEventHandler(this.OnVScroll);
			this.vscrollBar.EnteredMouse += new EventHandler(OnVEnterScroll);

			this.hscrollBar.TabStop = false;
			this.hscrollBar.Scroll += new ScrollEventHandler(OnHScroll);
			this.hscrollBar.EnteredMouse += new EventHandler(OnHEnterScroll);
			mainBand.TabStop = false;

			// Any resize of the band re-runs OnResizeScroll, so the navigator and horizontal bar
			// follow the band's new size.
			mainBand.Resize += new EventHandler(this.OnResizeScroll);
			this.mainBand.Paint += new PaintEventHandler(mainBand_Paint);

 			this.mainBand.BackColor = System.Drawing.SystemColors.Control;
 			this.mainBand.Visible = false;
			this.BackColor = System.Drawing.SystemColors.Window;
			//	Add the components
			base.Controls.Add(this.mainBand);
			this.mainBand.Controls.Add(this.recordNavigator);
			this.mainBand.Controls.Add(this.hscrollBar);
			base.Controls.Add(this.vscrollBar);
        }
		
        private void mainBand_Paint(object sender, PaintEventArgs e)
        {
			EditControls.JNSAQ.PaintNavigator(e.Graphics, mainBand.ClientRectangle, this.currentStyle);
        }
  
        /// <summary>
        /// Splits the bottom band between the navigator and the horizontal bar. In left-to-right
        /// layout the navigator sits at the left and the bar follows it. In right-to-left layout
        /// the navigator is at the right and the bar starts at the left, shifted past the vertical
        /// bar when one is shown.
        /// </summary>
        private void OnResizeScroll(object sender, EventArgs e)
        {
			int recordsNavigatorWidth = 0;
			if (recordNav)
			{
				this.recordNavigator.Top = 0;
				this.recordNavigator.Visible = true;
				this.recordNavigator.PerformAutoSize();
				recordsNavigatorWidth = this.recordNavigator.Width;
			}
			else
			{
				this.recordNavigator.Visible = false;
				// With no navigator, it is hidden and moved below the band's visible area.
				this.recordNavigator.Top = this.mainBand.Height;
			}
            if (this.RightToLeft == RightToLeft.Yes)
            {
				if (this.useVS)
				{
					this.hscrollBar.Location =
						new Point(this.mainBand.ClientRectangle.Left + SystemInformation.VerticalScrollBarWidth, this.mainBand.ClientRectangle.Top);
					if (recordNav)
					{
						this.recordNavigator.Location =
							new Point(this.mainBand.ClientRectangle.Right - this.recordNavigator.Width, this.mainBand.ClientRectangle.Top);
					}

				}
				else
				{
					this.hscrollBar.Location =
						new Point(mainBand.ClientRectangle.Left, this.mainBand.ClientRectangle.Top);
					if (recordNav)
					{
						this.recordNavigator.Location =
							new Point(this.mainBand.ClientRectangle.Right - this.recordNavigator.Width, this.mainBand.ClientRectangle.Top);
					}
				}
            }
            else
            {
				if (recordNav)
				{
					this.recordNavigator.Location =
						new Point(this.mainBand.ClientRectangle.X, this.mainBand.ClientRectangle.Top);
				}
				this.hscrollBar.Location =
					new Point(this.mainBand.ClientRectangle.X + recordsNavigatorWidth , this.mainBand.ClientRectangle.Top);
			}
            // Bar width is the band width minus the vertical bar width (when shown) and the
            // navigator width. For example, a 300 px band with a 120 px navigator and a 17 px
            // vertical bar leaves 163 px. In left-to-right layout that bar spans x 120 to 283,
            // leaving the corner under the vertical bar empty.
            if (this.useVS)
            {
				if (recordNav)
				{
					this.hscrollBar.Size = new Size(this.mainBand.ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth - recordsNavigatorWidth, this.mainBand.ClientRectangle.Height);
				}
				else
				{
					this.hscrollBar.Size = new Size(this.mainBand.ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth, this.mainBand.ClientRectangle.Height);
				}
            }
            else
            {
				if (recordNav)
				{
					this.hscrollBar.Size = new System.Drawing.Size(this.mainBand.ClientRectangle.Width - recordsNavigatorWidth, this.mainBand.ClientRectangle.Height);
				}
				else
				{
					this.hscrollBar.Size = this.mainBand.ClientRectangle.Size;
				}
            }
        }

        /// <summary>
        /// The vertical and horizontal bar events map to scroll codes passed to OnScrollBarScroll.
        /// Code 0 is mouse entering the vertical bar, 1 is its thumb drag, 2 is mouse entering the
        /// horizontal bar, and 3 is its thumb drag.
        /// </summary>
        private void OnVEnterScroll(object sender, System.EventArgs e)
        {
            this.OnScrollBarScroll(0);
        }
        
        private void OnVScroll(object sender, ScrollEventArgs e)
        {
            // Only thumb dragging is forwarded; other scroll event types raise no hook from here.
            if (e.Type == ScrollEventType.ThumbTrack)
            {
                this.OnScrollBarScroll(1);
            }
        }

        private void OnHEnterScroll(object sender, System.EventArgs e)
        {
            this.OnScrollBarScroll(2);
        }

        private void OnHScroll(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.ThumbTrack)
            {
                this.OnScrollBarScroll(3);
            }
        }
		#endregion

		[System.ComponentModel.DefaultValue(Janus.Windows.GridEX.BorderStyle.SunkenLight3D), System.ComponentModel.Description("Represents the border style for the control."), System.ComponentModel.Category("Appearance")]
		public Janus.Windows.GridEX.BorderStyle BorderStyle
		{
			get{return this.borderStyle;}
			set
			{
				// Undefined enum values are rejected before storing. A change re-runs layout
				// because the border thickness, and so the inner area, depends on this value.
				if(!System.Enum.IsDefined(typeof(Janus.Windows.GridEX.BorderStyle),value))
					throw new InvalidEnumArgumentException();
				if (this.borderStyle != value)
				{	
					this.borderStyle = value;
					this.componentsLayout();
					this.Invalidate();
				}	
			}

		}

		/// <summary>
		/// Hides the base ClientSize. Setting it treats the value as the inner area and grows the
		/// outer size by the border and any shown bars. For example, 200x100 with a 2 px border
		/// gives 204x104. If the band is shown and is, say, 17 px tall, the result becomes 204x121.
		/// </summary>
		public Size ClientSize
		{
			get
			{
				return this.ClientRectangle.Size;
			}
			set
			{
				VisualUpdateBorderSize();

				Size currentBorderSize = new Size(value.Width + borderSize * 2, value.Height + borderSize * 2);
				// Layout runs first so useHS and useVS reflect the new size before they decide
				// which bar sizes to add.
				LayoutSubscrBand(new Rectangle(0, 0, currentBorderSize.Width, currentBorderSize.Height));

				// recordNav is tested as well because after layout useHS covers only the
				// horizontal bar, while the band is also shown for the navigator.
				if (this.useHS || this.recordNav)
				{
					currentBorderSize.Height += this.mainBand.Height;
				}

				if (this.useVS)
				{
					currentBorderSize.Width += this.vscrollBar.Width;
				}
				
				base.ClientSize = currentBorderSize;
			}
		}

		/// <summary>
		/// Computes the outer size for a given inner size without running a layout. It relies on
		/// the bar choices from the last layout, and unlike the ClientSize setter it adds the band
		/// height only when useHS is set.
		/// </summary>
		internal Size DevGetSizeFromClientSize(Size borderedBoundsSize)
		{
			VisualUpdateBorderSize();
			Size currentBorderSize = new Size(borderedBoundsSize.Width + borderSize * 2, borderedBoundsSize.Height + borderSize * 2);
			if (this.useHS)
			{
				currentBorderSize.Height += this.mainBand.Height;
			}

			if (this.useVS)
			{
				currentBorderSize.Width += this.vscrollBar.Width;
			}
			return currentBorderSize;
		}

		protected override void OnResize(EventArgs e)
		{
			// Layout runs before the base raises Resize, so handlers already see the updated inner
			// rectangle.
			componentsLayout();
			base.OnResize(e);
		}
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
			{
				componentsLayout();
			}
		}

		/// <summary>
		/// Office2003 style always gives 1 px. Any other themed border gives 2 px. Unthemed borders
		/// use 1 px for flat and light 3D styles and 2 px for raised and sunken. BorderStyle.None
		/// overrides every case with 0.
		/// </summary>
		private void VisualUpdateBorderSize()
		{
			JNSBH styles = this.getStyle(GridStyleArea.ControlBorder);
			if (styles.Style == VisualStyle.Office2003)
			{
				borderSize = 1;
			}
			else if (styles.EnableVisualStyles)
			{
				borderSize = 2;
			}
			else
			{
				switch (this.borderStyle)
				{
					case BorderStyle.Flat:
					case BorderStyle.RaisedLight3D:
					case BorderStyle.SunkenLight3D:
						this.borderSize = 1;
						break;
					case BorderStyle.Raised:
					case BorderStyle.Sunken:
						this.borderSize = 2;
						break;
				}
			}
			if (this.borderStyle == BorderStyle.None)
				this.borderSize = 0;

		}

		internal bool IsThemedArea(ThemedArea themedArea)
		{
			// Requires both a flag overlapping the requested area in ThemedAreas and
			// JNSCY.IsThemeActive; if several flags are passed, any single overlap is enough.
			if ((this.themedArea & themedArea) != 0 && JNSCY.IsThemeActive())
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Resolves the style for one grid area. The area's own style from VisualStyleAreas is used
		/// unless it is Default, in which case the control's VisualStyle applies. Gridlines always
		/// use the control's style. An area not listed returns a freshly constructed JNSBH with
		/// nothing set.
		/// </summary>
		internal JNSBH getStyle(GridStyleArea styleArea)
		{
			JNSBH result = new JNSBH();
			switch (styleArea)
			{
				case GridStyleArea.ScrollBars:
					result.Style = GetAreaStyle(visualStyleAreas.ScrollBarsStyle, this.VisualStyle);
					result.EnableVisualStyles = IsThemedArea(ThemedArea.ScrollBars);
					break;
				case GridStyleArea.EditControls:
					result.Style = GetAreaStyle(visualStyleAreas.EditControlsStyle, this.VisualStyle);
					result.EnableVisualStyles = IsThemedArea(ThemedArea.EditControls);
					break;
				case GridStyleArea.Cards:
					result.Style = GetAreaStyle(visualStyleAreas.CardsStyle, this.VisualStyle);
					result.EnableVisualStyles = IsThemedArea(ThemedArea.Cards);
					break;
				case GridStyleArea.ControlBorder:
					result.Style = GetAreaStyle(visualStyleAreas.ControlBorderStyle, this.VisualStyle);
					result.EnableVisualStyles = IsThemedArea(ThemedArea.ControlBorder);
					break;
				case GridStyleArea.GroupByBox:
					result.Style = GetAreaStyle(visualStyleAreas.GroupByBoxStyle, this.VisualStyle);
					result.EnableVisualStyles = IsThemedArea(ThemedArea.GroupByBox);
					break;
				case GridStyleArea.GroupRows:
					result.Style = GetAreaStyle(visualStyleAreas.GroupRowsStyle, this.VisualStyle);
					result.EnableVisualStyles = IsThemedArea(ThemedArea.GroupRows);
					break;
				case GridStyleArea.Headers:
					result.Style = GetAreaStyle(visualStyleAreas.HeadersStyle, this.VisualStyle);
					result.EnableVisualStyles = IsThemedArea(ThemedArea.Headers);
					break;
				case GridStyleArea.TreeGliphs:
					result.Style = GetAreaStyle(visualStyleAreas.TreeGliphsStyle, this.VisualStyle);
					result.EnableVisualStyles = IsThemedArea(ThemedArea.TreeGliphs);
					break;
				case GridStyleArea.Gridlines:
					result.Style = this.VisualStyle;
					result.EnableVisualStyles = IsThemedArea(ThemedArea.Gridlines);
					break;
				case GridStyleArea.CheckBoxes:
					result.Style = GetAreaStyle(visualStyleAreas.CheckBoxStyle, this.VisualStyle);
					result.EnableVisualStyles = IsThemedArea(ThemedArea.CheckBoxes);
					break;
			}
			return result;
		}

		private VisualStyle GetAreaStyle(VisualStyle areaStyle, VisualStyle controlStyle)
		{
			if (areaStyle == VisualStyle.Default)
			{
				return controlStyle;
			}
			else
			{
				return areaStyle;
			}
		}

		internal void PaintControl(Graphics graphics)
		{
			if (this.currentStyle != null)
			{
				// Draws the border across the full base client rectangle, not the inner area;
				// nothing is drawn while no ControlStyle is set.
				this.currentStyle.Paint(graphics, base.ClientRectangle, this.borderStyle, Enabled);
			}
		}


        #region layout
        
        private void componentsLayout()
        {
			Rectangle bounds = base.ClientRectangle;
			LayoutSubscrBand(bounds);
        }

		/// <summary>
		/// Lays out every child inside bounds and updates currentClientBounds. It returns early
		/// when mainBand is null, which is the case before InitSubscrBand has run and after
		/// Dispose.
		/// </summary>
		private void LayoutSubscrBand(Rectangle bounds)
		{
			if (mainBand == null) return;

			SuspendLayout();

			VisualUpdateBorderSize();

			int b = 0, w = 0, h = 0;

			Rectangle rect = bounds;
			// rect starts as bounds shrunk by the border on every side; the band and vertical bar
			// are then carved out of it.
			rect.Inflate(-this.borderSize, -this.borderSize);
			switch (this.scrollBars)
			{
				case ScrollBars.Automatic:
					this.useVS = this.needVS;
					break;
				case ScrollBars.Vertical:
				case ScrollBars.Both:
					this.useVS = true;
					break;
				case ScrollBars.None:
				default:
					this.useVS = false;
					break;
			}
			// A vertical bar forced on by ScrollBars while the content does not need it is shown
			// disabled rather than hidden.
			this.vscrollBar.Enabled = !this.useVS || this.needVS;

			if (this.recordNav)
			{
				// An active navigator forces the band to show even when no horizontal bar is
				// wanted, so the band is sized for it below.
				this.useHS = true;
			}
			else
			{
				switch (this.scrollBars)
				{
					case ScrollBars.Automatic:
						this.useHS = this.needHS;
						break;
					case ScrollBars.Horizontal:
					case ScrollBars.Both:
						this.useHS = true;
						break;
					default:
						this.useHS = false;
						break;
				}
			}
			this.hscrollBar.Enabled = !this.useHS || this.needHS;

			// First, measure vertical scrollbar
			if (this.useVS)
				w = SystemInformation.VerticalScrollBarWidth;

			// Then, horizontal scrollbar
			if (this.useHS)
				h = SystemInformation.HorizontalScrollBarHeight;

			// The vertical bar stops above the band, so its height is the inner height minus the
			// band height, or the full height when there is no band.
			b = rect.Height - h;

			// Set their respective locations
			if (this.RightToLeft == RightToLeft.Yes)
			{
				// In right-to-left layout the vertical bar sits at the left edge; otherwise it
				// sits at the right. When unused, its width is 0.
				this.vscrollBar.Location = rect.Location;
			}
			else
			{
				this.vscrollBar.Location = new Point(rect.Right - w, rect.Top);
			}
			this.vscrollBar.Size = new Size(w, b);

			if (this.useHS)
			{
				this.mainBand.Location = new System.Drawing.Point(rect.Left, rect.Bottom - h);
				this.mainBand.Size = new System.Drawing.Size(rect.Width, h);
			}
			this.mainBand.Visible = this.useHS;
			if (this.useHS)
			{
                rect.Height = rect.Height - this.mainBand.Height;
			}

			// useHS is recomputed without the navigator, so the horizontal bar inside the band is
			// shown only per ScrollBars and needHS. For example, with the navigator on, Automatic
			// mode and needHS false, the band shows but the bar stays hidden and disabled.
			switch (this.scrollBars)
			{
				case ScrollBars.Automatic:
					this.useHS = this.needHS;
					break;
				case ScrollBars.Horizontal:
				case ScrollBars.Both:
					this.useHS = true;
					break;
				case ScrollBars.Vertical:
				case ScrollBars.None:
				default:
					this.useHS = false;
					break;
			}
			this.hscrollBar.Visible = this.useHS;
			// The band's children are placed only after the bar visibility and useVS are settled,
			// since OnResizeScroll reads both.
			OnResizeScroll(this.mainBand, new EventArgs());
			this.vscrollBar.Visible = this.useVS;
			if (this.useVS)
			{
                // In right-to-left layout the inner area also moves right past the vertical bar,
                // which occupies its left edge.
                if (this.RightToLeft == RightToLeft.Yes)
                {
                    rect.X += vscrollBar.Width;
                    rect.Width -= vscrollBar.Width;
                }
                else
                 rect.Width = rect.Width - this.vscrollBar.Width;
			}
			ResumeLayout(true);
			// OnClientResize runs only when the inner rectangle actually changed, so repeated
			// layouts of the same size do not notify subclasses.
			if (!rect.Equals(this.currentClientBounds))
			{
				this.currentClientBounds = rect;
				OnClientResize();
			}
		}

		internal void RefreshClientSizes()
		{
			// Removing and re-adding the band and the vertical bar places them last in the
			// Controls collection.
			base.Controls.Remove(this.mainBand);
			base.Controls.Add(this.mainBand);
			
			base.Controls.Remove(this.vscrollBar);
			base.Controls.Add(this.vscrollBar);
		}
		
		/// <summary>
		/// Hides the base ClientRectangle and returns the inner area left by the last layout, not
		/// the full client area, which code here reads through base.ClientRectangle.
		/// </summary>
		public Rectangle ClientRectangle
		{
			get {return this.currentClientBounds;}
		}

		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged (e);
			componentsLayout();
		}

		protected virtual void OnClientResize()
		{
		}
        #endregion

		#region Bar Management

        /// <summary>
        /// The getter returns the need flag, not whether the bar is currently shown. Setting a new
        /// value re-runs layout, while setting the same value does nothing.
        /// </summary>
        internal bool UseHScroll
        {
            get
            {
                return this.needHS;
            }
            set
            {
                if (this.needHS == value)
                {
                    return;
                }

                this.needHS = value;
                this.componentsLayout();
            }
        }

		internal bool UseVScroll
		{
			get
			{
				return this.needVS;
			}
			set
			{
				if (this.needVS == value)
				{
					return;
				}

				this.needVS = value;
				this.componentsLayout();
			}
		}

        /// <summary>
        /// Pushes TotalCount, Maximum, LineSize and Position into the horizontal bar, with any
        /// exception swallowed. A SmallChange of 0 or less keeps the previous LineSize.
        /// </summary>
        internal void SetHBar(int max , int value2 , int SmallChange , int value)
        {
            try
            {
                this.hscrollBar.TotalCount = max;
                this.hscrollBar.Maximum = value2;
                if (SmallChange > 0)
                {
                    this.hscrollBar.LineSize = SmallChange;
                }
                this.hscrollBar.Position = value;
            }
            catch
            {
            }
        }

        internal EditControls.JNSAT HBar
        {
            get
            {
                return this.hscrollBar;
            }
        }

		/// <summary>
		/// Same as SetHBar for the vertical bar, except that a SmallChange of 0 or less resets
		/// LineSize to 1.
		/// </summary>
		internal void SetVBar(int max , int value2 , int SmallChange , int value)
		{
			try
			{
				this.vscrollBar.TotalCount = max;
				this.vscrollBar.Maximum = value2;
				if (SmallChange > 0)
				{
					this.vscrollBar.LineSize = SmallChange;
				}
				else
				{
					this.vscrollBar.LineSize = 1;
				}
				this.vscrollBar.Position = value;
			}
			catch
			{
			}
		}
		internal EditControls.JNSAT VBar
		{
			get
			{
				return this.vscrollBar;
			}
		}

		[Description("Specifies which scroll bars should appear in the control."), DefaultValue(ScrollBars.Automatic), Category("Behavior")]
		public ScrollBars ScrollBars
		{
			get
			{
				return this.scrollBars;
			}
			set
			{
				if (this.scrollBars == value)
				{
					return;
				}
				this.scrollBars = value;
				this.componentsLayout();
			}
		}

		/// <summary>
		/// Hook for subclasses, called with the scroll codes 0 to 3 raised by the bar event
		/// handlers.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual void OnScrollBarScroll(int ScrollCode)
        {

        }
		
		internal bool SearchHighLight
		{
			get {return this.searchHighLight;}
			set {this.searchHighLight = value;}
		}

		[Category("Behavior")]
		[DefaultValue(false)]
		[Description("Indicates whether the record navigator should be shown.")]
		public bool RecordNavigator
		{
			get {return this.recordNav;}
			set 
			{
				if (value != this.recordNav)
				{
					this.recordNav = value;
					this.componentsLayout();
					// OnResizeScroll is run again after the layout so the navigator is sized and
					// shown, or hidden, within the band.
					this.OnResizeScroll(this.mainBand, System.EventArgs.Empty);
				}
			}
		}

		private void recordNavigator_Resize(object sender, EventArgs e)
		{
			// A navigator that changes width after its auto-size re-splits the band with the
			// horizontal bar.
			this.OnResizeScroll(null, e);
		}
		
		private void recordNavigator_ButtonClicked(object sender, JNSAR e)
		{
			this.OnNavigatorButtonClick((int) e.Param);
		}

		protected internal virtual void OnNavigatorButtonClick (int navigatorButton)
		{
		}
		private void recordNavigator_MoveToRow(object sender, EventArgs e)
		{
			// Passes the navigator's ActualPosition to subclasses through OnNavigatorMoveToRow.
			this.OnNavigatorMoveToRow(this.recordNavigator.ActualPosition);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual void OnNavigatorMoveToRow (int row)
		{
		}
		#endregion

		[Description("The ControlStyle object used to draw internal controls in the grid like scrollbars and buttons."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Appearance")]
		public ControlStyle ControlStyle
		{
			get {return this.currentStyle;}
		}
		
		/// <summary>
		/// Swaps in a new ControlStyle and pushes it to the band, both bars and the navigator
		/// before relayout. Null children are skipped, and any exception is swallowed.
		/// </summary>
		internal void SetCurrentControlStyle(ControlStyle value)
		{
			this.currentStyle = value;
			try
			{
				if (currentStyle != null)
				{
					this.mainBand.BackColor = this.currentStyle.ControlColor;
				}
                if (vscrollBar != null)
				{
					vscrollBar.CurrentControlStyle = value;
				}

				if (hscrollBar != null)
				{
					hscrollBar.CurrentControlStyle = value;
				}
				
				if (this.recordNavigator != null) this.recordNavigator.SetCurrentLayoutStyle(value);
				OnVisualStyleAreaChanged();
			}
			catch
			{

			}
		}
		
		/// <summary>
		/// Like the overload above, but it can also set the style's Layout back to this control. It
		/// has no null checks, so any exception from a missing child is swallowed.
		/// </summary>
		internal void SetCurrentControlStyle(ControlStyle value, bool assign)
		{
			this.currentStyle = value;
			if (assign)
			{
				this.currentStyle.Layout = this;
			}
			try
			{
				this.mainBand.BackColor = this.currentStyle.ControlColor; 
				vscrollBar.CurrentControlStyle = value;
				hscrollBar.CurrentControlStyle = value;
				this.recordNavigator.SetCurrentLayoutStyle(value);
				OnVisualStyleAreaChanged();
			}
			catch
			{

			}
		}


		[Description("Indicates the color of the flat border of the control and headers.")]
		public Color FlatBorderColor
		{
			get
			{
				// Falls back to SystemColors.WindowFrame when no ControlStyle is set. That same
				// color is the reset value and the value that is not serialized.
				if (currentStyle!=null)
				{
					return currentStyle.FlatBorderColor;
				}
				return System.Drawing.SystemColors.WindowFrame;
			}
			set
			{
				this.currentStyle.FlatBorderColor = value;
			}
		}

		public void ResetFlatBorderColor()
		{
			FlatBorderColor = System.Drawing.SystemColors.WindowFrame;
		}

		public bool ShouldSerializeFlatBorderColor()
		{
			// The designer uses ShouldSerialize and Reset methods like these to write the value
			// only when it differs from the default.
			return (! FlatBorderColor.Equals(System.Drawing.SystemColors.WindowFrame));
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			this.ProcessMouseWheel(e.Delta);
			base.OnMouseWheel(e);
		}

		/// <summary>
		/// Only the sign of change is used, and only while the vertical bar is needed. Each notch
		/// moves LineSize times the system wheel line count; for example, LineSize 1 with 3 lines
		/// moves 3 down for a negative delta and 3 up for a positive one.
		/// </summary>
		internal void ProcessMouseWheel(int change)
		{
			if (change < 0)
			{
				if (UseVScroll)
				{
					this.VBar.Position = this.VBar.Position + (this.vscrollBar.LineSize * SystemInformation.MouseWheelScrollLines);
				}
			}
			else if (change > 0)
			{
				if (UseVScroll)
				{
					this.VBar.Position = this.VBar.Position - (this.vscrollBar.LineSize * SystemInformation.MouseWheelScrollLines);
				}
			}
		}

		#region AreaStyles
		[DefaultValue(ThemedArea.All)]
		[Description("Indicates which areas of the GridEX control should be drawn using Microsoft Windows XP Visual Styles.")]
		[TypeConverter(typeof(Janus.Windows.GridEX.Design.FlagsEnumConverter))]
		[Editor(typeof(Janus.Windows.GridEX.Design.FlagsEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public ThemedArea ThemedAreas
		{
			get {return this.themedArea;}
			// Order matters here. Layout runs first, since border width depends on theming. The
			// bars and navigator then get their theming flag, and colors are reset before
			// everything repaints.
			set 
			{
				if (this.themedArea != value)
				{
					this.themedArea = value;
					this.componentsLayout();
					OnThemedAreasChanged();
					this.OnVisualStyleAreaChanged();
					Invalidate(true);
				}
			}
		}

		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged (e);
			// System color changes reset the style's default colors and reassign them before
			// relayout, so borders and bars pick up the new palette.
			OnVisualStyleAreaChanged();
			if (currentStyle != null)
			{
				currentStyle.GridExColors.SetDefaultColors();
				currentStyle.AssignColorsFromGridExColors();
			}
			componentsLayout();
		}

		protected virtual void OnThemedAreasChanged()
		{
			// The bars and the navigator all follow the ScrollBars themed flag.
			this.currentStyle.GridExColors.SetDefaultColors();
			if (vscrollBar != null)
			{
				vscrollBar.EnableVisualStyles = IsThemedArea(ThemedArea.ScrollBars);
			}
			if (hscrollBar != null)
			{
				hscrollBar.EnableVisualStyles = IsThemedArea(ThemedArea.ScrollBars);
			}
			if (recordNavigator != null)
			{
				recordNavigator.EnableVisualStyles = IsThemedArea(ThemedArea.ScrollBars);
			}
		}
		#endregion

		public Color BackColor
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
		/// The designer serializes BackColor only when it differs from SystemColors.Window, which
		/// ResetBackColor restores.
		/// </summary>
		public bool ShouldSerializeBackColor()
		{
			return !BackColor.Equals(System.Drawing.SystemColors.Window );
		}

		public void ResetBackColor()
		{
			BackColor = SystemColors.Window ;
		}

		[Description("Returns the GridEXAreasStyle object used to specify the style in which the different grid areas are drawn."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridEXVisualStyleAreas VisualStyleAreas
		{
			get
			{
				return this.visualStyleAreas;
			}
		}

		[Description("Specifies the visual style the control uses to draw itself."), DefaultValue(Janus.Windows.GridEX.VisualStyle.Standard)]
		public VisualStyle VisualStyle
		{
			get
			{
				return this.currentStyle.Style;
			}
			set
			{
				// Undefined values are rejected. Assigning the current style again is ignored, so
				// no relayout or repaint follows.
				if (!System.Enum.IsDefined(typeof(VisualStyle), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (value != VisualStyle)
				{
					this.currentStyle.Style = value;
					this.OnVisualStyleAreaChanged();
				}
			}
		}

		internal void DevInvalidateVisualAreaChanged()
		{
			OnVisualStyleAreaChanged();
		}

		/// <summary>
		/// Resets the style's default colors, repaints all children, and re-runs layout, since the
		/// border width can change with the visual style.
		/// </summary>
		protected virtual void OnVisualStyleAreaChanged()
		{
			if (currentStyle != null)
			{
				currentStyle.GridExColors.SetDefaultColors();
			}
			base.Invalidate(true);
			this.componentsLayout();
		}

		#region Disposing
		/// <summary>
		/// Unsubscribes each child's handlers, disposes it and clears its field. Because mainBand
		/// becomes null, later layout calls return early.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.vscrollBar != null)
				{
					this.vscrollBar.Scroll -= new ScrollEventHandler (this.OnVScroll);
					this.vscrollBar.EnteredMouse -= new EventHandler(OnVEnterScroll);
					this.vscrollBar.Dispose();
					this.vscrollBar = null;
				}
				if (this.hscrollBar != null)
				{
					this.hscrollBar.Scroll -= new ScrollEventHandler (this.OnHScroll);
					this.hscrollBar.EnteredMouse -= new EventHandler(OnHEnterScroll);
					this.hscrollBar.Dispose();
					this.hscrollBar = null;
				}
				if (this.recordNavigator != null)
				{
					this.recordNavigator.Resize -= new EventHandler(this.recordNavigator_Resize);
					this.recordNavigator.ButtonClicked -= new JNSAS(recordNavigator_ButtonClicked);
					this.recordNavigator.MoveToRow -= new EventHandler(recordNavigator_MoveToRow);
					this.recordNavigator.Dispose();
					this.recordNavigator = null;
				}
				if (this.mainBand != null)
				{
                    this.mainBand.Paint -= new PaintEventHandler(mainBand_Paint);
				    this.mainBand.Resize -= new EventHandler(this.OnResizeScroll);
					this.mainBand.Dispose();
					this.mainBand = null;
				}
				if (this.visualStyleAreas != null)
				{
					this.visualStyleAreas.Dispose();
				}
				this.Controls.Clear();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region WndProc
		protected override void WndProc(ref Message msg)
		{
			const int WM_MOUSEHWHEEL = 0x020E;

			// WM_MOUSEHWHEEL carries the wheel delta in the high word of wParam, and dividing by
			// 65536 extracts it. This message is handled here and not passed to the base WndProc.
			if (msg.Msg == WM_MOUSEHWHEEL)
			{
				long value = msg.WParam.ToInt64() / 65536;
				ProcessMouseHWheel((int) value);
			}
			else
			{
				base.WndProc(ref msg);
			}
		}

		/// <summary>
		/// Scrolls the horizontal bar only while it is needed and the delta is nonzero. A positive
		/// delta moves forward and a negative one moves back, by LineSize times the system wheel
		/// line count regardless of the delta's size.
		/// </summary>
		private void ProcessMouseHWheel(int change)
		{
			Point currentPos = Cursor.Position;
			currentPos = this.PointToClient(currentPos);
			MouseEventArgs e = new MouseEventArgs(MouseButtons.None, 0, currentPos.X, currentPos.Y, change);
			if (UseHScroll && change != 0)
			{
				int step = this.hscrollBar.LineSize * SystemInformation.MouseWheelScrollLines;
				this.HBar.Position = this.HBar.Position + (change > 0 ? step : -step);
			}
		}
		#endregion
    }
    #endregion
}
