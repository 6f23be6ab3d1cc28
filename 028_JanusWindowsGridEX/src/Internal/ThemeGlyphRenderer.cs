/*
 * Draws glyph cells for a GridEX owner. It paints a background with JNSCP.a through an IntPtr
 * obtained in the constructor, then draws an image from the grid over it, recolored to a color
 * read through the same IntPtr. CloseTheme passes that IntPtr to JNSCP.a by ref only when it is
 * non-zero.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Janus.Windows.GridEX.Internal
{
	internal class ThemeGlyphRenderer
	{
		private IntPtr themeHandle;

		private GridEX grid;

		public ThemeGlyphRenderer(GridEX gridOwner)
		{
			this.grid = gridOwner;
			this.themeHandle = JNSCP.a(IntPtr.Zero, global::b.a(""));
		}

		public void CloseTheme()
		{
			if (this.themeHandle != IntPtr.Zero)
			{
				JNSCP.a(ref this.themeHandle);
			}
		}

		private Image GetImage(int index)
		{
			if (this.grid != null)
			{
				return this.grid.a(index);
			}
			return null;
		}

		/// <summary>
		/// Precedence is invertCol, then sc, then sp. All three flags true gives 4, sp alone gives
		/// 2, and no flag gives 1.
		/// </summary>
		private int GetState(bool sp, bool sc, bool invertCol)
		{
			if (invertCol)
			{
				return 4;
			}
			if (sc)
			{
				return 3;
			}
			if (sp)
			{
				return 2;
			}
			return 1;
		}

		/// <summary>
		/// invertCol takes precedence, as in GetState. Otherwise the color read into num2 is
		/// matched against three exact RGB values that map to fixed colors. Any other color
		/// brighter than 0.7 gives Black, and the rest give White.
		/// </summary>
		private Color GetGlyphColor(bool sp, bool sc, bool invertCol)
		{
			if (invertCol)
			{
				int num = 0;
				num = JNSCP.a(this.themeHandle, 0);
				return System.Drawing.ColorTranslator.FromOle(num);
			}
			int num2 = 0;
			JNSCP.a(this.themeHandle, 2, 1, 3821, ref num2);
			System.Drawing.Color color = System.Drawing.ColorTranslator.FromOle(num2);
			if (color.Equals(System.Drawing.Color.FromArgb(240, 241, 245)))
			{
				return System.Drawing.Color.Black;
			}
			if (color.Equals(System.Drawing.Color.FromArgb(160, 176, 134)))
			{
				return System.Drawing.Color.White;
			}
			if (color.Equals(System.Drawing.Color.FromArgb(198, 213, 253)))
			{
				return System.Drawing.Color.FromArgb(77, 97, 133);
			}
			if (color.GetBrightness() > 0.7f)
			{
				return System.Drawing.Color.Black;
			}
			return System.Drawing.Color.White;
		}

		public void DrawBackground(System.Drawing.Graphics g, System.Drawing.Rectangle r, int part, int state)
		{
			// The device context is released right after the single JNSCP.a call, so g can be
			// drawn on again.
			IntPtr hdc = g.GetHdc();
			JNSCP.bh h = JNSCP.bh.a(r);
			JNSCP.a(this.themeHandle, hdc, part, state, h, h);
			g.ReleaseHdc(hdc);
		}

		public void DrawBackground(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			this.DrawBackground(g, r, 4, 1);
		}

		private void DrawRecoloredImage(System.Drawing.Graphics g, System.Drawing.Image image, System.Drawing.Rectangle r, System.Drawing.Color clr)
		{
			if (image == null)
			{
				return;
			}
			ImageAttributes imageAttributes = new ImageAttributes();
			ColorMap colorMap = new ColorMap();
			colorMap.OldColor = System.Drawing.Color.Black;
			colorMap.NewColor = clr;
			ColorMap[] remapTable = new ColorMap[]
			{
				colorMap
			};
			imageAttributes.SetRemapTable(remapTable);
			System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(r.Left + (r.Width - image.Width) / 2, r.Top + (r.Height - image.Height) / 2, image.Width, image.Height);
			g.DrawImage(image, rectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes);
		}

		/// <summary>
		/// The background is painted first so the recolored image lands on top of it. A null image
		/// leaves only the background.
		/// </summary>
		public void DrawGlyph(System.Drawing.Graphics g, System.Drawing.Rectangle r, int imageIndex, bool sp, bool sc, bool invertCol)
		{
			this.DrawBackground(g, r, 2, this.GetState(sp, sc, invertCol));
			System.Drawing.Image image = this.GetImage(imageIndex);
			this.DrawRecoloredImage(g, image, r, this.GetGlyphColor(sp, sc, invertCol));
		}
	}
}
