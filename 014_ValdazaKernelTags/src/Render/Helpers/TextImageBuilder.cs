/*
 * Draws a text prompt onto a background image for a given state key and saves the result to the
 * output file. The setters collect the prompt, font, colors, alignment, scales and resize mode,
 * and FillMetaInfo records these values for each state. CreateImage chooses a background. In
 * RESIZE_KEY_BASED mode it tries _getKeyBased first. Otherwise, or when that returns null, it uses
 * the inherited _getStdBased. It then sizes the bitmap by the resize mode, shortens the prompt
 * until it fits, places it with _getX and _getY and draws it. The OFF state uses FontColor, and
 * every other state uses FontColorButtonOver.
 */
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using System;
using System.Drawing;
using System.Drawing.Text;
using Ubiquis.Kernel.Core;

namespace Valdaza.Kernel.Tags.Render.Helpers
{
	public class TextImageBuilder : DynImageBuilder
	{
		/// <summary>
		/// Values for ResizeMode as read by CreateImage. RESIZE_NONE and RESIZE_KEY_BASED keep the
		/// chosen background's own size. RESIZE_FIX uses the inherited _width and _height.
		/// RESIZE_AUTO derives the size from the measured text.
		/// </summary>
		public static readonly int RESIZE_NONE = 0;
		public static readonly int RESIZE_FIX = 1;
		public static readonly int RESIZE_AUTO = 2;
		public static readonly int RESIZE_KEY_BASED = 3;

		private string _prompt;
		private int _resizeMode;

		/// <summary>
		/// Font color for every state other than OFF. It stays null until it is set or until
		/// PreRenderInit copies _fontColor into it.
		/// </summary>
		private string _fontButtonOverColor;

		private string _fontFamily = "System";
		private string _fontSize = "14";
		private string _fontStyle = "normal";
		private string _fontWeight = "normal";
		private string _fontColor = "#000000";

		private string _valign = "absmiddle";
		private string _align = "center";

        /// <summary>
        /// In RESIZE_AUTO, _wscale and _hscale turn the measured text size into the image size.
        /// _wscale also sets the side margins in _getX, the width the prompt is cut to in
        /// CreateImage and the width threshold in _getKeyBased. The min and max bounds clamp only
        /// the RESIZE_AUTO size.
        /// </summary>
        private double _wscale = 1.1;
		private double _hscale = 1.2;
		private int _wmax = 2000;
		private int _hmax = 2000;
		private int _wmin = 80;
		private int _hmin = 25;

		#region prop

		public int ResizeMode
		{
			set	{	_resizeMode = value; }
		}

		public string Prompt
		{
			set { _prompt = value; }
		}

		/// <summary>
		/// This setter and the ones after it ignore null, so the defaults above stay in force. The
		/// family name is stored after mapping through ImageHelper.GetFontMapping.
		/// </summary>
		public string FontFamilly
		{
			set { if (value != null) _fontFamily = ImageHelper.GetFontMapping(value);}
		}

		public string FontSize
		{
			set {if (value != null) _fontSize = value;}
		}

		public string FontStyle
		{
			get { return _fontStyle; }
			set { if (value != null) _fontStyle = value; }
		}

		public string FontWeight
		{
			set { if (value != null) _fontWeight = value; }
		}

		public string FontColor
		{
			set { if (value != null) _fontColor = value; }
		}

		public string FontColorButtonOver
		{
			set { if (value != null) _fontButtonOverColor = value; }
		}

		/// <summary>
		/// Matched case-insensitively in _getY against baseline, middle, absmiddle, top and bottom.
		/// Any other value makes _getY throw.
		/// </summary>
		public string VAlign
		{
			set { if (value != null) _valign = value; }
		}

		/// <summary>
		/// the alignment inside the background image only for buttons
		/// </summary>
		public string Align
		{
			// Matched case-insensitively in _getX against center, left and right. Any other value
			// makes _getX throw.
			set { if (value != null) _align = value; }
		}

		public double HScale
		{
			set { _hscale = value; }
		}

		public double WScale
		{
			set { _wscale = value; }
		}

		#endregion

		protected override bool UseSeparateBackgroundImage()
		{
			return true;
		}

		/// <summary>
		/// Without this, non-OFF states would have no color when no over color was set. With it,
		/// they fall back to the normal font color.
		/// </summary>
		protected override void PreRenderInit()
		{
			if (_fontButtonOverColor == null)
			{
				_fontButtonOverColor = _fontColor;
			}
		}

		protected override string Key
		{
			get
			{
				// Returns null when there is no prompt. Otherwise it returns the absolute hash
				// code of the prompt as a decimal string, so equal prompts yield the same key.
				if (_prompt!= null)
					return Math.Abs(_prompt.GetHashCode()) + "";
				return null;
			}
		}

