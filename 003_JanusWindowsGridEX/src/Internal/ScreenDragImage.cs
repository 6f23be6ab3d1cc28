/*
 * Paints a drag image straight onto the screen and keeps the pixels it covers, so the image can
 * follow the cursor and be erased without repainting any window. Callers draw into the off-screen
 * image from GetGraphics, then call Move whenever the cursor moves. After each Move, background
 * holds the screen pixels under the image at lastLocation, and isDrawn tells Move whether that
 * saved copy is current. DrawArrows and EraseArrows add or remove a pair of red markers with their
 * own saved background, hiding the image around that change and drawing it again afterwards.
 */
namespace Janus.Windows.GridEX.Internal
{
	using System;
	using System.Drawing;
    using Janus.Windows.GridEX;
    using System.Security;
    using System.Security.Permissions;

	internal class ScreenDragImage : JNSG
	{
		private const int SrcCopy = 0x00CC0020;

		private bool isDrawn;
		private Rectangle imageBounds;
		private Rectangle arrowsBounds;
		private Bitmap image;
		private IntPtr background = System.IntPtr.Zero;
		private Point lastLocation;
		private IntPtr arrowsBackground = IntPtr.Zero;

		public ScreenDragImage ( Graphics g , LayoutItem item , int width , int height )
		{
			this.Initialize ( g , item , width , height ) ;
		}

		private void Initialize ( Graphics graphics , LayoutItem item , int width , int height )
		{
			// Each side is capped at 10000 pixels, which bounds the size of the image and of the
			// saved background.
			if ( width > 10000 )
			{
				width = 10000 ;
			}
			if ( height > 10000 )
			{
				height = 10000 ;
			}
			this.fo = item ;
			this.imageBounds = new Rectangle ( 0 , 0 , width , height ) ;

			this.image = new Bitmap ( width , height , graphics ) ;

			IntPtr screenDC = JNSCV.GetDC ( System.IntPtr.Zero ) ;

			this.image = new Bitmap ( width , height ) ;
			this.background = JNSCV.CreateCompatibleBitmap ( screenDC , width , height ) ;

			JNSCV.ReleaseDC ( System.IntPtr.Zero , screenDC ) ;
		}

