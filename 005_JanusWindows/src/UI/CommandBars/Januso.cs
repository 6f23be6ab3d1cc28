/*
 * Fills fifteen public Color fields for one VisualStyle, and callers read the fields directly
 * after calling a. Each call first resets every field to Color.Empty. The switch then sets a
 * subset from SystemColors values passed through Janusf.a with a per-style factor. For any style
 * other than Standard, m, n and o are also derived from Control, Highlight and Window. The object
 * can be reused for another style because nothing from the previous call survives the reset.
 */
using System.Drawing;
using Janus.Windows.UI;

namespace Janus.Windows.UI.CommandBars
{
    /// <summary>
    /// Contains the colors of a command bar for a visual style.
    /// </summary>
    internal class Januso
    {
        /// <summary>
        /// Assigns the colors for the given style.
        /// </summary>
        public void a(VisualStyle style)
        {
            // The reset keeps a field set by an earlier style from leaking into this one. A field
            // the chosen branch does not assign stays Color.Empty, and readers must treat Empty as
            // "no color for this style".
            this.ajx = Color.Empty;
            this.b = Color.Empty;
            this.c = Color.Empty;
            this.d = Color.Empty;
            this.e = Color.Empty;
            this.f = Color.Empty;
            this.g = Color.Empty;
            this.h = Color.Empty;
            this.i = Color.Empty;
            this.j = Color.Empty;
            this.k = Color.Empty;
            this.l = Color.Empty;
            this.m = Color.Empty;
            this.n = Color.Empty;
            this.o = Color.Empty;
            // A VisualStyle value not matched here sets none of these fields, but it still reaches
            // the block below because it is not Standard.
            switch (style)
            {
                case VisualStyle.OfficeXP:
                    {
                        this.k = SystemColors.Control;
                        this.i = Janusf.a(SystemColors.Control, SystemColors.Window, 0.15f);
                        this.g = Janusf.a(SystemColors.Control, SystemColors.ControlDarkDark, 0.95f);
                        this.e = Janusf.a(SystemColors.Control, SystemColors.Window, 0.85f);
                        this.ajx = Janusf.a(SystemColors.Control, SystemColors.Window, 0.85f);
                        break;
                    }
                case VisualStyle.Office2003:
                    {
                        this.k = SystemColors.Control;
                        this.l = Janusf.a(SystemColors.Control, SystemColors.Window, 0.2f);
                        this.ajx = Janusf.a(SystemColors.Control, SystemColors.Window, 0.25f);
                        this.b = SystemColors.Control;
                        this.i = Janusf.a(SystemColors.Control, SystemColors.Window, 0.23f);
                        this.e = Janusf.a(SystemColors.Control, SystemColors.Window, 0.15f);
                        this.f = Janusf.a(SystemColors.Control, SystemColors.Window, 0.95f);
                        this.g = Janusf.a(SystemColors.Control, SystemColors.Window, 0.6f);
                        this.h = Janusf.a(SystemColors.Control, SystemColors.ControlDark, 0.94f);
                        break;
                    }
                case VisualStyle.Standard:
                    {
                        this.g = Janusf.a(SystemColors.Control, SystemColors.Window, 0.6f);
                        this.ajx = SystemColors.Control;
                        this.i = SystemColors.Control;
                        this.k = SystemColors.Control;
                        this.e = SystemColors.Control;
                        break;
                    }
            }
            // Standard keeps m, n and o at Color.Empty. Every other style, including values the
            // switch did not match, gets all three.
            if (style != VisualStyle.Standard)
            {
                Color color = Janusf.a(SystemColors.Control, SystemColors.Highlight, 0.1f);
                Color color2 = Janusf.a(color, SystemColors.Window, 0.33f);
                // num is the mean of the R, G and B channels scaled to the 0..1 range. For
                // example, color2 = (240, 240, 240) gives 720 / 3 = 240 and 240 / 255 ≈ 0.941.
                // That passes the 0.85 test, so the factor below is 1 - (0.941 - 0.45) ≈ 0.509. A
                // color2 of (180, 190, 200) gives 190 / 255 ≈ 0.745, which is below 0.85, so m
                // takes color2 unchanged.
                float num = ((float)(color2.R + color2.G + color2.B)) / 3f;
                num /= 255f;
                if (num >= 0.85f)
                {
                    // The factor shrinks as num grows: num = 0.85 gives 0.6 and num = 1.0 gives
                    // 0.55. The result is passed through Janusf.a with Window once more, mirroring
                    // how color2 was built from color.
                    Color color3 = Janusf.a(color, Color.Black, 1f - (num - 0.45f));
                    this.m = Janusf.a(color3, SystemColors.Window, 0.33f);
                }
                else
                {
                    this.m = color2;
                }
                // o is built in two passes: first from Control and Highlight at 0.8, then that
                // result with Window at 0.53. Both lines must stay in this order because the
                // second one reads the first one's result.
                this.o = Janusf.a(SystemColors.Control, SystemColors.Highlight, 0.8f);
                this.o = Janusf.a(this.o, SystemColors.Window, 0.53f);
                this.n = Janusf.a(SystemColors.Highlight, SystemColors.Window, 0.5f);
            }
        }

        #region ***** Campos publicos *****
        public Color ajx;

        public Color b;

        public Color c;

        public Color d;

        public Color e;

        public Color f;

        public Color g;

        public Color h;

        public Color i;

        public Color j;

        public Color k;

        public Color l;

        public Color m;

        public Color n;

        public Color o;
        #endregion
    }
}
