/*
 * Paints a chevron button centred in a cell, inside a square two pixels smaller than the cell's
 * height on each side. The chevron points up or down according to LogicalRow.g(). Its tint and
 * backdrop depend on the style: a translucent themed circle in Standard with adx.b, a raised frame
 * when context.agh is set, or a vertical gradient square with a border in other styles. The b
 * override paints nothing, so no background is drawn under the button.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
namespace Janus.Windows.GridEX.Internal
{
	internal class Janusx : Janusi
	{
		internal Janusx(Janusq renderer, Janusae theme) : base(renderer, theme)
		{
		}
		internal override void b(Graphics target, Janusac context, GridEXFormatStyle style, Rectangle cell, bool selected, bool renderingThemeStyle)
		{
		}
		internal override void a(Graphics target, Janusac context, GridEXFormatStyle style, Rectangle cell, bool selected, bool renderingThemeStyle)
		{
			if (a(cell))
			{
				return;
			}
			// For example, a 20 by 60 cell gives a 16 pixel square at X+22, Y+2.
			Rectangle rectangle = new Rectangle(0, 0, cell.Height - 4, cell.Height - 4);
			rectangle.X = cell.X + (cell.Width - rectangle.Width) / 2;
			rectangle.Y = cell.Y + (cell.Height - rectangle.Height) / 2;
			Color color = style.ForeColor;
			if (adx.adw == VisualStyle.Standard)
			{
				if (adx.b)
				{
					DrawSelectionCircle(target, cell, selected);
					if (selected)
					{
						if (context.agh)
						{
							color = adx.a().a(Janusc.x);
						}
						else
						{
							color = adx.a().a(Janusc.ab);
						}
					}
					else if (context.agh)
					{
						// Alpha 124 makes the unselected agh chevron fainter than the plain theme
						// colour.
						color = Color.FromArgb(124, adx.a().a(Janusc.y));
					}
					else
					{
						color = adx.a().a(Janusc.y);
					}
				}
				else if (context.agh)
				{
					Janusi.a(target, rectangle, Appearance.RaisedLight, style.ai());
					// Shrinks the chevron area by one pixel so it sits inside the raised frame
					// just drawn.
					rectangle.Inflate(-1, -1);
				}
			}
			else if (context.agh)
			{
				color = Color.Black;
				using (Brush brush = new LinearGradientBrush(rectangle, adx.a().a(Janusc.n), adx.a().a(Janusc.o), 90f))
				{
					target.FillRectangle(brush, rectangle);
				}
				using (Pen pen = new Pen(adx.a().a(Janusc.p)))
				{
					Janusu.a(target, pen, rectangle);
				}
			}
			else if (adx.b)
			{
				if (selected)
				{
					color = adx.a().a(Janusc.ab);
				}
				else
				{
					color = adx.a().a(Janusc.y);
				}
			}
			if (context.ago.a().LogicalRow.g())
			{
				Janusi.a(target, Janusu.a("ImageChevronUp.bmp", Color.Magenta), rectangle, color);
				return;
			}
			Janusi.a(target, Janusu.a("ImageChevronDown.bmp", Color.Magenta), rectangle, color);
		}
		/// <summary>
		/// Draws an antialiased circle inset two pixels from the top-left of the bounds and squared
		/// to the smaller side. For example, 60 by 20 becomes 56 by 16, is trimmed to 15 in height,
		/// and ends up 15 by 15.
		/// </summary>
		private void DrawSelectionCircle(Graphics target, Rectangle bounds, bool selected)
		{
			bounds.Inflate(-2, -2);
			bounds.Height--;
			if (bounds.Width != bounds.Height)
			{
				if (bounds.Width > bounds.Height)
				{
					bounds.Width = bounds.Height;
				}
				else
				{
					bounds.Height = bounds.Width;
				}
			}
			Brush brush;
			Pen pen;
			if (selected)
			{
				brush = new SolidBrush(Color.FromArgb(192, adx.a().a(Janusc.z)));
				pen = new Pen(Color.FromArgb(124, adx.a().a(Janusc.w)));
			}
			else
			{
				brush = new SolidBrush(Color.FromArgb(192, adx.a().a(Janusc.ab)));
				pen = new Pen(Color.FromArgb(124, adx.a().a(Janusc.y)));
			}
			target.SmoothingMode = SmoothingMode.AntiAlias;
			target.FillEllipse(brush, bounds);
			target.DrawEllipse(pen, bounds);
			// Restores default smoothing so that later drawing on the shared Graphics is not
			// antialiased.
			target.SmoothingMode = SmoothingMode.Default;
			pen.Dispose();
			brush.Dispose();
		}
	}
}
