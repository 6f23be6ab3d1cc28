/*
 * Fills a Color array supplied by the caller with the Office 2007 palette entries for the hot,
 * pressed, checked, checked-hot, split-border and control-box states. Each slot index and each
 * color component comes from a UIColor member cast to int, so the numeric values of that enum
 * decide both where a color lands and what it is. CreatePalette only writes slots and never reads
 * back from the array, so its statements give the same result in any order.
 */
using System.Drawing;

namespace Janus.Windows.Common
{
    public partial class Office2007SchemeInformation
    {
        #region Constructor

        /// <summary>
        /// The constructor body is empty; it fills no palette, which happens in CreatePalette when
        /// an array is passed to it.
        /// </summary>
        public Office2007SchemeInformation()
        {
        }

        /// <summary>
        /// Assigns one Color per statement into p, at the index given by a UIColor member. The
        /// array must be long enough for the largest UIColor index used here, or the write throws
        /// IndexOutOfRangeException. Slots not named here keep whatever the caller put in them.
        /// Color.FromArgb throws ArgumentException when any component is outside 0 to 255, so every
        /// UIColor member used as a component must have a value in that range.
        /// </summary>
        private static void CreatePalette(Color[] p)
        {
            // Hot state: the three-argument FromArgb takes red, green and blue in that order and
            // makes the color fully opaque, with alpha 255.
            p[(int)UIColor.HotBorderColor1] = Color.FromArgb((int)UIColor.CaptionHotButtonSpotLight1, (int)UIColor.RibbonGroupShrinkHotDarkGradient, (int)UIColor.StateButtonGlyphColor2);
            p[(int)UIColor.HotBorderColor2] = Color.FromArgb((int)UIColor.TabBorderLight, (int)UIColor.TabHotAccent, (int)UIColor.ControlBoxBorderColor1);
            p[(int)UIColor.HotBorderColor3] = Color.FromArgb((int)UIColor.CaptionHotButtonSpotLight2, (int)UIColor.ScrollButtonLightColor, (int)UIColor.TooltipBorder);
            p[(int)UIColor.HotInnerBorderColor1] = Color.FromArgb((int)UIColor.StateButtonPressedGlyphColor2, (int)UIColor.StateButtonPressedGlyphColor2, (int)UIColor.ApplicationNameForeColorInactive);
            p[(int)UIColor.HotInnerBorderColor2] = Color.FromArgb((int)UIColor.StateButtonPressedGlyphColor2, (int)UIColor.CaptionPressedButtonGlass2, (int)UIColor.PressedInnerBorderColor2);
            p[(int)UIColor.HotLightColor] = Color.FromArgb((int)UIColor.StateButtonPressedGlyphColor2, (int)UIColor.StateButtonHotLightColor, (int)UIColor.ScrollButtonDarkColor);
            p[(int)UIColor.HotLightGradientColor] = Color.FromArgb((int)UIColor.StateButtonPressedGlyphColor2, (int)UIColor.CaptionHotButtonGlass2, (int)UIColor.GalleryScrollButtonLightGradient);
            p[(int)UIColor.HotDarkColor] = Color.FromArgb((int)UIColor.StateButtonPressedGlyphColor2, (int)UIColor.ScrollButtonLightColor, (int)UIColor.HotBorderColor3);
            p[(int)UIColor.HotDarkGradientColor] = Color.FromArgb((int)UIColor.StateButtonPressedGlyphColor2, (int)UIColor.CaptionHotButtonGlass2, (int)UIColor.GalleryScrollButtonDisabledDarkGradient);
            // This overload takes an alpha and a base color, so the entry is white with its alpha
            // taken from the UIColor value; it is the only entry here built on a named color.
            p[(int)UIColor.HotLightSpotColor] = Color.FromArgb((int)UIColor.PressedDarkColor, Color.White);

            // Pressed state, built the same way as the hot entries.
            p[(int)UIColor.PressedBorderColor1] = Color.FromArgb((int)UIColor.ArrowDisabledForeColor, (int)UIColor.ControlBoxBorderColor1, (int)UIColor.PressedBorderColor1);
            p[(int)UIColor.PressedBorderColor2] = Color.FromArgb((int)UIColor.FileMenuBottomDarkGradient, (int)UIColor.InactiveFormCaptionColor4, (int)UIColor.GroupPressedBorderColor1);
            p[(int)UIColor.PressedLightColor] = Color.FromArgb((int)UIColor.StateButtonPressedShadowColor, (int)UIColor.InactiveFormCaptionColor4, (int)UIColor.CheckedHotDarkGradientColor);
            p[(int)UIColor.PressedLightGradientColor] = Color.FromArgb((int)UIColor.CaptionPressedButtonBorder1, (int)UIColor.ControlBoxPressedSpotLightColor, (int)UIColor.ActiveFormBorder3);
            p[(int)UIColor.PressedDarkColor] = Color.FromArgb((int)UIColor.DocumentNameForeColorInactive, (int)UIColor.ControlBoxInnerBorder, (int)UIColor.RibbonLightGradient);
            p[(int)UIColor.PressedDarkGradientColor] = Color.FromArgb((int)UIColor.CaptionPressedButtonBorder1, (int)UIColor.ControlBoxSpotLightColor, (int)UIColor.SelectedTabBackgroundGradient);
            p[(int)UIColor.PressedInnerBorderColor1] = Color.FromArgb((int)UIColor.CaptionHotButtonTopShadow, (int)UIColor.FileMenuBottomLight, (int)UIColor.CheckedLightGradientColor);
            // The literal 0 sets the blue component to zero; the other entries below that end in 0
            // work the same way.
            p[(int)UIColor.PressedInnerBorderColor2] = Color.FromArgb((int)UIColor.StateButtonPressedShadowColor, (int)UIColor.GroupPressedLightColor1, 0);
            p[(int)UIColor.PressedInnerBorderColor3] = Color.FromArgb((int)UIColor.StateButtonPressedShadowColor, (int)UIColor.GroupPressedDarkColor2, (int)UIColor.RibbonLightGradient);
            // The four-argument overload reads alpha first, then red, green and blue, so this
            // entry, PressedLightSpotColor2 and CheckedLightSpotColor carry their own transparency
            // instead of 255.
            p[(int)UIColor.PressedLightSpotColor] = Color.FromArgb((int)UIColor.StateButtonPressedGlyphColor2, (int)UIColor.StateButtonPressedGlyphColor1, (int)UIColor.GroupPressedBorderColor1, (int)UIColor.PressedBorderColor1);
            p[(int)UIColor.PressedLightSpotColor2] = Color.FromArgb((int)UIColor.CaptionHotButtonLight, (int)UIColor.StateButtonPressedGlyphColor2, (int)UIColor.CaptionHotButtonTopShadow, (int)UIColor.ControlBoxHotLightColor2);

            // CheckedBorderColor1 and CheckedBorderColor2 use exactly the same arguments as
            // PressedBorderColor1 and PressedBorderColor2, so checked and pressed borders come out
            // as identical colors; editing one pair does not change the other.
            p[(int)UIColor.CheckedBorderColor1] = Color.FromArgb((int)UIColor.ArrowDisabledForeColor, (int)UIColor.ControlBoxBorderColor1, (int)UIColor.PressedBorderColor1);
            p[(int)UIColor.CheckedBorderColor2] = Color.FromArgb((int)UIColor.FileMenuBottomDarkGradient, (int)UIColor.InactiveFormCaptionColor4, (int)UIColor.GroupPressedBorderColor1);
            p[(int)UIColor.CheckedLightColor] = Color.FromArgb((int)UIColor.StateButtonHotLightColor, (int)UIColor.CaptionHotButtonLight, (int)UIColor.ActiveFormCaptionColor5);
            p[(int)UIColor.CheckedLightGradientColor] = Color.FromArgb((int)UIColor.StateButtonHotLightColor, (int)UIColor.ActiveFormCaptionColor4, (int)UIColor.PressedInnerBorderColor3);
            p[(int)UIColor.CheckedDarkColor] = Color.FromArgb((int)UIColor.StateButtonHotShadowColor, (int)UIColor.GalleryScrollButtonDisabledLightGradient, (int)UIColor.HeaderQABorderColor);
            p[(int)UIColor.CheckedDarkGradientColor] = Color.FromArgb((int)UIColor.StateButtonPressedShadowColor, (int)UIColor.RibbonGroupShrinkHotDark, (int)UIColor.CheckedHotBorderColor2);
            p[(int)UIColor.CheckedInnerBorderColor1] = Color.FromArgb((int)UIColor.StateButtonHotShadowColor, (int)UIColor.TabBorderLight, (int)UIColor.CheckedInnerBorderColor2);
            p[(int)UIColor.CheckedInnerBorderColor2] = Color.FromArgb((int)UIColor.StateButtonHotLightColor, (int)UIColor.RibbonGroupShrinkHotBorderGradient, (int)UIColor.PressedLightSpotColor2);
            p[(int)UIColor.CheckedInnerBorderColor3] = Color.FromArgb((int)UIColor.StateButtonPressedGlyphColor2, (int)UIColor.RibbonGroupShrinkHotDark, (int)UIColor.HeaderQABackgroundColor1);
            p[(int)UIColor.CheckedLightSpotColor] = Color.FromArgb((int)UIColor.StateButtonPressedGlyphColor2, (int)UIColor.StateButtonPressedGlyphColor1, (int)UIColor.CaptionPressedButtonSpotLight1, (int)UIColor.StateButtonGlyphColor2);
            // Checked-hot entries follow; all of them are opaque RGB.
            p[(int)UIColor.CheckedHotBorderColor1] = Color.FromArgb((int)UIColor.GalleryScrollButtonDark, (int)UIColor.ControlBoxHotDarkColor1, (int)UIColor.CheckedDarkGradientColor);
            p[(int)UIColor.CheckedHotBorderColor2] = Color.FromArgb((int)UIColor.ScrollButtonBorderDark, (int)UIColor.FileMenuButtonLight, (int)UIColor.GroupPressedDarkColor2);
            p[(int)UIColor.CheckedHotLightColor] = Color.FromArgb((int)UIColor.ApplicationNameForeColorInactive, (int)UIColor.ActiveFormCaptionColor5, (int)UIColor.CheckedHotLightSpotColor2);
            p[(int)UIColor.CheckedHotLightGradientColor] = Color.FromArgb((int)UIColor.CaptionPressedButtonSpotLight2, (int)UIColor.FileMenuDark, (int)UIColor.PressedBorderColor1);
            p[(int)UIColor.CheckedHotDarkColor] = Color.FromArgb((int)UIColor.CaptionHotButtonGlass2, (int)UIColor.ControlBoxPressedInnerBorder, (int)UIColor.SelectedTabBackgroundGradient);
            p[(int)UIColor.CheckedHotDarkGradientColor] = Color.FromArgb((int)UIColor.StateButtonHotLightColor, (int)UIColor.ActiveFormCaptionColor2, (int)UIColor.PressedBorderColor1);
            p[(int)UIColor.CheckedHotInnerBorderColor1] = Color.FromArgb((int)UIColor.ApplicationNameForeColor, (int)UIColor.GroupPressedBorderColor1, (int)UIColor.ButtonGroupLight);
            p[(int)UIColor.CheckedHotInnerBorderColor2] = Color.FromArgb((int)UIColor.StateButtonHotGlyphColor1, (int)UIColor.RibbonGroupShrinkHotLight, (int)UIColor.ControlBoxPressedDarkColor1);
            p[(int)UIColor.CheckedHotInnerBorderColor3] = Color.FromArgb((int)UIColor.StateButtonPressedGlyphColor1, (int)UIColor.GroupPressedShadowColor, (int)UIColor.ButtonGroupDarkGradient);
            p[(int)UIColor.CheckedHotLightSpotColor] = Color.FromArgb((int)UIColor.StateButtonPressedShadowColor, (int)UIColor.InactiveFormCaptionColor1, (int)UIColor.RibbonLightGradient);
            p[(int)UIColor.CheckedHotLightSpotColor2] = Color.FromArgb((int)UIColor.StateButtonPressedGlyphColor1, (int)UIColor.RibbonGroupShrinkHotLight, (int)UIColor.CheckedDarkGradientColor);

            // The four split-border entries, one each for the hot, checked, checked-hot and
            // pressed states.
            p[(int)UIColor.HotSplitBorderColor] = Color.FromArgb((int)UIColor.ContextualTabSeparator, (int)UIColor.HeaderQAInactiveBackgroundColorGradient, (int)UIColor.CheckedMenuBackgroundColor);
            p[(int)UIColor.CheckedSplitBorderColor] = Color.FromArgb((int)UIColor.ActiveFormCaptionColor3, (int)UIColor.GalleryScrollButtonDarkGradient, (int)UIColor.PressedInnerBorderColor2);
            p[(int)UIColor.CheckedHotSplitBorderColor] = Color.FromArgb((int)UIColor.GroupPressedDarkColor1, (int)UIColor.ControlBoxPressedInnerBorder, (int)UIColor.PressedLightColor);
            p[(int)UIColor.PressedSplitBorderColor] = Color.FromArgb((int)UIColor.ActiveFormCaptionColor2, (int)UIColor.ControlBoxHotLightColor1, (int)UIColor.HotDarkGradientColor);

            p[(int)UIColor.ControlBoxHotInnerBorder] = Color.FromArgb((int)UIColor.StateButtonPressedGlyphColor2, (int)UIColor.CaptionPressedButtonInnerBorder1, (int)UIColor.RibbonGroupShrinkLight);
            // Red, green and blue all come from the same member, so this entry and
            // ControlBoxPressedLightColor1 are grays with equal components.
            p[(int)UIColor.ControlBoxHotLightColor1] = Color.FromArgb((int)UIColor.StateButtonPressedGlyphColor2, (int)UIColor.StateButtonPressedGlyphColor2, (int)UIColor.StateButtonPressedGlyphColor2);
            p[(int)UIColor.ControlBoxHotLightColor2] = Color.FromArgb((int)UIColor.CaptionPressedButtonSpotLight2, (int)UIColor.RibbonBorderLight, (int)UIColor.PressedDarkColor);
            // ControlBoxHotDarkColor1 and ControlBoxHotDarkColor2 receive the same arguments and
            // so hold the same color.
            p[(int)UIColor.ControlBoxHotDarkColor1] = Color.FromArgb((int)UIColor.CaptionHotButtonSpotLight1, (int)UIColor.GroupPressedBorderColor1, (int)UIColor.RibbonLightGradient);
            p[(int)UIColor.ControlBoxHotDarkColor2] = Color.FromArgb((int)UIColor.CaptionHotButtonSpotLight1, (int)UIColor.GroupPressedBorderColor1, (int)UIColor.RibbonLightGradient);
            p[(int)UIColor.ControlBoxHotSpotLightColor] = Color.FromArgb((int)UIColor.StateButtonPressedGlyphColor2, (int)UIColor.CaptionPressedButtonInnerBorder1, 0);
            // ControlBoxPressedSpotLightColor below repeats these arguments and gets the same
            // color.
            p[(int)UIColor.ControlBoxPressedInnerBorder] = Color.FromArgb((int)UIColor.StateButtonHotGlyphColor2, (int)UIColor.ControlBoxPressedDarkColor1, 0);
            p[(int)UIColor.ControlBoxPressedLightColor1] = Color.FromArgb((int)UIColor.StateButtonPressedGlyphColor2, (int)UIColor.StateButtonPressedGlyphColor2, (int)UIColor.StateButtonPressedGlyphColor2);
            p[(int)UIColor.ControlBoxPressedLightColor2] = Color.FromArgb((int)UIColor.TooltipBackgroundGradientColor, (int)UIColor.GalleryScrollButtonDisabledLight, (int)UIColor.PressedBorderColor2);
            // ControlBoxPressedDarkColor1 and ControlBoxPressedDarkColor2 are likewise identical.
            p[(int)UIColor.ControlBoxPressedDarkColor1] = Color.FromArgb((int)UIColor.FileMenuBottomDark, (int)UIColor.CheckedBorderColor2, 0);
            p[(int)UIColor.ControlBoxPressedDarkColor2] = Color.FromArgb((int)UIColor.FileMenuBottomDark, (int)UIColor.CheckedBorderColor2, 0);
            p[(int)UIColor.ControlBoxPressedSpotLightColor] = Color.FromArgb((int)UIColor.StateButtonHotGlyphColor2, (int)UIColor.ControlBoxPressedDarkColor1, 0);
        }

        #endregion
    }
}
