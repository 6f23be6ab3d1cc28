// DrawMenuBackground over a popup's side strips, of 005 Internal/JNSCX.cs as the first commit holds it: written
// against a side-strip class (JNST) and a four-argument DrawMenuBackground that no part has; nothing calls it.
// The project leaves this file out of the build.
#if FRAMEWORK3 && THEME
using System.Collections;
using System.Drawing;

namespace Janus.Windows.UI.Internal
{
    internal partial class JNSCX
    {
        /// <summary>
        /// Draws back of the menu.
        /// </summary>
        /// <param name="g">graphics object.</param>
        /// <param name="rect">rectangle where the menu is drawn</param>
        /// <param name="hasSideStrip"></param>
        /// <param name="themed"></param>
        /// <param name="isVertical">draw each strip separately</param>
        /// <param name="this_strips"></param>
        public void DrawMenuBackground(Graphics g, Rectangle rect, bool hasSideStrip, bool themed,
            bool isVertical, ArrayList this_strips)
        {
            if (isVertical)
            {
                Rectangle strip = rect;
                foreach (JNST sideStrip in this_strips)
                {
                    strip.Height = sideStrip.b;
                    DrawMenuBackground(g, strip, hasSideStrip, themed);
                    strip.Y += sideStrip.b;
                }
            }
            else
            {
                DrawMenuBackground(g, rect, hasSideStrip, themed);
            }
        }
    }
}
#endif
