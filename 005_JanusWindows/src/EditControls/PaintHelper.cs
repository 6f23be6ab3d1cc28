// Painting helpers UIGroupBox calls as PaintHelper; the
// backgrounds and blends join DrawingUtilities and the images join ControlUtilities, which draw the same
// for the rest of the assembly.
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;
using VisualStyle = Janus.Windows.UI.VisualStyle;

namespace Janus.Windows.EditControls
{
	internal class PaintHelper
	{
		internal static void DrawBackground(Graphics g, UIFormatStyle style, Rectangle clipBounds, Rectangle bounds)
		{
			DrawingUtilities.DrawBackground(g, style, clipBounds, bounds);
		}

		internal static Color GetLighter(Color color1, Color color2, float ratio)
		{
			return DrawingUtilities.BlendColors(color1, color2, ratio);
		}

		internal static void DrawIcon(Graphics g, Icon icon, Image image, int imageIndex, ImageList imageList, Rectangle bounds,
			bool enabled, bool hot, bool pressed, Color backColor, VisualStyle visualStyle, bool useThemes, object attributes)
		{
			ControlUtilities.DrawImage(g, icon, image, imageIndex, imageList, bounds, enabled, hot, pressed, backColor, visualStyle, useThemes, attributes);
		}

		// The text brush: with UseAlpha the colour takes the style's alpha, else it is drawn as it is.
		internal static Brush GetBrush(Color color, int alpha, AlphaMode alphaMode)
		{
			if (alphaMode == AlphaMode.UseAlpha && alpha >= 0 && alpha <= 255)
				color = Color.FromArgb(alpha, color);
			return new SolidBrush(color);
		}

		internal static Control GetParentControl(Control control)
		{
			return control.Parent;
		}
	}
}
