using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	internal class StyledScrollBar : Control
	{
		#region Constructors

		internal StyledScrollBar(ScrollBarType type)
		{
			scrollbarType = type;
			Init();
		}
		#endregion Constructors

		#region Public members
		private int barWidth = -1;
		internal int BarWidth
		{
			get
			{ 
				if (barWidth == -1)
					return SystemInformation.VerticalScrollBarWidth;
				else
					return barWidth;
			}
			set
			{ 
				if (barWidth != value)
				{
					barWidth = value;
					
					if (ScrollbarType == ScrollBarType.Horizontal)
						Height = BarWidth;
					else
						Width = BarWidth;
				}
			}
		}

		private Rectangle GetRTLAdjustedBarRectangle(Rectangle barRect)
		{ 
			if (scrollbarType == ScrollBarType.Horizontal && RightToLeft == System.Windows.Forms.RightToLeft.Yes)
			{ 
				Rectangle adjustedRect = new Rectangle(ClientRectangle.Right - barRect.Right, barRect.Y, barRect.Width, barRect.Height);
				return adjustedRect;
			}
			return barRect;
		}
		#endregion

		#region Private members
		private const int arrowUp = 0;
		private const int pageUp = 1;
		private const int thumb = 2;
		private const int pageDown = 3;
		private const int arrowDown = 4;

		private static object ScrollEvent = new object();
		private static object ValueChangedEvent = new object();

		private Timer timerIn;
		private Timer timerOut;
		private ScrollBarType scrollbarType;
		private int minimum;
		private int val;
		private bool trackingThumb;
		private int lastTrackMove;
		private int lastTrackValue;
		private bool showBorderNormal;
		internal ControlStyle style;

		private ScrollBarArea[] barAreas = new ScrollBarArea[StyledScrollBar.arrowUp + StyledScrollBar.thumb + StyledScrollBar.arrowDown + StyledScrollBar.pageDown + StyledScrollBar.pageUp];
		private int largeChange = 1;
		private int maximum = int.MaxValue;
		private int step = 1;
		private bool highLight = true;
		private int trackingMouseDown = -1;
		private int lastMouseMove = -1;

		private void Init()
		{
			timerIn = new Timer();
			timerIn.Tick += new EventHandler(timerIn_Tick);
			
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			timerOut = new Timer();
			timerOut.Enabled =false;
			timerOut.Interval = 50;
			timerOut.Tick += new EventHandler(timerOut_Tick);
			
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			if (style == null)
			{	// Draw a default if no style is available.
				pe.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);
			}
			else
			{	// Draw a themed ScrollBar
				Draw2(pe.Graphics);
			}
			base.OnPaint(pe);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Do not draw background; this is done by the GridEX'es cache bitmap.			
		}
		#endregion

		#region Protected members

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (timerOut != null)
				{
					timerOut.Tick -= new EventHandler(timerOut_Tick);
					timerOut.Dispose();
					timerOut = null;
				}

				if (timerIn != null)
				{
					timerIn.Tick -= new EventHandler(timerIn_Tick);
					timerIn.Dispose();
					timerIn = null;
				}

				barAreas = null;
				this.style = null;
			}

			base.Dispose(disposing);

			if (disposing)
				this.Events.Dispose();
		}
		#endregion

		#region Public members

		public ScrollBarType ScrollbarType
		{
			get { return scrollbarType; }
			set
			{
				if (!Enum.IsDefined(typeof(ScrollBarType), value))
				{
					throw new ArgumentOutOfRangeException();
				}
				if (value != this.scrollbarType)
				{
					this.scrollbarType = value;
					LayoutBar();
				}
			}
		}

		#endregion

		#region Private members

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (e.Button != MouseButtons.Left)
				return;

			trackingMouseDown = GetBarAreaAtPoint(e.X, e.Y);
			SetPushedState(trackingMouseDown, true);

			if (trackingMouseDown != -1)
			{
				switch (trackingMouseDown)
				{
					case thumb:
						trackingThumb = true;
						OnScroll(new ScrollEventArgs(ScrollEventType.ThumbTrack, val));
	lastTrackValue = val;
						if (scrollbarType == ScrollBarType.Vertical)
							lastTrackMove = e.Y - barAreas[thumb].barRectangle.Top;
						else if (RightToLeft == System.Windows.Forms.RightToLeft.No)
							lastTrackMove = e.X - barAreas[thumb].barRectangle.Left;
                        else
                            lastTrackMove = GetRTLAdjustedBarRectangle(barAreas[thumb].barRectangle).Right - e.X;

						break;
					case pageUp:
					case pageDown:
					case arrowUp:
					case arrowDown:
						OnAutoScroll(trackingMouseDown);
						timerIn.Interval = 400;
						timerIn.Enabled = true;
						break;
				}
			}
		}

		protected void timerIn_Tick(object sender, EventArgs e)
		{
			try
			{
				if (trackingMouseDown != -1)
				{
					Point mp = Cursor.Position;
					mp = PointToClient(mp);
					OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, mp.X, mp.Y, 0));
					if (barAreas[trackingMouseDown].isPushed)
						OnAutoScroll(trackingMouseDown);
				}

				if (timerIn.Interval != 50)
					timerIn.Interval = 50;
			}
			catch	{}
		}

		protected void timerOut_Tick(object sender, EventArgs e)
		{
			try
			{
				Point mp = Cursor.Position;
				mp = PointToClient(mp);
				if (!this.ClientRectangle.Contains(mp))
				{
					SetHotArea(true, 0, 0);
				}
				timerOut.Enabled =false;
			}
			catch	{}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			if (scrollbarType == ScrollBarType.Vertical)
			{
				if (Width != BarWidth)
				{
					Width = BarWidth;
					return;
				}
			}
			else
			{
				if(Height != BarWidth)
				{
					Height = BarWidth;
					return;
				}
			}

			// Update barregions.
			LayoutBar();
		}
		public int LargeChange
		{
			get
			{
				return this.largeChange;
			}

			set
			{
				if (value < 0)
					value = 0;

				if(value != this.largeChange)
				{
					this.largeChange = value;
					LayoutBar();
				}
			}
		}

		public int Minimum
		{
			get
			{
				return this.minimum;
			}

			set
			{
				if(value != this.minimum)
				{
					this.minimum = value;
					if (val < minimum)
						Value = minimum;
					LayoutBar();
				}
			}
		}

		public int Maximum
		{
			get
			{
				return this.maximum;
			}

			set
			{
				if(value != this.maximum)
				{
					this.maximum = value;
					if (val > GetMaximumValue())
						Value = GetMaximumValue();
					LayoutBar();
				}
			}
		}

		public int Value
		{
			get
			{
				return this.val;
			}

			set
			{
				if (value < minimum)
					value = minimum;

				if (value > GetMaximumValue())
					value = GetMaximumValue();

				if(value != this.val)
				{
					this.val = value;
					OnValueChanged(new EventArgs());

					Redraw();
				}
			}
		}

		public int SmallChange
		{
			get
			{
				return this.step;
			}

			set
			{
				if (value < 0)
					value = 0;

				if(value != this.step)
				{
					this.step = value;
				}
			}
		}

		private void LayoutBar()
		{
			Rectangle bRect = ClientRectangle;
			ScrollBarArea bar;
			int widthX = 0, widthY = 0;

			if(scrollbarType == ScrollBarType.Vertical)
			{
				widthX = BarWidth;
				widthY = bRect.Height;

				int arrowWidth = BarWidth;

				// Layout "ArrowUp" button at top
				bar = new ScrollBarArea(ScrollAreaType.Arrow);
				bar.barRectangle = new Rectangle(bRect.Left, bRect.Top, widthX, arrowWidth);
				barAreas[arrowUp] = bar;

				// Layout "ArrowDown" button at bottom
				bar = new ScrollBarArea(ScrollAreaType.Arrow);
				bar.barRectangle = new Rectangle(bRect.Left, bRect.Bottom - arrowWidth, widthX, arrowWidth);
				barAreas[arrowDown] = bar;
                
				// Handle the thumb and the page above and below it.
				LayoutThumb_Vertical();
			}
			else 
			{
				widthX = bRect.Width;
				widthY = BarWidth;

				int arrowWidth = BarWidth;

				// Layout "ArrowUp" button at top
				bar = new ScrollBarArea(ScrollAreaType.Arrow);
				bar.barRectangle = new Rectangle(bRect.Left, bRect.Top, arrowWidth, widthY);
				barAreas[arrowUp] = bar;

				// Layout "ArrowDown" button at bottom
				bar = new ScrollBarArea(ScrollAreaType.Arrow);
				bar.barRectangle = new Rectangle(bRect.Right - arrowWidth, bRect.Top, arrowWidth, widthY);
				barAreas[arrowDown] = bar;

				
				// Handle the thumb and the page left and right of it.
				LayoutThumb_Horizontal();
			}
			Invalidate();
		}

		private void LayoutThumb_Vertical()
		{
			Rectangle bRect = ClientRectangle;
			Rectangle tbRect = new Rectangle(bRect.Left, barAreas[arrowUp].barRectangle.Bottom, bRect.Width, barAreas[arrowDown].barRectangle.Top - barAreas[arrowUp].barRectangle.Bottom);
			
			// make a default thumb
			ScrollBarArea t = new ScrollBarArea(ScrollAreaType.Thumb);
			
			Rectangle thumbRect;
			if (!Enabled || tbRect.Height < 8)
			{
				thumbRect = Rectangle.Empty;
				t.visible = false;
			}
			else
			{	
				// Calculate the height of the thumb.
				int height = 0;
				float fval;

				if (largeChange > 0)
				{
					// Height is based on largeChange / width between maximum and minimum.
					fval = (float)largeChange / ((float)(this.GetValueMaximum()));
					height = (int)(tbRect.Height * fval);

					// If calculated height is less than SizeGripRectangle's height make it height
					if (height < 8)
						height = 8;
				}
				else
				{
					// Use default height defined by SystemInformation
					height = SystemInformation.VerticalScrollBarThumbHeight;
				}

				// If aplication set the scrollbales maximum and minimum to the same thing thumb's
				// height should be as big as thumb area.
				if (this.GetValueMaximum() <= 0 || maximum <= minimum)
				{
					height = tbRect.Height;
				}


				// Calculate the top of the thumb.
				float ftop = 0;
				if ((GetValueMaximum() - largeChange) > 0)
				{
					ftop = (float)(val - minimum) / (float)(GetValueMaximum() - largeChange);
					ftop = ftop * (tbRect.Height - height); 
				}
				else
				{
					height = tbRect.Height;
					ftop = 0;
				}

				int top = tbRect.Top;
				if (val > minimum)
					top += (int)ftop;

				if (top < tbRect.Top)
					top = tbRect.Top;

				if (val == GetMaximumValue() || top + height > tbRect.Bottom)
					top = tbRect.Bottom - height;

				thumbRect = new Rectangle(bRect.Left, top, bRect.Width, height);
			}

			t.barRectangle = thumbRect;
			
			if (trackingMouseDown == thumb)
			{
				if (style.ButtonAppearance == ButtonAppearance.PopUp)
						t.isHighlighted = true;
				else if (
					style.ButtonHighlightAppearance(highLight && JNSAC.HasCurrentUser()))
						t.isPushed = true;
			}

			barAreas[thumb] = t;

			// Page up
			if (t.visible)
			{
				t = new ScrollBarArea(ScrollAreaType.Page);
				if (thumbRect.Top > tbRect.Top)
				{
					t.barRectangle = new Rectangle(tbRect.Left, tbRect.Top, tbRect.Width, thumbRect.Top - tbRect.Top);
				}
				else
				{
					t.barRectangle = Rectangle.Empty;
					t.visible = false;
				}
				if (pageUp == trackingMouseDown)
					t.isPushed = true;
				barAreas[pageUp] = t;

				// Page down
				t = new ScrollBarArea(ScrollAreaType.Page);
				if (thumbRect.Bottom < tbRect.Bottom)
				{
					t.barRectangle = new Rectangle(tbRect.Left, thumbRect.Bottom, tbRect.Width, tbRect.Bottom - thumbRect.Bottom);
				}
				else
				{
					t.barRectangle = Rectangle.Empty;
					t.visible = false;
				}
				if (pageDown == trackingMouseDown)
					t.isPushed = true;
				barAreas[pageDown] = t;
			}
			else 
			{
				// Page up
				t = new ScrollBarArea(ScrollAreaType.Page);
				t.barRectangle = tbRect;
				barAreas[pageUp] = t;

				// Page down
				t = new ScrollBarArea(ScrollAreaType.Page);
				t.visible = false;
				barAreas[pageDown] = t;
			}
		}

		private void LayoutThumb_Horizontal()
		{

			Rectangle bRect = ClientRectangle;
			Rectangle tbRect = new Rectangle(barAreas[arrowUp].barRectangle.Right, bRect.Top, barAreas[arrowDown].barRectangle.Left - barAreas[arrowUp].barRectangle.Right, bRect.Height);
			
			Rectangle thumbRect;
			// make a default thumb
			ScrollBarArea t = new ScrollBarArea(ScrollAreaType.Thumb);
			if (tbRect.Width < 8 || !Enabled)
			{
				thumbRect = Rectangle.Empty;
				t.visible = false;
			}
			else
			{
				// Calculate the width of the thumb.
				int width = 0;
				float fval;

				if (largeChange != 0)
				{
					// Width is based on _largeChange / width between maximum and minimum.
					fval = (float)largeChange / ((float)(this.GetValueMaximum()));
					width = (int)(tbRect.Width * fval);

					// If calculated width is less than sizegrip rectangle's width make it width
					if (width < 8)
						width = 8;
				}
				else
				{
					// Use default width defined by systeminformation
					width = SystemInformation.HorizontalScrollBarThumbWidth;
				}

				// If aplication set the scrollbales maximum and minimum to the same thing thumb's
				// width should be as big as thumb area.
				if (this.GetValueMaximum() > 0 && maximum > minimum)
				{
				}
				else
				{
					width = tbRect.Width;
				}


				// Calculate the left of the thumb.
				float fleft=0;
				if ((GetValueMaximum() - largeChange) > 0)
				{
					fleft = (float)(val - minimum) / (float)(GetValueMaximum() - largeChange);
					fleft = fleft * (tbRect.Width - width); 
				}
				else
				{
					width = tbRect.Width;
					fleft = 0;
				}

				int left = tbRect.Left;
				if (val > minimum)
					left += (int)fleft;

				if (left < tbRect.Left)
					left = tbRect.Left;

				if (val == GetMaximumValue() || left + width > tbRect.Right)
					left = tbRect.Right - width;

				thumbRect = new Rectangle(left, ClientRectangle.Top, width, ClientRectangle.Height);
				
			}

			t.barRectangle = thumbRect;

			if (trackingMouseDown == thumb)
			{
				if (style.ButtonAppearance == ButtonAppearance.PopUp)
						t.isHighlighted = true;
				else if (
					style.ButtonHighlightAppearance(highLight && JNSAC.HasCurrentUser()))
						t.isPushed = true;
			}

			barAreas[thumb] = t;

			// Page up
			if (t.visible)
			{
				t = new ScrollBarArea(ScrollAreaType.Page);
				if (thumbRect.Left > tbRect.Left)
				{
					t.barRectangle = new Rectangle(tbRect.Left, tbRect.Top, thumbRect.Left - tbRect.Left, tbRect.Height);
				}
				else
				{
					t.barRectangle = Rectangle.Empty;
					t.visible = false;
				}
				if (pageUp == trackingMouseDown)
					t.isPushed = true;
				barAreas[pageUp] = t;

				// Page down
				t = new ScrollBarArea(ScrollAreaType.Page);
				if (thumbRect.Right < tbRect.Right)
				{
					t.barRectangle = new Rectangle(thumbRect.Right, tbRect.Top, tbRect.Right - thumbRect.Right, tbRect.Height);
				}
				else
				{
					t.barRectangle = Rectangle.Empty;
					t.visible = false;
				}
				if (pageDown == trackingMouseDown)
					t.isPushed = true;
				barAreas[pageDown] = t;
			}
			else 
			{
				// Page up
				t = new ScrollBarArea(ScrollAreaType.Page);
				t.barRectangle = tbRect;
				barAreas[pageUp] = t;

				// Page down
				t = new ScrollBarArea(ScrollAreaType.Page);
				t.visible = false;
				barAreas[pageDown] = t;
			}
		}

		private int GetValueMaximum()
		{
			return (maximum - minimum + 1);
		}

		internal int GetMaximumValue()
		{
			return (maximum - largeChange + 1);
		}

		internal void Redraw()
		{
			try
			{
				LayoutBar();
				Invalidate();
			}
			catch	{}
		}

		private void DrawNormalBox(Graphics g, int barRectNumber)
		{
			ScrollBarArea bar = barAreas[barRectNumber];
			Rectangle rect = GetRTLAdjustedBarRectangle(bar.barRectangle);

			if (bar.visible)
			{
				if (bar.isPushed)
				{
					// Draw solid box
					Brush b = new SolidBrush(Color.Black);
					g.FillRectangle(b, rect);
					b.Dispose();
					b = null;
				}
				else
				{
					g.FillRectangle(style.BackBrushScrollBar(), rect);
				}
			}
		}
		internal bool UseHighlighting
		{
			get { return highLight; }
			set
			{ 
				if (value != highLight)
				{
					highLight = value;
					Invalidate();
				}
			}
		}

		private void Draw(Graphics g)
		{
			Office2007ScrollBarRenderer r = Office2007SchemeInformation.GetScrollbarRenderer(style.Office2007ColorScheme, style.CustomVisualStyleColor);

			r.DrawScrollBackground(g, ClientRectangle, scrollbarType == ScrollBarType.Vertical);
			
			DrawButton(g, r, arrowUp);
			DrawButton(g, r, arrowDown);
			DrawButton(g, r, thumb);
			DrawButton(g, r, pageUp);
			DrawButton(g, r, pageDown);
		}

		private void Draw2(Graphics g)
		{
			DrawingStyle scrollBarStyle = style.GetAreaStyle(GridStyleArea.ScrollBars);
			if (scrollBarStyle.VisualStyle == VisualStyle.Office2007)
			{
				Draw(g);
				return;
			}

			if (scrollBarStyle.UseThemes && JNSAC.HasCurrentUser())
			{
				if (!Draw2_Themes(g))
				{
					Draw2_NonThemes(g);
				}
			}
			else
			{
				Draw2_NonThemes(g);
			}
		}

		private void Draw2_NonThemes(Graphics g)
		{
			DrawBox(g, arrowUp);
			DrawBox(g, arrowDown);
			DrawBox(g, thumb);
			DrawNormalBox(g, pageUp);
			DrawNormalBox(g, pageDown);
		}

		private bool Draw2_Themes(Graphics g)
		{
			ScrollBarArea bar;
			bool setFocus = !Enabled;

			if (scrollbarType == ScrollBarType.Vertical)
			{
				bar = barAreas[arrowUp];
				if (bar.visible)
					if (!JNSAC.DrawThemesScrollBorder(g, bar.barRectangle, bar.isHighlighted, bar.isPushed, setFocus))
						return false;

				bar = barAreas[arrowDown];
				if (bar.visible)
					if (!JNSAC.DrawThemesScrollGlyph(g, bar.barRectangle, bar.isHighlighted, bar.isPushed, setFocus))
						return false;

				bar = barAreas[thumb];
				if (bar.visible)
					if (!setFocus)
						if (!JNSAC.DrawThemesThumbBorder(g, bar.barRectangle, bar.isHighlighted, bar.isPushed))
							return false;

				bar = barAreas[pageUp];
				if (bar.visible)
					if (!JNSAC.DrawThemesThumbGlyph(g, bar.barRectangle, bar.isHighlighted, bar.isPushed, setFocus))
						return false;

				bar = barAreas[pageDown];
				if (bar.visible)
					if (!JNSAC.DrawThemesThumbTextureGlyph(g, bar.barRectangle, bar.isHighlighted, bar.isPushed, setFocus))
						return false;
			}
			else
			{
				bar = barAreas[arrowUp];
				Rectangle rect = GetRTLAdjustedBarRectangle(bar.barRectangle);
				if (bar.visible)
				{
					if (RightToLeft == System.Windows.Forms.RightToLeft.No)
					{
						if (!JNSAC.DrawThemesScrollBorderHoriz(g, rect, bar.isHighlighted, bar.isPushed, setFocus))
							return false;
					}
					else if (!JNSAC.DrawThemesScrollGlyphRTL(g, rect, bar.isHighlighted, bar.isPushed, setFocus))
						return false;
				}

				bar = barAreas[arrowDown];
				rect = GetRTLAdjustedBarRectangle(bar.barRectangle);
				if (bar.visible)
				{
					if (RightToLeft == System.Windows.Forms.RightToLeft.No)
					{
						if (!JNSAC.DrawThemesScrollGlyphRTL(g, rect, bar.isHighlighted, bar.isPushed, setFocus))
							return false;
					}
					else if (!JNSAC.DrawThemesScrollBorderHoriz(g, rect, bar.isHighlighted, bar.isPushed, setFocus))
						return false;
				}

				bar = barAreas[thumb];
				rect = GetRTLAdjustedBarRectangle(bar.barRectangle);
				if (bar.visible)
					if (!setFocus)
						if (!JNSAC.DrawThemesThumbBorderHoriz(g, rect, bar.isHighlighted, bar.isPushed))
							return false;

				bar = barAreas[pageUp];
				rect = GetRTLAdjustedBarRectangle(bar.barRectangle);
				if (bar.visible)
					if (!JNSAC.DrawThemesThumbGlyphHoriz(g, rect, bar.isHighlighted, bar.isPushed, setFocus))
						return false;

				bar = barAreas[pageDown];
				rect = GetRTLAdjustedBarRectangle(bar.barRectangle);
				if (bar.visible)
					if (!JNSAC.DrawThemesThumbTextureGlyphHoriz(g, rect, bar.isHighlighted, bar.isPushed, setFocus))
						return false;
			}
			return true;
		}

		private void DrawBox(Graphics g, int barRectNumber)
		{
			ScrollBarArea bar = barAreas[barRectNumber];

			if (! bar.visible)
				return;

			Rectangle rect = GetRTLAdjustedBarRectangle(bar.barRectangle);
			bool isPushed = bar.isPushed;
			if (isPushed && bar.barAreaType == ScrollAreaType.Thumb && style.ButtonAppearance == ButtonAppearance.PopUp)
				isPushed = false;

			style.DrawButton(g, rect, bar.isHighlighted, isPushed);
			
			switch (barRectNumber)
			{
				// Arrow up box
				case arrowUp:
					if (scrollbarType == ScrollBarType.Vertical)
						// Draw arrow shaped as triangle pointing to up
						style.DrawArrow(g, bar.barRectangle, -1, bar.isPushed, Enabled);
					else if (RightToLeft == System.Windows.Forms.RightToLeft.No)
						style.DrawArrowRTL(g, rect, -1, bar.isPushed, Enabled);
					else
						style.DrawArrowRTL(g, rect, 1, bar.isPushed, Enabled);
					break;
				
				// Arrow down box
				case arrowDown:
					if (scrollbarType == ScrollBarType.Vertical)
						// Draw arrow shaped as triangle pointing to down
						style.DrawArrow(g, bar.barRectangle, 1, bar.isPushed, Enabled);
					else if (RightToLeft == System.Windows.Forms.RightToLeft.No)
						style.DrawArrowRTL(g, rect, 1, bar.isPushed, Enabled);
					else
						style.DrawArrowRTL(g, rect, -1, bar.isPushed, Enabled);
					break;
			}
		}

		private void DrawButton(Graphics g, Office2007ScrollBarRenderer renderer, int barRectNumber)
		{
			ScrollBarArea bar = barAreas[barRectNumber];
			if (!bar.visible) return;

			Rectangle rect = GetRTLAdjustedBarRectangle(bar.barRectangle);

			switch (barRectNumber)
			{
				case pageUp:
				{
					if (scrollbarType == ScrollBarType.Vertical)
						renderer.DrawScrollButton(g, rect, false, bar.isHighlighted, bar.isPushed, Enabled, 6);
					else
						renderer.DrawScrollButton(g, rect, false, bar.isHighlighted, bar.isPushed, Enabled, 8);
				}
					break;
				case pageDown:
				{
					if (scrollbarType == ScrollBarType.Vertical)
						renderer.DrawScrollButton(g, rect, false, bar.isHighlighted, bar.isPushed, Enabled, 7);
					else
						renderer.DrawScrollButton(g, rect, false, bar.isHighlighted, bar.isPushed, Enabled, 9);
				}
					break;
				case thumb:
				{
					if (scrollbarType == ScrollBarType.Vertical)
						renderer.DrawScrollButton(g, rect, false, bar.isHighlighted, bar.isPushed, Enabled, 4);
					else
						renderer.DrawScrollButton(g, rect, false, bar.isHighlighted, bar.isPushed, Enabled, 5);
				}
					break;
				case arrowUp:
				{
					if (scrollbarType == ScrollBarType.Vertical)
						renderer.DrawScrollButton(g, rect, ShowNormalBorder, bar.isHighlighted, bar.isPushed, Enabled, 0);
					else
					{
						if (RightToLeft == System.Windows.Forms.RightToLeft.No)
							renderer.DrawScrollButton(g, rect, ShowNormalBorder, bar.isHighlighted, bar.isPushed, Enabled, 2);
						else
							renderer.DrawScrollButton(g, rect, ShowNormalBorder, bar.isHighlighted, bar.isPushed, Enabled, 3);
					}
				}
					break;
				case arrowDown:
				{
					if (scrollbarType == ScrollBarType.Vertical)
						renderer.DrawScrollButton(g, rect, ShowNormalBorder, bar.isHighlighted, bar.isPushed, Enabled, 1);
					else
					{
						if (RightToLeft == System.Windows.Forms.RightToLeft.No)
							renderer.DrawScrollButton(g, rect, ShowNormalBorder, bar.isHighlighted, bar.isPushed, Enabled, 3);
						else
							renderer.DrawScrollButton(g, rect, ShowNormalBorder, bar.isHighlighted, bar.isPushed, Enabled, 2);
					}
				}
					break;
			}
		}

		private int EnsureValueFallWithinRange(int val)
		{
			if (val < minimum)
				val = minimum;
			if (val > GetMaximumValue())
				val = GetMaximumValue();
			return val;
		}

		private void OnAutoScroll(int trackingmousedown)
		{

			int newValue = val;
			switch (trackingmousedown)
			{
				case arrowUp:
					newValue = EnsureValueFallWithinRange(val - step);
					OnScroll(new ScrollEventArgs(ScrollEventType.SmallDecrement, newValue));
					break;
				case arrowDown:
					newValue = EnsureValueFallWithinRange(val + step);
					OnScroll(new ScrollEventArgs(ScrollEventType.SmallIncrement, newValue));
					break;
				case pageUp:
					newValue = EnsureValueFallWithinRange(val - largeChange);
					OnScroll(new ScrollEventArgs(ScrollEventType.LargeDecrement, newValue));
					break;
				case pageDown:
					newValue = EnsureValueFallWithinRange(val + largeChange);
					OnScroll(new ScrollEventArgs(ScrollEventType.LargeIncrement, newValue));
					break;
				case thumb:
					OnScroll(new ScrollEventArgs(ScrollEventType.ThumbTrack, val));
					break;
				case 5:
					OnScroll(new ScrollEventArgs(ScrollEventType.EndScroll, val));
					break;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (trackingThumb)
			{
				OnTrackingThumbChanged(e.X, e.Y);
			}
			else
			{
				ShowNormalBorder = true;
				if (e.Button == MouseButtons.Left && trackingMouseDown != -1)
				{
					int i = GetBarAreaAtPoint(e.X, e.Y);
					if (i != trackingMouseDown)
					{
						SetPushedState(trackingMouseDown, false);
					}
					else
					{
						SetPushedState(trackingMouseDown, true);
					}
				}
				if (e.Button == MouseButtons.None)
				{
					SetHotArea(false, e.X, e.Y);
				}
			}
		}

		private void OnTrackingThumbChanged(int x, int y)
		{
			int deltapixels = 0, deltavalue = 0;
			Rectangle scr = ClientRectangle;

			if (trackingMouseDown == thumb)
			{
				Rectangle screct;

				if (scrollbarType == ScrollBarType.Vertical)
				{
					screct = Rectangle.Inflate(scr, scr.Width*8, SystemInformation.VerticalScrollBarArrowHeight*2);
					if (screct.Contains(x, y))
					{
						deltapixels = barAreas[arrowDown].barRectangle.Top - barAreas[arrowUp].barRectangle.Bottom;
						int xval = y - lastTrackMove - barAreas[arrowUp].barRectangle.Bottom;
						if (xval < 0)
							xval = 0;
						if (xval > deltapixels)
							xval = deltapixels;

						float fxval = (float)xval/deltapixels;

						deltavalue = minimum+(int)Math.Ceiling((double)(maximum-minimum)*fxval);

						if (deltavalue < minimum)
							deltavalue = minimum;

						if (deltavalue > GetMaximumValue())
							deltavalue = GetMaximumValue();

						if (deltavalue != val)
						{
							val = deltavalue;
							Redraw();
							OnScroll(new ScrollEventArgs(ScrollEventType.ThumbTrack, val));
						}
					}
					else
					{
						val = lastTrackValue;
						Redraw();
						OnScroll(new ScrollEventArgs(ScrollEventType.ThumbTrack, val));
					}
				}
				else
				{
					screct = Rectangle.Inflate(ClientRectangle, SystemInformation.HorizontalScrollBarArrowWidth*2, ClientRectangle.Height*8);
					if (screct.Contains(x, y))
					{
						deltapixels = barAreas[arrowDown].barRectangle.Left - barAreas[arrowUp].barRectangle.Right;
						if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
							x = ClientRectangle.Right - x;
						int xval = x - lastTrackMove - barAreas[arrowUp].barRectangle.Right;
						if (xval < 0)
							xval = 0;
						if (xval > deltapixels)
							xval = deltapixels;

						float fxval = (float)xval/deltapixels;

						deltavalue = minimum+(int)Math.Ceiling((double)(maximum-minimum)*fxval);

						if (deltavalue < minimum)
							deltavalue = minimum;

						if (deltavalue > GetMaximumValue())
							deltavalue = GetMaximumValue();

						if (deltavalue != val)
						{
							val = deltavalue;
							Redraw();
							OnScroll(new ScrollEventArgs(ScrollEventType.ThumbTrack, val));
						}
					}
					else
					{
						val = lastTrackValue;
						Redraw();
						OnScroll(new ScrollEventArgs(ScrollEventType.ThumbTrack, val));
					}
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			CancelTracking();
		}

		private int GetBarAreaAtPoint(int x, int y)
		{
			for (int i = arrowUp ; i <= arrowDown ; i++)
			{
				ScrollBarArea bar = barAreas[i];
				Rectangle rect = GetRTLAdjustedBarRectangle(bar.barRectangle);
				if (bar.visible && rect.Contains(x, y))
				{
					return i;
				}
			}
			return -1;
		}

		private void SetHotArea(bool resetarea, int x, int y)
		{
			if (!this.style.ButtonHighlightAppearance(this.UseHighlighting && JNSAC.HasCurrentUser()))
				return;

			if (resetarea)
			{
				SetHighlightedState(lastMouseMove, false);
				lastMouseMove = -1;
			}
			else
			{
				int i = GetBarAreaAtPoint(x, y);
				if (i != lastMouseMove)
				{
					SetHighlightedState(lastMouseMove, false);
					lastMouseMove = i;
					SetHighlightedState(lastMouseMove, true);
				}
			}
		}

		internal bool ShowNormalBorder
		{
			get { return showBorderNormal; }
			set
			{ 
				if (showBorderNormal != value)
				{
					showBorderNormal = value;

					if (style.VisualStyle == VisualStyle.Office2007)
						Invalidate();
				}
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			ShowNormalBorder = false;
			CancelTracking();
		}

		private void CancelTracking()
		{
			if (trackingThumb)
			{
				trackingThumb = false;
				if (trackingMouseDown == thumb && val != lastTrackValue)
				{
					OnScroll(new ScrollEventArgs(ScrollEventType.EndScroll, val));
					OnValueChanged(new EventArgs());
				}
			}
			SetHotArea(true, 0, 0);
			
			SetPushedState(trackingMouseDown, false);

			trackingMouseDown = -1;
			timerIn.Enabled = false;
		}

		private void SetHighlightedState(int barRectNumber, bool highlightedState)
		{
			// Sets the highlighted state of an element

			if (barRectNumber == -1 || ! Enabled)
				return;

			ScrollBarArea b = barAreas [barRectNumber];
			if ((b.isHighlighted == highlightedState) || !b.visible)
				return;

			barAreas[barRectNumber].isHighlighted = highlightedState;
			if (style != null)
			{
				if (style.ButtonHighlightAppearance(UseHighlighting && JNSAC.HasCurrentUser()))
				{
					// only redraws the required scroll bar area
					this.Invalidate(GetRTLAdjustedBarRectangle(b.barRectangle));
					Update();
				}
			}
			timerOut.Enabled = highlightedState;
		}

		private void SetPushedState(int barRectNumber, bool pushedState)
		{
			// Sets the pushed state of an element

			if (barRectNumber == -1)
				return;

			ScrollBarArea b = barAreas[barRectNumber];
			if (b.isPushed == pushedState)
				return;

            			if (b.barAreaType != ScrollAreaType.Thumb || ! pushedState || style.VisualStyle == VisualStyle.Office2007)
				barAreas[barRectNumber].isPushed = pushedState;

			if (b.visible)
			{
				// only redraws the required scroll bar area
				this.Invalidate(GetRTLAdjustedBarRectangle(barAreas[barRectNumber].barRectangle));
				Update();
			}
		}

		/// <summary>
		/// ScrollEvent used for notification that the scroll bar has changed values.
		/// </summary>
		public event ScrollEventHandler Scroll
		{
			add { this.Events.AddHandler(ScrollEvent, value); }
			remove { this.Events.RemoveHandler(ScrollEvent, value); }
		}

		protected virtual void OnScroll(ScrollEventArgs e)
		{
			ScrollEventHandler handler = (ScrollEventHandler) this.Events[ScrollEvent];
			if (handler != null) handler(this, e);

			Value = e.NewValue;
		}

		public event EventHandler ValueChanged
		{
			add { this.Events.AddHandler(ValueChangedEvent, value); }
			remove { this.Events.RemoveHandler(ValueChangedEvent, value); }
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler) this.Events[ValueChangedEvent];
			if (handler != null) handler(this, e);
		}

		#endregion

		#region Public members
		internal void DoMouseDown(MouseEventArgs e, int x, int y)
		{
			e = new MouseEventArgs(e.Button, e.Clicks, x, y, e.Delta);
			OnMouseDown(e);
			
			JNSCK.SetCapture(this, true);
		}
		#endregion

		#region Protected members
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			SetHighlightedState(lastMouseMove, false);
			SetPushedState(trackingMouseDown, false);
			LayoutBar();
			Update();
		}

		internal void DoScroll(int barRectNumber)
		{
			OnAutoScroll(barRectNumber);
		}

		#endregion

		#region Protected members

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
		}
		#endregion

		#region Accessibility
		
        
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new JNSBYAccessibleObject(this);
		}

		internal AccessibleStates GetButtonState(int buttonID)
		{
			if (!barAreas[buttonID].visible)
				return AccessibleStates.Invisible;

			if (barAreas[buttonID].isPushed)
				return AccessibleStates.Pressed;

			return AccessibleStates.None;
		}

		internal Rectangle GetButtonBounds(int buttonID)
		{
			Rectangle rect = barAreas[buttonID].barRectangle;
			rect.Location = this.PointToScreen(rect.Location);
			return rect;
		}

		internal class JNSBYAccessibleObject : ControlAccessibleObject
		{
			internal JNSBYAccessibleObject(StyledScrollBar owner)
				: base(owner)
			{
				buttons = new JNSBYAccessibleButton[5];
				buttons[0] = new JNSBYAccessibleButton(owner, arrowUp);
				buttons[1] = new JNSBYAccessibleButton(owner, pageUp);
				buttons[2] = new JNSBYAccessibleButton(owner, thumb);
				buttons[3] = new JNSBYAccessibleButton(owner, pageDown);
				buttons[4] = new JNSBYAccessibleButton(owner, arrowDown);
			}

			private JNSBYAccessibleButton[] buttons;

			#region AccessibleObject overrides

			public override AccessibleRole Role
			{
				get { return AccessibleRole.ScrollBar; }
			}

			public override AccessibleObject Parent
			{
				get
				{
					GridEX grid = Owner.Parent as GridEX;
					if (grid != null)
						return grid.AccessibilityObject;

					return base.Parent;
				}
			}

			public override string Name
			{
				get 
				{
					StyledScrollBar sb = (StyledScrollBar)Owner;
					if (sb.ScrollbarType == ScrollBarType.Horizontal)
					{
						return "Horizontal ScrollBar";
					}
					else
					{
						return "Vertical ScrollBar";
					}
				}
			}
			#endregion
			#region ControlAccessibleObject overrides

			public override int GetChildCount()
			{
				return buttons.Length;
			}

			public override AccessibleObject GetChild(int index)
			{
				return buttons[index];
			}

			public override string Value
			{
				get
				{
					return "" + ((StyledScrollBar)Owner).Value;
				}
			}
			#endregion
		}

		internal class JNSBYAccessibleButton : AccessibleObject
		{
			private int buttonID;
			private StyledScrollBar owner;

			internal JNSBYAccessibleButton(StyledScrollBar owner, int areaID)
			{
				this.buttonID = areaID;
				this.owner = owner;
			}

			public override AccessibleRole Role
			{
				get
				{
					if (buttonID == StyledScrollBar.thumb)
						return AccessibleRole.Indicator;
					else
						return AccessibleRole.PushButton;
				}
			}

			public override string DefaultAction
			{
				get
				{
					if (this.buttonID != StyledScrollBar.thumb)
						return "Click";
					else
						return base.DefaultAction;
				}
			}

			public override void DoDefaultAction()
			{
				if (buttonID != StyledScrollBar.thumb)
					this.owner.DoScroll(buttonID);
				base.DoDefaultAction();
			}

			public override string Name
			{
				get 
				{
					bool vertical = this.owner.ScrollbarType == ScrollBarType.Vertical;
					switch (buttonID)
					{
						case StyledScrollBar.arrowUp:
							if (vertical)
								return "Move up";
							else
								return "Move left";
						case StyledScrollBar.pageDown:
							if (vertical)
								return "Scroll down a page";
							else
								return "Scroll right a page";
						case StyledScrollBar.thumb:
							return "Thumb";
						case StyledScrollBar.pageUp:
							if (vertical)
								return "Scroll up a page";
							else
								return "Scroll left a page";
						case StyledScrollBar.arrowDown:
							if (vertical)
								return "Move down";
							else
								return "Move right";
						default:
							return "";
					}
				}
			}

			public override AccessibleStates State
			{
				get
				{
					if (Parent.State == AccessibleStates.Invisible)
						return AccessibleStates.Invisible;

					return owner.GetButtonState(buttonID);
				}
			}

			public override Rectangle Bounds
			{
				get
				{
					return owner.GetButtonBounds(buttonID);
				}
			}

			public override AccessibleObject Parent
			{
				get
				{
					return owner.AccessibilityObject;
				}
			}
		}
		#endregion

		private struct ScrollBarArea
		{
			internal bool isPushed;
			internal bool isHighlighted;
			internal Rectangle barRectangle;
			internal bool visible;
			internal ScrollAreaType barAreaType;
		
			internal ScrollBarArea(ScrollAreaType type)
			{
				isPushed = false;
				isHighlighted = false;
				barRectangle = Rectangle.Empty;
				barAreaType = type;
				visible = true;
			}
		}

		private enum ScrollAreaType
		{	 
			NotSet,
			Arrow,
			Thumb,
			Page
		}
	}
}
