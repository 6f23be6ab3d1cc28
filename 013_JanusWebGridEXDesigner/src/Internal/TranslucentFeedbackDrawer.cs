/*
 * Draws drag feedback directly onto the desktop. Callers paint a feedback image through
 * GetGraphics, and Move draws it at the cursor position minus the xpos offset. Before drawing,
 * Move saves the screen pixels the image will cover so they can be restored later. headerBitmap
 * always holds the background at lastPosition: each Move restores the old spot and saves the new
 * one. DrawArrows saves the screen under a thin strip, paints red arrows onto a second capture and
 * shows it, and EraseArrows puts the saved pixels back. Both first erase the header and afterwards
 * call Move to redraw it, so the two saved backgrounds never capture each other.
 */
using System;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using Bitmap=System.Drawing.Bitmap;
using Point=System.Drawing.Point;
using Rectangle=System.Drawing.Rectangle;

namespace Janus.Web.GridEX.Designer.Internal
{
	/// <summary>
	/// Summary description for TranslucentFeedbackDrawer.
	/// </summary>
	internal class TranslucentFeedbackDrawer : FeedbackDrawer
	{
		/// <summary>
		/// Becomes true once Move has drawn the image, so the next Move restores lastPosition;
		/// EraseHeader resets it to false.
		/// </summary>
		private bool headerDrawn;
		private Rectangle headerRect;
		private Rectangle arrowsRect;
		private Bitmap feedbackBitmap;
		/// <summary>
		/// GDI bitmap with the screen pixels under the image at lastPosition; this object owns it
		/// and frees it in Dispose.
		/// </summary>
		private IntPtr headerBitmap;
		/// <summary>
		/// Screen point where the image's top-left corner was last drawn.
		/// </summary>
		private Point lastPosition;
		/// <summary>
		/// Saved screen pixels under arrowsRect; zero when no arrows are shown.
		/// </summary>
		private IntPtr arrowsBitmap;

		public TranslucentFeedbackDrawer(Graphics g, LayoutItem item, int width, int height)
		{
			this.Initialize(g, item, width, height);
		}

		private void Initialize(Graphics g, LayoutItem item, int width, int height)
		{
			this.draggedItem = item;

			// Only the size is used; the origin is always zero.
			headerRect = new Rectangle(0,0,width, height);

			feedbackBitmap = new Bitmap(width, height, g);

			// Create an offscreen header
			IntPtr hdc = NativeMethods.GetDC(IntPtr.Zero);
			feedbackBitmap.Dispose();
			feedbackBitmap = new System.Drawing.Bitmap(width, height);
			// The saved-background bitmap is created compatible with the screen DC and has the
			// same size as the feedback image.
			headerBitmap = NativeMethods.CreateCompatibleBitmap(hdc, width, height);

			NativeMethods.ReleaseDC(IntPtr.Zero, hdc);
		}

