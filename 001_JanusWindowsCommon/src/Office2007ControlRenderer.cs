using System.Drawing;

namespace Janus.Windows.Common
{
    /// <summary>
    /// Represents an Office2007-style control renderer.
    /// </summary>
    public class Office2007ControlRenderer : VisualStyleControlRenderer
    {
        protected OfficeColorScheme colorScheme;

        internal Office2007ControlRenderer(OfficeColorScheme colorScheme, Color customColor) : base(customColor)
        {
            // The base constructor sets the colors before the scheme is known: set them again for this scheme.
            this.colorScheme = colorScheme;
            ScrollBarColor = Color.Empty;
            SetColors();
            if (ScrollBarColor == Color.Empty)
                ScrollBarColor = ControlColor;
        }

        protected override void SetColors()
        {
            switch (colorScheme)
            {
                case OfficeColorScheme.Custom:
                    base.SetColors();
                    break;
                case OfficeColorScheme.Black:
                    Black();
                    break;
                case OfficeColorScheme.Silver:
                    Silver();
                    break;
                default:
                    Blue();
                    break;
            }
        }

        private void Black()
        {
            this.ControlColor = Color.FromArgb(240, 241, 242);
            this.ControlTextColor = Color.FromArgb(0, 0, 0);
            this.BorderColor = Color.FromArgb(137, 137, 137);
            this.BorderRibbonEditColor = Color.FromArgb(137, 137, 137);
            this.BackgroundRibbonEditColor = Color.FromArgb(232, 232, 232);
            this.EditButtonColor1 = Color.FromArgb(236, 240, 245);
            this.EditButtonColor2 = Color.FromArgb(228, 233, 239);
            this.EditButtonColor3 = Color.FromArgb(223, 228, 235);
            this.EditButtonColor4 = Color.FromArgb(239, 242, 246);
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
            this.CheckBoxInnerColor1 = Color.FromArgb(202, 207, 213);
            this.CheckBoxInnerColor2 = Color.White;
            this.CheckBoxInnerBorder1 = Color.FromArgb(162, 172, 185);
            this.CheckBoxInnerBorder2 = Color.White;
            this.CheckBoxBorder = Color.FromArgb(132, 132, 132);
            this.CheckBoxBackground = Color.FromArgb(244, 244, 244);
            this.CheckBoxHotBorder = Color.FromArgb(132, 132, 132);
            this.CheckBoxHotInnerBorder1 = Color.FromArgb(250, 211, 114);
            this.CheckBoxHotInnerBorder2 = Color.White;
            this.CheckBoxHotInnerColor1 = Color.FromArgb(252, 227, 170);
            this.CheckBoxHotInnerColor2 = Color.White;
            this.CheckBoxHotBackground = Color.FromArgb(244, 244, 244);
            this.CheckBoxPressedBorder = Color.FromArgb(132, 132, 132);
            this.CheckBoxPressedInnerBorder1 = Color.FromArgb(242, 137, 38);
            this.CheckBoxPressedInnerBorder2 = Color.FromArgb(250, 219, 186);
            this.CheckBoxPressedInnerColor1 = Color.FromArgb(255, 208, 103);
            this.CheckBoxPressedInnerColor2 = Color.White;
            this.CheckBoxPressedBackground = Color.FromArgb(229, 236, 247);
            this.CheckBoxDisabledBackground = Color.White;
            this.CheckBoxDisabledBorder = Color.FromArgb(174, 177, 181);
            this.CheckBoxDisabledInnerBorder1 = Color.FromArgb(224, 226, 229);
            this.CheckBoxDisabledInnerBorder2 = Color.FromArgb(242, 243, 243);
            this.CheckBoxDisabledInnerColor1 = Color.FromArgb(238, 240, 242);
            this.CheckBoxDisabledInnerColor2 = Color.FromArgb(252, 252, 252);
            this.CheckMarkColor = Color.FromArgb(72, 105, 148);
            this.CheckMarkDisabled = Color.FromArgb(176, 190, 208);
            this.GlyphColor = Color.FromArgb(124, 124, 124);
            this.DisabledGlyphColor = Color.FromArgb(183, 183, 183);
            this.BorderDisabledColor = Color.FromArgb(204, 204, 204);
            this.DisabledBackgroundColor = Color.FromArgb(239, 239, 239);
            this.DisabledForegroundColor = Color.FromArgb(172, 168, 153);
            this.DisabledTextColor = Color.FromArgb(141, 141, 141);
            this.SelectedBackColor = Color.FromArgb(195, 195, 195);
            this.SelectedForeColor = Color.Black;
            this.SelectedInactiveBackColor = this.ControlColor;
            this.SelectedInactiveForeColor = this.ControlTextColor;
        }

