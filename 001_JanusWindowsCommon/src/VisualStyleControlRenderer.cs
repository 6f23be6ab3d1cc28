/*
 * Derives a full palette of control colors from one base color and uses GDI+ to paint control
 * parts with it: bordered buttons, drop-down arrows, edit-button backgrounds, check boxes, radio
 * buttons and a layered form background. The constructor stores the base color and calls the
 * virtual SetColors, which picks a dark, normal or light scheme by the base color's brightness.
 * Each scheme mixes the base toward white or black through GetShaded and sets fixed warm tones for
 * hot and pressed states. The paint methods read the color fields at draw time and resolve state
 * flags in the order disabled, pressed, hot, then normal, creating and disposing their pens and
 * brushes per call while the Graphics stays the caller's.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.Remoting;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml.Serialization;
using Janus.Windows.Common;

namespace Janus.Windows.Common
{
	/// <summary>
	/// Work similarly to a <b>VisualStyle</b>, but relies on a different logic.
	/// </summary>
	public class VisualStyleControlRenderer
	{
		#region Private Members

		/// <summary>
		/// Set only by the constructor and exposed read-only through BaseColor; the SetColorsCustom
		/// methods derive the whole palette from it once, during construction.
		/// </summary>
		private Color baseColor;

		#endregion

		#region Public members

	
		/// <summary>
		/// The color of the outer rim of control interface in an action pane
		/// </summary>
		public Color BorderColor;

		
		/// <summary>
		/// The colors of the back of the control interface when it does its strange fading when it is at the corner of the display.
		///  the alpha channel indicates the transparency level
		/// </summary>
		protected Color bkgLightColor1;

		/// <summary>
		/// Paired with bkgLightColor1 as the two ends of the 315-degree gradient at the top of
		/// DrawFormBackground. None of the three schemes here assign either one, so they keep
		/// whatever a derived class or an override of SetColors gives them.
		/// </summary>
		protected Color bkgLightColor2;

		/// <summary>
		/// The border color of the highlight of the control interface.
		/// </summary>
		public Color BorderHotColor;

		/// <summary>
		/// The border color of the gradient of the control interface when it is depressed
		/// </summary>
		public Color BorderPressedColor1;

		/// <summary>
		/// BorderPressedColor1 at the top and BorderPressedColor2 at the bottom form the vertical
		/// gradient pen that DrawBorderPressedCore strokes the outline with.
		/// </summary>
		public Color BorderPressedColor2;

		/// <summary>
		/// bkgMediumColor1 is the top and bkgMediumColor2 the bottom of the vertical gradient that
		/// fills the merged background shape in DrawFormBackground; bkgMediumColor2 at alpha 96
		/// also paints the crescents between its large ellipses.
		/// </summary>
		protected Color bkgMediumColor1;
		protected Color bkgMediumColor2;

		/// <summary>
		/// In the bottom strip that DrawFormBackground adds for areas taller than 160 pixels, the
		/// fill fades from transparent into bkgDarkDarkColor and then into bkgDarkDarkColor2.
		/// </summary>
		protected Color bkgDarkDarkColor;
		protected Color bkgDarkDarkColor2;

		/// <summary>
		/// DrawEditButtonNormal uses these as four ColorBlend stops: 1 fades to 2 over the top 48
		/// percent, then the fill jumps to 3 and fades to 4 at the bottom, giving a hard horizontal
		/// split.
		/// </summary>
		public Color EditButtonColor1;
		public Color EditButtonColor2;
		public Color EditButtonColor3;
		public Color EditButtonColor4;

		/// <summary>
		/// DrawEditButtonHot fills the top half with a 1-to-2 gradient and the bottom half with a
		/// 3-to-4 gradient, then outlines the button just inside its bounds with the partly
		/// transparent EditButtonHotInnerBorder.
		/// </summary>
		public Color EditButtonHot1;
		public Color EditButtonHot2;
		public Color EditButtonHot3;
		public Color EditButtonHot4;
		public Color EditButtonHotInnerBorder;

		/// <summary>
		/// Same layout as the hot set, used by DrawEditButtonPressed; its top-half gradient is
		/// bell-shaped, reaching EditButtonPressed2 midway down the top half.
		/// </summary>
		public Color EditButtonPressed1;
		public Color EditButtonPressed2;
		public Color EditButtonPressed3;
		public Color EditButtonPressed4;
		public Color EditButtonPressedInnerBorder;

		public Color BorderDisabledColor;

		/// <summary>
		/// BorderRibbonEditColor replaces BorderColor in DrawBorder's normal state when
		/// isRibbonControl is true.
		/// </summary>
		public Color BorderRibbonEditColor;
		public Color BackgroundRibbonEditColor;


		/// <summary>
		/// In the normal state this fills the full check-box rectangle, and likewise the full
		/// radio-button circle, behind the inset inner gradient.
		/// </summary>
		public Color CheckBoxBackground;

		public Color CheckBoxInnerColor1;
		public Color CheckBoxInnerColor2;

		public Color CheckBoxInnerBorder1;
		public Color CheckBoxInnerBorder2;


		/// <summary>
		/// Outer outline of a normal check box or radio button. PaintCheckBox also derives the
		/// inner fill and inner border colors of every indeterminate state from it, shading toward
		/// white or black whatever the hot, pressed or disabled flag.
		/// </summary>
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

		/// <summary>
		/// Drawn by DrawCheckMark over a white halo and used as the center dot of a checked radio
		/// button; CheckMarkDisabled replaces it when disabled.
		/// </summary>
		public Color CheckMarkColor;

		public Color CheckMarkDisabled;

		/// <summary>
		/// Arrow color used by DrawButtonArrow when enabled; when disabled, DisabledGlyphColor is
		/// used instead and the white highlight is dropped.
		/// </summary>
		public Color GlyphColor;
		public Color DisabledGlyphColor;

		public Color DisabledBackgroundColor;
		public Color DisabledForegroundColor;

		/// <summary>
		/// In every scheme, SelectedInactiveBackColor copies ControlColor and
		/// SelectedInactiveForeColor copies ControlTextColor, so those two must be assigned first.
		/// </summary>
		public Color ControlColor;
		public Color ScrollBarColor;
		public Color ControlTextColor;
		public Color DisabledTextColor;
		public Color SelectedBackColor;
		public Color SelectedForeColor;
		public Color SelectedInactiveBackColor;
		public Color SelectedInactiveForeColor;

		#endregion

		#region Constructors
		/// <summary>
		/// C# dispatches a virtual call made in a base constructor to the most derived override, so
		/// SetColors runs before the derived class's constructor body; an override can rely on
		/// BaseColor but not on state that its own constructor body sets.
		/// </summary>
		protected VisualStyleControlRenderer(Color baseColor)
		{
			this.baseColor = baseColor;

			SetColors();

			
			// None of the three schemes here assign ScrollBarColor, so with them it always ends up
			// equal to ControlColor; an override of SetColors that sets it keeps its own value.
			if (this.ScrollBarColor == Color.Empty)
				this.ScrollBarColor = this.ControlColor;
		}
		#endregion

		/// <summary>
		/// Read-only view of the constructor's color, for derived classes that override SetColors.
		/// </summary>
		protected Color BaseColor
		{
			get { return this.baseColor; }
		}

		#region ColorTable methods and properties

		/// <summary>
		/// This function generates all the color scheme for the Control Interface.
		/// this means that if you create your own color scheme, you can overload this function and then your color scheme will be garanteeded to be used
		/// </summary>
		protected virtual void SetColors()
		{
			Color baseColor = this.baseColor;
			// GetBrightness is the HSL lightness, (largest + smallest channel) / 2 on a 0-to-1
			// scale, and both bounds below are inclusive. Example: (60,60,60) gives about 0.235,
			// choosing the dark scheme; (200,200,200) gives about 0.784, choosing the light one;
			// (128,0,0) gives about 0.251, choosing the normal one.
			float bct = baseColor.GetBrightness();

			if (bct <= 0.25f)
			{
				SetColorsCustomDark();
				return;
			}
			else if (bct >= 0.75f)
			{
				SetColorsCustomLight();
				return;
			}
			SetColorsCustomNormal();
		}

		/// <summary>
		/// For a dark base, mixes the base toward white so borders and fills stay visible. Example
		/// with base (40,40,40): BorderColor at 35 percent white is 40*65/100 + 255*35/100 = 26 +
		/// 89 = 115 per channel. GlyphColor is the base itself, and CheckBoxBorder is the 50
		/// percent white mix.
		/// </summary>
		protected void SetColorsCustomDark()
		{
			// Calculate bkgLightColor colors
			Color bkgColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 50);
			Color checkColorBorder = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 25);
			Color bkgLightColor3 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 10);
			Color glyphColor = this.baseColor;


			// Calculate bkgMediumColor colors
			Color separatorPenColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 65);
			Color caption3 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 75);
			Color controlLight = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 90);

			this.BorderColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 35);
			this.BorderRibbonEditColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 45);
			this.BackgroundRibbonEditColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 87);

			this.EditButtonColor1 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 95);
			this.EditButtonColor2 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 85);
			this.EditButtonColor3 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 75);
			this.EditButtonColor4 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 90);


			// The hot and pressed border and edit-button colors are fixed values, identical in all
			// three schemes, so they do not follow the base color.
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





			// Unlike the normal and light schemes, the inner check-box colors here start from the
			// 50 percent white mix rather than from the base, which keeps them light on a dark
			// base.
			this.CheckBoxInnerColor1 = VisualStyleControlRenderer.GetShaded(bkgColor, Color.FromArgb(224, 224, 224), 60);
			this.CheckBoxInnerColor2 = Color.White;

			this.CheckBoxInnerBorder1 = VisualStyleControlRenderer.GetShaded(bkgColor, Color.FromArgb(192, 192, 192), 60);
			this.CheckBoxInnerBorder2 = Color.White;

			this.CheckBoxBorder = bkgColor;
			this.CheckBoxBackground = Color.White;

			this.CheckBoxHotBorder = checkColorBorder;

			this.CheckBoxHotInnerBorder1 = Color.FromArgb(250, 211, 114);
			this.CheckBoxHotInnerBorder2 = Color.White;

			this.CheckBoxHotInnerColor1 = Color.FromArgb(252, 227, 170);
			this.CheckBoxHotInnerColor2 = Color.White;

			this.CheckBoxHotBackground = Color.FromArgb(222, 234, 250);

			this.CheckBoxPressedBorder = checkColorBorder;

			this.CheckBoxPressedInnerBorder1 = Color.FromArgb(242, 137, 38);
			this.CheckBoxPressedInnerBorder2 = Color.FromArgb(250, 219, 186);

			this.CheckBoxPressedInnerColor1 = Color.FromArgb(255, 208, 103);
			this.CheckBoxPressedInnerColor2 = Color.White;

			this.CheckBoxPressedBackground = Color.FromArgb(193, 216, 245);


			this.CheckBoxDisabledBackground = Color.White;
			this.CheckBoxDisabledBorder = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.FromArgb(228, 228, 228), 85);

			this.CheckBoxDisabledInnerBorder1 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.FromArgb(236, 236, 236), 90);
			this.CheckBoxDisabledInnerBorder2 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 95);
			this.CheckBoxDisabledInnerColor1 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 90);
			this.CheckBoxDisabledInnerColor2 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 95);

			// The check mark and ControlTextColor use a 25 percent white mix, lighter than the raw
			// base that serves as GlyphColor.
			this.CheckMarkColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 25);
			this.CheckMarkDisabled = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.FromArgb(160, 160, 160), 75);


			this.GlyphColor = glyphColor;
			this.DisabledGlyphColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.FromArgb(160, 160, 160), 75);

			this.BorderDisabledColor = Color.FromArgb(174, 177, 181);

			this.DisabledBackgroundColor = Color.FromArgb(239, 239, 239);
			this.DisabledForegroundColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.FromArgb(144, 144, 144), 75);
			this.DisabledTextColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.FromArgb(144, 144, 144), 75);

			// ControlColor is a 90 percent white mix, close to white; the selection colors below
			// copy it and ControlTextColor, so these assignments must come first.
			this.ControlColor = controlLight;
			this.ControlTextColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 25);
			this.SelectedBackColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 65);
			this.SelectedForeColor = this.ControlTextColor;
			this.SelectedInactiveBackColor = this.ControlColor;
			this.SelectedInactiveForeColor = this.ControlTextColor;
		}

		/// <summary>
		/// For a mid-brightness base, the base itself becomes the outer border and the hot and
		/// pressed check-box border, and a 50 percent black mix becomes both GlyphColor and
		/// ControlTextColor.
		/// </summary>
		protected void SetColorsCustomNormal()
		{
			// Calculate bkgLightColor colors
			Color bkgColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 25);
			Color checkColorBorder = this.baseColor;
			Color bkgLightColor3 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.Black, 25);
			Color glyphColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.Black, 50);


			// Calculate bkgMediumColor colors
			Color separatorPenColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 50);
			Color caption3 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 75);
			Color controlLight = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 90);

			this.BorderColor = checkColorBorder;
			this.BorderRibbonEditColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 10);
			this.BackgroundRibbonEditColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 80);

			this.EditButtonColor1 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 95);
			this.EditButtonColor2 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 85);
			this.EditButtonColor3 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 75);
			this.EditButtonColor4 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 90);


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


			this.CheckBoxInnerColor1 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.FromArgb(224, 224, 224), 60);
			this.CheckBoxInnerColor2 = Color.White;

			this.CheckBoxInnerBorder1 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.FromArgb(192, 192, 192), 60);
			this.CheckBoxInnerBorder2 = Color.White;

			this.CheckBoxBorder = bkgColor;
			this.CheckBoxBackground = Color.White;

			this.CheckBoxHotBorder = checkColorBorder;

			this.CheckBoxHotInnerBorder1 = Color.FromArgb(250, 211, 114);
			this.CheckBoxHotInnerBorder2 = Color.White;

			this.CheckBoxHotInnerColor1 = Color.FromArgb(252, 227, 170);
			this.CheckBoxHotInnerColor2 = Color.White;

			this.CheckBoxHotBackground = Color.FromArgb(222, 234, 250);

			this.CheckBoxPressedBorder = checkColorBorder;

			this.CheckBoxPressedInnerBorder1 = Color.FromArgb(242, 137, 38);
			this.CheckBoxPressedInnerBorder2 = Color.FromArgb(250, 219, 186);

			this.CheckBoxPressedInnerColor1 = Color.FromArgb(255, 208, 103);
			this.CheckBoxPressedInnerColor2 = Color.White;

			this.CheckBoxPressedBackground = Color.FromArgb(193, 216, 245);


			this.CheckBoxDisabledBackground = Color.White;
			this.CheckBoxDisabledBorder = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.FromArgb(228, 228, 228), 85);

			this.CheckBoxDisabledInnerBorder1 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.FromArgb(236, 236, 236), 90);
			this.CheckBoxDisabledInnerBorder2 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 95);
			this.CheckBoxDisabledInnerColor1 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 90);
			this.CheckBoxDisabledInnerColor2 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 95);


			// The check mark and the disabled glyph share a 25 percent black mix of the base.
			this.CheckMarkColor = bkgLightColor3;
			this.CheckMarkDisabled = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.FromArgb(160, 160, 160), 75);


			this.GlyphColor = glyphColor;
			this.DisabledGlyphColor = bkgLightColor3;

			this.BorderDisabledColor = Color.FromArgb(174, 177, 181);

			this.DisabledBackgroundColor = Color.FromArgb(239, 239, 239);
			this.DisabledForegroundColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.FromArgb(144, 144, 144), 75);
			this.DisabledTextColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.FromArgb(144, 144, 144), 75);

			this.ControlColor = controlLight;
			this.ControlTextColor = glyphColor;
			this.SelectedBackColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 65);
			this.SelectedForeColor = this.ControlTextColor;
			this.SelectedInactiveBackColor = this.ControlColor;
			this.SelectedInactiveForeColor = this.ControlTextColor;
			
		}

	
		
		/// <summary>
		/// For a light base, mixes the base toward black so outlines keep contrast; e.g. base
		/// (220,220,220) gives BorderColor = 220*80/100 + 0 = 176 per channel. Arrows and control
		/// text use a 50 percent black mix, and the edit-button stops use weaker white mixes (90,
		/// 70, 40, 70) than the other schemes.
		/// </summary>
		protected void SetColorsCustomLight()
		{
			// Calculate bkgLightColor colors
			Color bkgColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.Black, 20);
			Color checkColorBorder = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.Black, 35);
			Color bkgLightColor3 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.Black, 50);
			Color glyphColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 50);


			// Calculate bkgMediumColor colors
			Color separatorPenColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 75); //bkgMediumColor2
			Color bkgMedium2 = separatorPenColor;
			Color caption3 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 90);

			// BorderColor must be set before the lines that copy it, BorderRibbonEditColor here
			// and CheckBoxBorder below.
			this.BorderColor = bkgColor;
			this.BorderRibbonEditColor = BorderColor;
			this.BackgroundRibbonEditColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 70);

			this.EditButtonColor1 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 90);
			this.EditButtonColor2 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 70);
			this.EditButtonColor3 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 40);
			this.EditButtonColor4 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 70);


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



			this.CheckBoxInnerColor1 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.FromArgb(224, 224, 224), 60);
			this.CheckBoxInnerColor2 = Color.White;

			this.CheckBoxInnerBorder1 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.FromArgb(192, 192, 192), 60);
			this.CheckBoxInnerBorder2 = Color.White;

			this.CheckBoxBorder = this.BorderColor;
			this.CheckBoxBackground = Color.White;

			this.CheckBoxHotBorder = checkColorBorder;

			this.CheckBoxHotInnerBorder1 = Color.FromArgb(250, 211, 114);
			this.CheckBoxHotInnerBorder2 = Color.White;

			this.CheckBoxHotInnerColor1 = Color.FromArgb(252, 227, 170);
			this.CheckBoxHotInnerColor2 = Color.White;

			this.CheckBoxHotBackground = Color.FromArgb(222, 234, 250);

			this.CheckBoxPressedBorder = checkColorBorder;

			this.CheckBoxPressedInnerBorder1 = Color.FromArgb(242, 137, 38);
			this.CheckBoxPressedInnerBorder2 = Color.FromArgb(250, 219, 186);

			this.CheckBoxPressedInnerColor1 = Color.FromArgb(255, 208, 103);
			this.CheckBoxPressedInnerColor2 = Color.White;

			this.CheckBoxPressedBackground = Color.FromArgb(193, 216, 245);

			this.CheckBoxDisabledBackground = Color.White;
			this.CheckBoxDisabledBorder = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.FromArgb(228, 228, 228), 85);

			this.CheckBoxDisabledInnerBorder1 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.FromArgb(236, 236, 236), 90);
			this.CheckBoxDisabledInnerBorder2 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 95);
			this.CheckBoxDisabledInnerColor1 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 90);
			this.CheckBoxDisabledInnerColor2 = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 95);

			this.CheckMarkColor = checkColorBorder;
			this.CheckMarkDisabled = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.FromArgb(160, 160, 160), 75);


			this.GlyphColor = bkgLightColor3;
			this.DisabledGlyphColor = checkColorBorder;

			this.BorderDisabledColor = Color.FromArgb(174, 177, 181);

			this.DisabledBackgroundColor = Color.FromArgb(239, 239, 239);
			this.DisabledForegroundColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.FromArgb(144, 144, 144), 75);
			this.DisabledTextColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.FromArgb(144, 144, 144), 75);

			// ControlColor is the 75 percent white mix, and selected text is fixed black rather
			// than ControlTextColor as in the other two schemes.
			this.ControlColor = bkgMedium2;
			this.ControlTextColor = bkgLightColor3;
			this.SelectedBackColor = VisualStyleControlRenderer.GetShaded(this.baseColor, Color.White, 55);
			this.SelectedForeColor = Color.Black;
			this.SelectedInactiveBackColor = this.ControlColor;
			this.SelectedInactiveForeColor = this.ControlTextColor;
			
		}


		#endregion

		/// <summary>
		/// Provides a tinting effect on a color.
		/// </summary>
		/// <param name="color">The base color (can hold an alpha channel definition) that can hold an alpha component</param>
		/// <param name="tintColor">The tint color</param>
		/// <param name="intensity">The intensity of the effect, between 0 and 100.  0 will return the base unmodified, while 100 will return the tintColor.  Alpha channel data will not be be tinted or have it's alpha channel definition modified.</param>
		/// <returns></returns>
		internal static Color GetShaded(Color color, Color tintColor, int intensity)
		{
			// Only the upper bound is clamped, and every caller in this class passes 0 to 95. A
			// negative intensity would weight the base above 100 percent and the tint below zero,
			// and a channel that falls below zero makes Color.FromArgb throw ArgumentException.
			if (intensity > 100)
				intensity = 100;

			// Each channel is a weighted average in which each term is truncated by integer
			// division. Example: black tinted toward white at 25 gives 0*75/100 + 255*25/100 = 0 +
			// 63 = 63; a channel of 100 tinted toward 200 at 50 gives 50 + 100 = 150.
			int red = (color.R * (100 - intensity) / 100) + (tintColor.R * intensity / 100);
			int green = (color.G * (100 - intensity) / 100) + (tintColor.G * intensity / 100);
			int blue = (color.B * (100 - intensity) / 100) + (tintColor.B * intensity / 100);


			// With intensity between 0 and 100 and channels at most 255, the sum cannot exceed
			// 255, so these caps only act on out-of-range intensity.
			if (red > 255)
				red = 255;

			if (green > 255)
				green = 255;

			if (blue > 255)
				blue = 255;

			// The three-argument FromArgb builds an opaque color, so alpha on either input does
			// not reach the result.
			return Color.FromArgb(red, green, blue);
		}


		/// <summary>
		/// Picks one outline style, with disabled taking precedence over pressed and pressed over
		/// hot; isRibbonControl only affects the normal state, choosing BorderRibbonEditColor over
		/// BorderColor. The rounding flags are passed through to every state's path.
		/// </summary>
		public virtual void DrawBorder(Graphics g, Rectangle r, bool hot, bool pressed, bool disabled, bool isRibbonControl, bool roundLeftSide, bool roundRightSide)
		{
			if (disabled)
			{
				DrawBorderDisabledCore(g, r, roundLeftSide, roundRightSide);
			}
			else if (pressed)
			{
				DrawBorderPressedCore(g, r, roundLeftSide, roundRightSide);
			}
			else if (hot)
			{
				DrawBorderHotCore(g, r, roundLeftSide, roundRightSide);
			}
			else
			{
				Pen borderPen;
				
				if(isRibbonControl)
					borderPen = new Pen(BorderRibbonEditColor);
				else
					borderPen = new Pen(BorderColor);

				DrawButtonBorderPath(g, r, borderPen, roundLeftSide, roundRightSide);
				borderPen.Dispose();
			}
		}

		/// <summary>
		/// Function that draws the border around the images (Small or Icons) used in the Common controls.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="r"></param>
		/// <param name="hot"></param>
		/// <param name="pressed"></param>
		/// <param name="disabled"></param>
		/// <param name="isRibbonControl"></param>
		public void DrawBorder(Graphics g, Rectangle r, bool hot, bool pressed, bool disabled, bool isRibbonControl)
		{
			// Without rounding flags, both sides get square corners.
			DrawBorder(g, r, hot, pressed, disabled, isRibbonControl, false, false);
		}

		/// <summary>
		/// Traces the rectangle one pixel in from its right and bottom edges (Right - 1, Bottom -
		/// 1), so a one-pixel pen stays within rect. When a rounding flag is set, each corner on
		/// that side is cut by a one-pixel step instead of being square.
		/// </summary>
		protected void DrawButtonBorderPath(Graphics g, Rectangle rect, Pen pen, bool roundLeftSide, bool roundRightSide)
		{
			int leftCropping = (roundLeftSide) ? 1 : 0;
			int rightCropping = (roundRightSide) ? 1 : 0;
			// These just copy the side flags, so the bottom-left corner follows roundLeftSide and
			// the bottom-right corner follows roundRightSide, matching the top corners.
			int horizCropping = leftCropping;
			int vertCropping = rightCropping;
			GraphicsPath path = new GraphicsPath();
			// Example for rect (0,0,10,6) with both flags set: the top edge runs from x 1 to 8
			// instead of 0 to 9, the right edge from y 1 to 4, the bottom edge from x 8 back to 1,
			// and the left edge from y 4 to 1.
			path.AddLine(rect.X + leftCropping, rect.Top, rect.Right - 1 - rightCropping, rect.Top);
			path.AddLine(rect.Right - 1 - rightCropping, rect.Top, rect.Right - 1 - rightCropping, rect.Top + rightCropping);
			path.AddLine(rect.Right - 1, rect.Top + rightCropping, rect.Right - 1, rect.Bottom - 1 - vertCropping);
			path.AddLine(rect.Right - 1, rect.Bottom - 1 - vertCropping, rect.Right - 1 - vertCropping, rect.Bottom - 1 - vertCropping);
			path.AddLine(rect.Right - 1 - vertCropping, rect.Bottom - 1, rect.X + horizCropping, rect.Bottom - 1);
			path.AddLine(rect.X + horizCropping, rect.Bottom - 1, rect.X + horizCropping, rect.Bottom - 1 - horizCropping);
			path.AddLine(rect.X, rect.Bottom - 1 - horizCropping, rect.X, rect.Y + leftCropping);
			path.AddLine(rect.X, rect.Top + leftCropping, rect.X + leftCropping, rect.Top + leftCropping);
			g.DrawPath(pen, path);
			path.Dispose();
		}

		/// <summary>
		/// Unlike the hot and pressed helpers, this one does not skip rectangles of zero width or
		/// height.
		/// </summary>
		protected virtual void DrawBorderDisabledCore(Graphics g, Rectangle r, bool roundLeftSide, bool roundRightSide)
		{
			using (Pen borderPen = new Pen(BorderDisabledColor))
			{
				DrawButtonBorderPath(g, r, borderPen, roundLeftSide, roundRightSide);
			}
		}

		public virtual void DrawBorderDisabled(Graphics g, Rectangle r)
		{
			DrawBorderDisabledCore(g, r, false, false);
		}

		protected virtual void DrawBorderHotCore(Graphics g, Rectangle r, bool roundLeftSide, bool roundRightSide)
		{
			// Rectangles of zero width or height are skipped without drawing.
			if (r.Width == 0 || r.Height == 0)
			{
				return;
			}

			Pen borderPen = new Pen(BorderHotColor);
			DrawButtonBorderPath(g, r, borderPen, roundLeftSide, roundRightSide);
			borderPen.Dispose();
		}

		public virtual void DrawBorderHot(Graphics g, Rectangle r)
		{
			DrawBorderHotCore(g, r, false, false);
		}

		/// <summary>
		/// Draws a downward-pointing triangle one row at a time: the widest row on top, each next
		/// row two pixels narrower and one pixel further right. Example: a 16-pixel-wide r gives
		/// length 4 and size 7, starting at r.X + 4 with rows 7, 5, 3 and 1 pixels wide, centered
		/// vertically by (r.Height - 4) / 2. Widths below 4 give length 0 and draw nothing.
		/// </summary>
		private void DrawArrow1(Graphics g, Rectangle r, bool highlight, Color color)
		{
			int length = r.Width / 4;
			int size = length * 2 - 1;
			int x = r.X + (r.Width - size) / 2;
			int y = r.Y + (r.Height - length) / 2;

			Brush mainColor = new SolidBrush(color);
			Brush lightColor = null;

			if (highlight)
			{
				lightColor = new SolidBrush(Color.White);
			}

			// Draw the arrow


			for (int i = 0; i < length; i++)
			{
				g.FillRectangle(mainColor, x, y, size, 1);
				y++;

				// With highlight, a white row goes just below each colored row; the next, narrower
				// colored row covers its middle, leaving one white pixel at each end plus one
				// under the tip, which forms a light edge along the lower sides.
				if (highlight)
				{
					g.FillRectangle(lightColor, x, y, size, 1);
				}

				x++;
				size -= 2;
			}

			mainColor.Dispose();

			if (highlight)
			{
				lightColor.Dispose();
			}
		}

		/// <summary>
		/// Upward mirror of DrawArrow1: y starts at the bottom row of the centered block (the added
		/// length - 1) and moves up, so the widest row is at the bottom and the white highlight
		/// rows fall above each colored row.
		/// </summary>
		private void DrawArrow2(Graphics g, Rectangle r, bool highlight, Color color)
		{
			int length = r.Width / 4;
			int size = length * 2 - 1;
			int x = r.X + (r.Width - size) / 2;
			int y = r.Y + (r.Height - length) / 2 + length - 1;

			Brush mainColor = new SolidBrush(color);
			Brush lightColor = null;

			if (highlight)
			{
				lightColor = new SolidBrush(Color.White);
			}

			// Draw the arrow


			for (int i = 0; i < length; i++)
			{
				g.FillRectangle(mainColor, x, y, size, 1);
				y--;

				if (highlight)
				{
					g.FillRectangle(lightColor, x, y, size, 1);
				}

				x++;
				size -= 2;
			}

			mainColor.Dispose();

			if (highlight)
			{
				lightColor.Dispose();
			}
		}

		protected virtual void DrawBorderPressedCore(Graphics g, Rectangle r, bool roundLeftSide, bool roundRightSide)
		{
			// LinearGradientBrush throws ArgumentException for a rectangle with zero width or
			// height, and Inflate below only adds height, so this guard is what keeps a zero-width
			// r from failing.
			if (r.Width == 0 || r.Height == 0)
			{
				return;
			}

			// The gradient rectangle is one pixel taller at the top and bottom than the outline,
			// so BorderPressedColor1 and BorderPressedColor2 sit just outside the drawn top and
			// bottom edges.
			LinearGradientBrush borderGradient = new LinearGradientBrush(Rectangle.Inflate(r, 0, 1), BorderPressedColor1, BorderPressedColor2, LinearGradientMode.Vertical);
			Pen borderPen = new Pen(borderGradient);
			DrawButtonBorderPath(g, r, borderPen, roundLeftSide, roundRightSide);
			borderPen.Dispose();
			borderGradient.Dispose();
		}

		public virtual void DrawBorderPressed(Graphics g, Rectangle r)
		{
			DrawBorderPressedCore(g, r, false, false);
		}

		/// <summary>
		/// Paints the edit-button background for the given state, then draws a downward arrow
		/// (direction 1) on the same rectangle.
		/// </summary>
		public virtual void DrawDropDownButton(Graphics g, Rectangle r, bool hot, bool pressed, bool disabled)
		{
			// Skip invalid rectangles
			if (r.Width == 0 || r.Height == 0)
			{
				return;
			}

			DrawEditButtonBackground(g, r, hot, pressed, disabled);
			DrawButtonArrow(g, r, 1, hot, pressed, disabled);
		}

		/// <summary>
		/// A positive direction draws the downward arrow (DrawArrow1), while zero or negative draws
		/// the upward one (DrawArrow2). Hot and pressed do not change the arrow; only disabled
		/// does, switching to DisabledGlyphColor without the highlight.
		/// </summary>
		public virtual void DrawButtonArrow(Graphics g, Rectangle r, int direction, bool hot, bool pressed, bool disabled)
		{
			if (r.Width == 0 || r.Height == 0)
			{
				return;
			}

			if (direction > 0)
			{
				if (disabled)
				{
					DrawArrow1(g, r, false, DisabledGlyphColor);
				}
				else
				{
					DrawArrow1(g, r, DrawHighlightOnArrows, GlyphColor);
				}
			}
			else
			{
				if (disabled)
				{
					DrawArrow2(g, r, false, DisabledGlyphColor);
				}
				else
				{
					DrawArrow2(g, r, DrawHighlightOnArrows, GlyphColor);
				}
			}
		}

		/// <summary>
		/// Derived classes can return false to draw enabled arrows without the white highlight
		/// rows.
		/// </summary>
		protected virtual bool DrawHighlightOnArrows
		{
			get
			{ 
				return true;
			}
		}

		/// <summary>
		/// A disabled edit button is a flat DisabledBackgroundColor fill with no border.
		/// </summary>
		public virtual void DrawEditButtonDisabled(Graphics g, Rectangle r)
		{
			SolidBrush buttonBrush1 = new SolidBrush(DisabledBackgroundColor);
			g.FillRectangle(buttonBrush1, r);
			buttonBrush1.Dispose();
		}

		/// <summary>
		/// Not virtual itself; derived classes change the look by overriding the four per-state
		/// methods, which this method picks in the order disabled, pressed, hot, normal. The
		/// zero-size guard protects the gradient brushes those methods create.
		/// </summary>
		public void DrawEditButtonBackground(Graphics g, Rectangle r, bool hot, bool pressed, bool disabled)
		{
			if (r.Width == 0 || r.Height == 0)
			{
				return;
			}

			if (disabled)
			{
				DrawEditButtonDisabled(g, r);
			}
			else if (pressed)
			{
				DrawEditButtonPressed(g, r);
			}
			else if (hot)
			{
				DrawEditButtonHot(g, r);
			}
			else
			{
				DrawEditButtonNormal(g, r);
			}
		}

		/// <summary>
		/// Splits a rectangle at its middle, giving the top part the extra row when the height is
		/// odd. Example: Y 0 and Height 5 give (0+5)/2 = 2, plus 1 = 3, so the top part is rows 0
		/// to 2 (height 3) and GetBottomRect returns rows 3 and 4 (height 2); Height 6 splits
		/// evenly at 3.
		/// </summary>
		internal static Rectangle GetTopRect(Rectangle rectangle)
		{
			int centerPoint = (rectangle.Y + rectangle.Bottom) / 2;

			if (rectangle.Height % 2 != 0)
				centerPoint += 1; // compensate for uneven division.

			return Rectangle.FromLTRB(rectangle.X, rectangle.Y, rectangle.Right, centerPoint);
		}

		/// <summary>
		/// Uses the same center computation as GetTopRect, so the two halves meet without a gap or
		/// overlap.
		/// </summary>
		internal static Rectangle GetBottomRect(Rectangle rectangle)
		{
			int centerPoint = (rectangle.Y + rectangle.Bottom) / 2;

			if (rectangle.Height % 2 != 0)
				centerPoint += 1; // compensate for uneven division.

			return Rectangle.FromLTRB(rectangle.X, centerPoint, rectangle.Right, rectangle.Bottom);
		}

		/// <summary>
		/// InterpolationColors replaces the brush's white end colors. The repeated 0.48 position
		/// makes a hard step from EditButtonColor2 to EditButtonColor3, and the brush rectangle
		/// reaches one pixel beyond the filled area at the top and bottom.
		/// </summary>
		protected virtual void DrawEditButtonNormal(Graphics g, Rectangle r)
		{
			LinearGradientBrush backgroundGradient = new LinearGradientBrush(Rectangle.Inflate(r, 0, 1), Color.White, Color.White, LinearGradientMode.Vertical);
			ColorBlend blend = new ColorBlend();
			blend.Colors = new Color[] { EditButtonColor1, EditButtonColor2, EditButtonColor3, EditButtonColor4 };
			blend.Positions = new float[] { 0.0f, 0.48f, 0.48f, 1.0f };
			backgroundGradient.InterpolationColors = blend;

			g.FillRectangle(backgroundGradient, r);
			backgroundGradient.Dispose();
		}

		protected virtual void DrawEditButtonHot(Graphics g, Rectangle r)
		{
			Rectangle backgroundRectangle = r;

			// Top
			Rectangle topRect = GetTopRect(backgroundRectangle);
			// Each half's gradient rectangle starts one pixel above the rows it fills, so its
			// start color lies just outside the filled area.
			Rectangle realTopImgRect = Rectangle.FromLTRB(topRect.X, topRect.Y - 1, topRect.Right, topRect.Bottom);
			LinearGradientBrush backgroundGradient = new LinearGradientBrush(realTopImgRect, EditButtonHot1, EditButtonHot2, LinearGradientMode.Vertical);
			g.FillRectangle(backgroundGradient, topRect);
			backgroundGradient.Dispose();

			// Bottom
			Rectangle botRect = GetBottomRect(backgroundRectangle);
			Rectangle realBotImgRect = Rectangle.FromLTRB(botRect.X, botRect.Y - 1, botRect.Right, botRect.Bottom);
			backgroundGradient = new LinearGradientBrush(realBotImgRect, EditButtonHot3, EditButtonHot4, LinearGradientMode.Vertical);
			g.FillRectangle(backgroundGradient, botRect);
			backgroundGradient.Dispose();

			// Border
			Pen innerBorder = new Pen(EditButtonHotInnerBorder);
			// DrawRectangle covers Width + 1 by Height + 1 pixels, so shrinking by one keeps the
			// one-pixel outline within r.
			backgroundRectangle.Width -= 1;
			backgroundRectangle.Height -= 1;
			g.DrawRectangle(innerBorder, backgroundRectangle);
			innerBorder.Dispose();
		}

		protected virtual void DrawEditButtonPressed(Graphics g, Rectangle r)
		{
			Rectangle backgroundRectangle = r;

			// Top
			Rectangle topRect = GetTopRect(backgroundRectangle);
			Rectangle realTopImgRect = Rectangle.FromLTRB(topRect.X, topRect.Y - 1, topRect.Right, topRect.Bottom);
			LinearGradientBrush backgroundGradient = new LinearGradientBrush(realTopImgRect, EditButtonPressed1, EditButtonPressed2, LinearGradientMode.Vertical);
			// SetSigmaBellShape(0.5f) puts EditButtonPressed2 at the middle of the top half and
			// fades back to EditButtonPressed1 at both of its edges.
			backgroundGradient.SetSigmaBellShape(0.5f);
			g.FillRectangle(backgroundGradient, topRect);
			backgroundGradient.Dispose();

			// Bottom
			Rectangle botRect = GetBottomRect(backgroundRectangle);
			Rectangle realBotImgRect = Rectangle.FromLTRB(botRect.X, botRect.Y - 1, botRect.Right, botRect.Bottom);
			backgroundGradient = new LinearGradientBrush(realBotImgRect, EditButtonPressed3, EditButtonPressed4, LinearGradientMode.Vertical);
			g.FillRectangle(backgroundGradient, botRect);
			backgroundGradient.Dispose();

			// Border
			Pen innerBorder = new Pen(EditButtonPressedInnerBorder);
			backgroundRectangle.Width -= 1;
			backgroundRectangle.Height -= 1;
			g.DrawRectangle(innerBorder, backgroundRectangle);
			innerBorder.Dispose();


			// Line
			backgroundRectangle.Width += 1;
			backgroundRectangle.Height += 1;

			// After the size is restored, three strips of black at alpha 24 are layered along the
			// top: one two rows tall, then two one row tall, so the first row receives three
			// layers and the second row one, darkening toward the top edge.
			SolidBrush mainShadowSignature = new SolidBrush(Color.FromArgb(24, Color.Black));
			g.FillRectangle(mainShadowSignature, new Rectangle(backgroundRectangle.X, backgroundRectangle.Y, backgroundRectangle.Width, 2));

			mainShadowSignature.Color = Color.FromArgb(24, Color.Black);
			g.FillRectangle(mainShadowSignature, new Rectangle(backgroundRectangle.X, backgroundRectangle.Y, backgroundRectangle.Width, 1));

			mainShadowSignature.Color = Color.FromArgb(24, Color.Black);
			g.FillRectangle(mainShadowSignature, new Rectangle(backgroundRectangle.X, backgroundRectangle.Y, backgroundRectangle.Width, 1));

			mainShadowSignature.Dispose();
		}

		/// <summary>
		/// Paints a checkbox.
		/// </summary>
		/// <remarks>
		/// This method paints the checkbox, but it does not paint the text itself.
		/// </remarks>
		/// <param name="g"></param>
		/// <param name="rect"></param>
		/// <param name="checkState"></param>
		/// <param name="hot"></param>
		/// <param name="pressed"></param>
		/// <param name="disabled"></param>
		public virtual void PaintCheckBox(Graphics g, Rectangle rect, CheckState checkState,  bool hot, bool pressed, bool disabled)
		{
			// Draw the checkbox
            Rectangle bounds;
			Brush bkgBrush = null;

			// bounds is rect inset two pixels on every side and receives the inner gradient, while
			// the full rect keeps the solid background and the outer outline; rect (0,0,13,13)
			// gives bounds (2,2,9,9).
			bounds = Rectangle.Inflate(rect, -2, -2);

			Color outlineColor;
			Color innerBorderStart1;
			Color innerBorderStart2;
			Color checkMarkColor;

			bool isIndeterminate = false;

			LinearGradientBrush innerGradient = null;

			// Each state branch must assign bkgBrush, outlineColor, both inner border colors,
			// innerGradient and checkMarkColor, because all of them are used unconditionally after
			// the branches.
			if (disabled)
			{
				bkgBrush = new SolidBrush(CheckBoxDisabledBackground);
				outlineColor = CheckBoxDisabledBorder;

				if (checkState == CheckState.Indeterminate)
				{
					isIndeterminate = true;

					innerBorderStart1 = VisualStyleControlRenderer.GetShaded(this.CheckBoxBorder, CheckBoxDisabledInnerBorder2, 75);
					innerBorderStart2 = VisualStyleControlRenderer.GetShaded(this.CheckBoxBorder, CheckBoxDisabledInnerBorder1, 75);

					innerGradient = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), 
						VisualStyleControlRenderer.GetShaded(this.CheckBoxBorder, Color.White, 80), 
						VisualStyleControlRenderer.GetShaded(this.CheckBoxBorder, Color.White, 50), LinearGradientMode.ForwardDiagonal);
				}
				else
				{
					innerBorderStart1 = CheckBoxDisabledInnerBorder1;
					innerBorderStart2 = CheckBoxDisabledInnerBorder2;

					innerGradient = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), CheckBoxDisabledInnerColor1, CheckBoxDisabledInnerColor2, LinearGradientMode.ForwardDiagonal);
				}

				checkMarkColor = CheckMarkDisabled;
			}
			else if (pressed)
			{
				bkgBrush = new SolidBrush(CheckBoxPressedBackground);

				innerGradient = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), CheckBoxPressedInnerColor1, CheckBoxPressedInnerColor2, LinearGradientMode.ForwardDiagonal);
				outlineColor = CheckBoxPressedBorder;
				innerGradient.Dispose();

				// In the pressed state the indeterminate colors also come from CheckBoxBorder, but
				// isIndeterminate stays false here, so the inner border uses the regular blend
				// below.
				if (checkState == CheckState.Indeterminate)
				{
					innerBorderStart1 = VisualStyleControlRenderer.GetShaded(this.CheckBoxBorder, Color.Black, 50);
					innerBorderStart2 = this.CheckBoxBorder;

					innerGradient = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), 
						VisualStyleControlRenderer.GetShaded(this.CheckBoxBorder, Color.White, 00), 
						VisualStyleControlRenderer.GetShaded(this.CheckBoxBorder, Color.White, 40), LinearGradientMode.ForwardDiagonal);
				}
				else
				{
					innerBorderStart1 = CheckBoxPressedInnerBorder1;
					innerBorderStart2 = CheckBoxPressedInnerBorder2;

					innerGradient = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), CheckBoxPressedInnerColor1, CheckBoxPressedInnerColor2, LinearGradientMode.ForwardDiagonal);
				}

				checkMarkColor = CheckMarkColor;
			}
			else if (hot)
			{
				bkgBrush = new SolidBrush(CheckBoxHotBackground);
				outlineColor = CheckBoxHotBorder;

				if (checkState == CheckState.Indeterminate)
				{
					isIndeterminate = true;

					innerBorderStart1 = this.CheckBoxBorder;
					innerBorderStart2 = VisualStyleControlRenderer.GetShaded(this.CheckBoxBorder, Color.Black, 50);

					innerGradient = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), 
						 VisualStyleControlRenderer.GetShaded(this.CheckBoxBorder, Color.White, 60), 
						 VisualStyleControlRenderer.GetShaded(this.CheckBoxBorder, Color.White, 20), LinearGradientMode.ForwardDiagonal);
				}
				else
				{
					innerBorderStart1 = CheckBoxHotInnerBorder1;
					innerBorderStart2 = CheckBoxHotInnerBorder2;

					innerGradient = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), CheckBoxHotInnerColor1, CheckBoxHotInnerColor2, LinearGradientMode.ForwardDiagonal);
				}

				checkMarkColor = CheckMarkColor;
			}
			else
			{
				bkgBrush = new SolidBrush(CheckBoxBackground);
				outlineColor = CheckBoxBorder;

				if (checkState == CheckState.Indeterminate)
				{
					isIndeterminate = true;

					innerBorderStart1 = this.CheckBoxBorder;
					innerBorderStart2 = VisualStyleControlRenderer.GetShaded(this.CheckBoxBorder, Color.Black, 50);

					innerGradient = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), 
						VisualStyleControlRenderer.GetShaded(this.CheckBoxBorder, Color.White, 40), 
						VisualStyleControlRenderer.GetShaded(this.CheckBoxBorder, Color.White, 00), LinearGradientMode.ForwardDiagonal);
				}
				else
				{
					innerGradient = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), CheckBoxInnerColor1, CheckBoxInnerColor2, LinearGradientMode.ForwardDiagonal);
					innerBorderStart1 = CheckBoxInnerBorder1;
					innerBorderStart2 = CheckBoxInnerBorder2;
				}

				checkMarkColor = CheckMarkColor;
			}

			// Holds the first gradient color over the top-left 30 percent of the diagonal, reaches
			// 90 percent of the second color by 60 percent, and ends on it at the bottom-right.
			// Drawing then goes in order: solid background over rect, inner gradient over bounds,
			// inner border, outer outline on top.
			Blend b = new Blend(4);
			b.Positions = new float[] { 0, 0.30f, 0.60f, 1 };
			b.Factors = new float[] { 0, 0, 0.9f, 1 };
			innerGradient.Blend = b;

			// Checkbox background
			g.FillRectangle(bkgBrush, rect);

			// Checkbox inner
			g.FillRectangle(innerGradient, bounds);
			innerGradient.Dispose();

			bkgBrush.Dispose();

			// Inner border
			bounds.Width -= 1;
			// With one pixel less width and height, the inner border's DrawRectangle traces
			// exactly the edge pixels of the filled inner area.
			bounds.Height -= 1;

			innerGradient = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), innerBorderStart1, innerBorderStart2, LinearGradientMode.ForwardDiagonal);
			b = new Blend(3);

			// For indeterminate states the inner border reaches 70 percent of the second color by
			// the 30 percent mark, the reverse of the regular curve.
			if (isIndeterminate)
			{
				b.Positions = new float[] { 0, 0.30f, 1 };
				b.Factors = new float[] { 0, 0.70f, 1 };
			}
			else
			{
				b.Positions = new float[] { 0, 0.70f, 1 };
				b.Factors = new float[] { 0, 0.30f, 1 };
			}

			innerGradient.Blend = b;

			Pen innerBorderPen = new Pen(innerGradient);

			g.DrawRectangle(innerBorderPen, bounds);

			innerBorderPen.Dispose();
			innerGradient.Dispose();

			// Outer border
			innerBorderPen = new Pen(outlineColor);

			// The outer outline uses the full rect, reduced by one so DrawRectangle covers exactly
			// rect.
			bounds = rect;
			bounds.Width -= 1;
			bounds.Height -= 1;

			g.DrawRectangle(innerBorderPen, bounds);

			innerBorderPen.Dispose();


			// Only Checked draws a mark; Indeterminate differs only in the colors chosen above,
			// and Unchecked draws nothing more.
			if (checkState == CheckState.Checked)
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				// The mark is drawn in a fixed 9x9 box at rect.X + 2, rect.Y + 1, whatever the
				// size of rect.
				bounds = new Rectangle(rect.X + 2, rect.Y + 1, 9, 9);
				DrawCheckMark(g, bounds, checkMarkColor);

				innerBorderPen.Dispose();

				// Smoothing is set to None, not to the mode the caller had before, and only when a
				// mark was drawn.
				g.SmoothingMode = SmoothingMode.None;
			}
		}

		/// <summary>
		/// Draws the tick twice along the same two segments, first as a 3-pixel white stroke and
		/// then as a 2-pixel stroke in the given color, leaving a thin white halo around the mark.
		/// </summary>
		private void DrawCheckMark(Graphics g, Rectangle r, Color color)
		{
			Pen pen = new Pen(Color.White, 3.0f);
			g.DrawLine(pen, r.X + 1, r.Y + 5, r.X + 4, r.Y + 9);
			g.DrawLine(pen, r.X + 4, r.Y + 8, r.X + 7, r.Y + 1);
			pen.Dispose();

			pen = new Pen(color, 2.0f);

			g.DrawLine(pen, r.X + 1, r.Y + 5, r.X + 4, r.Y + 9);
			g.DrawLine(pen, r.X + 4, r.Y + 8, r.X + 7, r.Y + 1);

			pen.Dispose();
		}

		public virtual void DrawFormBackground(Graphics g, Rectangle r)
		{
			if (r.Width == 0 || r.Height == 0)
			{
				return;
			}

			// The caller's smoothing mode is saved here and restored at the end, so antialiasing
			// only applies to this method's drawing.
			SmoothingMode sm = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;

            // The top gradient uses fixed rectangles anchored at (0,0), not at r: the brush spans
            // 500x250 at 315 degrees, and only the part of r inside a 465x160 block is filled,
            // grown by one pixel on each side. From the next assignment on, rect stays 465x160 for
            // every later step.
            Rectangle rect = new Rectangle(0, 0, 500, 250);
			// Background of the top area
            LinearGradientBrush linearBrush = new LinearGradientBrush(rect, bkgLightColor1, bkgLightColor2, 315f);

            rect = new Rectangle(0, 0, 465, 160);
			Rectangle rect1 = Rectangle.Intersect(r, rect);
			rect1.Inflate(1, 1);

			g.FillRectangle(linearBrush, rect1);
			linearBrush.Dispose();

			//Draw the "strange" circle gradient to mimic fading out when the control interface is at the extrem top right corner of the display
			GraphicsPath path1 = new GraphicsPath();
			// Three 2000x1000 ellipses offset left and up from r's corner. With Alternate fill,
			// only the crescent inside one ellipse of a pair but not the other is painted, in
			// bkgMediumColor2 at alpha 96; the second pair, rect4 with rect2, adds another
			// crescent.
			Rectangle rect2 = new Rectangle(r.X - 230, r.Y - 25, 2000, 1000);
			Rectangle rect3 = new Rectangle(r.X - 330, r.Y, 2000, 1000);
			Rectangle rect4 = new Rectangle(r.X - 200, r.Y - 35, 2000, 1000);
			Brush bkgBrush = new SolidBrush(Color.FromArgb(96, bkgMediumColor2));

			path1.AddEllipse(rect3);
			path1.AddEllipse(rect2);
			path1.FillMode = FillMode.Alternate;

			g.FillPath(bkgBrush, path1);
			path1.Dispose();

			path1 = new GraphicsPath();
			path1.AddEllipse(rect4);
			path1.AddEllipse(rect2);

			g.FillPath(bkgBrush, path1);
			bkgBrush.Dispose();
			path1.Dispose();

			// Merge the strange circle gradient and the main background
			rect2.Inflate(-1, -1);
			// The lines outline the area right of and below a diagonal from (464, r.Y) to (r.X,
			// 159), closed along r's right and bottom edges; the ellipse is rect2 shrunk by one
			// pixel, and both figures are filled together under the Winding rule.
			GraphicsPath path2 = new GraphicsPath();
			path2.AddLine(rect.Right - 1, r.Y, r.Right, r.Y);
			path2.AddLine(r.Right, r.Y, r.Right, r.Bottom);
			path2.AddLine(r.Right, r.Bottom, r.X, r.Bottom);
			path2.AddLine(r.X, r.Bottom, r.X, rect.Bottom - 1);
			path2.AddEllipse(rect2);
			path2.FillMode = FillMode.Winding;

			Rectangle r2;
			// The vertical gradient spans r when r is taller than 160 pixels, otherwise the
			// 160-pixel block; bkgMediumColor2 is reached at 160 pixels and held. Example:
			// r.Height 400 gives markPosition 160/400 = 0.4, while r.Height 120 uses the block and
			// gives 1.0.
			if (r.Height > rect.Height)
				r2 = r;
			else
				r2 = rect;
			linearBrush = new LinearGradientBrush(r2, bkgMediumColor1, bkgMediumColor2, LinearGradientMode.Vertical);
			Blend b = new Blend();
			float markPosition = (float)rect.Height / (float)r2.Height;
			if (markPosition > 1.0f)
				markPosition = 1.0f;
			b.Positions = new float[] { 0.0f, markPosition, 1.0f };
			b.Factors = new float[] { 0.0f, 1.0f, 1.0f };

			linearBrush.Blend = b;

			g.FillPath(linearBrush, path2);
			linearBrush.Dispose();
			path2.Dispose();

			// Draw the very bottom part of the background (when the control interface is very big)
			if (r.Height > rect.Height)
			{
				// The strip starts at y 160 in absolute coordinates, not relative to r.Y, and is
				// at least 45 pixels tall even if that runs past r.
				r2 = new Rectangle(r.X, rect.Bottom, r.Width, r.Height - rect.Height);

				if (r2.Height < 45)
					r2.Height = 45;

				linearBrush = new LinearGradientBrush(Rectangle.Inflate(r2, 0, 1), Color.Transparent, bkgDarkDarkColor, LinearGradientMode.Vertical);
				ColorBlend cb = new ColorBlend();
				cb.Colors = new Color[] { Color.Transparent, bkgDarkDarkColor, bkgDarkDarkColor2 };

				// The dark color is reached at 65 percent of the strip height but never before 45
				// pixels. Examples: height 240 gives 156/240 = 0.65; height 50 gives 45/50 = 0.9;
				// height 45 gives 1.0.
				markPosition = r2.Height * 0.65f;
				if (markPosition < 45.0f)
					markPosition = 45.0f;
				markPosition /= r2.Height;

				if (markPosition > 1.0f)
					markPosition = 1.0f;

				cb.Positions = new float[] { 0.0f, markPosition, 1.0f };
				linearBrush.InterpolationColors = cb;
				g.FillRectangle(linearBrush, r2);
				linearBrush.Dispose();
			}

			g.SmoothingMode = sm;

		}

		/// <summary>
		/// Paints the radio button as a filled circle over rect, an antialiased inner gradient
		/// circle two pixels in, an optional center dot, an inner gradient ring and an outer ring,
		/// all in the check-box colors. In the hot and pressed states the outer circle is filled
		/// with that state's InnerBorder1 color rather than a background field.
		/// </summary>
		public virtual void PaintRadioButton(Graphics g, Rectangle rect, bool isChecked, bool hot, bool pressed, bool disabled)
		{
			// Draw the radio button
			Rectangle rect2 = rect;
            Rectangle rectangle2;
            Brush bkgBrush = null;
			// rect2 keeps the original bounds, while rect and rectangle2 both become the two-pixel
			// inset, e.g. (0,0,13,13) becomes (2,2,9,9).
			rectangle2 = Rectangle.Inflate(rect, -2, -2);

			Color outlineColor;
			Color innerBorderStart1;
			Color innerBorderStart2;
			Color checkMarkColor;

			bool isIndeterminate = false;

			LinearGradientBrush innerGradient = null;

			rect.Inflate(-2, -2);

			if (disabled)
			{
				bkgBrush = new SolidBrush(CheckBoxDisabledBackground);
				outlineColor = CheckBoxDisabledBorder;

				innerBorderStart1 = CheckBoxDisabledInnerBorder1;
				innerBorderStart2 = CheckBoxDisabledInnerBorder2;

				innerGradient = new LinearGradientBrush(Rectangle.Inflate(rectangle2, 1, 1), CheckBoxDisabledInnerColor1, CheckBoxDisabledInnerColor2, LinearGradientMode.ForwardDiagonal);

				checkMarkColor = CheckMarkDisabled;
			}
			else if (pressed)
			{
				bkgBrush = new SolidBrush(CheckBoxPressedInnerBorder1);

				outlineColor = CheckBoxPressedBorder;

				innerBorderStart1 = CheckBoxPressedInnerBorder1;
				innerBorderStart2 = CheckBoxPressedInnerBorder2;

				innerGradient = new LinearGradientBrush(Rectangle.Inflate(rectangle2, 1, 1), CheckBoxPressedInnerColor1, CheckBoxPressedInnerColor2, LinearGradientMode.ForwardDiagonal);

				checkMarkColor = CheckMarkColor;
			}
			else if (hot)
			{
				bkgBrush = new SolidBrush(CheckBoxHotInnerBorder1);
				outlineColor = CheckBoxHotBorder;

				innerBorderStart1 = CheckBoxHotInnerBorder1;
				innerBorderStart2 = CheckBoxHotInnerBorder2;

				innerGradient = new LinearGradientBrush(Rectangle.Inflate(rectangle2, 1, 1), CheckBoxHotInnerColor1, CheckBoxHotInnerColor2, LinearGradientMode.ForwardDiagonal);

				checkMarkColor = CheckMarkColor;
			}
			else
			{
				bkgBrush = new SolidBrush(CheckBoxBackground);
				outlineColor = CheckBoxBorder;

				innerGradient = new LinearGradientBrush(Rectangle.Inflate(rect, 1, 1), CheckBoxInnerColor1, CheckBoxInnerColor2, LinearGradientMode.ForwardDiagonal);

				innerBorderStart1 = CheckBoxInnerBorder1;
				innerBorderStart2 = CheckBoxInnerBorder2;

				checkMarkColor = CheckMarkColor;
			}

			// Holds the first color to 45 percent of the diagonal and reaches 90 percent of the
			// second by 65 percent, a later and sharper change than the check box's.
			Blend b = new Blend(4);
			b.Positions = new float[] { 0, 0.45f, 0.65f, 1 };
			b.Factors = new float[] { 0, 0, 0.9f, 1 };
			innerGradient.Blend = b;


			// Radio button background
			g.FillEllipse(bkgBrush, rect2);
			// The background circle is filled before antialiasing is switched on, so its edge is
			// drawn with the caller's smoothing mode.
			bkgBrush.Dispose();

			// Radio button inner
			SmoothingMode sm = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.FillEllipse(innerGradient, rect);
			innerGradient.Dispose();

			// Inner border
			rectangle2.Width -= 1;
			rectangle2.Height -= 1;

			innerGradient = new LinearGradientBrush(Rectangle.Inflate(rect, 1, 1), innerBorderStart1, innerBorderStart2, LinearGradientMode.ForwardDiagonal);
			b = new Blend(3);

			if (isIndeterminate)
			{
				b.Positions = new float[] { 0, 0.3f, 1 };
				b.Factors = new float[] { 0, 0.7f, 1 };
			}
			else
			{
				b.Positions = new float[] { 0, 0.7f, 1 };
				b.Factors = new float[] { 0, 0.3f, 1 };
			}
			innerGradient.Blend = b;

            if (isChecked)
            {
                // A checked button gets a solid dot one pixel inside the inner circle; rect is
                // grown back right after so the ring below traces the inner circle.
                rect.Inflate(-1, -1);
                bkgBrush = new SolidBrush(checkMarkColor);
                g.FillEllipse(bkgBrush, rect);
                bkgBrush.Dispose();
                rect.Inflate(1, 1);
            }

			Pen p = new Pen(innerGradient);

			g.DrawEllipse(p, rect);
			p.Dispose();
			innerGradient.Dispose();

			// Outer border
			p = new Pen(outlineColor);

			rectangle2 = rect;
			rectangle2.Width -= 1;
			rectangle2.Height -= 1;

			// The outer ring is drawn on the full original bounds, and then the caller's smoothing
			// mode is restored.
			g.DrawEllipse(p, rect2);
			p.Dispose();

			g.SmoothingMode = sm;
		}
	}
}
