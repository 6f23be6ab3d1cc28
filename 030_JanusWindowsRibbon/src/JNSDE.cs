/*
 * Draws a small button in a parent control that scrolls up, scrolls down or expands. Hot and
 * Pushed changes invalidate only the button's rectangle in the parent. a() paints it in two steps.
 * First comes the background: a highlighted look when hot and mg are both true, otherwise a
 * border, an inner white gradient outline and a two-half gradient fill whose colours depend on mg.
 * Then it draws the arrow over a white shadow, with a horizontal bar above the arrow for Expand.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
	internal class JNSDE : JNSH
	{
		internal enum ScrollButtonType
		{
			ScrollUp = 0,
			ScrollDown = 1,
			Expand = 2
		}

		/// <summary>
		/// The control that is invalidated when the button changes state. If it is null, state
		/// changes repaint nothing.
		/// </summary>
		private Control parentControl;

		private ScrollButtonType buttonType;

		public JNSDE(Control parentControl, ScrollButtonType buttonType)
		{
			this.parentControl = parentControl;
			this.buttonType = buttonType;
		}

		public ScrollButtonType ButtonType
		{
			get
			{
				return buttonType;
			}
		}

		public override bool Hot
		{
			get
			{
				return base.Hot;
			}
			set
			{
				// Only an actual change invalidates, so repeated mouse moves over the button don't
				// trigger repaints.
				if (Hot != value)
				{
					base.Hot = value;
					InvalidateButton();
				}
			}
		}

		public override bool Pushed
		{
			get
			{
				return base.Pushed;
			}
			set
			{
				if (Pushed != value)
				{
					base.Pushed = value;
					InvalidateButton();
				}
			}
		}

		private void InvalidateButton()
		{
			if (parentControl != null)
			{
				parentControl.Invalidate(me);
			}
		}

		public void a(Graphics graphics, JNSAT colorScheme)
		{
			// Hot gives the highlighted background only while mg is also true. A hot button with
			// mg false falls through to the plain branch.
			if (Hot && mg)
			{
				if (Pushed)
				{
					JNSAH.a(graphics, me, colorScheme, true);
				}
				else
				{
					JNSAH.e(graphics, me, colorScheme, true);
				}
			}
			else
			{
				if (mg)
				{
					using (Pen borderPen = new Pen(colorScheme.at))
					{
						JNSBH.a(graphics, borderPen, me);
					}
					Rectangle rectangle = me;
					// Each 1 pixel inset draws one ring inside the last: the outer border, then
					// the white gradient outline, then the fill area.
					rectangle.Inflate(-1, -1);
					Brush brush = new LinearGradientBrush(rectangle, Color.FromArgb(10, Color.White), Color.FromArgb(130, Color.White), LinearGradientMode.Vertical);
					Pen innerPen = new Pen(brush);
					JNSBH.a(graphics, innerPen, rectangle);
					brush.Dispose();
					innerPen.Dispose();
					rectangle.Inflate(-1, -1);
					// The top half takes the rounded-down half and the bottom half the rest. An
					// inner height of 15 splits into 7 and 8.
					Rectangle topHalf = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height / 2);
					Rectangle bottomHalf = new Rectangle(rectangle.X, topHalf.Bottom, rectangle.Width, rectangle.Bottom - topHalf.Bottom);
					// A button too small for a fill returns here without an arrow. A 5 pixel high
					// button leaves an inner height of 1, so the top half is 0 pixels high.
					if (topHalf.Width <= 0 || topHalf.Height <= 0)
					{
						return;
					}
					Brush fillBrush = new LinearGradientBrush(topHalf, colorScheme.bW, colorScheme.bX, LinearGradientMode.Vertical);
					graphics.FillRectangle(fillBrush, topHalf);
					fillBrush.Dispose();
					fillBrush = new LinearGradientBrush(bottomHalf, colorScheme.bY, colorScheme.bZ, LinearGradientMode.Vertical);
					graphics.FillRectangle(fillBrush, bottomHalf);
					fillBrush.Dispose();
				}
				else
				{
					using (Pen borderPen = new Pen(colorScheme.S))
					{
						JNSBH.a(graphics, borderPen, me);
					}
					Rectangle rectangle = me;
					rectangle.Inflate(-1, -1);
					Brush brush = new LinearGradientBrush(rectangle, Color.FromArgb(10, Color.White), Color.FromArgb(130, Color.White), LinearGradientMode.Vertical);
					Pen innerPen = new Pen(brush);
					JNSBH.a(graphics, innerPen, rectangle);
					brush.Dispose();
					innerPen.Dispose();
					rectangle.Inflate(-1, -1);
					Rectangle topHalf = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height / 2);
					Rectangle bottomHalf = new Rectangle(rectangle.X, topHalf.Bottom, rectangle.Width, rectangle.Bottom - topHalf.Bottom);
					if (topHalf.Width <= 0 || topHalf.Height <= 0)
					{
						return;
					}
					Brush fillBrush = new LinearGradientBrush(topHalf, colorScheme.ca, colorScheme.cb, LinearGradientMode.Vertical);
					graphics.FillRectangle(fillBrush, topHalf);
					fillBrush.Dispose();
					fillBrush = new LinearGradientBrush(bottomHalf, colorScheme.cc, colorScheme.cd, LinearGradientMode.Vertical);
					graphics.FillRectangle(fillBrush, bottomHalf);
					fillBrush.Dispose();
				}
			}
			// The shadow is a half-transparent white drawn first, so the arrow pen paints over it.
			Pen shadowPen = new Pen(Color.FromArgb(130, Color.White));
			Pen arrowPen;
			if (mg)
			{
				arrowPen = new Pen(colorScheme.bU);
			}
			else
			{
				arrowPen = new Pen(colorScheme.bV);
			}
			Rectangle arrowBounds = me;
			arrowBounds.Inflate(-1, -1);
			Rectangle shadowBounds = arrowBounds;
			// For a buttonType outside the three values, the background is drawn but no arrow.
			switch (buttonType)
			{
			case ScrollButtonType.Expand:
			{
				// The bar width is half the inner width, forced odd so it has a single centre
				// pixel. A width of 16 gives 8 and then 7, and a width of 14 gives 7.
				int lineWidth = arrowBounds.Width / 2;
				if (lineWidth % 2 == 0)
				{
					lineWidth--;
				}
				// The arrow height is half the bar width plus one, 4 for a width of 7. It is used
				// with a 2 pixel gap to centre the bar-and-arrow block vertically.
				int arrowHeight = lineWidth / 2 + 1;
				int lineY = arrowBounds.Top + (arrowBounds.Height - arrowHeight - 2) / 2;
				int lineX = arrowBounds.X + (arrowBounds.Width - lineWidth) / 2;
				graphics.DrawLine(arrowPen, lineX, lineY, lineX + lineWidth - 1, lineY);
				Pen highlightPen = new Pen(Color.FromArgb(30, Color.White));
				try
				{
					graphics.DrawLine(highlightPen, lineX, lineY + 1, lineX + lineWidth - 1, lineY + 1);
				}
				finally
				{
					if (highlightPen != null)
					{
						((IDisposable)highlightPen).Dispose();
					}
				}
				// The arrow moves 2 pixels down to clear the bar, and its shadow 3 pixels, keeping
				// the shadow 1 pixel below the arrow.
				shadowBounds.Offset(0, 3);
				arrowBounds.Offset(0, 2);
				JNSBH.a(graphics, shadowBounds.Width, shadowBounds, 1, shadowPen);
				JNSBH.a(graphics, arrowBounds.Width, arrowBounds, 1, arrowPen);
				break;
			}
			case ScrollButtonType.ScrollDown:
				// The shadow is shifted 1 pixel in the arrow's direction: down with argument 1 for
				// ScrollDown, up with argument -1 for ScrollUp.
				shadowBounds.Offset(0, 1);
				JNSBH.a(graphics, shadowBounds.Width, shadowBounds, 1, shadowPen);
				JNSBH.a(graphics, arrowBounds.Width, arrowBounds, 1, arrowPen);
				break;
			case ScrollButtonType.ScrollUp:
				shadowBounds.Offset(0, -1);
				JNSBH.a(graphics, shadowBounds.Width, shadowBounds, -1, shadowPen);
				JNSBH.a(graphics, arrowBounds.Width, arrowBounds, -1, arrowPen);
				break;
			}
			arrowPen.Dispose();
			shadowPen.Dispose();
		}
	}
}
