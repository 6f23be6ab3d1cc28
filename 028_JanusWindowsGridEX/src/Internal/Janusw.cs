/*
 * Moves a drag image across the desktop by painting straight onto the screen DC, and keeps the
 * pixels it covers in backgroundBitmap so each move or hide can put them back. a() repaints the
 * image at the cursor, e() hides it, a(Rectangle) saves the pixels under a drop position and draws
 * red arrows there, and c() restores those pixels. The marker methods hide the image first and
 * show it again afterwards, so neither saved background ever holds the other overlay. b() frees
 * the GDI handles and the image but leaves the screen as it is.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Drawing;
using Janus.Windows.GridEX;
namespace Janus.Windows.GridEX.Internal
{
  internal class Janusw : Janusm
  {
    private const int SrcCopy = 13369376;
    /// <summary>
    /// True while the image is painted at lastLocation and backgroundBitmap holds the screen pixels
    /// it covers there.
    /// </summary>
    private bool imageShown;
    /// <summary>
    /// Only Width and Height are read, as the size of the drag image and of both background
    /// captures.
    /// </summary>
    private Rectangle imageBounds;
    private Rectangle markerBounds;
    /// <summary>
    /// GDI bitmap of the screen under the image at lastLocation. It is blitted back to erase the
    /// image.
    /// </summary>
    private Bitmap dragImage;
    private IntPtr backgroundBitmap;
    private Point lastLocation;
    /// <summary>
    /// Screen pixels under the marker strip, saved before the arrows were drawn. A zero handle
    /// means no marker is on screen.
    /// </summary>
    private IntPtr markerBackground;
    public Janusw(Graphics graphics, Januso source, int x, int y)
    {
      this.a(graphics, source, x, y);
    }

    /// <summary>
    /// Moves the image to the cursor in one pass, without first erasing it, so nothing flickers.
    /// Where the old and new rectangles overlap, the saved background is patched so that no pixels
    /// of the image are ever captured as background.
    /// </summary>
    internal override void a()
    {
      int cursorX;
      int cursorY;
      IntPtr screenDC = IntPtr.Zero;
      IntPtr backgroundDC = IntPtr.Zero;
      IntPtr compositeDC = IntPtr.Zero;
      IntPtr oldBitmap = IntPtr.Zero;
      IntPtr compositeBitmap = IntPtr.Zero;
      IntPtr imageBitmap = this.dragImage.GetHbitmap();
      try
      {
        cursorX = Cursor.Position.X;
        cursorY = Cursor.Position.Y;
        screenDC = Januse.GetWindowDC(new IntPtr(0));
        Point location = new Point(cursorX - this.i.X, cursorY - this.i.Y);
        backgroundDC = Januse.CreateCompatibleDC(screenDC);
        oldBitmap = Januse.SelectObject(backgroundDC, this.backgroundBitmap);
        int offsetX;
        int offsetY;
        if (this.imageShown)
        {
          // Offset of the old origin from the new one. Example: last (200,100) and new (210,105)
          // give (-10,-5).
          offsetX = this.lastLocation.X - location.X;
          offsetY = this.lastLocation.Y - location.Y;
        }
        else
        {
          offsetX = 0;
          offsetY = 0;
          // On the first show there is no saved background yet, so the screen at the new spot is
          // captured directly.
          Januse.BitBlt(backgroundDC, 0, 0, this.imageBounds.Width, this.imageBounds.Height, screenDC, location.X, location.Y, 13369376);
        }
        // This capture may still hold part of the old image where the two rectangles overlap.
        compositeBitmap = this.CaptureBitmap(screenDC, location.X, location.Y, this.imageBounds.Width, this.imageBounds.Height);
        compositeDC = Januse.CreateCompatibleDC(screenDC);
        Januse.SelectObject(compositeDC, compositeBitmap);
        // Pastes the old background shifted by the offset, which replaces any old-image pixels
        // with the true background. In the example, old pixel (10,5), which is screen (210,105),
        // lands at composite (0,0).
        Januse.BitBlt(compositeDC, offsetX, offsetY, this.imageBounds.Width, this.imageBounds.Height, backgroundDC, 0, 0, 13369376);
        this.DrawBitmap(screenDC, imageBitmap, location.X, location.Y, this.imageBounds.Width, this.imageBounds.Height);
        // Stamps the new image into the old background at its relative position. Restoring that
        // background next then cannot wipe out the part of the new image in the overlap.
        this.DrawBitmap(backgroundDC, imageBitmap, -offsetX, -offsetY, this.imageBounds.Width, this.imageBounds.Height);
        if (this.imageShown)
        {
          Januse.BitBlt(screenDC, this.lastLocation.X, this.lastLocation.Y, this.imageBounds.Width, this.imageBounds.Height, backgroundDC, 0, 0, 13369376);
        }
        // The patched composite becomes the background for the new location.
        Januse.BitBlt(backgroundDC, 0, 0, this.imageBounds.Width, this.imageBounds.Height, compositeDC, 0, 0, 13369376);
        this.lastLocation = location;
        this.imageShown = true;
      }
      finally
      {
        if (backgroundDC != IntPtr.Zero)
        {
          Januse.SelectObject(backgroundDC, oldBitmap);
          Januse.DeleteDC(backgroundDC);
        }
        if (compositeDC != IntPtr.Zero)
        {
          Januse.DeleteDC(compositeDC);
        }
        if (compositeBitmap != IntPtr.Zero)
        {
          Januse.DeleteObject(compositeBitmap);
        }
        if (imageBitmap != IntPtr.Zero)
        {
          Januse.DeleteObject(imageBitmap);
        }
        Januse.ReleaseDC(Januse.GetDesktopWindow(), screenDC);
      }
    }

    /// <summary>
    /// Blits a bitmap through a temporary memory DC. The caller keeps ownership of the bitmap
    /// handle and must delete it.
    /// </summary>
    private void DrawBitmap(IntPtr targetDC, IntPtr bitmap, int x, int y, int width, int height)
    {
      IntPtr memoryDC = Januse.CreateCompatibleDC(targetDC);
      IntPtr oldBitmap = Januse.SelectObject(memoryDC, bitmap);
      Januse.BitBlt(targetDC, x, y, width, height, memoryDC, 0, 0, 13369376);
      Januse.SelectObject(memoryDC, oldBitmap);
      Januse.DeleteDC(memoryDC);
    }

    /// <summary>
    /// Callers draw the drag image's content through this Graphics and dispose it themselves.
    /// </summary>
    public override Graphics d()
    {
      return Graphics.FromImage(this.dragImage);
    }

    /// <summary>
    /// Hides the image by blitting the saved background back at lastLocation. Clearing imageShown
    /// makes the next a() capture the background afresh.
    /// </summary>
    public override void e()
    {
      IntPtr windowDC = IntPtr.Zero;
      IntPtr desktop = IntPtr.Zero;
      try
      {
        if (this.imageShown && this.backgroundBitmap != IntPtr.Zero)
        {
          IntPtr desktopWindow = Januse.GetDesktopWindow();
          desktop = desktopWindow;
          windowDC = Januse.GetWindowDC(desktop);
          this.DrawBitmap(windowDC, this.backgroundBitmap, this.lastLocation.X, this.lastLocation.Y, this.imageBounds.Width, this.imageBounds.Height);
        }
        this.imageShown = false;
      }
      finally
      {
        Januse.ReleaseDC(desktop, windowDC);
      }
    }

    /// <summary>
    /// Removes the marker. It does nothing when no marker background is saved.
    /// </summary>
    public override void c()
    {
      if (this.markerBackground == IntPtr.Zero)
      {
        return;
      }
      IntPtr windowDC = IntPtr.Zero;
      IntPtr desktop = IntPtr.Zero;
      Graphics graphics = null;
      try
      {
        // Asserting unmanaged-code permission lets the Win32 calls below run even when callers up
        // the stack lack that permission.
        SecurityPermission securityPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
        securityPermission.Assert();
        // The image is hidden first, because restoring the marker area under a shown image would
        // put stale pixels into its saved background.
        this.e();
        IntPtr desktopWindow = Januse.GetDesktopWindow();
        desktop = desktopWindow;
        windowDC = Januse.GetWindowDC(desktop);
        graphics = Graphics.FromHdc(windowDC);
        this.DrawBitmap(windowDC, this.markerBackground, this.markerBounds.X, this.markerBounds.Y, this.markerBounds.Width, this.markerBounds.Height);
        // Shows the image again. Because e() cleared imageShown, a() captures a background that no
        // longer contains the marker.
        this.a();
      }
      finally
      {
        // The marker state is cleared and its bitmap freed even if restoring failed, so a later
        // a(Rectangle) always draws a new marker.
        this.markerBounds = Rectangle.Empty;
        if (this.markerBackground != IntPtr.Zero)
        {
          Januse.DeleteObject(this.markerBackground);
          this.markerBackground = IntPtr.Zero;
        }
        if (graphics != null)
        {
          graphics.Dispose();
          graphics = null;
        }
        Januse.ReleaseDC(desktop, windowDC);
      }
    }

    /// <summary>
    /// Draws two 10-pixel-wide red arrows in the strip's own coordinates. A down arrow at the top
    /// has its shaft in rows 0–3 and a head narrowing from columns 0–9 to 4–5. A mirrored up arrow
    /// sits at the bottom edge.
    /// </summary>
    private void DrawMarkerArrows(Graphics graphics, Rectangle bounds)
    {
      Pen pen = new Pen(Color.Red);
      int row;
      for (row = 0; row < 4; row++)
      {
        graphics.DrawLine(pen, 3, row, 6, row);
      }
      graphics.DrawLine(pen, 0, 4, 9, 4);
      graphics.DrawLine(pen, 1, 5, 8, 5);
      graphics.DrawLine(pen, 2, 6, 7, 6);
      graphics.DrawLine(pen, 3, 7, 6, 7);
      graphics.DrawLine(pen, 4, 8, 5, 8);
      for (row = 1; row < 5; row++)
      {
        graphics.DrawLine(pen, 3, bounds.Height - row, 6, bounds.Height - row);
      }
      graphics.DrawLine(pen, 0, bounds.Height - 5, 9, bounds.Height - 5);
      graphics.DrawLine(pen, 1, bounds.Height - 6, 8, bounds.Height - 6);
      graphics.DrawLine(pen, 2, bounds.Height - 7, 7, bounds.Height - 7);
      graphics.DrawLine(pen, 3, bounds.Height - 8, 6, bounds.Height - 8);
      graphics.DrawLine(pen, 4, bounds.Height - 9, 5, bounds.Height - 9);
      pen.Dispose();
      pen = null;
    }

    public override void a(Rectangle bounds)
    {
      // Turns the target into a 10-pixel strip centred on its left edge and extended 10 pixels
      // above and below. Example: (100,50,80,20) becomes (95,40,10,40).
      bounds.Width = 0;
      bounds.Inflate(5, 10);
      // If the same marker is already drawn, nothing is repainted, which avoids flicker while the
      // mouse stays in one place.
      if (this.markerBackground != IntPtr.Zero && this.markerBounds == bounds)
      {
        return;
      }
      this.c();
      this.markerBounds = bounds;
      IntPtr windowDC = IntPtr.Zero;
      IntPtr desktop = IntPtr.Zero;
      IntPtr markerBitmap = IntPtr.Zero;
      Graphics graphics = null;
      Bitmap bitmap = null;
      try
      {
        SecurityPermission securityPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
        securityPermission.Assert();
        this.e();
        IntPtr desktopWindow = Januse.GetDesktopWindow();
        desktop = desktopWindow;
        windowDC = Januse.GetWindowDC(desktop);
        if (this.markerBackground != IntPtr.Zero)
        {
          Januse.DeleteObject(this.markerBackground);
          this.markerBackground = IntPtr.Zero;
        }
        // Two captures of the same area: the first is kept for c() to restore, and the second
        // becomes the canvas for the arrows.
        this.markerBackground = this.CaptureBitmap(windowDC, bounds.Left, bounds.Top, bounds.Width, bounds.Height);
        markerBitmap = this.CaptureBitmap(windowDC, bounds.Left, bounds.Top, bounds.Width, bounds.Height);
        bitmap = new Bitmap(bounds.Width, bounds.Height);
        graphics = Graphics.FromImage(bitmap);
        IntPtr hdc = graphics.GetHdc();
        // The canvas is copied into a managed Bitmap so that GDI+ can draw the arrows over the
        // real screen pixels.
        this.DrawBitmap(hdc, markerBitmap, 0, 0, bounds.Width, bounds.Height);
        graphics.ReleaseHdc(hdc);
        this.DrawMarkerArrows(graphics, this.markerBounds);
        Januse.DeleteObject(markerBitmap);
        // The finished strip is turned back into an HBITMAP so it can be blitted onto the screen.
        markerBitmap = bitmap.GetHbitmap();
        this.DrawBitmap(windowDC, markerBitmap, bounds.X, bounds.Y, bounds.Width, bounds.Height);
        Januse.DeleteObject(markerBitmap);
        this.a();
      }
      catch
      {
      }
      finally
      {
        Januse.ReleaseDC(desktop, windowDC);
        if (graphics != null)
        {
          graphics.Dispose();
          graphics = null;
        }
        if (bitmap != null)
        {
          bitmap.Dispose();
          bitmap = null;
        }
      }
    }

    /// <summary>
    /// Copies a screen rectangle into a new compatible bitmap. The caller owns the returned handle
    /// and must call DeleteObject on it.
    /// </summary>
    private IntPtr CaptureBitmap(IntPtr sourceDC, int x, int y, int width, int height)
    {
      IntPtr bitmap = IntPtr.Zero;
      bitmap = Januse.CreateCompatibleBitmap(sourceDC, width, height);
      IntPtr intPtr = Januse.CreateCompatibleDC(sourceDC);
      IntPtr oldBitmap = Januse.SelectObject(intPtr, bitmap);
      Januse.BitBlt(intPtr, 0, 0, width, height, sourceDC, x, y, 13369376);
      Januse.SelectObject(intPtr, oldBitmap);
      Januse.DeleteDC(intPtr);
      return bitmap;
    }

    /// <summary>
    /// Frees the image and both saved backgrounds without repainting the screen. Fields are reset
    /// to null or zero, so calling this again does nothing.
    /// </summary>
    public override void b()
    {
      if (this.dragImage != null)
      {
        this.dragImage.Dispose();
        this.dragImage = null;
      }
      if (this.backgroundBitmap != IntPtr.Zero)
      {
        Januse.DeleteObject(this.backgroundBitmap);
        this.backgroundBitmap = IntPtr.Zero;
      }
      if (this.markerBackground != IntPtr.Zero)
      {
        Januse.DeleteObject(this.markerBackground);
        this.markerBackground = IntPtr.Zero;
      }
    }
  }
}
