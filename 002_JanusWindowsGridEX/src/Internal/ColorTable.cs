/*
 * Builds and keeps a table of 35 grid colours, read through the GridColors indexer, whose values
 * depend on the current visual style and on whether themes are used. UpdateColors refills the
 * array. For the Office2003 style it tries the themed Office2003 loader and falls back to a
 * SystemColors-based Office2003 loader. For other styles it tries the general themed loader, or
 * uses classic system colours when themes are off. The themed loaders call JNSDJ.a inside an
 * unmanaged-code permission assert and also record a scheme name, and in one branch the
 * IsOliveGreen flag. Setting Style or UseThemes to a different value reloads the table, so the
 * indexer reflects the new settings once the setter returns.
 */
namespace Janus.Windows.GridEX.Internal
{
	using System;
	using System.Drawing;
	using System.Security;
	using System.Security.Permissions;
	using System.Windows.Forms;

	internal class ColorTable
	{
		private VisualStyle visualStyle;
		private bool useThemes;
		/// <summary>
		/// Fixed at 35 entries, enough for the highest index written (0x22, which is 34). No loader
		/// clears it first, so an index a loader does not assign keeps the value from the previous
		/// load, or default(Color) if nothing has written it yet.
		/// </summary>
		private Color[] colors;
		/// <summary>
		/// Cleared at the start of every UpdateColors; only the first matched branch of
		/// LoadThemedOffice2003Colors sets it to true.
		/// </summary>
		private bool isOliveGreen;
		/// <summary>
		/// LoadClassicColors never assigns it, so after a switch to the classic path it still holds
		/// the name from the last themed or Office2003 load, or null if none has run.
		/// </summary>
		private string colorSchemeName;
		/// <summary>
		/// The array has to exist before UpdateColors runs, because every loader writes into it
		/// directly.
		/// </summary>
		internal ColorTable(VisualStyle style, bool useThemes)
		{
			this.useThemes = useThemes;
			this.visualStyle = style;
			this.colors = new Color[35];
			UpdateColors();
		}

		internal Color this[GridColors index]
		{
			get
			{
				// The enum value is cast straight to an array index, so a value outside 0–34
				// throws IndexOutOfRangeException.
				return this.colors[(int)index];
			}
		}

		internal VisualStyle Style
		{
			get
			{
				return this.visualStyle;
			}
			set
			{
				// Only a real change reloads; assigning the current style again does no work. The
				// field is set before UpdateColors because UpdateColors branches on it.
				if (this.visualStyle != value)
				{
					this.visualStyle = value;
					UpdateColors();
				}
			}
		}

		/// <summary>
		/// Office2003 with themes on runs the themed Office2003 loader, and runs
		/// LoadOffice2003Colors if that returns false. Office2003 with themes off runs
		/// LoadOffice2003Colors directly. Other styles run LoadThemedColors when themes are on,
		/// otherwise LoadClassicColors. Exceptions from the themed loaders are not caught here and
		/// reach whoever called UpdateColors, the constructor or a setter.
		/// </summary>
		internal void UpdateColors()
		{
			// Reset first so an earlier olive result does not carry over when the new load takes
			// another branch or style.
			this.isOliveGreen = false;
			if (this.visualStyle == VisualStyle.Office2003)
			{
				if (this.useThemes && LoadThemedOffice2003Colors())
					return;
				if (LoadOffice2003Colors())
					return;
			}
			else
			{
				// LoadThemedColors has no false return, so the classic loader on the next line
				// runs only when useThemes is false.
				if (this.useThemes && LoadThemedColors())
					return;
				LoadClassicColors();
			}
		}

		internal bool IsOliveGreen
		{
			get
			{
				return this.isOliveGreen;
			}
		}

