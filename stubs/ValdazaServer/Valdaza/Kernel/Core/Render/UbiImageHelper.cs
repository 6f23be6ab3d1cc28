// Stand-in for the server's image loading helper.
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
	public static class UbiImageHelper
	{
		/// <summary>Loads an image without keeping its file open.</summary>
		public static Image ImageFromFile(string path)
		{
			using (FileStream fs = File.OpenRead(path))
			using (Image img = Image.FromStream(fs))
				return new Bitmap(img);
		}
	}
}
