/*
 * Builds a per-scheme palette of ribbon, caption, menu, gallery and status-bar colors from one
 * input color, for the gray/custom variant of the Office 2007 scheme. GetNZColorsList derives a
 * few shared tones by blending the input toward white or black, then writes them, further blends
 * and some fixed colors into a 271-slot array indexed by named integer constants. MixColors does
 * every blend as an integer weighted average of two colors' red, green and blue channels. The same
 * named constants serve as array slots, as blend amounts and as raw channel or alpha values, so
 * the name at a position does not tell its role there.
 */
using System.Drawing;

namespace Janus.Windows.Common
{
    public partial class Office2007SchemeInformation
    {
        /// <summary>
        /// Returns a new 271-entry color array for the given color: Fill runs first, and every
        /// later assignment overwrites whatever Fill left in that slot. Slots that no assignment
        /// here touches keep Fill's values. Several slots are copied from slots written earlier, so
        /// some statements depend on their order.
        /// </summary>
        private static Color[] GetNZColorsList(Color color)
        {
            // The length 271 fixes the valid range of slot indices, so every named constant used
            // as an index below must be smaller than 271 or the assignment throws
            // IndexOutOfRangeException.
            var colors = new Color[271];
            // whiteColor and blackColor use the same blend amount, one toward white and one toward
            // black. Together with baseColor, they give light and dark variants of the input that
            // many slots below reuse.
            var whiteColor = MixColors(color, Color.White, RibbonGroupFooterGradient);
            var baseColor = color;
            var blackColor = MixColors(color, Color.Black, RibbonGroupFooterGradient);
            // dark and light also share a blend amount, one toward black and one toward white.
            // Reusing these locals keeps related borders, tabs and backgrounds on the same tone.
            var dark = MixColors(color, Color.Black, SelectedTabBackground);
            var light = MixColors(color, Color.White, SelectedTabBackground);
            // lighter and lighter2 both move toward white, by two different constant amounts. They
            // feed many button, gallery, footer and background slots.
            var lighter = MixColors(color, Color.White, HotDarkColor);
            var lighter2 = MixColors(color, Color.White, PressedDarkColor);
            
            // Fill must run before the assignments; called after them, it would replace the
            // derived colors in any slot it writes.
            Fill(colors);

            // From here on, each slot gets either one of the seven shared tones, a fresh blend of
            // the input or of whiteColor, or a color built from constants alone.
            colors[TabBorder] = baseColor;
            colors[ContextualTabSeparator] = blackColor;
            colors[TabStrip] = light;
            colors[TabBorderLight] = lighter2;
            colors[ContextualTabBorder] = baseColor;
            colors[RibbonBackgroundGradient] = light;
            colors[Border] = baseColor;
            colors[BorderLight] = lighter;
            colors[BorderDark] = blackColor;
            colors[RibbonBorder] = baseColor;
            // These ribbon slots blend whiteColor, not the raw input, further toward white, so
            // they end up lighter than whiteColor.
            colors[RibbonLight] = MixColors(whiteColor, Color.White, HotBorderColor1);
            colors[RibbonLightGradient] = MixColors(whiteColor, Color.White, HotSplitBorderColor);
            colors[RibbonDark] = MixColors(whiteColor, Color.White, CaptionBottomBorder);
            colors[RibbonDarkGradient] = MixColors(whiteColor, Color.White, PressedDarkColor);
            colors[RibbonGroupFooter] = lighter;
            colors[RibbonGroupFooterGradient] = whiteColor;
            colors[RibbonGroupBorder] = baseColor;
            colors[RibbonGroupBorderGradient] = dark;
            colors[RibbonGroupHotLight] = MixColors(whiteColor, Color.White, HotSplitBorderColor);
            colors[RibbonGroupHotLightGradient] = MixColors(whiteColor, Color.White, PressedDarkColor);
            colors[RibbonGroupHotDark] = MixColors(whiteColor, Color.White, HotBorderColor1);
            // Pure white, taken directly rather than from a blend.
            colors[RibbonGroupHotDarkGradient] = Color.White;
            colors[RibbonGroupHotFooter] = lighter;
            colors[RibbonGroupHotFooterGradient] = MixColors(whiteColor, Color.Black, ResizeGripperColor4);
            // These two copy slots assigned a few lines above, so they must stay after the
            // RibbonGroupBorder and RibbonGroupBorderGradient assignments or they would pick up
            // Fill's values instead.
            colors[RibbonGroupHotBorder] = colors[RibbonGroupBorder];
            colors[RibbonGroupHotBorderGradient] = colors[RibbonGroupBorderGradient];

            // These three are opaque colors built only from constants used as red, green and blue,
            // so they do not follow the input color.
            colors[TabHotAccent] = Color.FromArgb(StateButtonPressedGlyphColor1, RibbonGroupShrinkHotLight, PressedInnerBorderColor3);
            colors[TabHotBorder] = Color.FromArgb(FileMenuBottomDark, FileMenuBottomLight, FileMenuBottomLight);
            colors[TabHotBackground] = Color.FromArgb(StateButtonPressedShadowColor, GroupPressedLightColor1, 0);

            colors[RibbonGroupShrinkBorder] = MixColors(whiteColor, Color.Black, ResizeGripperColor4);
            colors[RibbonGroupShrinkBorderGradient] = blackColor;
            // Copies RibbonLight, which is set earlier in this method, so this line depends on
            // that assignment coming first.
            colors[RibbonGroupShrinkLight] = colors[RibbonLight];
            colors[RibbonGroupShrinkLightGradient] = MixColors(whiteColor, Color.White, CaptionBottomBorder);
            colors[RibbonGroupShrinkDark] = MixColors(whiteColor, Color.White, HeaderQABackgroundColor);
            colors[RibbonGroupShrinkDarkGradient] = MixColors(whiteColor, Color.White, CaptionBottomBorder);

            colors[RibbonGroupShrinkHotBorder] = baseColor;
            colors[RibbonGroupShrinkHotBorderGradient] = dark;
            colors[RibbonGroupShrinkHotLight] = lighter2;
            // Blends lighter2 five units toward black, on the scale set by the divisor in
            // MixColors, giving a slightly darker variant of lighter2.
            colors[RibbonGroupShrinkHotLightGradient] = MixColors(lighter2, Color.Black, 5);
            colors[RibbonGroupShrinkHotDark] = MixColors(lighter2, Color.Black, ResizeGripperColor4);
            colors[RibbonGroupShrinkHotDarkGradient] = lighter;

            colors[SelectedTabBackground] = MixColors(color, Color.White, PressedDarkColor);
            colors[SelectedTabBackgroundGradient] = MixColors(color, Color.White, HotBorderColor1);

            colors[ButtonGroupLight] = lighter2;
            colors[ButtonGroupLightGradient] = lighter2;
            colors[ButtonGroupDarkColor] = lighter;
            colors[ButtonGroupDarkGradient] = lighter2;

            colors[SeparatorLine] = blackColor;

            colors[GalleryBackground] = lighter;
            colors[GalleryHotBackground] = lighter2;
            colors[GalleryBorder] = blackColor;

            colors[ActiveFormCaptionColorBottom] = MixColors(color, Color.White, HotBorderColor1);
            colors[ActiveFormCaptionColor1] = MixColors(color, Color.White, HotSplitBorderColor);
            colors[ActiveFormCaptionColor2] = MixColors(color, Color.White, HotBorderColor1);
            colors[ActiveFormCaptionColor3] = MixColors(color, Color.White, ActiveFormBorder4);
            colors[ActiveFormCaptionColor4] = MixColors(color, Color.White, CaptionBottomBorder);
            colors[ActiveFormCaptionColor5] = MixColors(color, Color.White, SelectedTabBackground);
            colors[ActiveFormCaptionColor6] = MixColors(color, Color.White, PressedBorderColor2);

            colors[ActiveFormBorder] = blackColor;
            colors[ActiveFormBorder2] = light;
            colors[ActiveFormBorder3] = lighter;
            colors[ActiveFormBorder4] = light;

            colors[InactiveFormCaptionColor1] = MixColors(color, Color.White, PressedBorderColor2);
            colors[InactiveFormCaptionColor2] = MixColors(color, Color.White, HotDarkColor);
            colors[InactiveFormCaptionColor3] = MixColors(color, Color.White, HotBorderColor1);
            colors[InactiveFormCaptionColor4] = MixColors(color, Color.White, HotDarkColor);

            colors[HeaderQABorderColor] = whiteColor;
            colors[HeaderQABorderColorGradient] = baseColor;
            // The two-argument FromArgb keeps white's red, green and blue and takes its alpha from
            // the first argument, giving a translucent white.
            colors[HeaderQAShadowColor] = Color.FromArgb(0, Color.White);
            colors[HeaderQAShadowColor] = Color.FromArgb(RibbonGroupBorder, Color.White);
            colors[HeaderQABackgroundColor] = lighter2;
            colors[HeaderQABackgroundColor1] = light;
            colors[HeaderQABackgroundColor2] = lighter;

            colors[HeaderQAInactiveBackgroundColor] = lighter;
            colors[HeaderQAInactiveBackgroundColorGradient] = lighter2;
            colors[InactiveFormBorder] = MixColors(color, Color.White, RibbonGroupShrinkLightGradient);
            colors[InactiveFormBorder2] = MixColors(color, Color.White, HotSplitBorderColor);
            colors[InactiveFormBorder3] = MixColors(color, Color.White, HotBorderColor1);
            colors[InactiveFormBorder4] = MixColors(color, Color.White, HotSplitBorderColor);

            colors[CaptionBottomBorder] = whiteColor;
            colors[CaptionBottomBorderLight] = lighter;

            colors[QABarBackgroundColor] = MixColors(color, Color.White, SelectedTabBackground);
            colors[QABarBackgroundColorGradient] = MixColors(color, Color.White, ButtonGroupDarkColor);
            colors[QABarBorderColor] = baseColor;

            colors[ArrowForeColor] = blackColor;
            // The second color has equal red, green and blue, so it is a gray; the input is
            // blended toward that gray instead of toward white or black.
            colors[ArrowDisabledForeColor] = MixColors(color, Color.FromArgb(InactiveFormCaptionColor2, InactiveFormCaptionColor2, InactiveFormCaptionColor2), HotSplitBorderColor);

            colors[GalleryScrollButtonLight] = lighter2;
            colors[GalleryScrollButtonLightGradient] = lighter;
            colors[GalleryScrollButtonDark] = light;
            colors[GalleryScrollButtonDarkGradient] = lighter2;

            colors[GalleryScrollButtonDisabledLight] = MixColors(color, Color.White, CheckedBorderColor1);
            colors[GalleryScrollButtonDisabledLightGradient] = MixColors(color, Color.White, PressedBorderColor2);
            colors[GalleryScrollButtonDisabledDark] = MixColors(color, Color.White, HotDarkColor);
            colors[GalleryScrollButtonDisabledDarkGradient] = MixColors(color, Color.White, PressedBorderColor2);


            colors[FileMenuBorder] = blackColor;
            colors[FileMenuBackground] = light;
            colors[FileMenuLight] = MixColors(color, Color.White, HotBorderColor1);
            colors[FileMenuLightGradient] = MixColors(color, Color.White, HotDarkColor);
            colors[FileMenuDark] = MixColors(color, Color.White, CaptionBottomBorder);
            colors[FileMenuDarkGradient] = MixColors(color, Color.White, SelectedTabBackground);
            colors[FileMenuBorderLight] = Color.White;

            colors[StateButtonShadowColor] = dark;
            colors[StateButtonGlyphColor1] = blackColor;
            colors[StateButtonGlyphColor2] = baseColor;
            colors[StateButtonLightColor] = Color.White;

            // Blends the input toward another equal-channel gray, using the same pattern as the
            // disabled arrow color.
            colors[InactiveStateButtonShadowColor] = MixColors(color, Color.FromArgb(GalleryScrollButtonDisabledDark, GalleryScrollButtonDisabledDark, GalleryScrollButtonDisabledDark), HotSplitBorderColor);
            colors[InactiveStateButtonGlyphColor1] = whiteColor;
            colors[InactiveStateButtonGlyphColor2] = light;

            colors[StateButtonHotShadowColor] = dark;
            colors[StateButtonHotGlyphColor1] = blackColor;
            colors[StateButtonHotGlyphColor2] = baseColor;
            colors[StateButtonHotLightColor] = Color.White;

            colors[StateButtonPressedShadowColor] = dark;
            colors[StateButtonPressedGlyphColor1] = blackColor;
            colors[StateButtonPressedGlyphColor2] = baseColor;
            colors[StateButtonPressedLightColor] = Color.White;

            colors[RibbonForeColorDark] = dark;
            colors[RibbonForeColorLight] = dark;

            colors[ControlBoxMenuRightPanelColor] = lighter;

            colors[FileMenuBottomLight] = MixColors(color, Color.White, HotBorderColor1);
            colors[FileMenuBottomLightGradient] = MixColors(color, Color.White, HotDarkColor);
            colors[FileMenuBottomDark] = MixColors(color, Color.White, CaptionBottomBorder);
            colors[FileMenuBottomDarkGradient] = MixColors(color, Color.White, HotDarkColor);

            colors[FileMenuButtonLight] = lighter2;
            colors[FileMenuButtonLightGradient] = lighter2;
            colors[FileMenuButtonDark] = lighter;
            colors[FileMenuButtonDarkGradient] = lighter2;

            colors[ControlBoxBorderColor1] = baseColor;
            colors[ControlBoxBorderColor2] = baseColor;
            colors[ControlBoxInnerBorder] = Color.White;
            colors[ControlBoxLightColor1] = Color.White;
            colors[ControlBoxLightColor2] = light;
            colors[ControlBoxDarkColor1] = whiteColor;
            colors[ControlBoxDarkColor2] = light;
            colors[ControlBoxSpotLightColor] = Color.White;

            colors[GroupPressedBorderColor1] = baseColor;
            colors[GroupPressedBorderColor2] = whiteColor;
            colors[GroupPressedLightColor1] = lighter2;
            colors[GroupPressedLightColor2] = whiteColor;
            colors[GroupPressedDarkColor1] = MixColors(color, Color.White, RibbonGroupHotFooter);
            colors[GroupPressedDarkColor2] = lighter;
            colors[GroupPressedShadowColor] = baseColor;

            colors[TooltipBackgroundGradientColor] = lighter;
            colors[TooltipSeparatorColor] = blackColor;
            colors[TooltipBorder] = dark;

            colors[TabSeparatorColor] = whiteColor;

            colors[RibbonBorderLight] = MixColors(color, Color.White, CheckedBorderColor1);
            colors[FileMenuButtonBorder] = blackColor;

            // These slots are addressed by literal indices, not by named constants, and are
            // written from the shared tones.
            colors[7] = lighter;
            colors[8] = whiteColor;
            colors[9] = baseColor;
            colors[ResizeGripperColor4] = blackColor;

            // Slots 0 to 6 are also set by literal index; slot 1 is the only one here that gets a
            // fresh blend instead of a shared tone.
            colors[1] = MixColors(color, Color.White, CheckedBorderColor1);
            colors[0] = blackColor;
            colors[2] = lighter2;
            colors[3] = whiteColor;
            colors[4] = lighter;
            colors[5] = light;
            colors[6] = whiteColor;

            // These two checked-menu colors are opaque colors whose channels come from constants,
            // independent of the input.
            colors[CheckedMenuCommandBorder] = Color.FromArgb(CaptionPressedButtonGlass, FileMenuBackground, ButtonGroupLightGradient);
            colors[CheckedMenuBackgroundColor] = Color.FromArgb(StateButtonPressedGlyphColor2, CaptionHotButtonBorder1,
                                                                FileMenuBackground);

            // A blend amount of zero gives full weight to the first color, so this returns the
            // input's red, green and blue unchanged as an opaque color.
            colors[ScrollButtonBorderLight] = MixColors(color, Color.Black, 0);
            // Moves the input five units toward black, which gives a dark border only slightly
            // deeper than the input.
            colors[ScrollButtonBorderDark] = MixColors(color, Color.Black, 5);
            colors[ScrollArrowForeColor1] = dark;
            colors[ScrollArrowForeColor2] = blackColor;

            colors[ScrollButtonLightColor] = MixColors(color, Color.White, PressedDarkColor);
            colors[ScrollButtonLightColorGradient] = MixColors(color, Color.White, HotDarkColor);
            colors[ScrollButtonDarkColor] = MixColors(color, Color.White, HotBorderColor1);
            colors[ScrollButtonDarkColorGradient] = MixColors(color, Color.White, PressedDarkColor);

            colors[CaptionHotButtonLight] = MixColors(color, Color.White, PressedBorderColor2);
            colors[CaptionHotButtonDark] = MixColors(color, Color.White, HotBorderColor1);
            // The four-argument FromArgb takes alpha first, so this and the next spot-light and
            // shadow entries are equal-channel colors whose alpha comes from a different constant
            // each.
            colors[CaptionHotButtonSpotLight1] = Color.FromArgb(TabStrip, StateButtonPressedGlyphColor2, StateButtonPressedGlyphColor2,
                                                                StateButtonPressedGlyphColor2);
            colors[CaptionHotButtonSpotLight2] = Color.FromArgb(RibbonBorder, StateButtonPressedGlyphColor2, StateButtonPressedGlyphColor2,
                                                                StateButtonPressedGlyphColor2);
            colors[CaptionHotButtonTopShadow] = Color.FromArgb(RibbonGroupBorder, StateButtonPressedGlyphColor2, StateButtonPressedGlyphColor2,
                                                               StateButtonPressedGlyphColor2);
            // Translucent white inner borders; only the alpha constant differs between the two
            // entries.
            colors[CaptionHotButtonInnerBorder1] = Color.FromArgb(InactiveStateButtonGlyphColor2, Color.White);
            colors[CaptionHotButtonInnerBorder2] = Color.FromArgb(CheckedBorderColor2, Color.White);
            colors[CaptionHotButtonBorder1] = MixColors(color, Color.White, RibbonGroupShrinkLightGradient);
            colors[CaptionHotButtonBorder2] = MixColors(color, Color.White, SelectedTabBackground);
            colors[CaptionHotButtonBorder3] = MixColors(color, Color.White, HotBorderColor1);
            colors[CaptionHotButtonGlass] = Color.FromArgb(RibbonGroupBorder, StateButtonPressedGlyphColor2, StateButtonPressedGlyphColor2,
                                                           StateButtonPressedGlyphColor2);
            // Alpha zero makes this glass layer fully transparent whatever its channels are.
            colors[CaptionHotButtonGlass2] = Color.FromArgb(0, 0, 0, 0);

            colors[CaptionPressedButtonLight] = baseColor;
            colors[CaptionPressedButtonDark] = blackColor;
            colors[CaptionPressedButtonSpotLight1] = Color.FromArgb(TabStrip, CaptionPressedButtonBorder2, StateButtonHotGlyphColor1,
                                                                    StateButtonPressedGlyphColor2);
            colors[CaptionPressedButtonSpotLight2] = Color.FromArgb(RibbonBorder, CaptionPressedButtonBorder2, StateButtonHotGlyphColor1,
                                                                    StateButtonPressedGlyphColor2);
            colors[CaptionPressedButtonTopShadow] = Color.FromArgb(RibbonGroupBorder, StateButtonPressedGlyphColor2,
                                                                   StateButtonPressedGlyphColor2, StateButtonPressedGlyphColor2);
            colors[CaptionPressedButtonInnerBorder1] = Color.FromArgb(InactiveStateButtonGlyphColor2, Color.White);
            colors[CaptionPressedButtonInnerBorder2] = Color.FromArgb(CheckedBorderColor2, Color.White);
            colors[CaptionPressedButtonBorder1] = baseColor;
            colors[CaptionPressedButtonBorder2] = baseColor;
            colors[CaptionPressedButtonBorder3] = whiteColor;
            colors[CaptionPressedButtonGlass] = Color.FromArgb(RibbonLight, StateButtonPressedGlyphColor2, StateButtonPressedGlyphColor2,
                                                               StateButtonPressedGlyphColor2);
            colors[CaptionPressedButtonGlass2] = Color.FromArgb(0, 0, 0, 0);

            // Document and application name colors blend the input toward equal-channel grays
            // built from constants.
            colors[DocumentNameForeColor] = MixColors(color, Color.FromArgb(ControlBoxHotLightColor2, ControlBoxHotLightColor2, ControlBoxHotLightColor2), HotDarkColor);
            colors[DocumentNameForeColorInactive] = MixColors(color, Color.FromArgb(GalleryScrollButtonDisabledLight, GalleryScrollButtonDisabledLight, GalleryScrollButtonDisabledLight), HotSplitBorderColor);
            colors[ApplicationNameForeColor] = baseColor;
            colors[ApplicationNameForeColorInactive] = MixColors(color, Color.FromArgb(ControlBoxHotLightColor2, ControlBoxHotLightColor2, ControlBoxHotLightColor2), HotDarkColor);
            colors[DisabledImageColor] = MixColors(color, Color.FromArgb(CheckedBorderColor2, CheckedBorderColor2, CheckedBorderColor2), HotSplitBorderColor);

            // Window shadow is fixed black and does not depend on the input.
            colors[WindowShadowColor] = Color.Black;
            colors[DisabledTextColor] = MixColors(color, Color.FromArgb(GalleryScrollButtonDisabledLight, GalleryScrollButtonDisabledLight, GalleryScrollButtonDisabledLight), HotDarkColor);

            // These repeat the blends written earlier for the same caption slots with the same
            // arguments, so the values stored do not change.
            colors[ActiveFormCaptionColor1] = MixColors(color, Color.White, HotSplitBorderColor);
            colors[ActiveFormCaptionColor2] = MixColors(color, Color.White, HotBorderColor1);
            colors[ActiveFormCaptionColor3] = MixColors(color, Color.White, ActiveFormBorder4);
            colors[ActiveFormCaptionColor4] = MixColors(color, Color.White, CaptionBottomBorder);
            colors[ActiveFormCaptionColor5] = MixColors(color, Color.White, SelectedTabBackground);
            colors[ActiveFormCaptionColor6] = MixColors(color, Color.White, PressedBorderColor2);
            // GroupGlyphColor and StatusBarBorder use the same blend toward white, so the two
            // always match.
            colors[GroupGlyphColor] = MixColors(color, Color.White, ResizeGripperColor4);

            // Status-bar panel colors are all blends of the input toward white, each with a
            // different constant amount.
            colors[StatusBarBorder] = MixColors(color, Color.White, ResizeGripperColor4);
            colors[StatusBarLightPanelLight] = MixColors(color, Color.White, HotSplitBorderColor);
            colors[StatusBarLightPanelLightGradient] = MixColors(color, Color.White, HotBorderColor1);
            colors[StatusBarLightPanelDark] = MixColors(color, Color.White, ActiveFormBorder4);
            colors[StatusBarLightPanelDarkGradient] = MixColors(color, Color.White, PressedBorderColor2);
            colors[StatusBarDarkPanelLight] = MixColors(color, Color.White, HotSplitBorderColor);
            colors[StatusBarDarkPanelLightGradient] = MixColors(color, Color.White, CaptionBottomBorder);
            colors[StatusBarDarkPanelDark] = MixColors(color, Color.White, RibbonGroupShrinkLightGradient);
            colors[StatusBarDarkPanelDarkGradient] = MixColors(color, Color.White, TabHotBackground);
            // The gripper's dark color moves toward black and its light color is an equal-channel
            // constant color, so the two contrast for any input.
            colors[StatusBarGripperDarkColor] = MixColors(color, Color.Black, ResizeGripperColor4);
            colors[StatusBarGripperLightColor] = Color.FromArgb(StateButtonPressedGlyphColor2, StateButtonPressedGlyphColor2, StateButtonPressedGlyphColor2);

            // The caller receives a fresh array on each call; nothing is cached here.
            return colors;
        }


