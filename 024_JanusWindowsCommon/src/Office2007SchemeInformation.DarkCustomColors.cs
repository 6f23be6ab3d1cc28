/*
 * Builds a fresh table of 271 colors from one base color and returns it, with each slot addressed
 * by a named integer constant. The method first computes a few shared tones from the base color.
 * It then calls InitColors on the new array and fills most named slots: some with those tones,
 * some with GetColor blends of the base color or of the light tone against white or black, and
 * some with fixed ARGB values. The same constants also serve as numeric arguments to GetColor and
 * Color.FromArgb, so changing a constant's value moves its slot and also alters every color
 * computed from that number.
 */
using System.Drawing;

namespace Janus.Windows.Common
{
    /// <summary>
    /// Class that stores the scheme color and image information used to render the components in RenderMode O2k7 
    /// </summary>
    public partial class Office2007SchemeInformation
    {
        #region Static Methods
        /// <summary>
        /// Each call allocates and returns a new array, and the method touches no fields, so two
        /// callers never share a table through this method. The only input is baseColor, a struct
        /// that cannot be null, and every result slot is derived from it, from white or black, or
        /// from fixed values.
        /// </summary>
        private static Color[] GetColors(Color baseColor)
        {
            // Valid indexes are 0 through 270, so every named constant used as an index below must
            // be under 271 or the assignment throws IndexOutOfRangeException.
            Color[] colors = new Color[271];
            #region Init Vars

            Color lightMouseOver;
            // This light tone is the second seed after baseColor. Many later slots are blended
            // from it rather than from the base (ribbon light and dark, shrink, inactive caption
            // and border, scroll and gallery disabled colors), so changing this line shifts all of
            // them at once.
            lightMouseOver = GetColor(baseColor, Color.White, SelectedTabBackground);


            // This tone is reused unchanged for about a dozen slots: contextual tab, ribbon and
            // group borders, hot footer gradient, QA bar border, control box borders, group
            // pressed border and a low numbered slot. Computing it once keeps those slots equal.
            Color borderLight = GetColor(baseColor,
                                        Color.White,
                                        RibbonGroupFooterGradient);
            // The arguments match those used for TabBorder further down. The tone fills the dark
            // border, separator line, gallery border, active form border, arrow, tooltip
            // separator, file menu button border, scroll arrow and resize gripper slots.
            Color ribbonGroupFooter = GetColor(baseColor,
                                        Color.White,
                                        ResizeGripperColor4);

            // The dark border tone is the base color itself, with no blend. It ends up in
            // RibbonGroupBorderGradient, the shrink hot border gradient, the state button hot
            // shadow, the tooltip border and ScrollArrowForeColor1.
            Color borderDark = baseColor;

            // This ActiveFormBorder4 blend is used, among others, by the ribbon background
            // gradient, BorderLight, the group footer, the inactive state button glyph and the
            // control box light and dark panels.
            Color borderLight2 = GetColor(baseColor,
                                      Color.White,
                                      ActiveFormBorder4);

            // This tone is kept in a local so the hot footer, gallery scroll light gradient,
            // tooltip background gradient, application name and two low numbered slots all get the
            // same value.
            Color ribbonGroupHotBorder = GetColor(baseColor,
                                                  Color.White,
                                                  HotDarkColor);

            // This tone appears both as RibbonGroupHotDark and as the gallery scroll button light
            // and dark gradient ends.
            Color ribbonGroupHotDarkGradient = GetColor(baseColor,
                                                  Color.White,
                                                  PressedDarkColor);

            // InitColors runs after the locals are computed, because none of them read the array.
            // It runs before any slot is written, so every assignment below overrides whatever
            // InitColors stored there, and slots this method never assigns keep the InitColors
            // value.
            InitColors(colors);
            // The arguments match the ribbonGroupFooter local, so TabBorder starts out equal to
            // the slots filled from that local.
            colors[TabBorder] = GetColor(baseColor,
                                        Color.White,
                                        ResizeGripperColor4);

            colors[ContextualTabSeparator] = GetColor(baseColor,
                                        Color.White,
                                        RibbonGroupShrinkLightGradient);

            colors[TabStrip] = GetColor(baseColor,
                                        Color.White,
                                        RibbonGroupHotBorderGradient);
            // The tab light border uses the seed tone directly, without another blend.
            colors[TabBorderLight] = lightMouseOver;

            colors[ContextualTabBorder] = borderLight;
            // The ribbon background gradient and BorderLight share borderLight2, while Border and
            // RibbonBorder share borderLight. This gives the ribbon outline one light and one
            // darker step taken from the same base.
            colors[RibbonBackgroundGradient] = borderLight2;
            colors[Border] = borderLight;
            colors[BorderLight] = borderLight2;
            colors[BorderDark] = ribbonGroupFooter;
            colors[RibbonBorder] = borderLight;

            // This slot is a two-step blend: base to lightMouseOver at the top of the method, then
            // lightMouseOver toward white. The RibbonLight index written here is also passed as a
            // number to later GetColor and FromArgb calls, and those calls get the constant, not
            // this color.
            colors[RibbonLight] = GetColor(lightMouseOver,
                                           Color.White,
                                           CaptionBottomBorder);
            colors[RibbonLightGradient] = GetColor(lightMouseOver,
                                                   Color.White,
                                                   ButtonGroupDarkColor);

            colors[RibbonDark] = GetColor(lightMouseOver,
                                          Color.White,
                                          RibbonGroupShrinkLightGradient);
            colors[RibbonDarkGradient] = GetColor(lightMouseOver,
                                                  Color.White,
                                                  PressedDarkColor);

            colors[RibbonGroupFooter] = borderLight2;

            // The footer gradient runs from borderLight2 at the top down to the seed tone.
            colors[RibbonGroupFooterGradient] = lightMouseOver;

            colors[RibbonGroupBorder] = borderLight;
            // The group border gradient ends on the unblended base color.
            colors[RibbonGroupBorderGradient] = borderDark;

            colors[RibbonGroupHotLight] = GetColor(lightMouseOver,
                                                   Color.White,
                                                   ActiveFormBorder4);
            colors[RibbonGroupHotLightGradient] = GetColor(lightMouseOver,
                                                            Color.White,
                                                            PressedBorderColor2);

            colors[RibbonGroupHotDark] = ribbonGroupHotDarkGradient;
            // Pure white closes the hot dark gradient, so it does not follow the base color.
            colors[RibbonGroupHotDarkGradient] = Color.White;


            colors[RibbonGroupHotFooter] = ribbonGroupHotBorder;
            colors[RibbonGroupHotFooterGradient] = borderLight;

            colors[RibbonGroupHotBorder] = colors[RibbonGroupBorder];
            colors[RibbonGroupHotBorderGradient] = colors[RibbonGroupBorderGradient];

            // Here three index constants are passed as red, green and blue. Color.FromArgb throws
            // ArgumentException if any of them is outside 0 to 255, so raising one of these
            // constants can break this line even though the slot it names is unrelated.
            colors[TabHotAccent] = Color.FromArgb(StateButtonPressedGlyphColor1,
                                                  RibbonGroupShrinkHotLight,
                                                  PressedInnerBorderColor3);

            colors[TabHotBorder] = Color.White;

            colors[TabHotBackground] = Color.FromArgb(StateButtonPressedGlyphColor2,
                                                      RibbonGroupShrinkHotDarkGradient,
                                                      RibbonGroupBorder);

            // Unlike its neighbours, this blend goes from the light tone toward black, which gives
            // the shrink border a darker edge than the fills below it.
            colors[RibbonGroupShrinkBorder] = GetColor(lightMouseOver,
                                                                Color.Black,
                                                                ResizeGripperColor4);

            // The shrink border gradient reuses the shared footer tone, so it stays equal to
            // BorderDark and SeparatorLine.
            colors[RibbonGroupShrinkBorderGradient] = ribbonGroupFooter;

            colors[RibbonGroupShrinkLight] = GetColor(lightMouseOver,
                                                      Color.White,
                                                      HotBorderColor1);

            colors[RibbonGroupShrinkLightGradient] = GetColor(lightMouseOver,
                                                              Color.White,
                                                              RibbonGroupHotFooter);

            colors[RibbonGroupShrinkDark] = GetColor(lightMouseOver,
                                                     Color.White,
                                                     ResizeGripperColor4);

            colors[RibbonGroupShrinkDarkGradient] = GetColor(lightMouseOver,
                                                             Color.White,
                                                             HotSplitBorderColor);

            // The hot shrink border reuses the same pair as the normal group border (borderLight
            // then borderDark), so both group states share an outline.
            colors[RibbonGroupShrinkHotBorder] = borderLight;

            colors[RibbonGroupShrinkHotBorderGradient] = borderDark;

            colors[RibbonGroupShrinkHotLight] = GetColor(lightMouseOver,
                                                         Color.White,
                                                         HotDarkColor);

            colors[RibbonGroupShrinkHotLightGradient] = GetColor(lightMouseOver,
                                                                 Color.White,
                                                                 PressedBorderColor2);

            colors[RibbonGroupShrinkHotDark] = GetColor(lightMouseOver,
                                                        Color.White,
                                                        HotBorderColor1);

            colors[RibbonGroupShrinkHotDarkGradient] = GetColor(lightMouseOver,
                                                                Color.White,
                                                                SelectedTabBackground);

            colors[SelectedTabBackground] = GetColor(lightMouseOver,
                                                     Color.White,
                                                     HotSplitBorderColor);

            colors[SelectedTabBackgroundGradient] = GetColor(lightMouseOver,
                                                             Color.White,
                                                             CaptionBottomBorder);

            // From here the button group and gallery colors blend from baseColor instead of the
            // light tone. ButtonGroupLight and GalleryBackground use identical arguments.
            colors[ButtonGroupLight] = GetColor(baseColor,
                                                Color.White,
                                                PressedBorderColor2);

            colors[ButtonGroupLightGradient] = GetColor(baseColor,
                                                        Color.White,
                                                        PressedDarkColor);

            colors[ButtonGroupDarkColor] = GetColor(baseColor,
                                                    Color.White,
                                                    CheckedSplitBorderColor);

            colors[ButtonGroupDarkGradient] = GetColor(baseColor,
                                                       Color.White,
                                                       PressedInnerBorderColor1);

            colors[SeparatorLine] = ribbonGroupFooter;


            colors[GalleryBackground] = GetColor(baseColor,
                                                 Color.White,
                                                 PressedBorderColor2);

            colors[GalleryHotBackground] = GetColor(baseColor,
                                                    Color.White,
                                                    CheckedLightColor);

            colors[GalleryBorder] = ribbonGroupFooter;

            // The active caption colors all blend the base color. Caption colors 2, 3 and 6 pass
            // identical arguments, and colors 1 and 4 pass identical arguments.
            colors[ActiveFormCaptionColorBottom] = GetColor(baseColor,
                                                            Color.White,
                                                            RibbonGroupHotFooter);

            colors[ActiveFormCaptionColor1] = GetColor(baseColor,
                                                            Color.White,
                                                            TabHotBackground);

            colors[ActiveFormCaptionColor2] = GetColor(baseColor,
                                                           Color.White,
                                                           ResizeGripperColor4);

            colors[ActiveFormCaptionColor3] = GetColor(baseColor,
                                                           Color.White,
                                                           ResizeGripperColor4);

            colors[ActiveFormCaptionColor4] = GetColor(baseColor,
                                                    Color.White,
                                                    TabHotBackground);

            // This is the only caption color blended toward black rather than white.
            colors[ActiveFormCaptionColor5] = GetColor(baseColor,
                                                    Color.Black,
                                                    RibbonLight);

            colors[ActiveFormCaptionColor6] = GetColor(baseColor,
                                                    Color.White,
                                                    ResizeGripperColor4);

            colors[ActiveFormBorder] = ribbonGroupFooter;

            //Maximized
            colors[ActiveFormBorder2] = GetColor(baseColor,
                                                 Color.White,
                                                 RibbonGroupHotBorderGradient);

            // ActiveFormBorder2, at the line under the Maximized comment, and ActiveFormBorder4
            // here take the same arguments. ActiveFormBorder3 differs only in its weight.
            colors[ActiveFormBorder3] = GetColor(baseColor,
                                                 Color.White,
                                                 SelectedTabBackground);

            colors[ActiveFormBorder4] = GetColor(baseColor,
                                                 Color.White,
                                                 RibbonGroupHotBorderGradient);


            // The inactive caption colors use the light tone as their source, so they follow the
            // same two-step path as the ribbon light colors and differ from the active caption
            // colors that start from baseColor.
            colors[InactiveFormCaptionColor1] = GetColor(lightMouseOver,
                                                             Color.White,
                                                             ButtonGroupDarkColor);

            colors[InactiveFormCaptionColor2] = GetColor(lightMouseOver,
                                                          Color.White,
                                                          RibbonGroupShrinkLightGradient);

            colors[InactiveFormCaptionColor3] = GetColor(lightMouseOver,
                                                          Color.White,
                                                          RibbonGroupHotBorderGradient);

            colors[InactiveFormCaptionColor4] = GetColor(lightMouseOver,
                                                         Color.White,
                                                         SelectedTabBackground);


            colors[HeaderQABorderColor] = GetColor(baseColor,
                                                  Color.White,
                                                  RibbonGroupShrinkLightGradient);

            colors[HeaderQABorderColorGradient] = GetColor(baseColor,
                                               Color.White,
                                               RibbonLight);

            // The two-argument FromArgb keeps white's red, green and blue and takes the constant's
            // number as alpha, which gives a translucent white whose opacity is that number out of
            // 255. The number must be 0 to 255.
            colors[HeaderQAShadowColor] = Color.FromArgb(RibbonGroupBorder,
                                                        Color.White);

            // The four-argument form uses the first constant as alpha and one repeated constant
            // for red, green and blue. The result is a gray whose lightness is the same for the
            // four header QA background slots; only their alpha differs.
            colors[HeaderQABackgroundColor] = Color.FromArgb(HotSplitBorderColor,
                                                             StateButtonPressedGlyphColor2,
                                                             StateButtonPressedGlyphColor2,
                                                             StateButtonPressedGlyphColor2);

            colors[HeaderQABackgroundColor1] = Color.FromArgb(RibbonGroupShrinkLightGradient,
                                                              StateButtonPressedGlyphColor2,
                                                              StateButtonPressedGlyphColor2,
                                                              StateButtonPressedGlyphColor2);

            colors[HeaderQABackgroundColor2] = Color.FromArgb(8,
                                                              StateButtonPressedGlyphColor2,
                                                              StateButtonPressedGlyphColor2,
                                                              StateButtonPressedGlyphColor2);

            colors[HeaderQAInactiveBackgroundColor] = Color.FromArgb(QABarBackgroundColor,
                                                              StateButtonPressedGlyphColor2,
                                                              StateButtonPressedGlyphColor2,
                                                              StateButtonPressedGlyphColor2);

            colors[HeaderQAInactiveBackgroundColorGradient] = Color.FromArgb(4,
                                                  StateButtonPressedGlyphColor2,
                                                  StateButtonPressedGlyphColor2,
                                                  StateButtonPressedGlyphColor2);

            // InactiveFormBorder2 and InactiveFormBorder4 pass identical arguments, while borders
            // 1 and 3 use different weights from the same light tone.
            colors[InactiveFormBorder] = GetColor(lightMouseOver,
                                                  Color.White,
                                                  RibbonGroupHotFooter);
            colors[InactiveFormBorder2] = GetColor(lightMouseOver,
                                                     Color.White,
                                                     SelectedTabBackground);
            colors[InactiveFormBorder3] = GetColor(lightMouseOver,
                                                     Color.White,
                                                     HotBorderColor1);
            colors[InactiveFormBorder4] = GetColor(lightMouseOver,
                                                     Color.White,
                                                     SelectedTabBackground);

            // The caption bottom border uses the same arguments as FileMenuBorder and two file
            // menu bottom slots further down.
            colors[CaptionBottomBorder] = GetColor(baseColor,
                                                   Color.White,
                                                   RibbonGroupFooterGradient);

            colors[CaptionBottomBorderLight] = GetColor(baseColor,
                                                        Color.White,
                                                        RibbonGroupHotBorderGradient);

            colors[QABarBackgroundColor] = GetColor(lightMouseOver,
                                                    Color.White,
                                                    TabHotBackground);

            colors[QABarBackgroundColorGradient] = GetColor(lightMouseOver,
                                                            Color.White,
                                                            RibbonLight);

            colors[QABarBorderColor] = borderLight;

            colors[ArrowForeColor] = ribbonGroupFooter;

            // The second argument here is an opaque gray built with the three-argument FromArgb,
            // whose channels all equal one constant, instead of white or black. The constant must
            // be 0 to 255.
            colors[ArrowDisabledForeColor] = GetColor(lightMouseOver,
                                                     Color.FromArgb(InactiveFormCaptionColor2,
                                                                    InactiveFormCaptionColor2,
                                                                    InactiveFormCaptionColor2),
                                                     HotSplitBorderColor);


            // The gallery scroll button colors reuse three locals. The light pair runs from the
            // hot dark tone to the hot border tone, and the dark pair runs from borderLight2 back
            // to the hot dark tone, so the gradient turns back at its middle.
            colors[GalleryScrollButtonLight] = ribbonGroupHotDarkGradient;

            colors[GalleryScrollButtonLightGradient] = ribbonGroupHotBorder;

            colors[GalleryScrollButtonDark] = borderLight2;

            colors[GalleryScrollButtonDarkGradient] = ribbonGroupHotDarkGradient;

            // The disabled scroll colors all blend from the light tone. The light gradient and the
            // dark gradient pass identical arguments.
            colors[GalleryScrollButtonDisabledLight] = GetColor(lightMouseOver,
                                                              Color.White,
                                                              CheckedBorderColor1);


            colors[GalleryScrollButtonDisabledLightGradient] = GetColor(lightMouseOver,
                                                              Color.White,
                                                              PressedBorderColor2);

            colors[GalleryScrollButtonDisabledDark] = GetColor(lightMouseOver,
                                                              Color.White,
                                                              HotDarkColor);

            colors[GalleryScrollButtonDisabledDarkGradient] = GetColor(lightMouseOver,
                                                              Color.White,
                                                              PressedBorderColor2);

            colors[FileMenuBorder] = GetColor(baseColor,
                                             Color.White,
                                             RibbonGroupFooterGradient);

            colors[FileMenuBackground] = GetColor(baseColor,
                                              Color.White,
                                              RibbonGroupBorderGradient);

            colors[FileMenuLight] = GetColor(baseColor,
                                             Color.White,
                                             RibbonGroupShrinkLightGradient);

            colors[FileMenuLightGradient] = GetColor(baseColor,
                                             Color.White,
                                             HeaderQABackgroundColor);

            colors[FileMenuDark] = GetColor(baseColor,
                                            Color.White,
                                            RibbonGroupShrinkBorderGradient);

            colors[FileMenuDarkGradient] = GetColor(baseColor,
                                            Color.White,
                                            RibbonGroupHotBorder);

            colors[FileMenuBorderLight] = GetColor(baseColor,
                                             Color.White,
                                             QABarBorderColor);

            colors[StateButtonShadowColor] = GetColor(baseColor,
                                               Color.White,
                                               RibbonGroupHotFooter);

            colors[StateButtonGlyphColor1] = GetColor(baseColor,
                                                Color.White,
                                                SelectedTabBackground);

            colors[StateButtonGlyphColor2] = GetColor(baseColor,
                                                Color.White,
                                                ActiveFormBorder4);

            colors[StateButtonLightColor] = Color.FromArgb(0, 0, 0, 0);

            colors[InactiveStateButtonShadowColor] = GetColor(lightMouseOver,
                                                Color.FromArgb(GalleryScrollButtonDisabledDark,
                                                               GalleryScrollButtonDisabledDark,
                                                               GalleryScrollButtonDisabledDark),
                                                HotSplitBorderColor);

            // The inactive state glyph colors take the unblended light tones, while the hot glyph
            // colors below reuse the darker footer and border locals.
            colors[InactiveStateButtonGlyphColor1] = lightMouseOver;

            colors[InactiveStateButtonGlyphColor2] = borderLight2;

            colors[StateButtonHotShadowColor] = borderDark;

            colors[StateButtonHotGlyphColor1] = ribbonGroupFooter;

            colors[StateButtonHotGlyphColor2] = borderLight;

            colors[StateButtonHotLightColor] = Color.White;

            colors[StateButtonPressedShadowColor] = GetColor(baseColor,
                                                Color.White,
                                                RibbonGroupHotFooter);

            colors[StateButtonPressedGlyphColor1] = GetColor(baseColor,
                                                Color.White,
                                                SelectedTabBackground);

            colors[StateButtonPressedGlyphColor2] = GetColor(baseColor,
                                                Color.White,
                                                ActiveFormBorder4);
            colors[StateButtonPressedLightColor] = Color.Transparent;

            colors[RibbonForeColorDark] = baseColor;
            // The light ribbon fore color is an opaque gray with all three channels set to one
            // constant's number, while the dark fore color above it is the raw base color.
            colors[RibbonForeColorLight] = Color.FromArgb(StateButtonPressedGlyphColor2,
                                                StateButtonPressedGlyphColor2,
                                                StateButtonPressedGlyphColor2);

            colors[ControlBoxMenuRightPanelColor] = GetColor(baseColor,
                                                       Color.White,
                                                       PressedBorderColor2);

            // FileMenuBottomLight and FileMenuBottomDarkGradient pass identical arguments.
            colors[FileMenuBottomLight] = GetColor(baseColor,
                                           Color.White,
                                           RibbonGroupFooterGradient);

            colors[FileMenuBottomLightGradient] = GetColor(baseColor,
                                           Color.White,
                                           RibbonLight);

            colors[FileMenuBottomDark] = GetColor(baseColor,
                                           Color.White,
                                           TabHotBackground);

            colors[FileMenuBottomDarkGradient] = GetColor(baseColor,
                                           Color.White,
                                           RibbonGroupFooterGradient);

            // The file menu button light color is fixed white; the other three button stops blend
            // the base color.
            colors[FileMenuButtonLight] = Color.White;

            colors[FileMenuButtonLightGradient] = GetColor(baseColor,
                                              Color.White,
                                              PressedLightGradientColor);

            colors[FileMenuButtonDark] = GetColor(baseColor,
                                           Color.White,
                                           HotInnerBorderColor2);

            colors[FileMenuButtonDarkGradient] = GetColor(baseColor,
                                           Color.White,
                                           CheckedLightColor);

            // Both control box border colors share borderLight; the inner border, first light
            // color and spot light are fixed white.
            colors[ControlBoxBorderColor1] = borderLight;

            colors[ControlBoxBorderColor2] = borderLight;

            colors[ControlBoxInnerBorder] = Color.White;

            colors[ControlBoxLightColor1] = Color.White;

            colors[ControlBoxLightColor2] = borderLight2;

            colors[ControlBoxDarkColor1] = GetColor(baseColor,
                                                  Color.White,
                                                  RibbonGroupHotBorderGradient);

            colors[ControlBoxDarkColor2] = borderLight2;

            colors[ControlBoxSpotLightColor] = Color.White;

            // The two pressed group border colors come from locals, and the five other pressed
            // group colors below blend the base color toward white.
            colors[GroupPressedBorderColor1] = borderLight;
            colors[GroupPressedBorderColor2] = lightMouseOver;

            colors[GroupPressedLightColor1] = GetColor(baseColor,
                                                Color.White,
                                                PressedDarkColor);

            colors[GroupPressedLightColor2] = GetColor(baseColor,
                                                 Color.White,
                                                 CaptionBottomBorder);
            colors[GroupPressedDarkColor1] = GetColor(baseColor,
                                                Color.White,
                                                SelectedTabBackground);

            colors[GroupPressedDarkColor2] = GetColor(baseColor,
                                                Color.White,
                                                HotBorderColor1);

            colors[GroupPressedShadowColor] = GetColor(baseColor,
                                                Color.White,
                                                RibbonGroupShrinkLightGradient);
            // Tooltip colors reuse the locals: hot border tone for the background gradient, footer
            // tone for the separator and the raw base for the border.
            colors[TooltipBackgroundGradientColor] = ribbonGroupHotBorder;
            colors[TooltipSeparatorColor] = ribbonGroupFooter;

            colors[TooltipBorder] = borderDark;

            colors[TabSeparatorColor] = lightMouseOver;
            colors[RibbonBorderLight] = GetColor(lightMouseOver,
                                                Color.White,
                                                CheckedBorderColor1);

            colors[FileMenuButtonBorder] = ribbonGroupFooter;
            // Slots 0 through 9 are written by literal index. If a named constant has one of these
            // values, the write that comes later in this method decides the stored color.
            colors[7] = ribbonGroupHotBorder;

            colors[8] = lightMouseOver;

            colors[9] = borderLight;

            // Storing ribbonGroupFooter here does not affect the blends above that took
            // ResizeGripperColor4 as a weight, because they used the constant's number.
            colors[ResizeGripperColor4] = ribbonGroupFooter;

            colors[1] = GetColor(lightMouseOver,
                                                Color.White,
                                                CheckedBorderColor1);

            colors[0] = ribbonGroupFooter;

            colors[2] = ribbonGroupHotDarkGradient;

            colors[3] = borderLight2;

            colors[4] = ribbonGroupHotBorder;

            colors[5] = borderLight2;

            colors[6] = lightMouseOver;

            // Three constants used as red, green and blue; each must stay within 0 to 255 for
            // FromArgb to succeed.
            colors[CheckedMenuCommandBorder] = Color.FromArgb(CaptionPressedButtonGlass,
                                                              FileMenuBackground,
                                                              ButtonGroupLightGradient);

            colors[CheckedMenuBackgroundColor] = Color.FromArgb(StateButtonPressedGlyphColor2,
                                                                CaptionHotButtonBorder1,
                                                                FileMenuBackground);

            // These two scroll border blends pass the literal weights 0 and 5 instead of a
            // constant, and both go toward black.
            colors[ScrollButtonBorderLight] = GetColor(lightMouseOver,
                                             Color.Black,
                                             0);

            colors[ScrollButtonBorderDark] = GetColor(lightMouseOver,
                                                   Color.Black,
                                                   5);

            colors[ScrollArrowForeColor1] = borderDark;

            colors[ScrollArrowForeColor2] = ribbonGroupFooter;

            // ScrollButtonLightColor and ScrollButtonDarkColorGradient pass identical arguments,
            // so the scroll button gradient starts and ends on the same light tone weighting.
            colors[ScrollButtonLightColor] = GetColor(lightMouseOver,
                                               Color.White,
                                               PressedDarkColor);

            colors[ScrollButtonLightColorGradient] = GetColor(lightMouseOver,
                                                  Color.White,
                                                  HotDarkColor);

            colors[ScrollButtonDarkColor] = GetColor(lightMouseOver,
                                                  Color.White,
                                                  HotBorderColor1);

            colors[ScrollButtonDarkColorGradient] = GetColor(lightMouseOver,
                                               Color.White,
                                               PressedDarkColor);

            colors[CaptionHotButtonLight] = GetColor(baseColor,
                                                  Color.White,
                                                  SelectedTabBackground);

            colors[CaptionHotButtonDark] = GetColor(baseColor,
                                                 Color.White,
                                                 RibbonGroupHotFooter);

            // The two spot lights and the top shadow are the same gray at three alphas taken from
            // TabStrip, RibbonBorder and RibbonGroupBorder; each alpha must be 0 to 255.
            colors[CaptionHotButtonSpotLight1] = Color.FromArgb(TabStrip,
                                                                StateButtonPressedGlyphColor2,
                                                                StateButtonPressedGlyphColor2,
                                                                StateButtonPressedGlyphColor2);

            colors[CaptionHotButtonSpotLight2] = Color.FromArgb(RibbonBorder,
                                                                StateButtonPressedGlyphColor2,
                                                                StateButtonPressedGlyphColor2,
                                                                StateButtonPressedGlyphColor2);

            colors[CaptionHotButtonTopShadow] = Color.FromArgb(RibbonGroupBorder,
                                                                StateButtonPressedGlyphColor2,
                                                                StateButtonPressedGlyphColor2,
                                                                StateButtonPressedGlyphColor2);

            // Alpha over white: the two inner borders differ only in opacity, taken from two
            // different constants.
            colors[CaptionHotButtonInnerBorder1] = Color.FromArgb(InactiveStateButtonGlyphColor2,
                                                                   Color.White);

            colors[CaptionHotButtonInnerBorder2] = Color.FromArgb(CheckedBorderColor2,
                                                                  Color.White);

            // CaptionHotButtonBorder1 and CaptionHotButtonBorder2 pass identical arguments; only
            // border 3 uses a different weight.
            colors[CaptionHotButtonBorder1] = GetColor(baseColor,
                                                       Color.White,
                                                       RibbonGroupHotBorderGradient);

            colors[CaptionHotButtonBorder2] = GetColor(baseColor,
                                                       Color.White,
                                                       RibbonGroupHotBorderGradient);

            colors[CaptionHotButtonBorder3] = GetColor(baseColor,
                                                       Color.White,
                                                       RibbonGroupShrinkLightGradient);

            colors[CaptionHotButtonGlass] = Color.FromArgb(RibbonGroupBorder,
                                                           StateButtonPressedGlyphColor2,
                                                           StateButtonPressedGlyphColor2,
                                                           StateButtonPressedGlyphColor2);

            // Transparent black written with four zero components, the same value as
            // StateButtonLightColor.
            colors[CaptionHotButtonGlass2] = Color.FromArgb(0,
                                                            0,
                                                            0,
                                                            0);

            colors[CaptionPressedButtonLight] = GetColor(baseColor,
                                                          Color.White,
                                                          RibbonGroupHotFooter);

            // The pressed caption dark color blends toward black, mirroring
            // ActiveFormCaptionColor5, which passes the same arguments.
            colors[CaptionPressedButtonDark] = GetColor(baseColor,
                                                         Color.Black,
                                                         RibbonLight);

            // The pressed spot lights mix three different constants as channels, so unlike the hot
            // spot lights they are not gray. They share red, green and blue and differ only in
            // alpha.
            colors[CaptionPressedButtonSpotLight1] = Color.FromArgb(TabStrip,
                                                                    CaptionPressedButtonBorder2,
                                                                    StateButtonHotGlyphColor1,
                                                                    StateButtonPressedGlyphColor2);

            colors[CaptionPressedButtonSpotLight2] = Color.FromArgb(RibbonBorder,
                                                                    CaptionPressedButtonBorder2,
                                                                    StateButtonHotGlyphColor1,
                                                                    StateButtonPressedGlyphColor2);

            // This applies a constant's number as alpha to the base color's red, green and blue,
            // so the top shadow is a translucent copy of the base.
            colors[CaptionPressedButtonTopShadow] = Color.FromArgb(ActiveFormBorder3,
                                                                    baseColor);

            colors[CaptionPressedButtonInnerBorder1] = Color.FromArgb(InactiveStateButtonGlyphColor2,
                                                                       lightMouseOver);

            colors[CaptionPressedButtonInnerBorder2] = Color.FromArgb(CheckedBorderColor2,
                                                                       lightMouseOver);

            colors[CaptionPressedButtonBorder1] = GetColor(baseColor,
                                                           Color.White,
                                                           ResizeGripperColor4);

            colors[CaptionPressedButtonBorder2] = GetColor(baseColor,
                                                            Color.White,
                                                            5);

            colors[CaptionPressedButtonBorder3] = GetColor(baseColor,
                                                           Color.White,
                                                           8);

            colors[CaptionPressedButtonGlass] = Color.FromArgb(RibbonLight,
                                                               StateButtonPressedGlyphColor2,
                                                               StateButtonPressedGlyphColor2,
                                                               StateButtonPressedGlyphColor2);

            // Translucent base color again, with its alpha taken from the QABarBackgroundColor
            // constant.
            colors[CaptionPressedButtonGlass2] = Color.FromArgb(QABarBackgroundColor,
                                                                baseColor);

            colors[DocumentNameForeColor] = Color.White;

            colors[DocumentNameForeColorInactive] = GetColor(lightMouseOver,
                                                    Color.FromArgb(GalleryScrollButtonDisabledLight,
                                                                   GalleryScrollButtonDisabledLight,
                                                                   GalleryScrollButtonDisabledLight),
                                                    HotSplitBorderColor);

            colors[ApplicationNameForeColor] = ribbonGroupHotBorder;

            colors[ApplicationNameForeColorInactive] = GetColor(lightMouseOver,
                                                               Color.FromArgb(ControlBoxHotLightColor2,
                                                                              ControlBoxHotLightColor2,
                                                                              ControlBoxHotLightColor2),
                                                               HotDarkColor);

            colors[DisabledImageColor] = GetColor(lightMouseOver,
                                                  Color.FromArgb(CheckedBorderColor2,
                                                                 CheckedBorderColor2,
                                                                 CheckedBorderColor2),
                                                    HotSplitBorderColor);

            // The window shadow is fixed black, independent of the base color.
            colors[WindowShadowColor] = Color.Black;

            colors[DisabledTextColor] =  GetColor(lightMouseOver,
                                                  Color.FromArgb(GalleryScrollButtonDisabledLight,
                                                                 GalleryScrollButtonDisabledLight,
                                                                 GalleryScrollButtonDisabledLight),
                                                  HotDarkColor);

            colors[GroupGlyphColor] = GetColor(baseColor,
                                                 Color.White,
                                                 RibbonGroupHotFooter);

            colors[StatusBarBorder] = GetColor(baseColor,
                                                 Color.White,
                                                 5);

            // StatusBarLightPanelLight and its gradient pass identical arguments; likewise
            // StatusBarLightPanelDarkGradient and the gripper dark color share theirs.
            colors[StatusBarLightPanelLight] = GetColor(baseColor,
                                                        Color.White,
                                                        TabHotBackground);

            colors[StatusBarLightPanelLightGradient] = GetColor(baseColor,
                                                        Color.White,
                                                        TabHotBackground);

            colors[StatusBarLightPanelDark] = GetColor(baseColor,
                                                        Color.White,
                                                        RibbonLight);

            colors[StatusBarLightPanelDarkGradient] = GetColor(baseColor,
                                                        Color.White,
                                                        ResizeGripperColor4);

            colors[StatusBarDarkPanelLight] = GetColor(baseColor,
                                                        Color.White,
                                                        CaptionBottomBorder);

            colors[StatusBarDarkPanelLightGradient] = GetColor(baseColor,
                                                        Color.White,
                                                        SelectedTabBackground);

            colors[StatusBarDarkPanelDark] = GetColor(baseColor,
                                                        Color.White,
                                                        RibbonGroupShrinkLightGradient);

            colors[StatusBarDarkPanelDarkGradient] = GetColor(baseColor,
                                                        Color.White,
                                                        RibbonGroupFooterGradient);
            colors[StatusBarGripperDarkColor] = GetColor(baseColor,
                                                        Color.White,
                                                        ResizeGripperColor4);

            // The gripper light color is the same opaque gray as RibbonForeColorLight, built from
            // one constant in all three channels.
            colors[StatusBarGripperLightColor] = Color.FromArgb(StateButtonPressedGlyphColor2,
                                                                StateButtonPressedGlyphColor2,
                                                                StateButtonPressedGlyphColor2);
            #endregion

            // The array is handed over as is; nothing else in this method keeps a reference to it.
            return colors;
        }
        #endregion
    }
}
