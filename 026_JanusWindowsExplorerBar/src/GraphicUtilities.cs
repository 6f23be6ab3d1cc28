using System.Drawing;
using System.Drawing.Drawing2D;

namespace Janus.Windows.ExplorerBar
{
	/// <summary>
	/// Brushes for the format styles: gradients in the direction of a BackgroundGradientMode and solid brushes
	/// whose alpha follows an AlphaMode.
	/// </summary>
	internal static class GraphicUtilities
	{
		/// <summary>
		/// A brush that goes from color1 to color2 across bounds; Solid and Empty give a solid brush of color1.
		/// </summary>
		internal static Brush GDrawLinearGradient(Color color1, Color color2, Rectangle bounds, BackgroundGradientMode mode)
		{
			LinearGradientMode gradientMode;
			switch (mode)
			{
				case BackgroundGradientMode.Horizontal:
					gradientMode = LinearGradientMode.Horizontal;
					break;
				case BackgroundGradientMode.Vertical:
					gradientMode = LinearGradientMode.Vertical;
					break;
				case BackgroundGradientMode.Diagonal:
					gradientMode = LinearGradientMode.ForwardDiagonal;
					break;
				case BackgroundGradientMode.DiagonalBackwards:
					gradientMode = LinearGradientMode.BackwardDiagonal;
					break;
				default:
					return new SolidBrush(color1);
			}
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return new SolidBrush(color1);
			}
			return new LinearGradientBrush(bounds, color1, color2, gradientMode);
		}

		/// <summary>
		/// A solid brush of color: transparent for AlphaMode.Transparent, with alpha for UseAlpha (opaque while
		/// alpha is -1), opaque otherwise.
		/// </summary>
		internal static Brush GetTransparentBrush(Color color, int alpha, AlphaMode alphaMode)
		{
			int value = 255;
			if (alphaMode == AlphaMode.Transparent)
			{
				value = 0;
			}
			else if (alphaMode == AlphaMode.UseAlpha && alpha != -1)
			{
				value = alpha;
			}
			return new SolidBrush(Color.FromArgb(value, color));
		}
	}
}
