/*
 * Paints a menu item as either a thin separator line or, when its command supplies text, a
 * captioned heading band. The text comes from a GalleryItem's Text or a SeparatorCommand's Title.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.UI.CommandBars;


namespace Janus.Windows.Ribbon
{
	internal class MenuSeparatorItem : LayoutItem
	{
		private string text;
		private RibbonForegroundStyle foregroundStyle;
		internal bool simpleStyle;

		public MenuSeparatorItem(CommandBase command, ICommandHost owner) : base(command, owner, null)
		{
			if (command is GalleryItem)
			{
				text = ((GalleryItem)command).Text;
				foregroundStyle = ((GalleryItem)command).ForegroundStyle;
				return;
			}
			if (command is SeparatorCommand)
			{
				text = ((SeparatorCommand)command).Title;
				foregroundStyle = ((SeparatorCommand)command).ForegroundStyle;
				return;
			}
			text = global::a.bpk("");
		}

		public string SeparatorText
		{
			get
			{
				return text;
			}
		}

		public override AccessibleRole AccessibleRole
		{
			get
			{
				// The command's own role wins unless it is Default; otherwise captioned items read
				// as static text and plain ones as separators.
				if (Command != null && Command.AccessibleRole != AccessibleRole.Default)
				{
					return Command.AccessibleRole;
				}

				if (text.Length > 0)
				{
					return AccessibleRole.StaticText;
				}

				return AccessibleRole.Separator;
			}
		}

		public int GetHeight(Font font)
		{
			if (text.Length > 0)
			{
				return font.Height + 6;
			}
			return 2;
		}

		public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
		{
			if (text.Length > 0)
			{
				// Example: text measured at 40.6 pixels gives (int)40.6 + 1 + 17 = 58. An untitled
				// item is always 4 wide.
				Width = (int)textRenderer.MeasureText(g, text, foregroundStyle, font, 0, 0).Width + 1;
				Width += 17;
				return;
			}
			Width = 4;
		}

		public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
		{
			areaBounds = new Rectangle(left, top, width, itemHeight);

			// textAreaBounds, which Paint uses as the text area, starts 10 pixels in from the left.
			textAreaBounds = new Rectangle(left + 10, top, width - 10, itemHeight);
		}

		public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
		{
			Pen pen = new Pen(colorScheme.r);
			if (text.Length > 0)
			{
				Rectangle ml = this.areaBounds;
				if (!simpleStyle)
				{
					using (Brush brush = new SolidBrush(colorScheme.s))
					{
						g.FillRectangle(brush, ml);
					}
				}

				{
					// Only Alignment is saved and restored, so LineAlignment stays Center on the
					// shared renderer after this call.
					StringAlignment previousAlignment = textRenderer.Alignment;

					textRenderer.LineAlignment = StringAlignment.Center;

					textRenderer.Alignment = StringAlignment.Near;

					textRenderer.DrawText(g, text, textAreaBounds, foregroundStyle, font, foreColor, colorScheme.en, enableGlowColor: true);

					textRenderer.Alignment = previousAlignment;


					// Only a heading in row 0 gets a line along its bottom edge.
					if (rowIndex == 0)
					{
						g.DrawLine(pen, this.areaBounds.Left, this.areaBounds.Bottom - 1, this.areaBounds.Right - 1, this.areaBounds.Bottom - 1);
					}
				}
				
			}
			else
			{
				if (VisualStyle == VisualStyle.Office2010)
				{
					pen.DashStyle = DashStyle.Dash;
				}
				int left = this.areaBounds.Left;
				// Outside simpleStyle, the line starts SmallImageSize.Width + 16 pixels right of
				// the item's left edge.
				if (!simpleStyle)
				{
					left += Owner.SmallImageSize.Width + 16;
				}

				g.DrawLine(pen, left, this.areaBounds.Top, this.areaBounds.Right - 1, this.areaBounds.Top);
				// simpleStyle pairs the line with a white line one pixel below it.
				if (simpleStyle)
				{
					g.DrawLine(Pens.White, left, this.areaBounds.Top + 1, this.areaBounds.Right - 1, this.areaBounds.Top + 1);
				}
			}
			pen.Dispose();
		}

		public override CommandType CommandType
		{
			get
			{
				return Janus.Windows.Ribbon.CommandType.Separator;
			}
		}
	}
}
