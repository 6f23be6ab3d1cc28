using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Janus.Windows.CalendarCombo
{
	// A button inside CalendarCombo: the drop-down button and the spin buttons (direction 1 down, -1 up) and the
	// check box area (0). It keeps its bounds and state and repaints the owner when the state changes.
	internal class ComboButton
	{
		private CalendarCombo owner;
		private int direction;
		private Rectangle bounds;
		private bool hot;
		private bool pressed;
		private int arrowOffset;

		internal ComboButton(CalendarCombo owner, int direction)
		{
			this.owner = owner;
			this.direction = direction;
		}

		internal Rectangle Bounds
		{
			get { return bounds; }
			set { bounds = value; }
		}

		// The height of the area above this button that shares its background (the up button over the down button).
		internal int ArrowOffset
		{
			get { return arrowOffset; }
			set { arrowOffset = value; }
		}

		internal bool Hot
		{
			get { return hot; }
			set
			{
				if (hot != value)
				{
					hot = value;
					owner.Invalidate(bounds);
				}
			}
		}

		internal bool Pressed
		{
			get { return pressed; }
			set
			{
				if (pressed != value)
				{
					pressed = value;
					owner.Invalidate(bounds);
				}
			}
		}

		internal bool Contains(int x, int y)
		{
			return bounds.Contains(x, y);
		}

		internal void Draw(Graphics graphics, ControlStyle style, bool enabled, bool controlHot, bool controlPressed, bool drawBorder, Pen flatBorderPen, bool hasBorder, bool office)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;

			if (!office)
			{
				ButtonState state = ButtonState.Normal;
				if (!enabled)
					state = ButtonState.Inactive;
				else if (pressed)
					state = ButtonState.Pushed;
				ControlPaint.DrawButton(graphics, bounds, state);
			}
			else
			{
				Color backColor = style.ControlColor;
				if (enabled && pressed)
					backColor = style.PressedFormatStyle.BackColor;
				else if (enabled && (hot && style.UseHotTracking || controlHot || controlPressed))
					backColor = style.HotFormatStyle.BackColor;
				Rectangle gradientArea = new Rectangle(bounds.X, bounds.Y - arrowOffset, bounds.Width, bounds.Height + arrowOffset);
				using (Brush brush = new LinearGradientBrush(gradientArea, ControlHelper.BlendColors(backColor, Color.White, 0.7f), backColor, LinearGradientMode.Vertical))
					graphics.FillRectangle(brush, bounds);
				if (drawBorder)
				{
					Rectangle outline = bounds;
					if (hasBorder)
						outline.Inflate(0, 1);
					ControlHelper.DrawRectangle(graphics, flatBorderPen, outline);
				}
			}

			if (direction != 0)
			{
				Rectangle arrowBounds = bounds;
				if (pressed && !office)
					arrowBounds.Offset(1, 1);
				using (Pen pen = new Pen(enabled ? owner.GetForeColor() : owner.DisabledForeColor))
					ControlHelper.DrawArrow(graphics, bounds.Width, arrowBounds, direction, pen);
			}
		}
	}
}