		protected override void FillMetaInfo(FileMetaInfo fmInfo, string stateKey)
		{
			fmInfo.SetProperties("prompt", _prompt);
			fmInfo.SetProperties("fontFamily", _fontFamily);
			fmInfo.SetProperties("fontSize", _fontSize);
			fmInfo.SetProperties("fontStyle", _fontStyle);
			fmInfo.SetProperties("fontWeight", _fontWeight);

			// The color recorded follows the same choice as in CreateImage: _fontColor for
			// OFF_KEY, the over color for any other state.
			if (stateKey.Equals(OFF_KEY))
			{
				fmInfo.SetProperties("fontColor", _fontColor);
			}
			else
			{
				fmInfo.SetProperties("fontColor", _fontButtonOverColor);
			}

			fmInfo.SetProperties("valign", _valign);
			fmInfo.SetProperties("align", _align);
			fmInfo.SetProperties("resizeMode", _resizeMode + "");
		}

		/// <summary>
		/// Walks numbered background variants: ImageKey, then ImageKey+"2", ImageKey+"3" and so on,
		/// each looked up under stateKey and then stateKeyBis. It returns the first variant wider
		/// than fontW*_wscale. If the sequence ends before that, it returns the last variant found,
		/// or null when even the first is missing. Example: fontW 100 with _wscale 1.1 gives a
		/// threshold of 110. With variants 80, 100 and 150 wide it returns the third, and with only
		/// the first two it returns the second.
		/// </summary>
		private BgGetResult _getKeyBased(RenderingContext context, string stateKey, string stateKeyBis, int fontW)
		{
			FileEntry lastFileEntry = null;
			string lastKey = null;

			string baseKey = ImageKey;
			string themeName = context.Session.ThemeName;
			string themeColor = context.Session.ThemeColor;
			if (themeName != null) themeName = themeName.ToLower();
			if (themeColor != null) themeColor = themeColor.ToLower();

			int compt = 1;
			while (true)
			{
				string f = baseKey + compt;
				if (compt == 1) f = baseKey;
				FileEntry fileEntry = null;
				string bgKey = null;
				bgKey = f + stateKey;
				fileEntry = context.TryGetFileEntry(bgKey);
				if (fileEntry == null)
				{
					// try with secondary state
					bgKey = f + stateKeyBis;
					fileEntry = context.TryGetFileEntry(bgKey);
				}
				if (fileEntry != null)
				{
					string feTheme = fileEntry.ThemeName;
					string feColor = fileEntry.ThemeColor;
					if (feTheme != null) feTheme = feTheme.ToLower();
					if (feColor != null) feColor = feColor.ToLower();

					// Variants after the first count only if their theme name and color match the
					// session's. A mismatch ends the search as if the variant were absent.
					if (compt > 1)
					{
						if (!_equals(themeName, feTheme, false) || !_equals(themeColor, feColor, true))
						{
							fileEntry = null;
						}
					}
				}

				if (fileEntry == null)
				{
					if (lastFileEntry == null)
						return null;
					else
					{
						return new BgGetResult(lastFileEntry, lastFileEntry.LocalPath, lastKey);
					}
				}
				lastFileEntry = fileEntry;
				lastKey = bgKey;
				ImageInfo imageInfo = fileEntry.GetImageInfo(context);
				double wmax = fontW * _wscale;
				if (imageInfo.Width > wmax)
				{
					return new BgGetResult(lastFileEntry, lastFileEntry.LocalPath, lastKey);
				}
				compt++;
			}
		}

		/// <summary>
		/// Compares lowercased values. Two nulls match and exactly one null never matches. For
		/// colors, a file entry value of "default" matches any non-null session value.
		/// </summary>
		private static bool _equals(string val1, string val2, bool isColor)
		{
			if (val1 == null && val2 == null) return true;
			if (val1 != null && val2 == null) return false;
			if (val1 == null && val2 != null) return false;
			if (isColor && val2.ToLower().Equals("default")) return true;
			return val1.ToLower().Equals(val2.ToLower());
		}

		private FontStyle _getFontStyle()
		{
			FontStyle style = System.Drawing.FontStyle.Regular;
			if (_fontStyle.ToLower().Equals("italic")) style |= System.Drawing.FontStyle.Italic;
			if (_fontWeight.ToLower().Equals("bold")) style |= System.Drawing.FontStyle.Bold;
			return style;
		}

		/// <summary>
		/// Returns the left edge of the text. center splits the spare width evenly. left and right
		/// use a margin of half of w - w/_wscale: w 110 with _wscale 1.1 gives a 5 pixel margin.
		/// </summary>
		private int _getX(int w, ImageHelper.TextMetrics textMetrics)
		{
			if (_align.ToLower().Equals("center"))
			{
				return (int) ((w - textMetrics.Width)/2.0);
			}
			if (_align.ToLower().Equals("left"))
			{
				double wtmp = w - w/_wscale;
				return (int) (wtmp/2.0);
			}
			if (_align.ToLower().Equals("right"))
			{
				double wtmp = w - w/_wscale;
				return w - textMetrics.Width - (int) (wtmp/2.0);
			}
			throw new UbiException("bad align: " + _align);
		}

