using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Janus.Windows.CalendarCombo
{
	// Paints the buttons of the combo in the flat Office2003/VS2005 manner, with colours taken from the system colours.
	internal class OfficeButtonRenderer : IDisposable
	{
		private VisualStyle visualStyle;
		private Pen borderPen;

		internal OfficeButtonRenderer(VisualStyle visualStyle)
		{
			this.visualStyle = visualStyle;
		}

		// The Office-like buttons are drawn by the control itself; the Windows ones need the system's visual styles.
		internal static bool IsThemeAvailable(bool officeButtons)
		{
			return officeButtons || ThemeDrawer.IsAvailable;
		}

		private static Color Mix(float amount)
		{
			return ControlHelper.BlendColors(SystemColors.Highlight, SystemColors.Window, amount);
		}

		internal Color BorderColor
		{
			get { return SystemColors.Highlight; }
		}

		internal Color CheckBoxGradientStart
		{
			get { return visualStyle == VisualStyle.VS2005 ? SystemColors.ControlDark : Mix(0.25f); }
		}

		internal Color HotGradientStart
		{
			get { return visualStyle == VisualStyle.VS2005 ? Mix(0.3f) : Mix(0.2f); }
		}

		internal Color HotGradientEnd
		{
			get { return visualStyle == VisualStyle.VS2005 ? Mix(0.3f) : Mix(0.4f); }
		}

		internal Color PressedGradientStart
		{
			get { return visualStyle == VisualStyle.VS2005 ? Mix(0.5f) : Mix(0.55f); }
		}

		internal Color PressedGradientEnd
		{
			get { return visualStyle == VisualStyle.VS2005 ? Mix(0.5f) : Mix(0.35f); }
		}

		// Fills the button (one part of area) as its state asks, and outlines it when it is hot or pressed.
		internal void DrawButton(Graphics graphics, Rectangle area, Rectangle button, bool hot, bool pressed, bool enabled, bool drawBackground, bool drawBorder, bool controlHasBorder)
		{
			if (button.Width <= 0 || button.Height <= 0)
				return;
			Brush brush = null;
			if (enabled && pressed)
				brush = new LinearGradientBrush(area, PressedGradientStart, PressedGradientEnd, LinearGradientMode.Vertical);
			else if (enabled && hot)
				brush = new LinearGradientBrush(area, HotGradientStart, HotGradientEnd, LinearGradientMode.Vertical);
			else if (drawBackground)
				brush = new LinearGradientBrush(area, SystemColors.ControlLightLight, SystemColors.Control, LinearGradientMode.Vertical);
			if (brush != null)
			{
				graphics.FillRectangle(brush, button);
				brush.Dispose();
			}
			if (drawBorder && enabled && (hot || pressed))
			{
				if (borderPen == null)
					borderPen = new Pen(BorderColor);
				Rectangle outline = button;
				if (controlHasBorder)
					outline.Inflate(0, 1);
				ControlHelper.DrawRectangle(graphics, borderPen, outline);
			}
		}

		public void Dispose()
		{
			if (borderPen != null)
			{
				borderPen.Dispose();
				borderPen = null;
			}
		}
	}
}
