/*
 * Paints header cells in three modes chosen by the drawing style ajx: Office2003, ajv, or the base
 * behavior. ColumnHeaderPainter and RowHeaderPainter build on this class. GetBackBrush creates a
 * new gradient brush on each call in the first two modes, so the caller owns it. GetForegroundRect
 * shrinks the content area to fit the borders. PaintAddornments draws borders and the pressed or
 * hot frames, while grid lines are turned off by an empty override. The header border pen is
 * cached and released in OnDispose.
 */
namespace Janus.Windows.GridEX.Internal
{
	internal class HeaderPainter:JNSBJ
	{
		private System.Drawing.Pen headerBorderPen;

		/// <summary>
		/// Set false in the constructor. When true and the style's Appearance is Flat,
		/// PaintAddornments draws its own flat bottom, right and optional top lines in place of the
		/// base adornments.
		/// </summary>
		internal bool flatBorders;

		override internal void OnDispose()
		{
			if (headerBorderPen != null)
			{
				headerBorderPen.Dispose();
				headerBorderPen = null;
			}
		}

		internal HeaderPainter(JNSBI owner, JNSBH drawingStyle)
			: base(owner, drawingStyle)
		{
			flatBorders = false;
		}

		internal System.Drawing.Pen GetHeaderBorderPen()
		{
			if (headerBorderPen == null)
			{
				headerBorderPen = new System.Drawing.Pen(ajx.a().a(GridColors.HeaderBorder));
			}
			return headerBorderPen;
		}

		/// <summary>
		/// Left empty so header cells draw no grid lines; their edges come from PaintAddornments.
		/// </summary>
		override internal void PaintGridlines(System.Drawing.Graphics g, JNSCK item, System.Drawing.Rectangle rect)
		{
			
		}

		override internal System.Drawing.Brush GetBackBrush(System.Drawing.Rectangle rect, JNSCK item, GridEXFormatStyle style, bool selected, bool focused)
		{
			System.Drawing.Color bkColor = System.Drawing.Color.Empty;
			System.Drawing.Color bkColorGradient = System.Drawing.Color.Empty;
			if (ajx.aju == VisualStyle.Office2003)
			{
				System.Drawing.Drawing2D.Blend myBlend = null;
				// Only this scheme name reverses the gradient. Pressed (amt) or hot (ams) states
				// clear the flag, so the custom blend is used only on a plain header in ajv mode.
				bool reverse = ajx.a().a() == "Office 2003 (Royale Oil)";
				if (item.amt)
				{
					bkColor = ajx.a().a(GridColors.PressedElement);
					bkColorGradient = ajx.a().a(GridColors.PressedElementGradient);
					reverse = false;
				}
				else if (item.ams)
				{
					bkColor = ajx.a().a(GridColors.HotElement);
					bkColorGradient = ajx.a().a(GridColors.HotElementGradient);
					reverse = false;
				}
				if (ajx.ajv)
				{
					if (!item.amt && !item.ams)
					{
						bkColor = ajx.a().a(GridColors.Header);
						bkColorGradient = ajx.a().a(GridColors.HeaderGradient);
					}
					if (reverse)
					{
						// Factors stay at 0.19 or below up to the midpoint, so the first color
						// holds through the top half and the change to the second color happens in
						// the lower half.
						myBlend = new System.Drawing.Drawing2D.Blend(4);
						myBlend.Positions = new float[]
						{
							0f, 
							0.35f, 
							0.5f, 
							1f
						};
						myBlend.Factors = new float[]
						{
							0f, 
							0.17f, 
							0.19f, 
							1f
						};
					}
				}
				else if (!item.amt && !item.ams)
				{
					bkColor = style.BackColor;
					bkColorGradient = style.BackColorGradient;
					// With no gradient color set, the end color is made by JNSBA.a from the back
					// color, black and 0.5.
					if (bkColorGradient.IsEmpty)
					{
						bkColorGradient = JNSBA.a(bkColor, System.Drawing.Color.Black, 0.5f);
					}
				}
				// Moves the gradient rectangle's top up one pixel while keeping its bottom, so the
				// gradient starts one row above the painted area.
				rect.Y--;
				rect.Height++;
				System.Drawing.Drawing2D.LinearGradientBrush backBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, bkColor, bkColorGradient, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
				if (myBlend != null)
				{
					backBrush.Blend = myBlend;
				}
				return backBrush;
			}
			if (ajx.ajv)
			{
				if (item.amt)
				{
					bkColor = ajx.a().a(GridColors.PressedElement);
					bkColorGradient = ajx.a().a(GridColors.PressedElementGradient);
				}
				else
				{
					bkColor = ajx.a().a(GridColors.Header);
					bkColorGradient = ajx.a().a(GridColors.HeaderGradient);
				}
				// An angle of 90 degrees runs the gradient from top to bottom, like the Vertical
				// mode used for Office2003.
				System.Drawing.Brush backBrush2 = new System.Drawing.Drawing2D.LinearGradientBrush(rect, bkColor, bkColorGradient, 90f);
				return backBrush2;
			}
			return base.GetBackBrush(rect, item, style, selected, focused);
		}

