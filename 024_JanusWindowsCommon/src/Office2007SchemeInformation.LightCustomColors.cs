/*
 * Builds a complete Office 2007 scheme color table from one base color. A base that is almost
 * white is first adjusted, and the untouched input is kept as well. Shades are then derived from
 * the base through Colorize calls, each pairing it with black, white or a fixed gray and an
 * amount. Each shade is written into many slots at once with chained assignments. Fixed,
 * input-independent colors are written last. The array is filled by SetCommonColors before
 * everything else, so any slot that both fill ends up with this method's value.
 */
using System.Drawing;


namespace Janus.Windows.Common
{

    public partial class Office2007SchemeInformation
    {
        #region Color information

        /// <summary>
        /// Returns a new array on each call, indexed by the scheme's slot constants. Most entries
        /// depend on o1, and the transparent and accent entries near the end are constant.
        /// </summary>
        private static Color[] CalculateColors(Color o1)
        {
            // The length is one more than StatusBarGripperLightColor, so every slot constant and
            // numeric index used below must be no greater than it, or the write throws
            // IndexOutOfRangeException at run time.
            Color[] colors = new Color[StatusBarGripperLightColor + 1];

            // Change color if color is too lighter (too close to white)
            Color o1org = o1;
            // GetBrightness is the HSL lightness from 0 to 1. For example, (250,250,250) gives
            // 500/510 ≈ 0.98 and is adjusted, while (240,240,240) gives ≈ 0.94 and is left alone.
            // Only o1 changes; o1org still holds the caller's color.
            if (o1.GetBrightness() > .95)
                o1 = Colorize(o1, Color.Black, 10);

            // These shades are computed once and shared by the large assignment groups below. The
            // ones passing black serve as borders and dark strokes, and the ones passing white
            // serve as backgrounds.
            Color o23 = Colorize(o1, Color.Black, 10);

            Color o912end = Colorize(o1, Color.Black, 25);

            Color o28end = Colorize(o1, Color.Black, 35);

            Color o38end = Colorize(o1, Color.White, 25);
            Color o41end = Colorize(o1, Color.White, 40);
            Color o132end = Colorize(o1, Color.White, 50);

            // This must run before the assignments below. They write afterwards, so for any slot
            // both touch, the value set here wins.
            SetCommonColors(colors);

            // C# assignment is right-associative, so every slot in the chain receives o23. Color
            // is a struct, so each slot holds its own value and a later write to one slot leaves
            // the others unchanged. The bare numeric indices share the array with the named
            // constants, so if a name equals one of those numbers, whichever write comes later
            // wins.
            colors[TabBorder] = colors[ContextualTabBorder] = colors[Border] = colors[RibbonBorder]
                = colors[RibbonGroupBorder] = colors[RibbonGroupHotFooterGradient] = colors[RibbonGroupShrinkHotBorder]
                = colors[HeaderQABorderColorGradient] = colors[QABarBorderColor]
                = colors[StateButtonGlyphColor2] = colors[StateButtonHotGlyphColor2] = colors[StateButtonPressedGlyphColor2]
                = colors[ControlBoxBorderColor1] = colors[ControlBoxBorderColor2]
                = colors[GroupPressedBorderColor1] = colors[GroupPressedShadowColor] = colors[9]
                = colors[CaptionPressedButtonLight] = colors[CaptionPressedButtonBorder1]
                = colors[CaptionPressedButtonBorder2] = o23;

            colors[ContextualTabSeparator] = colors[BorderDark] = colors[RibbonGroupShrinkBorderGradient]
                = colors[SeparatorLine] = colors[GalleryBorder] = colors[ActiveFormBorder] = colors[ArrowForeColor]
                = colors[FileMenuBorder] = colors[StateButtonGlyphColor1] = colors[StateButtonHotGlyphColor1]
                = colors[StateButtonPressedGlyphColor1] = colors[TooltipSeparatorColor] = colors[FileMenuButtonBorder]
                = colors[ResizeGripperColor4] = colors[0] = colors[ScrollArrowForeColor2]
                = colors[CaptionPressedButtonDark] = o912end;

            colors[RibbonGroupBorderGradient] = colors[RibbonGroupShrinkHotBorderGradient]
                = colors[StateButtonShadowColor] = colors[StateButtonHotShadowColor] = colors[StateButtonPressedShadowColor]
                = colors[RibbonForeColorDark] = colors[RibbonForeColorLight] = colors[TooltipBorder]
                = colors[ScrollArrowForeColor1] = colors[ApplicationNameForeColor] = o28end;

            colors[TabStrip] = colors[RibbonBackgroundGradient] = colors[RibbonGroupFooter]
                = colors[ActiveFormBorder2] = colors[ActiveFormBorder4] = colors[HeaderQABackgroundColor1]
                = colors[GalleryScrollButtonDark] = colors[FileMenuBackground] = colors[InactiveStateButtonGlyphColor2]
                = colors[ControlBoxLightColor2] = colors[ControlBoxDarkColor2] = colors[5] = o38end;

            colors[BorderLight] = colors[RibbonGroupHotFooter] = colors[GalleryBackground] = colors[ActiveFormBorder3]
                = colors[HeaderQABackgroundColor2] = colors[HeaderQAInactiveBackgroundColor]
                = colors[CaptionBottomBorderLight] = colors[GalleryScrollButtonLightGradient]
                = colors[ControlBoxMenuRightPanelColor] = colors[FileMenuButtonDark] = colors[GroupPressedDarkColor2]
                = colors[TooltipBackgroundGradientColor] = colors[7] = colors[4] = o41end;

            colors[TabBorderLight] = colors[RibbonGroupHotDark] = colors[GalleryHotBackground]
                = colors[HeaderQABackgroundColor] = colors[HeaderQAInactiveBackgroundColorGradient]
                = colors[GalleryScrollButtonLight] = colors[GalleryScrollButtonDarkGradient]
                = colors[FileMenuButtonLight] = colors[FileMenuButtonLightGradient] = colors[FileMenuButtonDarkGradient]
                = colors[GroupPressedLightColor1] = colors[2] = o132end;

            colors[RibbonGroupFooterGradient] = colors[HeaderQABorderColor] = colors[CaptionBottomBorder]
                = colors[InactiveStateButtonGlyphColor1] = colors[ControlBoxDarkColor1] = colors[GroupPressedBorderColor2]
                = colors[GroupPressedLightColor2] = colors[TabSeparatorColor] = colors[8] = colors[3] = colors[6]
                = colors[CaptionPressedButtonBorder3] = o1org;

            // Highlight and inner-border slots are pure white whatever the input is.
            colors[RibbonGroupHotDarkGradient] = colors[FileMenuBorderLight] = colors[StateButtonLightColor]
                = colors[StateButtonHotLightColor] = colors[StateButtonPressedLightColor]
                = colors[ControlBoxInnerBorder] = colors[ControlBoxLightColor1] = colors[ControlBoxSpotLightColor]
                = Color.White;

            colors[RibbonGroupHotBorder] = colors[RibbonGroupBorder];
            colors[RibbonGroupHotBorderGradient] = colors[RibbonGroupBorderGradient];

            // These ribbon shades are built from o1org rather than o1, so a near-white input is
            // not darkened first. They can therefore differ from the o1-based shades of the same
            // amount further down.
            colors[RibbonLightGradient] = colors[RibbonDarkGradient] = Colorize(o1org, Color.White, 60);
            colors[RibbonDark] = Colorize(o1org, Color.White, 30);
            colors[RibbonGroupHotLight] = Colorize(o1org, Color.White, 65);
            colors[RibbonGroupHotLightGradient] = Colorize(o1org, Color.White, 85);
            colors[RibbonGroupShrinkBorder] = Colorize(o1org, Color.Black, 10);

            // From here on, shades use o1 (the adjusted base) paired with white at several
            // amounts. Slots sharing an amount share one Colorize call and one stored value.
            colors[RibbonLight] = colors[RibbonGroupShrinkHotDarkGradient] = colors[ButtonGroupLight]
                = colors[ActiveFormCaptionColorBottom] = colors[ActiveFormCaptionColor2] = colors[InactiveFormCaptionColor3]
                = colors[QABarBackgroundColor] = colors[FileMenuDarkGradient] = colors[CaptionHotButtonBorder2]
                = colors[StatusBarDarkPanelLightGradient] = Colorize(o1, Color.White, 50);

            colors[SelectedTabBackgroundGradient] = colors[ButtonGroupDarkGradient] = colors[ActiveFormCaptionColor1]
                = colors[FileMenuDark] = colors[FileMenuBottomDark] = colors[StatusBarLightPanelLight]
                = colors[StatusBarDarkPanelLight] = Colorize(o1, Color.White, 60);

            colors[RibbonGroupShrinkLightGradient] = colors[ActiveFormCaptionColor5] = colors[GroupPressedDarkColor1]
                = colors[StatusBarLightPanelDark] = Colorize(o1, Color.White, 30);

            colors[RibbonGroupShrinkDark] = Colorize(o1, Color.White, 10);

            colors[RibbonGroupShrinkDarkGradient] = colors[RibbonGroupShrinkHotLight] = colors[SelectedTabBackground]
                = colors[InactiveFormBorder2] = colors[InactiveFormBorder4] = Colorize(o1, Color.White, 80);

            colors[RibbonGroupShrinkHotLightGradient] = colors[InactiveFormCaptionColor1]
                = colors[GalleryScrollButtonDisabledDark] = colors[FileMenuLightGradient]
                = colors[FileMenuBottomLightGradient] = colors[FileMenuBottomDarkGradient]
                = colors[ScrollButtonLightColorGradient] = Colorize(o1, Color.White, 75);

            colors[RibbonGroupShrinkLight] = colors[RibbonGroupShrinkHotDark] = colors[ActiveFormCaptionColor6]
                = colors[InactiveFormCaptionColor4] = colors[InactiveFormBorder3] = colors[FileMenuLight]
                = colors[FileMenuBottomLight] = colors[ScrollButtonDarkColor] = colors[CaptionHotButtonDark]
                = colors[CaptionHotButtonBorder3] = colors[StatusBarLightPanelDarkGradient] = Colorize(o1, Color.White, 70);

            colors[ButtonGroupLightGradient] = colors[InactiveFormCaptionColor2] = colors[QABarBackgroundColorGradient]
                = Colorize(o1, Color.White, 55);

            colors[ButtonGroupDarkColor] = Colorize(o1, Color.White, 20);

            colors[ActiveFormCaptionColor3] = Colorize(o1, Color.White, 45);

            colors[ActiveFormCaptionColor4] = colors[InactiveFormBorder] = colors[CaptionHotButtonBorder1]
                = colors[StatusBarLightPanelLightGradient] = Colorize(o1, Color.White, 40);

            colors[GalleryScrollButtonDisabledLight] = colors[RibbonBorderLight] = colors[1] = Colorize(o1, Color.White, 95);

            colors[GalleryScrollButtonDisabledLightGradient] = colors[GalleryScrollButtonDisabledDarkGradient]
                = colors[CaptionHotButtonLight] = Colorize(o1, Color.White, 85);

            colors[ScrollButtonLightColor] = colors[ScrollButtonDarkColorGradient] = Colorize(o1, Color.White, 90);

            colors[StatusBarDarkPanelDark] = Colorize(o1, Color.White, 25);
            colors[StatusBarDarkPanelDarkGradient] = Colorize(o1, Color.White, 0);

            // The small black-paired amounts (0, 5, 20, 30) are for borders and gripper strokes on
            // the status bar and scroll buttons.
            colors[ScrollButtonBorderLight] = Colorize(o1, Color.Black, 0);
            colors[ScrollButtonBorderDark] = Colorize(o1, Color.Black, 5);
            colors[GroupGlyphColor] = colors[StatusBarBorder] = Colorize(o1, Color.Black, 20);
            colors[StatusBarGripperDarkColor] = Colorize(o1, Color.Black, 30);

            // These disabled and inactive slots pair o1 with fixed grays instead of black or
            // white, at amounts 75 or 80, so they follow the input color only partly.
            colors[ArrowDisabledForeColor] = Colorize(o1, Color.FromArgb(183, 183, 183), 80);
            colors[InactiveStateButtonShadowColor] = Colorize(o1, Color.FromArgb(146, 146, 146), 80);
            colors[DocumentNameForeColor] = colors[ApplicationNameForeColorInactive]
                = Colorize(o1, Color.FromArgb(128, 128, 128), 75);
            colors[DocumentNameForeColorInactive] = Colorize(o1, Color.FromArgb(144, 144, 144), 80);
            colors[DisabledImageColor] = Colorize(o1, Color.FromArgb(96, 96, 96), 80);
            colors[DisabledTextColor] = Colorize(o1, Color.FromArgb(144, 144, 144), 75);

            // Tab-hot and checked-menu accents are fixed RGB values and do not follow o1 at all.
            colors[TabHotAccent] = Color.FromArgb(254, 209, 94);
            colors[TabHotBorder] = Color.FromArgb(166, 164, 164);
            colors[TabHotBackground] = Color.FromArgb(253, 170, 0);
            // FromArgb(alpha, baseColor) keeps white's RGB with alpha 32, giving a mostly
            // transparent overlay.
            colors[HeaderQAShadowColor] = Color.FromArgb(32, Color.White);
            colors[CheckedMenuCommandBorder] = Color.FromArgb(242, 149, 54);
            colors[CheckedMenuBackgroundColor] = Color.FromArgb(255, 227, 149);

            // The caption button glass and spotlight slots use low alpha values (12, 16, 20, 32)
            // so they blend over whatever is painted beneath. The inner borders use higher alpha
            // (96, 160).
            colors[CaptionHotButtonSpotLight1] = Color.FromArgb(12, 255, 255, 255);
            colors[CaptionHotButtonSpotLight2] = Color.FromArgb(16, 255, 255, 255);
            colors[CaptionHotButtonTopShadow] = colors[CaptionHotButtonGlass]
                = colors[CaptionPressedButtonTopShadow] = Color.FromArgb(32, 255, 255, 255);
            colors[CaptionHotButtonInnerBorder1] = colors[CaptionPressedButtonInnerBorder1] = Color.FromArgb(160, Color.White);
            colors[CaptionHotButtonInnerBorder2] = colors[CaptionPressedButtonInnerBorder2] = Color.FromArgb(96, Color.White);
            // All four components are zero, so this is fully transparent black.
            colors[CaptionHotButtonGlass2] = colors[CaptionPressedButtonGlass2] = Color.FromArgb(0, 0, 0, 0);
            colors[CaptionPressedButtonSpotLight1] = Color.FromArgb(12, 240, 250, 255);
            colors[CaptionPressedButtonSpotLight2] = Color.FromArgb(16, 240, 250, 255);
            colors[CaptionPressedButtonGlass] = Color.FromArgb(20, 255, 255, 255);

            colors[WindowShadowColor] = Color.Black;
            // The three-argument FromArgb sets alpha to 255, so this is opaque white. It is the
            // last slot, the one whose constant sets the array's length.
            colors[StatusBarGripperLightColor] = Color.FromArgb(255, 255, 255);

            // The caller receives the only reference to this freshly built array. Nothing is
            // cached here.
            return colors;
        }
        #endregion
    }
}
