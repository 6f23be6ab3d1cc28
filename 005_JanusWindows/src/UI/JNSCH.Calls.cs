// The JNS-named files call JNSCH's helpers under the short name `a`; each overload here hands on to the
// JNSCH method of the same signature and job (the callers show which), so no job is written twice.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Janus.Windows.UI
{
	internal partial class JNSCH
	{
		internal static Color a(Color colorOne, Color colorTwo, float alpha)
		{
			return GetSystemColorBlend(colorOne, colorTwo, alpha);
		}

		internal static Rectangle a(Graphics g, Pen pnl, Rectangle rcBounds)
		{
			return DrawFlatBorder(g, pnl, rcBounds);
		}

		internal static void a(Graphics g, UIFormatStyle renderOs, Rectangle rcFill, Rectangle rcPaint)
		{
			FillBackGround(g, renderOs, rcFill, rcPaint);
		}

		internal static int a(ImageList imageList, JNSCL item, Janus.Windows.UI.CommandBars.View view)
		{
			return GetImageIndex(imageList, item, view);
		}

		internal static void a(Graphics g, Icon icon, Image image, int imageIndex, ImageList imageList, Rectangle rcIcon, bool enabled, bool hot, bool pushed, Color backColor, VisualStyle style, bool showShadows, ImageAttributes ia)
		{
			DrawIcon(g, icon, image, imageIndex, imageList, rcIcon, enabled, hot, pushed, backColor, style, showShadows, ia);
		}

		internal static Form a(Control control)
		{
			return GetOwnerWindow(control);
		}

		internal static void a(Control control, bool value)
		{
			Control_SetCapture(control, value);
		}

		internal static Graphics a(IntPtr hdc)
		{
			return Graphics_FromHdc(hdc);
		}

		internal static Blend a(int autoSize)
		{
			return GetShadowBlend(autoSize);
		}

		internal static Bitmap a(string strName)
		{
			return LoadBitmap(strName);
		}

		internal static Rectangle a(Graphics g, Color backColor, Color borderColor, Rectangle bounds, BorderStyle borderStyle)
		{
			return DrawBorders(g, backColor, borderColor, bounds, borderStyle);
		}

		// JNSCH has no shadow-corner helper of its own: DrawingUtilities draws the bottom corner.
		internal static void a(Graphics graphics, Point location, int startAlpha, int alphaStep, Color color)
		{
			DrawingUtilities.DrawBottomShadowCorner(graphics, location, startAlpha, alphaStep, color);
		}
	}
}
