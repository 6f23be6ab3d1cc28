// The glyphs the panel painters draw, read from the icon files embedded beside this class.
using System.IO;

namespace Janus.Windows.UI.Dock
{
	internal class PanelGlyphs
	{
		// The chevron of a group's button bar.
		internal static byte[] GetImageArrow()
		{
			return Read("ImageArrow.ico");
		}

		// The close glyph of a floating bar's window.
		internal static byte[] i()
		{
			return Read("Close.ico");
		}

		private static byte[] Read(string name)
		{
			using (Stream stream = typeof(PanelGlyphs).Assembly.GetManifestResourceStream(typeof(PanelGlyphs), name))
			{
				if (stream == null)
					return null;
				byte[] data = new byte[stream.Length];
				stream.Read(data, 0, data.Length);
				return data;
			}
		}
	}
}
