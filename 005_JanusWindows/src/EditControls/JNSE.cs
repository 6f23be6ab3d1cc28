/*
 * Fills five colour fields from a visual style. Each call first resets all five to Color.Empty,
 * then sets dc per style and, for Office2003, also b. Every style other than Standard also gets c,
 * d and e, which are derived from SystemColors.Control, Highlight and Window through
 * DrawingHelper.a.
 */
using Janus.Windows.UI;
using System.Drawing;

namespace Janus.Windows.EditControls
{
    /// <summary>
    /// Colors of DropDownList
    /// </summary>
    internal class JNSE
    {
        public Color dc = Color.Empty;
        public Color b = Color.Empty;
        public Color c = Color.Empty;
        public Color d = Color.Empty;
        public Color e = Color.Empty;

        public void a(Janus.Windows.UI.VisualStyle style)
        {
            dc = Color.Empty;
            b = Color.Empty;
            c = Color.Empty;
            d = Color.Empty;
            e = Color.Empty;
            
            Color highlightTint;
            Color lightTint;
            float brightness;
            float darkenAmount;
            
            // A style matching none of the three cases leaves dc and b empty but still gets c, d
            // and e below.
            switch (style)
            {
                case VisualStyle.OfficeXP:
                    {
                        dc = DrawingHelper.a(SystemColors.Control, SystemColors.Window, 0.85f);
                        break;
                    }
                case VisualStyle.Office2003:
                    {
                        dc = DrawingHelper.a(SystemColors.Control, SystemColors.Window, 0.25f);
                        b = SystemColors.Control;
                        break;
                    }
                case Janus.Windows.UI.VisualStyle.Standard:
                    {
                        dc = SystemColors.Control;
                        break;
                    }
            }
            if (style != Janus.Windows.UI.VisualStyle.Standard)
            {
                highlightTint = DrawingHelper.a(SystemColors.Control, SystemColors.Highlight, 0.1f);
                lightTint = DrawingHelper.a(highlightTint, SystemColors.Window, 0.33f);
                // brightness is the mean of lightTint's R, G and B, scaled to 0 through 1. At 0.85
                // or more, c is rebuilt from highlightTint and black with the weight 1 -
                // (brightness - 0.45). Example: 240, 240, 240 gives about 0.94, so the weight is
                // about 0.51.
                brightness = (float)(lightTint.R + lightTint.G + lightTint.B) / 3f / 255f;
                if (brightness >= 0.85f)
                {
                    darkenAmount = brightness - 0.45f;
                    c = DrawingHelper.a(DrawingHelper.a(highlightTint, Color.Black, 1f - darkenAmount), SystemColors.Window, 0.33f);
                }
                else
                {
                    c = lightTint;
                }
                e = DrawingHelper.a(DrawingHelper.a(SystemColors.Control, SystemColors.Highlight, 0.8f), SystemColors.Window, 0.53f);
                d = DrawingHelper.a(SystemColors.Highlight, SystemColors.Window, 0.5f);
            }
        }
    }
}
