/*
 * Layout entry for one tab of a tab strip. It links to a UITabPage and holds the tab's edge
 * alignment, its row, and its active, last and overlap flags. HitTest checks a point against the
 * tab's square or slanted outline. Draw builds that outline as a path, fills it with a two-colour
 * gradient and draws its border. Both read Bounds, Slanted and OverlapsPrevious, so layout must
 * set these first. Draw takes its alignment as a parameter, while HitTest uses the Alignment
 * field.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Tab;

namespace Janus.Windows.UI.Internal
{
	internal class TabLayoutItem : LayoutItem
	{
		private UITabPage tabPage = null;

		public bool IsActive = false;

		public bool OverlapsPrevious = false;

		private bool drawFullSlant = false;

		private bool slanted = true;

		public bool IsLast = false;

		public TabStripAlignment Alignment = TabStripAlignment.Bottom;

		public int Row = -1;

		public TabLayoutItem()
		{
		}

		public TabLayoutItem(Control ownerControl)
		{
			this.OwnerControl = ownerControl;
		}

		public TabLayoutItem(string text, UITabPage tabPage, TabStripAlignment alignment)
		{
			this.Text = text;
			this.TabPage = tabPage;
			this.Alignment = alignment;
		}

		public UITabPage TabPage
		{
			get
			{
				return this.tabPage;
			}
			set
			{
				this.tabPage = value;
			}
		}

		/// <summary>
		/// When useShape is false, only Bounds is tested. Otherwise the tab is split into a lead
		/// strip at its starting edge and a body rectangle. The body is tested as a plain
		/// rectangle. The lead strip is tested as a rectangle when the tab is not slanted, or
		/// against its diagonal when it is.
		/// </summary>
		public bool HitTest(int x, int y, bool useShape)
		{
			if (useShape)
			{
				Rectangle rectangle = Rectangle.Empty;
				Rectangle rectangle2;
				int height = 0;
				switch (this.Alignment)
				{
				case TabStripAlignment.Top:
				case TabStripAlignment.Bottom:
				{
					// On a horizontal strip a slanted tab's lead strip is as wide as the tab is
					// tall, which gives a 45-degree edge. An unslanted tab uses a fixed 5-pixel
					// strip.
					height = this.Bounds.Height;
					if (!this.Slanted)
					{
						height = 5;
					}
					// useShape is true inside this branch, so this means: not overlapping, or
					// active. An inactive tab that overlaps the previous one puts its lead strip
					// just before Bounds.X, and its body is the whole Bounds.
					if (!this.OverlapsPrevious || (this.IsActive && useShape))
					{
						rectangle2 = new Rectangle(this.Bounds.X, this.Bounds.Y, height, this.Bounds.Height);
						rectangle = new Rectangle(this.Bounds.X + height, this.Bounds.Y, this.Bounds.Width - height, this.Bounds.Height);
					}
					else
					{
						rectangle2 = new Rectangle(this.Bounds.X - height, this.Bounds.Y, height, this.Bounds.Height);
						rectangle = this.Bounds;
					}
					if (!this.Slanted)
					{
						if (rectangle2.Contains(x, y))
						{
							return true;
						}
					}
					else
					{
						if (x >= rectangle2.Left && x <= rectangle2.Right)
						{
							if (this.Alignment == TabStripAlignment.Top)
							{
								// Top: the point is a hit when its offset from the strip's left
								// edge plus its depth below the top is at least the strip height,
								// which drops the top-left triangle. With Bounds (0,0,60,20),
								// point (5,5) gives 10 and misses, and point (15,10) gives 25 and
								// hits.
								if (x - rectangle2.X + (y - this.Bounds.Y) >= rectangle2.Height)
								{
									return true;
								}
							}
							else if (x - rectangle2.X + (this.Bounds.Bottom - y) >= this.Bounds.Height)
							{
								return true;
							}
						}
					}
					break;
				}
				case TabStripAlignment.Left:
				case TabStripAlignment.Right:
				{
					// On a vertical strip the lead strip is as tall as the tab is wide and sits at
					// the tab's top.
					height = this.Bounds.Width;
					if (!this.Slanted)
					{
						height = 5;
					}
					if (!this.OverlapsPrevious || (this.IsActive && useShape))
					{
						rectangle2 = new Rectangle(this.Bounds.X, this.Bounds.Y, this.Bounds.Width, height);
						rectangle = new Rectangle(this.Bounds.X, this.Bounds.Y + height, this.Bounds.Width, this.Bounds.Height - height);
					}
					else
					{
						rectangle2 = new Rectangle(this.Bounds.X, this.Bounds.Y - height, this.Bounds.Width, height);
						rectangle = this.Bounds;
					}
					if (!this.Slanted)
					{
						if (rectangle2.Contains(x, y))
						{
							return true;
						}
					}
					else
					{
						if (y >= rectangle2.Top && y <= rectangle2.Bottom)
						{
							if (this.Alignment == TabStripAlignment.Left)
							{
								// Left: the point's offset below the strip's top plus its offset
								// from the left edge must reach the width, which drops the
								// top-left triangle. Right measures from the right edge instead
								// and drops the top-right triangle.
								if (y - rectangle2.Y + (x - this.Bounds.X) >= this.Bounds.Width)
								{
									return true;
								}
							}
							else if (y - rectangle2.Top + (this.Bounds.Right - x) >= this.Bounds.Width)
							{
								return true;
							}
						}
					}
					break;
				}
				}
				// This is also reached when the lead strip misses, so the body rectangle decides.
				if (rectangle.Contains(x, y))
				{
					return true;
				}
			}
			else
			{
				if (this.Bounds.Contains(x, y))
				{
					return true;
				}
			}
			return false;
		}

		public bool DrawFullSlant
		{
			get
			{
				return this.drawFullSlant;
			}
			set
			{
				this.drawFullSlant = value;
			}
		}

		public bool Slanted
		{
			get
			{
				return this.slanted;
			}
			set
			{
				this.slanted = value;
			}
		}

		// An Office 2003 tab: filled with the style's back colour (the strip's when themed, else the default,
		// when the style has none) or, when hot, with the Office 2003 highlight; outlined in borderColor, else
		// in the theme's page border.
		public void Draw(Graphics graphics, TabStripAlignment alignment, Color borderColor, UIFormatStyle style, Color defaultBackColor, ThemeRenderer theme, bool selected, bool highlighted)
		{
			// A tab with zero or negative width or height draws nothing.
			if (this.Bounds.Width > 0 && this.Bounds.Height > 0)
			{
				// color is the gradient's start and color2 is its end.
				Color color = style.BackColor;
				Color color2;
				if (highlighted && theme != null)
				{
					color = Janust.DefaultMenuHighlightColor;
					color2 = Janust.DefaultMenuHighlightEndColor;
				}
				else
				{
					if (color.IsEmpty)
					{
						if (theme == null)
						{
							color = defaultBackColor;
						}
						else
						{
							color = theme.TabStripBackColor;
						}
					}
					if (highlighted)
					{
						if (style.BackColorGradient.IsEmpty)
						{
							color2 = color;
						}
						else
						{
							color2 = style.BackColorGradient;
						}
					}
					else
					{
						// When the tab is not highlighted, the back colour becomes the gradient's
						// end. The start is computed from it and SystemColors.Window by Janusf.a.
						color2 = color;
						color = Janusf.a(color2, SystemColors.Window, 0.3f);
					}
				}
				Brush brush = null;
				// ownPen holds only a pen created here, so only that pen is disposed at the end.
				// The theme's border pen and SystemPens.ControlDark are used but not disposed.
				Pen ownPen = borderColor.IsEmpty ? null : new Pen(borderColor);
				Pen pen = ownPen;
				if (pen == null)
				{
					pen = theme != null ? theme.GetBorderPen() : SystemPens.ControlDark;
				}
				// The current smoothing mode is saved so it can be restored after the anti-aliased
				// outline is drawn.
				SmoothingMode smoothingMode = graphics.SmoothingMode;
				GraphicsPath graphicsPath = new GraphicsPath();
				Rectangle rectangle = this.Bounds;
				switch (alignment)
				{
				case TabStripAlignment.Top:
				{
					int num;
					// num is where the straight top edge starts, one pixel in from the slant's
					// end. With Bounds (100,0,80,20), slanted and not overlapping, num is 100+20-1
					// = 119. For an overlapping tab it is Left+4, so num is 104.
					if (this.Slanted && (!this.OverlapsPrevious || this.drawFullSlant))
					{
						num = rectangle.Left + rectangle.Height;
					}
					else
					{
						num = rectangle.Left + 5;
					}
					num--;
					if (selected)
					{
						// A selected tab is drawn one pixel taller.
						rectangle.Height = rectangle.Height + 1;
					}
					graphicsPath.AddLine(num, rectangle.Top, rectangle.Right - 3, rectangle.Top);
					graphicsPath.AddLine(rectangle.Right - 3, rectangle.Top, rectangle.Right - 1, rectangle.Top + 2);
					graphicsPath.AddLine(rectangle.Right - 1, rectangle.Top + 2, rectangle.Right - 1, rectangle.Bottom);
					// A full diagonal is drawn when drawFullSlant is set, or when the tab is
					// selected and slanted. In the 119 example it runs down to x = 119-20 = 99. In
					// the overlapping 104 case it reaches x = 84, left of Bounds, matching
					// HitTest's lead strip. Otherwise the side is vertical at num-5 with a short
					// bevel up to num.
					if (this.drawFullSlant || (selected && this.slanted))
					{
						graphicsPath.AddLine(rectangle.Right - 1, rectangle.Bottom, num - rectangle.Height, rectangle.Bottom);
						graphicsPath.AddLine(num - rectangle.Height, rectangle.Bottom - 1, num - 5, rectangle.Top + 3);
						graphicsPath.AddLine(num - 5, rectangle.Top + 3, num, rectangle.Top);
					}
					else
					{
						graphicsPath.AddLine(rectangle.Right - 1, rectangle.Bottom, num - 5, rectangle.Bottom);
						graphicsPath.AddLine(num - 5, rectangle.Bottom, num - 5, rectangle.Top + 3);
						graphicsPath.AddLine(num - 5, rectangle.Top + 3, num, rectangle.Top);
					}
					// The gradient runs top to bottom. In all four cases the start colour lands on
					// the edge named by the alignment: top, bottom, left or right.
					brush = new LinearGradientBrush(graphicsPath.GetBounds(), color, color2, LinearGradientMode.Vertical);
					break;
				}
				case TabStripAlignment.Bottom:
				{
					// Bottom is the Top outline flipped vertically. The rectangle is first moved
					// up one pixel, and num2 is the bottom edge line.
					rectangle.Y = rectangle.Y - 1;
					int num;
					if (this.Slanted && (!this.OverlapsPrevious || this.drawFullSlant))
					{
						num = rectangle.Left + rectangle.Height;
					}
					else
					{
						num = rectangle.Left + 5;
					}
					int num2 = rectangle.Bottom - 1;
					num--;
					if (selected)
					{
						rectangle.Y = rectangle.Y - 1;
						rectangle.Height = rectangle.Height + 1;
					}
					graphicsPath.AddLine(num, num2, rectangle.Right - 3, num2);
					graphicsPath.AddLine(rectangle.Right - 3, num2, rectangle.Right - 1, num2 - 2);
					graphicsPath.AddLine(rectangle.Right - 1, num2 - 2, rectangle.Right - 1, rectangle.Top);
					if (this.drawFullSlant || (selected && this.slanted))
					{
						graphicsPath.AddLine(rectangle.Right - 1, rectangle.Top, num - rectangle.Height, rectangle.Top);
						graphicsPath.AddLine(num - rectangle.Height, rectangle.Top + 1, num - 5, num2 - 3);
						graphicsPath.AddLine(num - 5, num2 - 3, num, num2);
					}
					else
					{
						graphicsPath.AddLine(rectangle.Right - 1, rectangle.Top, num - 5, rectangle.Top);
						graphicsPath.AddLine(num - 5, rectangle.Top, num - 5, num2 - 3);
						graphicsPath.AddLine(num - 5, num2 - 3, num, num2);
					}
					RectangleF bounds = graphicsPath.GetBounds();
					// The gradient bounds grow one pixel upward. An angle of -90 runs the gradient
					// upward, so the start colour is at the bottom.
					bounds.Y = bounds.Y - 1f;
					bounds.Height = bounds.Height + 1f;
					brush = new LinearGradientBrush(bounds, color, color2, -90f);
					graphics.FillPath(brush, graphicsPath);
					break;
				}
				// Left turns the Top outline so the slant runs across the tab's top end. Its
				// length comes from the tab's width, not its height.
				case TabStripAlignment.Left:
				{
					int num;
					if (this.Slanted && (!this.OverlapsPrevious || this.drawFullSlant))
					{
						num = rectangle.Top + rectangle.Width;
					}
					else
					{
						num = rectangle.Top + 5;
					}
					num--;
					if (selected)
					{
						rectangle.Width = rectangle.Width + 1;
					}
					graphicsPath.AddLine(rectangle.Left, num, rectangle.Left, rectangle.Bottom - 3);
					graphicsPath.AddLine(rectangle.Left, rectangle.Bottom - 3, rectangle.Left + 2, rectangle.Bottom - 1);
					graphicsPath.AddLine(rectangle.Left + 2, rectangle.Bottom - 1, rectangle.Right, rectangle.Bottom - 1);
					if (this.drawFullSlant || (selected && this.slanted))
					{
						graphicsPath.AddLine(rectangle.Right, rectangle.Bottom, rectangle.Right, num - rectangle.Width);
						graphicsPath.AddLine(rectangle.Right, num - rectangle.Width, rectangle.Left + 3, num - 5);
						graphicsPath.AddLine(rectangle.Left + 3, num - 5, rectangle.Left, num);
					}
					else
					{
						graphicsPath.AddLine(rectangle.Right, rectangle.Bottom, rectangle.Right, num - 5);
						graphicsPath.AddLine(rectangle.Right, num - 5, rectangle.Left + 3, num - 5);
						graphicsPath.AddLine(rectangle.Left + 3, num - 5, rectangle.Left, num);
					}
					// An angle of 180 runs the gradient right to left. Passing color2 first puts
					// the start colour at the left.
					brush = new LinearGradientBrush(graphicsPath.GetBounds(), color2, color, 180f);
					graphics.FillPath(brush, graphicsPath);
					break;
				}
				case TabStripAlignment.Right:
				{
					// Right is the Left outline mirrored. The rectangle is first moved one pixel
					// left, and num2 is the right edge line.
					rectangle.X = rectangle.X - 1;
					int num2 = rectangle.Right - 1;
					int num;
					if (this.Slanted && (!this.OverlapsPrevious || this.drawFullSlant))
					{
						num = rectangle.Top + rectangle.Width;
					}
					else
					{
						num = rectangle.Top + 5;
					}
					num--;
					if (selected)
					{
						rectangle.X = rectangle.X - 1;
						rectangle.Width = rectangle.Width + 1;
					}
					graphicsPath.AddLine(num2, num, num2, rectangle.Bottom - 3);
					graphicsPath.AddLine(num2, rectangle.Bottom - 3, num2 - 2, rectangle.Bottom - 1);
					graphicsPath.AddLine(num2 - 2, rectangle.Bottom - 1, rectangle.Left, rectangle.Bottom - 1);
					if (this.drawFullSlant || (selected && this.slanted))
					{
						graphicsPath.AddLine(rectangle.Left, rectangle.Bottom, rectangle.Left, num - rectangle.Width);
						graphicsPath.AddLine(rectangle.Left, num - rectangle.Width, num2 - 3, num - 5);
						graphicsPath.AddLine(num2 - 3, num - 5, num2, num);
					}
					else
					{
						graphicsPath.AddLine(rectangle.Left, rectangle.Bottom, rectangle.Left, num - 5);
						graphicsPath.AddLine(rectangle.Left, num - 5, num2 - 3, num - 5);
						graphicsPath.AddLine(num2 - 3, num - 5, num2, num);
					}
					RectangleF bounds = graphicsPath.GetBounds();
					bounds.X = bounds.X - 1f;
					bounds.Width = bounds.Width + 1f;
					// color is passed first here, so with the 180 angle the start colour sits at
					// the right.
					brush = new LinearGradientBrush(bounds, color, color2, 180f);
					graphics.FillPath(brush, graphicsPath);
					break;
				}
				}
				// The outline is drawn anti-aliased over the fill, and then the saved mode is
				// restored. The brush and path made in this call are disposed.
				graphics.FillPath(brush, graphicsPath);
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				graphics.DrawPath(pen, graphicsPath);
				graphics.SmoothingMode = smoothingMode;
				brush.Dispose();
				graphicsPath.Dispose();
				if (ownPen != null)
					ownPen.Dispose();
			}
		}
	}
}
