// The drawing helper that the Janus-named files call as Janus.Windows.UI.Janusf. DrawingUtilities (beside it, with no
// callers) is that helper; each member here hands on to it. Where two members share a signature, the call sites show
// which is which (b: horizontal, bottom, index).
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.EditControls;

namespace Janus.Windows.UI
{
	internal partial class Janusf
	{
		/// <summary>
		/// Mixes the two colours by ratio.
		/// </summary>
		internal static Color a(Color color1, Color color2, float ratio)
		{
			return DrawingUtilities.BlendColors(color1, color2, ratio);
		}

		internal static void a(Graphics graphics, UIFormatStyle style, Rectangle clipBounds, Rectangle bounds)
		{
			DrawingUtilities.DrawBackground(graphics, style, clipBounds, bounds);
		}

		/// <summary>
		/// The overloads that return a Rectangle pass back what the helper returns after drawing
		/// the border.
		/// </summary>
		internal static Rectangle a(Graphics graphics, Pen pen, Rectangle bounds)
		{
			return DrawingUtilities.DrawRectangleBorder(graphics, pen, bounds);
		}

		internal static Rectangle a(Graphics graphics, UIControlAppearance appearance, Rectangle bounds, BorderStyle borderStyle)
		{
			return DrawingUtilities.DrawBorder(graphics, appearance, bounds, borderStyle);
		}

		internal static Rectangle a(Graphics graphics, Color backColor, Color borderColor, Rectangle bounds, BorderStyle borderStyle)
		{
			return DrawingUtilities.DrawBorder(graphics, backColor, borderColor, bounds, borderStyle);
		}

		/// <summary>
		/// Draws all the given frames in one call.
		/// </summary>
		internal static void a(Rectangle[] rectangles)
		{
			DrawingUtilities.DrawReversibleFrames(rectangles);
		}



		/// <summary>
		/// The a and b triangle pairs differ only in direction, a vertical and b horizontal; the
		/// Pen overloads draw plain outlines and the Color overloads draw embossed triangles.
		/// </summary>
		internal static void a(Graphics graphics, int size, Rectangle bounds, int direction, Pen pen)
		{
			DrawingUtilities.DrawVerticalTriangle(graphics, size, bounds, direction, pen);
		}

		internal static void b(Graphics graphics, int size, Rectangle bounds, int direction, Pen pen)
		{
			DrawingUtilities.DrawHorizontalTriangle(graphics, size, bounds, direction, pen);
		}

		internal static void a(Graphics graphics, int size, Rectangle bounds, int direction, Color color)
		{
			DrawingUtilities.DrawEmbossedVerticalTriangle(graphics, size, bounds, direction, color);
		}

		internal static void b(Graphics graphics, int size, Rectangle bounds, int direction, Color color)
		{
			DrawingUtilities.DrawEmbossedHorizontalTriangle(graphics, size, bounds, direction, color);
		}

		/// <summary>
		/// Draws a corner of a shadow whose alpha starts at startAlpha and changes by alphaStep; a
		/// draws the right corner and b the bottom corner.
		/// </summary>
		internal static void a(Graphics graphics, Point location, int startAlpha, int alphaStep, Color color)
		{
			DrawingUtilities.DrawRightShadowCorner(graphics, location, startAlpha, alphaStep, color);
		}

		internal static void b(Graphics graphics, Point location, int startAlpha, int alphaStep, Color color)
		{
			DrawingUtilities.DrawBottomShadowCorner(graphics, location, startAlpha, alphaStep, color);
		}

		/// <summary>
		/// Draws the image recoloured to the given colour, and c draws it centred in bounds without
		/// any change.
		/// </summary>
		internal static void a(Graphics graphics, Image image, Rectangle bounds, Color color)
		{
			DrawingUtilities.DrawImageRecolored(graphics, image, bounds, color);
		}

		internal static void c(Graphics graphics, Image image, Rectangle bounds)
		{
			DrawingUtilities.DrawImageCentered(graphics, image, bounds);
		}

		/// <summary>
		/// Both return an int state code from the three flags; a is for push buttons and b for
		/// toggle buttons.
		/// </summary>
		internal static int a(bool enabled, bool isHot, bool isPressed)
		{
			return DrawingUtilities.GetButtonState(enabled, isHot, isPressed);
		}

		internal static int b(bool enabled, bool isHot, bool isPressed)
		{
			return DrawingUtilities.GetToggleButtonState(enabled, isHot, isPressed);
		}
	}
}