		/// <summary>
		/// Fills the table from four IntPtr values returned by JNSDJ.a, each requested with a
		/// different string. The first yields a colour that selects the scheme name. The second
		/// yields baseColor, fillColor and hotFillColor, which feed most indices. The third yields
		/// the colours for 0x16–0x1b. The fourth sets 0x1f and 0x22.
		/// </summary>
		private bool LoadThemedColors()
		{
			SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			// The assert covers every JNSDJ.a call below. The finally block undoes it, so it does
			// not outlast the method, whether the method returns or throws.
			permission.Assert();
			try
			{
				IntPtr theme = JNSDJ.a(IntPtr.Zero, b.a("ᒮᓡᓙᓕᓘᓛᓎᓛᒫᓊᓛ"));
				int colorValue = JNSDJ.a(theme, 13);
				// ColorTranslator.FromOle reads the int as an OLE colour, with red in the low
				// byte, so the R, G and B tests below compare ordinary channel values.
				Color schemeColor = ColorTranslator.FromOle(colorValue);
				// Two exact RGB matches select two of the scheme names, and any other colour
				// selects the third, so an unknown scheme still loads. Unlike the Office2003
				// variant, no branch here sets isOliveGreen.
				if ((schemeColor.R == 0x93) && (schemeColor.G == 160) && (schemeColor.B == 0x70))
					this.colorSchemeName = b.a("ᒸᒵᒲᒿᒮ");
				else if ((schemeColor.R == 0xb2) && (schemeColor.G == 180) && (schemeColor.B == 0xbf))
					this.colorSchemeName = b.a("ᒼᒲᒵᒿᒮᒻ");
				else
					this.colorSchemeName = b.a("ᒭᒮᒯᒪᒾᒵᒽ");
				// The theme variable is reused for each lookup. Each value is passed by ref to
				// JNSDJ.a before the variable is given the next one.
				JNSDJ.a(ref theme);
				theme = JNSDJ.a(IntPtr.Zero, b.a("ᒫᓞᓝᓝᓘᓗ"));
				colorValue = JNSDJ.a(theme, 15);
				Color baseColor = ColorTranslator.FromOle(colorValue);
				JNSDJ.a(theme, 1, 1, 0xeee, ref colorValue);
				Color fillColor = ColorTranslator.FromOle(colorValue);
				JNSDJ.a(theme, 1, 1, 0xeef, ref colorValue);
				Color hotFillColor = ColorTranslator.FromOle(colorValue);
				this.colors[20] = baseColor;
				this.colors[0x1c] = SystemColors.ControlLightLight;
				this.colors[0x1d] = baseColor;
				this.colors[30] = SystemColors.ControlText;
				this.colors[0] = JNSBA.a(baseColor, SystemColors.ControlDark, 0.5f);
				this.colors[1] = SystemColors.ControlDark;
				this.colors[2] = JNSBA.a(SystemColors.ControlLightLight, baseColor, 0.75f);
				this.colors[3] = JNSBA.a(baseColor, fillColor, 0.95f);
				this.colors[4] = SystemColors.ControlDark;
				this.colors[5] = SystemColors.ControlLightLight;
				this.colors[6] = baseColor;
				this.colors[7] = SystemColors.ControlText;
				this.colors[20] = JNSBA.a(SystemColors.ControlLightLight, baseColor, 0.5f);
				this.colors[0x12] = SystemColors.Window;
				this.colors[0x13] = SystemColors.WindowText;
				this.colors[10] = JNSBA.a(SystemColors.ControlLightLight, baseColor, 0.75f);
				this.colors[11] = JNSBA.a(baseColor, fillColor, 0.95f);
				this.colors[12] = SystemColors.ControlText;
				this.colors[9] = JNSBA.a(baseColor, fillColor, 0.75f);
				// These copies must follow the entries they read: 8 takes 9, 0x10 takes 6 and 0x11
				// takes 5, all assigned just above.
				this.colors[8] = this.colors[9];
				this.colors[0x10] = this.colors[6];
				this.colors[0x11] = this.colors[5];
				this.colors[13] = JNSBA.a(SystemColors.ControlLightLight, hotFillColor, 0.75f);
				this.colors[14] = hotFillColor;
				this.colors[0x1f] = JNSBA.a(fillColor, baseColor, 0.75f);
				this.colors[0x20] = baseColor;
				this.colors[0x12] = SystemColors.Window;
				this.colors[0x13] = SystemColors.WindowText;
				this.colors[0x21] = baseColor;
				JNSDJ.a(ref theme);
				theme = JNSDJ.a(IntPtr.Zero, b.a("ᒮᓁᒹᒵᒸᒻᒮᒻᒫᒪᒻ"));
				JNSDJ.a(theme, 12, 1, 0xedb, ref colorValue);
				Color editTextColor = ColorTranslator.FromOle(colorValue);
				JNSDJ.a(theme, 8, 1, 0xee2, ref colorValue);
				Color editFillColor = ColorTranslator.FromOle(colorValue);
				this.colors[0x16] = JNSBA.a(SystemColors.ControlLightLight, editFillColor, 0.95f);
				this.colors[0x17] = JNSBA.a(SystemColors.ControlLightLight, editFillColor, 0.5f);
				JNSDJ.a(theme, 12, 1, 0xeda, ref colorValue);
				Color editBorderColor = ColorTranslator.FromOle(colorValue);
				this.colors[0x18] = editBorderColor;
				this.colors[0x19] = editBorderColor;
				this.colors[0x1a] = JNSBA.a(SystemColors.ControlLightLight, editBorderColor, 0.25f);
				this.colors[0x1b] = editTextColor;
				JNSDJ.a(ref theme);
				// The value read from this last lookup replaces the 0x1f entry computed earlier
				// from fillColor and baseColor, so only the later one survives in the table.
				theme = JNSDJ.a(IntPtr.Zero, b.a("ᒬᒸᒶᒫᒸᒫᒸᓁ"));
				JNSDJ.a(theme, 1, 1, 0xed9, ref colorValue);
				this.colors[0x1f] = ColorTranslator.FromOle(colorValue);
				JNSDJ.a(theme, 1, 4, 0xed9, ref colorValue);
				this.colors[0x22] = ColorTranslator.FromOle(colorValue);
				JNSDJ.a(ref theme);
				// This is the only return. A failure inside surfaces as an exception, which
				// propagates after the finally block has run.
				return true;
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Builds the Office2003 look from SystemColors and JNSBA.a combinations only, with no
		/// JNSDJ calls and no permission assert. It serves as the themes-off path and as the
		/// fallback when the themed Office2003 loader returns false, and it always returns true.
		/// </summary>
		private bool LoadOffice2003Colors()
		{
			this.colorSchemeName = b.a("ᒷᒸᒽᒱᒮᒶᒮᒼ");
			this.colors[20] = JNSBA.a(SystemColors.Control, SystemColors.Window, 0.5f);
            this.colors[0x15] = SystemColors.WindowText;
			this.colors[0x12] = SystemColors.Window;
			this.colors[0x13] = SystemColors.WindowText;
			this.colors[0x1c] = JNSBA.a(SystemColors.Control, SystemColors.Window, 0.27f);
			this.colors[0x1d] = SystemColors.Control;
			this.colors[30] = SystemColors.ControlText;
			this.colors[0x20] = JNSBA.a(SystemColors.Control, SystemColors.Window, 0.21f);
			this.colors[0x1f] = SystemColors.ControlDark;
			this.colors[9] = SystemColors.ControlDark;
			this.colors[8] = SystemColors.ControlDark;
			this.colors[0] = SystemColors.ControlDark;
			this.colors[1] = SystemColors.ControlDark;
			this.colors[2] = JNSBA.a(SystemColors.Control, SystemColors.ControlDark, 0.75f);
			this.colors[3] = JNSBA.a(SystemColors.Control, SystemColors.Window, 0.75f);
			this.colors[4] = JNSBA.a(SystemColors.ControlDark, SystemColors.ControlText, 0.5f);
			this.colors[5] = JNSBA.a(SystemColors.Control, SystemColors.Window, 0.27f);
			this.colors[6] = SystemColors.Control;
			this.colors[7] = SystemColors.ControlText;
			// Entries 10 and 11 copy 5 and 6, so these lines must stay after those assignments.
			this.colors[10] = this.colors[5];
			this.colors[11] = this.colors[6];
			this.colors[12] = SystemColors.ControlText;
			this.colors[0x1c] = JNSBA.a(SystemColors.Control, SystemColors.Window, 0.27f);
			this.colors[0x1d] = SystemColors.Control;
			this.colors[30] = SystemColors.ControlText;
			Color hotColor = JNSBA.a(SystemColors.Control, SystemColors.Highlight, 0.1f);
			Color lightHotColor = JNSBA.a(hotColor, SystemColors.Window, 0.33f);
			// brightness is the mean of R, G and B scaled to 0–1. For lightHotColor (240, 240,
			// 240) the mean is 240, which divided by 255 is about 0.94. That is at least 0.85, so
			// darkness is about 0.49 and the weight passed with Color.Black is about 0.51. For
			// (200, 200, 200) the result is about 0.78, below the threshold, so lightHotColor is
			// used unchanged.
			float brightness = (((float)(lightHotColor.R + lightHotColor.G)) + lightHotColor.B) / 3f;
			brightness /= 255f;
			if (brightness >= 0.85f)
			{
				float darkness = brightness - 0.45f;
				hotColor = JNSBA.a(JNSBA.a(hotColor, Color.Black, 1f - darkness), SystemColors.Window, 0.33f);
			}
			else
				hotColor = lightHotColor;
			this.colors[13] = hotColor;
			this.colors[0x10] = JNSBA.a(SystemColors.Highlight, SystemColors.Window, 0.5f);
			this.colors[14] = hotColor;
			this.colors[0x11] = JNSBA.a(SystemColors.Highlight, SystemColors.Window, 0.5f);
			this.colors[15] = SystemColors.Highlight;
			this.colors[0x21] = SystemColors.Control;
			this.colors[0x22] = SystemColors.GrayText;
			this.colors[0x16] = JNSBA.a(SystemColors.Window, SystemColors.Control, 0.67f);
			this.colors[0x17] = SystemColors.Control;
			// Entries 0x18 and 0x1b copy index 7, assigned above as ControlText.
			this.colors[0x18] = this.colors[7];
			this.colors[0x19] = JNSBA.a(SystemColors.Window, SystemColors.ControlDark, 0f);
			this.colors[0x1a] = JNSBA.a(SystemColors.Window, SystemColors.Control, 0.67f);
			this.colors[0x1b] = this.colors[7];
			return true;
		}

		/// <summary>
		/// Sets only 14 of the 35 entries, some to Color.Empty; every other index and
		/// colorSchemeName keep what an earlier load left. Always returns true.
		/// </summary>
		private bool LoadClassicColors()
		{
			this.colors[0] = SystemColors.ControlDark;
			this.colors[1] = Color.Empty;
			this.colors[3] = Color.Empty;
			this.colors[2] = SystemColors.Control;
			this.colors[4] = SystemColors.ControlDark;
			this.colors[5] = SystemColors.Control;
			this.colors[6] = Color.Empty;
			this.colors[7] = SystemColors.ControlText;
			this.colors[9] = SystemColors.ControlDark;
			this.colors[8] = SystemColors.ControlDark;
			this.colors[10] = SystemColors.Control;
			this.colors[11] = Color.Empty;
			this.colors[12] = SystemColors.ControlText;
			this.colors[15] = SystemColors.Highlight;
			return true;
		}

		internal string ColorSchemeName
		{
			get
			{
				return this.colorSchemeName;
			}
		}

		/// <summary>
		/// One colour from JNSDJ.a must exactly match one of three RGB triples to select a fixed
		/// palette. A colour that matches none returns false before any array entry or the scheme
		/// name is written, so UpdateColors falls back to LoadOffice2003Colors. The matched
		/// branches share the tail that sets 13, 14, 0x10, 0x11, 0x12, 0x13 and 0x22.
		/// </summary>
		private bool LoadThemedOffice2003Colors()
		{
			SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			permission.Assert();
			try
			{
				IntPtr theme = JNSDJ.a(IntPtr.Zero, b.a("ᒮᓡᓙᓕᓘᓛᓎᓛᒫᓊᓛ"));
				int colorValue = JNSDJ.a(theme, 13);
				Color schemeColor = ColorTranslator.FromOle(colorValue);
				if ((schemeColor.R == 0x93) && (schemeColor.G == 160) && (schemeColor.B == 0x70))
				{
					this.colorSchemeName = b.a("ᒸᒵᒲᒿᒮ");
					// The only place where IsOliveGreen becomes true.
					this.isOliveGreen = true;
					this.colors[0x20] = Color.FromArgb(0xf2, 0xf1, 0xe4);
					this.colors[0x1f] = Color.FromArgb(0x60, 0x80, 0x58);
					this.colors[5] = Color.FromArgb(0xf2, 0xf1, 0xe4);
					this.colors[6] = Color.FromArgb(0xda, 0xda, 170);
					this.colors[7] = Color.Black;
					this.colors[0x21] = Color.FromArgb(230, 0xe5, 0xc7);
					this.colors[20] = JNSBA.a(Color.White, this.colors[6], 0.5f);
					this.colors[0x16] = JNSBA.a(Color.White, Color.FromArgb(210, 0xdf, 0xae), 0.5f);
					this.colors[0x17] = Color.FromArgb(210, 0xdf, 0xae);
					this.colors[0x18] = Color.FromArgb(90, 0x6b, 70);
					this.colors[0x19] = Color.FromArgb(0xaf, 0xc0, 130);
					this.colors[0x1a] = Color.FromArgb(0x63, 0x7a, 68);
					this.colors[0x1b] = Color.White;
					this.colors[9] = Color.FromArgb(0xbb, 0xc3, 0x95);
					this.colors[8] = JNSBA.a(Color.FromArgb(0xda, 0xda, 170), Color.FromArgb(0x60, 0x80, 0x58), 0.5f);
					this.colors[0x1c] = Color.FromArgb(0xf4, 0xf7, 0xde);
					this.colors[0x1d] = Color.FromArgb(0xb5, 0xc4, 0x8f);
					this.colors[30] = Color.Black;
					this.colors[0] = Color.FromArgb(0x97, 160, 0x7b);
					this.colors[1] = Color.FromArgb(0x97, 160, 0x7b);
					this.colors[3] = Color.FromArgb(0xf2, 0xf1, 0xe4);
					this.colors[2] = Color.FromArgb(0xda, 0xda, 170);
					this.colors[4] = Color.FromArgb(0x60, 0x80, 0x58);
					// Entries 10 and 11 copy this branch's 5 and 6, so they must come after those
					// lines.
					this.colors[10] = this.colors[5];
					this.colors[11] = this.colors[6];
					this.colors[12] = SystemColors.ControlText;
					this.colors[15] = Color.FromArgb(0x60, 0x80, 0x58);
				}
				else if ((schemeColor.R == 0xb2) && (schemeColor.G == 180) && (schemeColor.B == 0xbf))
				{
					this.colorSchemeName = b.a("ᒼᒲᒵᒿᒮᒻ");
					this.colors[0x20] = Color.FromArgb(0xf3, 0xf3, 0xf7);
					this.colors[0x1f] = Color.FromArgb(0x7c, 0x7c, 0x94);
					this.colors[5] = Color.FromArgb(240, 240, 0xf8);
					this.colors[6] = JNSBA.a(Color.White, Color.FromArgb(0x93, 0x91, 0xb0), 0.25f);
					this.colors[7] = Color.Black;
					this.colors[0x21] = Color.FromArgb(0xd9, 0xd8, 0xe5);
					this.colors[20] = JNSBA.a(Color.White, this.colors[6], 0.75f);
					this.colors[0x1c] = Color.FromArgb(0xf5, 0xf6, 0xfc);
					this.colors[0x1d] = Color.FromArgb(0x93, 0x91, 0xb0);
					this.colors[30] = Color.Black;
					this.colors[0x16] = JNSBA.a(Color.White, Color.FromArgb(0xd0, 0xd0, 0xdf), 0.5f);
					this.colors[0x17] = JNSBA.a(Color.White, Color.FromArgb(0xa9, 0xa8, 0xbf), 0f);
					this.colors[0x19] = Color.FromArgb(0xa8, 0xa7, 0xbf);
					this.colors[0x1a] = Color.FromArgb(0x70, 0x6f, 0x91);
					this.colors[0x1b] = Color.White;
					this.colors[0x18] = Color.FromArgb(0x5c, 0x5b, 0x79);
					this.colors[9] = Color.FromArgb(0x7c, 0x7c, 0x94);
					this.colors[8] = Color.FromArgb(0x7c, 0x7c, 0x94);
					this.colors[0] = Color.FromArgb(0x9b, 0x9a, 0xb3);
					this.colors[1] = Color.FromArgb(0x9b, 0x9a, 0xb3);
					this.colors[3] = Color.FromArgb(0xf3, 0xf3, 0xf7);
					this.colors[2] = Color.FromArgb(0xd8, 0xd8, 230);
					this.colors[4] = Color.FromArgb(0x9b, 0x9a, 0xb3);
					this.colors[5] = Color.FromArgb(240, 240, 0xf8);
					this.colors[6] = JNSBA.a(Color.White, Color.FromArgb(0x93, 0x91, 0xb0), 0.25f);
					this.colors[7] = Color.Black;
					this.colors[10] = Color.FromArgb(0xea, 0xea, 240);
					this.colors[11] = Color.FromArgb(0xc2, 0xc0, 0xd2);
					this.colors[12] = SystemColors.ControlText;
					this.colors[15] = Color.FromArgb(0x7c, 0x7c, 0x94);
				}
				else if ((schemeColor.R == 0x31) && (schemeColor.G == 0x6a) && (schemeColor.B == 0xc5))
				{
					this.colorSchemeName = b.a("ᒭᒮᒯᒪᒾᒵᒽ");
					this.colors[0x20] = Color.FromArgb(0xc4, 0xda, 250);
					// Entries 0x21 and 20 here, and 10 further down, read 0x20, so 0x20 has to be
					// assigned first in this branch.
					this.colors[0x21] = this.colors[0x20];
					this.colors[20] = JNSBA.a(Color.White, this.colors[0x20], 0.5f);
					this.colors[5] = Color.FromArgb(0xea, 0xf2, 0xfd);
					this.colors[6] = Color.FromArgb(160, 0xbf, 0xf5);
					this.colors[7] = Color.Black;
					this.colors[0] = Color.FromArgb(0x90, 0x99, 0xae);
					this.colors[1] = Color.FromArgb(0x90, 0x99, 0xae);
					JNSDJ.a(theme, 13);
					Color controlLight = SystemColors.ControlLight;
					this.colors[2] = JNSBA.a(Color.FromArgb(0xc4, 0xda, 250), this.colors[0], 0.75f);
					this.colors[3] = JNSBA.a(Color.FromArgb(0xc4, 0xda, 250), controlLight, 0.5f);
					this.colors[4] = JNSBA.a(Color.Black, Color.FromArgb(0x90, 0x99, 0xae), 0.25f);
					this.colors[9] = Color.FromArgb(0x6a, 140, 0xcb);
					this.colors[8] = Color.FromArgb(0x6a, 140, 0xcb);
					this.colors[10] = this.colors[0x20];
					this.colors[11] = Color.FromArgb(0x8b, 0xab, 0xe7);
					this.colors[12] = SystemColors.ControlText;
					this.colors[15] = Color.FromArgb(0, 0x2d, 150);
					this.colors[0x19] = Color.FromArgb(0x59, 0x87, 0xd6);
					this.colors[0x1a] = Color.FromArgb(0, 0x2d, 150);
					this.colors[0x1b] = Color.White;
					this.colors[0x16] = JNSBA.a(Color.White, Color.FromArgb(0xc4, 0xdb, 0xf9), 0.5f);
					this.colors[0x17] = JNSBA.a(Color.White, Color.FromArgb(0x65, 0x8f, 0xe0), 0.25f);
					this.colors[0x18] = Color.FromArgb(0, 0x2d, 0x86);
					this.colors[0x1c] = Color.FromArgb(0xdf, 0xed, 0xff);
					this.colors[0x1d] = Color.FromArgb(0x7b, 0xa4, 0xe0);
					this.colors[30] = Color.Black;
					this.colors[0x1f] = Color.FromArgb(0, 0x2d, 150);
				}
				else
				{
					// The value is passed back by ref before the false return, as on the shared
					// tail path, so both exits treat it the same way.
					JNSDJ.a(ref theme);
					return false;
				}
				// Every matched palette gets these same fixed colours, written once after the
				// branches instead of in each one.
				this.colors[13] = Color.FromArgb(0xff, 0xf4, 0xcc);
				this.colors[14] = Color.FromArgb(0xff, 0xd0, 0x91);
				this.colors[0x10] = Color.FromArgb(0xfe, 0x8a, 0x48);
				this.colors[0x11] = Color.FromArgb(0xff, 0xcb, 0x87);
				this.colors[0x12] = SystemColors.Window;
				this.colors[0x13] = SystemColors.WindowText;
				this.colors[0x22] = SystemColors.GrayText;
				JNSDJ.a(ref theme);
				return true;
			}
			finally
			{
				// Runs on the false return as well as on the true return or an exception.
				CodeAccessPermission.RevertAssert();
			}
		}

		internal bool UseThemes
		{
			get
			{
				return this.useThemes;
			}
			set
			{
				// Only a real change reloads. The field is assigned before UpdateColors because
				// UpdateColors decides between the themed and unthemed loaders from it.
				if (this.useThemes != value)
				{
					this.useThemes = value;
					UpdateColors();
				}
			}
		}
	}
}
