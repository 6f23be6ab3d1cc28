// Stand-in for the server's entry of a site file with its theme and colour.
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
	public class FileEntry : Entry
	{
		public FileEntry(string localPath, string themeName, string themeColor) : base(localPath)
		{
			ThemeName = themeName;
			ThemeColor = themeColor;
		}

		public string ThemeName { get; private set; }
		public string ThemeColor { get; private set; }

		public ImageInfo GetImageInfo(RenderingContext ctx)
		{
			using (Image img = UbiImageHelper.ImageFromFile(LocalPath)) return new ImageInfo(img.Width, img.Height);
		}
	}
}
