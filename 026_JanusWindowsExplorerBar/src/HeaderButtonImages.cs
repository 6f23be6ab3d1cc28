// The glyph images the header buttons draw: the repo holds none of them, so
// ExplorerBar.LoadImages fills them with blank placeholders.
using System.Drawing;

namespace Janus.Windows.ExplorerBar
{
	internal static class HeaderButtonImages
	{
		private static Bitmap expandGlyph;
		private static Bitmap collapseGlyph;
		private static Bitmap closeGlyph;
		private static Bitmap expandGlyphVS2005;
		private static Bitmap collapseGlyphVS2005;

		internal static void Load(Bitmap expand, Bitmap collapse, Bitmap close, Bitmap expandVS2005, Bitmap collapseVS2005)
		{
			expandGlyph = expand;
			collapseGlyph = collapse;
			closeGlyph = close;
			expandGlyphVS2005 = expandVS2005;
			collapseGlyphVS2005 = collapseVS2005;
		}

		/// <summary>
		/// The button of a collapsed group (it expands the group).
		/// </summary>
		internal static Bitmap a()
		{
			return expandGlyph;
		}

		/// <summary>
		/// The button of an expanded group (it collapses the group).
		/// </summary>
		internal static Bitmap b()
		{
			return collapseGlyph;
		}

		internal static Bitmap c()
		{
			return closeGlyph;
		}

		internal static Bitmap d()
		{
			return expandGlyphVS2005;
		}

		internal static Bitmap e()
		{
			return collapseGlyphVS2005;
		}
	}
}
