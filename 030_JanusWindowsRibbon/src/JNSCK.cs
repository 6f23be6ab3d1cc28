/*
 * Paints a ribbon label that never takes focus. Paint sets the alignment of the passed-in text
 * renderer by size style, draws the text, then draws any image into ImageR.
 */
using System.Drawing;
using system = System.Drawing;

namespace Janus.Windows.Ribbon
{
	/// <summary>
	/// Represents a label in a ribbon
	/// </summary>
	internal class JNSCK : ButtonItem
	{
		public JNSCK(LabelCommand command, JNSC owner, JNSI layoutItemOwner)
			: base(command, owner, layoutItemOwner)
		{
		}

		#region Public Properties

		public override bool Focusable
		{
			get
			{
				return false;
			}
		}

		public override CommandType CommandType
		{
			get
			{
				return CommandType.Label;
			}
		}
		#endregion

		#region Paint method
		public override void Paint(Graphics g, JNST textRenderer,  JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRect)
		{
			if (HasText)
			{
				Rectangle r = Bounds;

				if (SizeStyle == CommandSizeStyle.Large)
				{
					// Two-row mode is turned on only for large items and cleared again after
					// rendering, so the next item drawn with this renderer starts in single-row
					// mode.
					textRenderer.IsTwoRows = true;
					textRenderer.Alignment = StringAlignment.Near;
					textRenderer.LineAlignment = StringAlignment.Center;

					// Rectangle is a struct, so r is a copy and this 2-pixel downward shift leaves
					// Bounds unchanged.
					r.Y += 2;
				}
				else
				{
					textRenderer.Alignment = StringAlignment.Center;
					textRenderer.LineAlignment = StringAlignment.Near;
				}

				textRenderer.Render(g, Text, r, Command.ForegroundStyle, font, foreColor, colorScheme.ItemCheckedText, Command.IsEnabled);
				textRenderer.IsTwoRows = false;
			}
			if (HasImageContainer)
			{
				// The image is painted after the text, so it covers the text wherever the two
				// overlap.
				JNSBH.Paint(g, Command, Command.GetLargeImageList(Command), Command.GetImageList(Command), ImageR, SizeStyle, UseBitmap);
			}
		}
		#endregion
	}
}