		internal override void Move()
		{
			IntPtr hdcTemp = IntPtr.Zero;
			IntPtr header = IntPtr.Zero;
			IntPtr targetDC = IntPtr.Zero;
			IntPtr hOldSource = IntPtr.Zero;
			IntPtr hbitmap = IntPtr.Zero;
			// Makes a new GDI bitmap from the managed image on every call; the finally block
			// deletes it.
			IntPtr hBitmapTemp = feedbackBitmap.GetHbitmap();

			try
			{
				int x = System.Windows.Forms.Cursor.Position.X;
				int y = System.Windows.Forms.Cursor.Position.Y;

				// Get the desktop HDC
				hdcTemp = NativeMethods.GetDC(IntPtr.Zero);
				// Top-left of the image on screen. For example, a cursor at (500,300) with xpos
				// (20,8) gives (480,292).
				Point pt = new Point(x - this.cursorOffset.X, y - this.cursorOffset.Y);

				header = NativeMethods.CreateCompatibleDC(hdcTemp);

				hOldSource = NativeMethods.SelectObject(header, this.headerBitmap);

				int headerMoveX;
				int headerMoveY;
				// Later moves use the distance moved; going from (480,292) to (490,295) gives an
				// offset of (-10,-3).
				if (headerDrawn) 
				{
					headerMoveX = lastPosition.X - pt.X;
					headerMoveY = lastPosition.Y - pt.Y;
				}
				else 
				{
					// On the first draw there is nothing to restore, so the offset is zero and the
					// background at pt is simply saved.
					headerMoveX = 0;
					headerMoveY = 0;
					NativeMethods.BitBlt(header, 0, 0 ,headerRect.Width, headerRect.Height, hdcTemp, pt.X, pt.Y, 0x00CC0020);
				}				

				// Captures the screen at the new position into a new bitmap, which becomes the
				// next saved background.
				hbitmap = CreateXORHeader(hdcTemp, pt.X, pt.Y, headerRect.Width, headerRect.Height);

				targetDC = NativeMethods.CreateCompatibleDC(hdcTemp);
				NativeMethods.SelectObject(targetDC, hbitmap);
                
				// Pastes the old saved background into the new capture at the move offset, so
				// where the two areas overlap the capture holds real background, not the image
				// still showing there.
				NativeMethods.BitBlt(targetDC, headerMoveX, headerMoveY, headerRect.Width, headerRect.Height, header, 0, 0, 0x00CC0020);
				
				// Draws the feedback image at its new position on screen.
				BlendHeader(hdcTemp, hBitmapTemp, pt.X, pt.Y, headerRect.Width, headerRect.Height);

				// Also draws the image into the old background at the new position's relative
				// offset, so restoring the old spot does not erase the part of the image that
				// overlaps it.
				BlendHeader(header, hBitmapTemp, -headerMoveX, -headerMoveY, headerRect.Width, headerRect.Height);

				if (headerDrawn) 
				{
					// Restore the old position
					NativeMethods.BitBlt(hdcTemp, lastPosition.X, lastPosition.Y, headerRect.Width, headerRect.Height, header, 0, 0, 0x00CC0020);
				}

				// Keeps the new capture as the saved background for the next call.
				NativeMethods.BitBlt(header, 0, 0, headerRect.Width, headerRect.Height, targetDC, 0, 0, 0x00CC0020);

				lastPosition = pt;
				headerDrawn = true;				
			}
			finally 
			{
				// Do cleanup
				if (header != IntPtr.Zero) 
				{
					NativeMethods.SelectObject(header, hOldSource);
					NativeMethods.DeleteDC(header);
				}

				if (targetDC != IntPtr.Zero) 
				{
					NativeMethods.DeleteDC(targetDC);
				}

				if (hbitmap != IntPtr.Zero)
				{
					NativeMethods.DeleteObject(hbitmap);
				}

				if (hBitmapTemp != IntPtr.Zero)
				{
					NativeMethods.DeleteObject(hBitmapTemp);
				}

				// Releases the desktop DC obtained at the start.
				NativeMethods.ReleaseDC(NativeMethods.GetDesktopWindow(), hdcTemp);
				
			}
		}
		
		/// <summary>
		/// Selects the given bitmap into a temporary memory DC and blits cx by cy of it to (x, y)
		/// on the target, then restores and deletes the temporary DC; the bitmap stays owned by the
		/// caller.
		/// </summary>
		private void BlendHeader(IntPtr hdcFeedback, IntPtr hBitmapTemp, int x, int y, int cx, int cy) 
		{
			IntPtr hdcOffscreen = NativeMethods.CreateCompatibleDC(hdcFeedback);
			IntPtr hdcOldSource = NativeMethods.SelectObject(hdcOffscreen, hBitmapTemp);

			NativeMethods.BitBlt(hdcFeedback, x, y, cx, cy, hdcOffscreen, 0, 0, 0x00CC0020);

			NativeMethods.SelectObject(hdcOffscreen, hdcOldSource);

			NativeMethods.DeleteDC(hdcOffscreen);
		}

		/// <summary>
		/// Callers draw the feedback image through this; Move rereads the bitmap on every call, so
		/// changes show on the next move.
		/// </summary>
		public override Graphics GetGraphics()
		{
			return Graphics.FromImage(feedbackBitmap);
		}

