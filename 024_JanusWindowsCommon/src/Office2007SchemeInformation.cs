using System.Drawing;

namespace Janus.Windows.Common
{
    /// <summary>
    /// Information about how a control appears in each <see cref="Office2007ColorScheme"/>.
    /// </summary>
    public partial class Office2007SchemeInformation
    {
        public const int MenuBorder = 0;
        public const int MenuBackground = 1;
        public const int ImageAreaBackground = 2;
        public const int MenuSeparator = 3;
        public const int MenuSeparatorBackground = 4;
        public const int MenuResizeBarBorder = 5;
        public const int MenuResizeBarBackgroundGradient = 6;
        public const int ResizeGripperColor1 = 7;
        public const int ResizeGripperColor2 = 8;
        public const int ResizeGripperColor3 = 9;
        public const int ResizeGripperColor4 = 10;
        public const int RibbonBackgroundGradient = 11;
        public const int TabStrip = 12;
        public const int TabBorder = 13;
        public const int ContextualTabBorder = 14;
        public const int TabHotBackground = 15;
        public const int RibbonBorder = 16;
        public const int Border = 17;
        public const int BorderLight = 18;
        public const int BorderDark = 19;
        public const int RibbonLight = 20;
        public const int RibbonLightGradient = 21;
        public const int RibbonDark = 22;
        public const int RibbonDarkGradient = 23;
        public const int RibbonGroupFooter = 24;
        public const int RibbonGroupFooterGradient = 25;
        public const int RibbonGroupHotLight = 26;
        public const int RibbonGroupHotLightGradient = 27;
        public const int RibbonGroupHotDark = 28;
        public const int RibbonGroupHotDarkGradient = 29;
        public const int RibbonGroupHotFooter = 30;
        public const int RibbonGroupHotFooterGradient = 31;
        public const int RibbonGroupBorder = 32;
        public const int RibbonGroupBorderGradient = 33;
        public const int RibbonGroupHotBorder = 34;
        public const int RibbonGroupHotBorderGradient = 35;
        public const int RibbonGroupShrinkBorder = 36;
        public const int RibbonGroupShrinkBorderGradient = 37;
        public const int ShrinkImageBorder = 38;
        public const int RibbonGroupShrinkLight = 39;
        public const int RibbonGroupShrinkLightGradient = 40;
        public const int RibbonGroupShrinkDark = 41;
        public const int RibbonGroupShrinkDarkGradient = 42;
        public const int HeaderQABorderColor = 43;
        public const int HeaderQABorderColorGradient = 44;
        public const int HeaderQABackgroundColor = 45;
        public const int HeaderQABackgroundColor1 = 46;
        public const int QABarBorderColor = 47;
        public const int QABarBackgroundColor = 48;
        public const int QABarBackgroundColorGradient = 49;
        public const int SelectedTabBackground = 50;
        public const int SelectedTabBackgroundGradient = 51;
        public const int SeparatorLine = 52;
        public const int ButtonGroupLight = 53;
        public const int ButtonGroupLightGradient = 54;
        public const int ButtonGroupDarkColor = 55;
        public const int ButtonGroupDarkGradient = 56;
        public const int GalleryBackground = 57;
        public const int GalleryHotBackground = 58;
        public const int GalleryBorder = 59;
        public const int CaptionBottomBorder = 60;
        public const int CaptionBottomBorderLight = 61;
        public const int ActiveFormBorder = 62;
        public const int ActiveFormBorder2 = 63;
        public const int ActiveFormBorder3 = 64;
        public const int ActiveFormBorder4 = 65;
        public const int InactiveFormBorder = 66;
        public const int InactiveFormBorder2 = 67;
        public const int InactiveFormBorder3 = 68;
        public const int InactiveFormBorder4 = 69;
        public const int HotBorderColor1 = 70;
        public const int HotBorderColor2 = 71;
        public const int HotBorderColor3 = 72;
        public const int HotLightColor = 73;
        public const int HotLightGradientColor = 74;
        public const int HotDarkColor = 75;
        public const int HotDarkGradientColor = 76;
        public const int HotInnerBorderColor1 = 77;
        public const int HotInnerBorderColor2 = 78;
        public const int HotLightSpotColor = 79;
        public const int HotSplitBorderColor = 80;
        public const int PressedSplitBorderColor = 81;
        public const int CheckedSplitBorderColor = 82;
        public const int CheckedHotSplitBorderColor = 83;
        public const int PressedBorderColor1 = 84;
        public const int PressedBorderColor2 = 85;
        public const int PressedLightColor = 86;
        public const int PressedLightGradientColor = 87;
        public const int PressedLightSpotColor = 88;
        public const int PressedLightSpotColor2 = 89;
        public const int PressedDarkColor = 90;
        public const int PressedDarkGradientColor = 91;
        public const int PressedInnerBorderColor1 = 92;
        public const int PressedInnerBorderColor2 = 93;
        public const int PressedInnerBorderColor3 = 94;
        public const int CheckedBorderColor1 = 95;
        public const int CheckedBorderColor2 = 96;
        public const int CheckedLightColor = 97;
        public const int CheckedLightGradientColor = 98;
        public const int CheckedLightSpotColor = 99;
        public const int CheckedDarkColor = 100;
        public const int CheckedDarkGradientColor = 101;
        public const int CheckedInnerBorderColor1 = 102;
        public const int CheckedInnerBorderColor2 = 103;
        public const int CheckedInnerBorderColor3 = 104;
        public const int CheckedHotBorderColor1 = 105;
        public const int CheckedHotBorderColor2 = 106;
        public const int CheckedHotLightColor = 107;
        public const int CheckedHotLightGradientColor = 108;
        public const int CheckedHotLightSpotColor = 109;
        public const int CheckedHotLightSpotColor2 = 110;
        public const int CheckedHotDarkColor = 111;
        public const int CheckedHotDarkGradientColor = 112;
        public const int CheckedHotInnerBorderColor1 = 113;
        public const int CheckedHotInnerBorderColor2 = 114;
        public const int CheckedHotInnerBorderColor3 = 115;
        public const int CheckedMenuCommandBorder = 116;
        public const int CheckedMenuBackgroundColor = 117;
        public const int ControlBoxBorderColor1 = 118;
        public const int ControlBoxBorderColor2 = 119;
        public const int ControlBoxInnerBorder = 120;
        public const int ControlBoxLightColor1 = 121;
        public const int ControlBoxLightColor2 = 122;
        public const int ControlBoxDarkColor1 = 123;
        public const int ControlBoxDarkColor2 = 124;
        public const int ControlBoxSpotLightColor = 125;
        public const int ControlBoxHotInnerBorder = 126;
        public const int ControlBoxHotLightColor1 = 127;
        public const int ControlBoxHotLightColor2 = 128;
        public const int ControlBoxHotDarkColor1 = 129;
        public const int ControlBoxHotDarkColor2 = 130;
        public const int ControlBoxHotSpotLightColor = 131;
        public const int ControlBoxPressedInnerBorder = 132;
        public const int ControlBoxPressedLightColor1 = 133;
        public const int ControlBoxPressedLightColor2 = 134;
        public const int ControlBoxPressedDarkColor1 = 135;
        public const int ControlBoxPressedDarkColor2 = 136;
        public const int ControlBoxPressedSpotLightColor = 137;
        public const int ArrowForeColor = 138;
        public const int ArrowDisabledForeColor = 139;
        public const int GalleryScrollButtonLight = 140;
        public const int GalleryScrollButtonLightGradient = 141;
        public const int GalleryScrollButtonDark = 142;
        public const int GalleryScrollButtonDarkGradient = 143;
        public const int GalleryScrollButtonDisabledLight = 144;
        public const int GalleryScrollButtonDisabledLightGradient = 145;
        public const int GalleryScrollButtonDisabledDark = 146;
        public const int GalleryScrollButtonDisabledDarkGradient = 147;
        public const int FileMenuBorder = 148;
        public const int FileMenuBackground = 149;
        public const int FileMenuLight = 150;
        public const int FileMenuLightGradient = 151;
        public const int FileMenuDark = 152;
        public const int FileMenuDarkGradient = 153;
        public const int StateButtonShadowColor = 154;
        public const int StateButtonGlyphColor1 = 155;
        public const int StateButtonGlyphColor2 = 156;
        public const int StateButtonLightColor = 157;
        public const int InactiveStateButtonShadowColor = 158;
        public const int InactiveStateButtonGlyphColor1 = 159;
        public const int InactiveStateButtonGlyphColor2 = 160;
        public const int TabHotBorder = 161;
        public const int RibbonForeColorDark = 162;
        public const int ControlBoxMenuRightPanelColor = 163;
        public const int FileMenuBottomLight = 164;
        public const int FileMenuBottomLightGradient = 165;
        public const int FileMenuBottomDark = 166;
        public const int TabHotAccent = 167;
        public const int GroupPressedBorderColor1 = 168;
        public const int GroupPressedBorderColor2 = 169;
        public const int GroupPressedLightColor1 = 170;
        public const int GroupPressedLightColor2 = 171;
        public const int GroupPressedDarkColor1 = 172;
        public const int GroupPressedDarkColor2 = 173;
        public const int GroupPressedShadowColor = 174;
        public const int ActiveFormCaptionColorBottom = 175;
        public const int ActiveFormCaptionColor1 = 176;
        public const int ActiveFormCaptionColor2 = 177;
        public const int ActiveFormCaptionColor3 = 178;
        public const int ActiveFormCaptionColor4 = 179;
        public const int ActiveFormCaptionColor5 = 180;
        public const int ActiveFormCaptionColor6 = 181;
        public const int InactiveFormCaptionColor1 = 182;
        public const int InactiveFormCaptionColor2 = 183;
        public const int InactiveFormCaptionColor3 = 184;
        public const int InactiveFormCaptionColor4 = 185;
        public const int TooltipBackgroundGradientColor = 186;
        public const int TooltipSeparatorColor = 187;
        public const int TooltipBorder = 188;
        public const int TabSeparatorColor = 189;
        public const int RibbonBorderLight = 190;
        public const int FileMenuButtonBorder = 191;
        public const int TabBorderLight = 192;
        public const int HeaderQAShadowColor = 193;
        public const int HeaderQAInactiveBackgroundColor = 194;
        public const int HeaderQAInactiveBackgroundColorGradient = 195;
        public const int FileMenuBottomDarkGradient = 196;
        public const int FileMenuButtonLight = 197;
        public const int FileMenuButtonLightGradient = 198;
        public const int FileMenuButtonDark = 199;
        public const int FileMenuButtonDarkGradient = 200;
        public const int HeaderQABackgroundColor2 = 201;
        public const int RibbonForeColorLight = 203;
        public const int FileMenuBorderLight = 204;
        public const int RibbonGroupShrinkHotBorder = 205;
        public const int RibbonGroupShrinkHotBorderGradient = 206;
        public const int RibbonGroupShrinkHotDark = 207;
        public const int RibbonGroupShrinkHotDarkGradient = 208;
        public const int RibbonGroupShrinkHotLight = 209;
        public const int RibbonGroupShrinkHotLightGradient = 210;
        public const int ScrollButtonBorderLight = 211;
        public const int ScrollButtonBorderDark = 212;
        public const int ScrollArrowForeColor1 = 213;
        public const int ScrollArrowForeColor2 = 214;
        public const int ScrollButtonLightColor = 215;
        public const int ScrollButtonLightColorGradient = 216;
        public const int ScrollButtonDarkColor = 217;
        public const int ScrollButtonDarkColorGradient = 218;
        public const int ContextualTabSeparator = 219;
        public const int CaptionHotButtonLight = 220;
        public const int CaptionHotButtonDark = 221;
        public const int CaptionHotButtonSpotLight1 = 222;
        public const int CaptionHotButtonSpotLight2 = 223;
        public const int CaptionHotButtonTopShadow = 224;
        public const int CaptionHotButtonInnerBorder1 = 225;
        public const int CaptionHotButtonInnerBorder2 = 226;
        public const int CaptionHotButtonBorder1 = 227;
        public const int CaptionHotButtonBorder2 = 228;
        public const int CaptionHotButtonBorder3 = 229;
        public const int CaptionHotButtonGlass = 230;
        public const int CaptionHotButtonGlass2 = 231;
        public const int CaptionPressedButtonLight = 232;
        public const int CaptionPressedButtonDark = 233;
        public const int CaptionPressedButtonSpotLight1 = 234;
        public const int CaptionPressedButtonSpotLight2 = 235;
        public const int CaptionPressedButtonTopShadow = 236;
        public const int CaptionPressedButtonInnerBorder1 = 237;
        public const int CaptionPressedButtonInnerBorder2 = 238;
        public const int CaptionPressedButtonBorder1 = 239;
        public const int CaptionPressedButtonBorder2 = 240;
        public const int CaptionPressedButtonBorder3 = 241;
        public const int CaptionPressedButtonGlass = 242;
        public const int CaptionPressedButtonGlass2 = 243;
        public const int DocumentNameForeColor = 244;
        public const int DocumentNameForeColorInactive = 245;
        public const int ApplicationNameForeColor = 246;
        public const int ApplicationNameForeColorInactive = 247;
        public const int DisabledImageColor = 248;
        public const int StateButtonHotShadowColor = 249;
        public const int StateButtonHotGlyphColor1 = 250;
        public const int StateButtonHotGlyphColor2 = 251;
        public const int StateButtonHotLightColor = 252;
        public const int StateButtonPressedShadowColor = 253;
        public const int StateButtonPressedGlyphColor1 = 254;
        public const int StateButtonPressedGlyphColor2 = 255;
        public const int StateButtonPressedLightColor = 256;
        public const int WindowShadowColor = 257;
        public const int DisabledTextColor = 258;
        public const int GroupGlyphColor = 259;
        public const int StatusBarBorder = 260;
        public const int StatusBarLightPanelLight = 261;
        public const int StatusBarLightPanelLightGradient = 262;
        public const int StatusBarLightPanelDark = 263;
        public const int StatusBarLightPanelDarkGradient = 264;
        public const int StatusBarDarkPanelLight = 265;
        public const int StatusBarDarkPanelLightGradient = 266;
        public const int StatusBarDarkPanelDark = 267;
        public const int StatusBarDarkPanelDarkGradient = 268;
        public const int StatusBarGripperDarkColor = 269;
        public const int StatusBarGripperLightColor = 270;

