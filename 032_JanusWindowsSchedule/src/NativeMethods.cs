/*
 * Declares the Win32 entry points and marshaling layouts used from user32, gdi32 and uxtheme,
 * covering window positioning and parenting, device contexts, painting, carets, cursors,
 * layered-window updates and visual-style drawing. The class holds no state, and callers own every
 * handle they obtain. Each acquiring call pairs with its release: GetDC with ReleaseDC,
 * CreateCompatibleDC with DeleteDC, BeginPaint with EndPaint, and OpenThemeData with
 * CloseThemeData. The theme functions receive RECT as a class, so it is marshaled as a pointer to
 * its four fields.
 */
namespace Janus.Windows.Schedule
{
  using System;
  using System.Drawing;
  using System.Runtime.InteropServices;

  /// <summary>
  /// This class wraps the Win32 User API functions and structures necessary to perform alpha-blended UpdateLayeredWindow on a Layered Window.
  /// </summary>
  [System.Security.SuppressUnmanagedCodeSecurity]
  internal class NativeMethods
  {
    /// <summary>
    /// Returns the capability as an IntPtr; nIndex chooses which capability of hdc is read.
    /// </summary>
    [DllImport("gdi32.dll")]
    public static extern IntPtr GetDeviceCaps(IntPtr hdc, int nIndex);

    /// <summary>
    /// uFlags combines SWP_ flags, and hWndInsertAfter sets the window's place in the Z-order.
    /// </summary>
    [DllImport("user32")]
    public static extern IntPtr SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);

    [StructLayout(LayoutKind.Sequential)]
    internal class RECT
    {
      public int left;
      public int top;
      public int right;
      public int bottom;

      /// <summary>
      /// Converts position and size to edges, so Rectangle(10, 20, 30, 40) gives left 10, top 20,
      /// right 40 and bottom 60.
      /// </summary>
      internal static RECT FromXywh(Rectangle r)
      {
        return new RECT(r.Left, r.Top, r.Right, r.Bottom);
      }
      internal RECT(int left, int top, int right, int bottom)
      {
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
      }

      /// <summary>
      /// Leaves all four edges at zero.
      /// </summary>
      internal RECT()
      { }
    }

    /// <summary>
    /// Passed by ref so that GetWindowRect can write the window's edges in screen coordinates.
    /// </summary>
    public struct WINDOWRECT
    {
      public int left;
      public int top;
      public int right;
      public int bottom;
    }

    [DllImport("user32", EntryPoint = "GetWindowRect", CharSet = CharSet.Auto)]
    public static extern bool GetWindowRect(IntPtr hWnd, ref NativeMethods.WINDOWRECT r);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern IntPtr GetDC(IntPtr ptr);

    [DllImport("user32", EntryPoint = "ReleaseDC")]
    public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

    /// <summary>
    /// Pack = 1 keeps these four bytes contiguous in the declared order, Blue first;
    /// UpdateLayeredWindow receives the struct by reference as its blend argument.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ARGB
    {
      public byte Blue;
      public byte Green;
      public byte Red;
      public byte Alpha;
    }

    /// <summary>
    /// BeginPaint fills this in, and the same instance is then handed to EndPaint for the same
    /// window.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PAINTSTRUCT
    {
      /// <summary>
      /// The HDC used for painting. 
      /// </summary>
      public IntPtr hdc;
      public int fErase;
      /// <summary>
      /// See the PaintStruct structure definition in MSDN.
      /// </summary>
      public Rectangle rcPaint;
      public int fRestore;
      public int fIncUpdate;
      /// <summary>
      /// Together the eight Reserved ints occupy 32 bytes at the end of the structure.
      /// </summary>
      public int Reserved1;
      public int Reserved2;
      public int Reserved3;
      public int Reserved4;
      public int Reserved5;
      public int Reserved6;
      public int Reserved7;
      public int Reserved8;
    }

    /// <summary>
    /// Width and height for the size argument of UpdateLayeredWindow.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SIZE
    {
      public int cx;
      public int cy;
    }

