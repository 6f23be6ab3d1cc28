/*
 * Shows a scrollable, double-buffered list of the column headers of one GridEXTable of a GridEX.
 * Painting and every mouse handler walk headers.amd and test each header's ccr() rectangle against
 * the point. Changes to Grid, Table, PageSize, IsDesignTime, visibility, size or ScrollPosition
 * all call RecalculateLayout. Mouse movement tracks a hot header and a press tracks a pressed
 * header, each flagged on the header object and repainted. A press is passed to the design helper
 * at design time and to the grid otherwise.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX.Design;

namespace Janus.Windows.GridEX.Internal
{
	internal partial class HeaderListControl : ScrollableBase
	{
		private GridEX		grid;
		private JNSM		designHelper;
		private bool		isDesignTime;
		private GridEXTable	table;
		private JNSCJ		headers;
		private JNSCK		pressedHeader;
		private JNSCK		hotHeader;
		/// <summary>
		/// This is the number of items visible at once, and ScrollPosition is capped at itemCount
		/// minus pageSize.
		/// </summary>
		private int			pageSize=8;
		private int			itemCount;
		private int			itemHeight=16;
		private int			scrollPosition=0;
        private bool        doubleClickPending=true;
		public HeaderListControl()
		{
			AllowDrop = true;
            SetStyle(ControlStyles.AllPaintingInWmPaint , true);
            SetStyle(ControlStyles.DoubleBuffer , true);
			SetStyle(ControlStyles.UserPaint, true);			
		}
		protected override void Dispose(bool disposing)
		{			
			base.Dispose (disposing);
		}
		internal GridEX Grid
		{
			get { return this.grid; }
			set
			{
				if(value != this.grid)
				{
					this.grid = value;
					if(this.grid != null)
					{
						// The grid's ControlStyle is applied here, or cleared when the grid is
						// removed, before the layout is recalculated.
						this.a(this.grid.ControlStyle);
						this.RecalculateLayout();
					}
					else
					{
						base.a((ControlStyle)null);
						this.RecalculateLayout();
					}
				}
			}
		}
		internal JNSM DesignHelper
		{
			get { return this.designHelper; }
			set { this.designHelper = value; }
		}
		public int PageSize
		{
			get { return this.pageSize; }
			set
			{
				if(this.pageSize != value)
				{
					this.pageSize = value;
					this.RecalculateLayout();
				}
			}
		}
        internal bool IsDesignTime
		{
			get { return this.isDesignTime; }
			set
			{
				if(this.isDesignTime != value)
				{
					this.isDesignTime = value;
					this.RecalculateLayout();
				}
			}
		}
		public GridEXTable Table
		{
			get { return this.table; }
			set
			{
				if(this.table != value)
				{
					this.table = value;
					// Resets the scroll so that a position from the previous table cannot point
					// past the new list.
					this.scrollPosition = 0;							
					this.RecalculateLayout();
				}
			}
		}		
		protected internal override void OnScrollBarScroll(int scrollCode)
		{
			switch (scrollCode)
			{
				// Only codes 0 and 1 update the position. The value goes through the
				// ScrollPosition setter, so it is clamped there.
				case 0:
				case 1:
					this.ScrollPosition = base.i().f(); 
                    break;
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
            // The background is filled first, so the control is painted even when there is no grid
            // or table.
            e.Graphics.FillRectangle(iq.f(), this.ClientRectangle);
			
			if (this.grid != null && this.table != null)
			{
				this.grid.q();
				GridEXFormatStyle gs = this.grid.c(this.table);
				foreach(JNSCK header in this.headers.amd)
				{
					this.grid.a(e.Graphics,header,gs,header.anb);
				}
				gs.cfw();

                base.a(e.Graphics);
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);
			this.RecalculateLayout();
		}

		public int ScrollPosition
		{
			get { return this.scrollPosition; }
			set
			{
				// The upper bound is applied first and then the lower bound. With itemCount 20 and
				// pageSize 8, a request of 15 becomes 12. With itemCount 5 the cap is -3, and the
				// second check raises it to 0.
				if (value > this.itemCount - this.pageSize)
					value = this.itemCount - this.pageSize;

				if (value < 0)
					value = 0;

				// Equal values stop here, so writing back the current position causes no relayout,
				// no call to base.i().d and no repaint.
				if(this.scrollPosition != value)
				{
					this.scrollPosition = value;
					this.RecalculateLayout();
	                base.i().d(this.scrollPosition);
					this.Invalidate();
				}
			}
		}
		protected override void OnResize(EventArgs e)
		{
			this.RecalculateLayout();
			base.OnResize (e);
		}
		/// <summary>
		/// The height is the font height from JNSBA.a times HeaderLines plus 2, raised to at least
		/// grid.P().Height plus 2, and then increased by 2. For example, a height of 13 with two
		/// lines gives 28, and 30 once the extra 2 is added. The method returns 0 once the control
		/// is disposing.
		/// </summary>
		private int GetItemHeight()
		{
			if (this.IsDisposed || this.Disposing)
				return 0;

			GridEXFormatStyle fs = this.grid.c(this.table);
			Graphics g		= this.CreateGraphics();
			int height		= JNSBA.a(fs.cfu(this.grid.Font).GetHeight(g)) * this.table.HeaderLines + 2;

			if (height < this.grid.P().Height+2)
				height = this.grid.P().Height+2;

			height += 2;

			g.Dispose();
			g = null;

			return height;
		}
		private JNSCK PressedHeader
		{
			get { return this.pressedHeader; }
			set
			{
				// Clears amt on the previous header and sets it on the new one, and a new press
				// also clears the hot header.
				if(this.pressedHeader != value)
				{
					if(this.pressedHeader != null)
						this.pressedHeader.amt = false;
					this.pressedHeader = value;
					if(this.pressedHeader != null)
					{
						this.HotHeader = null;
						this.pressedHeader.amt = true;
					}
					base.Invalidate ();
				}
			}
		}
		private JNSCK HotHeader
		{
			get { return this.hotHeader; }
			set
			{
				if(this.hotHeader != value)
				{
					if(this.hotHeader != null)
						this.hotHeader.ams = false;
					this.hotHeader = value;
					if(this.hotHeader != null)
					{
						this.hotHeader.ams = true;
					}
					base.Invalidate ();
				}
			}
		}
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick (e);
			
			Point pt = Cursor.Position;
			pt = this.PointToClient(pt);

			if(this.headers != null && this.grid != null)
			{
				Rectangle bounds;	
				foreach(JNSCK column in this.headers.amd)
				{
					bounds = column.ccr();
					if(bounds.Contains(pt.X, pt.Y))
					{
						// At design time a double click does nothing beyond the hit test.
						if(this.isDesignTime == true)
							break;		
												
						if(column.ana != null)
						{
							column.ana.Visible = true;
							// After the column is shown, the grid scrolls so that the column is
							// visible in its current row.
							this.grid.EnsureVisible(this.grid.Row, column.ana);
						}
						else if(column.ann != null)
						{
							column.ann.Visible = true;
						}
						this.RecalculateLayout ();
						this.Update ();

						break;
					}
				}
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{						
			base.OnMouseDown (e);
			
			// The second press of a double click only sets doubleClickPending and returns, leaving
			// the action to OnDoubleClick.
			if(e.Clicks == 2)
			{
				this.doubleClickPending = true;
				return;
			}

			if(this.headers != null && this.grid != null)
			{
				Rectangle bounds;			
				foreach(JNSCK column in this.headers.amd)
				{					
					bounds = column.ccr();															
					if(bounds.Contains(e.X, e.Y))
					{
						this.PressedHeader = column;                        
						this.Update();
						// At design time the press goes to designHelper instead of the grid, and
						// both receive the point relative to the header's top-left corner.
						if(this.isDesignTime == true)
						{
							this.designHelper.a(column, e.X - bounds.X, e.Y - bounds.Y);                            
							break;
						}
						this.grid.a(column, e.X - bounds.X, e.Y - bounds.Y);
                        break;
					}
				}
			}
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{			
			base.OnMouseMove (e);
			
			JNSCK column = null;

			if(this.headers != null && this.grid != null)
			{
				Rectangle bounds;				
				foreach(JNSCK tmp in this.headers.amd)
				{
					bounds = tmp.ccr();					

					if(bounds.Contains(e.X , e.Y))
					{
						column = tmp;
						break;
					}
				}
			}
			// This runs even when no header is hit, so moving off every header clears the hot
			// state.
			this.HotHeader = column;
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			
			// Any button release clears the pressed header.
			this.PressedHeader = null;

			if(this.doubleClickPending == true)
				this.doubleClickPending = false;
		}
		
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			
			this.HotHeader = null;
		}
		internal void ReleasePressedHeader()
		{
			this.PressedHeader = null;
		}
	}

}