		override internal void PaintBackgroundImage(System.Drawing.Graphics g, System.Drawing.Rectangle rect, GridEXFormatStyle style)
		{
			// Background images are painted only when neither ajv nor Office2003 is active.
			if (!ajx.ajv)
			{
				if (ajx.aju == VisualStyle.Office2003)
				{
					return;
				}
				base.PaintBackgroundImage(g, rect, style);
			}
		}

		override internal System.Drawing.Rectangle GetForegroundRect(System.Drawing.Rectangle rect, JNSCK item, GridEXFormatStyle style)
		{
			System.Drawing.Rectangle result;
			if (ajx.aju == VisualStyle.Office2003)
			{
				// Office2003 insets one pixel on every side: a 100x20 rect becomes 98x18 at (X+1,
				// Y+1).
				result = System.Drawing.Rectangle.Inflate(rect, -1, -1);
			}
			else
			{
				if (!ajx.ajv)
				{
					return base.GetForegroundRect(rect, item, style);
				}
				// ajv leaves 1 pixel at top and left and 2 at right and bottom, where
				// PaintAddornments draws its layered lines; 100x20 becomes 97x17.
				result = new System.Drawing.Rectangle(rect.X + 1, rect.Y + 1, rect.Width - 3, rect.Height - 3);
			}
			result = item.c(result, item.b(ajy.RightToLeft));
			return result;
		}

