/*
 * Tracks a grid header while it is dragged: the dragged layout item, its target row and position,
 * and two 48bpp off-screen bitmaps sized to the item. The sizing constructor clamps the size and
 * then allocates both bitmaps. The parameterless constructor leaves the bitmaps null. Move places
 * the image relative to the cursor using grabOffset. a(bool) switches the cursor between Arrow and
 * No and clears the target when dropping is lost. Dispose releases every bitmap.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Text;
using Janus.Windows.GridEX;
using System.Drawing.Imaging;

namespace Janus.Windows.GridEX.Internal
{
	internal class HeaderDragImage
	{
		

		#region Members

		internal LayoutRowInfo targetRow = null;
		/// <summary>
		/// A value of -1 means there is no target position; a(false) restores it.
		/// </summary>
		internal int targetPosition = -1;
		internal LayoutItem draggedItem = null;

		private Rectangle bounds = Rectangle.Empty;
		private Bitmap drawBitmap = null;
		private Bitmap backBitmap = null;
		private Point location = Point.Empty;
		private Bitmap savedBitmap = null;
		/// <summary>
		/// Offset of the pointer from the image's top-left corner, so the image keeps the same spot
		/// under the pointer.
		/// </summary>
		internal Point grabOffset = new Point(0, 0);
		private bool canDrop;

		#endregion
		public HeaderDragImage()
		{
		}

		internal HeaderDragImage(Graphics graphics, LayoutItem item, int width, int height)
		{
			// Each side is capped at 10000 pixels before allocation, so a width of 12000 becomes
			// 10000.
			if (width > 10000)
				width = 10000;
			if (height > 10000)
				height = 10000;
			this.Initialize(graphics, item, width, height);
		}

		#region Internals

		private void Initialize(Graphics graphics, LayoutItem item, int width, int height)
		{
			this.draggedItem = item;
			this.bounds = new Rectangle(0, 0, width, height);
			this.backBitmap = new Bitmap(width, height, PixelFormat.Format48bppRgb);
			this.drawBitmap = new Bitmap(width, height, PixelFormat.Format48bppRgb);
		}

		internal virtual void Move()
		{
			int x, y;
			Point newLocation;
			Point cursorPosition = Cursor.Position;
			x = cursorPosition.X;
			y = Cursor.Position.Y;
			// For example, a cursor at (300, 120) with grabOffset (20, 5) gives a location of
			// (280, 115).
			newLocation = new Point(x - this.grabOffset.X, y - this.grabOffset.Y);
			this.location = newLocation;
		}

		#endregion
		#region Graphics painting

		public virtual Graphics GetGraphics()
		{
			// The Graphics draws into drawBitmap and is not kept here, so the caller disposes it.
			Graphics graphics = Graphics.FromImage(this.drawBitmap);
			graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
			return graphics;
		}

		public virtual void EraseHeader()
		{

		}

		public virtual void EraseArrows()
		{

		}

		/// <summary>
		/// The top glyph is a stem at x 3..6 over rows that narrow from x 0..9 down to 4..5, so its
		/// tip is at row 8; the bottom glyph mirrors it upward from clientRectangle.Height.
		/// </summary>
		private void DrawArrowGlyphs(Graphics graphics, Rectangle clientRectangle)
		{
			Pen pen = new Pen(Color.Red);

			// Up arrow 9 pixels tall
			int y = 0;
			for (; y < 4; y ++)
				graphics.DrawLine(pen, 3, y, 6, y);

			graphics.DrawLine(pen, 0, 4, 9, 4);
			graphics.DrawLine(pen, 1, 5, 8, 5);
			graphics.DrawLine(pen, 2, 6, 7, 6);
			graphics.DrawLine(pen, 3, 7, 6, 7);
			graphics.DrawLine(pen, 4, 8, 5, 8);

			// Down arrow 9 pixels tall
			y = 1;
			// y starts at 1, so the lowest row drawn is Height - 1, the last row inside the
			// rectangle.
			for (; y < 5; y++)
				graphics.DrawLine(pen, 3, clientRectangle.Height - y, 6, clientRectangle.Height - y);

			graphics.DrawLine(pen, 0, clientRectangle.Height - 5, 9, clientRectangle.Height - 5);
			graphics.DrawLine(pen, 1, clientRectangle.Height - 6, 8, clientRectangle.Height - 6);
			graphics.DrawLine(pen, 2, clientRectangle.Height - 7, 7, clientRectangle.Height - 7);
			graphics.DrawLine(pen, 3, clientRectangle.Height - 8, 6, clientRectangle.Height - 8);
			graphics.DrawLine(pen, 4, clientRectangle.Height - 9, 5, clientRectangle.Height - 9);

			// A new pen is made on each call, so it is released here.
			pen.Dispose();
			pen = null;
		}

		public virtual void DrawArrows(Rectangle rect)
		{

		}

		#endregion
		#region Bitmap painting

		private Bitmap CaptureWindow(IntPtr hWnd, int width, int height, int offsetX, int offsetY) 
		{
			
			return null;
		}

		#endregion

		#region Destructor
		public virtual void Dispose()
		{
			// Each bitmap is nulled after disposal, so a repeat call skips it.
			if (this.drawBitmap != null)
			{
				this.drawBitmap.Dispose();
				this.drawBitmap = null;
			}
			if (this.backBitmap != null)
			{
				this.backBitmap.Dispose();
				this.backBitmap = null;
			}
			if (this.savedBitmap != null)
			{
				this.savedBitmap.Dispose();
				this.savedBitmap = null;
			}
		}
		#endregion

		#region Properties

		public bool a()
		{
			return this.canDrop;
		}

		public void a(bool value)
		{
			// Only a real change acts, so setting the same value again leaves the cursor and
			// targetPosition alone.
			if (value != this.canDrop)
			{
				this.canDrop = value;
				if (this.canDrop)
					Cursor.Current = Cursors.Arrow;
				else
				{
					this.EraseArrows();
					this.targetPosition = -1;
					Cursor.Current = Cursors.No;
				}
			}
		}

		#endregion
	}
}