        private static Color[] default2007;
        private static Office2007ScrollBarRenderer defaultScrollbarRenderer;
        private static Office2007ControlRenderer defaultControlRenderer;

        internal static void Init()
        {
            default2007 = null;
            defaultScrollbarRenderer= null;
            defaultControlRenderer = null;
        }

        private static Color[] GetDefaultColors()
        {
            if (default2007 == null)
            {
                default2007 = GetColorsForScheme(VisualStyleManager.DefaultOffice2007ColorScheme, VisualStyleManager.DefaultOffice2007CustomColor);
            }
            return default2007;
        }

        public static Color[] GetSchemeColors()
        {
            return GetDefaultColors();
        }

        public static Color[] GetSchemeColors(Office2007ColorScheme officeColorScheme)
        {
            return GetSchemeColors(officeColorScheme, Color.Empty);
        }

        public static Color[] GetSchemeColors(Office2007ColorScheme officeColorScheme, Color customColor)
        {
            if (customColor == Color.Empty)
                customColor = VisualStyleManager.DefaultOffice2007CustomColor;
     
            if (officeColorScheme == Office2007ColorScheme.Default)
                officeColorScheme = VisualStyleManager.DefaultOffice2007ColorScheme;

            if (officeColorScheme == VisualStyleManager.DefaultOffice2007ColorScheme
                && customColor == VisualStyleManager.DefaultOffice2007CustomColor)
                return GetDefaultColors();

            return GetColorsForScheme(officeColorScheme, customColor);
        }