        private void Silver()
        {
            this.ControlColor = Color.FromArgb(240, 241, 242);
            this.ControlTextColor = Color.FromArgb(0, 0, 0);
            this.BorderColor = Color.FromArgb(134, 134, 134);
            this.BorderRibbonEditColor = Color.FromArgb(169, 177, 184);
            this.BackgroundRibbonEditColor = Color.FromArgb(232, 234, 236);
            this.EditButtonColor1 = Color.FromArgb(236, 240, 245);
            this.EditButtonColor2 = Color.FromArgb(228, 233, 239);
            this.EditButtonColor3 = Color.FromArgb(223, 228, 235);
            this.EditButtonColor4 = Color.FromArgb(239, 242, 246);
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
            this.CheckBoxInnerColor1 = Color.FromArgb(202, 207, 213);
            this.CheckBoxInnerColor2 = Color.White;
            this.CheckBoxInnerBorder1 = Color.FromArgb(162, 172, 185);
            this.CheckBoxInnerBorder2 = Color.White;
            this.CheckBoxBorder = Color.FromArgb(132, 132, 132);
            this.CheckBoxBackground = Color.FromArgb(244, 244, 244);
            this.CheckBoxHotBorder = Color.FromArgb(132, 132, 132);
            this.CheckBoxHotInnerBorder1 = Color.FromArgb(250, 211, 114);
            this.CheckBoxHotInnerBorder2 = Color.White;
            this.CheckBoxHotInnerColor1 = Color.FromArgb(252, 227, 170);
            this.CheckBoxHotInnerColor2 = Color.White;
            this.CheckBoxHotBackground = Color.FromArgb(244, 244, 244);
            this.CheckBoxPressedBorder = Color.FromArgb(132, 132, 132);
            this.CheckBoxPressedInnerBorder1 = Color.FromArgb(242, 137, 38);
            this.CheckBoxPressedInnerBorder2 = Color.FromArgb(250, 219, 186);
            this.CheckBoxPressedInnerColor1 = Color.FromArgb(255, 208, 103);
            this.CheckBoxPressedInnerColor2 = Color.White;
            this.CheckBoxPressedBackground = Color.FromArgb(229, 236, 247);
            this.CheckBoxDisabledBackground = Color.White;
            this.CheckBoxDisabledBorder = Color.FromArgb(174, 177, 181);
            this.CheckBoxDisabledInnerBorder1 = Color.FromArgb(224, 226, 229);
            this.CheckBoxDisabledInnerBorder2 = Color.FromArgb(242, 243, 243);
            this.CheckBoxDisabledInnerColor1 = Color.FromArgb(238, 240, 242);
            this.CheckBoxDisabledInnerColor2 = Color.FromArgb(252, 252, 252);
            this.CheckMarkColor = Color.FromArgb(72, 105, 148);
            this.CheckMarkDisabled = Color.FromArgb(176, 190, 208);
            this.GlyphColor = Color.FromArgb(124, 124, 124);
            this.DisabledGlyphColor = Color.FromArgb(183, 183, 183);
            this.BorderDisabledColor = Color.FromArgb(204, 204, 204);
            this.DisabledBackgroundColor = Color.FromArgb(239, 239, 239);
            this.DisabledForegroundColor = Color.FromArgb(141, 141, 141);
            this.DisabledTextColor = Color.FromArgb(141, 141, 141);
            this.SelectedBackColor = Color.FromArgb(195, 195, 195);
            this.SelectedForeColor = Color.Black;
            this.SelectedInactiveBackColor = this.ControlColor;
            this.SelectedInactiveForeColor = this.ControlTextColor;
        }

