// Painting and focus helpers the check-box family calls as ControlUtilities; the backgrounds and borders join
// DrawingUtilities, which draws the same for the rest of the assembly.
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;
using BorderStyle = Janus.Windows.UI.BorderStyle;
using VisualStyle = Janus.Windows.UI.VisualStyle;

namespace Janus.Windows.EditControls
{
	internal class ControlUtilities
	{
		internal static void DrawBackground(Graphics g, UIFormatStyle style, Rectangle clipBounds, Rectangle bounds)
		{
			DrawingUtilities.DrawBackground(g, style, clipBounds, bounds);
		}

		internal static void DrawBackground(Graphics g, Color backColor, Color borderColor, Rectangle bounds, BorderStyle borderStyle)
		{
			DrawingUtilities.DrawBorder(g, backColor, borderColor, bounds, borderStyle);
		}

		internal static void DrawRectangle(Graphics g, Pen pen, Rectangle bounds)
		{
			DrawingUtilities.DrawRectangleBorder(g, pen, bounds);
		}

		internal static Form GetTopLevelControl(Control control)
		{
			return control.TopLevelControl as Form;
		}

		internal static void SetHighlighted(Control control, bool value)
		{
			UICheckBase check = control as UICheckBase;
			if (check != null)
				check.IsHot = value;
		}

		internal static void SetFocus(Control control)
		{
			if (control.CanFocus && !control.Focused)
				control.Focus();
		}

		// Draws the icon, else the image (the image list's entry when imageIndex is set), centred in
		// bounds; a disabled control draws it greyed.
		internal static void DrawImage(Graphics g, Icon icon, Image image, int imageIndex, ImageList imageList, Rectangle bounds,
			bool enabled, bool hot, bool pressed, Color backColor, VisualStyle visualStyle, bool useThemes, object attributes)
		{
			if (image == null && imageList != null && imageIndex >= 0 && imageIndex < imageList.Images.Count)
				image = imageList.Images[imageIndex];
			if (icon != null)
			{
				if (enabled)
					g.DrawIcon(icon, new Rectangle(bounds.X + (bounds.Width - icon.Width) / 2, bounds.Y + (bounds.Height - icon.Height) / 2, icon.Width, icon.Height));
				else
				{
					using (Bitmap bitmap = icon.ToBitmap())
						ControlPaint.DrawImageDisabled(g, bitmap, bounds.X + (bounds.Width - bitmap.Width) / 2, bounds.Y + (bounds.Height - bitmap.Height) / 2, backColor);
				}
				return;
			}
			if (image == null)
				return;
			int x = bounds.X + (bounds.Width - image.Width) / 2;
			int y = bounds.Y + (bounds.Height - image.Height) / 2;
			if (enabled)
				g.DrawImage(image, x, y, image.Width, image.Height);
			else
				ControlPaint.DrawImageDisabled(g, image, x, y, backColor);
		}
	}
}
