/*
 * Paints Office 2007 style control chrome with GDI+: rectangular borders, edit and drop-down
 * buttons, arrow glyphs, check boxes, radio buttons and a form background. The constructor picks a
 * palette once. It fills the public Color fields from the scheme, or, for the custom scheme, from
 * the brightness of one base color. The drawing methods read those fields each time they paint.
 * State flags are ranked disabled, then pressed, then hot, then normal. Each drawing method
 * creates its own pens and brushes on the caller's Graphics and disposes them before returning.
 * The static Blend helper mixes two colors and supplies every derived shade.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Janus.Windows.Common
{
    public class Office2007ControlRenderer
    {
        /// <summary>
        /// Base color for the custom scheme. Only init and the palette builders below read it, so
        /// changing it after construction has no effect on painting.
        /// </summary>
        private Color customColor;
        private Office2007ColorScheme colorScheme;
        /// <summary>
        /// The resourceColor fields are read only by DrawFormBackground, for its corner gradient,
        /// its translucent ellipse bands and its lower fades.
        /// </summary>
        private Color resourceColor1;
        private Color resourceColor2;
        /// <summary>
        /// The palette fields are public and writable. Every drawing method reads them at paint
        /// time, so assigning one after construction changes the next paint without rebuilding the
        /// renderer.
        /// </summary>
        public Color BorderColor;
        private Color resourceColor3;
        private Color resourceColor4;
        private Color resourceColor5;
        private Color resourceColor6;
        public Color EditButtonColor1;
        public Color EditButtonColor2;
        public Color EditButtonColor3;
        public Color EditButtonColor4;
        public Color EditButtonHot1;
        public Color EditButtonHot2;
        public Color EditButtonHot3;
        public Color EditButtonHot4;
        public Color EditButtonHotInnerBorder;
        public Color EditButtonPressed1;
        public Color EditButtonPressed2;
        public Color EditButtonPressed3;
        public Color EditButtonPressed4;
        public Color EditButtonPressedInnerBorder;
        public Color BorderDisabledColor;
        public Color BorderHotColor;
        public Color BorderPressedColor1;
        public Color BorderPressedColor2;
        public Color BorderRibbonEditColor;
        public Color BackgroundRibbonEditColor;
        public Color CheckBoxBackground;
        public Color CheckBoxInnerColor1;
        public Color CheckBoxInnerColor2;
        public Color CheckBoxInnerBorder1;
        public Color CheckBoxInnerBorder2;
        public Color CheckBoxBorder;
        public Color CheckBoxHotBorder;
        public Color CheckBoxHotBackground;
        public Color CheckBoxHotInnerColor1;
        public Color CheckBoxHotInnerColor2;
        public Color CheckBoxHotInnerBorder1;
        public Color CheckBoxHotInnerBorder2;
        public Color CheckBoxPressedBorder;
        public Color CheckBoxPressedBackground;
        public Color CheckBoxPressedInnerColor1;
        public Color CheckBoxPressedInnerColor2;
        public Color CheckBoxPressedInnerBorder1;
        public Color CheckBoxPressedInnerBorder2;
        public Color CheckBoxDisabledBorder;
        public Color CheckBoxDisabledBackground;
        public Color CheckBoxDisabledInnerColor1;
        public Color CheckBoxDisabledInnerColor2;
        public Color CheckBoxDisabledInnerBorder1;
        public Color CheckBoxDisabledInnerBorder2;
        public Color CheckMarkColor;
        public Color CheckMarkDisabled;
        public Color GlyphColor;
        public Color DisabledGlyphColor;
        public Color DisabledBackgroundColor;
        public Color DisabledForegroundColor;
        public Color ControlColor;
        public Color ControlTextColor;
        public Color DisabledTextColor;
        public Color SelectedBackColor;
        public Color SelectedForeColor;
        public Color SelectedInactiveBackColor;
        public Color SelectedInactiveForeColor;

        /// <summary>
        /// Stores the scheme and base color, then calls init, so every palette field is filled
        /// before any drawing method can be called.
        /// </summary>
        internal Office2007ControlRenderer(Office2007ColorScheme colorScheme, Color customColor)
        {
            this.colorScheme = colorScheme;
            this.customColor = customColor;
            init();
        }

        /// <summary>
        /// Selects the palette builder for the scheme. Black and Silver have their own builders,
        /// and any other value, including Blue, falls to Blue().
        /// </summary>
        private void init()
        {
            switch (colorScheme)
            {
                case Office2007ColorScheme.Custom:
                    // GetBrightness is the HSL lightness, (max + min) / 2 / 255. For example, (40,
                    // 40, 80) gives 120 / 2 / 255 ≈ 0.235, so Custom() runs. (200, 200, 230) gives
                    // ≈ 0.84, so Black3() runs, and anything strictly between 0.25 and 0.75 goes
                    // to Black2().
                    float b = customColor.GetBrightness();
                    if (b <= 0.25F)
                        Custom();
                    else if (b >= 0.75F)
                        Black3();
                    else
                        Black2();
                break;
                case Office2007ColorScheme.Black:
                    Black();
                    break;
                case Office2007ColorScheme.Silver:
                    Silver();
                    break;
                default:
                    Blue();
                break;
            }
        }

        // Black(), Silver() and Blue() stand in 001's Office2007ControlRenderer, the one that is built.

        private void Custom()
        {
            // Palette for dark base colors (brightness ≤ 0.25). Most shades lift the base toward
            // white. The locals hold tints reused below: remainder is a 50% tint, md 25%,
            // indeterminatePressed 10%, gdis 90%, and gdispressed is the untouched base color.
            Color remainder = Blend(customColor, Color.White, 50);
            Color check = remainder;
            Color md = Blend(customColor, Color.White, 25);
            Color indeterminatePressed = Blend(customColor, Color.White, 10);
            Color gdispressed = customColor;
            Color gdis = Blend(customColor, Color.White, 90);

            // Example for base (0, 0, 64) at 35% white: R = 0 + 255*35/100 = 89, G = 89, B =
            // 64*65/100 + 89 = 41 + 89 = 130, giving (89, 89, 130).
            this.BorderColor = Blend(customColor, Color.White, 35);
            this.BorderRibbonEditColor = Blend(customColor, Color.White, 45);
            this.BackgroundRibbonEditColor = Blend(customColor, Color.White, 87);
            this.EditButtonColor1 = Blend(customColor, Color.White, 95);
            this.EditButtonColor2 = Blend(customColor, Color.White, 85);
            this.EditButtonColor3 = Blend(customColor, Color.White, 75);
            this.EditButtonColor4 = Blend(customColor, Color.White, 90);
            // The hot and pressed border and edit-button colors are fixed constants that do not
            // depend on customColor. Black2 and Black3 assign the same values.
            this.BorderHotColor = Color.FromArgb(219, 206, 153);
            this.BorderPressedColor1 = Color.FromArgb(154, 143, 99);
            this.BorderPressedColor2 = Color.FromArgb(177, 165, 114);
            this.EditButtonHot1 = Color.FromArgb(255, 252, 226);
            this.EditButtonHot2 = Color.FromArgb(255, 232, 150);
            this.EditButtonHot3 = Color.FromArgb(255, 217, 117);
            this.EditButtonHot4 = Color.FromArgb(255, 231, 165);
            this.EditButtonHotInnerBorder = Color.FromArgb(224, 255, 255, 255);
            this.EditButtonPressed1 = Color.FromArgb(239, 189, 119);
            this.EditButtonPressed2 = Color.FromArgb(228, 213, 174);
            this.EditButtonPressed3 = Color.FromArgb(255, 168, 56);
            this.EditButtonPressed4 = Color.FromArgb(255, 212, 86);
            this.EditButtonPressedInnerBorder = Color.FromArgb(96, 255, 255, 255);

            // Check-box fills and borders start from remainder, the 50% tint, and pull it further
            // toward light greys. Disabled shades use 85–95% so they land close to white.
            this.CheckBoxInnerColor1 = Blend(remainder, Color.FromArgb(224, 224, 224), 60);
            this.CheckBoxInnerColor2 = Color.White;
            this.CheckBoxInnerBorder1 = Blend(remainder, Color.FromArgb(192, 192, 192), 60);
            this.CheckBoxInnerBorder2 = Color.White;
            this.CheckBoxBorder = check;
            this.CheckBoxBackground = Color.White;
            this.CheckBoxHotBorder = md;
            this.CheckBoxHotInnerBorder1 = Color.FromArgb(250, 211, 114);
            this.CheckBoxHotInnerBorder2 = Color.White;
            this.CheckBoxHotInnerColor1 = Color.FromArgb(252, 227, 170);
            this.CheckBoxHotInnerColor2 = Color.White;
            this.CheckBoxHotBackground = Color.FromArgb(222, 234, 250);
            this.CheckBoxPressedBorder = md;
            this.CheckBoxPressedInnerBorder1 = Color.FromArgb(242, 137, 38);
            this.CheckBoxPressedInnerBorder2 = Color.FromArgb(250, 219, 186);
            this.CheckBoxPressedInnerColor1 = Color.FromArgb(255, 208, 103);
            this.CheckBoxPressedInnerColor2 = Color.White;
            this.CheckBoxPressedBackground = Color.FromArgb(193, 216, 245);
            this.CheckBoxDisabledBackground = Color.White;
            this.CheckBoxDisabledBorder = Blend(remainder, Color.FromArgb(228, 228, 228), 85);
            this.CheckBoxDisabledInnerBorder1 = Blend(remainder, Color.FromArgb(236, 236, 236), 90);
            this.CheckBoxDisabledInnerBorder2 = Blend(remainder, Color.White, 95);
            this.CheckBoxDisabledInnerColor1 = Blend(remainder, Color.White, 90);
            this.CheckBoxDisabledInnerColor2 = Blend(remainder, Color.White, 95);
            // The check mark and the control text share the same 10% tint, so on a dark base both
            // stay close to the base hue.
            this.CheckMarkColor = indeterminatePressed;
            this.CheckMarkDisabled = Blend(remainder, Color.FromArgb(160, 160, 160), 75);
            this.GlyphColor = gdispressed;
            this.DisabledGlyphColor = Blend(remainder, Color.FromArgb(160, 160, 160), 75);
            this.BorderDisabledColor = Color.FromArgb(174, 177, 181);
            this.DisabledBackgroundColor = Color.FromArgb(239, 239, 239);
            this.DisabledForegroundColor = Blend(customColor, Color.FromArgb(144, 144, 144), 75);
            this.DisabledTextColor = Blend(customColor, Color.FromArgb(144, 144, 144), 75);
            this.ControlColor = gdis;
            this.ControlTextColor = indeterminatePressed;
            // Selected text reuses ControlTextColor. Inactive selection reuses the control colors,
            // so an unfocused selection is drawn like ordinary control content.
            this.SelectedBackColor = Blend(customColor, Color.White, 65);
            this.SelectedForeColor = this.ControlTextColor;
            this.SelectedInactiveBackColor = this.ControlColor;
            this.SelectedInactiveForeColor = this.ControlTextColor;


        }

        /// <summary>
        /// Palette for mid-brightness base colors (between 0.25 and 0.75). Here the base color
        /// itself is the border. Darker shades come from blending toward black, and only
        /// backgrounds and edit-button gradients move toward white.
        /// </summary>
        private void Black2()
        {
            Color remainder = customColor;
            // For base (128, 128, 128): check = 128*75/100 + 63 = 159, md = 128*75/100 = 96,
            // pressed = 128*50/100 = 64. These give (159, 159, 159), (96, 96, 96) and (64, 64,
            // 64).
            Color check = Blend(customColor, Color.White, 25);
            Color md = Blend(customColor, Color.Black, 25);
            Color pressed = Blend(customColor, Color.Black, 50);
            Color gdis = Blend(customColor, Color.White, 90);

            this.BorderColor = remainder;
            this.BorderRibbonEditColor = Blend(customColor, Color.White, 10);
            this.BackgroundRibbonEditColor = Blend(customColor, Color.White, 80);
            this.EditButtonColor1 = Blend(customColor, Color.White, 95);
            this.EditButtonColor2 = Blend(customColor, Color.White, 85);
            this.EditButtonColor3 = Blend(customColor, Color.White, 75);
            this.EditButtonColor4 = Blend(customColor, Color.White, 90);
            this.BorderHotColor = Color.FromArgb(219, 206, 153);
            this.BorderPressedColor1 = Color.FromArgb(154, 143, 99);
            this.BorderPressedColor2 = Color.FromArgb(177, 165, 114);
            this.EditButtonHot1 = Color.FromArgb(255, 252, 226);
            this.EditButtonHot2 = Color.FromArgb(255, 232, 150);
            this.EditButtonHot3 = Color.FromArgb(255, 217, 117);
            this.EditButtonHot4 = Color.FromArgb(255, 231, 165);
            this.EditButtonHotInnerBorder = Color.FromArgb(224, 255, 255, 255);
            this.EditButtonPressed1 = Color.FromArgb(239, 189, 119);
            this.EditButtonPressed2 = Color.FromArgb(228, 213, 174);
            this.EditButtonPressed3 = Color.FromArgb(255, 168, 56);
            this.EditButtonPressed4 = Color.FromArgb(255, 212, 86);
            this.EditButtonPressedInnerBorder = Color.FromArgb(96, 255, 255, 255);

            this.CheckBoxInnerColor1 = Blend(remainder, Color.FromArgb(224, 224, 224), 60);
            this.CheckBoxInnerColor2 = Color.White;
            this.CheckBoxInnerBorder1 = Blend(remainder, Color.FromArgb(192, 192, 192), 60);
            this.CheckBoxInnerBorder2 = Color.White;
            this.CheckBoxBorder = check;
            this.CheckBoxBackground = Color.White;
            // Unlike the other two builders, the hot and pressed check-box borders are the raw
            // base color, not a tint.
            this.CheckBoxHotBorder = remainder;
            this.CheckBoxHotInnerBorder1 = Color.FromArgb(250, 211, 114);
            this.CheckBoxHotInnerBorder2 = Color.White;
            this.CheckBoxHotInnerColor1 = Color.FromArgb(252, 227, 170);
            this.CheckBoxHotInnerColor2 = Color.White;
            this.CheckBoxHotBackground = Color.FromArgb(222, 234, 250);
            this.CheckBoxPressedBorder = remainder;
            this.CheckBoxPressedInnerBorder1 = Color.FromArgb(242, 137, 38);
            this.CheckBoxPressedInnerBorder2 = Color.FromArgb(250, 219, 186);
            this.CheckBoxPressedInnerColor1 = Color.FromArgb(255, 208, 103);
            this.CheckBoxPressedInnerColor2 = Color.White;
            this.CheckBoxPressedBackground = Color.FromArgb(193, 216, 245);
            this.CheckBoxDisabledBackground = Color.White;
            this.CheckBoxDisabledBorder = Blend(remainder, Color.FromArgb(228, 228, 228), 85);
            this.CheckBoxDisabledInnerBorder1 = Blend(remainder, Color.FromArgb(236, 236, 236), 90);
            this.CheckBoxDisabledInnerBorder2 = Blend(remainder, Color.White, 95);
            this.CheckBoxDisabledInnerColor1 = Blend(remainder, Color.White, 90);
            this.CheckBoxDisabledInnerColor2 = Blend(remainder, Color.White, 95);
            this.CheckMarkColor = md;
            this.CheckMarkDisabled = Blend(remainder, Color.FromArgb(160, 160, 160), 75);
            // Glyphs and control text use the 50%-darkened shade. The disabled glyph uses the 25%
            // darkened one, so disabled arrows look only a little lighter than enabled ones.
            this.GlyphColor = pressed;
            this.DisabledGlyphColor = md;
            this.BorderDisabledColor = Color.FromArgb(174, 177, 181);
            this.DisabledBackgroundColor = Color.FromArgb(239, 239, 239);
            this.DisabledForegroundColor = Blend(customColor, Color.FromArgb(144, 144, 144), 75);
            this.DisabledTextColor = Blend(customColor, Color.FromArgb(144, 144, 144), 75);
            this.ControlColor = gdis;
            this.ControlTextColor = pressed;
            this.SelectedBackColor = Blend(customColor, Color.White, 65);
            this.SelectedForeColor = this.ControlTextColor;
            this.SelectedInactiveBackColor = this.ControlColor;
            this.SelectedInactiveForeColor = this.ControlTextColor;

        }

        /// <summary>
        /// Palette for light base colors (brightness ≥ 0.75). The border darkens the base so it
        /// stays visible against white. Edit-button gradients use smaller white percentages than
        /// the other builders, because the base is already pale.
        /// </summary>
        private void Black3()
        {
            Color remainder = customColor;
            Color md = Blend(customColor, Color.Black, 35);
            Color pressed = Blend(customColor, Color.Black, 50);
            Color gd = Blend(customColor, Color.White, 75);

            // For base (220, 220, 220), 20% toward black gives 220*80/100 = 176 per channel. The
            // ribbon border and the check-box border both reuse this value.
            this.BorderColor = Blend(customColor, Color.Black, 20);
            this.BorderRibbonEditColor = BorderColor;
            this.BackgroundRibbonEditColor = Blend(customColor, Color.White, 70);
            this.EditButtonColor1 = Blend(customColor, Color.White, 90);
            this.EditButtonColor2 = Blend(customColor, Color.White, 70);
            this.EditButtonColor3 = Blend(customColor, Color.White, 40);
            this.EditButtonColor4 = Blend(customColor, Color.White, 70);
            this.BorderHotColor = Color.FromArgb(219, 206, 153);
            this.BorderPressedColor1 = Color.FromArgb(154, 143, 99);
            this.BorderPressedColor2 = Color.FromArgb(177, 165, 114);
            this.EditButtonHot1 = Color.FromArgb(255, 252, 226);
            this.EditButtonHot2 = Color.FromArgb(255, 232, 150);
            this.EditButtonHot3 = Color.FromArgb(255, 217, 117);
            this.EditButtonHot4 = Color.FromArgb(255, 231, 165);
            this.EditButtonHotInnerBorder = Color.FromArgb(224, 255, 255, 255);
            this.EditButtonPressed1 = Color.FromArgb(239, 189, 119);
            this.EditButtonPressed2 = Color.FromArgb(228, 213, 174);
            this.EditButtonPressed3 = Color.FromArgb(255, 168, 56);
            this.EditButtonPressed4 = Color.FromArgb(255, 212, 86);
            this.EditButtonPressedInnerBorder = Color.FromArgb(96, 255, 255, 255);

            this.CheckBoxInnerColor1 = Blend(remainder, Color.FromArgb(224, 224, 224), 60);
            this.CheckBoxInnerColor2 = Color.White;
            this.CheckBoxInnerBorder1 = Blend(remainder, Color.FromArgb(192, 192, 192), 60);
            this.CheckBoxInnerBorder2 = Color.White;
            this.CheckBoxBorder = BorderColor;
            this.CheckBoxBackground = Color.White;
            this.CheckBoxHotBorder = md;
            this.CheckBoxHotInnerBorder1 = Color.FromArgb(250, 211, 114);
            this.CheckBoxHotInnerBorder2 = Color.White;
            this.CheckBoxHotInnerColor1 = Color.FromArgb(252, 227, 170);
            this.CheckBoxHotInnerColor2 = Color.White;
            this.CheckBoxHotBackground = Color.FromArgb(222, 234, 250);
            this.CheckBoxPressedBorder = md;
            this.CheckBoxPressedInnerBorder1 = Color.FromArgb(242, 137, 38);
            this.CheckBoxPressedInnerBorder2 = Color.FromArgb(250, 219, 186);
            this.CheckBoxPressedInnerColor1 = Color.FromArgb(255, 208, 103);
            this.CheckBoxPressedInnerColor2 = Color.White;
            this.CheckBoxPressedBackground = Color.FromArgb(193, 216, 245);
            this.CheckBoxDisabledBackground = Color.White;
            this.CheckBoxDisabledBorder = Blend(remainder, Color.FromArgb(228, 228, 228), 85);
            this.CheckBoxDisabledInnerBorder1 = Blend(remainder, Color.FromArgb(236, 236, 236), 90);
            this.CheckBoxDisabledInnerBorder2 = Blend(remainder, Color.White, 95);
            this.CheckBoxDisabledInnerColor1 = Blend(remainder, Color.White, 90);
            this.CheckBoxDisabledInnerColor2 = Blend(remainder, Color.White, 95);
            this.CheckMarkColor = md;
            this.CheckMarkDisabled = Blend(remainder, Color.FromArgb(160, 160, 160), 75);
            this.GlyphColor = pressed;
            this.DisabledGlyphColor = md;
            this.BorderDisabledColor = Color.FromArgb(174, 177, 181);
            this.DisabledBackgroundColor = Color.FromArgb(239, 239, 239);
            this.DisabledForegroundColor = Blend(customColor, Color.FromArgb(144, 144, 144), 75);
            this.DisabledTextColor = Blend(customColor, Color.FromArgb(144, 144, 144), 75);
            this.ControlColor = gd;
            this.ControlTextColor = pressed;
            this.SelectedBackColor = Blend(customColor, Color.White, 55);
            // Selected text is fixed black here, since a light SelectedBackColor (55% tint) would
            // not contrast with the darkened ControlTextColor used elsewhere.
            this.SelectedForeColor = Color.Black;
            this.SelectedInactiveBackColor = this.ControlColor;
            this.SelectedInactiveForeColor = this.ControlTextColor;

        }

        /// <summary>
        /// Mixes source toward destination by percent (0 gives source, 100 gives destination),
        /// channel by channel with integer arithmetic. Also used by PaintCheckBox for indeterminate
        /// shades.
        /// </summary>
        internal static Color Blend(Color source, Color destination, int percent)
        {
            // Only the upper bound is clamped. Values above 100 act as 100, giving the destination
            // color.
            if (percent > 100)
                percent = 100;

            // Each term truncates separately. For source (200, 100, 0), destination white and
            // percent 25: red = 200*75/100 + 255*25/100 = 150 + 63 = 213, green = 75 + 63 = 138,
            // blue = 0 + 63 = 63.
            int red = (source.R * (100 - percent) / 100) + (destination.R * percent / 100);
            int green = (source.G * (100 - percent) / 100) + (destination.G * percent / 100);
            int blue = (source.B * (100 - percent) / 100) + (destination.B * percent / 100);

            if (red > 255)
                red = 255;

            if (green > 255)
                green = 255;

            if (blue > 255)
                blue = 255;

            // The three-argument FromArgb yields an opaque color, so any alpha in source or
            // destination is dropped.
            return Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// Picks one border style by priority: disabled wins over pressed, pressed over hot. Only
        /// the normal state distinguishes ribbon controls, which use BorderRibbonEditColor instead
        /// of BorderColor.
        /// </summary>
        public void DrawBorder(Graphics g, Rectangle r,
            bool hot, bool pressed, bool disabled, bool isRibbonControl)
        {
            if (disabled)
                DrawBorderDisabled(g, r);
            else if (pressed)
                DrawBorderPressed(g, r);
            else if (hot)
                DrawBorderHot(g, r);
            else
            {
                Pen pen;
                if (isRibbonControl)
                    pen = new Pen(this.BorderRibbonEditColor);
                else
                    pen = new Pen(this.BorderColor);
                // Five points trace a closed one-pixel outline. Right - 1 and Bottom - 1 keep the
                // lines on the last pixel row and column inside r, because Right and Bottom are
                // exclusive.
                g.DrawLines(pen, new Point[] 
                {   new Point(r.X , r.Y),
                    new Point(r.Right - 1 , r.Y),
                    new Point(r.Right - 1 , r.Bottom -1),
                    new Point(r.X , r.Bottom -1), 
                    new Point(r.X , r.Y)});
                pen.Dispose();
            }
        }

        /// <summary>
        /// Same outline as the normal border, in BorderDisabledColor. Unlike the hot and pressed
        /// variants, it has no early return for zero width or height.
        /// </summary>
        public void DrawBorderDisabled(Graphics g, Rectangle r)
        {
            Pen pen = new Pen(this.BorderDisabledColor);
            g.DrawLines(pen, new Point[] 
                {   new Point(r.X , r.Y),
                    new Point(r.Right - 1 , r.Y),
                    new Point(r.Right - 1 , r.Bottom -1),
                    new Point(r.X , r.Bottom -1), 
                    new Point(r.X , r.Y)});
            pen.Dispose();
        }

        public void DrawBorderHot(Graphics g, Rectangle r)
        {
            // A zero-sized rectangle returns before any pen is created or any line is drawn.
            if (r.Width == 0 || r.Height == 0)
                return;

            Pen pen = new Pen(this.BorderHotColor);

            g.DrawLines(pen, new Point[] 
                {   new Point(r.X , r.Y),
                    new Point(r.Right -1 , r.Y),
                    new Point(r.Right -1 , r.Bottom -1),
                    new Point(r.X , r.Bottom -1), 
                    new Point(r.X , r.Y)});
            pen.Dispose();
        }

        /// <summary>
        /// Draws a downward triangle as stacked one-pixel rows, each 2 pixels narrower and 1 pixel
        /// further right than the row above, so the shape is centred. With smooth set, a white row
        /// is drawn just below each coloured row. The next, narrower coloured row covers its
        /// middle, leaving white flanks and a white line under the tip.
        /// </summary>
        private void DrawDropDownArrow(Graphics g, Rectangle r, bool smooth, Color color)
        {
            // For a 16-pixel-wide rectangle: halfWidth = 4, w = 7, x = r.X + (16 - 7) / 2 = r.X +
            // 4. Rows are 7, 5, 3 and 1 pixels wide, vertically centred by (r.Height - 4) / 2.
            // Widths under 4 give halfWidth 0, and nothing is drawn.
            int halfWidth = r.Width / 4;
            int w = halfWidth * 2 - 1;
            int x = r.X + (r.Width - w) / 2;
            int y = r.Y + (r.Height - halfWidth) / 2;

            Brush brush = new SolidBrush(color);
            Brush brushSmooth = null;
            if (smooth)
                brushSmooth = new SolidBrush(Color.White);

            for (int i = 0; i < halfWidth; i++)
            {
                g.FillRectangle(brush, x, y, w, 1);
                y++;
                if (smooth)
                    g.FillRectangle(brushSmooth, x, y, w, 1);

                x++;
                w -= 2;
            }

            // Dispose the brushes.
            brush.Dispose();
            if (smooth)
                brushSmooth.Dispose();
        }

        /// <summary>
        /// Mirror of DrawDropDownArrow. The starting y is moved to the bottom row of the centred
        /// band, and y decreases, so the widest row sits at the bottom and the white highlight rows
        /// fall above each coloured row.
        /// </summary>
        private void DrawDropDownArrowUp(Graphics g, Rectangle r, bool smooth, Color color)
        {
            int halfWidth = r.Width / 4;
            int w = halfWidth * 2 - 1;
            int x = r.X + (r.Width - w) / 2;
            int y = r.Y + (r.Height - halfWidth) / 2 + halfWidth - 1;

            Brush brush = new SolidBrush(color);
            Brush brushSmooth = null;
            if (smooth)
                brushSmooth = new SolidBrush(Color.White);

            for (int i = 0; i < halfWidth; i++)
            {
                g.FillRectangle(brush, x, y, w, 1);
                y--;
                if (smooth)
                    g.FillRectangle(brushSmooth, x, y, w, 1);

                x++;
                w -= 2;
            }

            // Dispose the brushes.
            brush.Dispose();
            if (smooth)
                brushSmooth.Dispose();
        }

        /// <summary>
        /// The outline is stroked with a pen built from a vertical gradient brush, so the top edge
        /// takes BorderPressedColor1 and the bottom edge takes BorderPressedColor2.
        /// </summary>
        public void DrawBorderPressed(Graphics g, Rectangle r)
        {
            if (r.Width == 0 || r.Height == 0)
                return;

            // The brush rectangle is one pixel taller at each end than r, so the top and bottom
            // lines sit just inside the gradient's end points.
            LinearGradientBrush border = new LinearGradientBrush(
                Rectangle.Inflate(r, 0, 1),
                this.BorderPressedColor1,
                this.BorderPressedColor2,
                LinearGradientMode.Vertical);
            Pen pen = new Pen(border);
            g.DrawLines(pen, new Point[] 
                {   new Point(r.X , r.Y),
                    new Point(r.Right - 1 , r.Y),
                    new Point(r.Right - 1 , r.Bottom -1),
                    new Point(r.X , r.Bottom -1), 
                    new Point(r.X , r.Y)});
            border.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Paints the button background first and then the arrow, so the glyph lands on top.
        /// Direction 1 makes it a downward arrow.
        /// </summary>
        public void DrawDropDownButton(Graphics g, Rectangle r,
            bool hot, bool pressed, bool disabled)
        {
            if (r.Width == 0 || r.Height == 0)
                return;

            DrawEditButtonBackground(g, r, hot, pressed, disabled);

            DrawButtonArrow(g, r, 1, hot, pressed, disabled);
        }

        /// <summary>
        /// Any positive direction draws a downward arrow. Zero or a negative value draws an upward
        /// arrow. Both use the white highlight and take the disabled glyph color when disabled.
        /// </summary>
        public void DrawButtonArrow(Graphics g, Rectangle r,
            int direction, bool hot, bool pressed, bool disabled)
        {
            if (r.Width == 0 || r.Height == 0)
                return;

            if (direction > 0)
                if (disabled)
                    DrawDropDownArrow(g, r, true, this.DisabledGlyphColor);
                else
                    DrawDropDownArrow(g, r, true, this.GlyphColor);

            else
                if (disabled)
                    DrawDropDownArrowUp(g, r, true, this.DisabledGlyphColor);
                else
                    DrawDropDownArrowUp(g, r, true, this.GlyphColor);
        }

        /// <summary>
        /// r is a copy, so shrinking it does not affect the caller. For example, (0, 0, 20, 16)
        /// becomes (0, 1, 19, 14): one column off the right and one row off the top and bottom.
        /// </summary>
        public void DrawEditButtonDisabled(Graphics g, Rectangle r)
        {
            SolidBrush b = new SolidBrush(this.DisabledBackgroundColor);
            r.Width -= 1;
            r.Inflate(0, -1);
            
            g.FillRectangle(b, r);
            b.Dispose();

        }

        /// <summary>
        /// Same priority as DrawBorder: disabled, then pressed, then hot, then normal. A zero-sized
        /// rectangle draws nothing.
        /// </summary>
        public void DrawEditButtonBackground(Graphics g, Rectangle r,
            bool hot, bool pressed, bool disabled)
        {
            if (r.Width == 0 || r.Height == 0)
                return;

            if (disabled)
                DrawEditButtonDisabled(g, r);
            else if (pressed)
                DrawEditButtonPressed(g, r);
            else if (hot)
                DrawEditButtonHot(g, r);
            else
                DrawEditButtonNormal(g, r);
        }

        /// <summary>
        /// Splits r at its vertical midpoint. An odd height gives the extra row to the top half.
        /// GetBottomRectangle uses the same midpoint, so the two halves meet with no gap or
        /// overlap.
        /// </summary>
        private Rectangle GetTopRectangle(Rectangle r)
        {
            // For r.Y = 0 and height 21: mid = 21 / 2 = 10, the odd height raises it to 11, so the
            // top is rows 0–10 and the bottom rows 11–20. For height 20, mid stays 10 and each
            // half gets 10 rows.
            int mid = (r.Y + r.Bottom) / 2;
            if ((r.Height % 2) != 0)
                mid++;
            return Rectangle.FromLTRB(r.X, r.Y, r.Right, mid);
        }

        private Rectangle GetBottomRectangle(Rectangle r)
        {
            int mid = (r.Y + r.Bottom) / 2;
            if ((r.Height % 2) != 0)
                mid++;
            return Rectangle.FromLTRB(r.X, mid, r.Right, r.Bottom);
        }

        /// <summary>
        /// The two coincident positions at 0.48 create a hard step. The top 48% fades
        /// EditButtonColor1 to EditButtonColor2, then the rest jumps to EditButtonColor3 and fades
        /// to EditButtonColor4. The two white colors passed to the constructor are replaced by the
        /// interpolation colors.
        /// </summary>
        private void DrawEditButtonNormal(Graphics g, Rectangle r)
        {
            LinearGradientBrush linearBrush = new LinearGradientBrush(Rectangle.Inflate(r, 0, 1), Color.White, Color.White, LinearGradientMode.Vertical);
            ColorBlend blend = new ColorBlend();
            blend.Colors = new Color[] { this.EditButtonColor1, this.EditButtonColor2, this.EditButtonColor3, this.EditButtonColor4 };
            blend.Positions = new float[] { 0f, 0.48F, 0.48f, 1f };
            linearBrush.InterpolationColors = blend;

            g.FillRectangle(linearBrush, r);
            linearBrush.Dispose();
        }

        /// <summary>
        /// Two separate vertical gradients fill the top and bottom halves (Hot1 to Hot2, then Hot3
        /// to Hot4), and a translucent white inner border goes on top.
        /// </summary>
        private void DrawEditButtonHot(Graphics g, Rectangle r)
        {
            Rectangle r2 = r;

            Rectangle topRect = this.GetTopRectangle(r2);
            // Each brush rectangle starts one row above the area it fills, so the filled rows
            // begin just past the brush's first color.
            Rectangle topRectEx = Rectangle.FromLTRB(topRect.X, topRect.Y - 1, topRect.Right, topRect.Bottom);
            LinearGradientBrush linearBrush =
                new LinearGradientBrush(topRectEx, this.EditButtonHot1, this.EditButtonHot2, LinearGradientMode.Vertical);
            g.FillRectangle(linearBrush, topRect);
            linearBrush.Dispose();

            Rectangle bottomRect = this.GetBottomRectangle(r2);
            Rectangle bottomRectEx = Rectangle.FromLTRB(bottomRect.X, bottomRect.Y - 1, bottomRect.Right, bottomRect.Bottom);
            linearBrush =
                new LinearGradientBrush(bottomRectEx, this.EditButtonHot3, this.EditButtonHot4, LinearGradientMode.Vertical);
            g.FillRectangle(linearBrush, bottomRect);
            linearBrush.Dispose();

            Pen pen = new Pen(this.EditButtonHotInnerBorder);
            // DrawRectangle covers width + 1 and height + 1 pixels, so shrinking by one keeps the
            // inner border on r's last column and row rather than outside it.
            r2.Width -= 1;
            r2.Height -= 1;
            g.DrawRectangle(pen, r2);
            pen.Dispose();
        }

        private void DrawEditButtonPressed(Graphics g, Rectangle r)
        {
            Rectangle r2 = r;

            Rectangle topRect = this.GetTopRectangle(r2);
            Rectangle topRectEx = Rectangle.FromLTRB(topRect.X, topRect.Y - 1, topRect.Right, topRect.Bottom);
            LinearGradientBrush linearBrush =
                new LinearGradientBrush(topRectEx, this.EditButtonPressed1, this.EditButtonPressed2, LinearGradientMode.Vertical);
            // SetSigmaBellShape(0.5) puts the end color in the middle of the brush and returns to
            // the start color at both edges. The top half therefore peaks at EditButtonPressed2
            // halfway down.
            linearBrush.SetSigmaBellShape(0.5F);
            g.FillRectangle(linearBrush, topRect);
            linearBrush.Dispose();

            Rectangle bottomRect = this.GetBottomRectangle(r2);
            Rectangle bottomRectEx = Rectangle.FromLTRB(bottomRect.X, bottomRect.Y - 1, bottomRect.Right, bottomRect.Bottom);
            linearBrush = new LinearGradientBrush(bottomRectEx, this.EditButtonPressed3, this.EditButtonPressed4, LinearGradientMode.Vertical);
            g.FillRectangle(linearBrush, bottomRect);
            linearBrush.Dispose();

            Pen pen = new Pen(this.EditButtonPressedInnerBorder);
            r2.Width -= 1;
            r2.Height -= 1;
            g.DrawRectangle(pen, r2);
            pen.Dispose();

            // The size is restored after the border so the shading strips span the full width of
            // r.
            r2.Width += 1;
            r2.Height += 1;
            // The three fills are black at alpha 24 and stack. The first row receives three layers
            // and the second row one, which darkens the top edge more than the row beneath it.
            SolidBrush layerBrush = new SolidBrush(Color.FromArgb(24, Color.Black));
            g.FillRectangle(layerBrush, new Rectangle(r2.X, r2.Y, r2.Width, 2));
            g.FillRectangle(layerBrush, new Rectangle(r2.X, r2.Y, r2.Width, 1));
            g.FillRectangle(layerBrush, new Rectangle(r2.X, r2.Y, r2.Width, 1));
            layerBrush.Dispose();
        }

        /// <summary>
        /// Paints the box in layers: a solid background over rect, a diagonal gradient over rect
        /// inset by 2, a gradient inner border around that, and the outer border on rect. For
        /// Checked, a check mark goes last. Indeterminate is shown only through colors derived from
        /// CheckBoxPressedBorder, and no glyph is drawn for it.
        /// </summary>
        public void PaintCheckBox(Graphics g, Rectangle rect, CheckState checkState, bool hot, bool pressed, bool disabled)
        {
            Rectangle outerRect, innerRect;
            Brush backgroundBrush = null;
            outerRect = Rectangle.Inflate(rect, -2, -2);

            Color outer1, inner1, inner2, checkColor;
            bool isIndeterminate = false;
            LinearGradientBrush gradientBrush = null;
            // Only the disabled, hot and normal branches set isIndeterminate. The flag affects
            // nothing except the blend of the inner-border gradient.
            if (disabled)
            {
                backgroundBrush = new SolidBrush(this.CheckBoxDisabledBackground);
                outer1 = this.CheckBoxDisabledBorder;
                if (checkState == CheckState.Indeterminate)
                {
                    isIndeterminate = true;
                    // Disabled indeterminate shades mix the pressed border with the disabled inner
                    // borders at 75%, so they keep a trace of the accent hue but stay pale.
                    inner1 = Blend(this.CheckBoxPressedBorder, this.CheckBoxDisabledInnerBorder2, 75);
                    inner2 = Blend(this.CheckBoxPressedBorder, this.CheckBoxDisabledInnerBorder1, 75);
                    gradientBrush = new LinearGradientBrush(Rectangle.Inflate(outerRect, 1, 1), Blend(this.CheckBoxPressedBorder, Color.White, 80), Blend(this.CheckBoxPressedBorder, Color.White, 50), LinearGradientMode.ForwardDiagonal);
                }
                else
                {
                    inner1 = this.CheckBoxDisabledInnerBorder1;
                    inner2 = this.CheckBoxDisabledInnerBorder2;
                    gradientBrush = new LinearGradientBrush(Rectangle.Inflate(outerRect, 1, 1), this.CheckBoxDisabledInnerColor1, this.CheckBoxDisabledInnerColor2, LinearGradientMode.ForwardDiagonal);
                }
                checkColor = this.CheckMarkDisabled;
            }
            else if (pressed)
            {
                backgroundBrush = new SolidBrush(this.CheckBoxPressedBackground);
                gradientBrush = new LinearGradientBrush(Rectangle.Inflate(outerRect, 1, 1), this.CheckBoxPressedInnerColor1, this.CheckBoxPressedInnerColor2, LinearGradientMode.ForwardDiagonal);
                outer1 = this.CheckBoxPressedBorder;
                gradientBrush.Dispose();
                if (checkState == CheckState.Indeterminate)
                {
                    inner1 = Blend(this.CheckBoxPressedBorder, Color.Black, 50);
                    inner2 = this.CheckBoxPressedBorder;
                    // Blend with percent 0 returns the source unchanged. The gradient therefore
                    // runs from CheckBoxPressedBorder itself to a 40% white tint of it.
                    gradientBrush = new LinearGradientBrush(Rectangle.Inflate(outerRect, 1, 1), Blend(this.CheckBoxPressedBorder, Color.White, 0), Blend(this.CheckBoxPressedBorder, Color.White, 40), LinearGradientMode.ForwardDiagonal);
                }
                else
                {
                    inner1 = this.CheckBoxPressedInnerBorder1;
                    inner2 = this.CheckBoxPressedInnerBorder2;
                    gradientBrush = new LinearGradientBrush(Rectangle.Inflate(outerRect, 1, 1), this.CheckBoxPressedInnerColor1, this.CheckBoxPressedInnerColor2, LinearGradientMode.ForwardDiagonal);
                }
                checkColor = this.CheckMarkColor;
            }
            else if (hot)
            {
                backgroundBrush = new SolidBrush(this.CheckBoxHotBackground);
                outer1 = this.CheckBoxHotBorder;
                if (checkState == CheckState.Indeterminate)
                {
                    isIndeterminate = true;
                    inner1 = this.CheckBoxPressedBorder;
                    inner2 = Blend(this.CheckBoxPressedBorder, Color.Black, 50);
                    gradientBrush = new LinearGradientBrush(Rectangle.Inflate(outerRect, 1, 1), Blend(this.CheckBoxPressedBorder, Color.White, 60), Blend(this.CheckBoxPressedBorder, Color.White, 20), LinearGradientMode.ForwardDiagonal);
                }
                else
                {
                    inner1 = this.CheckBoxHotInnerBorder1;
                    inner2 = this.CheckBoxHotInnerBorder2;
                    gradientBrush = new LinearGradientBrush(Rectangle.Inflate(outerRect, 1, 1), this.CheckBoxHotInnerColor1, this.CheckBoxHotInnerColor2, LinearGradientMode.ForwardDiagonal);
                    
                }
                checkColor = this.CheckMarkColor;
            }
            else
            {
                backgroundBrush = new SolidBrush(this.CheckBoxBackground);
                outer1 = this.CheckBoxBorder;
                if (checkState == CheckState.Indeterminate)
                {
                    isIndeterminate = true;
                    inner1 = this.CheckBoxPressedBorder;
                    inner2 = Blend(this.CheckBoxPressedBorder, Color.Black, 50);
                    gradientBrush = new LinearGradientBrush(Rectangle.Inflate(outerRect, 1, 1), Blend(this.CheckBoxPressedBorder, Color.White, 40), Blend(this.CheckBoxPressedBorder, Color.White, 0), LinearGradientMode.ForwardDiagonal);
                }
                else
                {
                    gradientBrush = new LinearGradientBrush(Rectangle.Inflate(outerRect, 1, 1), this.CheckBoxInnerColor1, this.CheckBoxInnerColor2, LinearGradientMode.ForwardDiagonal);
                    inner1 = this.CheckBoxInnerBorder1;
                    inner2 = this.CheckBoxInnerBorder2;
                }
                checkColor = this.CheckMarkColor;
            }

            //filling the gradient
            Blend blend = new Blend(4);
            // The first 30% of the diagonal keeps the start color, then the gradient moves to 90%
            // of the end color by 60%, and reaches it at the corner.
            blend.Positions = new float[] { 0F, 0.3F, 0.6F, 1F };
            blend.Factors = new float[] { 0F, 0F, 0.9F, 1F };
            gradientBrush.Blend = blend;

            // The background covers the whole rect. The gradient then covers only the inset area,
            // leaving a 2-pixel frame of background for the borders drawn next.
            g.FillRectangle(backgroundBrush, rect);
            g.FillRectangle(gradientBrush, outerRect);
            gradientBrush.Dispose();
            backgroundBrush.Dispose();

            //the border of gradient
            outerRect.Width -= 1;
            // Shrinking by one makes DrawRectangle's inclusive outline trace the edge of the
            // filled inset area instead of one pixel past it.
            outerRect.Height -= 1;
            gradientBrush = new LinearGradientBrush(Rectangle.Inflate(outerRect, 1, 1), inner1, inner2, LinearGradientMode.ForwardDiagonal);

            blend = new Blend(3);
            // The indeterminate blend moves to 70% of the second color by 0.3 of the way. The
            // normal blend reaches only 30% by 0.7, so the inner border stays close to inner1 for
            // longer.
            if (isIndeterminate)
            {
                blend.Positions = new float[] { 0F, 0.3F, 1F };
                blend.Factors = new float[] { 0F, 0.7F, 1F };
            }
            else
            {
                blend.Positions = new float[] { 0F, 0.7F, 1F };
                blend.Factors = new float[] { 0F, 0.3F, 1F };
            }
            gradientBrush.Blend = blend;
            Pen pen = new Pen(gradientBrush);
            g.DrawRectangle(pen, outerRect);
            pen.Dispose();
            gradientBrush.Dispose();

            //the border of the checkbox
            pen = new Pen(outer1);
            // The outer border is drawn on the full rect, shrunk by one for the same
            // inclusive-outline reason.
            outerRect = rect;
            outerRect.Width -= 1;
            outerRect.Height -= 1;
            g.DrawRectangle(pen, outerRect);
            pen.Dispose();

            if (checkState == CheckState.Checked)
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // The check mark uses a fixed 9×9 box offset (2, 1) from rect's corner, so its
                // size does not follow the rectangle passed in.
                innerRect = new Rectangle(rect.X + 2, rect.Y + 1, 9, 9);
                DrawCheck(g, innerRect, checkColor);
                pen.Dispose();
                g.SmoothingMode = SmoothingMode.None;
            }
        }

        private void DrawCheck(Graphics g, Rectangle rect, Color color)
        {
            // A 3-pixel white stroke is laid under a 2-pixel coloured stroke on the same two
            // segments, leaving a thin white halo around the mark. The second segment starts one
            // row above the first one's end so the strokes join.
            Pen pen = new Pen(Color.White, 3);
            g.DrawLine(pen, rect.X + 1, rect.Y + 5, rect.X + 4, rect.Y + 9);
            g.DrawLine(pen, rect.X + 4, rect.Y + 8, rect.X + 7, rect.Y + 1);

            pen.Dispose();

            pen = new Pen(color, 2);
            g.DrawLine(pen, rect.X + 1, rect.Y + 5, rect.X + 4, rect.Y + 9);
            g.DrawLine(pen, rect.X + 4, rect.Y + 8, rect.X + 7, rect.Y + 1);

            pen.Dispose();
        }

        /// <summary>
        /// Builds the background from fixed-size shapes anchored to a 465×160 top-left area, large
        /// offset ellipses and vertical gradients. It saves SmoothingMode first and restores it at
        /// the end, so the caller's setting survives.
        /// </summary>
        public void DrawFormBackground(Graphics g, Rectangle r)
        {
            if (r.Width == 0 || r.Height == 0)
                return;

            SmoothingMode sm = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            //ellipse on top
            Rectangle ell = new Rectangle(0, 0, 500, 250);
            // The brush spans 500×250 at a 315-degree angle, but only the 465×160 area clipped to
            // r, grown by one pixel, is filled. This area is anchored at (0, 0), not at r's
            // location.
            LinearGradientBrush lb = new LinearGradientBrush(ell, this.resourceColor1, this.resourceColor2, 315F);
            ell = new Rectangle(0, 0, 465, 160);
            Rectangle ell2 = Rectangle.Intersect(r, ell);
            ell2.Inflate(1, 1);
            g.FillRectangle(lb, ell2);
            lb.Dispose();

            //the left and right
            GraphicsPath ellPath = new GraphicsPath();
            // Three 2000×1000 ellipses are shifted left and up from r's corner, so only their left
            // arcs cross a normal-sized form.
            Rectangle ellipse1 = new Rectangle(r.X - 230, r.Y - 25, 2000, 1000);
            Rectangle ellipse2 = new Rectangle(r.X - 330, r.Y, 2000, 1000);
            Rectangle ellipse3 = new Rectangle(r.X - 200, r.Y - 35, 2000, 1000);
            Brush ellBrush = new SolidBrush(Color.FromArgb(96, this.resourceColor4));
            ellPath.AddEllipse(ellipse2);
            ellPath.AddEllipse(ellipse1);
            // Alternate fill paints only where exactly one of the two ellipses covers a point,
            // producing a thin crescent band in 96-alpha resourceColor4.
            ellPath.FillMode = FillMode.Alternate;
            g.FillPath(ellBrush, ellPath);
            ellPath.Dispose();

            ellPath = new GraphicsPath();
            ellPath.AddEllipse(ellipse3);
            ellPath.AddEllipse(ellipse1);
            // A new GraphicsPath defaults to Alternate fill too, so this second pair also paints
            // only the crescent between ellipse3 and ellipse1.
            g.FillPath(ellBrush, ellPath);
            ellPath.Dispose();
            ellBrush.Dispose();
            
            //draw the rect on top of the ellipses
            ellipse1.Inflate(-1, -1);
            GraphicsPath gp = new GraphicsPath();
            // The open line chain runs from the right end of the top-left area, around r's right,
            // bottom and left edges, back up to below that area. Filling closes it. Winding fill
            // merges it with the slightly shrunk ellipse1, so everything but the top-left corner
            // gets the gradient.
            gp.AddLine(ell.Right -1 , r.Y, r.Right, r.Y);
            gp.AddLine(r.Right, r.Y, r.Right, r.Bottom);
            gp.AddLine(r.Right, r.Bottom, r.X, r.Bottom);
            gp.AddLine(r.X, r.Bottom, r.X, ell.Bottom -1);
            gp.AddEllipse(ellipse1);
            gp.FillMode = FillMode.Winding;

            Rectangle rect;
            // The gradient rectangle is r when r is taller than 160, otherwise the 160-pixel area,
            // so the color ramp below never needs more than the height available.
            if (r.Height > ell.Height)
                rect = r;
            else
                rect = ell;
            
            //the white-blue gradient on whole bottom
            lb = new LinearGradientBrush(rect, this.resourceColor3, this.resourceColor4, LinearGradientMode.Vertical);
            Blend blend = new Blend();
            // The blend reaches resourceColor4 at the bottom of the 160-pixel area and holds it.
            // For r.Height = 600, x = 160 / 600 ≈ 0.267. If rect is the 160-pixel area, x = 1.
            float x = (float)ell.Height / (float)rect.Height;
            if (x > 1)
                x = 1F;
            blend.Positions = new float[] { 0F, x, 1F };
            blend.Factors = new float[] { 0F, 1F, 1F };
            lb.Blend = blend;
            g.FillPath(lb, gp);
            gp.Dispose();
            lb.Dispose();

            // Only forms taller than 160 pixels get the lower band, which starts at y = 160 and
            // fades from transparent through resourceColor5 to resourceColor6.
            if (r.Height > ell.Height)
            {
                rect = new Rectangle(r.X, ell.Bottom, r.Width, r.Height - ell.Height);
                // The band is at least 45 pixels tall, even when it then reaches past r's bottom.
                if (rect.Height < 45)
                    rect.Height = 45;
                
                lb = new LinearGradientBrush(Rectangle.Inflate(rect, 0, 1), Color.Transparent, this.resourceColor5, LinearGradientMode.Vertical);
                ColorBlend blend1 = new ColorBlend();
                blend1.Colors = new Color[] { Color.Transparent, resourceColor5, resourceColor6 };
                // resourceColor5 sits at 65% of the band, but no higher than 45 pixels down. For
                // r.Height = 600 the band is 440, so x = 286 / 440 = 0.65. For r.Height = 200 the
                // band is raised to 45, x becomes 45, and the fraction is 1.
                x = (float)rect.Height * 0.65f;
                if (x < 45)
                    x = 45;
                x /= (float)rect.Height;
                if (x > 1)
                    x = 1F;
                blend1.Positions = new float[] { 0F, x, 1F };
                lb.InterpolationColors = blend1;

                g.FillRectangle(lb, rect);
                lb.Dispose();
            }

            g.SmoothingMode = sm;
        }

        /// <summary>
        /// Same layering as PaintCheckBox, but with ellipses. Background over the full rect,
        /// gradient over rect inset by 2, an optional filled dot, a gradient inner ring, then the
        /// outer ring. The hot and pressed backgrounds use the inner-border colors, not a
        /// background color.
        /// </summary>
        public void PaintRadioButton(Graphics g, Rectangle rect, bool isChecked, bool hot, bool pressed, bool disabled)
        {
            Rectangle originalRect = rect;
            Rectangle outerRect;
            Brush backgroundBrush = null;
            outerRect = Rectangle.Inflate(rect, -2, -2);

            Color outer1, inner1, inner2, checkColor;
            bool isIndeterminate = false;
            LinearGradientBrush gradientBrush = null;
            // After this inset rect equals outerRect, so the normal branch's brush built on rect
            // matches the other branches built on outerRect.
            rect.Inflate(-2, -2);
            if (disabled)
            {
                backgroundBrush = new SolidBrush(this.CheckBoxDisabledBackground);
                outer1 = this.CheckBoxDisabledBorder;
                inner1 = this.CheckBoxDisabledInnerBorder1;
                inner2 = this.CheckBoxDisabledInnerBorder2;
                gradientBrush = new LinearGradientBrush(Rectangle.Inflate(outerRect, 1, 1), this.CheckBoxDisabledInnerColor1, this.CheckBoxDisabledInnerColor2, LinearGradientMode.ForwardDiagonal);
                checkColor = this.CheckMarkDisabled;
            }
            else if (pressed)
            {
                backgroundBrush = new SolidBrush(this.CheckBoxPressedInnerBorder1);
                outer1 = this.CheckBoxPressedBorder;
                inner1 = this.CheckBoxPressedInnerBorder1;
                inner2 = this.CheckBoxPressedInnerBorder2;
                gradientBrush = new LinearGradientBrush(Rectangle.Inflate(outerRect, 1, 1), this.CheckBoxPressedInnerColor1, this.CheckBoxPressedInnerColor2, LinearGradientMode.ForwardDiagonal);
                checkColor = this.CheckMarkColor;
            }
            else if (hot)
            {
                backgroundBrush = new SolidBrush(this.CheckBoxHotInnerBorder1);
                outer1 = this.CheckBoxHotBorder;
                inner1 = this.CheckBoxHotInnerBorder1;
                inner2 = this.CheckBoxHotInnerBorder2;
                gradientBrush = new LinearGradientBrush(Rectangle.Inflate(outerRect, 1, 1), this.CheckBoxHotInnerColor1, this.CheckBoxHotInnerColor2, LinearGradientMode.ForwardDiagonal);
                checkColor = this.CheckMarkColor;

            }
            else
            {
                backgroundBrush = new SolidBrush(this.CheckBoxBackground);
                outer1 = this.CheckBoxBorder;
                gradientBrush = new LinearGradientBrush(Rectangle.Inflate(rect, 1, 1), this.CheckBoxInnerColor1, this.CheckBoxInnerColor2, LinearGradientMode.ForwardDiagonal);
                inner1 = this.CheckBoxInnerBorder1;
                inner2 = this.CheckBoxInnerBorder2;
                checkColor = this.CheckMarkColor;
            }

            //filling the gradient
            Blend blend = new Blend(4);
            // Same shape as the check-box blend, but the start color holds until 45% and the ramp
            // to 90% ends at 65%.
            blend.Positions = new float[] { 0F, 0.45F, 0.65F, 1F };
            blend.Factors = new float[] { 0F, 0F, 0.9F, 1F };
            gradientBrush.Blend = blend;

            // The background ellipse is filled with the caller's smoothing mode. Antialiasing is
            // switched on only for the gradient, dot and rings, and the saved mode is restored at
            // the end.
            SmoothingMode old = g.SmoothingMode;
            g.FillEllipse(backgroundBrush, originalRect);
            backgroundBrush.Dispose();
            
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.FillEllipse(gradientBrush, rect);
            gradientBrush.Dispose();

            //the border of gradient
            outerRect.Width -= 1;
            outerRect.Height -= 1;
            gradientBrush = new LinearGradientBrush(Rectangle.Inflate(rect, 1, 1), inner1, inner2, LinearGradientMode.ForwardDiagonal);

            blend = new Blend(3);
            if (isIndeterminate)
            {
                blend.Positions = new float[] { 0F, 0.3F, 1F };
                blend.Factors = new float[] { 0F, 0.7F, 1F };
            }
            else
            {
                blend.Positions = new float[] { 0F, 0.7F, 1F };
                blend.Factors = new float[] { 0F, 0.3F, 1F };
            }
            gradientBrush.Blend = blend;

            // The dot is filled one pixel inside the gradient area before the inner ring is
            // stroked, so the ring covers the dot's edge. rect is grown back so the ring uses the
            // inset size.
            if (isChecked)
            {
                rect.Inflate(-1, -1);
                Brush b = new SolidBrush(checkColor);
                g.FillEllipse(b, rect);
                b.Dispose();
                rect.Inflate(1, 1);
            }

            Pen pen = new Pen(gradientBrush);
            g.DrawEllipse(pen, rect);
            pen.Dispose();
            gradientBrush.Dispose();

            //the border of the checkbox
            pen = new Pen(outer1);
            outerRect = rect;
            outerRect.Width -= 1;
            outerRect.Height -= 1;
            // The outer ring is drawn on the untouched originalRect at full width and height, not
            // on the shrunk outerRect.
            g.DrawEllipse(pen, originalRect);
            pen.Dispose();

            g.SmoothingMode = old;
        }


    }
}