        #region Renderers

        private static Office2007ScrollBarRenderer GetDefaultScrollbarRenderer()
        {
            if (defaultScrollbarRenderer == null)
            {
                defaultScrollbarRenderer = new Office2007ScrollBarRenderer(VisualStyleManager.DefaultOffice2007ColorScheme
                   , VisualStyleManager.DefaultOffice2007CustomColor);
            }
            return defaultScrollbarRenderer;
        }

        public static Office2007ScrollBarRenderer GetScrollbarRenderer(Office2007ColorScheme officeColorScheme
            , Color customColor)
        {
            if (customColor == Color.Empty)
                customColor = VisualStyleManager.DefaultOffice2007CustomColor;
     
            if (officeColorScheme == Office2007ColorScheme.Default)
                officeColorScheme = VisualStyleManager.DefaultOffice2007ColorScheme;

            if (officeColorScheme == VisualStyleManager.DefaultOffice2007ColorScheme
                && customColor == VisualStyleManager.DefaultOffice2007CustomColor)
                return GetDefaultScrollbarRenderer();

            return new Office2007ScrollBarRenderer(officeColorScheme, customColor);
        }

        #region Development

        private static Office2007ControlRenderer GetDefaultControlRenderer()
        {
            if (defaultControlRenderer == null)
            {
                defaultControlRenderer = new Office2007ControlRenderer(VisualStyleManager.DefaultOffice2007ColorScheme
                   , VisualStyleManager.DefaultOffice2007CustomColor);
            }
            return defaultControlRenderer;
        }

