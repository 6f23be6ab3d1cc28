/*
 * Draws drop shadows for a rectangle in a borderless, ownerless native window. The first a
 * overload creates the window and the second one moves it; both render through UpdateLayer.
 * UpdateLayer paints into a transparent ARGB bitmap and pushes it with UpdateLayeredWindow. The
 * ain and c flags pick the bottom and right shadows, and h masks out an area. Paint messages are
 * routed to WmPaint, which draws the same shadows straight onto the window's DC.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Janus.Windows.UI.Internal
{
internal class Janusv : NativeWindow
{
internal bool aim;
internal bool ain;

internal bool c=false;
bool highlighted=false;
VisualStyle visualStyle = VisualStyle.VS2005;

internal bool f;
internal bool g = false;
internal Rectangle h;
internal Rectangle i;

/// <summary>
/// Stores the highlight state and visual style used later for colors. It creates the handle at the
/// given screen bounds, shows the window and renders it once. Call this before a(Rectangle),
/// because UpdateLayer needs base.Handle.
/// </summary>
public void a(Rectangle A_0, bool A_1, VisualStyle A_2)
{
CreateParams createParams = new CreateParams();
this.highlighted = A_1;
this.visualStyle = A_2;
this.i = A_0;
createParams.X = A_0.X;
createParams.Y = A_0.Y;
createParams.Height = A_0.Height;
createParams.Width = A_0.Width;
createParams.Parent = (IntPtr) 0;
createParams.Style = -2147483648;
createParams.ExStyle = 136;
createParams.ExStyle += 524288;
base.CreateHandle(createParams);
BRARORA.ShowWindow(base.Handle, 4);
this.UpdateLayer();
}

/// <summary>
/// Renders both shadows into a bitmap the size of i. UpdateLayeredWindow places it at screen point
/// i.X, i.Y from source origin 0,0, then the GDI objects are released.
/// </summary>
private void UpdateLayer()
{

Bitmap bitmap1 = new Bitmap(this.i.Width, this.i.Height, PixelFormat.Format32bppArgb);
Graphics graphics1 = Graphics.FromImage(bitmap1);
graphics1.Clear(Color.Transparent);
Rectangle rectangle1 = new Rectangle(0, 0, this.i.Width, this.i.Height);
if (!this.h.IsEmpty)
{
// h is in bitmap coordinates, so the shadow never paints inside that area.
graphics1.ExcludeClip(this.h);
}
if (this.ain)
{
this.DrawBottomShadow(graphics1, rectangle1);
}
if (this.c)
{
this.DrawRightShadow(graphics1, rectangle1);
}
IntPtr ptr1 = BRARORA.GetDC(IntPtr.Zero);
IntPtr ptr2 = BRARORA.CreateCompatibleDC(ptr1);
IntPtr ptr3 = bitmap1.GetHbitmap(Color.FromArgb(0));
IntPtr ptr4 = BRARORA.SelectObject(ptr2, ptr3);
Janusd.f f1 = new Janusd.f();
f1.a = this.i.Width;
f1.b = this.i.Height;
Janusd.d d1 = new Janusd.d();
d1.a = this.i.X;
d1.b = this.i.Y;
Janusd.d d2 = new Janusd.d();
d2.a = 0;
d2.b = 0;
Janusd.e e1 = new Janusd.e();
e1.a = 0;
e1.c = 255;
e1.b = 0;
e1.d = 1;
BRARORA.UpdateLayeredWindow(base.Handle, ptr1, ref d1, ref f1, ptr2, ref d2, 0, ref e1, 2);
// The original object is selected back first, because GDI cannot delete a bitmap while it is still
// selected into a DC.
BRARORA.SelectObject(ptr2, ptr4);
BRARORA.ReleaseDC(IntPtr.Zero, ptr1);
BRARORA.DeleteObject(ptr3);
BRARORA.DeleteDC(ptr2);
graphics1.Dispose();
graphics1 = null;
((Image) bitmap1).Dispose();
bitmap1 = null;
}

/// <summary>
/// The shadows are sized from the window's current screen rectangle rather than from i.
/// </summary>
protected void WmPaint(ref Message A_0)
{
Janusd.a paintStruct = new Janusd.a();
IntPtr ptr1 = BRARORA.BeginPaint(A_0.HWnd, ref paintStruct);
Janusd.i i1=new Janusd.i();
BRARORA.GetWindowRect(A_0.HWnd, ref i1);
Rectangle rectangle1 = new Rectangle(0, 0, i1.c - i1.a, i1.d - i1.b);

using (Graphics graphics1 = Graphics.FromHdc(ptr1))
{
Bitmap bitmap1 = new Bitmap(this.i.Width, this.i.Height);
using (Graphics graphics2 = Graphics.FromImage(bitmap1))
{
if (this.ain)
{
this.DrawBottomShadow(graphics1, rectangle1);
}
if (this.c)
{
this.DrawRightShadow(graphics1, rectangle1);
}
}
graphics1.DrawImageUnscaled(bitmap1, 0, 0);
((Image) bitmap1).Dispose();
bitmap1 = null;
}
BRARORA.EndPaint(A_0.HWnd, ref paintStruct);
}

/// <summary>
/// Both sides are first shrunk by 4, so the 5-pixel strip starting at Right-1 ends at the window
/// edge. For example, a 100x50 window gives a strip from x 95 to 99. With f set, the strip runs
/// from y 8 with height 38. The angle of 0 fades the color left to right into transparent.
/// </summary>
private void DrawRightShadow(Graphics A_0, Rectangle A_1)
{
A_1.Height -= 4;
A_1.Width -= 4;
Color color1;
Color transparent = Color.FromArgb(0,0,0,0);
Color color3;
if (this.highlighted && this.visualStyle!=VisualStyle.Office2003)
{
color1 = Color.FromArgb(113, 0, 0, 0);
if (this.f)
{
Janusf.a(A_0, new Point(A_1.Right, A_1.Y + 4), 24, 24, Color.Empty);
}
}
else
{
color3 = Color.Empty;
if (this.highlighted)
{
color3 = SystemColors.Highlight;
}
// Color.Empty has zero RGB, so an unhighlighted shadow is black at alpha 75.
color1 = Color.FromArgb(75, color3);
if (this.f)
{
Janusf.a(A_0, new Point(A_1.Right, A_1.Y + 4), 12, 12, color3);
}
}
int num1 = 8;
if (!this.f)
{
num1 = 0;
}
Rectangle rectangle1 = new Rectangle(A_1.Right - 1, A_1.Y + num1, 5, A_1.Height - num1);
// This skips brush creation for degenerate strips, since a gradient brush over a zero-size
// rectangle throws.
if ((rectangle1.Width > 0) && (rectangle1.Height > 0))
{
LinearGradientBrush brush1 = new LinearGradientBrush(rectangle1, color1, transparent, (float) 0f);
A_0.FillRectangle(brush1,rectangle1);
brush1.Dispose();
brush1 = null;
}
}

/// <summary>
/// Repositions the window by replacing i and re-rendering the layer.
/// </summary>
internal void a(Rectangle A_0)
{

this.i = A_0;
this.UpdateLayer();
}

private void DrawBottomShadow(Graphics A_0, Rectangle A_1)
{
A_1.Height -= 4;
A_1.Width -= 4;
Color color1;
Color transparent = Color.FromArgb(0,0,0,0);
Color color3;
if (this.highlighted && this.visualStyle!=VisualStyle.Office2003)
{
color1 = Color.FromArgb(113, 0, 0, 0);
if ((this.g || !this.aim))
{
Janusf.b(A_0, new Point(A_1.X + 4, A_1.Bottom), 24, 24, Color.Empty);
}
if ((this.g || this.aim))
{
Janusf.a(A_0, new Point(A_1.Right, A_1.Bottom), 96, -24, Color.Empty);
}
}
else
{
color3 = Color.Empty;
if (this.highlighted)
{
color3 = SystemColors.Highlight;
}
color1 = Color.FromArgb(75, color3);
if ((this.g || !this.aim))
{
Janusf.b(A_0, new Point(A_1.X + 4, A_1.Bottom), 12, 12, color3);
}
if ((this.g || this.aim))
{
Janusf.a(A_0, new Point(A_1.Right, A_1.Bottom), 48, -12, color3);
}
}
Rectangle rectangle1;
// When g is set or aim is clear, the strip starts 8 px in from the left. In a 100x50 window that
// strip covers x 8 to 95, y 45 to 49, and the angle of 90 fades it downward.
if ((this.g || !this.aim))
{
rectangle1 = new Rectangle(A_1.X + 8, A_1.Bottom - 1, A_1.Width - 8, 5);
}
else
{
rectangle1 = new Rectangle(A_1.X, A_1.Bottom - 1, A_1.Width, 5);
}
if ((rectangle1.Width > 0) && (rectangle1.Height > 0))
{
LinearGradientBrush brush1 = new LinearGradientBrush(rectangle1, color1, transparent, (float) 90f);
A_0.FillRectangle(brush1,rectangle1);
brush1.Dispose();
brush1 = null;
}
}

/// <summary>
/// Message 15 goes to WmPaint, and every other message goes to the default handler.
/// </summary>
protected override void WndProc(ref Message A_0)
{
int num1 = A_0.Msg;
if (num1 == 15)
{
this.WmPaint(ref A_0);
}
else
{
base.WndProc(ref A_0);
}
}
}
}
