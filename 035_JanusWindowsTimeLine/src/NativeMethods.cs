/*
 * Declares the Win32 entry points in gdi32, user32 and uxtheme that the control library calls,
 * plus the structures those calls exchange. Callers work with raw handles to device contexts,
 * windows, GDI objects and theme data. Each handle a caller creates or obtains must be handed back
 * to the matching release call in this class. Theme handles from OpenThemeData go to
 * CloseThemeData, window DCs to ReleaseDC, memory DCs from CreateCompatibleDC to DeleteDC, and
 * created GDI objects to DeleteObject.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;

namespace Janus.Windows.TimeLine
{
  /// <summary>
  /// Skips the runtime's unmanaged-code permission stack walk on every call through these
  /// declarations, which keeps frequent painting calls cheap.
  /// </summary>
  [SuppressUnmanagedCodeSecurity]
  internal class NativeMethods
  {
    /// <summary>
    /// Frees a device context made by CreateCompatibleDC; DCs obtained with GetDC or GetWindowDC go
    /// to ReleaseDC instead.
    /// </summary>
    [DllImport("gdi32")]
    public static extern bool DeleteDC(IntPtr hdc);

    /// <summary>
    /// Copies a block of pixels between device contexts; rop is a raster-operation code that
    /// decides how source and destination pixels are combined.
    /// </summary>
    [DllImport("gdi32")]
    public static extern bool BitBlt(
      IntPtr hdcDest,
      int x,
      int y,
      int width,
      int height,
      IntPtr hdcSrc,
      int xSrc,
      int ySrc,
      int rop);

    [DllImport("user32")]
    public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

    /// <summary>
    /// Returns a DC covering the whole window including its non-client area; it has to be returned
    /// with ReleaseDC on the same window handle.
    /// </summary>
    [DllImport("user32")]
    public static extern IntPtr GetWindowDC(IntPtr hWnd);

    /// <summary>
    /// Has to be paired with EndPaint on the same window and the same structure, and is meant for
    /// handling a paint message.
    /// </summary>
    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    public static extern IntPtr BeginPaint(IntPtr hWnd, ref NativeMethods.PAINTSTRUCT paintStruct);

    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    public static extern bool EndPaint(IntPtr hWnd, ref NativeMethods.PAINTSTRUCT paintStruct);

    [DllImport("user32")]
    public static extern IntPtr GetDesktopWindow();

    [DllImport("user32")]
    public static extern int ReleaseDC(IntPtr hWnd, IntPtr hdc);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern IntPtr GetDC(IntPtr hWnd);

    /// <summary>
    /// Creates an in-memory DC matching the given one, typically as an off-screen buffer whose
    /// contents are later copied out with BitBlt or UpdateLayeredWindow.
    /// </summary>
    [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
    public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    public static extern int ShowWindow(IntPtr hWnd, short cmdShow);

    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    public static extern bool ShowCaret(IntPtr hWnd);

    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    internal static extern IntPtr LoadCursor(IntPtr hInstance, uint cursorName);

    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    public static extern IntPtr SetCursor(IntPtr hCursor);

    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    public static extern bool HideCaret(IntPtr hWnd);

    /// <summary>
    /// Pushes a bitmap selected into hdcSrc onto a layered window; the blend structure supplies the
    /// constant alpha and alpha format, and colorKey and flags choose how transparency is applied.
    /// </summary>
    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    public static extern bool UpdateLayeredWindow(
      IntPtr hWnd,
      IntPtr hdcDst,
      ref NativeMethods.POINTSTRUCT destination,
      ref NativeMethods.SIZE size,
      IntPtr hdcSrc,
      ref NativeMethods.POINTSTRUCT source,
      int colorKey,
      ref NativeMethods.BLENDFUNCTION blend,
      int flags);

    [DllImport("user32")]
    public static extern IntPtr SetWindowPos(
      IntPtr hWnd,
      IntPtr hWndInsertAfter,
      int x,
      int y,
      int cx,
      int cy,
      int flags);

    [DllImport("user32")]
    public static extern int DrawFocusRect(IntPtr hdc, NativeMethods.RECT rect);

    [DllImport("user32")]
    public static extern int GetWindowRect(IntPtr hWnd, ref NativeMethods.WINDOWRECT rect);

    [DllImport("user32")]
    public static extern int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

    [DllImport("uxtheme.dll")]
    public static extern bool IsAppThemed();

    [DllImport("uxtheme.dll")]
    public static extern int GetThemeAppProperties();

    [DllImport("uxtheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
    public static extern IntPtr OpenThemeData(IntPtr hWnd, string classList);

    /// <summary>
    /// Forwards the handle to the native CloseThemeData and returns the native result; the variable
    /// passed by reference is left as it is.
    /// </summary>
    public static IntPtr CloseThemeData(ref IntPtr hTheme)
    {
      return CloseThemeDataNative(hTheme);
    }

    [DllImport("uxtheme.dll", EntryPoint = "CloseThemeData")]
    private static extern IntPtr CloseThemeDataNative(IntPtr hTheme);

    /// <summary>
    /// The RECT class arguments are marshalled as pointers to their fields, which matches the
    /// rectangle pointers these uxtheme functions expect.
    /// </summary>
    [DllImport("uxtheme.dll")]
    public static extern IntPtr DrawThemeBackground(
      IntPtr hTheme,
      IntPtr hdc,
      int partId,
      int stateId,
      NativeMethods.RECT rect,
      NativeMethods.RECT clipRect);

    [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
    public static extern IntPtr DrawThemeText(
      IntPtr hTheme,
      IntPtr hdc,
      int partId,
      int stateId,
      string text,
      int charCount,
      int textFlags,
      int textFlags2,
      NativeMethods.RECT rect);

    [DllImport("uxtheme.dll")]
    public static extern IntPtr DrawThemeEdge(
      IntPtr hTheme,
      IntPtr hdc,
      int partId,
      int stateId,
      NativeMethods.RECT destRect,
      int edge,
      int flags,
      NativeMethods.RECT contentRect);

    /// <summary>
    /// Returns the object previously selected into the DC, which the caller should select back
    /// before deleting its own object.
    /// </summary>
    [DllImport("gdi32.dll")]
    public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hObject);

    [DllImport("gdi32.dll")]
    public static extern IntPtr DeleteObject(IntPtr hObject);

    [DllImport("uxtheme.dll")]
    public static extern IntPtr GetThemeBackgroundContentRect(
      IntPtr hTheme,
      IntPtr hdc,
      int partId,
      int stateId,
      NativeMethods.RECT boundingRect,
      NativeMethods.RECT contentRect);

    [DllImport("uxtheme.dll")]
    public static extern IntPtr DrawThemeIcon(
      IntPtr hTheme,
      IntPtr hdc,
      int partId,
      int stateId,
      NativeMethods.RECT rect,
      IntPtr imageList,
      int imageIndex);

    [DllImport("uxtheme.dll")]
    public static extern IntPtr GetThemeColor(IntPtr hTheme, int partId, int stateId, int propId, ref int color);

    [DllImport("uxtheme.dll")]
    public static extern int GetThemeSysColor(IntPtr hTheme, int colorId);

    [DllImport("uxtheme.dll")]
    public static extern bool IsThemeActive();

    /// <summary>
    /// Declared as a class so it travels to native code as a pointer; its four ints follow the
    /// Win32 RECT order of left, top, right, bottom.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class RECT
    {
      public int left;
      public int top;
      public int right;
      public int bottom;

      /// <summary>
      /// Converts from the width/height based Rectangle to edge coordinates, e.g. a Rectangle at
      /// (10, 20) sized 30 by 40 becomes left 10, top 20, right 40, bottom 60.
      /// </summary>
      internal static NativeMethods.RECT FromRectangle(Rectangle rectangle)
      {
        return new NativeMethods.RECT(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
      }

      internal RECT(int left, int top, int right, int bottom)
      {
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
      }

      internal RECT()
      {
      }
    }

    [StructLayout(LayoutKind.Sequential)]
    internal class POINT
    {
      public int x;
      public int y;

      public POINT(int x, int y)
      {
        this.x = x;
        this.y = y;
      }
    }

    /// <summary>
    /// Mirrors the Win32 paint structure; the eight reserved ints fill the 32 bytes the system
    /// reserves at its end.
    /// </summary>
    internal struct PAINTSTRUCT
    {
      public IntPtr hdc;
      public int fErase;
      public Rectangle rcPaint;
      public int fRestore;
      public int fIncUpdate;
      public int reserved1;
      public int reserved2;
      public int reserved3;
      public int reserved4;
      public int reserved5;
      public int reserved6;
      public int reserved7;
      public int reserved8;
    }

    /// <summary>
    /// Pack = 1 keeps the four single-byte fields next to each other, matching the four-byte native
    /// blend structure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct BLENDFUNCTION
    {
      public byte BlendOp;
      public byte BlendFlags;
      public byte SourceConstantAlpha;
      public byte AlphaFormat;
    }

    /// <summary>
    /// Same field order as RECT, but a value type, so it is passed by ref for GetWindowRect to fill
    /// in.
    /// </summary>
    internal struct WINDOWRECT
    {
      public int left;
      public int top;
      public int right;
      public int bottom;
    }

    internal struct SIZE
    {
      public int cx;
      public int cy;
    }

    internal struct POINTSTRUCT
    {
      public int x;
      public int y;
    }
  }
}
