/*
 * Keeps a table of 35 colors for drawing, refilled by one of four loaders. Which loader runs
 * depends on the visual style and the theme flag. Setting VisualStyle or UseThemes to a new value
 * calls UpdateColors. For Office2003 it tries colors read through the theme handles and falls back
 * to classic colors built from SystemColors; for other styles it reads theme colors or, with
 * themes off, loads plain system colors. Every loader writes into the same shared array and
 * overwrites only the slots it sets, so skipped slots keep the values of an earlier load. Callers
 * read slots through the Janusc indexer, and ThemeName and IsOliveScheme report what the last load
 * detected.
 */
using System;
using System.Drawing;
namespace Janus.Windows.GridEX.Internal
{
	internal class ThemeColorTable
	{
		/// <summary>
		/// The highest slot any loader writes is 34, so this size bounds the valid indexes.
		/// </summary>
		private const int ColorCount = 35;
		private VisualStyle visualStyle;
		private bool useThemes;
		/// <summary>
		/// Every entry starts as the default Color, which equals Color.Empty, until UpdateColors
		/// first fills it.
		/// </summary>
		private Color[] colors = new Color[ColorCount];
		private bool isOliveScheme;
		/// <summary>
		/// LoadStandardColors never sets this, so after that path it still holds whatever an
		/// earlier load wrote, or the empty string if none ran.
		/// </summary>
		private string themeName = "";
		internal Color this[Janusc index]
		{
			get
			{
				// The Janusc value is used directly as the array position; a value whose integer
				// lies outside 0 to 34 throws IndexOutOfRangeException.
				return this.colors[(int)index];
			}
		}
		internal VisualStyle VisualStyle
		{
			get
			{
				return this.visualStyle;
			}
			set
			{
				// Assigning the current value again does not reload, so re-reading colors for an
				// unchanged style needs a direct UpdateColors call.
				if (this.visualStyle != value)
				{
					this.visualStyle = value;
					this.UpdateColors();
				}
			}
		}
		internal void UpdateColors()
		{
			// Only the olive branch of LoadOffice2003ThemedColors sets this flag to true, so it is
			// cleared first to stop a stale true from surviving a reload.
			this.isOliveScheme = false;
			if (this.visualStyle == VisualStyle.Office2003)
			{
				// The && short-circuits, so the theme handles are not opened when themes are off.
				// The themed loader returns false when the ExplorerBar color matches none of its
				// three known values, and control then falls to the classic loader.
				if (this.useThemes && this.LoadOffice2003ThemedColors())
				{
					return;
				}
				// LoadOffice2003ClassicColors always returns true, so Office2003 never reaches
				// LoadStandardColors.
				if (this.LoadOffice2003ClassicColors())
				{
					return;
				}
			}
			else
			{
				// LoadThemedColors always returns true, so with themes on LoadStandardColors is
				// never reached for non-Office styles.
				if (this.useThemes && this.LoadThemedColors())
				{
					return;
				}
				this.LoadStandardColors();
			}
		}
		internal bool IsOliveScheme
		{
			get
			{
				return this.isOliveScheme;
			}
		}
		/// <summary>
		/// Sets ThemeName from an exact match on one ExplorerBar color, but every scheme then gets
		/// the same slot formulas. Those formulas are built from Button colors mixed with
		/// SystemColors. EXPLORERBAR colors then fill slots 22 to 27, and COMBOBOX colors fill
		/// slots 31 and 34. Each handle is closed before intPtr is reused for the next open.
		/// </summary>
		private bool LoadThemedColors()
		{
			IntPtr intPtr = Janusj.OpenThemeData(IntPtr.Zero, "ExplorerBar");
			int colorref = Janusj.GetThemeSysColor(intPtr, 13);
			Color color = ColorTranslator.FromOle(colorref);
			// The match is exact on all three channels; any other value, for example 147,160,113,
			// falls through to DEFAULT.
			if (color.R == 147 && color.G == 160 && color.B == 112)
			{
				this.themeName = "OLIVE";
			}
			else
			{
				if (color.R == 178 && color.G == 180 && color.B == 191)
				{
					this.themeName = "SILVER";
				}
				else
				{
					this.themeName = "DEFAULT";
				}
			}
			Janusj.CloseThemeData(ref intPtr);
			intPtr = Janusj.OpenThemeData(IntPtr.Zero, "Button");
			colorref = Janusj.GetThemeSysColor(intPtr, 15);
			Color color2 = ColorTranslator.FromOle(colorref);
			Janusj.GetThemeColor(intPtr, 1, 1, 3822, ref colorref);
			Color color3 = ColorTranslator.FromOle(colorref);
			Janusj.GetThemeColor(intPtr, 1, 1, 3823, ref colorref);
			Color color4 = ColorTranslator.FromOle(colorref);
			// Slot 20 is written again further down, and that later Janusu.a result is the value
			// kept.
			this.colors[20] = color2;
			this.colors[28] = SystemColors.ControlLightLight;
			this.colors[29] = color2;
			this.colors[30] = SystemColors.ControlText;
			this.colors[0] = Janusu.a(color2, SystemColors.ControlDark, 0.5f);
			this.colors[1] = SystemColors.ControlDark;
			this.colors[2] = Janusu.a(SystemColors.ControlLightLight, color2, 0.75f);
			this.colors[3] = Janusu.a(color2, color3, 0.95f);
			this.colors[4] = SystemColors.ControlDark;
			this.colors[5] = SystemColors.ControlLightLight;
			this.colors[6] = color2;
			this.colors[7] = SystemColors.ControlText;
			this.colors[20] = Janusu.a(SystemColors.ControlLightLight, color2, 0.5f);
			this.colors[18] = SystemColors.Window;
			this.colors[19] = SystemColors.WindowText;
			this.colors[10] = Janusu.a(SystemColors.ControlLightLight, color2, 0.75f);
			this.colors[11] = Janusu.a(color2, color3, 0.95f);
			this.colors[12] = SystemColors.ControlText;
			this.colors[9] = Janusu.a(color2, color3, 0.75f);
			// These copies must follow the assignments of slots 9, 6 and 5 above them, or they
			// would copy values left from the previous load.
			this.colors[8] = this.colors[9];
			this.colors[16] = this.colors[6];
			this.colors[17] = this.colors[5];
			this.colors[13] = Janusu.a(SystemColors.ControlLightLight, color4, 0.75f);
			this.colors[14] = color4;
			// This value for slot 31 is replaced by the COMBOBOX color read below.
			this.colors[31] = Janusu.a(color3, color2, 0.75f);
			this.colors[32] = color2;
			this.colors[18] = SystemColors.Window;
			this.colors[19] = SystemColors.WindowText;
			this.colors[33] = color2;
			Janusj.CloseThemeData(ref intPtr);
			intPtr = Janusj.OpenThemeData(IntPtr.Zero, "EXPLORERBAR");
			Janusj.GetThemeColor(intPtr, 12, 1, 3803, ref colorref);
			Color color5 = ColorTranslator.FromOle(colorref);
			Janusj.GetThemeColor(intPtr, 8, 1, 3810, ref colorref);
			Color color6 = ColorTranslator.FromOle(colorref);
			this.colors[22] = Janusu.a(SystemColors.ControlLightLight, color6, 0.95f);
			this.colors[23] = Janusu.a(SystemColors.ControlLightLight, color6, 0.5f);
			Janusj.GetThemeColor(intPtr, 12, 1, 3802, ref colorref);
			Color color7 = ColorTranslator.FromOle(colorref);
			this.colors[24] = color7;
			this.colors[25] = color7;
			this.colors[26] = Janusu.a(SystemColors.ControlLightLight, color7, 0.25f);
			this.colors[27] = color5;
			Janusj.CloseThemeData(ref intPtr);
			intPtr = Janusj.OpenThemeData(IntPtr.Zero, "COMBOBOX");
			Janusj.GetThemeColor(intPtr, 1, 1, 3801, ref colorref);
			this.colors[31] = ColorTranslator.FromOle(colorref);
			Janusj.GetThemeColor(intPtr, 1, 4, 3801, ref colorref);
			this.colors[34] = ColorTranslator.FromOle(colorref);
			Janusj.CloseThemeData(ref intPtr);
			return true;
		}
		/// <summary>
		/// Builds every slot from SystemColors, so the result follows the current system palette
		/// rather than a theme. It sets ThemeName to NOTHEMES and always returns true.
		/// </summary>
		private bool LoadOffice2003ClassicColors()
		{
			this.themeName = "NOTHEMES";
			this.colors[20] = Janusu.a(SystemColors.Control, SystemColors.Window, 0.5f);
			this.colors[21] = SystemColors.WindowText;
			this.colors[18] = SystemColors.Window;
			this.colors[19] = SystemColors.WindowText;
			this.colors[28] = Janusu.a(SystemColors.Control, SystemColors.Window, 0.27f);
			this.colors[29] = SystemColors.Control;
			this.colors[30] = SystemColors.ControlText;
			this.colors[22] = Janusu.a(SystemColors.Window, SystemColors.Control, 0.67f);
			this.colors[23] = SystemColors.Control;
			this.colors[24] = SystemColors.ControlText;
			this.colors[32] = Janusu.a(SystemColors.Control, SystemColors.Window, 0.21f);
			this.colors[31] = SystemColors.ControlDark;
			this.colors[9] = SystemColors.ControlDark;
			this.colors[8] = SystemColors.ControlDark;
			this.colors[0] = SystemColors.ControlDark;
			this.colors[1] = SystemColors.ControlDark;
			this.colors[2] = Janusu.a(SystemColors.Control, SystemColors.ControlDark, 0.75f);
			this.colors[3] = Janusu.a(SystemColors.Control, SystemColors.Window, 0.75f);
			this.colors[4] = Janusu.a(SystemColors.ControlDark, SystemColors.ControlText, 0.5f);
			this.colors[5] = Janusu.a(SystemColors.Control, SystemColors.Window, 0.27f);
			this.colors[6] = SystemColors.Control;
			this.colors[7] = SystemColors.ControlText;
			// Copies slots 5 and 6 only after they have been set above, so the copies match this
			// load.
			this.colors[10] = this.colors[5];
			this.colors[11] = this.colors[6];
			this.colors[12] = SystemColors.ControlText;
			this.colors[28] = Janusu.a(SystemColors.Control, SystemColors.Window, 0.27f);
			this.colors[29] = SystemColors.Control;
			this.colors[30] = SystemColors.ControlText;
			// Derives slots 13 and 14 from Highlight, darkening the result against Color.Black
			// when it comes out too bright.
			Color color = Janusu.a(SystemColors.Control, SystemColors.Highlight, 0.1f);
			Color color2 = Janusu.a(color, SystemColors.Window, 0.33f);
			// Average of the three channels scaled to 0..1. For example, color2 of 230,230,230
			// gives 230/255 ≈ 0.902.
			float num = (float)(color2.R + color2.G + color2.B) / 3f / 255f;
			// With num 0.902, num2 is 0.452 and the weight passed with Color.Black is 1 − 0.452 =
			// 0.548. Below 0.85, color2 is used unchanged.
			if (num >= 0.85f)
			{
				float num2 = num - 0.45f;
				color = Janusu.a(Janusu.a(color, Color.Black, 1f - num2), SystemColors.Window, 0.33f);
			}
			else
			{
				color = color2;
			}
			this.colors[13] = color;
			this.colors[16] = Janusu.a(SystemColors.Highlight, SystemColors.Window, 0.5f);
			this.colors[14] = color;
			this.colors[17] = Janusu.a(SystemColors.Highlight, SystemColors.Window, 0.5f);
			this.colors[15] = SystemColors.Highlight;
			this.colors[33] = SystemColors.Control;
			this.colors[34] = SystemColors.GrayText;
			return true;
		}
		/// <summary>
		/// Sets 14 slots and leaves 1, 3, 6 and 11 as Color.Empty. Slots 13, 14 and 16 to 34 keep
		/// their values from an earlier load, or stay Empty if none ran. It always returns true,
		/// and UpdateColors ignores the result.
		/// </summary>
		private bool LoadStandardColors()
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
		internal string ThemeName
		{
			get
			{
				return this.themeName;
			}
		}
		/// <summary>
		/// Detects the scheme by an exact match of one ExplorerBar color against three fixed
		/// values. Each branch fills scheme-specific slots with fixed RGB values. Slots 13, 14, 16
		/// to 19 and 34 are then set identically for all three. An unmatched color closes the
		/// handle and returns false so the caller loads classic colors instead.
		/// </summary>
		private bool LoadOffice2003ThemedColors()
		{
			IntPtr intPtr = Janusj.OpenThemeData(IntPtr.Zero, "ExplorerBar");
			int colorref = Janusj.GetThemeSysColor(intPtr, 13);
			Color color = ColorTranslator.FromOle(colorref);
			if (color.R == 147 && color.G == 160 && color.B == 112)
			{
				this.themeName = "OLIVE";
				// This is the only place that sets the olive flag to true.
				this.isOliveScheme = true;
				this.colors[32] = Color.FromArgb(242, 241, 228);
				this.colors[31] = Color.FromArgb(96, 128, 88);
				this.colors[5] = Color.FromArgb(242, 241, 228);
				this.colors[6] = Color.FromArgb(218, 218, 170);
				this.colors[7] = Color.Black;
				this.colors[33] = Color.FromArgb(230, 229, 199);
				this.colors[20] = Janusu.a(Color.White, this.colors[6], 0.5f);
				this.colors[22] = Janusu.a(Color.White, Color.FromArgb(210, 223, 174), 0.5f);
				this.colors[23] = Color.FromArgb(210, 223, 174);
				this.colors[24] = Color.FromArgb(90, 107, 70);
				this.colors[25] = Color.FromArgb(175, 192, 130);
				this.colors[26] = Color.FromArgb(99, 122, 68);
				this.colors[27] = Color.White;
				this.colors[9] = Color.FromArgb(187, 195, 149);
				this.colors[8] = Janusu.a(Color.FromArgb(218, 218, 170), Color.FromArgb(96, 128, 88), 0.5f);
				this.colors[28] = Color.FromArgb(244, 247, 222);
				this.colors[29] = Color.FromArgb(181, 196, 143);
				this.colors[30] = Color.Black;
				this.colors[0] = Color.FromArgb(151, 160, 123);
				this.colors[1] = Color.FromArgb(151, 160, 123);
				this.colors[3] = Color.FromArgb(242, 241, 228);
				this.colors[2] = Color.FromArgb(218, 218, 170);
				this.colors[4] = Color.FromArgb(96, 128, 88);
				this.colors[10] = this.colors[5];
				this.colors[11] = this.colors[6];
				this.colors[12] = SystemColors.ControlText;
				this.colors[15] = Color.FromArgb(96, 128, 88);
			}
			else
			{
				if (color.R == 178 && color.G == 180 && color.B == 191)
				{
					this.themeName = "SILVER";
					this.colors[32] = Color.FromArgb(243, 243, 247);
					this.colors[31] = Color.FromArgb(124, 124, 148);
					this.colors[5] = Color.FromArgb(240, 240, 248);
					this.colors[6] = Janusu.a(Color.White, Color.FromArgb(147, 145, 176), 0.25f);
					this.colors[7] = Color.Black;
					this.colors[33] = Color.FromArgb(217, 216, 229);
					this.colors[20] = Janusu.a(Color.White, this.colors[6], 0.75f);
					this.colors[28] = Color.FromArgb(245, 246, 252);
					this.colors[29] = Color.FromArgb(147, 145, 176);
					this.colors[30] = Color.Black;
					this.colors[22] = Janusu.a(Color.White, Color.FromArgb(208, 208, 223), 0.5f);
					this.colors[23] = Janusu.a(Color.White, Color.FromArgb(169, 168, 191), 0f);
					this.colors[25] = Color.FromArgb(168, 167, 191);
					this.colors[26] = Color.FromArgb(112, 111, 145);
					this.colors[27] = Color.White;
					this.colors[24] = Color.FromArgb(92, 91, 121);
					this.colors[9] = Color.FromArgb(124, 124, 148);
					this.colors[8] = Color.FromArgb(124, 124, 148);
					this.colors[0] = Color.FromArgb(155, 154, 179);
					this.colors[1] = Color.FromArgb(155, 154, 179);
					this.colors[3] = Color.FromArgb(243, 243, 247);
					this.colors[2] = Color.FromArgb(216, 216, 230);
					this.colors[4] = Color.FromArgb(155, 154, 179);
					this.colors[5] = Color.FromArgb(240, 240, 248);
					this.colors[6] = Janusu.a(Color.White, Color.FromArgb(147, 145, 176), 0.25f);
					this.colors[7] = Color.Black;
					this.colors[10] = Color.FromArgb(234, 234, 240);
					this.colors[11] = Color.FromArgb(194, 192, 210);
					this.colors[12] = SystemColors.ControlText;
					this.colors[15] = Color.FromArgb(124, 124, 148);
				}
				else
				{
					if (color.R == 49 && color.G == 106 && color.B == 197)
					{
						this.themeName = "DEFAULT";
						this.colors[32] = Color.FromArgb(196, 218, 250);
						// Slot 33 copies slot 32 right after it is set, so this order must be
						// kept.
						this.colors[33] = this.colors[32];
						this.colors[20] = Janusu.a(Color.White, this.colors[32], 0.5f);
						this.colors[5] = Color.FromArgb(234, 242, 253);
						this.colors[6] = Color.FromArgb(160, 191, 245);
						this.colors[7] = Color.Black;
						this.colors[0] = Color.FromArgb(144, 153, 174);
						this.colors[1] = Color.FromArgb(144, 153, 174);
						colorref = Janusj.GetThemeSysColor(intPtr, 13);
						Color color2 = SystemColors.ControlLight;
						this.colors[2] = Janusu.a(Color.FromArgb(196, 218, 250), this.colors[0], 0.75f);
						this.colors[3] = Janusu.a(Color.FromArgb(196, 218, 250), color2, 0.5f);
						this.colors[4] = Janusu.a(Color.Black, Color.FromArgb(144, 153, 174), 0.25f);
						this.colors[9] = Color.FromArgb(106, 140, 203);
						this.colors[8] = Color.FromArgb(106, 140, 203);
						this.colors[10] = this.colors[32];
						this.colors[11] = Color.FromArgb(139, 171, 231);
						this.colors[12] = SystemColors.ControlText;
						this.colors[15] = Color.FromArgb(0, 45, 150);
						this.colors[25] = Color.FromArgb(89, 135, 214);
						this.colors[26] = Color.FromArgb(0, 45, 150);
						this.colors[27] = Color.White;
						this.colors[22] = Janusu.a(Color.White, Color.FromArgb(196, 219, 249), 0.5f);
						this.colors[23] = Janusu.a(Color.White, Color.FromArgb(101, 143, 224), 0.25f);
						this.colors[24] = Color.FromArgb(0, 45, 134);
						this.colors[28] = Color.FromArgb(223, 237, 255);
						this.colors[29] = Color.FromArgb(123, 164, 224);
						this.colors[30] = Color.Black;
						this.colors[31] = Color.FromArgb(0, 45, 150);
					}
					else
					{
						// Closes the handle here because the early return skips the shared
						// CloseThemeData at the end.
						Janusj.CloseThemeData(ref intPtr);
						return false;
					}
				}
			}
			// These slots are shared by all three matched schemes and are skipped when no scheme
			// matched.
			this.colors[13] = Color.FromArgb(255, 244, 204);
			this.colors[14] = Color.FromArgb(255, 208, 145);
			this.colors[16] = Color.FromArgb(254, 138, 72);
			this.colors[17] = Color.FromArgb(255, 203, 135);
			this.colors[18] = SystemColors.Window;
			this.colors[19] = SystemColors.WindowText;
			this.colors[34] = SystemColors.GrayText;
			Janusj.CloseThemeData(ref intPtr);
			return true;
		}
		internal bool UseThemes
		{
			get
			{
				return this.useThemes;
			}
			set
			{
				// Only a real change triggers UpdateColors, mirroring the VisualStyle setter.
				if (this.useThemes != value)
				{
					this.useThemes = value;
					this.UpdateColors();
				}
			}
		}
	}
}
