// Themed drawing of UIComboBase's frame and drop-down button. Built on the Windows Forms visual style renderers;
// where visual styles are not available (as under Mono) IsSupported is false and the callers draw their plain look.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Janus.Windows.UI.Internal
{
	internal class VisualStyleHelper
	{
		// Office 2003 draws its own colours over the Luna scheme, so it asks ThemeInfo with includeSilver.
		internal static bool IsSupported(bool office2003)
		{
			return VisualStyleRenderer.IsSupported && ThemeInfo.IsThemed(office2003);
		}

		internal static void DrawComboBox(Graphics g, Rectangle bounds, bool enabled, bool hot)
		{
			ComboBoxState state = !enabled ? ComboBoxState.Disabled : (hot ? ComboBoxState.Hot : ComboBoxState.Normal);
			VisualStyleElement element = state == ComboBoxState.Disabled ? VisualStyleElement.TextBox.TextEdit.Disabled
				: (hot ? VisualStyleElement.TextBox.TextEdit.Hot : VisualStyleElement.TextBox.TextEdit.Normal);
			DrawEdge(g, bounds, element);
		}

		internal static void DrawTextBox(Graphics g, Rectangle bounds, bool enabled, bool readOnly)
		{
			VisualStyleElement element = !enabled ? VisualStyleElement.TextBox.TextEdit.Disabled
				: (readOnly ? VisualStyleElement.TextBox.TextEdit.ReadOnly : VisualStyleElement.TextBox.TextEdit.Normal);
			DrawEdge(g, bounds, element);
		}

		// Draws only the frame of the element, leaving the inside as the control painted it.
		private static void DrawEdge(Graphics g, Rectangle bounds, VisualStyleElement element)
		{
			if (!VisualStyleRenderer.IsElementDefined(element))
				return;
			VisualStyleRenderer renderer = new VisualStyleRenderer(element);
			Region clip = g.Clip;
			Rectangle inner = Rectangle.Inflate(bounds, -1, -1);
			g.ExcludeClip(inner);
			renderer.DrawBackground(g, bounds);
			g.Clip = clip;
		}
	}

	internal class ThemedWindow : IDisposable
	{
		private VisualStyleRenderer renderer;
		private bool office2003;
		private Pen chromePen;

		internal ThemedWindow(string themeClass, bool office2003)
		{
			this.office2003 = office2003;
			if (VisualStyleRenderer.IsSupported && VisualStyleRenderer.IsElementDefined(VisualStyleElement.ComboBox.DropDownButton.Normal))
				renderer = new VisualStyleRenderer(VisualStyleElement.ComboBox.DropDownButton.Normal);
		}

		// Draws the themed drop-down button; false when no theme can draw it, so the caller draws its own.
		internal static bool DrawButton(Graphics g, Rectangle bounds, bool hot, bool pressed, bool enabled)
		{
			if (!ComboBoxRenderer.IsSupported || bounds.Width <= 0 || bounds.Height <= 0)
				return false;
			ComboBoxState state = !enabled ? ComboBoxState.Disabled : (pressed ? ComboBoxState.Pressed : (hot ? ComboBoxState.Hot : ComboBoxState.Normal));
			ComboBoxRenderer.DrawDropDownButton(g, bounds, state);
			return true;
		}

		// The colour of the theme's frame: the Office 2003 button border over the scheme's highlight.
		internal Pen GetChromePen()
		{
			if (chromePen == null)
			{
				Color color = SystemColors.Highlight;
				if (renderer != null)
					color = renderer.GetColor(ColorProperty.BorderColor);
				chromePen = new Pen(color.IsEmpty ? SystemColors.Highlight : color);
			}
			return chromePen;
		}

		// The Office 2003 drop-down button: a hot/pressed gradient with a frame, then the arrow.
		internal void DrawButton(Graphics g, Rectangle bounds, bool hot, bool pressed, bool enabled, bool drawArrow, bool drawBorder, bool office)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;
			Color light = pressed ? Color.FromArgb(254, 128, 62) : (hot ? Color.FromArgb(255, 244, 204) : SystemColors.ControlLightLight);
			Color dark = pressed ? Color.FromArgb(255, 177, 109) : (hot ? Color.FromArgb(255, 208, 145) : SystemColors.Control);
			using (LinearGradientBrush brush = new LinearGradientBrush(bounds, light, dark, LinearGradientMode.Vertical))
				g.FillRectangle(brush, bounds);
			if (drawBorder)
				g.DrawRectangle(GetChromePen(), bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
			if (drawArrow)
			{
				int cx = bounds.X + bounds.Width / 2;
				int cy = bounds.Y + bounds.Height / 2;
				Point[] arrow = new Point[] { new Point(cx - 3, cy - 1), new Point(cx + 4, cy - 1), new Point(cx, cy + 3) };
				using (SolidBrush arrowBrush = new SolidBrush(enabled ? SystemColors.ControlText : SystemColors.GrayText))
					g.FillPolygon(arrowBrush, arrow);
			}
		}

		public void Dispose()
		{
			if (chromePen != null)
			{
				chromePen.Dispose();
				chromePen = null;
			}
			renderer = null;
		}
	}
}
