/*
 * Stand-in for the ribbon's built-in glyph images (RibbonGlyphs): the first commit holds no such images, so each glyph
 * is drawn here as a small pixel picture. Black marks the glyph and magenta the background, which
 * RibbonUtilities.ObtainBitmap makes transparent; the help glyphs mark their lower part navy, the second colour the
 * caption button painter (RibbonFormPainter) recolours. Each call returns a new bitmap.
 */
using System.Drawing;

namespace Janus.Windows.Ribbon
{
    internal static class RibbonGlyphs
    {
        private static readonly Color Back = Color.Magenta;
        private static readonly Color Mark = Color.Black;
        private static readonly Color LowerMark = Color.FromArgb(0, 0, 128);

        // The check mark of a check box item.
        internal static Bitmap GetCheckMark()
        {
            return Glyph(
                "......#",
                ".....##",
                "#...##.",
                "##.##..",
                ".###...",
                "..#....");
        }

        // The dialog launcher of a group: a corner with an arrow pointing to it.
        internal static Bitmap GetDialogLauncher()
        {
            return Glyph(
                "#######",
                "#......",
                "#......",
                "#..#..#",
                "#...#.#",
                "#....##",
                "#..####");
        }

        // The help button's question mark in the frame, its lower part in the second colour.
        internal static Bitmap GetFrameHelpGlyph()
        {
            return Glyph(
                ".####.",
                "##..##",
                "....##",
                "...##.",
                "..@@..",
                "..@@..",
                "......",
                "..@@..");
        }

        // The ribbon's collapse glyph: an upward chevron.
        internal static Bitmap GetCollapseGlyph()
        {
            return Glyph(
                "...#...",
                "..###..",
                ".##.##.",
                "##...##");
        }

        // The ribbon's expand glyph: a downward chevron.
        internal static Bitmap GetExpandGlyph()
        {
            return Glyph(
                "##...##",
                ".##.##.",
                "..###..",
                "...#...");
        }

        // The pin shown while the minimized ribbon's tab content is open.
        internal static Bitmap GetPin()
        {
            return Glyph(
                "....#######.",
                "....#....##.",
                "....#....##.",
                "#####....##.",
                "....#....##.",
                "....########",
                "....#.......",
                "....#.......",
                "....#.......");
        }

        // The help button's image at the right of the tab row: a blue disc with a white question mark.
        internal static Bitmap GetHelpButtonImage()
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Back);
                using (Brush disc = new SolidBrush(Color.FromArgb(41, 98, 183)))
                {
                    graphics.FillEllipse(disc, 1, 1, 13, 13);
                }
            }
            string[] rows =
            {
                ".####.",
                "##..##",
                "....##",
                "...##.",
                "..##..",
                "......",
                "..##..",
            };
            for (int y = 0; y < rows.Length; y++)
            {
                for (int x = 0; x < rows[y].Length; x++)
                {
                    if (rows[y][x] == '#')
                    {
                        bitmap.SetPixel(5 + x, 4 + y, Color.White);
                    }
                }
            }
            return bitmap;
        }

        // The help glyph of the frame's help button in one colour.
        internal static Bitmap GetFrameHelpGlyphSingleColor()
        {
            return Glyph(
                ".####.",
                "##..##",
                "....##",
                "...##.",
                "..##..",
                "..##..",
                "......",
                "..##..");
        }

        // A glyph from rows of text: '#' a pixel in black, '@' one in navy, anything else background.
        private static Bitmap Glyph(params string[] rows)
        {
            int width = 0;
            foreach (string row in rows)
            {
                if (row.Length > width)
                {
                    width = row.Length;
                }
            }
            Bitmap bitmap = new Bitmap(width, rows.Length);
            for (int y = 0; y < rows.Length; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    char c = x < rows[y].Length ? rows[y][x] : '.';
                    bitmap.SetPixel(x, y, c == '#' ? Mark : c == '@' ? LowerMark : Back);
                }
            }
            return bitmap;
        }
    }
}