		override internal void PaintAddornments(System.Drawing.Graphics g, JNSCK item, GridEXFormatStyle style, System.Drawing.Rectangle rect)
		{
			if (ajx.aju == VisualStyle.Office2003)
			{
				System.Drawing.Pen linePen;
				// Pressed or hot headers get only a HotElementBorder frame and return before any
				// connector or edge lines. When item.a(...) is true, the frame grows one pixel
				// upward to line up with the top line drawn below.
				if (item.amt || item.ams)
				{
					linePen = new System.Drawing.Pen(ajx.a().a(GridColors.HotElementBorder));
					if (item.a(ajy.IsPrinting()))
					{
						rect.Y--;
						rect.Height++;
					}
					JNSBA.a(g, linePen, rect);
					linePen.Dispose();
					linePen = null;
					return;
				}
				// Connector flags draw short inset lines, white on the left and top and in the
				// border color on the right and bottom. For example, ConnectorLeft runs from Y + 4
				// to Bottom - 4 rather than the full height.
				if ((item.amy & Janus.Windows.GridEX.BorderFlags.ConnectorLeft) == Janus.Windows.GridEX.BorderFlags.ConnectorLeft)
				{
					g.DrawLine(System.Drawing.Pens.White, rect.X, rect.Y + 4, rect.X, rect.Bottom - 4);
				}
				if ((item.amy & Janus.Windows.GridEX.BorderFlags.ConnectorTop) == Janus.Windows.GridEX.BorderFlags.ConnectorTop)
				{
					g.DrawLine(System.Drawing.Pens.White, rect.X, rect.Y, rect.Right - 1, rect.Y);
				}
				linePen = new System.Drawing.Pen(ajx.a().a(GridColors.HeaderBorder));
				if ((item.amy & Janus.Windows.GridEX.BorderFlags.ConnectorRight) == Janus.Windows.GridEX.BorderFlags.ConnectorRight)
				{
					g.DrawLine(linePen, rect.Right - 1, rect.Y + 3, rect.Right - 1, rect.Bottom - 5);
				}
				if ((item.amy & Janus.Windows.GridEX.BorderFlags.ConnectorBottom) == Janus.Windows.GridEX.BorderFlags.ConnectorBottom)
				{
					g.DrawLine(linePen, rect.X, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
				}
				if ((item.amy & Janus.Windows.GridEX.BorderFlags.Left) == Janus.Windows.GridEX.BorderFlags.Left)
				{
					g.DrawLine(linePen, rect.X, rect.Y, rect.X, rect.Bottom - 1);
				}
				if ((item.amy & Janus.Windows.GridEX.BorderFlags.Top) == Janus.Windows.GridEX.BorderFlags.Top)
				{
					g.DrawLine(linePen, rect.X, rect.Y, rect.Right - 1, rect.Y);
				}
				if ((item.amy & Janus.Windows.GridEX.BorderFlags.Right) == Janus.Windows.GridEX.BorderFlags.Right)
				{
					g.DrawLine(linePen, rect.Right - 1, rect.Y, rect.Right - 1, rect.Bottom - 1);
				}
				if ((item.amy & Janus.Windows.GridEX.BorderFlags.Bottom) == Janus.Windows.GridEX.BorderFlags.Bottom)
				{
					g.DrawLine(linePen, rect.X, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
				}
				// Adds a line one pixel above the rect when item.a(...) is true for the current
				// printing state.
				if (item.a(ajy.IsPrinting()))
				{
					g.DrawLine(linePen, rect.X, rect.Y - 1, rect.Right - 1, rect.Y - 1);
				}
				linePen.Dispose();
				return;
			}
			if (ajx.ajv)
			{
				// Pressed: only the bottom and right border lines are drawn.
				if (item.amt)
				{
					g.DrawLine(this.GetHeaderBorderPen(), rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					g.DrawLine(this.GetHeaderBorderPen(), rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
					rect.Inflate(-2, -2);
					return;
				}
				System.Drawing.Drawing2D.LinearGradientBrush brush;
				System.Drawing.Pen borderPen;
				// Hot: after the bottom and right border lines, two nested frames are drawn, the
				// second inset one pixel. Each uses a pen built from a vertical gradient brush one
				// pixel larger than its frame, and each brush and pen is disposed after use.
				if (item.ams)
				{
					g.DrawLine(this.GetHeaderBorderPen(), rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					g.DrawLine(this.GetHeaderBorderPen(), rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
					rect.Width--;
					rect.Height--;
					brush = new System.Drawing.Drawing2D.LinearGradientBrush(System.Drawing.Rectangle.Inflate(rect, 1, 1), ajx.a().a(GridColors.HotElement), ajx.a().a(GridColors.HotElementGradient), 90f);
					borderPen = new System.Drawing.Pen(brush);
					JNSBA.a(g, borderPen, rect);
					borderPen.Dispose();
					brush.Dispose();
					rect.Inflate(-1, -1);
					brush = new System.Drawing.Drawing2D.LinearGradientBrush(System.Drawing.Rectangle.Inflate(rect, 1, 1), JNSBA.a(ajx.a().a(GridColors.HotElement), ajx.a().a(GridColors.HotElementGradient), 0.5f), JNSBA.a(System.Drawing.Color.White, ajx.a().a(GridColors.HotElementGradient), 0f), 90f);
					borderPen = new System.Drawing.Pen(brush);
					JNSBA.a(g, borderPen, rect);
					borderPen.Dispose();
					brush.Dispose();
					return;
				}
				// Normal ajv header: ControlLightLight on the left and top, then three layers of
				// bottom and right lines moving one pixel inward each time. The layers are
				// HeaderBorder, then ControlDark mixed with HeaderGradient at 0.35, then at 0.1.
				g.DrawLine(System.Drawing.SystemPens.ControlLightLight, rect.Left, rect.Bottom - 1, rect.Left, rect.Top);
				g.DrawLine(System.Drawing.SystemPens.ControlLightLight, rect.Left, rect.Top, rect.Right - 1, rect.Top);
				borderPen = new System.Drawing.Pen(ajx.a().a(GridColors.HeaderBorder));
				g.DrawLine(borderPen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
				g.DrawLine(borderPen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
				borderPen.Dispose();
				rect.Inflate(-1, -1);
				borderPen = new System.Drawing.Pen(JNSBA.a(System.Drawing.SystemColors.ControlDark, ajx.a().a(GridColors.HeaderGradient), 0.35f));
				g.DrawLine(borderPen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
				g.DrawLine(borderPen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
				if (item.a(ajy.IsPrinting()))
				{
					g.DrawLine(borderPen, rect.Left - 1, rect.Y - 1, rect.Right - 1, rect.Y - 1);
				}
				borderPen.Dispose();
				rect.Width--;
				rect.Height--;
				borderPen = new System.Drawing.Pen(JNSBA.a(System.Drawing.SystemColors.ControlDark, ajx.a().a(GridColors.HeaderGradient), 0.1f));
				g.DrawLine(borderPen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
				g.DrawLine(borderPen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
				borderPen.Dispose();
				rect.Width--;
				rect.Height--;
				return;
			}
			if (flatBorders && style.Appearance == Janus.Windows.GridEX.Appearance.Flat)
			{
				System.Drawing.Pen borderPen2 = null;
				bool dispose = false;
				// A ControlStyle supplies its own pen, which is not disposed here. Any other style
				// gets a temporary pen that the dispose flag releases.
				if (ajy is ControlStyle)
				{
					borderPen2 = ((ControlStyle)ajy).a();
				}
				else
				{
					borderPen2 = new System.Drawing.Pen(JNSBA.a(style.i(), System.Drawing.Color.Black, 0.5f));
					dispose = true;
				}
				if (item.a(ajy.IsPrinting()))
				{
					g.DrawLine(borderPen2, rect.X, rect.Y - 1, rect.Right - 1, rect.Y - 1);
				}
				g.DrawLine(borderPen2, rect.X, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
				g.DrawLine(borderPen2, rect.Right - 1, rect.Y, rect.Right - 1, rect.Bottom - 1);
				if (dispose)
				{
					borderPen2.Dispose();
				}
				return;
			}
			base.PaintAddornments(g, item, style, rect);
		}
	}
}