		/// <summary>
		/// Returns the top of the text box passed to DrawString. For example, absmiddle with h 30
		/// and a text height of 20 gives 5. baseline works in integer arithmetic on the font
		/// ascent.
		/// </summary>
		private int _getY(int h, ImageHelper.TextMetrics textMetrics)
		{
			if (_valign.ToLower().Equals("baseline"))
			{
				return h*textMetrics.Ascent/textMetrics.Height - textMetrics.Ascent;
			}
			if (_valign.ToLower().Equals("middle"))
			{
				return h/2;
			}
			if (_valign.ToLower().Equals("absmiddle"))
			{
				return (h - textMetrics.Height)/2;
			}
			if (_valign.ToLower().Equals("top"))
			{
				return 0;
			}
			if (_valign.ToLower().Equals("bottom"))
			{
				return h - textMetrics.Height;
			}
			throw new UbiException("bad valign: " + _valign);
		}

		protected override void CreateImage(RenderingContext context, string stateKey, string stateKeyBis, string outputFile)
		{
			string fontColor = _fontButtonOverColor;
			if (stateKey.Equals(OFF_KEY)) fontColor = _fontColor;

			FontStyle fontStyle = _getFontStyle();
			int fsize = UbiInteger.Parse(ValdazaElement.StripFontSize(_fontSize));
			using (Font f = new Font(_fontFamily, fsize, fontStyle, GraphicsUnit.Point))
			{
			ImageHelper.TextMetrics textMetrics = new ImageHelper.TextMetrics(f, _prompt);

			int len = _prompt == null ? 0 : _prompt.Length;

			// there is no prompt so it is not usefull to use a dynamic size
			if (len == 0)
			{
				_resizeMode = RESIZE_NONE;
			}

			// The key-based lookup runs only in RESIZE_KEY_BASED mode, and when it returns null
			// the code falls back to the standard lookup. If both fail, nothing is written to
			// outputFile.
			BgGetResult bgGetResult = null;
			if (_resizeMode == RESIZE_KEY_BASED)
			{
				bgGetResult = _getKeyBased(context, stateKey, stateKeyBis, textMetrics.Width);
			}
			if (bgGetResult == null)
			{
				bgGetResult = _getStdBased(context, stateKey, stateKeyBis);
			}
			if (bgGetResult == null) return;

			_bgFilePath = bgGetResult.BgFilePath;
			_bgFileKey = bgGetResult.BgFileKey;

			using (Image sourceImage = UbiImageHelper.ImageFromFile(_bgFilePath))
			{
				int w = sourceImage.Width;
				int h = sourceImage.Height;

				// no background
				if (w == -1) w = 82;
				if (h == -1) h = 25;

				// RESIZE_AUTO example: text 100 by 20 with scales 1.1 and 1.2 gives 110 by 24. The
				// minimum height then raises this to 110 by 25.
				if (_resizeMode == RESIZE_FIX)
				{
					w = _width;
					h = _height;
				}
				else if (_resizeMode == RESIZE_AUTO)
				{
					h = (int) (((double) textMetrics.Height)*_hscale); // add 20%
                    w = (int) (((double) textMetrics.Width) * _wscale);
					if (h < _hmin) h = _hmin;
					if (w < _wmin) w = _wmin;
					if (h > _hmax) h = _hmax;
					if (w > _wmax) w = _wmax;
				}
				using (Image img = new Bitmap(sourceImage, w, h))
				{
					if (_prompt != null)
					{
						string prompt = _prompt;
						// Each pass scales the character count by maxW/width in integer arithmetic
						// and measures again. For example, 40 characters that are 200 wide with
						// maxW 100 become 20 characters.
						int maxW = (int) (((double) w)/_wscale);
						while (textMetrics.Width > maxW)
						{
							len = len * maxW/textMetrics.Width;
							prompt = UbiString.SubString(prompt, 0, len);
							textMetrics = new ImageHelper.TextMetrics(f, prompt);
						}
						float x = _getX(w, textMetrics);
						float y = _getY(h, textMetrics);
                        using (Brush brush = new SolidBrush(ImageHelper.GetColor(fontColor)))
						using (Graphics graphic = Graphics.FromImage(img))
						{
							graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
							graphic.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
							graphic.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
							graphic.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
							graphic.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
							graphic.DrawString(prompt, f, brush, x, y);
						}
					}
					// The final size is written back to the inherited _width and _height before
					// saving, so afterwards they describe the saved image.
					_width = w;
					_height = h;
					SaveToFile(context, img, outputFile);
				}
			}
			}
		}
	}
}