		internal override void Move ( )
		{
			int left , top ;

			IntPtr screenDC = System.IntPtr.Zero , captureDC = System.IntPtr.Zero , backgroundDC = System.IntPtr.Zero , oldBitmap = System.IntPtr.Zero, captureBitmap = System.IntPtr.Zero ;
			IntPtr hbitmap =  this.image.GetHbitmap ( ) ;

			try
			{
				Point p = System.Windows.Forms.Cursor.Position ;
				left = p.X ;
				top = System.Windows.Forms.Cursor.Position.Y ;
				screenDC = JNSCV.GetDC ( System.IntPtr.Zero ) ;
				// The image is placed at the cursor position minus fs.
				Point location = new Point ( left - this.fs.X , top - this.fs.Y ) ;

				backgroundDC = JNSCV.CreateCompatibleDC ( screenDC ) ;

				oldBitmap = JNSCV.SelectObject ( backgroundDC , this.background ) ;

				int offsetX , offsetY ;

				// On later moves the offset maps the old area onto the new one. On the first move
				// the current screen under the image is saved as the background instead.
				if ( isDrawn )
				{
					offsetX = lastLocation.X - location.X ;
					offsetY = lastLocation.Y - location.Y ;
				}
				else
				{
					offsetX = 0 ;
					offsetY = 0 ;
					JNSCV.BitBlt ( backgroundDC , 0 , 0 , this.imageBounds.Width , this.imageBounds.Height , screenDC , location.X , location.Y , SrcCopy ) ;
				}

				captureBitmap = this.CaptureScreen ( screenDC , location.X , location.Y , this.imageBounds.Width , this.imageBounds.Height ) ;

				captureDC = JNSCV.CreateCompatibleDC ( screenDC ) ;

				JNSCV.SelectObject ( captureDC , captureBitmap ) ;

				// The new screen area may still show part of the old image, so the saved
				// background is copied over it at the offset. Example: moving 3 pixels right gives
				// offsetX -3, so background column 3 lands on capture column 0, which is the same
				// screen pixel.
				JNSCV.BitBlt ( captureDC , offsetX , offsetY , this.imageBounds.Width , this.imageBounds.Height , backgroundDC , 0 , 0 , SrcCopy ) ;


				this.DrawBitmap ( screenDC , hbitmap , location.X , location.Y , this.imageBounds.Width , this.imageBounds.Height ) ;
				// Drawing the image into the old background at the opposite offset means that
				// restoring the old area below repaints the overlap with the new image instead of
				// erasing it.
				this.DrawBitmap ( backgroundDC , hbitmap , -offsetX , -offsetY , this.imageBounds.Width, this.imageBounds.Height);

				if ( isDrawn )
				{
					JNSCV.BitBlt ( screenDC , lastLocation.X , lastLocation.Y , this.imageBounds.Width , this.imageBounds.Height , backgroundDC , 0 , 0 , SrcCopy ) ;
				}

				// The corrected capture becomes the background for the next move.
				JNSCV.BitBlt ( backgroundDC , 0 , 0 , this.imageBounds.Width , this.imageBounds.Height , captureDC , 0 , 0 , SrcCopy ) ;

				this.lastLocation = location ;

				isDrawn = true ;
			}
			finally
			{
				if ( backgroundDC != System.IntPtr.Zero )
				{
					JNSCV.SelectObject ( backgroundDC , oldBitmap ) ;

					JNSCV.DeleteDC ( backgroundDC ) ;
				}
				if ( captureDC != System.IntPtr.Zero )
				{
					JNSCV.DeleteDC ( captureDC ) ;
				}
				if ( captureBitmap != System.IntPtr.Zero )
				{
					JNSCV.DeleteObject ( captureBitmap ) ;
				}
				// The handle from GetHbitmap is created on each move and is deleted here.
				if ( hbitmap != System.IntPtr.Zero )
				{
					JNSCV.DeleteObject ( hbitmap ) ;
				}

				JNSCV.ReleaseDC ( JNSCV.GetDesktopWindow ( ) , screenDC ) ;
			}
		}

		/// <summary>
		/// Selects the bitmap into a temporary memory DC to copy it, then selects the previous
		/// object back before deleting the DC, so the bitmap handle stays usable by the caller.
		/// </summary>
		private void DrawBitmap ( IntPtr targetDC , IntPtr bitmap , int x , int y , int width , int height )
		{
			IntPtr memoryDC = JNSCV.CreateCompatibleDC ( targetDC ) ;

			IntPtr oldBitmap = JNSCV.SelectObject ( memoryDC , bitmap ) ;

			JNSCV.BitBlt ( targetDC , x , y , width , height , memoryDC , 0 , 0 , SrcCopy ) ;

			JNSCV.SelectObject ( memoryDC , oldBitmap ) ;

			JNSCV.DeleteDC ( memoryDC ) ;
		}

		public override System.Drawing.Graphics GetGraphics ( )
		{
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(this.image);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            return g;
		}

		/// <summary>
		/// Restores the saved pixels at the last position and clears isDrawn, so the next Move
		/// saves a fresh background instead of using offsets.
		/// </summary>
		public override void EraseHeader ( )
		{
			IntPtr screenDC = System.IntPtr.Zero ;
			IntPtr windowDC = System.IntPtr.Zero;

			try
			{
				if ( this.isDrawn && this.background != System.IntPtr.Zero )
				{
					windowDC = JNSCV.GetDesktopWindow();
					screenDC = JNSCV.GetDC ( windowDC ) ;

					this.DrawBitmap ( screenDC , background , this.lastLocation.X , this.lastLocation.Y , this.imageBounds.Width , this.imageBounds.Height ) ;
				}
				
				this.isDrawn = false ;
			}
			finally
			{
                JNSCV.ReleaseDC(windowDC, screenDC);
			}
		}

