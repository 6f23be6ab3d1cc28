using System.Drawing;

namespace Janus.Windows.ExplorerBar
{
	/// <summary>
	/// NormalColors under the name the painting code gives it (declared nowhere in the parts): each member
	/// forwards to the NormalColors member of the same shape.
	/// </summary>
	internal class JNSQ : NormalColors
	{
		internal static bool a(bool checkColorSchema)
		{
			return NormalColors.IsVisualStylesEnabled(checkColorSchema);
		}

		internal Brush a()
		{
			return this.BackgroundBrush;
		}

		internal void un()
		{
			this.ReleaseGDIObjects();
		}

		internal void a(Graphics graphics, Rectangle bounds, Rectangle fillBounds, VisualStyle style)
		{
			this.DrawBackgroundCaption(graphics, bounds, fillBounds, style);
		}

		internal void a(Graphics graphics, Rectangle bounds, Rectangle fillBounds, VisualStyle style, bool highLight, bool pushed)
		{
			this.DrawBackgroundHeader(graphics, bounds, fillBounds, style, highLight, pushed);
		}

		internal void a(Graphics graphics, Rectangle bounds, bool special, VisualStyle style, HeaderRoundCorners roundCorners)
		{
			this.DrawRoundedHeader(graphics, bounds, special, style, roundCorners);
		}

		internal void a(Graphics graphics, Font font, string text, VisualStyle style, bool isNormalGroup, Rectangle boundsText, GroupTextRenderer txtRenderer, bool enabled, bool specialBack)
		{
			this.DrawGroupText(graphics, font, text, style, isNormalGroup, boundsText, txtRenderer, enabled, specialBack);
		}

		internal bool a(Graphics graphics, Rectangle bounds, bool special, bool collapsed, bool hot, bool large)
		{
			return this.DrawItemExpandCollapse(graphics, bounds, special, collapsed, hot, large);
		}
	}
}