		/// <summary>
		/// Puts the saved background back at lastPosition and clears headerDrawn, so the next Move
		/// saves the background again.
		/// </summary>
		public override void EraseHeader() 
		{
			IntPtr hdc = IntPtr.Zero;
			IntPtr hdcTemp = IntPtr.Zero;
			// Get the Graphics
			Graphics g = null;

			try 
			{
				if (this.headerBitmap != IntPtr.Zero) 
				{
					hdcTemp = NativeMethods.GetDesktopWindow();
					hdc = NativeMethods.GetDC(hdcTemp);
					
					BlendHeader(hdc, this.headerBitmap, lastPosition.X, lastPosition.Y, headerRect.Width, headerRect.Height);
				}
				this.headerDrawn = false;
			}
			finally 
			{
				if (g != null)
				{
					g.Dispose();
				}
				NativeMethods.ReleaseDC(hdcTemp, hdc);
			}
		}
	
		public override void EraseArrows() 
		{
			if (this.arrowsBitmap == IntPtr.Zero)
				return;

			IntPtr hdc = IntPtr.Zero;
			IntPtr hdcTemp = IntPtr.Zero;
			// Get the Graphics
			Graphics g = null;

			try 
			{
				//Erase the header first! otherwise the feedback could erase the header!
				System.Security.Permissions.SecurityPermission perm = new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode);
				perm.Assert();
				EraseHeader();

				hdcTemp = NativeMethods.GetDesktopWindow();
				hdc = NativeMethods.GetDC(hdcTemp);
				g = Graphics.FromHdc(hdc);

				// Restores the screen under the arrows; the header was erased first so that this
				// restore cannot overwrite it, and Move then redraws it on top.
				BlendHeader(hdc, arrowsBitmap, arrowsRect.X, arrowsRect.Y, arrowsRect.Width, arrowsRect.Height);

				Move();
			}
			finally 
			{
				// The arrow state is reset in finally even when drawing fails, so a later
				// DrawArrows starts from nothing.
				arrowsRect = Rectangle.Empty;
				if (arrowsBitmap != IntPtr.Zero)
				{
					NativeMethods.DeleteObject(arrowsBitmap);
					arrowsBitmap = IntPtr.Zero;
				}

				if (g != null)
				{
					g.Dispose();
					g = null;
				}
				NativeMethods.ReleaseDC(hdcTemp, hdc);
			}
		}

		/// <summary>
		/// Draws in the bitmap's local coordinates and uses only headerRect.Height. At the top it
		/// draws a downward arrow: shaft rows 0-3 at x 3-6, and a head narrowing from x 0-9 at row
		/// 4 to x 4-5 at row 8. At the bottom it draws the mirrored upward arrow.
		/// </summary>
		private void drawArrows(Graphics e, Rectangle headerRect)
		{
			Pen p = new Pen(System.Drawing.Color.Red);
			for (int i = 0; i < 4; i++)
			{
				e.DrawLine(p, 3, i, 3 + 3, i);
			}
			e.DrawLine(p, 0, 4, (3 + 3) + 3, 4);
			e.DrawLine(p, 0 + 1, 5, (3 + 3) + 2, 5);
			e.DrawLine(p, 0 + 2, 6, (3 + 3) + 1, 6);
			e.DrawLine(p, 0 + 3, 7, (3 + 3), 7);
			e.DrawLine(p, 0 + 4, 8, (3 + 3) - 1, 8);
			for (int i = 1; i < 5; i++)
			{
				e.DrawLine(p, 3, headerRect.Height- i, 3 + 3, headerRect.Height - i);
			}
			e.DrawLine(p, 0, headerRect.Height - 5, (3 + 3) + 3, headerRect.Height - 5);
			e.DrawLine(p, 0 + 1, headerRect.Height - 6, (3 + 3) + 2, headerRect.Height - 6);
			e.DrawLine(p, 0 + 2, headerRect.Height - 7, (3 + 3) + 1, headerRect.Height - 7);
			e.DrawLine(p, 0 + 3, headerRect.Height - 8, (3 + 3), headerRect.Height - 8);
			e.DrawLine(p, 0 + 4, headerRect.Height - 9, (3 + 3) - 1, headerRect.Height - 9);

			p.Dispose();
			p= null;
		}