		public override void EraseArrows ( )
		{
			if ( ( this.arrowsBackground == System.IntPtr.Zero ) )
			{
				return ;
			}

			IntPtr screenDC = System.IntPtr.Zero, windowDC = System.IntPtr.Zero;
			Graphics g = null ;
			SecurityPermission permission = new SecurityPermission ( SecurityPermissionFlag.UnmanagedCode ) ;
			permission.Assert() ;
			try
			{
				// The image is hidden first, then the arrow area is restored to the pixels saved
				// before the markers, and Move draws the image at the cursor again.
				EraseHeader();
				windowDC = JNSCV.GetDesktopWindow();
				screenDC = JNSCV.GetDC ( windowDC ) ;
				g = Graphics.FromHdc(screenDC);

				this.DrawBitmap ( screenDC , this.arrowsBackground , this.arrowsBounds.X , this.arrowsBounds.Y , this.arrowsBounds.Width , this.arrowsBounds.Height ) ;
				this.Move();
			}
			finally
			{
				// The bounds and saved pixels are cleared even on failure, so the next DrawArrows
				// starts afresh.
				arrowsBounds = Rectangle.Empty;
				if ( this.arrowsBackground != System.IntPtr.Zero )
				{
					JNSCV.DeleteObject ( this.arrowsBackground ) ;
					this.arrowsBackground = System.IntPtr.Zero ;
				}


				if ( g != null )
				{
					g.Dispose ( ) ;
					g = null ;
				}

                JNSCV.ReleaseDC(windowDC, screenDC);
				CodeAccessPermission.RevertAssert ( ) ;
			}
		}

		/// <summary>
		/// Draws, within a rectangle ten pixels wide, a downward-pointing arrow in the top nine
		/// rows and an upward-pointing arrow in the bottom nine, with both tips toward the middle.
		/// </summary>
		private void DrawArrowShapes ( Graphics graphics, Rectangle bounds)
		{
			Pen p = new Pen(Color.Red);
			
			for (int i = 0; i < 4; i++)
				graphics.DrawLine ( p,  3, i,
					6, i);
			graphics.DrawLine(p, 0, 4,
				9, 4);
			graphics.DrawLine(p, 1, 5,
				8, 5);
            graphics.DrawLine(p, 2, 6,
                7, 6);
			graphics.DrawLine(p, 3, 7,
				6, 7);
			graphics.DrawLine(p, 4, 8,
				5, 8);

			for (int i = 1; i < 5; i++)
				graphics.DrawLine(p, 3, bounds.Height - i,
					6, bounds.Height - i);

			graphics.DrawLine(p, 0, bounds.Height - 5, 9, bounds.Height - 5);
			graphics.DrawLine(p, 1, bounds.Height - 6, 8, bounds.Height - 6);
			graphics.DrawLine(p, 2, bounds.Height - 7, 7, bounds.Height - 7);
			graphics.DrawLine(p, 3, bounds.Height - 8, 6, bounds.Height - 8);
			graphics.DrawLine(p, 4, bounds.Height - 9, 5, bounds.Height - 9);

			p.Dispose();
			p = null;
		}

