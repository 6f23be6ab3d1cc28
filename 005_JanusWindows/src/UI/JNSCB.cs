// Drawing helper: the blend and drawing helpers hand on to DrawingHelper's; colours come from the colour scheme,
// else from the system colours; glyphs come from the bytes of a cursor or icon file.
using System.Drawing;
using Janus.Windows.Common;

namespace Janus.Windows.UI
{
	internal class JNSCB
	{
		// A glyph stored as a cursor or icon file: the 32-bit picture of its first entry, bottom row first.
		internal static Image a(byte[] data)
		{
			if (data == null || data.Length < 62)
				return null;
			int offset = System.BitConverter.ToInt32(data, 18);
			int width = System.BitConverter.ToInt32(data, offset + 4);
			int height = System.BitConverter.ToInt32(data, offset + 8) / 2;
			if (System.BitConverter.ToInt16(data, offset + 14) != 32)
				return null;
			int pixels = offset + System.BitConverter.ToInt32(data, offset);
			Bitmap bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					int p = pixels + ((height - 1 - y) * width + x) * 4;
					bitmap.SetPixel(x, y, Color.FromArgb(data[p + 3], data[p + 2], data[p + 1], data[p]));
				}
			}
			return bitmap;
		}

		// The glyph of an embedded icon file (PanelGlyphs), under the name the panel painters call.
		internal static Image GetImage(byte[] data)
		{
			return a(data);
		}

		// Whether the bar painter draws a style's buttons with its own colours (Office 2003, VS 2005, Office 2007)
		// rather than through the system theme.
		internal static bool a(VisualStyle style)
		{
			return style == VisualStyle.Office2003 || style == VisualStyle.VS2005 || style == VisualStyle.Office2007;
		}

		// The UI's Office 2007 scheme for Common's: the two enums list the same schemes under the same values.
		internal static Office2007ColorScheme a(Janus.Windows.Common.Office2007ColorScheme scheme)
		{
			return (Office2007ColorScheme)(int)scheme;
		}

		internal static Color a(Color colorOne, Color colorTwo, float alpha)
		{
			return DrawingHelper.GetSystemColorBlend(colorOne, colorTwo, alpha);
		}

		internal static Color a(ColorName colorName, JanusColorScheme colorScheme)
		{
			return GetColor(colorName, colorScheme);
		}

		internal static Color GetColor(ColorName colorName, JanusColorScheme colorScheme)
		{
			switch (colorName)
			{
				case ColorName.Control:
					return colorScheme != null ? colorScheme.ControlColor : SystemColors.Control;
				case ColorName.ControlText:
					return colorScheme != null ? colorScheme.ControlTextColor : SystemColors.ControlText;
				case ColorName.ControlDark:
					return colorScheme != null ? colorScheme.ControlDarkColor : SystemColors.ControlDark;
				case ColorName.Window:
					return colorScheme != null ? colorScheme.WindowColor : SystemColors.Window;
				case ColorName.WindowText:
					return colorScheme != null ? colorScheme.WindowTextColor : SystemColors.WindowText;
				case ColorName.Highlight:
					return colorScheme != null ? colorScheme.HighlightColor : SystemColors.Highlight;
				case ColorName.HighlightText:
					return colorScheme != null ? colorScheme.HighlightTextColor : SystemColors.HighlightText;
				case ColorName.Info:
					return colorScheme != null ? colorScheme.InfoColor : SystemColors.Info;
				case ColorName.InfoText:
					return colorScheme != null ? colorScheme.InfoTextColor : SystemColors.InfoText;
				case ColorName.GrayText:
					return colorScheme != null ? colorScheme.GrayTextColor : SystemColors.GrayText;
				case ColorName.DisabledColor:
					return colorScheme != null ? colorScheme.DisabledColor : SystemColors.Control;
				case ColorName.Menu:
					return colorScheme != null ? colorScheme.MenuColor : SystemColors.Menu;
				case ColorName.ActiveCaption:
					return colorScheme != null ? colorScheme.ActiveCaptionColor : SystemColors.ActiveCaption;
			}
			return Color.Empty;
		}

		internal static Color GetMixColor(Color colorOne, Color colorTwo, float alpha)
		{
			return DrawingHelper.GetSystemColorBlend(colorOne, colorTwo, alpha);
		}

		internal static Color GetColor(Color colorOne, Color colorTwo, float alpha)
		{
			return DrawingHelper.GetSystemColorBlend(colorOne, colorTwo, alpha);
		}

		internal static Color Blend(Color colorOne, Color colorTwo, float alpha)
		{
			return DrawingHelper.GetSystemColorBlend(colorOne, colorTwo, alpha);
		}

		internal static bool CompareColors(Color color1, Color color2)
		{
			return DrawingHelper.CompareColor(color1, color2);
		}

		internal static int Compare(object object1, object object2, System.Collections.IComparer comparer, bool caseInsensitive)
		{
			return DrawingHelper.Compare(object1, object2, comparer, caseInsensitive);
		}

		internal static void SetCapture(System.Windows.Forms.Control control, bool value)
		{
			DrawingHelper.Control_SetCapture(control, value);
		}

		internal static bool FocusControl(System.Windows.Forms.Control control)
		{
			return DrawingHelper.Control_Focus(control);
		}

		// The button releases the mouse capture (a) and takes the focus on a press (dbg) under these names.
		internal static void a(System.Windows.Forms.Control control, bool value)
		{
			SetCapture(control, value);
		}

		internal static bool dbg(System.Windows.Forms.Control control)
		{
			return FocusControl(control);
		}

		// The Office 2007 renderer releases a device context it drew a theme part into (a(Graphics, IntPtr)) and
		// asks the state of a window-theme button part (a(bool, bool, bool)).
		internal static void a(Graphics g, System.IntPtr hdc)
		{
			DrawingHelper.Graphics_ReleaseHdc(g, hdc);
		}

		internal static int a(bool enabled, bool hot, bool pressed)
		{
			return DrawingHelper.GetRebarPartState(enabled, hot, pressed);
		}

		// The button places its image beside its text: the image's X (ImageHorizontalAlignment) or Y
		// (ImageVerticalAlignment), with the text bounds made room for, in the text format's reading order.
		internal static int a(Graphics g, Size imageSize, ref Rectangle textBounds, int buttonWidth,
			Janus.Windows.EditControls.ImageHorizontalAlignment imageAlign, string text, Janus.Windows.UI.Internal.TextFormat format, Font font)
		{
			return DrawingHelper.DrawImageListText(g, imageSize, ref textBounds, buttonWidth, imageAlign, text, format.a(), font,
				format.RightToLeft == System.Windows.Forms.RightToLeft.Yes);
		}

		internal static int a(Graphics g, Size imageSize, ref Rectangle textBounds,
			Janus.Windows.EditControls.ImageVerticalAlignment imageAlign, string text, Font font, Janus.Windows.UI.Internal.TextFormat format)
		{
			return DrawingHelper.DrawImageListText(g, imageSize, ref textBounds, imageAlign, text, format.a(), font,
				format.RightToLeft == System.Windows.Forms.RightToLeft.Yes);
		}

		// The shadow corners of the balloon tool tip: a fading 4-pixel corner below (3_1) or to the right (3_2).
		internal static void EllipticalPath3_1(Graphics g, Point location, int startAlpha, int alphaStep, Color color)
		{
			DrawingUtilities.DrawBottomShadowCorner(g, location, startAlpha, alphaStep, color);
		}

		internal static void EllipticalPath3_2(Graphics g, Point location, int startAlpha, int alphaStep, Color color)
		{
			DrawingUtilities.DrawRightShadowCorner(g, location, startAlpha, alphaStep, color);
		}

		internal static Graphics FromHDC(System.IntPtr hdc)
		{
			return DrawingHelper.Graphics_FromHdc(hdc);
		}

		internal static void DrawImage(Graphics g, Image image, Rectangle rcBounds, Color newColor)
		{
			DrawingHelper.DrawImage(g, image, rcBounds, newColor);
		}

		// The image at full colour, or greyed on the given back colour when disabled.
		internal static void DrawImage(Graphics g, Image image, Rectangle bounds, bool enabled, Color disabledBackColor)
		{
			if (enabled)
				g.DrawImage(image, bounds);
			else
				System.Windows.Forms.ControlPaint.DrawImageDisabled(g, image, bounds.X, bounds.Y, disabledBackColor);
		}

		internal static System.Drawing.Drawing2D.Blend a(int autoSize)
		{
			return DrawingHelper.GetShadowBlend(autoSize);
		}

		internal static Rectangle a(Graphics g, Pen pen, Rectangle bounds)
		{
			return DrawingUtilities.DrawRectangleBorder(g, pen, bounds);
		}

		internal static Rectangle a(Graphics g, Color color, Rectangle bounds, BorderStyle borderStyle)
		{
			return DrawingUtilities.DrawBorder(g, color, color, bounds, borderStyle);
		}

		// The style's background (colours, gradient and image) over the bounds.
		internal static void a(Graphics g, UIFormatStyle style, Rectangle clipBounds, Rectangle bounds)
		{
			DrawingUtilities.DrawBackground(g, style, clipBounds, bounds);
		}

		internal static void a(Graphics g, int size, Rectangle bounds, int direction, Pen pen)
		{
			DrawingUtilities.DrawVerticalTriangle(g, size, bounds, direction, pen);
		}

		// The image's shape in one colour.
		internal static void a(Graphics g, Image image, Rectangle bounds, Color color)
		{
			DrawingHelper.DrawImage(g, image, bounds, color);
		}

		// The form that owns the control's window (for a control on a floating window, that window's owner).
		internal static System.Windows.Forms.Form a(System.Windows.Forms.Control control)
		{
			return DrawingHelper.GetOwnerWindow(control);
		}

		internal static System.Windows.Forms.Control b(System.Windows.Forms.Control control)
		{
			return control == null ? null : control.Parent;
		}

		// The background image centred, stretched or tiled over the bounds.
		internal static void b(Graphics g, Image image, Rectangle bounds)
		{
			DrawingUtilities.DrawImageCentered(g, image, bounds);
		}

		internal static void c(Graphics g, Image image, Rectangle bounds)
		{
			DrawingUtilities.DrawImageStretched(g, image, bounds);
		}

		internal static void d(Graphics g, Image image, Rectangle bounds)
		{
			DrawingUtilities.DrawImageTiled(g, image, bounds);
		}

		internal static void DrawImageOnCenter(Graphics g, Image image, Rectangle bounds)
		{
			DrawingUtilities.DrawImageCentered(g, image, bounds);
		}

		// The drop-down arrow: a triangle of the given size centred in the bounds.
		internal static void b(Graphics g, int size, Rectangle bounds, int direction, Pen pen)
		{
			DrawingUtilities.DrawVerticalTriangle(g, size, bounds, direction, pen);
		}

		internal static void b(Graphics g, int size, Rectangle bounds, int direction, Color color)
		{
			using (Pen pen = new Pen(color))
				DrawingUtilities.DrawVerticalTriangle(g, size, bounds, direction, pen);
		}

		// A drop-down button's arrow in the colour, pointing by direction, centred in the bounds.
		internal static void b(Graphics g, Rectangle bounds, bool vertical, Color color, int direction)
		{
			using (Pen pen = new Pen(color))
				DrawingUtilities.DrawVerticalTriangle(g, Janus.Windows.UI.Internal.JNSCD.PopUpArrow, bounds, direction, pen);
		}

		internal static void DrawDropDownArrow(Graphics g, int size, Rectangle bounds, int direction, Pen pen)
		{
			DrawingUtilities.DrawVerticalTriangle(g, size, bounds, direction, pen);
		}

		internal static void FillEqualTraingle(Graphics g, int size, Rectangle bounds, int direction, Pen pen)
		{
			DrawingUtilities.DrawVerticalTriangle(g, size, bounds, direction, pen);
		}

		internal static void FillEqualTraingle(Graphics g, int size, Rectangle bounds, int direction, Pen pen, bool filled)
		{
			DrawingUtilities.DrawVerticalArrow(g, size, bounds, direction, pen, filled);
		}

		internal static Rectangle DrawRectangle(Graphics g, Pen pen, Rectangle bounds)
		{
			return DrawingUtilities.DrawRectangleBorder(g, pen, bounds);
		}

		// A border of one colour: the flat line in that colour, or 3D shades derived from it.
		internal static Rectangle DrawRectangle(Graphics g, Color color, Rectangle bounds, BorderStyle borderStyle)
		{
			return DrawingUtilities.DrawBorder(g, color, color, bounds, borderStyle);
		}

		internal static Rectangle DrawBorder(Graphics g, Pen pen, Rectangle bounds)
		{
			return DrawingHelper.DrawFlatBorder(g, pen, bounds);
		}

		internal static Rectangle DrawBorder(Graphics g, Color color, Rectangle bounds, BorderStyle borderStyle)
		{
			return DrawingUtilities.DrawBorder(g, color, color, bounds, borderStyle);
		}

		internal static Rectangle DrawBorders(Graphics g, Pen pen, Rectangle bounds)
		{
			return DrawingHelper.DrawFlatBorder(g, pen, bounds);
		}

		internal static Rectangle DrawBorders(Graphics g, Color color, Rectangle bounds, BorderStyle borderStyle)
		{
			return DrawingUtilities.DrawBorder(g, color, color, bounds, borderStyle);
		}

		internal static Rectangle DrawButton(Graphics g, Color color, Rectangle bounds, BorderStyle borderStyle)
		{
			return DrawingUtilities.DrawBorder(g, color, color, bounds, borderStyle);
		}

		// The style's background (colours, gradient and image) over the bounds.
		internal static void DrawFormattedRectangle(Graphics g, UIFormatStyle style, Rectangle clipBounds, Rectangle bounds)
		{
			DrawingUtilities.DrawBackground(g, style, clipBounds, bounds);
		}

		internal static void DrawFormatStyle(Graphics g, UIFormatStyle style, Rectangle clipBounds, Rectangle bounds)
		{
			DrawingUtilities.DrawBackground(g, style, clipBounds, bounds);
		}

		internal static Brush GetBrush(Color color, int alpha, AlphaMode alphaMode)
		{
			return DrawingUtilities.CreateBrush(color, alpha, alphaMode);
		}

		internal static Brush GetBrush(Color startColor, Color endColor, Rectangle bounds, BackgroundGradientMode gradientMode, int alpha, AlphaMode alphaMode)
		{
			return DrawingUtilities.CreateGradientBrush(startColor, endColor, bounds, gradientMode, alpha, alphaMode);
		}

		internal static Brush CreateFlatBrush(Color color)
		{
			return new SolidBrush(color);
		}

		internal static void Draw(Graphics g, Icon icon, Image image, int imageIndex, System.Windows.Forms.ImageList imageList, Rectangle bounds,
			bool enabled, bool hot, bool pressed, Color backColor, VisualStyle visualStyle, bool useThemes, object attributes)
		{
			Janus.Windows.EditControls.ControlUtilities.DrawImage(g, icon, image, imageIndex, imageList, bounds, enabled, hot, pressed, backColor, visualStyle, useThemes, attributes);
		}

		// The button and the colour button draw their image under these names.
		internal static void DrawImage(Graphics g, Icon icon, Image image, int imageIndex, System.Windows.Forms.ImageList imageList, Rectangle bounds,
			bool enabled, bool hot, bool pressed, Color backColor, VisualStyle visualStyle, bool useThemes, object attributes)
		{
			Draw(g, icon, image, imageIndex, imageList, bounds, enabled, hot, pressed, backColor, visualStyle, useThemes, attributes);
		}

		internal static void a(Graphics g, Icon icon, Image image, int imageIndex, System.Windows.Forms.ImageList imageList, Rectangle bounds,
			bool enabled, bool hot, bool pressed, Color backColor, VisualStyle visualStyle, bool useThemes, object attributes)
		{
			Draw(g, icon, image, imageIndex, imageList, bounds, enabled, hot, pressed, backColor, visualStyle, useThemes, attributes);
		}

		// The name a component has on the design surface, else its type's name.
		internal static string GetComponentName(object component)
		{
			System.ComponentModel.IComponent c = component as System.ComponentModel.IComponent;
			if (c != null && c.Site != null && c.Site.Name != null)
				return c.Site.Name;
			return component == null ? "" : component.GetType().Name;
		}
	}
}
