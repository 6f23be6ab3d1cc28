/*
 * Paints or skips a cell background depending on the visual style. In Office2003, cells are
 * skipped unless context.w is Janusax.ah or agh or agi is set. With adx.b set, ag and af cells are
 * drawn through Janusa2 and ah cells are skipped.
 */
using System.Drawing;
namespace Janus.Windows.GridEX.Internal
{
	internal class Janusan : Janusz
	{
		internal Janusan(Janusq renderer, Janusae theme) : base(renderer, theme)
		{
		}
		internal override void b(Graphics target, Janusac context, GridEXFormatStyle style, Rectangle cell, bool selected, bool renderingThemeStyle)
		{
			if (adx.adw == VisualStyle.Office2003)
			{
				if (context.w != Janusax.ah && !context.agh && !context.agi)
				{
					return;
				}
			}
			else if (adx.b)
			{
				switch (context.w)
				{
				case Janusax.ah:
					return;
				case Janusax.ag:
					Janusa2.a(target, cell, context.agh, context.agi, true);
					return;
				case Janusax.af:
					Janusa2.b(target, cell, context.agh, context.agi, true);
					return;
				}
			}
			// All other cases fall back to the base painting.
			base.b(target, context, style, cell, selected, renderingThemeStyle);
		}
	}
}