		public override void DrawArrows ( Rectangle rect )
		{
			// The marker area is ten pixels wide, centred on the left edge of rect, and ten pixels
			// taller at each end: (100, 50, 30, 40) becomes (95, 40, 10, 60).
			rect.Width = 0 ;
			rect.Inflate ( 5 , 10 ) ;

			// Nothing is redrawn when the markers are already shown at the same bounds.
			if ( ( this.arrowsBackground != System.IntPtr.Zero ) && (!(this.arrowsBounds != rect)) )
			{
				return ;
			}

			this.EraseArrows ( ) ;
			this.arrowsBounds = rect ;

			IntPtr screenDC = System.IntPtr.Zero, hDCWindow = System.IntPtr.Zero, arrowsBitmap = System.IntPtr.Zero;
			Graphics g = null ;
			Bitmap bitmap = null ;

			SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			permission.Assert();

			// Any exception in this block is swallowed, and the finally block still releases the
			// screen DC, disposes the drawing objects and reverts the assertion.
			try
			{
				this.EraseHeader();
				hDCWindow = JNSCV.GetDesktopWindow();
				screenDC = JNSCV.GetDC ( hDCWindow ) ;
				if ( ( this.arrowsBackground != System.IntPtr.Zero ) )
				{
					JNSCV.DeleteObject ( this.arrowsBackground ) ;
					this.arrowsBackground = System.IntPtr.Zero ;
				}

				// Two captures are taken: one is kept to restore the screen later, and the other
				// becomes the base the markers are drawn on.
				this.arrowsBackground = this.CaptureScreen ( screenDC , rect.Left , rect.Top , rect.Width , rect.Height ) ;
				arrowsBitmap = this.CaptureScreen ( screenDC , rect.Left , rect.Top , rect.Width , rect.Height ) ;

				bitmap = new Bitmap ( rect.Width , rect.Height ) ;

                g = Graphics.FromImage(bitmap);
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                IntPtr hdc = g.GetHdc();
				this.DrawBitmap ( hdc , arrowsBitmap , 0 , 0 , rect.Width , rect.Height ) ;
				g.ReleaseHdc ( hdc ) ;

				this.DrawArrowShapes ( g, this.arrowsBounds ) ;

				JNSCV.DeleteObject ( arrowsBitmap ) ;

				arrowsBitmap = bitmap.GetHbitmap ( ) ;

				// The composed bitmap is painted at rect and its handle deleted; of the handles
				// created here, only arrowsBackground outlives this call.
				this.DrawBitmap ( screenDC , arrowsBitmap , rect.X , rect.Y , rect.Width , rect.Height ) ;

				JNSCV.DeleteObject ( arrowsBitmap ) ;

				this.Move();
			}
            catch { }
			finally
			{
				JNSCV.ReleaseDC(hDCWindow, screenDC);

                if (g != null)
                {
                    g.Dispose();
                    g = null;
                }

				if ( bitmap != null )
				{
					bitmap.Dispose ( ) ;
					bitmap = null ;
				}

				CodeAccessPermission.RevertAssert ( ) ;
			}
		}

		/// <summary>
		/// Returns a new bitmap holding a copy of the given screen area; the caller owns the handle
		/// and must delete it.
		/// </summary>
		private IntPtr CaptureScreen ( IntPtr sourceDC , int x , int y , int width , int height )
		{
			IntPtr bitmap = System.IntPtr.Zero ;
			
			bitmap = JNSCV.CreateCompatibleBitmap ( sourceDC , width , height ) ;

			IntPtr memoryDC = JNSCV.CreateCompatibleDC ( sourceDC ) ;

			IntPtr oldBitmap = JNSCV.SelectObject ( memoryDC , bitmap ) ;

			JNSCV.BitBlt ( memoryDC , 0 , 0 , width , height , sourceDC , x , y , SrcCopy ) ;

			JNSCV.SelectObject ( memoryDC , oldBitmap) ;

			JNSCV.DeleteDC ( memoryDC ) ;

			return bitmap ;
		}

		/// <summary>
		/// Handles are zeroed after deletion and the image reference is nulled, so a second call
		/// does nothing.
		/// </summary>
		public override void Dispose ( )
		{
			if ( this.image != null )
			{
				this.image.Dispose ( ) ;
				this.image = null ;
			}
			if ( this.background != System.IntPtr.Zero )
			{
				JNSCV.DeleteObject ( this.background ) ;
				this.background = System.IntPtr.Zero ;
			}
			if ( this.arrowsBackground != System.IntPtr.Zero )
			{
				JNSCV.DeleteObject ( this.arrowsBackground ) ;
				this.arrowsBackground = System.IntPtr.Zero ;
			}
		}

	}
}
