// The Office 2007 renderer's members under the names the progress bar calls: the bar's frame and filled part
// (Draw, with and without the last-row border), its percentage background and the release of its pens and
// theme.
using System.Drawing;

namespace Janus.Windows.UI.Internal
{
	internal partial class Office2007Renderer
	{
		internal void Draw(Graphics g, Rectangle r, bool horz, bool oldStyle, bool pressed, bool drawBorders, bool lastRow)
		{
			a(g, r, horz, oldStyle, pressed, drawBorders, lastRow);
		}

		internal void Draw(Graphics g, Rectangle r, bool horz, bool oldStyle, bool pressed, bool drawBorders)
		{
			a(g, r, horz, oldStyle, pressed, drawBorders);
		}

		internal void DrawBackground(Graphics g, Rectangle r, int percent)
		{
			a(g, r, percent);
		}

		internal void Dispose()
		{
			czs();
		}
	}
}
