/*
 * Supplies a fixed blue-grey palette and custom edit-button fills to the
 * VisualStyleControlRenderer base. The constructor hands the static RendererBaseColor to the base,
 * so changing that field affects only renderers created afterwards. SetColors then assigns the
 * inherited color members, several derived through GetShaded from ControlColor, ControlDarkColor
 * or a local highlight color. The three DrawEditButton overrides paint the normal, hot and pressed
 * button states from those members.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Janus.Windows.Common
{
    /// <summary>
    /// Visual Studio 2010 Renderer, For Janus Controls.
    /// </summary>
    public class VS2010ControlRenderer : VisualStyleControlRenderer
    {
        /// <summary>
        /// Gets or sets the base color.
        /// </summary>
        /// <value>The base color.</value>
        public static Color RendererBaseColor = Color.FromArgb(70, 90, 125);

        /// <summary>
        /// Gets or sets the control dark color.
        /// </summary>
        /// <value>The control dark color.</value>
        public Color ControlDarkColor;

        /// <summary>
        /// Initializes a new instance of the <see cref="VS2010ControlRenderer"/> class.
        /// </summary>
        public VS2010ControlRenderer()
            : base(RendererBaseColor)
        {
        }

        /// <summary>
        /// Sets the colors.
        /// </summary>
        protected override void SetColors()
        {
            // Local base for the hot edit-button colors; it is not stored in any member.
            Color brightColor = Color.FromArgb(255, 236, 181);

            // Order matters: ControlColor, ControlDarkColor, BorderColor and BorderDisabledColor
            // are read by later lines, so each must be set before its first use.
            ControlColor = Color.FromArgb(188, 199, 216); ;
            // Same value as the default RendererBaseColor but written as a literal, so it does not
            // follow later changes to that static field.
            ControlDarkColor = Color.FromArgb(70, 90, 125);
            ControlTextColor = Color.Black;
            BorderColor = System.Drawing.Color.FromArgb(133, 145, 162);

            BorderRibbonEditColor = Color.FromArgb(133, 145, 162);
            BackgroundRibbonEditColor = Color.FromArgb(241, 243, 248);

            // Colors 2 and 3 repeat color 1; DrawEditButtonNormal blends only from color 1 to
            // color 4, which comes from ControlDarkColor.
            EditButtonColor1 = GetShaded(ControlColor, Color.White, 75);
            EditButtonColor2 = EditButtonColor1;
            EditButtonColor3 = EditButtonColor2;
            EditButtonColor4 = GetShaded(ControlDarkColor, Color.White, 50);

            // The hot border and both pressed borders share one color.
            BorderHotColor = Color.FromArgb(229, 195, 101);
            BorderPressedColor1 = Color.FromArgb(229, 195, 101);
            BorderPressedColor2 = Color.FromArgb(229, 195, 101);

            // Hot colors 1 and 2 come from GetShaded of brightColor and White with 75, and colors
            // 3 and 4 are brightColor itself; DrawEditButtonHot blends from 1 to 4.
            EditButtonHot1 = GetShaded(brightColor, Color.White, 75);
            EditButtonHot2 = EditButtonHot1;
            EditButtonHot3 = brightColor;
            EditButtonHot4 = brightColor;
            EditButtonHotInnerBorder = BorderHotColor;

            // All pressed colors are one value, and DrawEditButtonPressed uses only the first.
            EditButtonPressed1 = Color.FromArgb(255, 232, 166);
            EditButtonPressed2 = Color.FromArgb(255, 232, 166);
            EditButtonPressed3 = Color.FromArgb(255, 232, 166);
            EditButtonPressed4 = Color.FromArgb(255, 232, 166);

            EditButtonPressedInnerBorder = Color.FromArgb(255, 232, 166);

            CheckBoxInnerColor1 = GetShaded(ControlColor, Color.FromArgb(224, 224, 224), 60);
            CheckBoxInnerColor2 = Color.White; ;
            CheckBoxInnerBorder1 = GetShaded(ControlColor, Color.FromArgb(192, 192, 192), 60);
            CheckBoxInnerBorder2 = Color.White; ;
            CheckBoxBorder = BorderColor;
            CheckBoxBackground = Color.FromArgb(244, 244, 244);

            CheckBoxHotBorder = Color.FromArgb(132, 132, 132);
            CheckBoxHotInnerBorder1 = Color.FromArgb(250, 211, 114);
            CheckBoxHotInnerBorder2 = Color.White;
            CheckBoxHotInnerColor1 = Color.FromArgb(252, 227, 170);
            CheckBoxHotInnerColor2 = Color.White;
            CheckBoxHotBackground = Color.FromArgb(244, 244, 244);

            CheckBoxPressedBorder = Color.FromArgb(132, 132, 132);
            CheckBoxPressedInnerBorder1 = Color.FromArgb(242, 137, 38);
            CheckBoxPressedInnerBorder2 = Color.FromArgb(250, 219, 186);
            CheckBoxPressedInnerColor1 = Color.FromArgb(255, 208, 103);
            CheckBoxPressedInnerColor2 = Color.White;
            CheckBoxPressedBackground = Color.FromArgb(229, 236, 247);


            BorderDisabledColor = Color.FromArgb(164, 173, 186);
            DisabledBackgroundColor = Color.FromArgb(213, 220, 232);
            // Disabled foreground and text reuse the disabled border color.
            DisabledForegroundColor = BorderDisabledColor;
            DisabledTextColor = BorderDisabledColor;

            CheckBoxDisabledBackground = Color.White;
            CheckBoxDisabledBorder = BorderDisabledColor;
            CheckBoxDisabledInnerBorder1 = GetShaded(ControlColor, Color.FromArgb(236, 236, 236), 90);
            CheckBoxDisabledInnerBorder2 = GetShaded(ControlColor, Color.White, 95);
            CheckBoxDisabledInnerColor1 = GetShaded(ControlColor, Color.White, 90);
            CheckBoxDisabledInnerColor2 = GetShaded(ControlColor, Color.White, 95);

            // Check marks and glyphs both use ControlDarkColor.
            CheckMarkColor = ControlDarkColor;

            CheckMarkDisabled = GetShaded(ControlColor, Color.FromArgb(160, 160, 160), 75);

            GlyphColor = ControlDarkColor;
            DisabledGlyphColor = DisabledForegroundColor;

            ScrollBarColor = System.Drawing.Color.White;
        }

        /// <summary>
        /// Gets a value indicating whether [draw highlight on arrows].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [draw highlight on arrows]; otherwise, <c>false</c>.
        /// </value>
        protected override bool DrawHighlightOnArrows
        {
            // Returns false for every call; the base class decides what that turns off.
            get { return false; }
        }

        /// <summary>
        /// Draws the edit button normal.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="r">The r.</param>
        protected override void DrawEditButtonNormal(Graphics g, Rectangle r)
        {
            // The brush rectangle is r grown one pixel above and below, so the gradient's end
            // colors fall just outside the painted rows; for r 20 pixels tall the gradient spans
            // 22.
            LinearGradientBrush bb = new LinearGradientBrush(Rectangle.Inflate(r, 0, 1), this.EditButtonColor1, this.EditButtonColor4, LinearGradientMode.Vertical);
            Blend bl = new Blend(4);
            // Factors give the share of EditButtonColor4 at each relative position: 0 at the top,
            // 17% at 53%, a step to 19% at that same position, then 100% at the bottom, so most of
            // the change happens in the lower half.
            bl.Positions = new float[] { 0, 0.53f, 0.53f, 1 };
            bl.Factors = new float[] { 0.0f, 0.17f, 0.19f, 1 };
            bb.Blend = bl;
            g.FillRectangle(bb, r);
            // Brushes hold GDI+ resources, so each is disposed right after its fill.
            bb.Dispose();
        }

        /// <summary>
        /// Draws the edit button hot.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="r">The r.</param>
        protected override void DrawEditButtonHot(Graphics g, Rectangle r)
        {
            LinearGradientBrush bb = new LinearGradientBrush(Rectangle.Inflate(r, 0, 1), this.EditButtonHot1, this.EditButtonHot4, LinearGradientMode.Vertical);
            Blend bl = new Blend(4);
            // This blend reaches 40% of EditButtonHot4 at 45%, jumps to 100% by 47% and holds it
            // to the bottom, giving a two-tone button with a sharp edge just below the middle.
            bl.Positions = new float[] { 0, 0.45f, 0.47f, 1 };
            bl.Factors = new float[] { 0.0f, 0.40f, 1, 1 };
            bb.Blend = bl;
            g.FillRectangle(bb, r);
            bb.Dispose();
        }

        /// <summary>
        /// Draws the edit button pressed.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="r">The r.</param>
        protected override void DrawEditButtonPressed(Graphics g, Rectangle r)
        {
            // A flat fill in EditButtonPressed1 with no gradient; the brush is disposed once the
            // fill is done.
            Brush b = new SolidBrush(this.EditButtonPressed1);
            g.FillRectangle(b, r);
            b.Dispose();
            b = null;
        }
    }
}
