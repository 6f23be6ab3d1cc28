/*
 * Paints the button bar's buttons, tabs and scroll arrows with GDI+, and uses the platform's
 * visual-style renderer where the theme defines an element. The constructor fills one colour
 * palette for the requested VisualStyle. Office2007, Office2010 and VS2010 get fixed values or
 * values blended from a custom colour and return at once; every other style reads theme and system
 * colours and then picks values by the current colour scheme name. Drawing methods only read the
 * palette fields, so the palette is complete before any drawing call. Border pens are built lazily
 * from those fields and cached until DisposePens. Public entry points such as DrawButton,
 * DrawCheckButton and DrawTabSelected dispatch on the style to per-style routines, which share the
 * chamfered outline and gloss helpers at the end.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Janus.Windows.Common;

namespace Janus.Windows.ButtonBar.Internal
{
	#region ButtonBarPainter
	internal partial class ButtonBarPainter
	{
		#region Static members

		/// <summary>
		/// Reports whether themed drawing can be used. Visual styles must be enabled by the user,
		/// supported by the OS and applied at least to client areas. With requireColorScheme set,
		/// the "NormalColor" scheme must also be active, or the BUTTON theme's system colour at
		/// index 13 must equal one of three exact RGB triples; any other colour gives false. An
		/// exception from any theme or API call returns false instead of propagating.
		/// </summary>
		public static bool IsVisualStyleSupported(bool requireColorScheme)
		{
			try
			{
				bool result = VisualStyleInformation.IsEnabledByUser && VisualStyleInformation.IsSupportedByOS;
				// Only the two states that include the client area count; a state of
				// NonClientAreaEnabled or NoneEnabled makes the result false.
				result = result && (Application.VisualStyleState == VisualStyleState.ClientAndNonClientAreasEnabled || Application.VisualStyleState == VisualStyleState.ClientAreaEnabled);
				if (result)
				{
					if (requireColorScheme)
					{ 
						// A scheme name match returns true without opening theme data.
						if (VisualStyleInformation.ColorScheme == "NormalColor")
						{
							return true;
						}
						else
						{
							// The theme handle is opened with no window, closed as soon as the one
							// colour is read, and the local is cleared so the closed handle cannot
							// be reused below.
							IntPtr hitem = WindowsAPI.OpenThemeData(IntPtr.Zero, "BUTTON");
							int colorRef = WindowsAPI.GetThemeSysColor(hitem, 13);
							Color color = ColorTranslator.FromOle(colorRef);

							WindowsAPI.CloseThemeData(ref hitem);

							hitem = IntPtr.Zero;

							// The match is exact on R, G and B and ignores alpha, so a colour even
							// one step away from all three triples falls through to false.
							if (color.R == 49 && color.G == 106 && color.B == 197)
							{
								return true;
							}
							else if (color.R == 147 && color.G == 160 && color.B == 112)
							{
								return true;
							}
							else if (color.R == 178 && color.G == 180 && color.B == 191)
							{
								return true;
							}
							else
							{
								return false;
							}
						}
					}
				}
				// Reached either when styles are off (false) or when no scheme is required (true);
				// when result is already false the scheme test is skipped entirely.
				return result;
			}
			catch
			{
				return false;
			}
		}
		#endregion

		#region Colors

		#region Overall
		/// <summary>
		/// Palette slots filled by the constructor. A slot that the chosen style does not assign
		/// keeps Color.Empty, whose alpha is 0, so anything drawn with it is fully transparent.
		/// </summary>
		internal Color _disabledTextColor;
		internal Color _borderColor;
		internal Color _paneBorderColor;
		internal Color _backgroundColor1;
		internal Color _backgroundColor2;
		#endregion

		#region System

		/// <summary>
		/// Only the theme-reading path of the constructor sets _controlColor, _accentHintColor and
		/// _borderHintColor; the Office2007 initializer also sets _controlDarkColor. The non-flat
		/// brushes and the cached pens are built from these.
		/// </summary>
		internal Color _controlColor;
		internal Color _controlLightLightColor;
		internal Color _controlDarkColor;
		internal Color _borderHintColor;
		internal Color _accentHintColor;

		#endregion

		#region Button normal

		/// <summary>
		/// _buttonColor1 and _buttonColor2 are the gradient ends of the classic Office2003 and
		/// VS2005 fill. Office2007 uses all four _normalColor slots for its two-part fill,
		/// Office2010 uses 1 and 3, and the VS2010 fill uses only _normalColor1.
		/// </summary>
		internal Color _buttonColor1;
		internal Color _buttonColor2;

		internal Color _normalColor1;
		internal Color _normalColor2;
		internal Color _normalColor3;
		internal Color _normalColor4;

		#endregion

		#region Button hot

		/// <summary>
		/// In the classic styles _hotColor1 and _hotColor3 are gradient ends; the border pair forms
		/// the top-to-bottom Office2010 outline gradient, and _hotInnerBorderColor is the
		/// semi-transparent white ring just inside it.
		/// </summary>
		internal Color _hotColor1;
		internal Color _hotColor2;
		internal Color _hotColor3;
		internal Color _hotColor4;
		internal Color _hotBorderColor;
		internal Color _hotBorderColor2;
		internal Color _hotInnerBorderColor;

		#endregion

		#region Button pressed

		/// <summary>
		/// The border pair is the Office2010 pressed outline gradient; the inner pair colours the
		/// three fading rings drawn inside that outline.
		/// </summary>
		internal Color _pressedColor1;
		internal Color _pressedColor2;
		internal Color _pressedColor3;
		internal Color _pressedColor4;
		internal Color _pressedBorderColor;
		internal Color _pressedBorderColor2;
		internal Color _pressedInnerColor1;
		internal Color _pressedInnerColor2;

		#endregion

		#region Button checked

		/// <summary>
		/// _checkedGlossColor is the centre colour of the glossy ellipses painted over a checked
		/// Office2010 button.
		/// </summary>
		internal Color _checkedColor1;
		internal Color _checkedColor2;
		internal Color _checkedColor3;
		internal Color _checkedColor4;
		internal Color _checkedBorderColor;
		internal Color _checkedBorderColor2;
		internal Color _checkedGlossColor;

		#endregion

		#endregion

		#region Constructor and color initialization

		/// <summary>
		/// Office2007, Office2010 and VS2010 return straight after their own initializer, so for
		/// them the theme-derived fields, _paneBorderColor (except VS2010) and _renderer stay
		/// unset. Other styles query the theme first, then a scheme block sets button, border and
		/// background colours, and a last block sets the hot, pressed and checked gradients.
		/// </summary>
		public ButtonBarPainter(VisualStyle vsStyle, OfficeColorScheme officeColorScheme, Color officeCustomColor)
		{
			if (vsStyle == VisualStyle.Office2007)
			{
				InitializeOffice2007Colors(officeColorScheme, officeCustomColor);
				return;
			}

			if (vsStyle == VisualStyle.Office2010)
			{
				InitializeOffice2010Colors(officeColorScheme, officeCustomColor);
				return;
			}

			if (vsStyle == VisualStyle.VS2010)
			{
				InitializeVS2010Colors();
				return;
			}

			_disabledTextColor = SystemColors.GrayText;

			// Theme data is opened without a window only to read colours; the handle is closed as
			// soon as the three values below have been read.
			IntPtr hTheme = WindowsAPI.OpenThemeData(IntPtr.Zero, global::a.tz("ᒫᒾᒽᒽᒸᒷ"));
			int colorRef = WindowsAPI.GetThemeSysColor(hTheme, 15);
			_controlColor = ColorTranslator.FromOle(colorRef);

			// Part 1, state 1, properties 3823 and then 3822 are read into the same colorRef that
			// held the system colour, and each result is converted from OLE format straight after
			// its call.
			WindowsAPI.GetThemeColor(hTheme, 1, 1, 3823, ref colorRef);
			_accentHintColor = ColorTranslator.FromOle(colorRef);

			_controlLightLightColor = SystemColors.ControlLightLight;
			_controlDarkColor = SystemColors.ControlDark;

			WindowsAPI.GetThemeColor(hTheme, 1, 1, 3822, ref colorRef);
			_borderHintColor = ColorTranslator.FromOle(colorRef);

			WindowsAPI.CloseThemeData(ref hTheme);

			// The same enabled test as IsVisualStyleSupported without a scheme requirement,
			// written inline.
			bool themeIsActive = VisualStyleInformation.IsEnabledByUser && VisualStyleInformation.IsSupportedByOS;
			themeIsActive = themeIsActive && (Application.VisualStyleState == VisualStyleState.ClientAndNonClientAreasEnabled || Application.VisualStyleState == VisualStyleState.ClientAreaEnabled);

			VisualStyleElement element = VisualStyleElement.Tab.Pane.Normal;
			// On success SetElement also creates _renderer; when the theme is off or the pane
			// element is undefined, _paneBorderColor stays Color.Empty and the pen built from it
			// is transparent.
			if (themeIsActive && SetElement(element))
			{
				_paneBorderColor = _renderer.GetColor(ColorProperty.BorderColorHint);
			}

			string colorScheme = VisualStyleInformation.ColorScheme;
			// A null scheme name skips this whole block, so button, border and background colours
			// stay Empty.
			if (colorScheme != null)
			{
				if (colorScheme == "NormalColor")
				{
					// Under the first two schemes VS2005 uses one shared button and background
					// set, differing only in _hotBorderColor; other styles get scheme-specific
					// colours and reuse _borderColor as the hot border. The third scheme has no
					// VS2005 case.
					if (vsStyle == VisualStyle.VS2005)
					{
						_buttonColor1 = Color.FromArgb(250, 249, 245);
						_buttonColor2 = Color.FromArgb(192, 192, 168);
						_borderColor = Color.FromArgb(138, 134, 122);
						_backgroundColor1 = Color.FromArgb(243, 241, 230);
						_backgroundColor2 = Color.FromArgb(228, 224, 207);
						_hotBorderColor = Color.FromArgb(49, 106, 197);
					}
					else
					{
						_buttonColor1 = Color.FromArgb(203, 225, 252);
						_buttonColor2 = Color.FromArgb(125, 165, 224);
						_borderColor = Color.FromArgb(0, 45, 150);
						_backgroundColor1 = Color.FromArgb(221, 236, 254);
						_backgroundColor2 = Color.FromArgb(185, 208, 241);
						_hotBorderColor = _borderColor;
					}
				}
				else if (colorScheme == global::a.tz("ᒱᓘᓖᓎᒼᓝᓎᓊᓍ"))
				{
					if (vsStyle == VisualStyle.VS2005)
					{
						_buttonColor1 = Color.FromArgb(250, 249, 245);
						_buttonColor2 = Color.FromArgb(192, 192, 168);
						_borderColor = Color.FromArgb(138, 134, 122);
						_backgroundColor1 = Color.FromArgb(243, 241, 230);
						_backgroundColor2 = Color.FromArgb(228, 224, 207);
						_hotBorderColor = Color.FromArgb(147, 160, 112);
					}
					else
					{
						_buttonColor1 = Color.FromArgb(234, 240, 207);
						_buttonColor2 = Color.FromArgb(177, 192, 140);
						_borderColor = Color.FromArgb(96, 128, 88);
						_backgroundColor1 = Color.FromArgb(230, 234, 208);
						_backgroundColor2 = Color.FromArgb(217, 227, 187);
						_hotBorderColor = _borderColor;
					}
				}
				else if (colorScheme == global::a.tz("ᒶᓎᓝᓊᓕᓕᓒᓌ"))
				{
					_buttonColor1 = Color.FromArgb(225, 226, 236);
					_buttonColor2 = Color.FromArgb(149, 147, 177);
					_borderColor = Color.FromArgb(124, 124, 148);
					_backgroundColor1 = Color.FromArgb(227, 227, 236);
					_backgroundColor2 = Color.FromArgb(212, 213, 229);
					_hotBorderColor = _borderColor;
				}
			}

			// Office2003, or any style under the third scheme, gets distinct start and end colours
			// for the hot, pressed and checked gradients and returns, skipping the copy at the
			// end.
			if (vsStyle == VisualStyle.Office2003 || VisualStyleInformation.ColorScheme == global::a.tz("ᒶᓎᓝᓊᓕᓕᓒᓌ"))
			{
				_hotColor1 = Color.FromArgb(255, 255, 220);
				_hotColor3 = Color.FromArgb(247, 192, 91);
				_pressedColor1 = Color.FromArgb(232, 127, 8);
				_pressedColor3 = Color.FromArgb(247, 218, 124);
				_checkedColor1 = Color.FromArgb(251, 230, 148);
				_checkedColor3 = Color.FromArgb(238, 149, 21);
				return;
			}

			// Only the first two schemes set the start colours here; copying them into the 3 slots
			// below turns each classic gradient into a solid fill. Under any other scheme both
			// ends stay Empty.
			if (VisualStyleInformation.ColorScheme == "NormalColor")
			{
				_checkedColor1 = Color.FromArgb(225, 230, 232);
				_pressedColor1 = Color.FromArgb(152, 180, 226);
				_hotColor1 = Color.FromArgb(193, 210, 237);
			}
			else if (VisualStyleInformation.ColorScheme == global::a.tz("ᒱᓘᓖᓎᒼᓝᓎᓊᓍ"))
			{
				_hotColor1 = Color.FromArgb(182, 198, 141);
				_pressedColor1 = Color.FromArgb(147, 160, 112);
				_checkedColor1 = Color.FromArgb(194, 207, 158);
			}

			_checkedColor3 = _checkedColor1;
			_hotColor3 = _hotColor1;
			_pressedColor3 = _pressedColor1;
		}

		/// <summary>
		/// Fixed hot, pressed and checked colours, with system control and window colours for the
		/// normal fill and background. Slots it does not name, such as _normalColor2, _hotColor3
		/// and the theme-derived ones, stay Empty.
		/// </summary>
		public void InitializeVS2010Colors()
		{
			_paneBorderColor = Color.FromArgb(133, 145, 162);
			_borderColor = _paneBorderColor;
			_normalColor1 = SystemColors.Control;
			_normalColor3 = SystemColors.ControlDark;
			_backgroundColor1 = SystemColors.Window;
			_backgroundColor2 = SystemColors.Window;
			_hotBorderColor = Color.FromArgb(229, 195, 101);
			_pressedColor1 = Color.FromArgb(255, 232, 166);
			_pressedBorderColor = Color.FromArgb(229, 195, 101);
			_pressedBorderColor2 = Color.FromArgb(229, 195, 101);
			_checkedColor1 = Color.FromArgb(255, 239, 187);
			_checkedBorderColor = Color.FromArgb(229, 195, 101);
			_checkedBorderColor2 = Color.FromArgb(194, 164, 77);
			_checkedGlossColor = Color.FromArgb(255, 244, 128);
			_hotColor1 = Color.FromArgb(255, 251, 240);
			_disabledTextColor = Color.FromArgb(167, 167, 167);
		}

		/// <summary>
		/// A scheme equal to the enum's default value is replaced by mapping
		/// VisualStyleManager.DefaultOfficeColorScheme, and an empty custom colour by
		/// VisualStyleManager.DefaultOfficeCustomColor, before any slot is filled. Pressed and
		/// checked colours are shared by every scheme; the switch sets the hot, normal, border,
		/// background and disabled-text colours, and a value outside its four cases leaves those
		/// Empty.
		/// </summary>
		public void InitializeOffice2010Colors(OfficeColorScheme colorScheme, Color customColor)
		{
			if (colorScheme == default(OfficeColorScheme))
			{
				colorScheme = StyleHelper.MapOfficeColorScheme(VisualStyleManager.DefaultOfficeColorScheme);
			}

			if (customColor.IsEmpty)
			{
				customColor = VisualStyleManager.DefaultOfficeCustomColor;
			}

			_pressedColor1 = Color.FromArgb(255, 228, 138);
			_pressedBorderColor = Color.FromArgb(194, 118, 43);
			_pressedBorderColor2 = Color.FromArgb(194, 158, 71);
			_pressedInnerColor1 = Color.FromArgb(246, 200, 103);
			_pressedInnerColor2 = Color.FromArgb(250, 215, 122);
			_checkedColor1 = Color.FromArgb(255, 217, 108);
			_checkedBorderColor = Color.FromArgb(194, 138, 48);
			_checkedBorderColor2 = Color.FromArgb(194, 164, 77);
			_checkedGlossColor = Color.FromArgb(255, 244, 128);

			switch (colorScheme)
			{
				case OfficeColorScheme.Default:
				case OfficeColorScheme.Blue:
					_hotColor1 = Color.FromArgb(249, 225, 137);
					_hotBorderColor = Color.FromArgb(238, 201, 88);
					_hotBorderColor2 = Color.FromArgb(241, 212, 73);
					_hotInnerBorderColor = Color.FromArgb(168, Color.White);
					_normalColor1 = Color.FromArgb(225, 237, 250);
					_normalColor3 = Color.FromArgb(208, 223, 238);
					_borderColor = Color.FromArgb(139, 160, 188);
					_backgroundColor1 = Color.FromArgb(207, 221, 238);
					_backgroundColor2 = Color.FromArgb(207, 221, 238);
					_disabledTextColor = Color.FromArgb(167, 167, 167);
					break;

				case OfficeColorScheme.Black:
					_hotBorderColor = Color.FromArgb(247, 200, 64);
					_hotBorderColor2 = Color.FromArgb(248, 212, 39);
					_hotInnerBorderColor = Color.FromArgb(198, Color.White);
					_hotColor1 = Color.FromArgb(255, 226, 119);
					_normalColor1 = Color.FromArgb(179, 179, 179);
					_normalColor3 = Color.FromArgb(161, 161, 161);
					_borderColor = Color.FromArgb(78, 78, 78);
					_backgroundColor1 = Color.FromArgb(139, 139, 139);
					_backgroundColor2 = Color.FromArgb(139, 139, 139);
					_disabledTextColor = Color.FromArgb(152, 152, 152);
					break;

				case OfficeColorScheme.Silver:
					_hotBorderColor = Color.FromArgb(241, 202, 88);
					_hotBorderColor2 = Color.FromArgb(246, 216, 75);
					_hotInnerBorderColor = Color.FromArgb(178, Color.White);
					_hotColor1 = Color.FromArgb(252, 227, 138);
					_normalColor1 = Color.FromArgb(247, 250, 252);
					_normalColor3 = Color.FromArgb(231, 234, 238);
					_borderColor = Color.FromArgb(157, 159, 161);
					_backgroundColor1 = Color.FromArgb(233, 237, 241);
					_backgroundColor2 = Color.FromArgb(233, 237, 241);
					_disabledTextColor = Color.FromArgb(94, 94, 94);
					break;

				case OfficeColorScheme.Custom:
					InitializeOffice2010CustomColors(customColor);
					break;
			}
		}

		/// <summary>
		/// Builds the Office2010 palette from one colour using its HSL brightness from
		/// GetBrightness, which runs from 0 to 1. At 0.35 or below, fixed hot colours are paired
		/// with blends of the colour toward white. Example: (0, 0, 128) has brightness (128/255 +
		/// 0) / 2 ≈ 0.251, so it takes the dark branch.
		/// </summary>
		private void InitializeOffice2010CustomColors(Color color)
		{
			float brightness = color.GetBrightness();

			if (brightness <= 0.35f)
			{
				// Dark base color.
				_hotBorderColor = Color.FromArgb(247, 200, 64);
				_hotBorderColor2 = Color.FromArgb(248, 212, 39);
				_hotInnerBorderColor = Color.FromArgb(198, Color.White);
				_hotColor1 = Color.FromArgb(255, 226, 119);
				_normalColor1 = HelperFunctions.Blend(color, Color.White, 68);
				_normalColor3 = HelperFunctions.Blend(color, Color.White, 62);
				_borderColor = HelperFunctions.Blend(color, Color.White, 23);
				_backgroundColor1 = HelperFunctions.Blend(color, Color.White, 55);
				_disabledTextColor = HelperFunctions.Blend(color, Color.White, 49);
			}
			else
			{
				// A very light colour is first blended toward black with weight 25; pure white,
				// brightness 1.0, takes this step before the blends below.
				if (brightness >= 0.85f)
				{
					color = HelperFunctions.Blend(color, Color.Black, 25);
				}

				_hotBorderColor = Color.FromArgb(238, 201, 88);
				_hotBorderColor2 = Color.FromArgb(241, 212, 73);
				_hotInnerBorderColor = Color.FromArgb(168, Color.White);
				_hotColor1 = Color.FromArgb(249, 225, 137);

				// The border comes from a colour first blended toward black with weight 15 and
				// then lightened slightly, while the fills are blended toward white from the base
				// colour.
				Color darkColor = HelperFunctions.Blend(color, Color.Black, 15);

				_normalColor1 = HelperFunctions.Blend(color, Color.White, 75);
				_normalColor3 = HelperFunctions.Blend(color, Color.White, 62);
				_borderColor = HelperFunctions.Blend(darkColor, Color.White, 12);
				_backgroundColor1 = HelperFunctions.Blend(color, Color.White, 60);
				_disabledTextColor = HelperFunctions.Blend(color, Color.FromArgb(144, 144, 144), 75);
			}

			// Both background slots are equal, so the flat background gradient paints one solid
			// colour.
			_backgroundColor2 = _backgroundColor1;
		}

		/// <summary>
		/// Same default substitution as the Office2010 initializer. Pressed, checked and hot
		/// gradients are four fixed colours each for every scheme, and the switch sets the four
		/// normal colours, border and background; _backgroundColor2 is copied afterwards for all
		/// schemes, the custom one included.
		/// </summary>
		public void InitializeOffice2007Colors(OfficeColorScheme colorScheme, Color customColor)
		{
			if (colorScheme == default(OfficeColorScheme))
			{
				colorScheme = StyleHelper.MapOfficeColorScheme(VisualStyleManager.DefaultOfficeColorScheme);
			}

			if (customColor.IsEmpty)
			{
				customColor = VisualStyleManager.DefaultOfficeCustomColor;
			}

			_pressedColor1 = Color.FromArgb(255, 189, 105);
			_pressedColor2 = Color.FromArgb(255, 172, 66);
			_pressedColor3 = Color.FromArgb(251, 140, 60);
			_pressedColor4 = Color.FromArgb(254, 217, 105);
			_checkedColor1 = Color.FromArgb(255, 217, 170);
			_checkedColor2 = Color.FromArgb(255, 187, 110);
			_checkedColor3 = Color.FromArgb(255, 171, 63);
			_checkedColor4 = Color.FromArgb(254, 225, 122);
			_hotColor1 = Color.FromArgb(255, 254, 228);
			_hotColor2 = Color.FromArgb(255, 232, 167);
			_hotColor3 = Color.FromArgb(255, 215, 103);
			_hotColor4 = Color.FromArgb(255, 230, 158);
			_pressedBorderColor = Color.FromArgb(251, 140, 60);
			_checkedBorderColor = Color.FromArgb(255, 171, 63);
			_hotBorderColor = Color.FromArgb(255, 189, 105);
			_controlDarkColor = SystemColors.ControlDark;
			_disabledTextColor = Color.FromArgb(141, 141, 141);

			switch (colorScheme)
			{
				case OfficeColorScheme.Default:
				case OfficeColorScheme.Blue:
					_normalColor1 = Color.FromArgb(227, 239, 255);
					_normalColor2 = Color.FromArgb(197, 221, 255);
					_normalColor3 = Color.FromArgb(173, 209, 255);
					_normalColor4 = Color.FromArgb(192, 219, 255);
					_borderColor = Color.FromArgb(101, 147, 207);
					_backgroundColor1 = Color.FromArgb(213, 228, 242);
					break;

				case OfficeColorScheme.Black:
					_borderColor = Color.FromArgb(137, 137, 137);
					_normalColor1 = Color.FromArgb(248, 248, 249);
					_normalColor2 = Color.FromArgb(223, 226, 229);
					_normalColor3 = Color.FromArgb(199, 203, 209);
					_normalColor4 = Color.FromArgb(219, 222, 225);
					_backgroundColor1 = Color.FromArgb(235, 235, 235);
					break;

				case OfficeColorScheme.Silver:
					_borderColor = Color.FromArgb(134, 134, 134);
					_normalColor1 = Color.FromArgb(235, 238, 250);
					_normalColor2 = Color.FromArgb(215, 219, 229);
					_normalColor3 = Color.FromArgb(197, 199, 209);
					_normalColor4 = Color.FromArgb(212, 215, 225);
					_backgroundColor1 = Color.FromArgb(238, 238, 244);
					break;

				case OfficeColorScheme.Custom:
					InitializeOffice2007CustomColors(customColor);
					break;
			}

			_backgroundColor2 = _backgroundColor1;
		}

		/// <summary>
		/// Brightness thresholds 0.25 and 0.75 split the custom colour into dark, medium and light;
		/// exactly 0.25 counts as dark and exactly 0.75 as light. The (0, 0, 128) example,
		/// brightness ≈ 0.251, lands in the medium routine here, although Office2010 treats it as
		/// dark.
		/// </summary>
		private void InitializeOffice2007CustomColors(Color color)
		{
			float brightness = color.GetBrightness();

			if (brightness <= 0.25)
			{
				InitializeOffice2007DarkColors(color);
				return;
			}

			if (brightness >= 0.75)
			{
				InitializeOffice2007LightColors(color);
				return;
			}

			InitializeOffice2007MediumColors(color);
		}

		/// <summary>
		/// The normal and background colours come from a copy blended toward white with weight 40,
		/// and the border from a weaker blend of the original, so it stays darker than the fills.
		/// </summary>
		private void InitializeOffice2007DarkColors(Color color)
		{
			Color lightColor = HelperFunctions.Blend(color, Color.White, 40);

			_borderColor = HelperFunctions.Blend(color, Color.White, 25);
			_normalColor1 = HelperFunctions.Blend(lightColor, Color.White, 80);
			_normalColor2 = HelperFunctions.Blend(lightColor, Color.White, 60);
			_normalColor3 = HelperFunctions.Blend(lightColor, Color.White, 35);
			_normalColor4 = HelperFunctions.Blend(lightColor, Color.White, 45);
			_backgroundColor1 = HelperFunctions.Blend(lightColor, Color.White, 80);
		}

		/// <summary>
		/// The custom colour itself becomes the border, and the fills come from a copy blended
		/// toward white with weight 25.
		/// </summary>
		private void InitializeOffice2007MediumColors(Color color)
		{
			Color lightColor = HelperFunctions.Blend(color, Color.White, 25);

			_borderColor = color;
			_normalColor1 = HelperFunctions.Blend(lightColor, Color.White, 80);
			_normalColor2 = HelperFunctions.Blend(lightColor, Color.White, 60);
			_normalColor3 = HelperFunctions.Blend(lightColor, Color.White, 35);
			_normalColor4 = HelperFunctions.Blend(lightColor, Color.White, 45);
			_backgroundColor1 = HelperFunctions.Blend(lightColor, Color.White, 80);
		}

		/// <summary>
		/// The fills blend the colour directly because it is already light; only the border is
		/// darkened. Brightness above 0.95, pure white for example, uses black weight 30 instead of
		/// 10 for the first darkening step, and the border then takes a further black blend.
		/// </summary>
		private void InitializeOffice2007LightColors(Color color)
		{
			Color darkColor;
			if (color.GetBrightness() > 0.95)
			{
				darkColor = HelperFunctions.Blend(color, Color.Black, 30);
			}
			else
			{
				darkColor = HelperFunctions.Blend(color, Color.Black, 10);
			}

			_borderColor = HelperFunctions.Blend(darkColor, Color.Black, 10);
			_normalColor1 = HelperFunctions.Blend(color, Color.White, 80);
			_normalColor2 = HelperFunctions.Blend(color, Color.White, 60);
			_normalColor3 = HelperFunctions.Blend(color, Color.White, 35);
			_normalColor4 = HelperFunctions.Blend(color, Color.White, 45);
			_backgroundColor1 = HelperFunctions.Blend(color, Color.White, 80);
		}

		/// <summary>
		/// Disposes the five cached border pens and nulls each field, so the next getter call
		/// builds a new pen from the current colour fields; until this runs, pens keep the colours
		/// they were built with. A second call does nothing more because every field is
		/// null-checked.
		/// </summary>
		public void DisposePens()
		{
			if (_normalBorderPen_Dark != null)
			{
				_normalBorderPen_Dark.Dispose();
				_normalBorderPen_Dark = null;
			}

			if (_normalBorderPen_Shadow != null)
			{
				_normalBorderPen_Shadow.Dispose();
				_normalBorderPen_Shadow = null;
			}

			if (_normalBorderPen_ControlDark != null)
			{
				_normalBorderPen_ControlDark.Dispose();
				_normalBorderPen_ControlDark = null;
			}

			if (_normalBorderPen_ControlLightLight != null)
			{
				_normalBorderPen_ControlLightLight.Dispose();
				_normalBorderPen_ControlLightLight = null;
			}

			if (_normalBorderPen_ControlDarkDark != null)
			{
				_normalBorderPen_ControlDarkDark.Dispose();
				_normalBorderPen_ControlDarkDark = null;
			}
		}

		#endregion

		#region VisualStyleRenderer

		/// <summary>
		/// One renderer shared by all themed drawing; it is null until the first successful
		/// SetElement and holds whichever element was set last.
		/// </summary>
		VisualStyleRenderer _renderer;

		/// <summary>
		/// Returns false without touching _renderer when the current theme does not define the
		/// element. Callers must check the result before using _renderer, which may otherwise be
		/// null or still point at an earlier element.
		/// </summary>
		private bool SetElement(VisualStyleElement element)
		{
			if (!VisualStyleRenderer.IsElementDefined(element))
			{
				return false;
			}

			if (_renderer == null)
			{
				_renderer = new VisualStyleRenderer(element);
			}
			else
			{
				_renderer.SetParameters(element);
			}

			return true;
		}
		#endregion

		#region Buttons colors and pens

		/// <summary>
		/// Pens owned and cached by this painter. Getters hand out the same instance every time, so
		/// callers must not dispose them; only DisposePens releases them.
		/// </summary>
		Pen _normalBorderPen_Dark;
		Pen _normalBorderPen_Shadow;
		Pen _normalBorderPen_ControlLightLight;
		Pen _normalBorderPen_ControlDark;
		Pen _normalBorderPen_ControlDarkDark;

		#endregion

		/// <summary>
		/// Returns a new gradient brush that the caller must dispose, or null when the width or
		/// height is zero, because a LinearGradientBrush cannot be built on an empty rectangle.
		/// Flat styles go from one background colour to the other; other styles go from a tint
		/// toward ControlLightLight to a control colour mixed with the border hint.
		/// </summary>
		public System.Drawing.Brush GetButtonBrush(System.Drawing.Rectangle r, VisualStyle visualStyle, float angle)
		{
			System.Drawing.Brush brush = null;
			if (r.Width == 0 || r.Height == 0)
				return null;

			if (HelperFunctions.IsFlatStyle(visualStyle))
			{
				brush = new LinearGradientBrush(r, this._backgroundColor1, this._backgroundColor2, angle);
			}
			else
			{
				brush = new LinearGradientBrush(r,
					HelperFunctions.BlendColor(this._controlLightLightColor, this._controlColor, 0.75f),
					HelperFunctions.BlendColor(this._controlColor, this._borderHintColor, 0.95f), angle);
			}

			return brush;
		}

		/// <summary>
		/// Light to control colour along angle; GetButtonBrushPressed swaps the two ends, so a
		/// pressed button looks inverted. Both return new brushes that the caller disposes, and
		/// neither checks for an empty rectangle.
		/// </summary>
		public System.Drawing.Brush GetButtonBrushNormal(System.Drawing.Rectangle r, float angle)
		{
			System.Drawing.Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(r,
				this._controlLightLightColor, this._controlColor, angle);

			return brush;
		}

		public System.Drawing.Brush GetButtonBrushPressed(System.Drawing.Rectangle r, float angle)
		{
			System.Drawing.Brush brush = new LinearGradientBrush(r,
											this._controlColor, this._controlLightLightColor, angle);

			return brush;
		}

		/// <summary>
		/// Each pen getter follows the same pattern: build once from the current colour fields,
		/// then return the cached pen. For styles whose constructor path skips the theme query, the
		/// source colours may be Empty and the pens transparent.
		/// </summary>
		public System.Drawing.Pen GetButtonNormalBorderPen_Dark()
		{
			if (_normalBorderPen_Dark == null)
			{
				_normalBorderPen_Dark = new System.Drawing.Pen(this._paneBorderColor);
			}

			return _normalBorderPen_Dark;
		}

		public System.Drawing.Pen GetButtonNormalBorderPen_Shadow()
		{
			if (_normalBorderPen_Shadow == null)
			{
				_normalBorderPen_Shadow = new System.Drawing.Pen(
					HelperFunctions.BlendColor(this._controlColor, this._borderHintColor, 0.75f));
			}

			return _normalBorderPen_Shadow;
		}

		public System.Drawing.Pen GetButtonNormalBorderPen_ControlLightLight()
		{
			if (_normalBorderPen_ControlLightLight == null)
			{
				_normalBorderPen_ControlLightLight = new System.Drawing.Pen(this._controlLightLightColor);
			}

			return _normalBorderPen_ControlLightLight;
		}

		public System.Drawing.Pen GetButtonNormalBorderPen_ControlDark()
		{
			if (_normalBorderPen_ControlDark == null)
			{
				_normalBorderPen_ControlDark = new System.Drawing.Pen(
					HelperFunctions.BlendColor(this._controlDarkColor, this._controlColor, 0.35f));
			}

			return _normalBorderPen_ControlDark;
		}

		public System.Drawing.Pen GetButtonNormalBorderPen_ControlDarkDark()
		{
			if (_normalBorderPen_ControlDarkDark == null)
			{
				_normalBorderPen_ControlDarkDark = new System.Drawing.Pen(
					HelperFunctions.BlendColor(this._controlDarkColor, this._controlColor, 0.10f));
			}

			return _normalBorderPen_ControlDarkDark;
		}

		/// <summary>
		/// The element is chosen by priority disabled, pressed, hot, normal, so a button that is
		/// both hovered and pressed draws as pressed. Nothing is drawn when the theme does not
		/// define the element.
		/// </summary>
		public void DrawScrollButtonPainterUp(System.Drawing.Graphics g, System.Drawing.Rectangle r,
				bool isMouseOver, bool isMouseDown, bool isDisabled)
		{
			VisualStyleElement element;

			if (isDisabled)
			{
				element = VisualStyleElement.ScrollBar.ArrowButton.UpDisabled;
			}
			else if (isMouseDown)
			{
				element = VisualStyleElement.ScrollBar.ArrowButton.UpPressed;
			}
			else if (isMouseOver)
			{
				element = VisualStyleElement.ScrollBar.ArrowButton.UpHot;
			}
			else
			{
				element = VisualStyleElement.ScrollBar.ArrowButton.UpNormal;
			}

			if (SetElement(element))
			{
				_renderer.DrawBackground(g, r);
			}
		}

		/// <summary>
		/// Same priority as the up arrow, using the down-arrow elements.
		/// </summary>
		public void DrawScrollButtonPainterDown(System.Drawing.Graphics g, System.Drawing.Rectangle r,
				bool isMouseOver, bool isMouseDown, bool isDisabled)
		{
			VisualStyleElement element;

			if (isDisabled)
			{
				element = VisualStyleElement.ScrollBar.ArrowButton.DownDisabled;
			}
			else if (isMouseDown)
			{
				element = VisualStyleElement.ScrollBar.ArrowButton.DownPressed;
			}
			else if (isMouseOver)
			{
				element = VisualStyleElement.ScrollBar.ArrowButton.DownHot;
			}
			else
			{
				element = VisualStyleElement.ScrollBar.ArrowButton.DownNormal;
			}

			if (SetElement(element))
			{
				_renderer.DrawBackground(g, r);
			}
		}

		/// <summary>
		/// Same priority as the up arrow, using the right-arrow elements.
		/// </summary>
		public void DrawScrollButtonPainterRight(System.Drawing.Graphics g, System.Drawing.Rectangle r,
				bool isMouseOver, bool isMouseDown, bool isDisabled)
		{
			VisualStyleElement element;

			if (isDisabled)
			{
				element = VisualStyleElement.ScrollBar.ArrowButton.RightDisabled;
			}
			else if (isMouseDown)
			{
				element = VisualStyleElement.ScrollBar.ArrowButton.RightPressed;
			}
			else if (isMouseOver)
			{
				element = VisualStyleElement.ScrollBar.ArrowButton.RightHot;
			}
			else
			{
				element = VisualStyleElement.ScrollBar.ArrowButton.RightNormal;
			}

			if (SetElement(element))
			{
				_renderer.DrawBackground(g, r);
			}
		}

		/// <summary>
		/// Same priority as the up arrow, using the left-arrow elements.
		/// </summary>
		public void DrawScrollButtonPainterLeft(System.Drawing.Graphics g, System.Drawing.Rectangle r,
				bool isMouseOver, bool isMouseDown, bool isDisabled)
		{
			VisualStyleElement element;

			if (isDisabled)
			{
				element = VisualStyleElement.ScrollBar.ArrowButton.LeftDisabled;
			}
			else if (isMouseDown)
			{
				element = VisualStyleElement.ScrollBar.ArrowButton.LeftPressed;
			}
			else if (isMouseOver)
			{
				element = VisualStyleElement.ScrollBar.ArrowButton.LeftHot;
			}
			else
			{
				element = VisualStyleElement.ScrollBar.ArrowButton.LeftNormal;
			}

			if (SetElement(element))
			{
				_renderer.DrawBackground(g, r);
			}
		}

		/// <summary>
		/// Draws a themed toolbar button rather than an arrow. Unlike the arrow methods it takes
		/// isEnabled, not isDisabled, but the priority is the same.
		/// </summary>
		public void DrawScrollButton(System.Drawing.Graphics g, System.Drawing.Rectangle r,
				bool isMouseOver, bool isMouseDown, bool isEnabled, System.Drawing.Point offsetClientEdgePoint)
		{
			VisualStyleElement element;

			if (!isEnabled)
			{
				element = VisualStyleElement.ToolBar.Button.Disabled;
			}
			else if (isMouseDown)
			{
				element = VisualStyleElement.ToolBar.Button.Pressed;
			}
			else if (isMouseOver)
			{
				element = VisualStyleElement.ToolBar.Button.Hot;
			}
			else
			{
				element = VisualStyleElement.ToolBar.Button.Normal;
			}
			// Rectangle is a struct passed by value, so the offset moves only this copy; the
			// caller's rectangle is unchanged.
			r.Offset(offsetClientEdgePoint);
			if (SetElement(element))
			{
				_renderer.DrawBackground(g, r);
			}
		}

		#region Tabs

		/// <summary>
		/// Three styles hand off to their own routines. In the classic path, hover with checked
		/// draws the pressed gradient, hover alone the hot one and checked alone the checked one;
		/// with neither, nothing is painted. All three states get a _hotBorderColor border through
		/// DrawBorders.
		/// </summary>
		public void DrawTabSelected(System.Drawing.Graphics graphicsDevice, VisualStyle visualStyle, System.Drawing.Rectangle r, bool isMouseOver, bool isChecked)
		{
			if (visualStyle == VisualStyle.Office2007)
			{
				DrawTabSelectedOffice2007(graphicsDevice, r, isMouseOver, isChecked);
				return;
			}
			else if (visualStyle == VisualStyle.Office2010)
			{
				DrawTabSelectedOffice2010(graphicsDevice, r, isMouseOver, isChecked);
				return;
			}
			else if (visualStyle == VisualStyle.VS2010)
			{
				DrawTabSelectedVS2010(graphicsDevice, r, isMouseOver, isChecked);
				return;
			}
			System.Drawing.Drawing2D.LinearGradientBrush brush = null;
			if (r.Width > 0 && r.Height > 0)
			{

				// isChecked != false is simply isChecked; combined with isMouseOver it takes
				// priority over the plain hover case below.
				if (isMouseOver && isChecked != false)
				{
					brush = new LinearGradientBrush(r, this._pressedColor1, this._pressedColor3, LinearGradientMode.Vertical);
				}
				else if (isMouseOver)
				{
					brush = new LinearGradientBrush(r, this._hotColor1, this._hotColor3, LinearGradientMode.Vertical);
				}
				else if (isChecked)
				{
					brush = new LinearGradientBrush(r, this._checkedColor1, this._checkedColor3, LinearGradientMode.Vertical);
				}

				if (brush != null)
				{
					graphicsDevice.FillRectangle(brush, r);

					// Brush and pen are created per call and disposed right after use; nothing
					// here is cached.
					brush.Dispose();
					brush = null;

					System.Drawing.Pen pen = new System.Drawing.Pen(this._hotBorderColor);
					HelperFunctions.DrawBorders(graphicsDevice, pen, r);

					pen.Dispose();
					pen = null;
				}
			}
		}

		/// <summary>
		/// Needs r to be at least 3 by 3 so the inner rectangle is positive. Pressed and checked
		/// fill all of r with a solid colour, while hover fills only the inner rectangle with two
		/// vertical gradients. A border goes round r only when one of the states picked a colour.
		/// </summary>
		private void DrawTabSelectedVS2010(
			System.Drawing.Graphics graphicsDevice,
			System.Drawing.Rectangle r,
			bool isMouseOver,
			bool isChecked)
		{
			if (r.Width > 0 && r.Height > 0)
			{
				System.Drawing.Rectangle r_Inside = System.Drawing.Rectangle.Inflate(r, -1, -1);

				if (r_Inside.Width <= 0 || r_Inside.Height <= 0)
				{
					return;
				}

				Color borderColor = Color.Empty;

				if (isMouseOver && isChecked != false)
				{
					using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(this._pressedColor1))
					{
						graphicsDevice.FillRectangle(brush, r);
					}

					borderColor = this._pressedBorderColor;
				}
				else if (isMouseOver)
				{
					Color backColor_1 = Color.FromArgb(255, 251, 240);
					Color backColor_2 = Color.FromArgb(255, 243, 207);
					Color backColor_3 = Color.FromArgb(255, 236, 181);
					Color backColor_4 = Color.FromArgb(255, 236, 181);

					// Example height 20 at Y 0: r_Inside is rows 1 to 18, halfHeight is 9, r1
					// covers rows 1 to 9 and r2 rows 10 to 18; with an odd inner height the extra
					// row goes to r2.
					int halfHeight = r_Inside.Height / 2;
					Rectangle r1 = new Rectangle(r_Inside.X, r_Inside.Y, r_Inside.Width, halfHeight);
					Rectangle r2 = new Rectangle(r_Inside.X, r1.Bottom, r_Inside.Width, r_Inside.Height - halfHeight);

					if (r1.Width > 0 && r1.Height > 0)
					{
						using (Brush brush = new LinearGradientBrush(r1, backColor_1, backColor_2, LinearGradientMode.Vertical))
						{
							graphicsDevice.FillRectangle(brush, r1);
						}
					}

					// The brush is built on a rectangle one pixel above r2. Rectangle is passed by
					// value, so restoring r2.Y afterwards moves only the fill area, not the brush,
					// and the gradient runs one row ahead of the filled area.
					r2.Y -= 1;

					if (r2.Width > 0 && r2.Height > 0)
					{
						using (Brush brush = new LinearGradientBrush(r2, backColor_3, backColor_4, LinearGradientMode.Vertical))
						{
							r2.Y += 1;
							graphicsDevice.FillRectangle(brush, r2);
						}
					}

					borderColor = this._hotBorderColor;
				}
				else if (isChecked)
				{
					using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(this._checkedColor1))
					{
						graphicsDevice.FillRectangle(brush, r);
					}

					borderColor = this._checkedBorderColor;
				}

				if (!borderColor.IsEmpty)
				{
					using (Pen pen = new Pen(borderColor))
					{
						HelperFunctions.DrawBorders(graphicsDevice, pen, r);
					}
				}
			}
		}

		/// <summary>
		/// Hover with checked uses the pressed look, hover alone the hot look, both drawing their
		/// own border; checked alone uses the checked look. With neither state, nothing is drawn.
		/// </summary>
		private void DrawTabSelectedOffice2010(System.Drawing.Graphics graphicsDevice,
			System.Drawing.Rectangle r, bool isMouseOver, bool isChecked)
		{
			if (r.Width > 0 && r.Height > 0)
			{
				if (isMouseOver && isChecked)
				{
					this.DrawButtonPressedOffice2010(graphicsDevice, r, true);
					return;
				}

				if (isMouseOver)
				{
					this.DrawButtonHotOffice2010(graphicsDevice, r, true);
					return;
				}

				if (isChecked)
				{
					this.DrawButtonCheckedOffice2010(graphicsDevice, r);
				}
			}
		}

		/// <summary>
		/// Uses the same literal colours that the Office2007 initializer puts in the pressed,
		/// checked and hot slots, but only the borders come from fields. With no state all four
		/// fill colours and the border stay Empty, so every paint call below is transparent; the
		/// method does not return early for that case.
		/// </summary>
		private void DrawTabSelectedOffice2007(System.Drawing.Graphics graphicsDevice,
			System.Drawing.Rectangle r, bool isMouseOver, bool isChecked)
		{
			Color backColor_1 = Color.Empty;
			Color backColor_2 = Color.Empty;
			Color backColor_3 = Color.Empty;
			Color backColor_4 = Color.Empty;
			Color borderColor = Color.Empty;

			if (isMouseOver && isChecked != false)
			{
				backColor_1 = Color.FromArgb(255, 189, 105);
				backColor_2 = Color.FromArgb(255, 172, 66);
				backColor_3 = Color.FromArgb(251, 140, 60);
				backColor_4 = Color.FromArgb(254, 217, 105);
				borderColor = this._pressedBorderColor;
			}
			else if (isChecked)
			{
				backColor_1 = Color.FromArgb(255, 217, 170);
				backColor_2 = Color.FromArgb(255, 187, 110);
				backColor_3 = Color.FromArgb(255, 171, 63);
				backColor_4 = Color.FromArgb(254, 225, 122);
				borderColor = this._checkedBorderColor;
			}
			else if (isMouseOver)
			{
				backColor_1 = Color.FromArgb(255, 254, 228);
				backColor_2 = Color.FromArgb(255, 232, 167);
				backColor_3 = Color.FromArgb(255, 215, 103);
				backColor_4 = Color.FromArgb(255, 230, 158);
				borderColor = this._hotBorderColor;
			}

			// The top part takes 40% of the height, truncated: height 25 gives topHeight 10 and a
			// bottom part of 15.
			int topHeight = (int)(r.Height * 0.4);
			Rectangle r1 = new Rectangle(r.X, r.Y, r.Width, topHeight);
			Rectangle r2 = new Rectangle(r.X, r1.Bottom, r.Width, r.Height - topHeight);

			using (Brush brush = new LinearGradientBrush(r1, backColor_1, backColor_2, LinearGradientMode.Vertical))
			{
				graphicsDevice.FillRectangle(brush, r1);
			}

			// Same one-pixel brush offset as in the VS2010 tab: the brush rectangle sits a row
			// above the area that is filled.
			r2.Y -= 1;

			using (Brush brush = new LinearGradientBrush(r2, backColor_3, backColor_4, LinearGradientMode.Vertical))
			{
				r2.Y += 1;
				graphicsDevice.FillRectangle(brush, r2);
			}

			using (Pen pen = new Pen(borderColor))
			{
				HelperFunctions.DrawBorders(graphicsDevice, pen, r);
			}
		}

		#endregion

		#region Button

		/// <summary>
		/// Paints the background first, then centres a 15 by 15 box in r using integer division.
		/// Example: r at (0, 0) sized 40 by 24 gives the box at x (40 − 15) / 2 = 12, y (24 − 15) /
		/// 2 = 4. The image's black pixels take checkColor, or _disabledTextColor when disabled;
		/// with no image only the background is drawn.
		/// </summary>
		public void DrawCheckButton(
			System.Drawing.Graphics gd,
			System.Drawing.Rectangle r,
			System.Drawing.Image image,
			VisualStyle visualStyle,
			bool isPressed,
			bool isMouseOver,
			bool enabled,
			Color checkColor,
			float angle,
			BorderFlags borderAllSides)
		{
			this.DrawButtonBackground(gd, r, visualStyle, angle, isMouseOver, isPressed, enabled, borderAllSides);

			r = new System.Drawing.Rectangle((r.Width - 15) / 2 + r.Left, (r.Height - 15) / 2 + r.Top, 15, 15);

			if (image != null)
			{
				if (!enabled)
				{
					this.DrawCheckIconStyle6(gd, image, r, this._disabledTextColor);
					return;
				}

				this.DrawCheckIconStyle6(gd, image, r, checkColor);
			}
		}

		/// <summary>
		/// Paints the background, then an icon or an image, then text. An icon takes precedence
		/// over the image, and either needs a positive imageRectangle width; the caller supplies
		/// all three rectangles and this method does not lay them out.
		/// </summary>
		public void DrawButton(
			System.Drawing.Graphics gd,
			System.Drawing.Rectangle bounds,
			System.Drawing.Rectangle imageRectangle,
			System.Drawing.Rectangle textRectangle,
			System.Drawing.Font font,
			string text,
			bool isMouseOver,
			bool isPressed,
			System.Drawing.Image image,
			System.Drawing.Icon icon,
			bool enabled,
			ButtonBarTextFormat textPainter,
			System.Drawing.Brush textBrush,
			float angle,
			bool showText,
			VisualStyle visualStyle,
			BorderFlags borderAllSides)
		{
			this.DrawButtonBackground(gd, bounds, visualStyle, angle, isMouseOver, isPressed, enabled, borderAllSides);

			if (icon != null && imageRectangle.Width > 0)
			{
				if (enabled)
				{
					gd.DrawIcon(icon, imageRectangle);
				}
				else
				{
					// The icon is turned into a bitmap scaled to imageRectangle's size, so
					// ControlPaint.DrawImageDisabled draws it at the target size on _controlColor;
					// both temporary bitmaps are disposed here.
					System.Drawing.Bitmap iconImage = icon.ToBitmap();
					System.Drawing.Bitmap disabledImage = new System.Drawing.Bitmap(iconImage, imageRectangle.Size);
					iconImage.Dispose();
					ControlPaint.DrawImageDisabled(gd, disabledImage, imageRectangle.X, imageRectangle.Y, this._controlColor);
					disabledImage.Dispose();
					disabledImage = null;
				}
			}
			else if (image != null && imageRectangle.Width > 0)
			{
				// Drawing is clipped to imageRectangle so an image larger than the slot cannot
				// spill over the text or the border.
				System.Drawing.Region imageRegion = new System.Drawing.Region(imageRectangle);
				System.Drawing.Region oldRegion = gd.Clip;
				gd.Clip = imageRegion;

				if (enabled)
				{
					gd.DrawImage(image, imageRectangle);
				}
				else
				{
					System.Drawing.Bitmap disabledImage = new System.Drawing.Bitmap(image, imageRectangle.Size);
					ControlPaint.DrawImageDisabled(gd, disabledImage, imageRectangle.X, imageRectangle.Y, this._controlColor);
					disabledImage.Dispose();
					disabledImage = null;
				}

				// Graphics.Clip returns a new Region copy, so disposing oldRegion after it has
				// been assigned back does not affect the restored clip.
				gd.Clip = oldRegion;
				oldRegion.Dispose();
				imageRegion.Dispose();
				imageRegion = null;
			}

			// Text needs a non-empty string, an enabled button, showText and a positive text
			// width; a disabled button shows no text at all.
			if (text != null && text.Length > 0)
			{
				if (enabled)
				{
					if (showText && textRectangle.Width > 0)
					{
						textPainter.DrawText(gd, text, textRectangle, font, textBrush);
					}
				}
			}
		}

		/// <summary>
		/// Clears isPressed and isMouseOver when the button is disabled, so no style routine ever
		/// paints a disabled button as hot or pressed. Office2007, Office2010 and VS2010 hand off;
		/// the rest is the classic path.
		/// </summary>
		private void DrawButtonBackground(
			System.Drawing.Graphics gd,
			System.Drawing.Rectangle r,
			VisualStyle visualStyle,
			float angle,
			bool isMouseOver,
			bool isPressed,
			bool enabled,
			BorderFlags borderAllSides)
		{
			isPressed = isPressed && enabled;
			isMouseOver = isMouseOver && enabled;

			if (visualStyle == VisualStyle.Office2007)
			{
				this.DrawButtonBackgroundOffice2007(gd, r, angle, isMouseOver, isPressed, enabled, borderAllSides);
				return;
			}

			if (visualStyle == VisualStyle.Office2010)
			{
				this.DrawButtonBackgroundOffice2010(gd, r, angle, isMouseOver, isPressed, enabled, borderAllSides);
				return;
			}

			if (visualStyle == VisualStyle.VS2010)
			{
				this.DrawButtonBackgroundVS2010(gd, r, angle, isMouseOver, isPressed, enabled, borderAllSides);
				return;
			}

			// Office2003 and VS2005 use the palette's hot, pressed or button gradient; any other
			// classic style uses the system-colour brushes, where hover looks the same as normal.
			System.Drawing.Brush backBrush = null;

			// Back color
			if (visualStyle == VisualStyle.Office2003 || visualStyle == VisualStyle.VS2005)
			{
				if (isMouseOver && !isPressed)
				{
					backBrush = new LinearGradientBrush(r, this._hotColor1,
						this._hotColor3, angle);
				}
				else if (isPressed)
				{
					backBrush = new LinearGradientBrush(r, this._pressedColor1,
						this._pressedColor3, angle);
				}
				else
				{
					backBrush = new LinearGradientBrush(r, this._buttonColor1,
						this._buttonColor2, angle);
				}
			}
			else if (isPressed)
			{
				backBrush = this.GetButtonBrushPressed(r, angle);
			}
			else
			{
				backBrush = this.GetButtonBrushNormal(r, angle);
			}

			// backBrush is always assigned in the branches above, so it is never null here.
			gd.FillRectangle(backBrush, r);
			backBrush.Dispose();
			backBrush = null;

			// Borders
			if (!HelperFunctions.IsFlatStyle(visualStyle))
			{
				// A pressed button gets only the shadow on its bottom and right edges, with no
				// highlight.
				if (isPressed)
				{
					gd.DrawLine(this.GetButtonNormalBorderPen_Shadow(),
						r.Left, r.Bottom - 1,
						r.Right - 1, r.Bottom - 1);
					gd.DrawLine(this.GetButtonNormalBorderPen_Shadow(),
						r.Right - 1, r.Top,
						r.Right - 1, r.Bottom - 1);
				}
				else if (isMouseOver)
				{
					// The hover pen takes its colour from a vertical gradient built on a rectangle
					// that starts one pixel above r and is one pixel taller.
					using (System.Drawing.Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(
							new System.Drawing.Rectangle(r.X, r.Y - 1, r.Width, r.Height + 1),
							HelperFunctions.BlendColor(this._controlLightLightColor, this._accentHintColor, 0.5f),
							HelperFunctions.BlendColor(System.Drawing.Color.Red, this._accentHintColor, 0.35f), 90f))
					{
						using (Pen pen = new Pen(brush))
						{
							// Outer border.
							gd.DrawLine(pen, r.Left, r.Top, r.Right - 1, r.Top);
							gd.DrawLine(pen, r.Left, r.Bottom - 1, r.Left, r.Top);

							gd.DrawLine(this.GetButtonNormalBorderPen_Shadow(), r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
							gd.DrawLine(this.GetButtonNormalBorderPen_Shadow(), r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);

							// Steps one pixel inward for the second ring of lines.
							r.Inflate(-1, -1);

							// Second outer border.
							gd.DrawLine(pen, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
							gd.DrawLine(pen, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);

							// Inner border.
							r.Width -= 1;
							r.Height -= 1;
							gd.DrawLine(pen, r.Left, r.Top, r.Right - 2, r.Top);
							gd.DrawLine(pen, r.Left, r.Bottom - 1, r.Left, r.Top + 1);

							gd.DrawLine(pen, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
							gd.DrawLine(pen, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
						}
					}
				}
				else
				{
					// Normal raised edge. Example r (0, 0, 20, 20): the highlight runs along x 0
					// and y 0 and the shadow along y 19 and x 19; after Inflate the ControlDark
					// lines fall on y 18 and x 18, and after the size shrink the ControlDarkDark
					// lines fall on y 17 and x 17.
					gd.DrawLine(this.GetButtonNormalBorderPen_ControlLightLight(), r.Left, r.Bottom - 1, r.Left, r.Top);
					gd.DrawLine(this.GetButtonNormalBorderPen_ControlLightLight(), r.Left, r.Top, r.Right - 1, r.Top);

					// Outside.                    
					gd.DrawLine(this.GetButtonNormalBorderPen_Shadow(), r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
					gd.DrawLine(this.GetButtonNormalBorderPen_Shadow(), r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);

					r.Inflate(-1, -1);

					// Inside.
					gd.DrawLine(this.GetButtonNormalBorderPen_ControlDark(), r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
					gd.DrawLine(this.GetButtonNormalBorderPen_ControlDark(), r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
					r.Width -= 1;
					r.Height -= 1;

					gd.DrawLine(this.GetButtonNormalBorderPen_ControlDarkDark(), r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
					gd.DrawLine(this.GetButtonNormalBorderPen_ControlDarkDark(), r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
				}
			}
			else
			{
				// The border pen is created and disposed per call, unlike the cached pens above.
				System.Drawing.Pen borderPen = new System.Drawing.Pen(this._borderColor);

				r = HelperFunctions.DrawBorders(gd,
									borderPen,
									r,
									borderAllSides);

				borderPen.Dispose();
				borderPen = null;
			}
		}

		/// <summary>
		/// Remaps only pixels exactly equal to Color.Black (opaque black) to blackColor, and draws
		/// the image at its natural size, centred in imageRectangle. Example: an 11 by 11 image in
		/// (12, 4, 15, 15) lands at (14, 6). An image larger than the rectangle gets a negative
		/// offset and hangs over its edges.
		/// </summary>
		public void DrawCheckIconStyle6(
			System.Drawing.Graphics gd,
			System.Drawing.Image image,
			System.Drawing.Rectangle imageRectangle,
			Color blackColor)
		{
			System.Drawing.Imaging.ImageAttributes attrib = new System.Drawing.Imaging.ImageAttributes();
			System.Drawing.Imaging.ColorMap map = new System.Drawing.Imaging.ColorMap();
			map.NewColor = blackColor;
			map.OldColor = Color.Black;
			System.Drawing.Imaging.ColorMap[] maps = { map };
			attrib.SetRemapTable(maps);
			System.Drawing.Rectangle destination = new System.Drawing.Rectangle(imageRectangle.Left + (imageRectangle.Width - image.Width) / 2,
				imageRectangle.Top + (imageRectangle.Height - image.Height) / 2,
				image.Width, image.Height);
			gd.DrawImage(image, destination, 0, 0, image.Width, image.Height, System.Drawing.GraphicsUnit.Pixel, attrib);
		}

		// Office2007
		private void DrawButtonBackgroundOffice2007(
			System.Drawing.Graphics graphicsDevice,
			System.Drawing.Rectangle r,
			float angle,
			bool isMouseOver,
			bool isPressed,
			bool enabled,
			BorderFlags borderAllSides)
		{
			// The fill is painted only when the button is enabled, but the _borderColor border is
			// always drawn, so a disabled button shows just its outline over whatever was
			// underneath.
			if (enabled)
			{
				Color backColor_1 = Color.Empty;
				Color backColor_2 = Color.Empty;
				Color borderColor_1 = Color.Empty;
				Color borderColor_2 = Color.Empty;

				// Despite their names, borderColor_1 and borderColor_2 are the gradient ends of
				// the second fill part, not border colours.
				if (isPressed)
				{
					backColor_1 = Color.FromArgb(255, 189, 105);
					backColor_2 = Color.FromArgb(255, 172, 66);
					borderColor_1 = Color.FromArgb(251, 140, 60);
					borderColor_2 = Color.FromArgb(254, 217, 105);
				}
				else if (isMouseOver)
				{
					backColor_1 = Color.FromArgb(255, 254, 228);
					backColor_2 = Color.FromArgb(255, 232, 167);
					borderColor_1 = Color.FromArgb(255, 215, 103);
					borderColor_2 = Color.FromArgb(255, 230, 158);
				}
				else
				{
					backColor_1 = this._normalColor1;
					backColor_2 = this._normalColor2;
					borderColor_1 = this._normalColor3;
					borderColor_2 = this._normalColor4;
				}

				int partSize = 0;
				System.Drawing.Rectangle r_1, r_2;

				// A positive angle splits the height, a zero or negative one the width, at 40%
				// truncated: width 50 gives a left part of 20 and a right part of 30.
				if (angle > 0f)
				{
					// Vertical drawing
					partSize = (int)(r.Height * 0.4);

					r_1 = new System.Drawing.Rectangle(r.X, r.Y, r.Width, partSize);
					r_2 = new System.Drawing.Rectangle(r.X, r_1.Bottom, r.Width, r.Height - partSize);
				}
				else
				{
					// Horizontal drawing
					partSize = (int)(r.Width * 0.4);

					r_1 = new System.Drawing.Rectangle(r.X, r.Y, partSize, r.Height);
					r_2 = new System.Drawing.Rectangle(r_1.Right, r.Y, r.Width - partSize, r.Height);
				}

				using (System.Drawing.Brush brush = new LinearGradientBrush(r_1, backColor_1, backColor_2, angle))
				{
					graphicsDevice.FillRectangle(brush, r_1);
				}

				// The one-pixel vertical brush offset is applied in both split directions,
				// including the horizontal one.
				r_2.Y = r_2.Y - 1;

				using (System.Drawing.Brush brush = new LinearGradientBrush(r_2, borderColor_1, borderColor_2, angle))
				{
					r_2.Y = r_2.Y + 1;
					graphicsDevice.FillRectangle(brush, r_2);
				}
			}

			using (Pen borderPen = new Pen(this._borderColor))
			{
				r = HelperFunctions.DrawBorders(
					graphicsDevice,
					borderPen,
					r,
					borderAllSides);
			}
		}

		// VS2010
		private void DrawButtonBackgroundVS2010(
			System.Drawing.Graphics graphicsDevice,
			System.Drawing.Rectangle r,
			float angle,
			bool isMouseOver,
			bool isPressed,
			bool enabled,
			BorderFlags borderAllSides)
		{
			// Returns with nothing drawn for a zero or negative size. Pressed fills solid with
			// _pressedColor1, hover fills two vertical halves split as in the VS2010 tab, and
			// normal fills _normalColor1 with a _paneBorderColor border.
			if (r.Height <= 0 || r.Width <= 0)
				return;

			System.Drawing.Rectangle r_Fill = r;

			Color borderColor;

			// enabled is already folded into isPressed and isMouseOver by DrawButtonBackground, so
			// the extra tests here do not change the result.
			if (isPressed && enabled != false)
			{
				using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(this._pressedColor1))
				{
					graphicsDevice.FillRectangle(brush, r);
				}

				borderColor = this._pressedBorderColor;
			}
			else if (isMouseOver && enabled != false)
			{
				int halfHeight = r_Fill.Height / 2;
				System.Drawing.Rectangle r_1 = new System.Drawing.Rectangle(r_Fill.X, r_Fill.Y, r_Fill.Width, halfHeight);
				System.Drawing.Rectangle r_2 = new System.Drawing.Rectangle(r_Fill.X, r_1.Bottom, r_Fill.Width, r_Fill.Height - halfHeight);

				Color color_1 = Color.FromArgb(255, 251, 240);
				Color color_2 = Color.FromArgb(255, 243, 207);
				Color color_3 = Color.FromArgb(255, 236, 181);
				Color color_4 = Color.FromArgb(255, 236, 181);

				borderColor = this._hotBorderColor;

				if (r_1.Width > 0 && r_1.Height > 0)
				{
					using (System.Drawing.Brush brush = new LinearGradientBrush(r_1, color_1, color_2, LinearGradientMode.Vertical))
					{
						graphicsDevice.FillRectangle(brush, r_1);
					}
				}

				// Same one-row brush offset as the other two-part fills.
				r_2.Y = r_2.Y - 1;

				if (r_2.Width > 0 && r_2.Height > 0)
				{
					using (System.Drawing.Brush brush = new LinearGradientBrush(r_2, color_3, color_4, LinearGradientMode.Vertical))
					{
						r_2.Y = r_2.Y + 1;
						graphicsDevice.FillRectangle(brush, r_2);
					}
				}
			}
			else
			{
				using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(this._normalColor1))
				{
					graphicsDevice.FillRectangle(brush, r);
				}

				borderColor = this._paneBorderColor;
			}

			using (System.Drawing.Pen borderPen = new System.Drawing.Pen(borderColor))
			{
				r = HelperFunctions.DrawBorders(graphicsDevice, borderPen, r, borderAllSides);
			}
		}

		// Office2010
		private void DrawButtonBackgroundOffice2010(
			System.Drawing.Graphics graphicsDevice,
			System.Drawing.Rectangle r,
			float angle,
			bool isMouseOver,
			bool isPressed,
			bool enabled,
			BorderFlags borderAllSides)
		{
			if (isPressed && enabled != false)
			{
				// The pressed look is drawn on a rectangle one pixel larger on every side, with
				// its own outline only when all sides are bordered. Execution then continues, so
				// the _borderColor outline below is drawn on r as well.
				this.DrawButtonPressedOffice2010(graphicsDevice, System.Drawing.Rectangle.Inflate(r, 1, 1), borderAllSides == BorderFlags.All);
			}
			else if (isMouseOver && enabled != false)
			{
				// When all sides are bordered, the hot look with its own outline is the whole
				// drawing, and the early return skips the _borderColor outline.
				if (borderAllSides == BorderFlags.All)
				{
					this.DrawButtonHotOffice2010(graphicsDevice, r, true);
					return;
				}

				this.DrawButtonHotOffice2010(graphicsDevice, System.Drawing.Rectangle.Inflate(r, 1, 1), false);
			}
			else
			{
				// The normal state is a vertical gradient from _normalColor1 to _normalColor3
				// across the full r.
				using (System.Drawing.Brush brush = new LinearGradientBrush(r, this._normalColor1,
					this._normalColor3, LinearGradientMode.Vertical))
				{
					graphicsDevice.FillRectangle(brush, r);
				}
			}

			using (System.Drawing.Pen borderPen = new System.Drawing.Pen(this._borderColor))
			{
				// With all sides bordered the outline is the chamfered rectangle; otherwise only
				// the sides named by borderAllSides are drawn.
				if (borderAllSides == BorderFlags.All)
				{
					this.DrawRectangle(graphicsDevice, r, borderPen);
				}
				else
				{
					r = HelperFunctions.DrawBorders(graphicsDevice, borderPen, r, borderAllSides);
				}
			}
		}

		/// <summary>
		/// insideRectangle ends up with height r.Height − 1 and is used only for the size check, so
		/// nothing is drawn when r.Height is 1 or less. The fill covers r shrunk by one pixel; the
		/// outline and the three inner rings are added only when drawBorder is set.
		/// </summary>
		private void DrawButtonPressedOffice2010(Graphics gd, Rectangle r, bool drawBorder)
		{
			Rectangle insideRectangle = Rectangle.Inflate(r, -1, -1);
			insideRectangle.Y -= 1;
			insideRectangle.Height += 1;

			if (insideRectangle.Height <= 0)
			{
				return;
			}

			Rectangle r2 = r;
			r2.Inflate(-1, -1);
			Brush brush = new SolidBrush(this._pressedColor1);
			gd.FillRectangle(brush, r2);
			brush.Dispose();

			if (drawBorder)
			{
				// Draw a rectangle shadow.
				SmoothingMode oldSmoothing = gd.SmoothingMode;
				// The outline gradient is at least 67 pixels tall: bottom = max(67, r.Height + 1).
				// With r.Height 24 the gradient spans 67 rows but the outline covers only its
				// first 25, so short buttons show mostly the start colour; at height 80 the span
				// is 81 rows and the two match.
				int bottom = 67;

				if ((r.Height + 1) > bottom)
				{
					bottom = r.Height + 1;
				}

				insideRectangle = new Rectangle(r.X, r.Top - 1, r.Width, bottom);
				LinearGradientBrush gradientBrush = new LinearGradientBrush(insideRectangle, this._pressedBorderColor, this._pressedBorderColor2, LinearGradientMode.Vertical);
				gd.SmoothingMode = SmoothingMode.AntiAlias;

				using (Pen pen = new Pen(gradientBrush))
				{
					this.DrawRectangle(gd, r, pen);
				}

				gradientBrush.Dispose();

				// Draw a rectangle "Inner" shadow.
				int[] arrayAlpha = new int[3] { 255, 125, 35 };
				gd.SmoothingMode = oldSmoothing;

				for (int j = 0; j < 3; j++)
				{
					r.Inflate(-1, -1);

					gradientBrush = new LinearGradientBrush(r, System.Drawing.Color.FromArgb(arrayAlpha[j], this._pressedInnerColor1), System.Drawing.Color.FromArgb(arrayAlpha[j], this._pressedInnerColor2), LinearGradientMode.Vertical);

					using (Pen pen = new Pen(gradientBrush))
					{
						this.DrawRectangle(gd, r, pen);
					}

					gradientBrush.Dispose();
				}
			}
		}

		/// <summary>
		/// Same layout as the pressed look, with a gloss over the fill and no inner rings; the
		/// outline is always drawn, and anti-aliasing is switched on only for it and restored
		/// afterwards.
		/// </summary>
		internal void DrawButtonCheckedOffice2010(Graphics gd, Rectangle r)
		{
			Rectangle insideRectangle = Rectangle.Inflate(r, -1, -1);
			insideRectangle.Y -= 1;
			insideRectangle.Height += 1;

			if (insideRectangle.Height <= 0)
			{
				return;
			}

			Rectangle r2 = r;
			r2.Inflate(-1, -1);
			Brush brush = new SolidBrush(this._checkedColor1);
			gd.FillRectangle(brush, r2);
			brush.Dispose();

			// The gloss is drawn inside the fill area, r shrunk by one pixel, and clipped to that
			// area.
			DrawGlossyImageRectangle(gd, r2, this._checkedGlossColor);

			// Draw a rectangle shadow.
			SmoothingMode oldSmoothing = gd.SmoothingMode;
			int bottom = 67;

			if ((r.Height + 1) > bottom)
			{
				bottom = r.Height + 1;
			}

			insideRectangle = new Rectangle(r.X, r.Top - 1, r.Width, bottom);

			LinearGradientBrush gradientBrush = new LinearGradientBrush(insideRectangle, this._checkedBorderColor, this._checkedBorderColor2, LinearGradientMode.Vertical);
			gd.SmoothingMode = SmoothingMode.AntiAlias;

			using (Pen pen = new Pen(gradientBrush))
			{
				this.DrawRectangle(gd, r, pen);
			}

			gradientBrush.Dispose();
			gd.SmoothingMode = oldSmoothing;
		}

		/// <summary>
		/// Fills r shrunk by one pixel, overlays the white gloss, and with drawBorder adds the
		/// semi-transparent inner ring one pixel in, then an anti-aliased outer outline with the
		/// same 67-pixel minimum gradient height as the pressed look.
		/// </summary>
		private void DrawButtonHotOffice2010(Graphics gd, Rectangle r, bool drawBorder)
		{
			Rectangle insideRectangle = Rectangle.Inflate(r, -1, -1);
			insideRectangle.Y -= 1;
			insideRectangle.Height += 1;

			if (insideRectangle.Height <= 0)
			{
				return;
			}

			Rectangle r2 = r;
			r2.Inflate(-1, -1);
			Brush brush = new SolidBrush(this._hotColor1);
			gd.FillRectangle(brush, r2);
			brush.Dispose();

			this.DrawGlossyImageRectangleWindowsVista(gd, r2, Color.White);

			if (drawBorder)
			{
				SmoothingMode oldSmoothing = gd.SmoothingMode;
				Rectangle innerBorderRectangle = Rectangle.Inflate(r, -1, -1);

				using (Pen pen = new Pen(this._hotInnerBorderColor))
				{
					this.DrawRectangle(gd, innerBorderRectangle, pen);
				}

				int bottom = 67;

				if ((r.Height + 1) > bottom)
				{
					bottom = r.Height + 1;
				}

				insideRectangle = new Rectangle(r.X, r.Top - 1, r.Width, bottom);

				LinearGradientBrush gradientBrush = new LinearGradientBrush(insideRectangle, this._hotBorderColor, this._hotBorderColor2, LinearGradientMode.Vertical);
				gd.SmoothingMode = SmoothingMode.AntiAlias;

				using (Pen pen = new Pen(gradientBrush))
				{
					this.DrawRectangle(gd, r, pen);
				}

				gradientBrush.Dispose();
				gd.SmoothingMode = oldSmoothing;
			}
		}

		#region GlossyImageRectangle
		
		/// <summary>
		/// Adds a soft glow along the bottom edge and a fainter one along the top edge of r,
		/// clipped to r intersected with the existing clip. Clip and smoothing mode are set here
		/// and put back at the end.
		/// </summary>
		internal static void DrawGlossyImageRectangle(
			System.Drawing.Graphics gd,
			System.Drawing.Rectangle r,
			System.Drawing.Color color)
		{
			System.Drawing.Rectangle r2 = System.Drawing.Rectangle.Empty;

			r2 = r;
			if (r2.Width <= 0 || r2.Height <= 0)
			{
				return;
			}

			System.Drawing.Region oldRegion = gd.Clip;
			System.Drawing.Region newRegion = new System.Drawing.Region(r);

			if (oldRegion != null)
			{
				newRegion.Intersect(oldRegion);
			}

			gd.Clip = newRegion;

			System.Drawing.Drawing2D.SmoothingMode oldSmoothing = gd.SmoothingMode;
			gd.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			// The ellipse is 1.5 times as wide as r, overhanging a quarter of the width on each
			// side, and 22 high, centred on r's bottom edge. Example r (0, 0, 40, 20): the ellipse
			// is (−10, 9, 60, 22), so only its upper half falls inside the clip.
			r2 = new Rectangle(r.X - r.Width / 4, r.Top + r.Height - 11, r.Width + r.Width / 2, 22);
			if (r2.Width <= 0 || r2.Height <= 0)
			{
				return;
			}

			using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
			{
				path.AddEllipse(r2);

				using (System.Drawing.Drawing2D.PathGradientBrush pgb = new System.Drawing.Drawing2D.PathGradientBrush(path))
				{
					pgb.CenterColor = color;
					pgb.SurroundColors = new System.Drawing.Color[] { System.Drawing.Color.FromArgb(8, color) };
					// The gradient centre sits 4 pixels below the ellipse centre, pushing the
					// brightest part toward the clipped-away lower half.
					pgb.CenterPoint = new Point(
						r2.X + r2.Width / 2,
						r2.Y + r2.Height / 2 + 4);
					pgb.SetSigmaBellShape(0.5F);

					gd.FillPath(pgb, path);

					// Fill style: Pale
					pgb.CenterColor = System.Drawing.Color.FromArgb(55, color);
					gd.FillPath(pgb, path);
				}
			}

			// A matching ellipse is centred on the top edge, alpha 35 at its centre fading to
			// transparent.
			r2 = new Rectangle(r.X - r.Width / 4, r.Top - 11, r.Width + r.Width / 2, 22);
			using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
			{
				path.AddEllipse(r2);

				using (System.Drawing.Drawing2D.PathGradientBrush pgb = new System.Drawing.Drawing2D.PathGradientBrush(path))
				{
					pgb.CenterColor = Color.FromArgb(35, color);
					pgb.SurroundColors = new System.Drawing.Color[] { System.Drawing.Color.Transparent };
					pgb.CenterPoint = new Point(
						r2.X + r2.Width / 2,
						r2.Y + r2.Height / 2 + 4);
					pgb.SetSigmaBellShape(0.5F);

					gd.FillPath(pgb, path);
				}
			}

			// The saved clip is restored before the regions are disposed; as noted in DrawButton,
			// the Clip getter returned a copy.
			gd.Clip = oldRegion;
			newRegion.Dispose();
			oldRegion.Dispose();

			gd.SmoothingMode = oldSmoothing;
		}

		/// <summary>
		/// Unlike the other gloss helper, this one replaces the clip with r instead of intersecting
		/// it with the current clip. Three layers follow: an edge brightening over the whole
		/// rectangle, a bottom glow and a top glow.
		/// </summary>
		private void DrawGlossyImageRectangleWindowsVista(
			System.Drawing.Graphics gd,
			System.Drawing.Rectangle r,
			System.Drawing.Color color)
		{
			Rectangle r2 = Rectangle.Empty;

			r2 = r;
			if (r2.Width <= 0 || r2.Height <= 0)
			{
				return;
			}

			System.Drawing.Region oldRegion = gd.Clip;
			System.Drawing.Region newRegion = new System.Drawing.Region(r);

			gd.Clip = newRegion;

			System.Drawing.Drawing2D.SmoothingMode oldSmoothing = gd.SmoothingMode;
			gd.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			// A rectangular path gradient goes from a transparent centre to white at alpha 10 at
			// the edges, lightening the border area slightly.
			using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
			{
				path.AddRectangle(r2);

				using (System.Drawing.Drawing2D.PathGradientBrush pgb = new System.Drawing.Drawing2D.PathGradientBrush(path))
				{
					pgb.CenterColor = Color.Empty;
					pgb.SurroundColors = new System.Drawing.Color[] { Color.FromArgb(10, Color.White) };
					pgb.CenterPoint = new Point(
						r2.X + r2.Width / 2,
						r2.Y + r2.Height / 2);

					gd.FillRectangle(pgb, r);
				}
			}

			// The large bottom glow.
			r2 = new Rectangle(r.X - r.Width / 3, r.Top + r.Height - 9, r.Width + r.Width / 3 * 2, 18);
			if (r2.Width <= 0 || r2.Height <= 0)
			{
				return;
			}

			using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
			{
				path.AddEllipse(r2);

				using (System.Drawing.Drawing2D.PathGradientBrush pgb = new System.Drawing.Drawing2D.PathGradientBrush(path))
				{
					pgb.CenterColor = color;
					pgb.SurroundColors = new Color[] { System.Drawing.Color.FromArgb(0, Color.White) };
					pgb.CenterPoint = new Point(
						r2.X + r2.Width / 2,
						r2.Y + r2.Height / 2);

					// Filled twice, first with the given colour at the centre, then with white at
					// alpha 125, both fading to transparent white at the rim.
					gd.FillPath(pgb, path);

					// Fill style: Pale
					pgb.CenterColor = Color.FromArgb(125, Color.White);
					gd.FillPath(pgb, path);
				}
			}

			// The large top "glow".
			r2 = new Rectangle(r.X - r.Width / 3, r.Top - 7, r.Width + r.Width / 3 * 2, 14);
			using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
			{
				path.AddEllipse(r2);

				using (System.Drawing.Drawing2D.PathGradientBrush pgb = new System.Drawing.Drawing2D.PathGradientBrush(path))
				{
					// The color parameter is overwritten here, so the top glow is always white at
					// alpha 100, whatever colour the caller passed.
					color = Color.FromArgb(100, Color.White);
					pgb.CenterColor = color;
					pgb.SurroundColors = new Color[] { Color.Transparent };
					pgb.CenterPoint = new Point(
						r2.X + r2.Width / 2,
						r2.Y + r2.Height / 2);

					gd.FillPath(pgb, path);
				}
			}

			gd.Clip = oldRegion;
			newRegion.Dispose();
			oldRegion.Dispose();

			gd.SmoothingMode = oldSmoothing;
		}
		#endregion
		#endregion

		#region Border and corners

		/// <summary>
		/// Traces the outline of rectangle with each corner cut by a one-pixel step, using Right −
		/// 1 and Bottom − 1 as the last pixel column and row. GraphicsPath joins each AddLine to
		/// the end of the previous one. Example (0, 0, 10, 10): the top runs from (1, 0) to (8, 0),
		/// steps to (8, 1), and the right side runs from (9, 1) down to (9, 8), so the corner
		/// pixels are left out.
		/// </summary>
		private void DrawRectangle(System.Drawing.Graphics gd, Rectangle rectangle, System.Drawing.Pen pen)
		{
			int cornerRadius = 1;
			int arcTopRightOffset = 1;
			int arcBottomRightOffset = 1;
			int arcBottomLeftOffset = 1;
			System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
			path.AddLine(rectangle.X + cornerRadius, rectangle.Top, rectangle.Right - 1 - arcTopRightOffset, rectangle.Top);
			path.AddLine(rectangle.Right - 1 - arcTopRightOffset, rectangle.Top, rectangle.Right - 1 - arcTopRightOffset, rectangle.Top + arcTopRightOffset);

			path.AddLine(rectangle.Right - 1, rectangle.Top + arcTopRightOffset, rectangle.Right - 1, rectangle.Bottom - 1 - arcBottomRightOffset);
			path.AddLine(rectangle.Right - 1, rectangle.Bottom - 1 - arcBottomRightOffset, rectangle.Right - 1 - arcBottomRightOffset, rectangle.Bottom - 1 - arcBottomRightOffset);

			path.AddLine(rectangle.Right - 1 - arcBottomRightOffset, rectangle.Bottom - 1, rectangle.X + arcBottomLeftOffset, rectangle.Bottom - 1);
			path.AddLine(rectangle.X + arcBottomLeftOffset, rectangle.Bottom - 1, rectangle.X + arcBottomLeftOffset, rectangle.Bottom - 1 - arcBottomLeftOffset);

			path.AddLine(rectangle.X, rectangle.Bottom - 1 - arcBottomLeftOffset, rectangle.X, rectangle.Y + cornerRadius);
			path.AddLine(rectangle.X, rectangle.Top + cornerRadius, rectangle.X + cornerRadius, rectangle.Top + cornerRadius);
			gd.DrawPath(pen, path);
			path.Dispose();
		}

		#endregion

	}
	#endregion
}
