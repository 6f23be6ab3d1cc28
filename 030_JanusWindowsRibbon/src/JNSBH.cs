/*
 * Static helpers for the ribbon: they convert color-scheme enums between the Ribbon, UI and Common
 * namespaces, and they run a few Control and Graphics calls under an asserted permission. They
 * also draw command images in normal or grayed form. Image drawing enters through the generic
 * overload or the ButtonCommand overload. Both pass icons to the icon overload, which uses the
 * private icon-to-bitmap helper when disabled, and pass disabled images to the grayscale
 * color-matrix overload. Other helpers measure captions split over two lines, place a marker
 * rectangle under caption text, and draw glowing caption text through native device-context calls.
 * They also draw small arrows, blend colors and lay out an image beside text, and no state is kept
 * between calls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.ComponentModel;
using Janus.Windows.UI;

namespace Janus.Windows.Ribbon
{
    #region .:JNSBH:.
    /// <summary>
    /// Has no fields; every member is static, so calls may come in any order and share nothing.
    /// </summary>
    internal class JNSBH
    {
        /// <summary>
        /// Maps each named Ribbon scheme to the UI scheme of the same name; Default and any
        /// unlisted value both become Default.
        /// </summary>
        internal static Janus.Windows.UI.Office2007ColorScheme
            a(Janus.Windows.Ribbon.Office2007ColorScheme c)
        {
            switch (c)
            {
                #region Code
                case Office2007ColorScheme.Black: return Janus.Windows.UI.Office2007ColorScheme.Black;
                case Office2007ColorScheme.Blue: return Janus.Windows.UI.Office2007ColorScheme.Blue;
                case Office2007ColorScheme.Custom: return Janus.Windows.UI.Office2007ColorScheme.Custom;
                case Office2007ColorScheme.Silver: return Janus.Windows.UI.Office2007ColorScheme.Silver;
                case Office2007ColorScheme.Default:
                default:
                    return Janus.Windows.UI.Office2007ColorScheme.Default;
                #endregion
            }
        }

        /// <summary>
        /// Reverse of the overload above; any UI value that is not one of the four named schemes
        /// falls back to the Ribbon Default.
        /// </summary>
        internal static Office2007ColorScheme
            a(Janus.Windows.UI.Office2007ColorScheme c)
        {
            switch (c)
            {
                #region Code
                case Janus.Windows.UI.Office2007ColorScheme.Black: return Office2007ColorScheme.Black;
                case Janus.Windows.UI.Office2007ColorScheme.Blue: return Office2007ColorScheme.Blue;
                case Janus.Windows.UI.Office2007ColorScheme.Custom: return Office2007ColorScheme.Custom;
                case Janus.Windows.UI.Office2007ColorScheme.Silver: return Office2007ColorScheme.Silver;
                case Janus.Windows.UI.Office2007ColorScheme.Default:
                default:
                    return Office2007ColorScheme.Default;
                #endregion
            }
        }

        /// <summary>
        /// Changes the given bitmap in place, making every magenta pixel transparent, and returns
        /// that same instance. A null bitmap comes back as null, and an exception from
        /// MakeTransparent also makes the method return null.
        /// </summary>
        public static System.Drawing.Bitmap a(System.Drawing.Bitmap bitmap)
        {
            try
            {
                if (bitmap != null)
                    bitmap.MakeTransparent(Color.Magenta);
                return bitmap;
            }
            catch { return null; }
        }

        /// <summary>
        /// Replaces the colors in the image with a specified color
        /// </summary>
        public static void a(System.Drawing.Graphics destGraph, System.Drawing.Image img, System.Drawing.Rectangle rectangle, System.Drawing.Color BlackColor, System.Drawing.Color WhiteColor, System.Drawing.Color newBlackColor, System.Drawing.Color newWhiteColor)
        {
            // The remap table matches exact ARGB values, so only pixels equal to BlackColor or
            // WhiteColor are replaced; every other pixel is drawn unchanged.
            ImageAttributes attr = new ImageAttributes();
            ColorMap cmBlack = new ColorMap();
            cmBlack.NewColor = newBlackColor;
            cmBlack.OldColor = BlackColor;
            ColorMap cmWhite = new ColorMap();
            cmWhite.NewColor = newWhiteColor;
            cmWhite.OldColor = WhiteColor;
            ColorMap[] adjustMap = {cmBlack, cmWhite};
            attr.SetRemapTable(adjustMap);
            // Centers the image in the rectangle at its native size, with no scaling. For example,
            // a rect at X=10 and 24 wide with a 16-pixel image gives X = 10 + (24-16)/2 = 14. An
            // image larger than the rect gets a negative offset and spills past it.
            System.Drawing.Rectangle drect = new Rectangle(rectangle.Left + ((rectangle.Width - img.Width) / 2),
                rectangle.Top + ((rectangle.Height - img.Height) / 2),
                img.Width, img.Height);
            destGraph.DrawImage(img, drect, 0, 0,
                img.Width, img.Height, GraphicsUnit.Pixel, attr);
            // The attributes are disposed only after DrawImage has used the remap table.
            attr.Dispose();
            attr = null;
        }

        /// <summary>
        /// Replaces the colors in the image with a specified color
        /// </summary>
        public static void a(System.Drawing.Graphics destGraph, System.Drawing.Image img, System.Drawing.Rectangle rectangle, System.Drawing.Color BlackColor)
        {
            // Only pixels that are exactly Color.Black are recolored to BlackColor; all other
            // colors keep their values. Placement is the same centering as the overload above.
            ImageAttributes attr = new ImageAttributes();
            ColorMap cmBlack = new ColorMap();
            cmBlack.NewColor = BlackColor ;
            cmBlack.OldColor = Color.Black ;
            ColorMap[] adjustMap = {cmBlack};
            attr.SetRemapTable(adjustMap);
            System.Drawing.Rectangle drect = new Rectangle(rectangle.Left + ((rectangle.Width - img.Width) / 2),
                rectangle.Top + ((rectangle.Height - img.Height) / 2),
                img.Width, img.Height);
            destGraph.DrawImage(img, drect, 0, 0,
                img.Width, img.Height, GraphicsUnit.Pixel, attr);
            attr.Dispose();
            attr = null;
        }

        /// <summary>
        /// Asserts window permission only for the FindForm call. The finally block reverts the
        /// assert even when the call throws, so the elevation never outlives the method.
        /// </summary>
        internal static System.Windows.Forms.Form a(
            System.Windows.Forms.Control control)
        {
            UIPermission uIPermission = new UIPermission(UIPermissionWindow.AllWindows);
            uIPermission.Assert();
            try
            {
                return control.FindForm();
            }
            finally
            {
                UIPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Same assert-and-revert pattern as the FindForm wrapper, used to read the Parent
        /// property.
        /// </summary>
        internal static System.Windows.Forms.Control blx(
            System.Windows.Forms.Control control)
        {
            UIPermission uIPermission = new UIPermission(UIPermissionWindow.AllWindows);
            uIPermission.Assert();
            try
            {
                return control.Parent;
            }
            finally
            {
                UIPermission.RevertAssert();
            }
        }

        /// <summary>
        /// FromHdc runs under an UnmanagedCode assert that is reverted in finally. The returned
        /// Graphics belongs to the caller, who must dispose it.
        /// </summary>
        internal static System.Drawing.Graphics a(IntPtr hdc)
        {
            SecurityPermission sUnmgCode = new SecurityPermission(
                SecurityPermissionFlag.UnmanagedCode);
            sUnmgCode.Assert();
            try
            {
                return Graphics.FromHdc(hdc);
            }
            finally
            {
                SecurityPermission.RevertAssert();
            }
        }

        /// <summary>
        /// A null control is ignored silently. Otherwise Capture is set to the given value under an
        /// asserted window permission.
        /// </summary>
        internal static void a(
            System.Windows.Forms.Control control, bool capture)
        {
            if (control != null)
            {
                UIPermission uIPermission = new UIPermission(UIPermissionWindow.AllWindows);
                uIPermission.Assert();
                try
                {
                    control.Capture = capture;
                }
                finally
                {
                    UIPermission.RevertAssert();
                }
            }
        }

        /// <summary>
        /// Returns whatever Focus reports, with window permission asserted only for that call.
        /// </summary>
        internal static bool bly(
            System.Windows.Forms.Control control)
        {
            UIPermission uIPermission = new UIPermission(UIPermissionWindow.AllWindows);
            uIPermission.Assert();
            try
            {
                return control.Focus();
            }
            finally
            {
                UIPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Builds display text for a Shortcut value.
        /// </summary>
        public static string
            a(System.Windows.Forms.Shortcut shortcut)
        {
            // The low 16 bits of a Shortcut hold the key code. Custom text is built only when that
            // code is one of the characters '0' to '9'.
            char ch = (char)((int)shortcut & 0xffff);
            if ('0' <= ch && ch <= '9')
            {
                string str = "";
                // The mask keeps only the high 16 bits, where the modifier flags live.
                int num = (int)shortcut & -65536;
                // Modifier prefixes are appended in a fixed order: Keys.Control (0x20000), then
                // Keys.Shift (0x10000), then Keys.Alt (0x40000). The digit goes last. For example,
                // a Ctrl+Shift+5 shortcut produces the Control prefix, then the Shift prefix, then
                // '5'.
                if ((num & 0x20000) != 0)
                {
                    str = str + global::a.bjq("ᒬᓝᓛᓕᒔ");
                }
                if ((num & 0x10000) != 0)
                {
                    str = str + global::a.bjq("ᒼᓑᓒᓏᓝᒔ");
                }
                if ((num & 0x40000) != 0)
                {
                    str = str + global::a.bjq("ᒪᓕᓝᒔ");
                }
                str = str + ch;
                return str;
            }
            // Every non-digit key falls back to the standard Keys type converter, which formats
            // the value as a Keys combination.
            return TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)shortcut);
        }

        /// <summary>
        /// Chooses a width for text wrapped onto two lines. Passing null to Split splits on white
        /// space, so each word is measured on its own through textFormatFlags.a. Words then move
        /// from the end of line one to line two while line one stays wider. The result is the wider
        /// line, never less than minWidth. The stringFormat value adds to the second line and is
        /// the margin line one must exceed to be chosen. The text must not be null.
        /// </summary>
        public static int a(Graphics g, JNST textFormatFlags, string text, Janus.Windows.Ribbon.RibbonForegroundStyle foregroundStyle, Font font, int minWidth, int stringFormat)
        {
            string[] strArray = text.Split((char[])null);
            int[] widths = new int[strArray.Length];
            for (int i = 0; i < strArray.Length; i++)
            {
                widths[i] = (int)textFormatFlags.a(g, strArray[i], foregroundStyle, font, 0, 0).Width;
            }
            int firstLineWidth = 0;
            int secondLineWidth = 0;
            // Line one starts with the summed width of every word, and line two starts empty.
            for (int j = 0; j < strArray.Length; j++)
            {
                firstLineWidth += widths[j];
            }
            int wordsOnSecondLine = 0;
            int spacing = 0;
            // Example with widths [30,20,25] and stringFormat=0: 25 moves (first 50, second 25).
            // Then 20 moves, because 25+20=45 < 50 (first 30, second 45). Two words have now
            // moved, which equals Length-1, so the loop stops and 45 is returned.
            while (firstLineWidth > secondLineWidth)
            {
                int wordWidth = widths[widths.Length - 1 - wordsOnSecondLine];
                // After the first move, a word only moves if line two would still be narrower than
                // line one. So the first word always moves, even if it is very wide.
                if ((wordsOnSecondLine != 0) && ((secondLineWidth + wordWidth) >= firstLineWidth))
                {
                    break;
                }
                secondLineWidth += wordWidth;
                firstLineWidth -= wordWidth;
                wordsOnSecondLine++;
                // Stops with at least one word left on line one. With a single word, Length-1 is 0
                // and this check never fires. That word moves, line one becomes 0, and the loop
                // ends on its condition, so the whole width is reported as line two.
                if (wordsOnSecondLine == (strArray.Length - 1))
                {
                    break;
                }
            }
            // Line one is reported only when it is wider than line two by more than stringFormat.
            // Otherwise the second branch returns line two plus stringFormat.
            if (firstLineWidth > (secondLineWidth + stringFormat))
            {
                if (firstLineWidth < minWidth)
                {
                    return minWidth;
                }
                return (firstLineWidth + (spacing * (strArray.Length - wordsOnSecondLine - 1)));
            }
            if (secondLineWidth < minWidth)
            {
                return minWidth;
            }
            return (secondLineWidth + (spacing * (strArray.Length - wordsOnSecondLine)) + stringFormat);
        }

        /// <summary>
        /// Draw border around rectangle.
        /// </summary>
        public static System.Drawing.Rectangle a(Graphics g, System.Drawing.Pen penControl, Rectangle dragRectangle)
        {
            // Each edge is drawn on Right-1 and Bottom-1, so the one-pixel border lies on the
            // rectangle's own outermost pixels and not outside them.
            g.DrawLine(penControl, dragRectangle.Left, dragRectangle.Bottom - 1, dragRectangle.Left, dragRectangle.Top);
            g.DrawLine(penControl, dragRectangle.Left, dragRectangle.Top, dragRectangle.Right - 1, dragRectangle.Top);
            g.DrawLine(penControl, dragRectangle.Left, dragRectangle.Bottom - 1, dragRectangle.Right - 1, dragRectangle.Bottom - 1);
            g.DrawLine(penControl, dragRectangle.Right - 1, dragRectangle.Top, dragRectangle.Right - 1, dragRectangle.Bottom - 1);
            // Returns the interior left after the border, 1 pixel smaller on each side. A 20x10
            // rect becomes 18x8 at X+1, Y+1, so callers can fill inside it without painting over
            // the border.
            dragRectangle.Inflate(-1, -1);
            return dragRectangle;
        }

        /// <summary>
        /// True when any image source could be drawn: a non-null icon or image, an index inside the
        /// list's range, or a key the list contains. Without a list, only icon or image count. This
        /// is the same priority the generic drawing overload follows.
        /// </summary>
        public static bool a(System.Drawing.Icon icon, System.Drawing.Image image, System.Windows.Forms.ImageList imageList, int imageIndex, string imageKey)
        {
            if ((icon != null) || (image != null))
            {
                return true;
            }
            if (imageList != null)
            {
                if (((imageIndex >= 0) && (imageIndex < imageList.Images.Count)))
                {
                    return true;
                }
                if (imageKey != null && imageList.Images.ContainsKey(imageKey))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool a(Janus.Windows.Ribbon.ButtonCommand button, Janus.Windows.Ribbon.CommandSizeStyle sizeStyle, System.Windows.Forms.ImageList imageList, System.Windows.Forms.ImageList largeImageList)
        {
            // A command whose style is Text never reports an image, whatever images are assigned.
            if (button.a() == CommandStyle.Text)
                return false;
            // For Large size, the large icon, large image, large key and large index are checked
            // first. If none applies, the check goes on to the small sources below, so a large
            // button with only a small image still returns true.
            if (sizeStyle == CommandSizeStyle.Large)
            {
                if ((button.LargeIcon != null) || (button.LargeImage != null))
                {
                    return true;
                }
                if (largeImageList != null)
                {
                    if (button.LargeImageKey != null && largeImageList.Images.ContainsKey(button.LargeImageKey))
                    {
                        return true;
                    }
                    if (((button.LargeImageIndex >= 0) && (button.LargeImageIndex < largeImageList.Images.Count)))
                    {
                        return true;
                    }
                }
            }
            // The small-size sources are checked in the same order as the large ones, with the key
            // before the index.
            if ((button.Icon != null) || (button.Image != null))
            {
                return true;
            }
            if (imageList != null)
            {
                if (button.ImageKey != null && imageList.Images.ContainsKey(button.ImageKey))
                {
                    return true;
                }
                if (((button.ImageIndex >= 0) && (button.ImageIndex < imageList.Images.Count)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Draws an icon at rect's size, either normally or grayed out as disabled. The
        /// colorBackground value is passed on to ControlPaint for the disabled look.
        /// </summary>
        public static void a(Graphics g, System.Drawing.Icon icon, Rectangle rect, bool drawEnabled, Color colorBackground, bool drawIcon)
        {
            Icon iconScaled1 = null;
            Icon iconScaled2 = null;
            // The original icon is reused when its size already matches. Otherwise a sized copy is
            // requested, and if the copy still does not match (no such frame exists), the original
            // is used for drawing.
            if (icon.Size == rect.Size)
            {
                iconScaled1 = icon;
            }
            else
            {
                iconScaled2 = new Icon(icon, rect.Size);
                iconScaled1 = iconScaled2.Size == rect.Size ? iconScaled2 : icon;
            }
            if (drawEnabled)
            {
                // With drawIcon true, the icon is turned into a bitmap and stretched into rect
                // with DrawImage; with false, DrawIcon is used directly. Either way the temporary
                // bitmap is disposed at once.
                if (drawIcon)
                {
                    Image bmp = iconScaled1.ToBitmap();
                    g.DrawImage(bmp, rect);
                    bmp.Dispose();
                }
                else
                {
                    g.DrawIcon(iconScaled1, rect);
                }
            }
            else
            {
                // The disabled path uses the private helper so that partial alpha survives. The
                // bitmap is then resized to rect, because DrawImageDisabled draws at the bitmap's
                // own size starting from rect.X and rect.Y.
                Bitmap bmp = a(iconScaled1);
                if ((bmp.Size) != (rect.Size))
                {
                    Bitmap scaledBmp = new Bitmap(bmp, rect.Size);
                    bmp.Dispose();
                    bmp = scaledBmp;
                }
                ControlPaint.DrawImageDisabled(g, bmp, rect.X, rect.Y, colorBackground);
                bmp.Dispose();
                bmp = null;
            }
            // Disposes only the sized icon this method created; the caller's icon is left alone.
            if (iconScaled2 != null && iconScaled2 != icon)
            {
                iconScaled2.Dispose();
                iconScaled2 = null;
            }
        }

        /// <summary>
        /// Draws an image grayed out: each output channel becomes the same weighted sum of the
        /// source R, G and B, plus a fixed bluish-gray offset. Alpha passes through unchanged.
        /// </summary>
        public static void a(Graphics g, System.Drawing.Image image, Rectangle rect)
        {
            Size imageSize = image.Size;
            // The first three rows give every output channel 0.2125R + 0.2577G + 0.0361B, which
            // totals 0.5063 for white. Gray values therefore reach at most about half intensity
            // before the offset row is added.
            float[][] ptsArray = {
                                new float[] {0.2125f, 0.2125f, 0.2125f, 0, 0},
                                new float[] {0.2577f, 0.2577f, 0.2577f, 0, 0},
                                new float[] {0.0361f, 0.0361f, 0.0361f, 0, 0},
                                new float[] {0, 0, 0, 1, 0}, new float[] {0, 0, 0, 0, 0}};
            Color clr = Color.FromArgb(100, 110, 127);
            float red = ((float)clr.R) / 255f;
            float green = ((float)clr.G) / 255f;
            float blue = ((float)clr.B) / 255f;
            // The fifth row adds (100,110,127)/255 to each channel. A black pixel becomes
            // (100,110,127). A white pixel becomes about (229,239,255), with blue clamped at the
            // top.
            ptsArray[4] = new float[] { red, green, blue, 0, 1 };
            ColorMatrix matrix = new ColorMatrix(ptsArray);
            ImageAttributes attributes = new ImageAttributes();
            attributes.ClearColorKey();
            attributes.SetColorMatrix(matrix);
            // The matrix is applied once at the image's native size into a temporary bitmap. That
            // bitmap is then stretched into rect, so the recoloring does not depend on the target
            // size.
            using (Bitmap srcImage = new Bitmap(image.Width, image.Height))
            {
                using (Graphics graphics = Graphics.FromImage(srcImage))
                {
                    graphics.DrawImage(image, new System.Drawing.Rectangle(0, 0, imageSize.Width, imageSize.Height), 0, 0, imageSize.Width, imageSize.Height, GraphicsUnit.Pixel, attributes);
                }
                g.DrawImage(srcImage, rect);
            }
            attributes.Dispose();
        }

        /// <summary>
        /// Draws one image from several possible sources in a fixed priority: icon, then image,
        /// then the list key, then the list index. Only the first one present is used. Disabled
        /// drawing goes through the icon overload or the grayscale overload.
        /// </summary>
        public static void a(Graphics g, System.Drawing.Icon icon, System.Drawing.Image image, int imageIndex, string imageKey, System.Windows.Forms.ImageList imageList, Rectangle rect, bool drawEnabled, bool drawIcon)
        {
            // An empty or negative-size rect draws nothing, which also keeps the icon and bitmap
            // resizing from getting a zero size.
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }
            if (icon != null)
            {
                // Icons are drawn disabled against SystemColors.Window, whatever surface is
                // underneath.
                a(g, icon, rect, drawEnabled, SystemColors.Window, drawIcon);
            }
            else if (image != null)
            {
                if (drawEnabled)
                {
                    g.DrawImage(image, rect);
                }
                else
                {
                    a(g, image, rect);
                }
            }
            else if (imageList != null)
            {
                // A key the list contains takes precedence over imageIndex. An unknown or null key
                // falls through to the index check.
                if (imageKey != null && imageList.Images.ContainsKey(imageKey))
                {
                    if (drawEnabled)
                    {
                        RectangleF clipRect = g.ClipBounds;
                        // ImageList.Draw is used only when the current clip fully contains rect
                        // and the list's image size equals rect's size, so the image is drawn
                        // unscaled. In every other case the image is fetched and stretched with
                        // DrawImage.
                        if ((clipRect.X <= rect.X && clipRect.Right >= rect.Right && clipRect.Y <= rect.Y && clipRect.Bottom >= rect.Bottom) && ((imageList.ImageSize.Width == rect.Width) && (imageList.ImageSize.Height == rect.Height)))
                        {
                            imageList.Draw(g, rect.X, rect.Y, rect.Width, rect.Height, imageList.Images.IndexOfKey(imageKey));
                        }
                        else
                        {
                            g.DrawImage(imageList.Images[imageKey], rect);
                        }
                    }
                    else
                    {
                        a(g, imageList.Images[imageKey], rect);
                    }
                }
                else if (imageIndex >= 0 && imageIndex < imageList.Images.Count)
                {
                    if (drawEnabled)
                    {
                        RectangleF clipRect = g.ClipBounds;
                        if ((clipRect.X <= rect.X && clipRect.Right >= rect.Right && clipRect.Y <= rect.Y && clipRect.Bottom >= rect.Bottom) && ((imageList.ImageSize.Width == rect.Width) && (imageList.ImageSize.Height == rect.Height)))
                        {
                            imageList.Draw(g, rect.X, rect.Y, rect.Width, rect.Height, imageIndex);
                        }
                        else
                        {
                            g.DrawImage(imageList.Images[imageIndex], rect);
                        }
                    }
                    else
                    {
                        a(g, imageList.Images[imageIndex], rect);
                    }
                }
            }
        }

        /// <summary>
        /// Draws a button's image for the given size style, using sources in the same order as the
        /// image check above. Large size tries LargeIcon, LargeImage, then the large list by key or
        /// index; small sources are used after that.
        /// </summary>
        public static void a(Graphics g, Janus.Windows.Ribbon.ButtonCommand button, System.Windows.Forms.ImageList largeImageList, System.Windows.Forms.ImageList imageList, Rectangle rect, Janus.Windows.Ribbon.CommandSizeStyle sizeStyle, bool drawIcon)
        {
            // Nothing is drawn into an empty rect, matching the generic overload.
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }
            if (sizeStyle == CommandSizeStyle.Large)
            {
                // A large icon is drawn and the method returns at once, so no small source is
                // considered.
                if (button.LargeIcon != null)
                {
                    a(g, button.LargeIcon, rect, button.IsEnabled, SystemColors.Window, drawIcon);
                    return;
                }
                Image largeImage = null;
                if (button.LargeImage != null)
                {
                    largeImage = button.LargeImage;
                }
                else if (largeImageList != null)
                {
                    if (button.LargeImageKey != null && largeImageList.Images.ContainsKey(button.LargeImageKey))
                    {
                        // When enabled, the large list image is drawn here directly and largeImage
                        // stays null. When disabled, it is stored so that the shared block below
                        // draws it grayscale.
                        if (button.IsEnabled)
                        {
                            RectangleF clipRect = g.ClipBounds;
                            // Unlike the generic overload, this test compares only the horizontal
                            // clip edges with rect before choosing ImageList.Draw.
                            if (clipRect.X <= rect.X && clipRect.Right >= rect.Right && ((largeImageList.ImageSize.Width == rect.Width) && (largeImageList.ImageSize.Height == rect.Height)))
                            {
                                largeImageList.Draw(g, rect.X, rect.Y, rect.Width, rect.Height, largeImageList.Images.IndexOfKey(button.LargeImageKey));
                            }
                            else
                            {
                                g.DrawImage(largeImageList.Images[button.LargeImageKey], rect);
                            }
                        }
                        else
                        {
                            largeImage = largeImageList.Images[button.LargeImageKey];
                        }
                    }
                    else if (button.LargeImageIndex >= 0 && button.LargeImageIndex < largeImageList.Images.Count)
                    {
                        if (button.IsEnabled)
                        {
                            RectangleF clipRect = g.ClipBounds;
                            if (clipRect.X <= rect.X && clipRect.Right >= rect.Right && ((largeImageList.ImageSize.Width == rect.Width) && (largeImageList.ImageSize.Height == rect.Height)))
                            {
                                largeImageList.Draw(g, rect.X, rect.Y, rect.Width, rect.Height, button.LargeImageIndex);
                            }
                            else
                            {
                                g.DrawImage(largeImageList.Images[button.LargeImageIndex], rect);
                            }
                        }
                        else
                        {
                            largeImage = largeImageList.Images[button.LargeImageIndex];
                        }
                    }
                }
                // This shared block draws LargeImage, or a disabled list image, and then returns.
                // It is skipped when nothing was stored in largeImage.
                if (largeImage != null)
                {
                    if (button.IsEnabled)
                    {
                        g.DrawImage(largeImage, rect);
                    }
                    else
                    {
                        if (rect.Width > 0 && rect.Height > 0)
                        {
                            a(g, largeImage, rect);
                        }
                    }
                    return;
                }
            }
            // The small-size path repeats the large one: icon first, then image, then the list by
            // key and then by index.
            if (button.Icon != null)
            {
                a(g, button.Icon, rect, button.IsEnabled, SystemColors.Window, drawIcon);
                return;
            }
            Image image = null;
            if (button.Image != null)
            {
                image = button.Image;
            }
            else if (imageList != null)
            {
                if (button.ImageKey != null && imageList.Images.ContainsKey(button.ImageKey))
                {
                    if (button.IsEnabled)
                    {
                        RectangleF clipRect = g.ClipBounds;
                        if (clipRect.X <= rect.X && clipRect.Right >= rect.Right && ((imageList.ImageSize.Width == rect.Width) && (imageList.ImageSize.Height == rect.Height)))
                        {
                            imageList.Draw(g, rect.X, rect.Y, rect.Width, rect.Height, imageList.Images.IndexOfKey(button.ImageKey));
                        }
                        else
                        {
                            g.DrawImage(imageList.Images[button.ImageKey], rect);
                        }
                    }
                    else
                    {
                        // As with the large list, a disabled list image is only stored here and
                        // drawn grayscale by the block below.
                        image = imageList.Images[button.ImageKey];
                    }
                }
                else if (button.ImageIndex >= 0 && button.ImageIndex < imageList.Images.Count)
                {
                    if (button.IsEnabled)
                    {
                        RectangleF clipRect = g.ClipBounds;
                        if (clipRect.X <= rect.X && clipRect.Right >= rect.Right && ((imageList.ImageSize.Width == rect.Width) && (imageList.ImageSize.Height == rect.Height)))
                        {
                            imageList.Draw(g, rect.X, rect.Y, rect.Width, rect.Height, button.ImageIndex);
                        }
                        else
                        {
                            g.DrawImage(imageList.Images[button.ImageIndex], rect);
                        }
                    }
                    else
                    {
                        image = imageList.Images[button.ImageIndex];
                    }
                }
            }
            if (image != null)
            {
                if (button.IsEnabled)
                {
                    g.DrawImage(image, rect);
                }
                else
                {
                    if (rect.Width > 0 && rect.Height > 0)
                    {
                        a(g, image, rect);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the OS reports layered-window support and JNSCN.a, called on the
        /// screen handle with argument 12, gives a value of at least 16. Any exception along the
        /// way gives false.
        /// </summary>
        public static bool a()
        {
            SecurityPermission sUnmgCode = new SecurityPermission(
              SecurityPermissionFlag.UnmanagedCode);
            sUnmgCode.Assert();
            try
            {
                if (!OSFeature.Feature.IsPresent(
                    OSFeature.LayeredWindows))
                    return false;
                // The screen handle is obtained, queried and passed to JNSCN.bmv before the
                // comparison. That way every return path after it has already made that call.
                IntPtr screenDC = JNSCN.c(IntPtr.Zero);
                IntPtr iBitmapBPP = JNSCN.a(screenDC, 12);
                int i = iBitmapBPP.ToInt32();
                JNSCN.bmv(IntPtr.Zero, screenDC);
                if (i < 16)
                    return false;
                return true;
            }
            catch { return false; }
            finally
            {
                // This runs after every return and after the catch, so the UnmanagedCode assert
                // never outlives the call.
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Makes a bitmap from an icon while keeping its partial transparency when present.
        /// Otherwise it falls back to Icon.ToBitmap.
        /// </summary>
        private static System.Drawing.Bitmap a(System.Drawing.Icon icon)
        {
            SecurityPermission sUnmgCode = new SecurityPermission(
                SecurityPermissionFlag.UnmanagedCode);
            sUnmgCode.Assert();
            try
            {
                JNSCN.g icinfo = new JNSCN.g();
                // The icon information is filled through JNSCN.a, and a managed bitmap is created
                // from its azr handle. Both native handles are then passed to JNSCN.a before the
                // pixel check.
                JNSCN.a(icon.Handle, out icinfo);
                Bitmap bmp = Bitmap.FromHbitmap(icinfo.azr);
                JNSCN.a(icinfo.azr);
                JNSCN.a(icinfo.azq);

                // Below 32 bits per pixel there is no alpha channel to keep, so the standard
                // conversion is used instead.
                if (Image.GetPixelFormatSize(bmp.PixelFormat) < 32)
                {
                    bmp.Dispose();
                    return icon.ToBitmap();
                }

                Rectangle bmpData = new Rectangle(0, 0,
                    bmp.Width, bmp.Height);
                BitmapData data = bmp.LockBits(bmpData,
                    ImageLockMode.ReadOnly, bmp.PixelFormat);

                // newBmp is built over the locked pixel memory at data.Scan0 and reads it as
                // 32bppArgb, so each pixel is read with its alpha byte.
                Bitmap newBmp = new Bitmap(data.Width, data.Height,
                     data.Stride, PixelFormat.Format32bppArgb,
                    data.Scan0);
                bool hasAlpha = false;

                // The scan stops at the first pixel whose alpha is strictly between 0 and 255. For
                // example, a pixel of 0x80FF0000 (alpha 128) sets hasAlpha. Icons with only fully
                // opaque and fully transparent pixels never set it.
                for (int h = 0; h <= data.Height - 1; ++h)
                {
                    for (int w = 0; w <= data.Width - 1; ++w)
                    {
                        Color pix = Color.FromArgb(Marshal.ReadInt32(
                            data.Scan0, data.Stride * h + 4 * w));
                        if ((pix.A > 0 & pix.A < 255))
                        {
                            hasAlpha = true;
                            break;
                        }
                    }
                    if (hasAlpha)
                        break;
                }

                bmp.UnlockBits(data);
                Bitmap result;
                // With partial alpha the result is a copy of newBmp. Otherwise it is a copy of
                // ToBitmap's output, whose temporary bitmap is disposed by the using block. Either
                // way the caller gets an independent bitmap and owns it.
                if (hasAlpha)
                    result = new Bitmap(newBmp);
                else
                    using (Bitmap iconBmp = icon.ToBitmap())
                        result = new Bitmap(iconBmp);
                newBmp.Dispose();
                bmp.Dispose();
                return result;
            }
            finally
            {
                SecurityPermission.RevertAssert();
            }

        }

        #region .:Dessin texte en semi transparent:.
        /// <summary>
        /// Draws single-line centered caption text with a glow. On OS version 6.0 with
        /// useTextRenderer set, it draws plain white text with GDI+. Otherwise it draws themed text
        /// into an off-screen 32-bit bitmap and copies that onto g.
        /// </summary>
        public static void a(Graphics g, string text, System.Drawing.Font font, Rectangle rect, int extraLayoutWidth, bool useTextRenderer)
        {
            if (useTextRenderer && Environment.OSVersion.Version.Major == 6 &&
                Environment.OSVersion.Version.Minor < 1)
            {
                StringFormat stringFormat = new StringFormat();
                stringFormat.LineAlignment = StringAlignment.Center;
                stringFormat.Alignment = StringAlignment.Center;
                // NoClip and NoWrap keep the text on one line even when rect is short, and
                // EllipsisCharacter shortens text that is too wide.
                stringFormat.FormatFlags = StringFormatFlags.NoClip;
                stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
                g.DrawString(text, font, Brushes.White, rect, stringFormat);
                stringFormat.Dispose();
            }
            else
            {
                TextFormatFlags textFormatFlags = TextFormatFlags.NoPrefix |
                    TextFormatFlags.SingleLine |
                    TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
                JNSCN.eq rect1 = new JNSCN.eq();
                // The layout area is wider than rect, with extraLayoutWidth added on the left and
                // twice that on the right. For example, rect (10,5,100,20) with extra 5 gives left
                // 5, right 120, top 5, bottom 25, so the off-screen bitmap is 115x20.
                rect1.a = rect.Left - extraLayoutWidth;
                rect1.c = rect.Right + 2 * extraLayoutWidth;
                rect1.b = rect.Top;
                rect1.d = rect.Bottom;

                // rect2 has the same size at origin 0,0, because text is drawn into the memory
                // bitmap's own coordinates. The copy back then uses rect1's position on the real
                // device context.
                JNSCN.eq rect2 = new JNSCN.eq();
                rect2.a = 0;
                rect2.b = 0;
                rect2.c = rect1.c - rect1.a;
                rect2.d = rect1.d - rect1.b;
                // g's device context stays borrowed until the ReleaseHdc call at the end. Every
                // path through the native branch reaches that call.
                IntPtr dc = g.GetHdc();
                IntPtr hdcDest = JNSCN.b(dc);
                IntPtr hdibitmap;
                IntPtr hdcOld = IntPtr.Zero;
                IntPtr hImage;
                JNSCN.n bitmapInfo = new JNSCN.n();
                bitmapInfo.a.a = Marshal.SizeOf(typeof(JNSCN.o));
                bitmapInfo.a.b = rect1.c - rect1.a;
                // The height is stored negated, the usual DIB convention for a top-down bitmap
                // whose first row is the top row.
                bitmapInfo.a.c = -(rect1.d - rect1.b);
                bitmapInfo.a.bah = 1;
                bitmapInfo.a.bai = 32;
                bitmapInfo.a.d = 0;
                // When JNSCN.bmt returns zero, or no bitmap is created, nothing is drawn and only
                // the borrowed device context is released.
                if (JNSCN.bmt(hdcDest) != 0)
                {
                    hdibitmap = JNSCN.a(hdcDest, ref bitmapInfo, 0u, 0, IntPtr.Zero, 0u);
                    if (hdibitmap != IntPtr.Zero)
                    {
                        hdcOld = JNSCN.a(hdcDest, hdibitmap);
                        // The clone is disposed right after ToHfont, because only the native font
                        // handle is needed. That handle is passed to JNSCN.a during cleanup.
                        Font fontClone = (Font)font.Clone();
                        IntPtr hImage1 = fontClone.ToHfont();
                        fontClone.Dispose();
                        hImage = JNSCN.a(hdcDest, hImage1);
                        // If any step throws here, including VisualStyleRenderer when the element
                        // is not available, the exception is swallowed. The cleanup calls after
                        // the catch still run.
                        try
                        {
                            VisualStyleRenderer renderer = new VisualStyleRenderer(VisualStyleElement.Window.Caption.Active);
                            JNSCN.m options = new JNSCN.m();
                            options.a = ((uint)Marshal.SizeOf(typeof(JNSCN.m)));
                            options.b = 10240u;
                            options.g = (int)extraLayoutWidth;
                            // The text is passed as a BSTR and freed in finally, even if the
                            // native call fails.
                            IntPtr pString = Marshal.StringToBSTR(text);
                            try
                            {
                                JNSCN.a(renderer.Handle, hdcDest, 0,
                                    0, pString, -1, (int)textFormatFlags, ref rect2, ref options);
                            }
                            finally
                            {
                                Marshal.FreeBSTR(pString);
                            }
                            JNSCN.a(dc, rect1.a, rect1.b, rect1.c - rect1.a, rect1.d - rect1.b, hdcDest, 0, 0, 0xCC0020);
                        }
                        catch { }
                        // The earlier objects are selected back into the memory device context
                        // first. Only then are the bitmap and font handles passed to JNSCN.a, and
                        // the memory context handled last.
                        JNSCN.a(hdcDest, hdcOld);
                        JNSCN.a(hdcDest, hImage);
                        JNSCN.a(hdibitmap);
                        JNSCN.a(hImage1);
                        JNSCN.bmv(hdcDest, (IntPtr)(-1));
                        JNSCN.bms(hdcDest);
                    }
                }
                g.ReleaseHdc(dc);
            }
        }
        #endregion
        #region .:Dessin des barre du menu:.
        /// <summary>
        /// Draws a small vertical-pointing arrow as stacked horizontal lines, each 2 pixels shorter
        /// than the one before. A positive shift starts at the top and steps down, which draws a
        /// downward point; a negative shift starts at the bottom and steps up.
        /// </summary>
        public static void a(Graphics g, int width, Rectangle rect, int shift, Pen pen)
        {
            // The base length is forced odd so the rows narrow down to a single centered pixel.
            // Width 10 gives 5, and width 8 gives 4, which becomes 3. Width 0 or 1 gives -1, and
            // the loop draws nothing.
            int penWidth = width / 2;
            if (penWidth % 2 == 0)
                penWidth--;

            // For a base of 5 the arrow is 5/2+1 = 3 rows tall (5, 3, 1), and this height is used
            // to center it vertically in rect.
            int arrowHeight = (penWidth / 2) + 1;
            int y;
            if (shift > 0)
            {
                y = (rect.Top + ((rect.Height - arrowHeight) / 2));
            }
            else
            {
                y = (rect.Top + ((rect.Height - arrowHeight) / 2) + arrowHeight - 1);
            }
            int x = (rect.Left + ((rect.Width - penWidth) / 2));

            while (penWidth >= 0)
            {
                // The 1-pixel tip is drawn as a short vertical line from y-shift to y, so the
                // point joins the row before it.
                if (penWidth == 1)
                    g.DrawLine(pen, x, y - shift, x, y);
                else
                    g.DrawLine(pen, x, y, ((x + penWidth) - 1), y);
                // Moving x right by one while the length drops by two keeps every row centered on
                // the same axis.
                x++;
                penWidth -= 2;
                y += shift;
            }
        }

        /// <summary>
        /// Horizontal counterpart of the vertical arrow: stacked vertical lines that step sideways
        /// by shift. A positive shift starts at the left and points right, and a negative shift
        /// points left. Length rules are the same.
        /// </summary>
        public static void b(Graphics g, int width, Rectangle rect, int shift, Pen pen)
        {
            int penWidth = width / 2;
            if (penWidth % 2 == 0)
                penWidth--;

            int arrowWidth = (penWidth / 2) + 1;
            int y;
            int x;
            if (shift > 0)
            {
                x = (rect.Left + ((rect.Width - arrowWidth) / 2));
            }
            else
            {
                x = (rect.Left + ((rect.Width - arrowWidth) / 2) + arrowWidth - 1);
            }
            y = (rect.Top + ((rect.Height - penWidth) / 2));

            while (penWidth >= 0)
            {
                // The 1-pixel tip is drawn as a short horizontal line from x-shift to x.
                if (penWidth == 1)
                    g.DrawLine(pen, x - shift, y, x, y);
                else
                    g.DrawLine(pen, x, y, x, (y + penWidth) - 1);
                x += shift;
                penWidth -= 2;
                y++;
            }
        }
        #endregion
        #region .:Dessin texte barre du menu:.
        /// <summary>
        /// Measures where the part of text after the last occurrence of the marker from
        /// global::a.bjq lands within rect with centered alignment. If the marker is absent,
        /// LastIndexOf returns -1 and the whole text is measured.
        /// </summary>
        public static RectangleF a(Graphics g, string text, Rectangle rect, Font font)
        {
            int length = text.LastIndexOf(global::a.bjq("ᒉ"));
            CharacterRange[] characterRanges = {new CharacterRange(length + 1,
                text.Length - length - 1)};
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.SetMeasurableCharacterRanges(characterRanges);
            Region[] rgns = g.MeasureCharacterRanges(
                text, font, rect, format);
            format.Dispose();
            // Only the first region is read, since a single character range was set. All returned
            // regions are still disposed.
            RectangleF bounds = rgns[0].GetBounds(g);
            foreach (Region rgn in rgns)
                rgn.Dispose();
            return bounds;
        }

        /// <summary>
        /// Returns a rectangle minWidth wide and rect.Height/2 tall, with its top at the middle of
        /// rect minus one. For example, a rect 40 tall gives a height of 20 at rect.Top+19. It is
        /// centered unless the measured text sits below the top of rect.
        /// </summary>
        public static Rectangle
            a(Graphics g, JNST textFormatFlags, string text, Rectangle rect, Font font, int minWidth, bool pictureDisabled)
        {
            int wid = rect.Height / 2;
            // Empty text, including text that becomes empty after trimming, returns
            // Rectangle.Empty.
            if (text.Length == 0)
            {
                return Rectangle.Empty;
            }
            else if (Char.IsSeparator(text[text.Length - 1]) ||
                Char.IsPunctuation(text[text.Length - 1]))
            {
                text = text.Substring(0, text.Length - 1);
                return a(g, textFormatFlags, text, rect, font, minWidth, pictureDisabled); ;
            }
            else if (pictureDisabled)
            {
                return new Rectangle(rect.Left + ((rect.Width - minWidth) / 2),
                   rect.Top + wid - 1, minWidth, wid);
            }
            else
            {
                // The measured tail starts after the later of two markers. The second marker
                // counts only when it comes after the first one and is not the last character.
                int length = text.LastIndexOf(global::a.bjq("ᒉ"));

                int tempVar = text.LastIndexOf(global::a.bjq("ᒖ"));
                if (tempVar > length && tempVar < text.Length - 1)
                    length = tempVar;

                CharacterRange[] characterRanges = {new CharacterRange(length + 1,
                    text.Length - length - 1)};
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.SetMeasurableCharacterRanges(characterRanges);
                Region[] rgns = g.MeasureCharacterRanges(
                    text, font, rect, format);
                // fontHeight is the horizontal pull-back from the measured right edge. For an
                // 8-point font it is 8/2 = 4, or 8 - 8/4 = 6 when textFormatFlags.rh is set.
                int fontHeight = (int)(font.SizeInPoints / 2f);
                if (textFormatFlags.rh)
                    fontHeight = ((int)font.SizeInPoints) - (((int)font.SizeInPoints) / 4);
                RectangleF measureRect = rgns[0].GetBounds(g);
                format.Dispose();
                foreach (Region rgn in rgns)
                    rgn.Dispose();
                // When the measured tail begins within 5 pixels of rect's top, the rectangle is
                // centered. When it begins lower (the text wrapped), it is placed at the tail's
                // right edge minus fontHeight.
                if (measureRect.Y <= rect.Y + 5)
                {
                    return new Rectangle(rect.Left + ((rect.Width - minWidth) / 2),
                        rect.Top + wid - 1, minWidth, wid);
                }
                else
                    return new Rectangle((int)measureRect.Right - fontHeight,
                        rect.Top + wid - 1, minWidth, wid);
            }
        }
        #endregion

        #region .:Dessin de couleur ombré:.
        /// <summary>
        /// Mixes two colors, with intensity as the weight of color1 and 1-intensity as the weight
        /// of color2. If either color is Color.Empty, the other is returned unchanged. The result
        /// is always opaque, because alpha is not carried over.
        /// </summary>
        public static System.Drawing.Color
            a(Color color1, Color color2, float intensity)
        {
            if (color1 == Color.Empty)
                return color2;
            if (color2 == Color.Empty)
                return color1;
            // Example: color1 (200,100,0), color2 (0,0,100), intensity 0.25 gives R 50, G 25, B
            // 0*0.25 + 100*0.75 = 75.
            float fR = color1.R * intensity + color2.R * (1 - intensity);
            int r = (int)Math.Round(fR, 0);
            float fG = color1.G * intensity + color2.G * (1 - intensity);
            int g = (int)Math.Round(fG, 0);
            float fB = color1.B * intensity + color2.B * (1 - intensity);
            int b = (int)Math.Round(fB, 0);
            // Only the upper bound is clamped. A negative channel, which is possible when
            // intensity lies outside 0 to 1, makes Color.FromArgb throw.
            return Color.FromArgb(r > 255 ? 255 : r, g > 255 ? 255 : g,
                b > 255 ? 255 : b);
        }
        #endregion

        /// <summary>
        /// Maps the Common scheme enum to the Ribbon one by name; Default and any unlisted value
        /// become Ribbon Default.
        /// </summary>
        internal static Office2007ColorScheme a(Janus.Windows.Common.Office2007ColorScheme c)
        {
            switch (c)
            {
                case Janus.Windows.Common.Office2007ColorScheme.Black: return Janus.Windows.Ribbon.Office2007ColorScheme.Black;
                case Janus.Windows.Common.Office2007ColorScheme.Blue: return Janus.Windows.Ribbon.Office2007ColorScheme.Blue;
                case Janus.Windows.Common.Office2007ColorScheme.Custom: return Janus.Windows.Ribbon.Office2007ColorScheme.Custom;
                case Janus.Windows.Common.Office2007ColorScheme.Silver: return Janus.Windows.Ribbon.Office2007ColorScheme.Silver;
                case Janus.Windows.Common.Office2007ColorScheme.Default:
                default:
                    return Janus.Windows.Ribbon.Office2007ColorScheme.Default;
            }
        }

        /// <summary>
        /// Maps the Ribbon scheme to the Common one by name, falling back to Common Default.
        /// </summary>
        internal static Janus.Windows.Common.Office2007ColorScheme
            blw(Janus.Windows.Ribbon.Office2007ColorScheme c)
        {
            switch (c)
            {
                #region Code
                case Office2007ColorScheme.Black: return Janus.Windows.Common.Office2007ColorScheme.Black;
                case Office2007ColorScheme.Blue: return Janus.Windows.Common.Office2007ColorScheme.Blue;
                case Office2007ColorScheme.Custom: return Janus.Windows.Common.Office2007ColorScheme.Custom;
                case Office2007ColorScheme.Silver: return Janus.Windows.Common.Office2007ColorScheme.Silver;
                case Office2007ColorScheme.Default:
                default:
                    return Janus.Windows.Common.Office2007ColorScheme.Default;
                #endregion
            }
        }

        /// <summary>
        /// Places an image beside text inside textRect and returns the image's X coordinate. For
        /// Left and Right, textRect is narrowed to the measured text width and moved to match the
        /// text alignment. For any other image alignment, textRect is left alone and the image is
        /// centered.
        /// </summary>
        public static int a(Graphics g, Size imageSize, ref Rectangle textRect, int layoutWidth, HorizontalAlignment imageAlignment, string text, JNST textFormatFlags, Font font, RibbonForegroundStyle foregroundStyle)
        {
            int textWidth = 0;
            StringAlignment textAlignment = textFormatFlags.a();
            bool rightToLeft = textFormatFlags.a() == RightToLeft.Yes;
            // In right-to-left layout, Near and Far text alignment swap, and Left and Right image
            // alignment swap, so the two flip as a mirror image. Center is unchanged.
            if (rightToLeft)
            {
                if (textAlignment == StringAlignment.Far)
                    textAlignment = StringAlignment.Near;
                else if (textAlignment == StringAlignment.Near)
                    textAlignment = StringAlignment.Far;

                if (imageAlignment == HorizontalAlignment.Left)
                    imageAlignment = HorizontalAlignment.Right;
                else if (imageAlignment == HorizontalAlignment.Right)
                    imageAlignment = HorizontalAlignment.Left;
            }
            switch (imageAlignment)
            {
                case HorizontalAlignment.Left:
                    int imageLeft = textRect.Left + 2;
                    // Text width is the measured width plus one pixel; 4 pixels separate the image
                    // from the text.
                    textWidth = (int)textFormatFlags.a(g, text, foregroundStyle, font, layoutWidth, 0).Width + 1;
                    if (textAlignment == StringAlignment.Center)
                    {
                        // Centered text is centered in the space to the right of the image. For
                        // example, X=0, Width=100, a 16-pixel image and text 40 wide give X =
                        // 16+4+(100-16-40-4)/2 = 40.
                        textRect.X += imageSize.Width + 4 + (textRect.Width - imageSize.Width - textWidth - 4) / 2;
                        textRect.Width = textWidth;
                    }
                    else if (textAlignment == StringAlignment.Far)
                    {
                        // Far alignment puts the text flush against the right edge, and the image
                        // stays at the left.
                        textRect.X = textRect.Right - textWidth;
                        textRect.Width = textWidth;
                    }
                    else
                    {
                        textRect.X += imageSize.Width + 4;
                        textRect.Width = textWidth;
                    }
                    return imageLeft;
                case HorizontalAlignment.Right:
                    // The image sits 2 pixels in from the right edge, mirroring the 2-pixel inset
                    // of the Left case.
                    int imageRight = textRect.Right - imageSize.Width - 2;
                    textWidth = (int)textFormatFlags.a(g, text, foregroundStyle, font, layoutWidth, 0).Width + 1;
                    if (textAlignment == StringAlignment.Center)
                    {
                        textRect.X += (textRect.Width - textWidth - imageSize.Width - 4) / 2;
                        textRect.Width = textWidth;
                    }
                    else if (textAlignment == StringAlignment.Far)
                    {
                        // Far text ends 4 pixels before the image. Near text keeps its X and only
                        // takes the measured width.
                        textRect.X = textRect.Right - imageSize.Width - textWidth - 4;
                        textRect.Width = textWidth;
                    }
                    else
                    {
                        textRect.Width = textWidth;
                    }
                    return imageRight;
                default:
                    // For Center image alignment no text is measured, and only the image's
                    // centered X is returned.
                    return textRect.Left + (textRect.Width - imageSize.Width) / 2;
            }
        }
    }
    #endregion
}
