// Stand-in for the server's drawing helpers: colours, font names, text metrics and saving images.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Core.Render
{
	public static class ImageHelper
	{
		public static Color GetColor(string color)
		{
			if (string.IsNullOrEmpty(color)) return Color.Black;
			return ColorTranslator.FromHtml(color.Trim());
		}

		/// <summary>The installed font family for a font name of the page definition (the generic families map to the system's).</summary>
		public static string GetFontMapping(string name)
		{
			switch ((name ?? "").Trim().ToLowerInvariant())
			{
				case "": case "sans-serif": return FontFamily.GenericSansSerif.Name;
				case "serif": return FontFamily.GenericSerif.Name;
				case "monospace": return FontFamily.GenericMonospace.Name;
				default: return name;
			}
		}

		public static void SaveToFile(Image image, string file, string format)
		{
			image.Save(file, format == "png" ? ImageFormat.Png : format == "gif" ? ImageFormat.Gif : ImageFormat.Jpeg);
		}

		/// <summary>The size of a text drawn in a font.</summary>
		public class TextMetrics
		{
			public TextMetrics(Font font, string text)
			{
				using (Bitmap b = new Bitmap(1, 1))
				using (Graphics g = Graphics.FromImage(b))
				{
					SizeF s = g.MeasureString(text ?? "", font, PointF.Empty, StringFormat.GenericTypographic);
					Width = (int) Math.Ceiling(s.Width);
					Height = (int) Math.Ceiling(font.GetHeight(g));
					FontFamily ff = font.FontFamily;
					Ascent = (int) Math.Ceiling(font.Size * ff.GetCellAscent(font.Style) / ff.GetEmHeight(font.Style) * (font.Unit == GraphicsUnit.Point ? g.DpiY / 72f : 1f));
				}
			}

			public int Width { get; private set; }
			public int Height { get; private set; }
			public int Ascent { get; private set; }
		}
	}
}
