/*
 * Holds the state of a header being dragged: a header bitmap, its screen location, the grab
 * offset, the target dropIndex and the dragging flag. Move places the location at the current
 * cursor position minus the grab offset. IsDragging changes the cursor, and when a drag ends it
 * clears the arrows and resets dropIndex to -1. Dispose releases the three bitmaps the object may
 * own.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Janus.Windows.GridEX.Design;

namespace Janus.Windows.GridEX.Internal
{
	internal partial class DragHeader
	{
		private Rectangle bounds;
		private Bitmap headerImage;
		private bool dragging;
		internal JNSCJ headers;
		internal JNSCK header;
		/// <summary>
		/// A value of -1 means there is no drop target, and it is reset to -1 whenever dragging
		/// stops.
		/// </summary>
		internal int dropIndex = -1;
		private Bitmap topArrow;
		private Bitmap bottomArrow;
        private Point location;
		/// <summary>
		/// This is the point inside the header where it was grabbed, subtracted in Move so the
		/// image keeps the same grab point. For example, a cursor at (300,120) with offset (10,5)
		/// gives a location of (290,115).
		/// </summary>
		internal Point offset;
		public DragHeader()
		{
		}
		internal DragHeader(Graphics g, JNSCK item,int width, int height)
		{
			this.CreateHeaderImage(g,item, width, height);
		}
		internal  virtual void Move()
		{
			int x = Cursor.Position.X;
			int y = Cursor.Position.Y;

			Point position = new Point(x - this.offset.X, y - this.offset.Y);
			location = position;
		}
		public virtual Graphics GetGraphics()
		{
            return Graphics.FromImage(this.headerImage);
		}
		public virtual void EraseHeader()
		{
		}
		public virtual void EraseArrows()
		{

		}
		/// <summary>
		/// Draws two red arrows 10 pixels wide that point inward. The top arrow has a stem on rows
		/// 0 to 3 and a head that narrows from x 0–9 on row 4 to x 4–5 on row 8. The bottom arrow
		/// is its mirror image, counted up from rectangle.Height.
		/// </summary>
		private void DrawInsertionArrows(Graphics graphics, Rectangle rectangle)
		{
			Pen penRed	= new Pen(Color.Red);
			for (int i = 0; i < 4; i ++)
				graphics.DrawLine(penRed, 3, i, 6, i);	
		
			graphics.DrawLine(penRed, 0, 4, 9, 4);
			graphics.DrawLine(penRed, 1, 5, 8, 5);
			graphics.DrawLine(penRed, 2, 6, 7, 6);
			graphics.DrawLine(penRed, 3, 7, 6, 7);
			graphics.DrawLine(penRed, 4, 8, 5, 8);
			
			for(int i = 1; i < 5; i ++)
				graphics.DrawLine(penRed, 3, rectangle.Height - i, 6, rectangle.Height - i);	

			graphics.DrawLine (penRed, 0, rectangle.Height - 5	, 9, rectangle.Height - 5);
			graphics.DrawLine (penRed, 1, rectangle.Height - 6	, 8, rectangle.Height - 6);
			graphics.DrawLine (penRed, 2, rectangle.Height - 7	, 7, rectangle.Height - 7);
			graphics.DrawLine (penRed, 3, rectangle.Height - 8	, 6, rectangle.Height - 8);
			graphics.DrawLine (penRed, 4, rectangle.Height - 9	, 5, rectangle.Height - 9);
		
			penRed.Dispose();
			penRed = null;
		}
		
		public virtual void DrawArrows(Rectangle rect)
		{
		}
		
		private Bitmap GetArrow(IntPtr hdc, int alignment, int height, int backgroundColor, int foregroundColor)
		{
			return null;			
		}	

		/// <summary>
		/// The null checks and resets make repeated calls harmless.
		/// </summary>
		public virtual void Dispose()
		{
			if(headerImage != null)
			{
				headerImage.Dispose ();
				headerImage = null;
			}

			if(topArrow != null)
			{
				topArrow.Dispose ();
				topArrow = null;
			}

			if(bottomArrow != null)
			{
				bottomArrow.Dispose ();
				bottomArrow = null;
			}	
		}
		public bool IsDragging
		{
			get
			{						
				return this.dragging;
			}
			set
			{
				// Acts only on a real change. Starting a drag shows the Arrow cursor, and ending
				// one shows No, clears the arrows and resets the drop target.
				if(this.dragging != value)
				{				
					this.dragging = value;
					if(this.dragging)
					{		
						Cursor.Current = System.Windows.Forms.Cursors.Arrow;
					}
					else
					{
						this.EraseArrows();
						this.dropIndex = -1;

						Cursor.Current = System.Windows.Forms.Cursors.No;

					}
				}
			}
		}
	}
}
