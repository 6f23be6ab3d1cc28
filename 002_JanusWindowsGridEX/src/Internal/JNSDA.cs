/*
 * Draws an image straight onto the screen DC and moves it with the cursor, repairing the pixels it
 * passes over, and can also mark a position with a pair of red arrows. Move keeps a bitmap of the
 * screen under the image (atf) and the image's last position (atg), and updates both on every
 * call; EraseHeader paints that bitmap back. DrawArrows saves the screen under the arrows in ath
 * so EraseArrows can restore it. Both of those methods take the image off first and call Move
 * afterwards, so the image stays above the arrows. Dispose frees the image and both saved bitmaps.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;

namespace Janus.Windows.GridEX.Internal
{
	/// <summary>
	/// Summary description for JNSDA.
	/// </summary>
	internal partial class JNSDA : JNSAY
	{
		/// <summary>
		/// True while the image is on screen at atg. Move uses it to choose between capturing fresh
		/// background and repairing the old background.
		/// </summary>
		private bool atc;
		/// <summary>
		/// Only Width and Height are used here, as the size of the image and of every background
		/// copy.
		/// </summary>
		private Rectangle atd;
		/// <summary>
		/// Screen rectangle the arrows currently cover; it is set to Empty by EraseArrows.
		/// </summary>
		private Rectangle b;
		/// <summary>
		/// The image that is shown. GetGraphics draws into it, and Move takes a new GDI bitmap from
		/// it on each call.
		/// </summary>
		private System.Drawing.Bitmap ate;
		/// <summary>
		/// Bitmap handle holding the screen pixels under the image at atg.
		/// </summary>
		private IntPtr atf;
		/// <summary>
		/// Screen top-left of the image as last drawn.
		/// </summary>
		private Point atg;
		/// <summary>
		/// Copy of the screen under the arrows, or zero when no arrows are shown.
		/// </summary>
		private IntPtr ath;

		public JNSDA(Graphics g, JNSCK item, int width, int height)
		{			
			this.a(g, item, width, height);
		}

		internal override void Move()
		{
			IntPtr hScreenDC = IntPtr.Zero;
			IntPtr screenDC = IntPtr.Zero;
			IntPtr destinationBitmapDCHandle = IntPtr.Zero;
			IntPtr tempGlyphDC = IntPtr.Zero;
			IntPtr hSavedDraggingBitmap = IntPtr.Zero;
			IntPtr tempGlyphDCHandle = IntPtr.Zero;
			IntPtr hSavedGlyphBitmap = IntPtr.Zero;
			// GetHbitmap makes a new GDI bitmap from ate on each call, so changes made through
			// GetGraphics appear at the next Move. The finally block frees this bitmap.
			IntPtr hCursorPosGlyph = this.ate.GetHbitmap();
			int x, y;

			try
			{
				x = Cursor.Position.X;
				y = Cursor.Position.Y;

				hScreenDC = JNSDJ.cid(IntPtr.Zero);

				// The image's top-left is the cursor minus the offset aha, so cursor (200,150) and
				// aha (10,5) put it at (190,145).
				Point point = new Point(x - this.aha.X, y - this.aha.Y);

				destinationBitmapDCHandle = JNSDJ.d(hScreenDC);

				hSavedDraggingBitmap = JNSDJ.b(destinationBitmapDCHandle, this.atf);

				int tempX, tempY;
				if (this.atc) // Atleast someone has been painted in the screen
				{
					// Offset from the new position to the old one. Old (190,145) and new (195,147)
					// give (-5,-2), so the old background drawn at this offset lines up with the
					// same screen pixels.
					tempX = this.atg.X - point.X;
					tempY = this.atg.Y - point.Y;
				}
				else	// This is the first intance when someone is going to be painted in the screen
				{
					tempX = 0;
					tempY = 0;
					// Copy the screen image to the destination bitmap DC
					JNSDJ.a(destinationBitmapDCHandle, 0, 0, this.atd.Width, this.atd.Height, hScreenDC, point.X, point.Y, 0x00CC0020);
				}

				// Allocate a glyph where the screen image will be copied
				// This glyph will be used to draw in the screen.
				tempGlyphDCHandle = this.a(hScreenDC, point.X, point.Y, this.atd.Width, this.atd.Height);

				// tempGlyph holds the current screen at the new position, which may still show
				// part of the old image. The next copy overwrites that part with the saved
				// background, leaving the real background there.
				tempGlyphDC = JNSDJ.d(hScreenDC);
				hSavedGlyphBitmap = JNSDJ.b(tempGlyphDC, tempGlyphDCHandle);

				// Copy the saved background to the temporary glyph
				JNSDJ.a(tempGlyphDC, tempX, tempY, this.atd.Width, this.atd.Height, destinationBitmapDCHandle, 0, 0, 0x00CC0020);

				// Now draw the glyph onto the screen at the new position
				this.a(hScreenDC, hCursorPosGlyph, point.X, point.Y, this.atd.Width, this.atd.Height);

				// Now draw the buffer onto the bitmap.
				this.a(destinationBitmapDCHandle, hCursorPosGlyph, -tempX, -tempY, this.atd.Width, this.atd.Height);

				// Where the two regions overlap, the image was already drawn into the saved
				// background, so restoring the old area here does not erase the part of the new
				// image it covers.
				if (this.atc) // Atleast someone has been painted in the screen
				{
					// Restore the screen at the previous position
					JNSDJ.a(hScreenDC, this.atg.X, this.atg.Y, this.atd.Width, this.atd.Height, destinationBitmapDCHandle, 0, 0, 0x00CC0020);
				}

				// Keep the background of the new position in the bitmap
				JNSDJ.a(destinationBitmapDCHandle, 0, 0, this.atd.Width, this.atd.Height, tempGlyphDC, 0, 0, 0x00CC0020);

				// From here on, atf holds the real background at point, ready for the next call or
				// for EraseHeader.
				this.atg = point;
				this.atc = true;
			}
			finally
			{
				// Clean up
				if (destinationBitmapDCHandle != IntPtr.Zero)
				{
					// Each DC gets its earlier object put back before it is handed to JNSDJ.cic.
					// The handles made in the try are freed here, also when the try throws
					// partway.
					JNSDJ.b(destinationBitmapDCHandle, hSavedDraggingBitmap);
					JNSDJ.cic(destinationBitmapDCHandle);
				}
				if (screenDC != IntPtr.Zero)
				{
					JNSDJ.b(screenDC);
				}
				if (tempGlyphDC != IntPtr.Zero && hSavedGlyphBitmap != IntPtr.Zero)
				{
					JNSDJ.b(tempGlyphDC, hSavedGlyphBitmap);
				}
				if (tempGlyphDCHandle != IntPtr.Zero)
				{
					JNSDJ.b(tempGlyphDCHandle);
				}
				if (tempGlyphDC != IntPtr.Zero)
				{
					JNSDJ.cic(tempGlyphDC);
				}
				if (hCursorPosGlyph != IntPtr.Zero)
				{
					JNSDJ.b(hCursorPosGlyph);
				}
				JNSDJ.a(JNSDJ.cig(), hScreenDC);
			}
		}

		/// <summary>
		/// Copies bitmap onto destinationDC at (x,y) through a temporary DC made from
		/// destinationDC. The bitmap stays with the caller.
		/// </summary>
		private void a(IntPtr destinationDC, IntPtr bitmap, int x, int y, int width, int height)
		{
			// Draw the cursor for current position onto the temporary glyph
			// so that it can be onto the destination bitmap.
			IntPtr tempGlyphDC = JNSDJ.d(destinationDC);

			// Set the bitmap in cursorPosGlyphDC so that we can draw it in the destination dc
			IntPtr hSavedbitmap = JNSDJ.b(tempGlyphDC, bitmap);

			// Copy the contents of the tempGlyph to the destination dc.
			JNSDJ.a(destinationDC, x, y, width, height, tempGlyphDC, 0, 0, 0x00CC0020);

			// Restore the original bitmap
			JNSDJ.b(tempGlyphDC, hSavedbitmap);

			JNSDJ.cic(tempGlyphDC);
		}

		/// <summary>
		/// Drawing done through the returned Graphics changes ate and appears on screen at the next
		/// Move; the caller disposes the Graphics.
		/// </summary>
		public override System.Drawing.Graphics GetGraphics()
		{
			return Graphics.FromImage(this.ate);
		}

		public override void EraseHeader()
		{
			IntPtr hScreenDC = IntPtr.Zero;
			IntPtr screenDC = IntPtr.Zero;
			Graphics g = null;			
			try
			{
				// The background is painted back at atg only when the image is on screen and a
				// background exists. atc is cleared either way, so the next Move captures the
				// screen again.
				if (this.atc && this.atf != IntPtr.Zero)
				{
					screenDC = JNSDJ.cig();
					hScreenDC = JNSDJ.cid(screenDC);
					this.a(hScreenDC, this.atf, this.atg.X, this.atg.Y, this.atd.Width, this.atd.Height);
				}
				this.atc = false;
			}
			finally
			{
				if (g != null)
					g.Dispose();
				JNSDJ.a(screenDC, hScreenDC);
			}
		}

		public override void EraseArrows()
		{
			if (this.ath == IntPtr.Zero)
				return;
			IntPtr hScreenDC = IntPtr.Zero;
			IntPtr screenDC = IntPtr.Zero;
			Graphics g = null;
			SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			perm.Assert();
			try
			{
				// The image comes off first so the saved arrow background is painted onto the
				// plain screen. Then Move puts the image back on top, capturing its background
				// again because atc is now false.
				EraseHeader();
				screenDC = JNSDJ.cig();
				hScreenDC = JNSDJ.cid(screenDC);
				g = Graphics.FromHdc(hScreenDC);
				this.a(hScreenDC, this.ath, this.b.X, this.b.Y, this.b.Width, this.b.Height);
				this.Move();
			}
			finally
			{
				// b and ath are cleared even if the restore fails, so the next DrawArrows redraws
				// instead of returning early.
				this.b = Rectangle.Empty;
				if (this.ath != IntPtr.Zero)
				{
					JNSDJ.b(this.ath);
					this.ath = IntPtr.Zero;
				}
				if (g != null)
				{
					g.Dispose();
					g = null;
				}
				JNSDJ.a(screenDC, hScreenDC);
				SecurityPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Paints two 10-pixel-wide red arrows into the arrow bitmap. The top arrow points down
		/// from row 0 to row 8 and the bottom arrow points up from Height-1 to Height-9, so both
		/// point toward the middle.
		/// </summary>
		private void a(Graphics gArrow, Rectangle rect)
		{
			Pen redBrush = new Pen(Color.Red);
			for (int i = 0; i < 4; i++)
			{
				gArrow.DrawLine(redBrush, 3, i, 6, i);
			}
			gArrow.DrawLine(redBrush, 0, 4, 9, 4);
			gArrow.DrawLine(redBrush, 1, 5, 8, 5);
			gArrow.DrawLine(redBrush, 2, 6, 7, 6);
			gArrow.DrawLine(redBrush, 3, 7, 6, 7);
			gArrow.DrawLine(redBrush, 4, 8, 5, 8);
			for (int i = 1; i < 5; i++)
			{
				gArrow.DrawLine(redBrush, 3, rect.Height - i, 6, rect.Height - i);
			}
			gArrow.DrawLine(redBrush, 0, rect.Height - 5, 9, rect.Height - 5);
			gArrow.DrawLine(redBrush, 1, rect.Height - 6, 8, rect.Height - 6);
			gArrow.DrawLine(redBrush, 2, rect.Height - 7, 7, rect.Height - 7);
			gArrow.DrawLine(redBrush, 3, rect.Height - 8, 6, rect.Height - 8);
			gArrow.DrawLine(redBrush, 4, rect.Height - 9, 5, rect.Height - 9);
			redBrush.Dispose();
			redBrush = null;
		}

		public override void DrawArrows(Rectangle rect)
		{
			// Zero width followed by Inflate(5,10) gives a 10-pixel column centred on rect.X that
			// reaches 10 pixels beyond each end. For example, (100,40,30,18) becomes
			// (95,30,10,38).
			rect.Width = 0;
			rect.Inflate(5, 10);
			// Repeated calls with an unchanged position return here without touching the screen.
			if (this.ath != IntPtr.Zero && this.b == rect)
				return;
			this.EraseArrows();
			this.b = rect;
			
			IntPtr hScreenDC = IntPtr.Zero;
			IntPtr screenDC = IntPtr.Zero;
			IntPtr bitmapDC = IntPtr.Zero;
			Graphics g = null;
			Bitmap bitmap = null;
			SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			perm.Assert();
			try
			{
				EraseHeader();
				screenDC = JNSDJ.cig();
				hScreenDC = JNSDJ.cid(screenDC);
				if (this.ath != IntPtr.Zero)
				{
					JNSDJ.b(this.ath);
					this.ath = IntPtr.Zero;
				}
				// ath keeps an untouched copy of the screen for EraseArrows. A second capture
				// becomes the backdrop the arrows are drawn over.
				this.ath=this.a(hScreenDC, rect.Left, rect.Top, rect.Width, rect.Height);
				bitmapDC = this.a(hScreenDC, rect.Left, rect.Top, rect.Width, rect.Height);
				bitmap = new Bitmap(rect.Width, rect.Height);
				g = Graphics.FromImage(bitmap);
				IntPtr tempGlyphDC = g.GetHdc();
				this.a(tempGlyphDC, bitmapDC, 0 , 0 , rect.Width, rect.Height);
				g.ReleaseHdc(tempGlyphDC);
				// The arrow shapes go onto the copied screen pixels, so only the red lines differ
				// when the bitmap is copied back.
				this.a(g, this.b );

				// The captured bitmap is freed and replaced by a GDI bitmap made from the painted
				// Bitmap, which is in turn freed once it has been copied to the screen.
				JNSDJ.b(bitmapDC);
				bitmapDC = bitmap.GetHbitmap();
				this.a(hScreenDC, bitmapDC, rect.X , rect.Y , rect.Width , rect.Height );
				JNSDJ.b(bitmapDC);
				// Redraws the image after the arrows so it stays on top.
				this.Move();
			}
			catch
			{
			}
			finally
			{
				JNSDJ.a(screenDC, hScreenDC);
				if (g != null)
				{
					g.Dispose();
					g = null;
				}
				if (bitmap != null)
				{
					bitmap.Dispose();
					bitmap = null;
				}
				SecurityPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Returns a new width×height bitmap holding the pixels of hdc at (x,y). The caller owns
		/// it, as the frees through JNSDJ.b in Move, DrawArrows and Dispose show.
		/// </summary>
		private IntPtr a(IntPtr hdc, int x, int y, int width, int height)
		{
			IntPtr tempBitmap = IntPtr.Zero;
			try
			{
				tempBitmap = JNSDJ.a(hdc, width, height);
				IntPtr destdc = JNSDJ.d(hdc);
				IntPtr hOld01Bitmap = JNSDJ.b(destdc, tempBitmap);
				JNSDJ.a(destdc, 0, 0, width, height, hdc, x, y, 0x00CC0020);
				JNSDJ.b(destdc, hOld01Bitmap);
				JNSDJ.cic(destdc);
			}
			finally
			{
			}
			return tempBitmap;
		}
    
		/// <summary>
		/// Frees the image, the background bitmap and the arrow background; zeroing each one makes
		/// a second call do nothing.
		/// </summary>
		public override void Dispose()
		{
			if (this.ate != null)
			{
				this.ate.Dispose();
				this.ate = null;
			}
			if (this.atf != IntPtr.Zero)
			{
				JNSDJ.b(this.atf);
				this.atf = IntPtr.Zero;
			}
			if (this.ath != IntPtr.Zero)
			{
				JNSDJ.b(this.ath);
				this.ath = IntPtr.Zero;
			}
		}
	}
}