		public override void DrawArrows(Rectangle rect)
		{
			// Collapses the rectangle to its left edge, then grows it by 5 sideways and 10
			// vertically on each side. For example, (100,50,80,20) becomes (95,40,10,40).
			rect.Width = 0;
			rect.Inflate(5,10);
			// Arrows already shown at the same strip need no redraw.
			if (arrowsBitmap != IntPtr.Zero && arrowsRect == rect) 
			{
				return;
			}
			// Restores the previous arrows' background before saving the new one.
			EraseArrows();
			arrowsRect = rect;
			IntPtr hdcTemp = IntPtr.Zero;
			IntPtr hdc = IntPtr.Zero;
			IntPtr hBitmapTemp = IntPtr.Zero;
			Graphics g = null;
			Bitmap bmp = null;
			try
			{
				// Erase the header first! Otherwise the arrows could erase the header!
				System.Security.Permissions.SecurityPermission perm = new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode);
				perm.Assert();
				EraseHeader();

				// Refresh the arrows
				hdcTemp = NativeMethods.GetDesktopWindow();
				hdc = NativeMethods.GetDC(hdcTemp);
				if (arrowsBitmap != IntPtr.Zero) 
				{
					NativeMethods.DeleteObject(arrowsBitmap);
					arrowsBitmap = IntPtr.Zero;
				}

				// Captures the same area twice: arrowsBitmap keeps the clean background for
				// EraseArrows, and the other capture gets the arrows painted on it.
				this.arrowsBitmap = CreateXORHeader(hdc, rect.Left, rect.Top, rect.Width, rect.Height);
				hBitmapTemp = CreateXORHeader(hdc, rect.Left, rect.Top, rect.Width, rect.Height);

				// Turns the capture into a managed Bitmap so GDI+ can draw on it, then takes a new
				// HBITMAP back for blitting.
				bmp = Bitmap.FromHbitmap(hBitmapTemp);
				g = Graphics.FromImage(bmp);

				this.drawArrows(g, this.arrowsRect);

				NativeMethods.DeleteObject(hBitmapTemp);

				hBitmapTemp = bmp.GetHbitmap();
				BlendHeader(hdc, hBitmapTemp, rect.X, rect.Y, rect.Width, rect.Height);
				NativeMethods.DeleteObject(hBitmapTemp);


				// Redraws the header that was erased above.
				Move();
			}
			catch
			{
			}
			finally
			{
				NativeMethods.ReleaseDC(hdcTemp, hdc);
				if (g != null)
				{
					g.Dispose();
					g = null;
				}
				if (bmp != null)
				{
					bmp.Dispose();
					bmp = null;
				}
			}

		}

		/// <summary>
		/// Returns a new screen-compatible bitmap, cx by cy, holding hDC's pixels at (x, y); the
		/// caller owns it and must delete it.
		/// </summary>
		private IntPtr CreateXORHeader(IntPtr hDC, int x, int y, int cx, int cy) 
		{
			IntPtr hBitmap = IntPtr.Zero;
		
			hBitmap = NativeMethods.CreateCompatibleBitmap(hDC, cx, cy);
			IntPtr hdcSource = NativeMethods.CreateCompatibleDC(hDC);
			IntPtr hdcOldSource = NativeMethods.SelectObject(hdcSource, hBitmap);
			NativeMethods.BitBlt(hdcSource, 0, 0, cx, cy, hDC, x, y, 0x00CC0020);
			NativeMethods.SelectObject(hdcSource, hdcOldSource);
			NativeMethods.DeleteDC(hdcSource);

			return hBitmap;
		}

		/// <summary>
		/// Frees the managed feedback image and both GDI bitmaps, zeroing each field so a second
		/// call does nothing to them.
		/// </summary>
		public override void Dispose()
		{
			if (feedbackBitmap != null)
			{
				feedbackBitmap.Dispose();
				feedbackBitmap = null;
			}

			if (headerBitmap != IntPtr.Zero)
			{
				NativeMethods.DeleteObject(headerBitmap);
				headerBitmap = IntPtr.Zero;
			}

			if (arrowsBitmap != IntPtr.Zero)
			{
				NativeMethods.DeleteObject(arrowsBitmap);
				arrowsBitmap = IntPtr.Zero;
			}
			
			System.GC.Collect();
		}

		
	}

}