        public static Office2007ControlRenderer GetControlRenderer(Office2007ColorScheme officeColorScheme
            , Color customColor)
        {
            if (customColor == Color.Empty)
                customColor = VisualStyleManager.DefaultOffice2007CustomColor;
     
            if (officeColorScheme == Office2007ColorScheme.Default)
                officeColorScheme = VisualStyleManager.DefaultOffice2007ColorScheme;

            if (officeColorScheme == VisualStyleManager.DefaultOffice2007ColorScheme
                && customColor == VisualStyleManager.DefaultOffice2007CustomColor)
                return GetDefaultControlRenderer();

            return new Office2007ControlRenderer(officeColorScheme, customColor);
        }

        #endregion

        #endregion

        private static Color[] GetColorsForScheme(Office2007ColorScheme scheme, Color customColor)
        {
            switch (scheme)
            {
                case Office2007ColorScheme.Silver:
                    return GetSilverColors();
                case Office2007ColorScheme.Black:
                    return GetBlackColors();
                case Office2007ColorScheme.Custom:
                    return GetCustomColors(customColor);
            }

            return GetBlueColors();
        }

        private static Color[] GetCustomColors(Color color)
        {
            float brightness = color.GetBrightness();
            if (brightness <= 0.25)
            {
                // Black
                return GetLightBlackColors(color);
            }

            if (brightness >= 0.75)
            {
                // Silver
                return GetLightSilverColors(color);
            }

            // Blue
            return GetLightBlueColors(color);
        }
    }
}
