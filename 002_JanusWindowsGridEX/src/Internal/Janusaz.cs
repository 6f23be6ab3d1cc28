/*
 * Supplies the background and text brushes for one cell kind. In Office2003, the background is a
 * horizontal gradient built from theme colours when adx.b is set, or from the format style
 * otherwise. In other styles, a themed gradient is used only when adx.b is set. Otherwise the base
 * brushes are used.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
namespace Janus.Windows.GridEX.Internal
{
	internal class Janusaz : Janusi
	{
		internal Janusaz(Janusq renderer, Janusae theme) : base(renderer, theme)
		{
		}
		internal override Brush a(Rectangle workingArea, Janusac context, GridEXFormatStyle style, bool selected, bool actAsSelected)
		{
			Color first = Color.Empty;
			Color second = Color.Empty;
			if (adx.adw == VisualStyle.Office2003)
			{
				if (adx.b)
				{
					if (selected)
					{
						first = adx.a().a(Janusc.z);
						second = adx.a().a(Janusc.aa);
					}
					else
					{
						first = adx.a().a(Janusc.w);
						second = adx.a().a(Janusc.x);
					}
				}
				else
				{
					if (selected && actAsSelected)
					{
						// A cell that is selected and acts as selected keeps the base brush
						// instead of the style gradient.
						return base.a(workingArea, context, style, selected, actAsSelected);
					}
					first = style.BackColor;
					second = style.BackColorGradient;
					if (second.IsEmpty)
					{
						// With no gradient colour set, the end colour is derived from the back
						// colour and black with a factor of 0.25.
						second = Janusu.a(first, Color.Black, 0.25f);
					}
				}
				// Growing the area by one pixel on each side keeps the edges of the GDI+ gradient,
				// which tiles beyond its rectangle, from repeating a stripe at the cell border.
				workingArea.Inflate(1, 1);
				LinearGradientBrush linearGradientBrush = new LinearGradientBrush(workingArea, first, second, LinearGradientMode.Horizontal);
				return linearGradientBrush;
			}
			if (adx.b)
			{
				workingArea.Inflate(1, 1);
				if (selected)
				{
					first = adx.a().a(Janusc.z);
					second = adx.a().a(Janusc.aa);
				}
				else
				{
					first = adx.a().a(Janusc.w);
					second = adx.a().a(Janusc.x);
				}
				// An angle of 0 makes this gradient run left to right, the same as the horizontal
				// mode above.
				return new LinearGradientBrush(workingArea, first, second, 0f);
			}
			return base.a(workingArea, context, style, selected, actAsSelected);
		}
		internal override Brush a(GridEXFormatStyle style, bool selected, bool actAsSelected)
		{
			// The text brush follows the selection state only when adx.b is set.
			if (adx.b)
			{
				if (selected)
				{
					return new SolidBrush(adx.a().a(Janusc.ab));
				}
				return new SolidBrush(adx.a().a(Janusc.y));
			}
			return base.a(style, selected, actAsSelected);
		}
	}
}
