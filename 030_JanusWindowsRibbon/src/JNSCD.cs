/*
 * A separator entry that records its layout rectangle and paints one horizontal line along that
 * rectangle's top edge.
 */
using System.Drawing;
namespace Janus.Windows.Ribbon
{
	///<exclude/>
	internal class JNSCD : JNSI
	{
		public JNSCD()
		{
		}

        
		public override CommandType CommandType
		{
			get
			{
				return CommandType.Separator;
			}
		}
		public override void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int itemHeight)
		{
			me = new Rectangle(left, top, width, itemHeight);
		}
		
		
		public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRect)
		{
			// Uses the rectangle set by ComputeLayout, so layout must run first; ending at Right -
			// 1 keeps the line inside, e.g. left 0 and width 100 end at pixel 99.
			using (Pen pen = new Pen(colorScheme.o))
				g.DrawLine(pen, me.X, me.Top, me.Right - 1, me.Top);
		}
	}
}
