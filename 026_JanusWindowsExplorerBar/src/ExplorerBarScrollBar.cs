/*
 * Draws and drives a scroll bar control made of five hit areas kept in one array: indices 0 and 4
 * are the arrow buttons, 2 is the thumb, and 1 and 3 are the page areas before and after it.
 * LayoutAreas places the arrows, then LayoutVertical or LayoutHorizontal derive the thumb and page
 * rectangles from minimum, maximum, scrollRange and currentValue, and DrawScrollBar picks one of
 * three drawing paths. Mouse input hit-tests these rectangles, marks areas pressed or hot, and
 * turns clicks into PerformScroll calls. PerformScroll raises Scroll and then sets WindowValue,
 * which raises ValueChanged and re-lays out the thumb. A repeat timer keeps scrolling while an
 * area is held, and a hover timer clears hot state once the pointer has left.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Resources;
using System.Windows.Forms;
using Janus.Windows.Common;
namespace Janus.Windows.ExplorerBar
{
	/// <summary>
	/// Implements IControlStyleOwner and exposes its ControlStyle through Style; that style decides
	/// pop-up, flat and themed behaviour in layout, hot tracking and drawing.
	/// </summary>
	internal class ExplorerBarScrollBar : Control, IControlStyleOwner
	{
		/// <summary>
		/// Fires while an arrow or page area is held: first after 500 ms, then every 30 ms.
		/// </summary>
		private Timer repeatTimer;
		/// <summary>
		/// Started whenever an area turns hot; a single 50 ms tick checks where the pointer is and
		/// then stops the timer.
		/// </summary>
		private Timer hoverTimer;
		private VisualStyle visualStyle;
		/// <summary>
		/// Ten slots, but HitTest and the layout code use only indices 0 to 4. Until the first
		/// layout every entry is a default struct with Visible false, so nothing is hit or drawn.
		/// </summary>
		private ScrollAreaInfo[] areas = new ScrollAreaInfo[10];
		private ScrollBarType scrollBarType;
		/// <summary>
		/// Page size: how far a page click moves the value and the share of the range the thumb
		/// covers. Starts at 1 and the setter keeps it at 0 or above.
		/// </summary>
		private int scrollRange = 1;
		private int minimum;
		/// <summary>
		/// The largest reachable value is not this but MaximumValue(), which is maximum -
		/// scrollRange + 1.
		/// </summary>
		private int maximum = 2147483647;
		private int currentValue;
		private int smallChange = 1;
		private bool janusThumb;
		private Office2007ColorScheme colorScheme;
		private Color tabGroupColor;
		private bool dragging;
		/// <summary>
		/// Distance from the pointer to the thumb's leading edge at mouse-down, kept so the thumb
		/// does not jump under the pointer while dragged.
		/// </summary>
		private int dragOffset;
		/// <summary>
		/// Value restored when the pointer strays too far from the bar during a drag.
		/// </summary>
		private int dragStartValue;
		/// <summary>
		/// Area the left button went down on, or -1 when none is held.
		/// </summary>
		internal int pressedArea=-1;
		/// <summary>
		/// Area currently drawn hot, or -1.
		/// </summary>
		private int hotArea=-1;
		/// <summary>
		/// Backing delegates for the Scroll and ValueChanged events, swapped atomically by the
		/// custom accessors.
		/// </summary>
		private ScrollEventHandler scrollHandler;
		private EventHandler valueChangedHandler;
		private ControlStyle style;
		/// <summary>
		/// Double buffering with AllPaintingInWmPaint and an empty OnPaintBackground lets OnPaint
		/// draw the whole bar in one pass, and Selectable false keeps a click from giving the bar
		/// focus. No layout is done here; it happens on resize or when a value property changes.
		/// </summary>
		private void Initialize()
		{
			this.repeatTimer = new Timer();
			this.repeatTimer.Tick+=this.RepeatTimer_Tick;
			this.SetStyle( ControlStyles.OptimizedDoubleBuffer,true );
			this.SetStyle( ControlStyles.AllPaintingInWmPaint,true );
			this.SetStyle( ControlStyles.UserPaint,true );
			this.SetStyle( ControlStyles.Selectable,false );
			this.hoverTimer = new Timer();
			this.hoverTimer.Enabled=false;
			this.hoverTimer.Interval=50;
			this.hoverTimer.Tick+=this.HoverTimer_Tick;
			this.style = new ControlStyle( this );
			this.visualStyle=Janus.Windows.ExplorerBar.VisualStyle.Standard;
		}
		/// <summary>
		/// The orientation is stored before anything else, since OnResize uses it to pick which
		/// dimension to force.
		/// </summary>
		internal ExplorerBarScrollBar( ScrollBarType type )
		{
			this.scrollBarType=type;
			this.Initialize();
		}
		protected override void OnPaint( PaintEventArgs pe )
		{
			// Without a style the bar cannot be drawn, so the client area is just filled with the
			// control colour.
			if ( this.style==null )
			{
				pe.Graphics.FillRectangle( SystemBrushes.Control,this.ClientRectangle );
				return;
			}
			this.DrawScrollBar( pe.Graphics );
		}
		/// <summary>
		/// No background erase is done; the drawing paths in OnPaint paint the areas directly onto
		/// the double-buffered surface.
		/// </summary>
		protected override void OnPaintBackground( PaintEventArgs e )
		{
		}
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				this.repeatTimer.Dispose();
				this.hoverTimer.Dispose();
			}
			base.Dispose(disposing);
		}
		public ScrollBarType ScrollBarType
		{
			get
			{
				return this.scrollBarType;
			}
			set
			{
				// Rejects values outside the ScrollBarType enum. A changed orientation needs a
				// full relayout, because the arrows move from the ends of the height to the ends
				// of the width.
				if ( !Enum.IsDefined(typeof(ScrollBarType),value) )
				{
					throw new ArgumentOutOfRangeException();
				}
				if ( value!=this.scrollBarType )
				{
					this.scrollBarType=value;
					this.LayoutAreas();
				}
			}
		}
		protected override void OnMouseDown( MouseEventArgs e )
		{
			base.OnMouseDown( e );
			// Only the left button scrolls; other buttons still reach the base handler and
			// MouseDown subscribers.
			if ( e.Button != MouseButtons.Left )
			{
				return;
			}
			// pressedArea is set before PerformScroll so that the relayout caused by the value
			// change reads it and keeps the held page area pressed.
			this.pressedArea=this.HitTest( e.X, e.Y );
			this.SetPressed( this.pressedArea, true );
			if (this.pressedArea!=-1 )
			{
				switch (this.pressedArea)
				{
					// Arrows and page areas scroll once at once, then the repeat timer continues
					// after a 500 ms delay.
					case 0:
					case 4:
					case 1:
					case 3:
						this.PerformScroll(this.pressedArea);
						this.repeatTimer.Interval=500;
						this.repeatTimer.Enabled=true;
						break;
					// PerformScroll(2) raises ThumbTrack with the unchanged value, then the start
					// value and pointer offset are captured for DragThumb. Example: thumb top at y
					// 92 and a click at y 100 give a dragOffset of 8.
					case 2:
						this.dragging=true;
						this.PerformScroll(2);
						this.dragStartValue=this.currentValue;
						if ( this.scrollBarType==ScrollBarType.Vertical )
						{
							this.dragOffset=e.Y-this.areas[2].Bounds.Top;
						}
						else
						{
							this.dragOffset=e.X-this.areas[2].Bounds.Left;
						}
						break;
				}
			}
		}
		/// <summary>
		/// Replays a mouse move at the cursor so the pressed flag follows whether the pointer is
		/// still over the held area, and scrolls only while it is. Holding a page area therefore
		/// stops once the thumb reaches the pointer and the area under it changes.
		/// </summary>
		protected void RepeatTimer_Tick(object s,EventArgs t)
		{
			try
			{
				if (this.pressedArea!=-1 )
				{
					Point po=Cursor.Position;
					po=this.PointToClient( po );
					this.OnMouseMove( new MouseEventArgs( System.Windows.Forms.MouseButtons.Left,0,po.X,po.Y,0 ) );
					if (this.areas[this.pressedArea].Pressed)
					{
						this.PerformScroll(this.pressedArea);
					}
				}
				// The first tick follows the 500 ms start delay; from then on ticks repeat every
				// 30 ms.
				if (this.repeatTimer.Interval!=30 )
				{
					this.repeatTimer.Interval=30;
				}
			}
			catch 
			{
			}
		}
		/// <summary>
		/// Clears hot state when the cursor is outside the client rectangle, then stops the timer,
		/// so each activation from SetHot checks only once.
		/// </summary>
		protected void HoverTimer_Tick(object s,EventArgs t)
		{
			try
			{
				Point po=Cursor.Position;
				po=this.PointToClient( po );
				if ( !ClientRectangle.Contains( po ))
				{
					UpdateHot( true,0,0 );
				}
				this.hoverTimer.Enabled=false;
			}
			catch 
			{
			}
		}
		protected override void OnResize( EventArgs e )
		{
			base.OnResize( e );
			// Thickness is fixed to the system scroll bar size. Setting Width or Height raises
			// OnResize again, and the early return leaves the layout to that nested call so it
			// runs once with the final size.
			if ( this.scrollBarType==ScrollBarType.Vertical )
			{
				if ( this.Width!=SystemInformation.VerticalScrollBarWidth )
				{
					this.Width=SystemInformation.VerticalScrollBarWidth;
					return;
				}
			}
			else
			{
				if ( this.Height!=SystemInformation.HorizontalScrollBarHeight )
				{
					this.Height=SystemInformation.HorizontalScrollBarHeight;
					return;
				}
			}
			this.LayoutAreas();
		}
		public int ScrollRange
		{
			get
			{
				return scrollRange;
			}
			set
			{
				// Negative page sizes become 0. A change relayouts because both the thumb length
				// and MaximumValue() depend on it.
				if ( value < 0 )
					value = 0;
				if ( value!=this.scrollRange )
				{
					this.scrollRange=value;
					this.LayoutAreas();
				}
			}
		}
		public int MinimumAssignedValue
		{
			get
			{
				return this.minimum;
			}
			set
			{
				// Raising the minimum above the current value moves the value up through
				// WindowValue, which raises ValueChanged.
				if ( value!=this.minimum )
				{
					this.minimum=value;
					if (this.currentValue < this.minimum )
					{
						this.WindowValue=this.minimum;
					}
					this.LayoutAreas();
				}
			}
		}
		public int MaximumAssignedValue
		{
			get
			{
				return this.maximum;
			}
			set
			{
				// Lowering the maximum pulls the value down to the new MaximumValue(). Example:
				// maximum 99 changed to 49 with scrollRange 10 moves a value of 60 to 40.
				if ( value!=this.maximum )
				{
					this.maximum=value;
					if ( this.currentValue>this.MaximumValue() )
					{
						this.WindowValue=this.MaximumValue();
					}
					this.LayoutAreas();
				}
			}
		}
		public int WindowValue
		{
			get
			{
				return this.currentValue;
			}
			set
			{
				// Clamps into minimum to MaximumValue(); the upper clamp runs second, so it wins
				// if MaximumValue() is below minimum. Example: minimum 0, maximum 99 and
				// scrollRange 10 turn 95 into 90. Only a real change raises ValueChanged and moves
				// the thumb.
				if ( value < this.minimum )
				{
					value=this.minimum;
				}
				if ( value > this.MaximumValue() )
				{
					value=this.MaximumValue();
				}
				if ( value!=this.currentValue )
				{
					this.currentValue=value;
					this.OnValueChanged( new EventArgs() );
					this.UpdateThumb();
				}
			}
		}
		public int SmallChange
		{
			get
			{
				return this.smallChange;
			}
			set
			{
				// Negative steps become 0, and a step of 0 makes arrow clicks raise Scroll events
				// without moving the value.
				if ( value < 0 )
				{
					value=0;
				}
				if ( value != this.smallChange )
				{
					this.smallChange=value;
				}
			}
		}
		/// <summary>
		/// Rebuilds every area: the two arrows here, then the thumb and page areas, whose track is
		/// measured from the arrow rectangles, so the arrows must be placed first. The fresh
		/// structs drop any Hot or Pressed flags the arrows had.
		/// </summary>
		private void LayoutAreas()
		{
			Rectangle clientRect = ClientRectangle;
			ExplorerBarScrollBar.ScrollAreaInfo downButton;
			int width = 0;
			int height = 0;
			if ( this.scrollBarType == ScrollBarType.Vertical )
			{
				width = SystemInformation.VerticalScrollBarWidth;
				height = clientRect.Height;
				// Each arrow is one system arrow length at its end. Example: a 200 px tall bar
				// with 17 px arrows places them at 0 to 17 and 183 to 200.
				int arrowHeight = SystemInformation.VerticalScrollBarArrowHeight;
				// Arrow up
				downButton = new ScrollAreaInfo( ExplorerBarScrollBar.ScrollAreaType.Arrow );
				downButton.Bounds = new Rectangle(
					clientRect.Left,
					clientRect.Top,
					width,
					arrowHeight );
				this.areas[0] = downButton;
				// Arrow down
				downButton = new ScrollAreaInfo( ExplorerBarScrollBar.ScrollAreaType.Arrow );
				downButton.Bounds = new Rectangle(
					clientRect.Left,
					clientRect.Bottom - arrowHeight,
					width,
					arrowHeight );
				this.areas[4] = downButton;
				this.LayoutVertical();
			} 
			else 
			{
				width = clientRect.Width;
				height = SystemInformation.HorizontalScrollBarHeight;
				// Same scheme across the width, using the system arrow width.
				int leftArrowWidth = SystemInformation.HorizontalScrollBarArrowWidth;
				// Arrow left
				downButton = new ScrollAreaInfo( ExplorerBarScrollBar.ScrollAreaType.Arrow );
				downButton.Bounds = new Rectangle(
					clientRect.Left,
					clientRect.Top,
					leftArrowWidth,
					height );
				this.areas[0] = downButton;		
				// Arrow right
				downButton = new ScrollAreaInfo( ExplorerBarScrollBar.ScrollAreaType.Arrow );
				downButton.Bounds = new Rectangle(
					clientRect.Right - leftArrowWidth,
					clientRect.Top,
					leftArrowWidth,
					height );
				this.areas[4] = downButton;
				this.LayoutHorizontal();
			}
			this.Invalidate();
		}
		/// <summary>
		/// Places the thumb in the track between the arrows and splits the rest of the track into
		/// the page areas above and below it.
		/// </summary>
		private void LayoutVertical()
		{
			Rectangle rect7 = this.ClientRectangle;
		   
			// Track: from the bottom of the top arrow to the top of the bottom arrow, 166 px in
			// the 200 px example.
			Rectangle test1 = new Rectangle( rect7.Left,this.areas[0].Bounds.Bottom,rect7.Width,this.areas[4].Bounds.Top-this.areas[0].Bounds.Bottom );
		  
			 
			ScrollAreaInfo region = new ScrollAreaInfo( ExplorerBarScrollBar.ScrollAreaType.Thumb );
			Rectangle thumbrect;
			// A disabled bar or a track under 8 px gets no thumb.
			if (( false == this.Enabled )||( test1.Height < 8 ))
			{
				thumbrect=Rectangle.Empty;
				region.Visible=false;
			}
			else
			{
				int thumbHeight = 0;
				// Thumb length is the track length times the visible share scrollRange /
				// TotalRange(), at least 8 px. Example: track 166, scrollRange 10 and range 0 to
				// 99 give (int)(166 * 0.1) = 16.
				if ( this.scrollRange>0 )
				{
					float widthFrac = (float)this.scrollRange/(float)this.TotalRange();
					thumbHeight = (int)(( test1.Height ) * widthFrac );
					if ( thumbHeight < 8 )
					{
						thumbHeight = 8;
					}
				}
				else
				{
					// With a zero page size the system thumb height is used instead.
					thumbHeight = SystemInformation.VerticalScrollBarThumbHeight;
				}
				// An empty or inverted range makes the thumb fill the track.
				if ( this.TotalRange() <= 0 || this.maximum <= this.minimum)
				{
					thumbHeight = test1.Height;
				}
				float thumbPosFrac = 0;
				
				// Position is the value's share of the scrollable values times the free track
				// length. Example: value 45 in 0 to 90 gives 45 / 90 * (166 - 16) = 75, so the
				// thumb starts 75 px below the track top.
				if( this.TotalRange()-this.scrollRange>0 )
				{
					thumbPosFrac = (float)(this.currentValue-this.minimum)/(float)(this.TotalRange()-this.scrollRange);
					thumbPosFrac *= ( test1.Height-thumbHeight );
				}
				else
				{
					// When the page covers the whole range there is nothing to scroll, so the
					// thumb fills the track.
					thumbHeight = test1.Height;
					thumbPosFrac = 0;
				}
				int actualThumbPosition = test1.Top;
				// At the minimum the offset is not added, so the thumb sits exactly at the track
				// top.
				if ( this.currentValue > this.minimum )
				{
					actualThumbPosition += (int)thumbPosFrac;
				}
				if ( actualThumbPosition < test1.Top )
				{
					actualThumbPosition = test1.Top;
				}
				// At the largest value, or when rounding would push it past the end, the thumb is
				// snapped flush to the track bottom.
				if ( this.currentValue == this.MaximumValue() || (actualThumbPosition + thumbHeight) > test1.Bottom )
				{
					actualThumbPosition = test1.Bottom-thumbHeight;
				}
				thumbrect = new Rectangle( rect7.Left,actualThumbPosition,rect7.Width,thumbHeight );
			}
			region.Bounds=thumbrect;
			// While the thumb is held, PopUp appearance shows it hot and flat appearance shows it
			// pressed. This is the only place the thumb gets Pressed, since SetPressed never
			// presses it.
			if ( this.pressedArea==2 )
			{
				if ( this.style.ButtonAppearance==ScrollBarAppearance.PopUp )
				{
					region.Hot=true;
				}
				else if ( this.style.IsFlat)
				{
					region.Pressed=true;
				}
			}
			// The thumb is stored first; the page areas are cut from what remains of the track
			// above and below its rectangle.
			this.areas[2]=region;
			if ( region.Visible )
			{
				region = new ScrollAreaInfo( ExplorerBarScrollBar.ScrollAreaType.Page );
			
				// Page area 1 runs from the track top to the thumb top and is hidden when the
				// thumb touches the top.
				if (thumbrect.Top>test1.Top )
				{
					region.Bounds=new Rectangle( test1.Left,test1.Top,test1.Width,thumbrect.Top-test1.Top );
				}
				else
				{
					region.Bounds=System.Drawing.Rectangle.Empty;
					region.Visible=false;
				}
				// A held page area stays pressed across relayouts because the flag is rebuilt from
				// pressedArea.
				if ( 1==this.pressedArea )
				{
					region.Pressed=true;
				}
				this.areas[1]=region;
				region = new ScrollAreaInfo( ExplorerBarScrollBar.ScrollAreaType.Page );
				
				// Page area 3 runs from the thumb bottom to the track bottom and is hidden when
				// the thumb touches the bottom.
				if (thumbrect.Bottom < test1.Bottom )
				{
					region.Bounds=new Rectangle( test1.Left,thumbrect.Bottom,test1.Width,test1.Bottom-thumbrect.Bottom );
				}
				else
				{
					region.Bounds=System.Drawing.Rectangle.Empty;
					region.Visible=false;
				}
				if ( 3==this.pressedArea )
				{
					region.Pressed=true;
				}
				this.areas[3]=region;
			}
			else
			{
				// Without a visible thumb the whole track becomes page area 1 and area 3 is
				// hidden, so a click anywhere on the track pages toward the minimum.
				region = new ScrollAreaInfo( ExplorerBarScrollBar.ScrollAreaType.Page );
				region.Bounds=test1;
				this.areas[1]=region;
				region = new ScrollAreaInfo( ExplorerBarScrollBar.ScrollAreaType.Page );
				region.Visible=false;
				this.areas[3]=region;
			}
		}
		/// <summary>
		/// Mirrors LayoutVertical along the x axis: the track runs from the right edge of the left
		/// arrow to the left edge of the right arrow, and widths take the place of heights in every
		/// step.
		/// </summary>
		private void LayoutHorizontal()
		{
			 

			Rectangle rect7 = this.ClientRectangle;
		   
			Rectangle test1 = new Rectangle( this.areas[0].Bounds.Right,rect7.Top,this.areas[4].Bounds.Left-this.areas[0].Bounds.Right,rect7.Height);


			 
			Rectangle thumbrect ;
			ScrollAreaInfo region = new ScrollAreaInfo( ExplorerBarScrollBar.ScrollAreaType.Thumb );
			if (( test1.Width < 8 )||( false == this.Enabled ))
			{
				thumbrect=System.Drawing.Rectangle.Empty;
				region.Visible=false;
			}
			else
			{
				int thumbWidth = 0;
				// Tested with != 0 where LayoutVertical tests > 0; since the ScrollRange setter
				// never stores a negative value, both lead to the same branch.
				if ( this.scrollRange!=0 )
				{
					float widthFrac = (float)this.scrollRange/(float)TotalRange();
					thumbWidth = (int) (( test1.Width ) * widthFrac );
					if ( thumbWidth < 8 )
					{
						thumbWidth = 8;
					}
				}
				else
				{
					thumbWidth = SystemInformation.HorizontalScrollBarThumbWidth;
				}
				if ( this.TotalRange() <= 0 || this.maximum <= this.minimum)
				{
					thumbWidth = test1.Width;
				}
				float thumbPosFrac=0 ;
				
				if( this.TotalRange()-this.scrollRange>0 )
				{
					thumbPosFrac= (float)(this.currentValue-this.minimum)/(float)(this.TotalRange()-this.scrollRange);
					thumbPosFrac *=( test1.Width-thumbWidth );
				}
				else
				{
					thumbWidth = test1.Width;
					thumbPosFrac = 0;

				}
				
				int actualThumbPosition = test1.Left;
				if ( this.currentValue > this.minimum )
				{
					actualThumbPosition += (int) thumbPosFrac;
				}
				if ( actualThumbPosition < test1.Left )
				{
					actualThumbPosition = test1.Left;
				}
				if ( this.currentValue == this.MaximumValue() || (actualThumbPosition + thumbWidth) > test1.Right )
				{
					actualThumbPosition = test1.Right - thumbWidth;
				}
				thumbrect = new Rectangle( actualThumbPosition,this.ClientRectangle.Top,thumbWidth,this.ClientRectangle.Height );
			}
			region.Bounds=thumbrect;
			if ( this.pressedArea==2 )
			{
				if ( this.style.ButtonAppearance==ScrollBarAppearance.PopUp )
				{
					region.Hot=true;
				}
				else if ( this.style.IsFlat)
				{
					region.Pressed=true;
				}
			}
			this.areas[2]=region;
			if ( region.Visible )
			{
				region = new ScrollAreaInfo( ExplorerBarScrollBar.ScrollAreaType.Page );
				if (thumbrect.Left > test1.Left )
				{
					region.Bounds=new Rectangle( test1.Left,test1.Top,thumbrect.Left-test1.Left,test1.Height );
				}
				else
				{
					region.Bounds=System.Drawing.Rectangle.Empty;
					region.Visible=false;
				}
				if ( 1==this.pressedArea )
				{
					region.Pressed=true;
				}
				this.areas[1]=region;
				region = new ScrollAreaInfo( ExplorerBarScrollBar.ScrollAreaType.Page );
			
				if (thumbrect.Right < test1.Right )
				{
					region.Bounds=new Rectangle( thumbrect.Right,test1.Top,test1.Right-thumbrect.Right,test1.Height );
				}
				else
				{
					region.Bounds=System.Drawing.Rectangle.Empty;
					region.Visible=false;
				}
				if ( 3==this.pressedArea )
				{
					region.Pressed=true;
				}
				this.areas[3]=region;
			}
			else
			{
				region = new ScrollAreaInfo( ExplorerBarScrollBar.ScrollAreaType.Page );
				region.Bounds=test1;
				this.areas[1]=region;
				region = new ScrollAreaInfo( ExplorerBarScrollBar.ScrollAreaType.Page );
				region.Visible=false;
				this.areas[3]=region;
			}
		}
		/// <summary>
		/// Count of values from minimum to maximum inclusive; 0 to 99 gives 100.
		/// </summary>
		private int TotalRange()
		{
			return this.maximum-this.minimum+1;
		}
		/// <summary>
		/// Largest value that still leaves room for a full page: maximum 99 and scrollRange 10 give
		/// 90.
		/// </summary>
		private int MaximumValue()
		{
			return this.maximum-this.scrollRange+1;
		}
		/// <summary>
		/// Set true on mouse enter and false on leave or release; it is passed only to the
		/// DrawOffice2007 renderer calls, and a change repaints.
		/// </summary>
		public bool JanusThumb
		{
			get
			{
				return this.janusThumb;
			}
			set
			{
				if ( janusThumb!=value )
				{
					janusThumb=value;
					this.Invalidate();
				}
			}
		}
		/// <summary>
		/// This and the next two properties only repaint on change; none of them affects layout.
		/// </summary>
		internal VisualStyle VisualStyle
		{
			get
			{
				return this.visualStyle;
			}
			set
			{
				if ( this.visualStyle != value )
				{
					this.visualStyle=value;
					this.Invalidate();
				}
			}
		}
		/// <summary>
		/// ColorScheme and TabGroupColor together select the renderer used by DrawOffice2007.
		/// </summary>
		internal Office2007ColorScheme ColorScheme
		{
			get
			{
				return this.colorScheme;
			}
			set
			{
				if ( this.colorScheme != value )
				{
					this.colorScheme=value;
					this.Invalidate();
				}
			}
		}
		internal Color TabGroupColor
		{
			get
			{
				return this.tabGroupColor;
			}
			set
			{
				if ( tabGroupColor != value )
				{
					tabGroupColor=value;
					this.Invalidate();
				}
			}
		}
		/// <summary>
		/// Re-lays out only the thumb and page areas after a value change. Arrow entries 0 and 4
		/// are left alone, so their Pressed and Hot flags survive scrolls started from the arrows.
		/// A hidden bar skips the work.
		/// </summary>
		internal void UpdateThumb()
		{
			if ( !this.Visible )
			{
				return ;
			}
			if ( this.scrollBarType==ScrollBarType.Horizontal )
			{				
				this.LayoutHorizontal();				
			}
			else
			{
				this.LayoutVertical();
			}
			this.Invalidate();

		}
		/// <summary>
		/// Used by the standard path: a held page area is filled black, otherwise with the style's
		/// scroll bar brush; the black brush is created and disposed on each call.
		/// </summary>
		private void DrawPageArea( System.Drawing.Graphics g,int index )
		{
			ExplorerBarScrollBar.ScrollAreaInfo region = this.areas[index];
			if ( region.Visible )
			{
				if ( region.Pressed )
				{
					Brush brush = new SolidBrush(Color.Black);
					g.FillRectangle( brush,region.Bounds );
					brush.Dispose();
					brush=null;
				}
				else
				{
					g.FillRectangle(this.style.ScrollBarBrush,region.Bounds);
				}
			}
		}
		/// <summary>
		/// VisualStyle.Office2007 takes precedence; otherwise the themed path needs
		/// style.UseVisualStyles and a true result from the JNSQ.a call, and the standard path is
		/// the fallback.
		/// </summary>
		private void DrawScrollBar( System.Drawing.Graphics g )
		{
			if ( this.VisualStyle == VisualStyle.Office2007 )
			{
				this.DrawOffice2007( g );
				return;
			}
			if ( this.style.UseVisualStyles && JNSQ.a( false ))
			{
				this.DrawThemed(g);
				return;
			}
			this.DrawStandard(g);
		}
		/// <summary>
		/// Draws both arrows, then the thumb, then both page areas.
		/// </summary>
		private void DrawStandard( System.Drawing.Graphics g )
		{
			this.DrawButton(g,0);
			this.DrawButton(g,4);
			this.DrawButton(g,2);
			this.DrawPageArea(g,1);
			this.DrawPageArea(g,3);
		}
		/// <summary>
		/// Paints the renderer's background over the whole client area first, then each visible
		/// area with the button kind for its place and orientation. The thumb is skipped on a
		/// disabled bar.
		/// </summary>
		private void DrawOffice2007( System.Drawing.Graphics g )
		{
			ScrollAreaInfo region2;
			bool disabled = !this.Enabled;
			Janus.Windows.Common.Office2007ScrollBarRenderer o2007ScrollBarRenderer = Janus.Windows.Common.Office2007SchemeInformation.GetScrollbarRenderer( HelperFunctions.ConvertColorScheme( this.ColorScheme ),this.TabGroupColor );
			o2007ScrollBarRenderer.DrawScrollBackground( g,this.ClientRectangle, this.scrollBarType == ScrollBarType.Vertical );
			if ( this.scrollBarType == ScrollBarType.Vertical )
			{
				region2 = this.areas[0];
				if ( region2.Visible )
				{					
					o2007ScrollBarRenderer.DrawScrollButton( g,region2.Bounds ,this.JanusThumb,region2.Hot,region2.Pressed,Enabled,(int)Janus.Windows.Common.Office2007ScrollBarButton.Up );
				}
				region2 = this.areas[4];
				if ( region2.Visible )
				{
					o2007ScrollBarRenderer.DrawScrollButton( g,region2.Bounds ,this.JanusThumb,region2.Hot,region2.Pressed,Enabled,(int)Janus.Windows.Common.Office2007ScrollBarButton.Down );
				}
				region2 = this.areas[2];
				if ( region2.Visible && !disabled)
				{
					o2007ScrollBarRenderer.DrawScrollButton( g,region2.Bounds ,this.JanusThumb,region2.Hot,region2.Pressed,Enabled,(int)Janus.Windows.Common.Office2007ScrollBarButton.Track );
				}
			  
			   
				region2 = this.areas[1];
				if ( region2.Visible )
				{
					o2007ScrollBarRenderer.DrawScrollButton( g,region2.Bounds,this.JanusThumb,region2.Hot,region2.Pressed,Enabled,(int)Janus.Windows.Common.Office2007ScrollBarButton.UpArea );
				}

			 
				region2 = this.areas[3];
				if ( region2.Visible )
				{
					o2007ScrollBarRenderer.DrawScrollButton( g,region2.Bounds,this.JanusThumb,region2.Hot,region2.Pressed,Enabled,(int)Janus.Windows.Common.Office2007ScrollBarButton.DownArea );
				}
			}
			else
			{
				region2 = this.areas[0];
				if ( region2.Visible )
				{
					o2007ScrollBarRenderer.DrawScrollButton( g,region2.Bounds ,this.JanusThumb,region2.Hot,region2.Pressed,Enabled,(int)Janus.Windows.Common.Office2007ScrollBarButton.Left );
				}
				region2 = this.areas[4];
				if ( region2.Visible )
				{
					o2007ScrollBarRenderer.DrawScrollButton( g,region2.Bounds ,this.JanusThumb,region2.Hot,region2.Pressed,Enabled,(int)Janus.Windows.Common.Office2007ScrollBarButton.Right );
				}
				region2 = this.areas[2];
				if ( region2.Visible && !disabled)
				{
					o2007ScrollBarRenderer.DrawScrollButton( g,region2.Bounds ,this.JanusThumb,region2.Hot,region2.Pressed,Enabled,(int)Janus.Windows.Common.Office2007ScrollBarButton.HorizontalTrack );
				}
			  
			   
				region2 = this.areas[1];
				if ( region2.Visible )
				{
					o2007ScrollBarRenderer.DrawScrollButton( g,region2.Bounds,this.JanusThumb,region2.Hot,region2.Pressed,Enabled,(int)Janus.Windows.Common.Office2007ScrollBarButton.LeftArea );
				}

			 
				region2 = this.areas[3];
				if ( region2.Visible )
				{
					o2007ScrollBarRenderer.DrawScrollButton( g,region2.Bounds,this.JanusThumb,region2.Hot,region2.Pressed,Enabled,(int)Janus.Windows.Common.Office2007ScrollBarButton.RightArea );
				}
			}
		}
		/// <summary>
		/// Walks the areas in the same order as DrawOffice2007 with a new painter object, one
		/// painter call per area and orientation. Every call except the thumb's gets the disabled
		/// flag, and the thumb is skipped on a disabled bar.
		/// </summary>
		private void DrawThemed( System.Drawing.Graphics g )
		{
			ScrollAreaInfo region2;
			bool disabled = !this.Enabled;

			Janus.Windows.ExplorerBar.Internal.Office2007ScrollBarPainter jnsl = new Janus.Windows.ExplorerBar.Internal.Office2007ScrollBarPainter();
			if ( this.ScrollBarType == ScrollBarType.Vertical )
			{
				region2 = this.areas[0];
				if ( region2.Visible )
				{					
					jnsl.a(g,region2.Bounds ,region2.Hot,region2.Pressed,disabled);
				}
				region2 = this.areas[4];
				if ( region2.Visible )
				{
					jnsl.b( g,region2.Bounds ,region2.Hot,region2.Pressed,disabled );
				}
				region2 = this.areas[2];
				if ( region2.Visible && !disabled)
				{
					jnsl.a( g,region2.Bounds ,region2.Hot,region2.Pressed );
				}
			  
			   
				region2 = this.areas[1];
				if ( region2.Visible )
				{
					jnsl.d( g,region2.Bounds,region2.Hot,region2.Pressed,disabled);
				}

			 
				region2 = this.areas[3];
				if ( region2.Visible )
				{
					jnsl.c( g,region2.Bounds,region2.Hot,region2.Pressed,disabled);
				}
			}
			else
			{
				region2 = this.areas[0];
				if ( region2.Visible )
				{
					jnsl.e( g,region2.Bounds ,region2.Hot,region2.Pressed,disabled);
				}
				region2 = this.areas[4];
				if ( region2.Visible )
				{
					jnsl.f( g,region2.Bounds ,region2.Hot,region2.Pressed,disabled);
				}
				region2 = this.areas[2];
				if ( region2.Visible && !disabled)
				{
					jnsl.b( g,region2.Bounds ,region2.Hot,region2.Pressed );
				}
			  
			   
				region2 = this.areas[1];
				if ( region2.Visible )
				{
					jnsl.g( g,region2.Bounds,region2.Hot,region2.Pressed ,disabled);
				}

			 
				region2 = this.areas[3];
				if ( region2.Visible )
				{
					jnsl.h( g,region2.Bounds,region2.Hot,region2.Pressed ,disabled);
				}
			}
		}
		/// <summary>
		/// Draws an arrow or the thumb as a button face with DrawVerticalButton in either
		/// orientation. A pressed thumb under PopUp appearance is drawn unpressed.
		/// </summary>
		private void DrawButton( System.Drawing.Graphics g,int index )
		{
			ScrollAreaInfo region = this.areas[index];
			this.style.GetControlDarkPen();
			System.Drawing.Pen pen = this.style.GetControlDarkPen();
			bool disposePen = false;
			if ( !region.Visible )
			{
				return ;
			}
			bool pressed = region.Pressed;
			if ( pressed && region.AreaType==ScrollAreaType.Thumb && this.style.ButtonAppearance==ScrollBarAppearance.PopUp )
			{
				pressed=false;
			}
			this.style.DrawVerticalButton(g,region.Bounds,region.Hot,pressed );
			// Arrows then get a glyph pointing -1 for index 0 and 1 for index 4; the thumb gets
			// none.
			switch (index )
			{
				case 0:
					if (this.scrollBarType == ScrollBarType.Vertical)
					{
						this.style.DrawVerticalArrow( g,region.Bounds,-1,region.Pressed,region.Hot,this.Enabled);
					}
					else
					{
						this.style.DrawHorizontalArrow( g,region.Bounds,-1,region.Pressed,region.Hot,this.Enabled);
					}
					break;
				case 4:
					if ( this.scrollBarType==ScrollBarType.Vertical )
					{
						this.style.DrawVerticalArrow( g,region.Bounds,1,region.Pressed,region.Hot,this.Enabled);
					}
					else
					{
						this.style.DrawHorizontalArrow( g,region.Bounds,1,region.Pressed,region.Hot,this.Enabled);
					}
					break;
			}
			if ( disposePen )
			{
				pen.Dispose();
				pen=null;
			}
		}
		/// <summary>
		/// Limits a step target to minimum through MaximumValue(). Example: value 5, small change
		/// 10 and minimum 0 give 0.
		/// </summary>
		private int ClampValue( int candidate )
		{
			if ( candidate < this.minimum )
			{
				return this.minimum;
			}
			else if ( candidate > this.MaximumValue() )
			{
				return this.MaximumValue();
			}
			return candidate;
		}
		/// <summary>
		/// Maps an area index to a step: arrows move by smallChange, page areas by scrollRange, and
		/// 2 and 5 keep the current value as ThumbTrack and EndScroll. Any other index does
		/// nothing. OnScroll applies e.NewValue through WindowValue after the handlers run, so a
		/// handler that changes NewValue changes where the bar ends up.
		/// </summary>
		private void PerformScroll( int area )
		{
			int newValue=this.currentValue;
			ScrollEventArgs e;
			switch (area )
			{
				case 0:
					newValue=ClampValue(this.currentValue-this.smallChange);
					e = new ScrollEventArgs(System.Windows.Forms.ScrollEventType.SmallDecrement,newValue );
					break;
				case 4:
					newValue=ClampValue(this.currentValue+this.smallChange);
					e = new ScrollEventArgs(System.Windows.Forms.ScrollEventType.SmallIncrement,newValue );
					break;
				case 1:
					// Page steps use scrollRange; value 45 and a page of 10 give 35.
					newValue=ClampValue(this.currentValue-this.scrollRange);
					e = new ScrollEventArgs(System.Windows.Forms.ScrollEventType.LargeDecrement,newValue);
					break;
				case 3:
					newValue=ClampValue(this.currentValue+this.scrollRange);
					e = new ScrollEventArgs(System.Windows.Forms.ScrollEventType.LargeIncrement,newValue );
					break;
				case 2:
					e = new ScrollEventArgs(System.Windows.Forms.ScrollEventType.ThumbTrack,newValue );
					break;
				case 5:
					e = new ScrollEventArgs(System.Windows.Forms.ScrollEventType.EndScroll,newValue );
					break;
				default:
					return;
			}
			this.OnScroll( e );
		}
		/// <summary>
		/// During a drag every move goes to DragThumb. With the left button held elsewhere, the
		/// held area looks pressed only while the pointer is over it. With no button down the move
		/// updates hot tracking.
		/// </summary>
		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );
			if ( this.dragging )
			{
				this.DragThumb( e.X, e.Y );
				return;
			}
			else if ( e.Button == System.Windows.Forms.MouseButtons.Left && (this.pressedArea != -1) )
			{
                int hitArea = this.HitTest( e.X, e.Y );
                if ( hitArea !=this.pressedArea )
				{
					this.SetPressed( this.pressedArea,false );
				}
				else
				{
					this.SetPressed( this.pressedArea,true );
				}
			}
			if ( e.Button == System.Windows.Forms.MouseButtons.None )
			{
				this.UpdateHot( false,e.X,e.Y );
			}
		}
		/// <summary>
		/// Turns the pointer position into a value while the thumb is held, or restores
		/// dragStartValue when the pointer strays too far.
		/// </summary>
		private void DragThumb( int x, int y )
		{
			Rectangle rect2;
			Rectangle clientRect;
			clientRect = ClientRectangle;
			if ( this.pressedArea==2 )
			{
				if ( scrollBarType==ScrollBarType.Vertical )
				{
					// The pointer must stay within the bar enlarged by 8 bar widths to each side
					// and two arrow heights past each end; outside it the value snaps back to
					// dragStartValue.
					rect2 = Rectangle.Inflate(clientRect,clientRect.Width * 8, SystemInformation.VerticalScrollBarArrowHeight * 2);
					if ( rect2.Contains(x,y))
					{
						// The value is the thumb offset's share of the track times TotalRange().
						// Example: track 166 and offset 83 give de 0.5 and v = 0 + (int)(100 *
						// 0.5) = 50, then clamped to at most MaximumValue().
						int newPosRange = areas[4].Bounds.Top-areas[0].Bounds.Bottom;
						int mousepos = y-dragOffset-areas[0].Bounds.Bottom;
						if ( mousepos < 0 )
						{
							mousepos=0;
						}
						if ( mousepos > newPosRange )
						{
							mousepos=newPosRange;
						}
						float de=(float) mousepos/(float) newPosRange;
						int v = minimum + (int)((maximum-minimum+1)*de);
						if ( v < this.minimum )
						{
							v=this.minimum;
						}
						if ( v > this.MaximumValue() )
						{
							v=this.MaximumValue();
						}
						if ( v!=this.currentValue )
						{
							// currentValue is set directly rather than through WindowValue, so no
							// ValueChanged is raised during the drag. PerformScroll(2) reports
							// ThumbTrack, and OnMouseLeave raises EndScroll and ValueChanged when
							// a drag ends with a new value.
							this.currentValue=v;
							this.UpdateThumb();
							PerformScroll(2);
							return;
						}
					} 
					else
					{
						this.currentValue=this.dragStartValue;
						this.UpdateThumb();
						PerformScroll(2);
						return;
					}
				}
				else
				{
					// Same mapping along x; the enlarged rectangle reaches two arrow widths past
					// each end and 8 bar heights above and below.
					rect2 = Rectangle.Inflate(ClientRectangle, SystemInformation.HorizontalScrollBarArrowWidth * 2, ClientRectangle.Height * 8);
					if (rect2.Contains(x,y))
					{
						int newPosRange = this.areas[4].Bounds.Left-this.areas[0].Bounds.Right;
						int mousepos = x-this.dragOffset-this.areas[0].Bounds.Right;
						if ( mousepos < 0 )
						{
							mousepos=0;
						}
						if ( mousepos > newPosRange )
						{
							mousepos=newPosRange;
						}
						float de=(float) mousepos/(float) newPosRange;
						int v = this.minimum + (int)((this.maximum-this.minimum+1)*de);
						if ( v < this.minimum )
						{
							v=this.minimum;
						}
						if ( v > this.MaximumValue() )
						{
							v=this.MaximumValue();
						}
						if ( v!=this.currentValue )
						{
							this.currentValue=v;
							this.UpdateThumb();
							PerformScroll(2);
							return;
						}
					}
					else
					{
						this.currentValue=this.dragStartValue;
						this.UpdateThumb();
						PerformScroll(2);
						return;
					}
				}
			}
		}
		
		/// <summary>
		/// Release reuses the leave path, which ends any drag, clears hot and pressed flags and
		/// stops the repeat timer.
		/// </summary>
		protected override void OnMouseUp( MouseEventArgs e )
		{
			base.OnMouseUp( e );
			this.OnMouseLeave( new EventArgs() );
		}
		/// <summary>
		/// Hit test for a screen point; returns an area index from 0 to 4, or -1.
		/// </summary>
		internal int HitTestScreen( Point p )
		{
			p=this.PointToClient( p );
			return this.HitTest( p.X,p.Y );
		}
		/// <summary>
		/// Returns the lowest visible area index whose bounds contain the point, or -1. Hidden
		/// areas are skipped.
		/// </summary>
		private int HitTest( int x, int y )
		{
			ScrollAreaInfo region;
			int i;
			for ( i = 0;i <= 4;i++ )
			{
				region=this.areas[i];
				if ( region.Visible && region.Bounds.Contains( x,y ))
				{
					return i;
				}
			}
			return -1;
		}
		/// <summary>
		/// Hot tracking happens only for flat or themed styles. reset clears the hot area;
		/// otherwise the area under (x, y) becomes hot after the previous one is cleared, so at
		/// most one area is hot.
		/// </summary>
		private void UpdateHot( bool reset,int x,int y )
		{
			int area;
			if ( !this.style.IsFlatOrThemed )
			{
				return ;
			}
			if ( reset )
			{
				this.SetHot(this.hotArea,false);
				this.hotArea=-1;
				return ;
			}
			area = this.HitTest( x,y );
			if ( area != this.hotArea )
			{
				this.SetHot( this.hotArea,false );
				this.hotArea=area;
				this.SetHot(this.hotArea,true);
			}	
		}
		protected override void OnMouseEnter( EventArgs e )
		{
			base.OnMouseEnter( e );
			this.JanusThumb = true;
		}
		/// <summary>
		/// Shared cleanup for leaving and for button release. A drag that changed the value raises
		/// EndScroll and then ValueChanged, the only ValueChanged for the whole drag. Clearing
		/// pressedArea and stopping the repeat timer ends scrolling from held arrows.
		/// </summary>
		protected override void OnMouseLeave( EventArgs e )
		{
			base.OnMouseLeave( e );
			this.JanusThumb = false;
			if ( this.dragging )
			{
				this.dragging=false;
				if ( this.pressedArea==2 )
				{
					if ( this.currentValue != this.dragStartValue )
					{
						this.PerformScroll( 5 );
						this.OnValueChanged( new EventArgs() );
					}
				}
			}
			this.UpdateHot( true,0,0 );
			this.SetPressed( this.pressedArea,false );
			this.pressedArea=-1;
			this.repeatTimer.Enabled=false;
		}
		/// <summary>
		/// Ignored for -1, a disabled bar, an unchanged flag or a hidden area.
		/// </summary>
		private void SetHot( int index,bool hot )
		{
			if( (index == -1) || !this.Enabled )
			{
				return ;
			}
			ScrollAreaInfo region = this.areas[index];
			if ( region.Hot==hot || !region.Visible )
			{
				return ;
			}
			// Written through the array because ScrollAreaInfo is a struct: region is a copy, and
			// setting its flag would leave the array unchanged.
			this.areas[index].Hot=hot;
			// Invalidate plus Update repaints just that area at once instead of at the next paint.
			if ( style != null && this.style.IsFlatOrThemed)
			{
				this.Invalidate( region.Bounds );
				this.Update();
			}

			// A hot area starts the hover timer so hot state can be cleared when the pointer
			// leaves; clearing it stops the timer.
			this.hoverTimer.Enabled=hot;
		}
		/// <summary>
		/// Marks an area pressed or released and repaints it at once. The thumb is only ever
		/// released here; its pressed look comes from layout reading pressedArea.
		/// </summary>
		internal void SetPressed( int index,bool pressed )
		{
			if (index==-1 )
			{
				return ;
			}
			ScrollAreaInfo region = this.areas[index];
			if ( region.Pressed==pressed )
			{
				return;
			}
			if ( region.AreaType!=ScrollAreaType.Thumb || !pressed)
			{
				this.areas[index].Pressed=pressed;
			}
			if ( region.Visible )
			{
				this.Invalidate(this.areas[index].Bounds);
				this.Update();
			}
		}
		/// <summary>
		/// Lock-free add: combines into a new delegate and swaps it in with CompareExchange,
		/// retrying if another thread replaced the field between the read and the swap.
		/// </summary>
		public event ScrollEventHandler Scroll
		{
			add
			{
				ScrollEventHandler t = this.scrollHandler;
				ScrollEventHandler u;
				do
				{
					u = t;
					ScrollEventHandler v = ( ScrollEventHandler)
					(System.Delegate.Combine(u,value ));
					t = System.Threading.Interlocked.CompareExchange<ScrollEventHandler>( ref this.scrollHandler,v,u );
				} 
				while ( (object)t!=(object)u );
			}
			// Removal uses the same retry loop with Delegate.Remove.
			remove
			{
				ScrollEventHandler t = this.scrollHandler;
				ScrollEventHandler u;
				do
				{
					u = t;
					ScrollEventHandler v =  ( ScrollEventHandler)
					(System.Delegate.Remove(u,value ));
					t = System.Threading.Interlocked.CompareExchange<ScrollEventHandler>( ref this.scrollHandler,v,u );
				} 
				while ( (object)t!=(object)u );
			}
		}
		/// <summary>
		/// Handlers see the proposed NewValue before the bar applies it through WindowValue, which
		/// clamps it and raises ValueChanged only if it differs.
		/// </summary>
		protected virtual void OnScroll( ScrollEventArgs e )
		{
			if (this.scrollHandler != null )
			{
				this.scrollHandler(this,e);
			}
			this.WindowValue = e.NewValue;
		}
		public event EventHandler ValueChanged
		{
			add
			{
				EventHandler t = this.valueChangedHandler;
				EventHandler u;
				do
				{
					u = t;
					EventHandler v = ( EventHandler)
					(System.Delegate.Combine(u,value ));
					t = System.Threading.Interlocked.CompareExchange<EventHandler>( ref this.valueChangedHandler,v,u );
				} 
				while ( (object)t!=(object)u );
			}
			remove
			{
				EventHandler t = this.valueChangedHandler;
				EventHandler u;
				do
				{
					u = t;
					EventHandler  v = ( EventHandler)
					(System.Delegate.Remove(u,value ));
					t = System.Threading.Interlocked.CompareExchange<EventHandler>( ref this.valueChangedHandler,v,u );
				} 
				while ( (object)t!=(object)u );
			}
		}
		/// <summary>
		/// Raised from WindowValue on a real change and once at the end of a drag that changed the
		/// value.
		/// </summary>
		protected virtual void OnValueChanged( EventArgs e )
		{
			if ( this.valueChangedHandler != null )
			{
				this.valueChangedHandler(this,e);
			}
		}
		/// <summary>
		/// Starts a press at coordinates supplied by the caller, keeping the button, clicks and
		/// delta, then captures the mouse so later moves and the release come to this bar. The
		/// UIPermission assert covers setting Capture and is reverted in finally even if that
		/// throws.
		/// </summary>
		internal void BeginMouseDown( MouseEventArgs e, int x, int y )
		{
			e = new MouseEventArgs( e.Button,e.Clicks,x,y,e.Delta );
			OnMouseDown(e);
			System.Security.Permissions.UIPermission permission = new System.Security.Permissions.UIPermission(System.Security.Permissions.UIPermissionWindow.AllWindows);
			permission.Assert();
			try 
			{
				this.Capture=true;
			} 
			finally 
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}
		/// <summary>
		/// Clears hot and pressed state and relayouts, which hides the thumb on a disabled bar.
		/// SetHot returns early once the bar is disabled, but the relayout replaces every area with
		/// a fresh struct, so no hot flag survives.
		/// </summary>
		protected override void OnEnabledChanged( EventArgs e )
		{
			base.OnEnabledChanged( e );
			this.SetHot( this.hotArea,false );
			this.SetPressed( this.pressedArea,false );
			this.LayoutAreas();
		}
		protected override void OnVisibleChanged( EventArgs e )
		{
			base.OnVisibleChanged( e );
		}
		public ControlStyle Style
		{
			get
			{
				return this.style;
			}
		}
		/// <summary>
		/// Per-area state. Being a value type, changes must be written back through the areas
		/// array; the constructor makes an area visible, unpressed and not hot, while
		/// default(ScrollAreaInfo) is invisible.
		/// </summary>
		private struct ScrollAreaInfo
		{
			internal bool Pressed;
			internal bool Hot;
			internal Rectangle Bounds;
			internal bool Visible;
			internal ExplorerBarScrollBar.ScrollAreaType AreaType;
			internal ScrollAreaInfo( ExplorerBarScrollBar.ScrollAreaType type )
			{
				this.Pressed=false;
				this.Hot=false;
				this.Bounds=Rectangle.Empty;
				this.AreaType=type;
				this.Visible=true;
			}
		}
		/// <summary>
		/// Kind of area; SetPressed and DrawButton treat Thumb differently from arrows and page
		/// areas.
		/// </summary>
		private enum ScrollAreaType
		{
			NotSet = 0,
			Arrow = 1,
			Thumb = 2,
			Page = 3,
		}
	
		#region Other names
		// The bar sets the scroll bar's values and looks through these members.
		internal void SetMinimum(int minimum) { this.MinimumAssignedValue = minimum; }
		/// <summary>
		/// Each forwarder goes through the matching property, so its clamping, relayout or repaint
		/// applies; SetMaximum can pull the current value down.
		/// </summary>
		internal void SetMaximum(int maximum) { this.MaximumAssignedValue = maximum; }
		/// <summary>
		/// The large change is the page size: it sets the page step, the thumb length and
		/// MaximumValue() at once.
		/// </summary>
		internal void SetLargeChange(int largeChange) { this.ScrollRange = largeChange; }
		/// <summary>
		/// Goes through WindowValue, so the value is clamped and ValueChanged is raised only on a
		/// real change.
		/// </summary>
		internal void SetWindowValue(int value) { this.WindowValue = value; }
		internal void SetVisualStyle(VisualStyle visualStyle) { this.VisualStyle = visualStyle; }
		internal void SetColorScheme(Office2007ColorScheme colorScheme) { this.ColorScheme = colorScheme; }
		internal void SetCustomColor(Color customColor) { this.TabGroupColor = customColor; }
		// The bar's designer hands a mouse release at a point of the bar: the hot area follows that point.
		internal void UpdateHotAt(Point point) { this.UpdateHot(false, point.X - this.Left, point.Y - this.Top); }
		#endregion
	}
}
