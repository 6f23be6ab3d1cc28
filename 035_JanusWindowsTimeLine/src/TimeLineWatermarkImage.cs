/*
 * Draws a semi-transparent watermark image on a TimeLine, can recolor it, and saves its settings
 * through the Janus XML layout interface. Initialize builds a cached _workingImage from the source
 * by making the mask color transparent and washing the image toward a chosen color. It runs again
 * when the image, wash mode, wash color, mask color or the owner's system colors change. Draw
 * paints the cached copy, or the source when there is no copy, scaled to Size, placed by
 * ImageAlign and faded by Alpha through a ColorMatrix. Setters that affect only placement or
 * opacity skip Initialize and just ask the owner to repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.TimeLine
{
    public class TimeLineWatermarkImage : IJanusXmlLayoutsSupport
    {
        /// <summary>
        /// The constructor subscribes to this control's SystemColorsChanged event, so it cannot be
        /// null there.
        /// </summary>
        private TimeLine _tmLine;
        private Image _image;
        /// <summary>
        /// Recolored copy of _image. Initialize disposes and rebuilds it on every run, and it stays
        /// null when there is no image or no recoloring applies.
        /// </summary>
        private Bitmap _workingImage;
        /// <summary>
        /// Opacity on a 0 to 255 scale; the default 0x4c (76) gives Draw an alpha factor of 76 /
        /// 255, about 0.30.
        /// </summary>
        private int _alpha = 0x4c;
        private WashMode _washMode = WashMode.System;
        private Color _washColor = Color.Empty;
        private Color _maskColor = Color.Empty;
        /// <summary>
        /// Empty means the image is drawn at its own size.
        /// </summary>
        private Size _size = Size.Empty;
        private ContentAlignment _alignment = ContentAlignment.BottomRight;

        #region Private Helpers
        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            // Each missing key falls back to the same default that Serialize and the field
            // initializers use. Initialize then rebuilds the working copy from the loaded values;
            // no repaint is requested here.
            _alpha = (int)JanusLayoutReader.GetPropertyValue(info, "alpha", typeof(int), 0x4c);
            _image = (Image)JanusLayoutReader.GetPropertyValue(info, "image", typeof(Image), null);
            _maskColor = (Color)JanusLayoutReader.GetPropertyValue(info, "maskColor", typeof(Color), Color.Empty);
            _size = (Size)JanusLayoutReader.GetPropertyValue(info, "size", typeof(Size), Size.Empty);
            _washColor = (Color)JanusLayoutReader.GetPropertyValue(info, "washColor", typeof(Color), Color.Empty);
            _washMode = (WashMode)JanusLayoutReader.GetPropertyValue(info, "washMode", typeof(WashMode), WashMode.System);
            _alignment = (ContentAlignment)JanusLayoutReader.GetPropertyValue(info, "alignment", typeof(ContentAlignment), ContentAlignment.BottomRight);
            Initialize();
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            // Each value is written only when it differs from its default, using the same tests as
            // ShouldSerialize.
            if (_alpha != 0x4c)
                info.AddValue("alpha", _alpha);
            if (_image != null)
                info.AddValue("image", _image);
            if (_alignment != ContentAlignment.BottomRight)
                info.AddValue("alignment", _alignment);
            if (ShouldSerializeMaskColor())
                info.AddValue("maskColor", _maskColor);
            if (ShouldSerializeSize())
                info.AddValue("size", _size);
            if (ShouldSerializeWashColor())
                info.AddValue("washColor", _washColor);
            if (_washMode != WashMode.System)
                info.AddValue("washMode", _washMode);
        }

        internal TimeLineWatermarkImage(TimeLine tmLine)
        {
            _tmLine = tmLine;
            // Lets a system color change refresh a System-mode wash color, which can come from
            // SystemColors.ControlDark.
            _tmLine.SystemColorsChanged += new EventHandler(tmLine_SysColorsChanged);
        }

        internal TimeLine GetOwner()
        {
            return _tmLine;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerialize()
        {
            // Returns true when any of the seven settings differs from its default, using the same
            // tests as Serialize.
            if (_alpha != 0x4c)
                return true;
            if (_image != null)
                return true;
            if (_alignment != ContentAlignment.BottomRight)
                return true;
            if (_maskColor != Color.Empty)
                return true;
            if (_size != Size.Empty)
                return true;
            if (_washColor != Color.Empty)
                return true;
            if (_washMode != WashMode.System)
                return true;

            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Reset()
        {
            // Restores each field to the default that Deserialize also uses, then asks the owner
            // to repaint.
            _alpha = 0x4c;
            _image = null;
            _alignment = ContentAlignment.BottomRight;
            _maskColor = Color.Empty;
            _size = Size.Empty;
            _washColor = Color.Empty;
            _washMode = WashMode.System;
            RefreshImage();
        }
        #endregion

        #region Properties

        [Description("Represents the System.Drawing.Image object to use as watermark."), Editor(typeof(Janus.Windows.TimeLine.Design.ImageEditor), typeof(System.Drawing.Design.UITypeEditor)), DefaultValue((string)null)]
        public Image Image
        {
            get { return _image; }
            set
            {
                if (_image != value)
                {
                    _image = value;
                    // A new image needs a new working copy before the repaint, so Initialize runs
                    // first.
                    Initialize();
                    RefreshImage();
                }
            }
        }

        [Description("Indicates the size of the image. If empty, the size of the image will be used.")]
        public Size Size
        {
            get { return _size; }
            set
            {
                if (_size != value)
                {
                    _size = value;
                    // Size affects only the drawn rectangle, not the working copy, so Initialize
                    // is skipped.
                    RefreshImage();
                }
            }
        }

        /// <summary>
        /// Size has no DefaultValue attribute; the designer finds this ShouldSerialize/Reset pair
        /// by name instead and treats Size.Empty as the default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSize()
        {
            return !_size.Equals(Size.Empty);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetSize()
        {
            Size = Size.Empty;
        }

        [Description("Indicates the alignment of the image on the control."), DefaultValue(ContentAlignment.BottomRight)]
        public ContentAlignment ImageAlign
        {
            get { return _alignment; }
            set
            {
                if (_alignment != value)
                {
                    _alignment = value;
                    RefreshImage();
                }
            }
        }

        [Description("Determines which color to use to wash the image"), DefaultValue(WashMode.System)]
        public WashMode WashMode
        {
            get { return _washMode; }
            set
            {
                // Undefined enum values are rejected before any state changes.
                if (!Enum.IsDefined(typeof(WashMode), value))
                {
                    throw new InvalidEnumArgumentException();
                }

                if (_washMode != value)
                {
                    _washMode = value;
                    Initialize();
                    RefreshImage();
                }
            }
        }

        void tmLine_SysColorsChanged(object sender, EventArgs e)
        {
            // Rebuilds the working copy so that a System wash picks up the new colors; this
            // handler requests no repaint.
            Initialize();
        }

        [Description("Indicates the alpha component that is applied when drawing the image."), DefaultValue(0x4c)]
        public int Alpha
        {
            get
            {
                return _alpha;
            }
            set
            {
                // Values outside 0 to 255 throw, which keeps the factor Draw computes by dividing
                // by 255 between 0 and 1.
                if (value < 0 || value > 0xff)
                    throw new ArgumentOutOfRangeException();
                if (_alpha != value)
                {
                    _alpha = value;
                    RefreshImage();
                }
            }
        }


        [Description("The color to apply to the image when WashMode is UseWashColor")]
        public Color WashColor
        {
            get { return _washColor; }
            set
            {
                if (_washColor != value)
                {
                    _washColor = value;
                    // A non-empty wash color produces a working copy even outside System mode, so
                    // Initialize must run before the repaint.
                    Initialize();
                    RefreshImage();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeWashColor()
        {
            return !_washColor.Equals(Color.Empty);
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetWashColor()
        {
            WashColor = Color.Empty;
        }


        [Description("The color to treat as transparent.")]
        public Color MaskColor
        {
            get { return _maskColor; }
            set
            {
                if (_maskColor != value)
                {
                    _maskColor = value;
                    Initialize();
                    RefreshImage();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMaskColor()
        {
            return !_maskColor.Equals(Color.Empty);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetMaskColor()
        {
            MaskColor = Color.Empty;
        }

        private void RefreshImage()
        {
            // Invalidate(true) asks the owner to repaint itself and its child controls.
            if (GetOwner() != null)
                GetOwner().Invalidate(true);
        }

        internal void Draw(Graphics gdi, Rectangle rect)
        {
            // Nothing is drawn without an image or at zero opacity; a paint size with zero width
            // or height also returns early.
            if ((_image == null) || (_alpha == 0))
                return;

            Size paintSize = _size;
            if (paintSize == Size.Empty)
                paintSize = _image.Size;

            if (paintSize.Width == 0 || paintSize.Height == 0)
                return;

            // Uses the masked or washed copy when Initialize produced one.
            Image image = _image;
            if (_workingImage != null)
                image = _workingImage;

            ImageAttributes ia = new ImageAttributes();
            float alpha = (float)_alpha / (float)0xff;
            // Identity matrix except for the alpha scale, so colors pass through unchanged and
            // each pixel's alpha is multiplied by alpha; with Alpha 76, a fully opaque pixel draws
            // at about 30 percent.
            float[][] matrixItems = new float[][] { 
				new float[]{1,0,0,0,0}, new float[]{0,1,0,0,0}, new float[]{0,0,1,0,0}, new float[]{0,0,0,alpha,0}, new float[]{0,0,0,0,1}};
            ColorMatrix colorMatrix = new ColorMatrix(matrixItems);
            ia.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default);
            Rectangle alignedRect = GetRectangle(rect, paintSize.Width, paintSize.Height);
            // The whole source image is stretched into the aligned rectangle, so a Size that
            // differs from the image's own size rescales it.
            gdi.DrawImage(image, alignedRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, ia);
            ia.Dispose();
            ia = null;
        }

        /// <summary>
        /// Top and left alignments keep baseRect's own edge, while bottom and right alignments sit
        /// 2 pixels inside that edge. For a 400 by 300 rect at the origin and a 100 by 50 image
        /// with BottomRight, Y is 300 - 50 - 2 = 248 and X is 400 - 100 - 2 = 298. Rectangle is a
        /// struct, so the caller's rect is not changed.
        /// </summary>
        private Rectangle GetRectangle(Rectangle baseRect, int width, int height)
        {
            switch (_alignment)
            {
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomRight:
                case ContentAlignment.BottomCenter:
                    baseRect.Y = baseRect.Bottom - height - 2;
                    break;
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.MiddleCenter:
                    // Integer division; an image taller than the rect gives a negative offset and
                    // extends above its top.
                    baseRect.Y = baseRect.Top + ((baseRect.Height - height) / 2);
                    break;
            }
            switch (_alignment)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.MiddleCenter:
                    baseRect.X += (baseRect.Width - width) / 2;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.BottomRight:
                case ContentAlignment.MiddleRight:
                    baseRect.X = baseRect.Right - width - 2;
                    break;
            }
            baseRect.Width = width;
            baseRect.Height = height;
            return baseRect;
        }

        private void Initialize()
        {
            if (_workingImage != null)
            {
                _workingImage.Dispose();
                _workingImage = null;
            }

            if (_image != null)
            {
                // A working copy is built only when some recoloring applies: a mask color, System
                // wash mode, or an explicit wash color.
                if ((!_maskColor.Equals(Color.Empty)) || (_washMode == WashMode.System) || (!_washColor.Equals(Color.Empty)))
                {
                    // new Bitmap(Image) makes a separate bitmap, so MakeTransparent and the wash
                    // change only the copy and never _image.
                    _workingImage = new Bitmap(_image);
                    if (!_maskColor.Equals(Color.Empty))
                        _workingImage.MakeTransparent(_maskColor);
                    Color washColor = _washColor;
                    if (_washMode == WashMode.System)
                    {
                        // System mode takes darkBackColor from an OfficeScheme when the control
                        // uses office style, or has themed areas and themes are available.
                        // Otherwise it uses the text color scheme's ControlDarkColor, and
                        // SystemColors.ControlDark when there is no such scheme.
                        if (_tmLine.UsesOfficeStyle() || ((_tmLine.ThemedAreas != 0) && ThemeHelper.CanUseThemes(_tmLine.GetThemedVisualStyle())))
                        {
                            OfficeScheme renderer = new OfficeScheme(_tmLine.VisualStyle, _tmLine.OfficeColorScheme, _tmLine.OfficeCustomColor);
                            washColor = renderer.darkBackColor;
                            renderer.Cleanup();
                            renderer = null;
                        }
                        else if (null != _tmLine.ColorSchemeText)
                            washColor = _tmLine.ColorSchemeText.ControlDarkColor;
                        else
                            washColor = SystemColors.ControlDark;
                    }
                    // Brightness 0x7f (127) is the point in WashImage that separates blending
                    // toward black from blending toward white.
                    if (!washColor.Equals(Color.Empty))
                        this.WashImage(_workingImage, washColor, 0x7f);
                }
            }
        }

        #region Image Processing

        /// <summary>
        /// Reads pixel x, y from locked bits. Rows are Stride bytes apart, and GDI+ stores channels
        /// in memory as B, G, R, A, hence the reversed indices. Other formats return Color.Empty.
        /// </summary>
        private unsafe Color GetPixel(BitmapData bd, int x, int y)
        {
            if (bd.PixelFormat == PixelFormat.Format32bppArgb)
            {
                byte* px = (byte*)bd.Scan0 + (y * bd.Stride) + (x * 4);
                return Color.FromArgb(px[3], px[2], px[1], px[0]);
            }
            else if (bd.PixelFormat == PixelFormat.Format24bppRgb)
            {
                byte* px = (byte*)bd.Scan0 + (y * bd.Stride) + (x * 3);
                return Color.FromArgb(px[2], px[1], px[0]);
            }
            return Color.Empty;
        }

        /// <summary>
        /// Writes channels in the same B, G, R, A byte order that GetPixel reads; formats other
        /// than these two are left untouched.
        /// </summary>
        private unsafe void SetPixel(BitmapData bd, Color color, int x, int y)
        {
            if (bd.PixelFormat == PixelFormat.Format32bppArgb)
            {
                byte* px = (byte*)bd.Scan0 + (y * bd.Stride) + (x * 4);
                *px = color.B;
                *(px + 1) = color.G;
                *(px + 2) = color.R;
                *(px + 3) = color.A;
            }
            else if (bd.PixelFormat == PixelFormat.Format24bppRgb)
            {
                byte* px = (byte*)bd.Scan0 + (y * bd.Stride) + (x * 3);
                *px = color.B;
                *(px + 1) = color.G;
                *(px + 2) = color.R;
            }
        }

        /// <summary>
        /// Maps each visible pixel onto a two-part ramp while keeping its alpha: dark pixels go
        /// from black toward the wash color, light pixels from the wash color toward white. Only
        /// 24bpp RGB and 32bpp ARGB bitmaps are handled here through locked bits and pointers;
        /// other formats go to the GetPixel/SetPixel version.
        /// </summary>
        private void WashImage(Bitmap bitmap, Color color, int brightness)
        {
            if (bitmap.PixelFormat != PixelFormat.Format24bppRgb && bitmap.PixelFormat != PixelFormat.Format32bppArgb)
            {
                WashImageNoUnchecked(bitmap, color, brightness);
                return;
            }
            BitmapData bd = null;
            try
            {
                int height = bitmap.Height;
                int width = bitmap.Width;

                bd = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, bitmap.PixelFormat);

                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        Color pixel = GetPixel(bd, x, y);
                        if (pixel.A != 0)
                        {
                            // m is the geometric mean of R, G and B, from 0 to 255; the product is
                            // at most 255^3, which fits in an int. A pixel with any zero channel
                            // gets m = 0 and becomes black.
                            int m = (int)Math.Pow(pixel.R * pixel.G * pixel.B, 1.0 / 3.0);
                            Color np = pixel;
                            if (m > brightness)
                            {
                                // Above the split point, p runs from 0 at brightness to 1 at 255,
                                // moving the pixel from the wash color toward white. For example,
                                // m = 191 with brightness 127 gives p = 64 / 128 = 0.5.
                                float p = ((float)m - brightness) / (255f - brightness);
                                np = LinearGradient(pixel.A, Color.White, color, p);
                            }
                            else
                            {
                                // At or below the split point, p = m / brightness moves the pixel
                                // from black at 0 to the wash color at brightness.
                                float p = (float)m / brightness;
                                np = LinearGradient(pixel.A, color, Color.Black, p);
                            }
                            // Unchanged pixels are not written back.
                            if (!pixel.Equals(np))
                                SetPixel(bd, np, x, y);
                        }
                    }
                }
            }
            catch { }
            finally
            {
                // UnlockBits runs whenever LockBits succeeded, even if the pixel loop threw.
                if (bd != null)
                {
                    try
                    {
                        bitmap.UnlockBits(bd);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Applies the same ramp as WashImage through Bitmap.GetPixel and SetPixel, for formats the
        /// pointer path does not handle; every pixel with nonzero alpha is written back.
        /// </summary>
        private void WashImageNoUnchecked(Bitmap bitmap, Color color, int brightness)
        {
            int height = bitmap.Height;
            int width = bitmap.Width;

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    Color pixel = bitmap.GetPixel(x, y);
                    if (pixel.A != 0)
                    {
                        int m = (int)Math.Pow(pixel.R * pixel.G * pixel.B, 1.0 / 3.0);
                        Color np;
                        if (m > brightness)
                        {
                            float p = ((float)m - brightness) / (255f - brightness);
                            np = LinearGradient(pixel.A, Color.White, color, p);
                        }
                        else
                        {
                            float p = (float)m / brightness;
                            np = LinearGradient(pixel.A, color, Color.Black, p);
                        }
                        bitmap.SetPixel(x, y, np);
                    }
                }
            }
        }

        /// <summary>
        /// c1 is weighted by p and c2 by 1 - p, and the result is truncated; the source pixel's
        /// alpha is passed in unchanged. For c1 white, c2 (0, 0, 255) and p = 0.25, the result is
        /// (63, 63, 255).
        /// </summary>
        private Color LinearGradient(int a, Color c1, Color c2, float p)
        {
            int R = (int)(c1.R * p + c2.R * (1f - p));
            int G = (int)(c1.G * p + c2.G * (1f - p));
            int B = (int)(c1.B * p + c2.B * (1f - p));
            return Color.FromArgb(a, R, G, B);
        }

        #endregion

        #endregion
    }
}
