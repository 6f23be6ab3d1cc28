/*
 * Paints header items, with a look chosen per visual style. Backgrounds come from PaintBackground
 * and GetBackBrush: Office2010 with an Office2007 renderer uses edit-button backgrounds for hot
 * and pressed states, Office2007 with a renderer uses a four-colour gradient, Standard and themed
 * styles use two-colour vertical gradients, and anything else falls back to the base painter. Grid
 * lines are suppressed, so PaintAddornments draws every header border itself, partly with the
 * cached pen from a, which OnDispose releases.
 */
using System.Drawing;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Export;
using Janus.Windows.GridEX.Data;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX.Internal
{
    internal class HeaderItemPainter : Painter
	{
		internal bool gr;
		/// <summary>
		/// Cached pen in the header border colour, created on first use by a and released in
		/// OnDispose; callers of a must not dispose it or later calls would hand out a disposed
		/// pen.
		/// </summary>
		Pen headerBorderPen;

		internal HeaderItemPainter(IRenderContext owner, DrawingStyle drawingStyle)
			: base(owner, drawingStyle)
		{
		}

		internal override void OnDispose()
		{
			if (this.headerBorderPen != null)
			{
				this.headerBorderPen.Dispose();
				this.headerBorderPen = null;
			}
		}

		/// <summary>
		/// Returns the same pen on every call until OnDispose clears the field.
		/// </summary>
		internal Pen a()
		{
			if (this.headerBorderPen == null)
			{
				this.headerBorderPen = new Pen(this.ds.ColorTable.GetColor(GridColors.HeaderBorder));
			}
			return this.headerBorderPen;
		}

        /// <summary>
        /// Draws nothing; header borders are painted in PaintAddornments instead.
        /// </summary>
        internal override void PaintGridlines(Graphics g, LayoutItem item, Rectangle rect)
		{
		}

		internal override Brush GetForeBrush(GridEXFormatStyle style, LayoutItem item, bool selected, bool focused)
		{
			// Hot or pressed Office2010 headers get black text over the edit-button backgrounds
			// from PaintBackground; a new brush is made on each call.
			if (this.ds.GetOffice2007Renderer() != null && this.ds.VisualStyle == VisualStyle.Office2010)
			{
				if (item.Pressed || item.Hot)
				{
					return new SolidBrush(System.Drawing.Color.Black);
				}
			}

			return base.GetForeBrush(style, item, selected, focused);
		}

        internal override void PaintBackground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
        {
            if (this.ds.GetOffice2007Renderer() != null && this.ds.VisualStyle == VisualStyle.Office2010)
            {
                // Pressed is tested before hot, so an item that is both shows the pressed look;
                // either case returns without the base background.
                if (item.Pressed)
                {
                    this.ds.GetOffice2007Renderer().DrawEditButtonBackground(g, rect, false, true, false);
                    return;
                }
                if (item.Hot)
                {
                    this.ds.GetOffice2007Renderer().DrawEditButtonBackground(g, rect, true, false, false);
                    return;
                }
            }
            base.PaintBackground(g, item, style, rect, selected, focused);
        }

		internal override Brush GetBackBrush(Rectangle rect, LayoutItem item, GridEXFormatStyle style, bool selected, bool focused)
		{

            // The empty start colours stay empty in the Office2007 branch, where the ColorBlend
            // set as InterpolationColors replaces the brush's two end colours.
            Color Col1 = Color.Empty;
            Color Col2 = Color.Empty;
            if (this.ds.GetOffice2007Renderer() != null && this.ds.VisualStyle == VisualStyle.Office2007)
            {
                ColorBlend colorBlend = null;
                if (item.Pressed)
                {
                    colorBlend = new ColorBlend();
                    colorBlend.Colors = new Color[]
							{
								this.ds.ColorTable.GetColor(Office2007Colors.HeaderPressed1),
								this.ds.ColorTable.GetColor(Office2007Colors.HeaderPressed2),
								this.ds.ColorTable.GetColor(Office2007Colors.HeaderPressed3),
								this.ds.ColorTable.GetColor(Office2007Colors.HeaderPressed4)
							};
                    // Two stops at 0.45 make a hard edge: colours 1 to 2 fade across the top 45
                    // percent, then the fill jumps to colour 3 and fades to colour 4. For height
                    // 20, Inflate(rect, 0, 1) gives a 22-pixel brush from Y - 1, so the edge falls
                    // about 9.9 pixels down.
                    colorBlend.Positions = new float[] { 0f, .45f, .45f, 1f };
                }
                else if (item.Hot)
                {
                    colorBlend = new ColorBlend();
                    colorBlend.Colors = new Color[]
						{
							this.ds.ColorTable.GetColor(Office2007Colors.HeaderHot1),
							this.ds.ColorTable.GetColor(Office2007Colors.HeaderHot2),
							this.ds.ColorTable.GetColor(Office2007Colors.HeaderHot3),
							this.ds.ColorTable.GetColor(Office2007Colors.HeaderHot4)
						};
                    colorBlend.Positions = new float[] { 0f, .45f, .45f, 1f };
                }
                else
                {
                    colorBlend = new ColorBlend();
                    colorBlend.Colors = new Color[]
						{
							this.ds.ColorTable.GetColor(Office2007Colors.Header1),
							ds.ColorTable.GetColor(Office2007Colors.Header2),
							ds.ColorTable.GetColor(Office2007Colors.Header3),
							ds.ColorTable.GetColor(Office2007Colors.Header4)
						};
                    colorBlend.Positions = new float[] { 0f, .45f, .45f, 1f };
                }
                LinearGradientBrush brush = new LinearGradientBrush(System.Drawing.Rectangle.Inflate(rect, 0, 1), Col1, Col2, 90f);
                if (colorBlend != null)
                    brush.InterpolationColors = colorBlend;
                return brush;
            }
            else if (this.ds.VisualStyle == VisualStyle.Standard)
            {
                Blend theBlend = null;
                // Starts true and is cleared for pressed or hot items, so the theme blend below
                // shapes only the resting header gradient.
                bool theIsPressedHot = (this.ds.VisualStyle == VisualStyle.Standard);
                if (item.Pressed)
                {
                    Col1 = this.ds.ColorTable.GetColor(GridColors.PressedElement);
                    Col2 = this.ds.ColorTable.GetColor(GridColors.PressedElementGradient);
                    theIsPressedHot = false;
                }
                else
                {
                    if (this.ds.VisualStyle == VisualStyle.VS2010)
                    {
                        theBlend = new Blend(4);
                        theBlend.Positions = new float[] { 0, 0.35F, 0.5F, 1.0F };
                        theBlend.Factors = new float[] { 0.2F, 0.25F, 1.0F, 1.0F };
                    }
                    if (item.Hot)
                    {
                        Col1 = this.ds.ColorTable.GetColor(GridColors.HotElement);
                        Col2 = this.ds.ColorTable.GetColor(GridColors.HotElementGradient);
                        theIsPressedHot = false;
                    }
                }
                // With UseThemes a resting header uses the header colours and a blend that stays
                // within 19 percent of Col1 down to mid height, then runs to Col2 at the bottom;
                // hot and pressed gradients stay linear.
                if (this.ds.UseThemes)
                {
                    if (!item.Pressed && !item.Hot)
                    {
                        Col1 = this.ds.ColorTable.GetColor(GridColors.Header);
                        Col2 = this.ds.ColorTable.GetColor(GridColors.HeaderGradient);
                    }
                    if (theIsPressedHot && theBlend == null)
                    {
                        theBlend = new Blend(4);
                        theBlend.Positions = new float[] { 0F, 0.35F, 0.5F, 1.0F };
                        theBlend.Factors = new float[] { 0F, 0.17F, 0.19F, 1.0F };
                    }
                }
                else
                {
                    // Without themes a resting header follows the format style's back colour and
                    // gradient; an empty gradient colour is replaced by a mix of the back colour
                    // with black.
                    if (!item.Pressed && !item.Hot)
                    {
                        Col1 = style.GetBackColor();
                        Col2 = style.GetBackColorGradient();
                        if (Col2.IsEmpty)
                            Col2 = JNSCK.Blend(Col1, Color.Black, 0.5F);
                    }
                }
                // rect is a copy, so moving its top up one pixel and growing it by one only starts
                // the gradient one pixel above the item, leaving the caller's rectangle untouched.
                rect.Y--;
                rect.Height++;
                LinearGradientBrush brush = new LinearGradientBrush(rect, Col1, Col2, LinearGradientMode.Vertical);
                if (theBlend != null)
                    brush.Blend = theBlend;

                return brush;
            }
            else if (this.ds.UseThemes == true)
            {
                // Hot items get the plain header gradient here; the hot outlines come from
                // PaintAddornments when it reaches its UseThemes branch.
                if (item.Pressed)
                {
                    Col1 = this.ds.ColorTable.GetColor(GridColors.PressedElement);
                    Col2 = this.ds.ColorTable.GetColor(GridColors.PressedElementGradient);
                }
                else
                {
                    Col1 = this.ds.ColorTable.GetColor(GridColors.Header);
                    Col2 = this.ds.ColorTable.GetColor(GridColors.HeaderGradient);
                }
                // An angle of 90 degrees runs Col1 at the top to Col2 at the bottom, over the item
                // grown by one pixel above and below.
                LinearGradientBrush brush = new LinearGradientBrush(System.Drawing.Rectangle.Inflate(rect, 0, 1), Col1, Col2, 90f);
                return brush;
            }
            else
            {
                return base.GetBackBrush(rect, item, style, selected, focused);
            }
		}

        internal override void PaintBackgroundImage(Graphics g, Rectangle rect, GridEXFormatStyle style)
        {
            // Background images appear only when themes are off and the visual style is not
            // Standard.
            if (this.ds.UseThemes == false)
            {
                if (this.ds.VisualStyle == VisualStyle.Standard)
                    return;
                base.PaintBackgroundImage(g, rect, style);
            }
        }

		internal override Rectangle GetForegroundRect(Rectangle rect, LayoutItem item, GridEXFormatStyle style)
		{
			Rectangle result;
			// Standard shrinks the area by one pixel on every side; themed headers lose one pixel
			// at left and top and two at right and bottom, where PaintAddornments draws its bottom
			// and right lines, so a 100 by 20 item gives a 97 by 17 area at X + 1, Y + 1.
			if (this.ds.VisualStyle == VisualStyle.Standard)
			{
				result = Rectangle.Inflate(rect, -1, -1);
			}
			else if (this.ds.UseThemes == true)
			{
				result = new Rectangle(rect.X + 1, rect.Y + 1, rect.Width - 3, rect.Height - 3);
			}
			else
			{
				return base.GetForegroundRect(rect, item, style);
			}
			result = item.GetTextRect(result, item.IsRightToLeft(this.owner.RightToLeft));
			return result;
		}

		internal override void PaintForeground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
		{
			// Passes straight to the base painter; RowHeaderItemPainter and, through
			// SortHeaderPainter, CheckBoxHeaderPainter reach base foreground painting through this
			// call.
			base.PaintForeground(g, item, style, rect, selected, focused);
		}

		internal override void PaintAddornments(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect)
		{
			// IsThemed is tested before UseThemes, so when both hold only this branch draws.
			if (this.ds.IsThemed)
			{
				if (item.Pressed || item.Hot)
				{
					Pen pen = new Pen(this.ds.ColorTable.GetColor(GridColors.HotElementBorder));
					// The outline is stretched one pixel up so it also covers the top border line
					// that resting headers draw at Y - 1.
					if (item.HasTopBorder)
					{
						rect.Y--;
						rect.Height++;
					}
					JNSCK.DrawBackground(g, pen, rect);
					pen.Dispose();
					pen = null;
				}
				else
				{
					// Connector flags add white highlights on the left, inset 4 pixels top and
					// bottom, and along the top, except in VS2010.
					if (this.ds.VisualStyle != VisualStyle.VS2010)
					{
						//Draw the white lines
						if ((item.Borders & BorderFlags.ConnectorLeft) == BorderFlags.ConnectorLeft)
						{
							g.DrawLine(Pens.White, rect.X, rect.Y + 4, rect.X, rect.Bottom - 4);
						}
						if ((item.Borders & BorderFlags.ConnectorTop) == BorderFlags.ConnectorTop)
						{
							g.DrawLine(Pens.White, rect.X, rect.Y, rect.Right - 1, rect.Y);
						}
					}
					Pen pen = new Pen(this.ds.ColorTable.GetColor(GridColors.HeaderBorder));
					// The right connector is a short separator from Y + 3 to Bottom - 5; the plain
					// border flags draw full-length edges, and HasTopBorder adds a line one pixel
					// above the item.
					if ((item.Borders & BorderFlags.ConnectorRight) == BorderFlags.ConnectorRight)
					{
						g.DrawLine(pen, rect.Right - 1, rect.Y + 3, rect.Right - 1, rect.Bottom - 5);
					}
					if ((item.Borders & BorderFlags.ConnectorBottom) == BorderFlags.ConnectorBottom)
					{
						g.DrawLine(pen, rect.X, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					}
					if ((item.Borders & BorderFlags.Left) == BorderFlags.Left)
					{
						g.DrawLine(pen, rect.X, rect.Y, rect.X, rect.Bottom - 1);
					}
					if ((item.Borders & BorderFlags.Top) == BorderFlags.Top)
					{
                        g.DrawLine(pen, rect.X, rect.Y, rect.Right - 1, rect.Y);
					}
					if ((item.Borders & BorderFlags.Right) == BorderFlags.Right)
					{
						g.DrawLine(pen, rect.Right - 1, rect.Y, rect.Right - 1, rect.Bottom - 1);
					}
					if ((item.Borders & BorderFlags.Bottom) == BorderFlags.Bottom)
					{
						g.DrawLine(pen, rect.X, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					}
					if (item.HasTopBorder)
					{
						g.DrawLine(pen, rect.X, rect.Y - 1, rect.Right - 1, rect.Y - 1);
					}
					pen.Dispose();
				}
			}
			else if (this.ds.UseThemes == true)
			{
				// This branch strokes its border lines with the cached pen from a, so that pen is
				// not disposed here.
				if (item.Pressed)
				{
					g.DrawLine(this.a(), rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					g.DrawLine(this.a(), rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
					rect.Inflate(-2, -2);
				}
				else if (item.Hot)
				{
					g.DrawLine(this.a(), rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					g.DrawLine(this.a(), rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
					rect.Width--;
					rect.Height--;
					// Two nested outlines follow: the outer runs from HotElement to
					// HotElementGradient, the inner, one pixel further in, starts from a half mix
					// of those colours; each brush spans its outline rectangle grown by one pixel.
					LinearGradientBrush brush = new LinearGradientBrush(Rectangle.Inflate(rect, 1, 1), this.ds.ColorTable.GetColor(GridColors.HotElement), this.ds.ColorTable.GetColor(GridColors.HotElementGradient), 90f);
					Pen pen = new Pen(brush);
					JNSCK.DrawBackground(g, pen, rect);
					pen.Dispose();
					brush.Dispose();
					rect.Inflate(-1, -1);
					brush = new LinearGradientBrush(Rectangle.Inflate(rect, 1, 1), JNSCK.Blend(this.ds.ColorTable.GetColor(GridColors.HotElement), this.ds.ColorTable.GetColor(GridColors.HotElementGradient), 0.5f), JNSCK.Blend(Color.White, this.ds.ColorTable.GetColor(GridColors.HotElementGradient), 0f), 90f);
					pen = new Pen(brush);
					JNSCK.DrawBackground(g, pen, rect);
					pen.Dispose();
					brush.Dispose();
				}
				else
				{
					// Resting headers get a raised edge: light lines on the left and top, then
					// bottom and right lines stepping inward. For rect (0, 0, 100, 20) these fall
					// at y 19 and x 99, after Inflate(-1, -1) at y 18 and x 98, and after the
					// width and height decrements at y 17 and x 97.
					g.DrawLine(SystemPens.ControlLightLight, rect.Left, rect.Bottom - 1, rect.Left, rect.Top);
					g.DrawLine(SystemPens.ControlLightLight, rect.Left, rect.Top, rect.Right - 1, rect.Top);
                    Pen pen = new Pen(this.ds.ColorTable.GetColor(GridColors.HeaderBorder));
					g.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					g.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
					pen.Dispose();
					rect.Inflate(-1, -1);
					pen = new Pen(JNSCK.Blend(SystemColors.ControlDark, this.ds.ColorTable.GetColor(GridColors.HeaderGradient), 0.35f));
					g.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					g.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
					if (item.HasTopBorder)
					{
						g.DrawLine(pen, rect.Left - 1, rect.Y - 1, rect.Right - 1, rect.Y - 1);
					}
					pen.Dispose();
					rect.Width--;
					rect.Height--;
					pen = new Pen(JNSCK.Blend(SystemColors.ControlDark, this.ds.ColorTable.GetColor(GridColors.HeaderGradient), 0.1f));
					g.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					g.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
					pen.Dispose();
					rect.Width--;
					rect.Height--;
				}
			}
			else if (this.gr && style.Appearance == Appearance.Flat)
			{
				Pen pen = null;
				bool flag = false;
				// A border pen from a ControlStyle owner is borrowed and kept; only a pen made
				// here, from the back colour mixed with black, is disposed, as tracked by flag.
				if (this.owner is ControlStyle)
				{
					pen = ((ControlStyle)this.owner).GetBorderPen();
				}
				else
				{
					pen = new Pen(JNSCK.Blend(style.GetBackColor(), Color.Black, 0.5f));
					flag = true;
				}
				if (item.HasTopBorder)
				{
					g.DrawLine(pen, rect.X, rect.Y - 1, rect.Right - 1, rect.Y - 1);
				}
				g.DrawLine(pen, rect.X, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
				g.DrawLine(pen, rect.Right - 1, rect.Y, rect.Right - 1, rect.Bottom - 1);
				if (flag)
				{
					pen.Dispose();
				}
			}
			else
			{
				base.PaintAddornments(g, item, style, rect);
			}
		}
    }
}