    /// <summary>
    /// UpdateLayeredWindow uses this for both the destination position and the source origin.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
      public int x;
      public int y;
    }

    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    public static extern Int32 ShowWindow(IntPtr hWnd, short State);
    /// <summary>
    /// Composes the layered window from hdcSrc starting at pptSrc; crKey and dwFlags choose between
    /// color-key and blend behaviour.
    /// </summary>
    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    public static extern bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref POINT pptDst, ref SIZE size, IntPtr hdcSrc, ref POINT pptSrc, int crKey, ref ARGB pblend, int dwFlags);
    [DllImport("gdi32")]
    public static extern bool DeleteDC(IntPtr hdc);
    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    public static extern IntPtr BeginPaint(IntPtr hWnd, ref PAINTSTRUCT lpPaint);
    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    public static extern bool EndPaint(IntPtr hWnd, ref PAINTSTRUCT lpPaint);
    [DllImport("user32")]
    public static extern IntPtr SetParent(IntPtr child, IntPtr newParent);
    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    public static extern bool ShowCaret(IntPtr hWnd);
    [DllImport("uxtheme.dll")]
    public static extern bool IsAppThemed();
    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    internal static extern IntPtr LoadCursor(IntPtr hInstance, uint lpCursorName);
    [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
    public static extern IntPtr CreateCompatibleDC(IntPtr hdc);
    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    public static extern IntPtr SetCursor(IntPtr hCursor);
    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    public static extern bool HideCaret(IntPtr hWnd);

    /// <summary>
    /// Returns the object that was selected into hdc before, so that it can be selected back later.
    /// </summary>
    [DllImport("gdi32.dll")]
    public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
    [DllImport("gdi32.dll")]
    public static extern IntPtr DeleteObject(IntPtr hObject);
    [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
    public static extern IntPtr DrawThemeText(IntPtr hTheme, IntPtr hdc, int partId, int stateId, string text, int textCharacterCount, int textFlags, int textFlags2, [In] RECT bounds);
    [DllImport("uxtheme.dll")]
    public static extern int GetThemeAppProperties();
    /// <summary>
    /// ExactSpelling binds to the Unicode export name exactly as written. The returned handle feeds
    /// the theme Draw and Get calls below and is released through CloseThemeData.
    /// </summary>
    [DllImport("uxtheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
    public static extern IntPtr OpenThemeData(IntPtr hwnd, string classes);
    /// <summary>
    /// Callers pass the handle by reference; the native function takes it by value.
    /// </summary>
    public static IntPtr CloseThemeData(ref IntPtr hTheme)
    {
      return CloseThemeDataNative(hTheme);
    }
    /// <summary>
    /// EntryPoint binds this private name to the native CloseThemeData export, which leaves the
    /// public name free for the ref wrapper.
    /// </summary>
    [DllImport("uxtheme.dll", EntryPoint = "CloseThemeData")]
    private static extern IntPtr CloseThemeDataNative(IntPtr hTheme);
    [DllImport("uxtheme.dll")]
    public static extern IntPtr DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int partId, int stateId, [In] RECT pRect, [In] RECT pClipRect);
    [DllImport("uxtheme.dll")]
    public static extern IntPtr DrawThemeIcon(IntPtr hTheme, IntPtr hdc, int partId, int stateId, [In] RECT pRect, IntPtr hImage, int imageIndex);
    /// <summary>
    /// The HRESULT comes back as an IntPtr, and the color is written through the ref parameter.
    /// </summary>
    [DllImport("uxtheme.dll")]
    public static extern IntPtr GetThemeColor(IntPtr hTheme, int partId, int stateId, int propId, ref int color);
    [DllImport("uxtheme.dll")]
    public static extern int GetThemeSysColor(IntPtr hTheme, int colorId);
    [DllImport("uxtheme.dll")]
    public static extern bool IsThemeActive();
    [DllImport("uxtheme.dll")]
    public static extern IntPtr DrawThemeEdge(IntPtr hTheme, IntPtr hdc, int partId, int stateId, [In] RECT pDestRect, int edge, int flags, RECT pContentRect);
    [DllImport("uxtheme.dll")]
    public static extern IntPtr GetThemeBackgroundContentRect(IntPtr hTheme, IntPtr hdc, int partId, int stateId, [In] RECT pBoundingRect, RECT pContentRect);

  }
}
