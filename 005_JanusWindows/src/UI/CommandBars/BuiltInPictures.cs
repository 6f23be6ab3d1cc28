using System.IO;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// The command bars' built-in pictures: the drag cursors (copy c, no drop d, move e) and the glyphs of
	/// the bar's end buttons and of the MDI child's buttons (b, c, d, h, i, y, C). Each is a blank 32x32
	/// picture in the cursor format, which a Cursor and the glyph loader JNSCB.a(byte[]) both read.
	/// </summary>
	internal static class BuiltInPictures
	{
		internal static byte[] b() { return Blank(); }
		internal static byte[] c() { return Blank(); }
		internal static byte[] d() { return Blank(); }
		internal static byte[] e() { return Blank(); }
		internal static byte[] h() { return Blank(); }
		internal static byte[] i() { return Blank(); }
		internal static byte[] y() { return Blank(); }
		internal static byte[] C() { return Blank(); }

		// A cursor file with one 32x32 32-bit picture, fully transparent, hot spot at the top left.
		private static byte[] Blank()
		{
			const int size = 32;
			int pixels = size * size * 4;
			int mask = size / 8 * size;
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write((short)0);
			writer.Write((short)2);
			writer.Write((short)1);
			writer.Write((byte)size);
			writer.Write((byte)size);
			writer.Write((short)0);
			writer.Write((short)0);
			writer.Write((short)0);
			writer.Write(40 + pixels + mask);
			writer.Write(22);
			writer.Write(40);
			writer.Write(size);
			writer.Write(size * 2);
			writer.Write((short)1);
			writer.Write((short)32);
			writer.Write(0);
			writer.Write(pixels + mask);
			writer.Write(new byte[16]);
			writer.Write(new byte[pixels]);
			byte[] andMask = new byte[mask];
			for (int n = 0; n < mask; n++)
				andMask[n] = 0xFF;
			writer.Write(andMask);
			return stream.ToArray();
		}
	}
}