        private void Blue()
        {
            this.ControlColor = Color.FromArgb(227, 239, 255);
            this.ControlTextColor = Color.FromArgb(21, 74, 147);
            this.BorderColor = Color.FromArgb(101, 147, 207);
            this.BorderRibbonEditColor = Color.FromArgb(171, 193, 222);
            this.BackgroundRibbonEditColor = Color.FromArgb(234, 242, 251);
            this.bkgLightColor1 = Color.FromArgb(162, 190, 225);
            this.bkgLightColor2 = Color.FromArgb(194, 215, 242);
            this.bkgMediumColor1 = Color.FromArgb(164, 194, 234);
            this.bkgMediumColor2 = Color.FromArgb(136, 170, 214);
            this.bkgDarkDarkColor = Color.FromArgb(86, 125, 176);
            this.bkgDarkDarkColor2 = Color.FromArgb(101, 145, 205);
            this.EditButtonColor1 = Color.FromArgb(228, 240, 254);
            this.EditButtonColor2 = Color.FromArgb(213, 227, 246);
            this.EditButtonColor3 = Color.FromArgb(207, 223, 243);
            this.EditButtonColor4 = Color.FromArgb(232, 241, 253);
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
            this.CheckBoxInnerColor1 = Color.FromArgb(202, 207, 213);
            this.CheckBoxInnerColor2 = Color.White;
            this.CheckBoxInnerBorder1 = Color.FromArgb(162, 172, 185);
            this.CheckBoxInnerBorder2 = Color.White;
            this.CheckBoxBorder = Color.FromArgb(171, 193, 222);
            this.CheckBoxBackground = Color.White;
            this.CheckBoxHotBorder = Color.FromArgb(85, 119, 163);
            this.CheckBoxHotInnerBorder1 = Color.FromArgb(250, 211, 114);
            this.CheckBoxHotInnerBorder2 = Color.White;
            this.CheckBoxHotInnerColor1 = Color.FromArgb(252, 227, 170);
            this.CheckBoxHotInnerColor2 = Color.White;
            this.CheckBoxHotBackground = Color.FromArgb(222, 234, 250);
            this.CheckBoxPressedBorder = Color.FromArgb(85, 119, 163);
            this.CheckBoxPressedInnerBorder1 = Color.FromArgb(242, 137, 38);
            this.CheckBoxPressedInnerBorder2 = Color.FromArgb(250, 219, 186);
            this.CheckBoxPressedInnerColor1 = Color.FromArgb(255, 208, 103);
            this.CheckBoxPressedInnerColor2 = Color.White;
            this.CheckBoxPressedBackground = Color.FromArgb(193, 216, 245);
            this.CheckBoxDisabledBackground = Color.White;
            this.CheckBoxDisabledBorder = Color.FromArgb(174, 177, 181);
            this.CheckBoxDisabledInnerBorder1 = Color.FromArgb(224, 226, 229);
            this.CheckBoxDisabledInnerBorder2 = Color.FromArgb(242, 243, 243);
            this.CheckBoxDisabledInnerColor1 = Color.FromArgb(238, 240, 242);
            this.CheckBoxDisabledInnerColor2 = Color.FromArgb(252, 252, 252);
            this.CheckMarkColor = Color.FromArgb(72, 105, 148);
            this.CheckMarkDisabled = Color.FromArgb(176, 190, 208);
            this.GlyphColor = Color.FromArgb(86, 125, 177);
            this.DisabledGlyphColor = Color.FromArgb(141, 141, 141);
            this.BorderDisabledColor = Color.FromArgb(177, 187, 198);
            this.DisabledBackgroundColor = Color.FromArgb(239, 239, 239);
            this.DisabledForegroundColor = Color.FromArgb(172, 168, 153);
            this.DisabledTextColor = Color.FromArgb(172, 168, 153);
            this.SelectedBackColor = Color.FromArgb(174, 196, 232);
            this.SelectedForeColor = Color.Black;
            this.SelectedInactiveBackColor = this.ControlColor;
            this.SelectedInactiveForeColor = this.ControlTextColor;
        }
    }
}
