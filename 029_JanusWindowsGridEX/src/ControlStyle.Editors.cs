// The button and arrow drawing the edit controls call on the style: the scroll bar (EditControls/StyledScrollBar), the
// record navigator (RecordNavigator), the calendar (Calendar/MonthCalendarControl), the drop-down selector and the button renderer (EditButtonPainter).
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	public partial class ControlStyle
	{
		/// <summary>
		/// The drawing style of an area (the scroll bars read theirs to choose Office 2007, themed or classic drawing).
		/// </summary>
		internal DrawingStyle GetAreaStyle(GridStyleArea area)
		{
			return this.GetStyle(area);
		}

		/// <summary>
		/// Whether the style's buttons show a hot (highlighted) look under the mouse: when the owner asks for it,
		/// for pop-up buttons, and in the Office and Visual Studio styles.
		/// </summary>
		internal bool ButtonHighlightAppearance(bool useHighlighting)
		{
			return useHighlighting || this.ButtonAppearance == ButtonAppearance.PopUp || this.VisualStyle != VisualStyle.Standard;
		}

		/// <summary>
		/// The brush of a scroll bar's track (a system brush: not to be disposed).
		/// </summary>
		internal Brush BackBrushScrollBar()
		{
			return SystemBrushes.ScrollBar;
		}

		/// <summary>
		/// Draws a button face in rect as the style's button appearance and visual style ask: the classic 3D
		/// button (sunken when pressed), flat and borderless faces, pop-up buttons raised only when hot, and in the
		/// Office and Visual Studio styles a gradient face with a border when hot or pressed.
		/// </summary>
		internal void DrawButton(Graphics g, Rectangle rect, bool hot, bool pressed)
		{
			if (rect.Width <= 0 || rect.Height <= 0)
			{
				return;
			}
			if (this.VisualStyle != VisualStyle.Standard)
			{
				Color top = ProfessionalColors.ButtonSelectedGradientBegin;
				Color bottom = ProfessionalColors.ButtonSelectedGradientEnd;
				if (pressed)
				{
					top = ProfessionalColors.ButtonPressedGradientBegin;
					bottom = ProfessionalColors.ButtonPressedGradientEnd;
				}
				else if (!hot)
				{
					top = ProfessionalColors.ToolStripGradientBegin;
					bottom = ProfessionalColors.ToolStripGradientEnd;
				}
				using (LinearGradientBrush brush = new LinearGradientBrush(rect, top, bottom, LinearGradientMode.Vertical))
				{
					g.FillRectangle(brush, rect);
				}
				using (Pen pen = new Pen(hot || pressed ? ProfessionalColors.ButtonSelectedBorder : ProfessionalColors.ToolStripBorder))
				{
					g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
				}
				return;
			}
			switch (this.ButtonAppearance)
			{
				case ButtonAppearance.Flat:
					g.FillRectangle(pressed ? SystemBrushes.ControlLight : SystemBrushes.Control, rect);
					g.DrawRectangle(SystemPens.ControlDark, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
					break;
				case ButtonAppearance.FlatBorderless:
					g.FillRectangle(pressed ? SystemBrushes.ControlLight : SystemBrushes.Control, rect);
					break;
				case ButtonAppearance.PopUp:
					g.FillRectangle(SystemBrushes.Control, rect);
					if (pressed)
					{
						ControlPaint.DrawBorder3D(g, rect, Border3DStyle.SunkenOuter);
					}
					else if (hot)
					{
						ControlPaint.DrawBorder3D(g, rect, Border3DStyle.RaisedInner);
					}
					break;
				default:
					ControlPaint.DrawButton(g, rect, pressed ? ButtonState.Pushed : ButtonState.Normal);
					break;
			}
		}

		/// <summary>
		/// Draws the border of a button face as the style's button appearance asks: raised, or sunken when pressed,
		/// for classic buttons; the flat border for flat buttons, and for borderless and pop-up buttons only when
		/// hot or pressed.
		/// </summary>
		internal void DrawButtonBorder(Graphics g, Rectangle rect, bool hot, bool pressed)
		{
			BorderStyle border;
			switch (this.ButtonAppearance)
			{
				case ButtonAppearance.Flat:
					border = BorderStyle.Flat;
					break;
				case ButtonAppearance.FlatBorderless:
					border = hot || pressed ? BorderStyle.Flat : BorderStyle.None;
					break;
				case ButtonAppearance.PopUp:
					border = pressed ? BorderStyle.Sunken : (hot ? BorderStyle.Raised : BorderStyle.None);
					break;
				default:
					border = pressed ? BorderStyle.Sunken : BorderStyle.Raised;
					break;
			}
			JNSCK.DrawBorder(g, this, rect, border);
		}

		/// <summary>
		/// Draws the ellipsis glyph of a button in the button text colour, grey when disabled.
		/// </summary>
		internal void DrawEllipsis(Graphics g, Rectangle rect, bool pressed, bool enabled)
		{
			using (SolidBrush brush = new SolidBrush(this.GetGlyphColor(enabled)))
			{
				DrawEllipsis(g, this.GetGlyphBounds(rect, pressed), brush);
			}
		}

		private SolidBrush textBrush;
		private Pen textPen;

		/// <summary>
		/// The brush and pen of the button text colour, and the pen of disabled glyphs (kept by the style: not to be
		/// disposed).
		/// </summary>
		internal Brush GetTextBrush()
		{
			if (this.textBrush == null || this.textBrush.Color != this.ControlTextColor)
				this.textBrush = new SolidBrush(this.ControlTextColor);
			return this.textBrush;
		}

		internal Pen GetTextPen()
		{
			if (this.textPen == null || this.textPen.Color != this.ControlTextColor)
				this.textPen = new Pen(this.ControlTextColor);
			return this.textPen;
		}

		internal Pen GetDisabledTextPen()
		{
			return SystemPens.GrayText;
		}

		// The colour of an arrow or glyph: the button text colour, grey when disabled.
		private Color GetGlyphColor(bool enabled)
		{
			return enabled ? this.ControlTextColor : SystemColors.GrayText;
		}

		// Where a glyph is drawn: the button's face, moved one pixel down and right while a classic button is
		// pressed.
		private Rectangle GetGlyphBounds(Rectangle rect, bool pressed)
		{
			if (pressed && this.VisualStyle == VisualStyle.Standard && this.ButtonAppearance == ButtonAppearance.Regular)
			{
				rect.Offset(1, 1);
			}
			return rect;
		}

		/// <summary>
		/// Draws an up (direction -1) or down (direction 1) arrow in the middle of rect.
		/// </summary>
		internal void DrawArrow(Graphics g, Rectangle rect, int direction, bool pressed, bool enabled)
		{
			rect = this.GetGlyphBounds(rect, pressed);
			using (Pen pen = new Pen(this.GetGlyphColor(enabled)))
			{
				DrawArrow(g, rect.Width, rect, direction, pen);
			}
		}

		/// <summary>
		/// Draws a left (direction -1) or right (direction 1) arrow in the middle of rect.
		/// </summary>
		internal void DrawArrowRTL(Graphics g, Rectangle rect, int direction, bool pressed, bool enabled)
		{
			rect = this.GetGlyphBounds(rect, pressed);
			using (SolidBrush brush = new SolidBrush(this.GetGlyphColor(enabled)))
			{
				g.FillPolygon(brush, GetHorizontalArrow(rect, direction));
			}
		}

		/// <summary>
		/// Draws the first-record (direction -1: a bar, then an arrow pointing left) or last-record (direction 1:
		/// an arrow pointing right, then a bar) glyph of a record navigator.
		/// </summary>
		internal void DrawFirstLastArrow(Graphics g, Rectangle rect, int direction, bool pressed, bool enabled)
		{
			rect = this.GetGlyphBounds(rect, pressed);
			Point[] arrow = GetHorizontalArrow(rect, direction);
			int top = arrow[0].Y;
			int bottom = top;
			int left = arrow[0].X;
			int right = left;
			foreach (Point point in arrow)
			{
				top = System.Math.Min(top, point.Y);
				bottom = System.Math.Max(bottom, point.Y);
				left = System.Math.Min(left, point.X);
				right = System.Math.Max(right, point.X);
			}
			using (SolidBrush brush = new SolidBrush(this.GetGlyphColor(enabled)))
			{
				g.FillPolygon(brush, arrow);
				int barX = direction < 0 ? left - 2 : right + 1;
				g.FillRectangle(brush, barX, top, 1, bottom - top + 1);
			}
		}

		/// <summary>
		/// Draws the new-record glyph of a record navigator: an arrow pointing right and a small star.
		/// </summary>
		internal void DrawNewRecordGlyph(Graphics g, Rectangle rect, bool pressed, bool enabled)
		{
			rect = this.GetGlyphBounds(rect, pressed);
			Rectangle arrowBounds = new Rectangle(rect.X - 2, rect.Y, rect.Width, rect.Height);
			using (SolidBrush brush = new SolidBrush(this.GetGlyphColor(enabled)))
			using (Pen pen = new Pen(brush.Color))
			{
				g.FillPolygon(brush, GetHorizontalArrow(arrowBounds, 1));
				int x = rect.Right - 5;
				int y = rect.Top + 3;
				g.DrawLine(pen, x - 2, y, x + 2, y);
				g.DrawLine(pen, x, y - 2, x, y + 2);
				g.DrawLine(pen, x - 1, y - 1, x + 1, y + 1);
				g.DrawLine(pen, x - 1, y + 1, x + 1, y - 1);
			}
		}

		// A small filled triangle in the middle of rect pointing left (direction -1) or right (direction 1).
		private static Point[] GetHorizontalArrow(Rectangle rect, int direction)
		{
			int height = System.Math.Min(rect.Height, rect.Width) / 2;
			if (height % 2 == 0)
			{
				height--;
			}
			if (height < 3)
			{
				height = 3;
			}
			int width = (height + 1) / 2;
			int left = rect.Left + (rect.Width - width) / 2;
			int top = rect.Top + (rect.Height - height) / 2;
			if (direction > 0)
			{
				return new Point[] { new Point(left, top), new Point(left, top + height - 1), new Point(left + width - 1, top + height / 2) };
			}
			return new Point[] { new Point(left + width - 1, top), new Point(left + width - 1, top + height - 1), new Point(left, top + height / 2) };
		}
	}
}
