// The Office/themed look of UIColorPicker's cells and buttons for one paint;
// the colours follow the Office palettes used by the panel colour table.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using VisualStyle = Janus.Windows.UI.VisualStyle;
using Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme;

namespace Janus.Windows.EditControls
{
	internal class VisualStyleHolder : IDisposable
	{
		private Color hotBack;
		private Color selectedBack;
		private Color pressedBack;
		private Color selectedBorder;
		private Color borderColor;
		private SolidBrush brush;
		private Pen selectedItemBorderPen;

		internal VisualStyleHolder(string themeClass, VisualStyle visualStyle, Office2007ColorScheme colorScheme, Color customColor)
		{
			hotBack = Color.FromArgb(255, 238, 194);
			selectedBack = Color.FromArgb(255, 192, 111);
			pressedBack = Color.FromArgb(254, 128, 62);
			selectedBorder = Color.FromArgb(0, 0, 128);
			borderColor = SystemColors.ControlDark;
			if (visualStyle == VisualStyle.Office2007)
			{
				selectedBorder = Color.FromArgb(219, 206, 153);
				borderColor = colorScheme == Office2007ColorScheme.Custom && !customColor.IsEmpty ? customColor : Color.FromArgb(101, 147, 207);
			}
		}

		internal Color BorderColor { get { return borderColor; } }

		internal Pen SelectedItemBorderPen
		{
			get
			{
				if (selectedItemBorderPen == null)
					selectedItemBorderPen = new Pen(selectedBorder);
				return selectedItemBorderPen;
			}
		}

		internal Color SelectedItemBorderColor(bool hot, bool selected)
		{
			return (hot || selected) ? selectedBorder : Color.Empty;
		}

		// Null when the item is neither hot nor selected: the caller then draws nothing.
		internal Brush SelectedItemBackgroundBrush(bool enabled, bool selected, bool hot)
		{
			if (!enabled || !(selected || hot))
				return null;
			Color back = selected && hot ? pressedBack : (selected ? selectedBack : hotBack);
			if (brush == null)
				brush = new SolidBrush(back);
			else
				brush.Color = back;
			return brush;
		}

		internal void DrawFlatButton(Graphics g, Rectangle bounds, bool enabled, bool hot, bool pressed, bool isChecked)
		{
			Brush back = SelectedItemBackgroundBrush(enabled, pressed || isChecked, hot);
			if (back == null)
				return;
			g.FillRectangle(back, bounds);
			using (Pen pen = new Pen(selectedBorder))
				g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
		}

		internal void DrawSelection(Graphics g, Rectangle bounds, bool hot, bool selected, bool enabled, bool drawBorder)
		{
			Brush back = SelectedItemBackgroundBrush(enabled, selected, hot);
			if (back == null)
				return;
			using (LinearGradientBrush gradient = new LinearGradientBrush(bounds, Color.White, ((SolidBrush)back).Color, LinearGradientMode.Vertical))
				g.FillRectangle(gradient, bounds);
			if (drawBorder)
			{
				using (Pen pen = new Pen(selectedBorder))
					g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
			}
		}

		public void Dispose()
		{
			if (brush != null) { brush.Dispose(); brush = null; }
			if (selectedItemBorderPen != null) { selectedItemBorderPen.Dispose(); selectedItemBorderPen = null; }
		}
	}

	// The theme class VisualStyleHolder is built for.
	internal class Gstatic
	{
		internal const string ImageComboBoxReference = "ComboBox";
	}
}