        /// <summary>
        /// Returns an opaque color whose channels are an integer weighted average: channel =
        /// color1·(C − p)/C + color2·p/C, where C is CheckedDarkColor and p is colorPercentage. For
        /// example, with p = C/2, a red of 200 blended with black gives 200·(C/2)/C + 0 = 100. p =
        /// 0 returns color1's channels exactly. Because the result is built with three-argument
        /// FromArgb, both inputs' alpha is dropped and the result is always opaque.
        /// </summary>
        private static Color MixColors(Color color1, Color color2, int colorPercentage)
        {
            // Capping p at C keeps the weight on color1 from going negative; any larger amount
            // returns color2's channels.
            if (colorPercentage > CheckedDarkColor)
            {
                colorPercentage = CheckedDarkColor;
            }
            // First color 
            // 0%											  100%
            // Second color

            int bRed = (color1.R*(CheckedDarkColor - colorPercentage)/CheckedDarkColor) +
                       (color2.R*colorPercentage/CheckedDarkColor);
            // Green and blue use the same formula as red. Each term is divided separately with
            // integer division, so the sum can fall one unit below the exact weighted value.
            int bGreen = (color1.G*(CheckedDarkColor - colorPercentage)/CheckedDarkColor) +
                         (color2.G*colorPercentage/CheckedDarkColor);
            int bBlue = (color1.B*(CheckedDarkColor - colorPercentage)/CheckedDarkColor) +
                        (color2.B*colorPercentage/CheckedDarkColor);

            // Each channel is capped at StateButtonPressedGlyphColor2 before the color is built,
            // which bounds the result from above.
            if (bRed > StateButtonPressedGlyphColor2)
                bRed = StateButtonPressedGlyphColor2;
            if (bGreen > StateButtonPressedGlyphColor2)
                bGreen = StateButtonPressedGlyphColor2;
            if (bBlue > StateButtonPressedGlyphColor2)
                bBlue = StateButtonPressedGlyphColor2;

            // Alpha is not carried over from either input; FromArgb with three channels yields a
            // fully opaque color.
            return Color.FromArgb(bRed, bGreen, bBlue);
        }
    }
}
