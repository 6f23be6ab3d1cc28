/*
 * Computes the colors used to paint command bars from the current system colors for a chosen
 * VisualStyle. ApplyVisualStyle first resets every color field to Color.Empty. It then fills the
 * fields that belong to the chosen style from results of DrawingHelper.a. For every style except
 * Standard, it also derives the menu bar and highlight colors. Any field the chosen style does not
 * assign is still Empty after the call.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
    /// <summary>
    /// Holds the colors used to paint command bars for a visual style.
    /// </summary>
    internal class CommandBarStyleColors
    {
        internal CommandBarStyleColors()
        {
        }

        /// <summary>
        /// Every color starts as Color.Empty and stays so until ApplyVisualStyle assigns it.
        /// </summary>
        public Color BackgroundColor = Color.Empty;
        public Color AlternateFaceColor = Color.Empty;
        /// <summary>
        /// ApplyVisualStyle does not assign BoxFaceColor, BoxFaceDarkColor or
        /// CommandBarItemsFaceColor, so they are Empty after it runs.
        /// </summary>
        public Color BoxFaceColor = Color.Empty;
        public Color BoxFaceDarkColor = Color.Empty;
        public Color GridFaceColor = Color.Empty;
        public Color GridColor = Color.Empty;
        public Color EdgeColor = Color.Empty;
        public Color FrameBackColor = Color.Empty;
        public Color CommandBarBorderColor = Color.Empty;
        public Color CommandBarItemsFaceColor = Color.Empty;
        public Color CommandBarFaceColor = Color.Empty;
        public Color SeparatorBorderColor = Color.Empty;
        public Color MenuBarBackColor = Color.Empty;
        public Color HighlightColor = Color.Empty;
        public Color HighlightBackColor = Color.Empty;

        /// <summary>
        /// Applies a VisualStyle to this stylesheet.
        /// </summary>
        public void ApplyVisualStyle(VisualStyle style)
        {
            // Clearing first keeps colors from an earlier call from surviving into a style that
            // does not set them.
            this.BackgroundColor = Color.Empty;
            this.AlternateFaceColor = Color.Empty;
            this.BoxFaceColor = Color.Empty;
            this.BoxFaceDarkColor = Color.Empty;
            this.GridFaceColor = Color.Empty;
            this.GridColor = Color.Empty;
            this.EdgeColor = Color.Empty;
            this.FrameBackColor = Color.Empty;
            this.CommandBarBorderColor = Color.Empty;
            this.CommandBarItemsFaceColor = Color.Empty;
            this.CommandBarFaceColor = Color.Empty;
            this.SeparatorBorderColor = Color.Empty;
            this.MenuBarBackColor = Color.Empty;
            this.HighlightColor = Color.Empty;
            this.HighlightBackColor = Color.Empty;

            // A style value other than the three cases below skips this switch and leaves all of
            // these fields Empty.
            switch (style)
            {
                case VisualStyle.OfficeXP:
                    this.CommandBarFaceColor = SystemColors.Control;
                    this.CommandBarBorderColor = DrawingHelper.a(SystemColors.Control, SystemColors.Window, 0.15f);
                    this.EdgeColor = DrawingHelper.a(SystemColors.Control, SystemColors.ControlDarkDark, 0.95f);
                    this.GridFaceColor = DrawingHelper.a(SystemColors.Control, SystemColors.Window, 0.85f);
                    this.BackgroundColor = DrawingHelper.a(SystemColors.Control, SystemColors.Window, 0.85f);
                    break;
                // Office2003 is the only case that sets SeparatorBorderColor, AlternateFaceColor,
                // GridColor and FrameBackColor.
                case VisualStyle.Office2003:
                    this.CommandBarFaceColor = SystemColors.Control;
                    this.SeparatorBorderColor = DrawingHelper.a(SystemColors.Control, SystemColors.Window, 0.2f);
                    this.BackgroundColor = DrawingHelper.a(SystemColors.Control, SystemColors.Window, 0.25f);
                    this.AlternateFaceColor = SystemColors.Control;
                    this.CommandBarBorderColor = DrawingHelper.a(SystemColors.Control, SystemColors.Window, 0.23f);
                    this.GridFaceColor = DrawingHelper.a(SystemColors.Control, SystemColors.Window, 0.15f);
                    this.GridColor = DrawingHelper.a(SystemColors.Control, SystemColors.Window, 0.95f);
                    this.EdgeColor = DrawingHelper.a(SystemColors.Control, SystemColors.Window, 0.6f);
                    this.FrameBackColor = DrawingHelper.a(SystemColors.Control, SystemColors.ControlDark, 0.94f);
                    break;
                // Standard assigns SystemColors.Control directly to most of its fields; only
                // EdgeColor comes from DrawingHelper.a.
                case VisualStyle.Standard:
                    this.EdgeColor = DrawingHelper.a(SystemColors.Control, SystemColors.Window, 0.6f);
                    this.BackgroundColor = SystemColors.Control;
                    this.CommandBarBorderColor = SystemColors.Control;
                    this.CommandBarFaceColor = SystemColors.Control;
                    this.GridFaceColor = SystemColors.Control;
                    break;
            }

            // This block also runs for style values the switch does not handle; under Standard,
            // MenuBarBackColor, HighlightColor and HighlightBackColor stay Empty.
            if (style != VisualStyle.Standard)
            {
                Color baseColor = DrawingHelper.a(SystemColors.Control, SystemColors.Highlight, 0.1f);
                Color blendedColor = DrawingHelper.a(baseColor, SystemColors.Window, 0.33f);
                // The R, G and B channels are averaged and divided by 255, giving a value from 0
                // to 1. For example, a color of (240, 240, 240) gives 240 / 255, or about 0.941.
                float brightness = ((blendedColor.R + blendedColor.G + blendedColor.B) / 3f) / 255.0f;
                if (brightness >= 0.85f)
                {
                    // With brightness 0.941, darkenAmount is 0.491, so the third argument passed
                    // with Color.Black is 1 - 0.491 = 0.509. A brighter blend therefore lowers
                    // that argument.
                    float darkenAmount = brightness - 0.45f;
                    this.MenuBarBackColor = DrawingHelper.a(DrawingHelper.a(baseColor, Color.Black, 1f - darkenAmount), SystemColors.Window, 0.33f);
                }
                else
                {
                    // Below 0.85 the blended color is used unchanged.
                    this.MenuBarBackColor = blendedColor;
                }
                this.HighlightBackColor = DrawingHelper.a(DrawingHelper.a(SystemColors.Control, SystemColors.Highlight, 0.8f), SystemColors.Window, 0.53f);
                this.HighlightColor = DrawingHelper.a(SystemColors.Highlight, SystemColors.Window, 0.5f);
            }
        }
    }
}
