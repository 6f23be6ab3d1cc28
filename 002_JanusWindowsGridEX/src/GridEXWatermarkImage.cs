/*
 * Paints a semi-transparent watermark image over a GridEX client area, with optional recoloring.
 * Property setters and Deserialize store the settings, and those that change pixels (image, wash
 * mode, wash color, mask color) rebuild a cached working bitmap through Initialize; size,
 * alignment and alpha are only applied at draw time. Draw uses the cached bitmap when there is
 * one, scales its alpha channel with a color matrix and places it with GetImageBounds. While a
 * grid is attached, its SystemColorsChanged event also triggers a rebuild, and each setter that
 * changes a value ends by invalidating the grid so it repaints.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing.Design;
using System.Drawing.Imaging;

using Janus.Windows.Common.Layouts;
using Janus.Windows.Common;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.Design;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// The expandable converter lets a property grid expand this object and edit its settings in
	/// place.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class GridEXWatermarkImage : IJanusXmlLayoutsSupport, IJanusWatermarkImage {
        /// <summary>
        /// Null when constructed without a grid or after DetachGridEX; in that case changes are
        /// only stored and no repaint is requested.
        /// </summary>
        internal GridEX gridEX = null;

        private Image image = null;
        /// <summary>
        /// Size.Empty means the image is drawn at its own size.
        /// </summary>
        private Size size = Size.Empty;
        private ContentAlignment imageAlign = ContentAlignment.BottomRight;
        /// <summary>
        /// With the System default, any watermark that has an image gets a recolored working
        /// bitmap.
        /// </summary>
        private WashMode washMode = WashMode.System;
        /// <summary>
        /// Opacity from 0 to 255 applied in Draw; 76 is also the default that Serialize omits and
        /// Deserialize falls back to.
        /// </summary>
        private int alpha = 76;
        private Color washColor = Color.Empty;
        private Color maskColor = Color.Empty;
        /// <summary>
        /// Recolored copy of image, owned and disposed by this class; null when no recoloring
        /// applies or there is no image.
        /// </summary>
        private Bitmap workingImage = null;

        string IJanusXmlLayoutsSupport.Identifier { get { return null; } }

        bool IJanusXmlLayoutsSupport.IsCollection { get { return false; } }

        string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

        /// <summary>
        /// Missing entries fall back to the same defaults the fields start with. Initialize runs
        /// last so the working bitmap reflects all restored values at once. No repaint is requested
        /// here.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info) {
            this.alpha = (int) 
                JanusLayoutReader.GetPropertyValue(info, "Alpha", typeof(int), 76);

            this.image = (Image)
                JanusLayoutReader.GetPropertyValue(info, "Image", typeof(Image), null);
            
            this.maskColor = (Color)
                JanusLayoutReader.GetPropertyValue(info, "MaskColor", typeof(Color), Color.Empty);

            this.size = (Size)
                JanusLayoutReader.GetPropertyValue(info, "Size", typeof(Size), Size.Empty);

            this.washColor = (Color)
                JanusLayoutReader.GetPropertyValue(info, "WashColor", typeof(Color), Color.Empty);

            this.washMode = (WashMode)
                JanusLayoutReader.GetPropertyValue(info, "WashMode", typeof(WashMode), WashMode.System);

            this.imageAlign = (ContentAlignment)
                JanusLayoutReader.GetPropertyValue(info, "ImageAlign", typeof(ContentAlignment), ContentAlignment.BottomRight);

            this.Initialize();
        }

        /// <summary>
        /// Only values that differ from their defaults are written, so Deserialize restores the
        /// same state from the defaults it uses.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info) {
            if (this.alpha != 76)
                info.AddValue("Alpha", this.alpha);

            if (this.image != null)
                info.AddValue("Image", this.image);

            if (this.imageAlign != ContentAlignment.BottomRight)
                info.AddValue("ImageAlign", this.imageAlign);
            
            if (this.ShouldSerializeMaskColor())
                info.AddValue("MaskColor", this.maskColor);

            if (this.ShouldSerializeSize())
                info.AddValue("Size", this.size);

            if (this.ShouldSerializeWashColor())
                info.AddValue("WashColor", this.washColor);

            if (this.washMode != WashMode.System)
                info.AddValue("WashMode", this.washMode);
        }
		/// <summary>
		/// Subscribing ties the wash color to the system theme; DetachGridEX must undo this so the
		/// grid stops calling into this object.
		/// </summary>
		internal GridEXWatermarkImage(GridEX grid) {
			this.gridEX = grid;
            if (this.gridEX != null) this.gridEX.SystemColorsChanged += new EventHandler(this.OnSystemColorsChanged);
		}

        /// <summary>
        /// Removing with a new delegate works because delegates compare equal by target and method.
        /// </summary>
        internal void DetachGridEX() {
            if (this.gridEX != null) {
                this.gridEX.SystemColorsChanged -= new EventHandler(this.OnSystemColorsChanged);
                this.gridEX = null;
            }
        }

        /// <summary>
        /// System wash colors come from the grid's theme, so the working bitmap has to be rebuilt
        /// when system colors change.
        /// </summary>
        private void OnSystemColorsChanged(object sender, EventArgs e) {
            this.Initialize();
        }

        /// <summary>
        /// Indicates the System.Drawing.Image object to use as watermark.
        /// </summary>
        [Description("The System.Drawing.Image object to use as watermark.")]
        [DefaultValue(null)]
        [Editor(typeof(ImageEditor), typeof(UITypeEditor))]
        public Image Image {
            get { return this.image;  }
            set { 
                // The check is by reference, so assigning the same instance again skips the
                // rebuild.
                if (this.image != value ) {
                    this.image = value;
                    // Initialize runs before the invalidate so the repaint already uses the new
                    // working bitmap.
                    this.Initialize();
                    this.OnValueChanged();
                }
            }
        }

        /// <summary>
        /// Indicates the size of the image.
        /// </summary>
        [Description("Indicates the size of the image.")]
        public Size Size {
            get { return this.size; }
            // Size only affects the destination rectangle in Draw, so no rebuild is needed.
            set {
                if (this.size != value) {
                    this.size = value;
                    this.OnValueChanged();
                }
            }
        }

        /// <summary>
        /// Size has no DefaultValue attribute, so this designer pattern method, also used by
        /// Serialize, reports whether it differs from Size.Empty.
        /// </summary>
        public bool ShouldSerializeSize() {
            return !this.size.Equals(Size.Empty);
        }

        /// <summary>
        /// Goes through the setter so the grid repaints.
        /// </summary>
        public void ResetSize() {
            this.Size = Size.Empty;
        }

        /// <summary>
        /// Indicates the alignment of the image on the control.
        /// </summary>
        [Description("Indicates the alignment of the image on the control.")]
        [DefaultValue(ContentAlignment.BottomRight)]
        public ContentAlignment ImageAlign {
           get { return this.imageAlign; }
            set {
               if (this.imageAlign != value) {
                   this.imageAlign = value;
                   this.OnValueChanged();
               }
            }
        }

        /// <summary>
        /// Determines which color to use to wash the image
        /// </summary>
        [Description("Determines which color to use to wash the image")]
        [DefaultValue(WashMode.System)]
        public WashMode WashMode {
            get { return this.washMode; }
            set {
                // Enum.IsDefined rejects numeric casts outside the declared WashMode values before
                // any state changes.
                if (!Enum.IsDefined(typeof(WashMode), value)) {
                    throw new InvalidEnumArgumentException();
                }
                if (this.washMode != value) {
                    this.washMode = value;
                    this.Initialize();
                    this.OnValueChanged();
                }
            }
        }

        /// <summary>
        /// Indicates the alpha component that is applied when drawing the image.
        /// </summary>
        [Description("Indicates the alpha component that is applied when drawing the image.")]
        [DefaultValue(76)]
        public int Alpha {
            get { return this.alpha; }
            set {
                // Both ends are inclusive; 0 is accepted, but Draw then paints nothing.
                if (value < 0 || value > 255)
                    throw new ArgumentOutOfRangeException();
                if (this.alpha != value) {
                    this.alpha = value;
                    this.OnValueChanged();
                }
            }
        }
        
        /// <summary>
        /// Indicates the color to apply to the image when WashMode is UseWashColor
        /// </summary>
        [Description("Indicates the color to apply to the image when WashMode is UseWashColor")]
        public Color WashColor {
            get { return this.washColor; }
            set {
                if (this.washColor != value) {
                    this.washColor = value;
                    this.Initialize();
                    this.OnValueChanged();
                }
            }
        }

        public bool ShouldSerializeWashColor() {
            return !this.washColor.Equals(Color.Empty);
        }

        /// <summary>
        /// Goes through the setter, so the working bitmap is rebuilt and the grid repaints.
        /// </summary>
        public void ResetWashColor() {
            this.WashColor = Color.Empty;
        }

        /// <summary>
        /// Indicates the color to treat as transparent.
        /// </summary>
        [Description("Indicates the color to treat as transparent.")]
        public Color MaskColor {
            get { return this.maskColor; }
            set {
                if (this.maskColor != value) {
                    this.maskColor = value;
                    this.Initialize();
                    this.OnValueChanged();
                }
            }
        }

        public bool ShouldSerializeMaskColor() {
            return !this.maskColor.Equals(Color.Empty);
        }

        public void ResetMaskColor() {
            this.MaskColor = Color.Empty;
        }

        /// <summary>
        /// Invalidate only queues a repaint of the grid.
        /// </summary>
        private void OnValueChanged() {
            if (this.gridEX != null) this.gridEX.Invalidate();
        }

        internal void Draw(Graphics graphics, Rectangle clientRectangle) {
            // Nothing is painted when there is no image or the result would be fully transparent.
            if (this.image == null || this.alpha == 0)
                return;

            // Example: Size 64x64 on a 128x128 image draws it scaled to 64x64; Size.Empty draws it
            // at 128x128.
            Size imageSize = this.size;
            if (imageSize == Size.Empty) {
                imageSize = this.image.Size;
            }

            // A zero dimension, whether from Size or from the image, would give an empty
            // destination, so drawing stops.
            if (imageSize.Width == 0 || imageSize.Height == 0)
                return;

            Image image = this.image;
            // The working bitmap is a same-sized copy of image, so the full-image source rectangle
            // below fits either one.
            if (this.workingImage != null) image = this.workingImage;
            // Create an ImageAttributes object to apply alpha
            ImageAttributes imageAttrib = new ImageAttributes();
            // Example: alpha 76 gives 76/255 ≈ 0.298, so a fully opaque pixel is painted at about
            // 30% opacity.
            float alpha = (this.alpha / (float) 255);
            // Identity matrix except the fourth diagonal entry, which multiplies only the alpha
            // channel and leaves red, green and blue untouched.
            float[][] matrix = new float[][] { 
                new float[] { 1, 0, 0, 0, 0 }, 
                new float[] { 0, 1, 0, 0, 0 }, 
                new float[] { 0, 0, 1, 0, 0 }, 
                new float[] { 0, 0, 0, alpha, 0 }, 
                new float[] { 0, 0, 0, 0, 1 } }; 
            ColorMatrix colorMatrix = new ColorMatrix(matrix);
            imageAttrib.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default);
            
            // The destination uses the requested size while the source covers the whole image, so
            // DrawImage scales to fit.
            Rectangle rectangle = this.GetImageBounds(clientRectangle, imageSize.Width, imageSize.Height);
            graphics.DrawImage(image, 
                rectangle, 
                0, 
                0, 
                image.Width, 
                image.Height, 
                GraphicsUnit.Pixel, imageAttrib);
            // ImageAttributes wraps a GDI+ object, so it is disposed after every draw.
            imageAttrib.Dispose();
            imageAttrib = null;
        }

        /// <summary>
        /// Rectangle is a struct, so the caller's rectangle is not changed. Example: client
        /// 0,0,400,300 with a 100x50 image and BottomRight returns 298,248,100,50.
        /// </summary>
        private Rectangle GetImageBounds(Rectangle clientRectangle, int imageWidth, int imageHeight) {
            ContentAlignment contentAlignment = this.imageAlign;
            switch (contentAlignment) {
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    // Leaves a 2-pixel margin above the bottom edge; top alignments keep the
                    // client rectangle's Y.
                    clientRectangle.Y = clientRectangle.Bottom - imageHeight - 2;
                    break;
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    // Example: client height 300 and image height 50 give Y = Top + 125; an image
                    // taller than the client starts above Top.
                    clientRectangle.Y = clientRectangle.Top + (clientRectangle.Height - imageHeight) / 2;
                    break;
            }
            contentAlignment = this.imageAlign;
            // Relies on ContentAlignment's power-of-two values: this branch covers the top row
            // plus MiddleLeft and MiddleCenter, the other covers MiddleRight and the bottom row.
            // Left alignments match no case and keep X.
            if (contentAlignment <= ContentAlignment.MiddleCenter) {
                switch (contentAlignment) {
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                        clientRectangle.X += (clientRectangle.Width - imageWidth) / 2;
                        break;
                    case ContentAlignment.TopRight:
                        // Example: a client 400 wide at X 0 with a 100-wide image gives X = 298,
                        // the same 2-pixel margin used vertically.
                        clientRectangle.X = clientRectangle.Right - imageWidth - 2;
                        break;
                }
            } else {
                switch (contentAlignment) {
                    case ContentAlignment.BottomCenter:
                        clientRectangle.X += (clientRectangle.Width - imageWidth) / 2;
                        break;
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        clientRectangle.X = clientRectangle.Right - imageWidth - 2;
                        break;
                }
            }
            // Only position was adjusted above; the size is always the image size passed in.
            clientRectangle.Width = imageWidth;
            clientRectangle.Height = imageHeight;
            return clientRectangle;
        }

        /// <summary>
        /// Disposes any previous working bitmap first, so at most one is held and stale colors
        /// never survive a settings change.
        /// </summary>
        private void Initialize() {
            // dispose WorkingImage if exists.
            if (this.workingImage != null) {
                this.workingImage.Dispose();
                this.workingImage = null;
            }

            // With no image, workingImage stays null and Draw returns early anyway.
            if (this.image != null) {
                // Initialize WorkingImage if MaskColor specified, or 
                // WashMode different than None, or WashColor specified.
                // In this case, these properties will be honored by 
                // replacing image color.
                if (this.maskColor != Color.Empty || this.washMode == WashMode.System || this.washColor != Color.Empty) {
                    // A copy is made so the original stays untouched and later changes can rebuild
                    // from it. When none of the conditions hold, Draw uses image unchanged.
                    this.workingImage = new Bitmap(this.image);

                    // Mask Color.
                    if (this.maskColor != Color.Empty)
                        this.workingImage.MakeTransparent(this.maskColor);
                    else
                        this.workingImage.MakeTransparent(Color.Transparent);

                    // Wash mode.
                    Color washColor = this.washColor;
                    // System mode ignores WashColor and uses the grid card style's selected card
                    // caption color, or ControlDark when there is no color table. Other modes use
                    // WashColor and skip washing when it is empty.
                    if (this.washMode == WashMode.System) {
                        ThemeColors colors = this.gridEX.ControlStyle.GetStyle(GridStyleArea.Cards).ColorTable;
                        if (colors != null) {
                            washColor = colors.GetColor(GridColors.SelectedCardCaption);
                        } else {
                            washColor = SystemColors.ControlDark;
                        }
                    }

                    // A threshold of 127 splits pixels into lighter and darker halves in
                    // WashBitmap.
                    if (washColor != Color.Empty)
                        this.WashBitmap(this.workingImage, washColor, 127);
                }
            }
        }

        /// <summary>
        /// Uses GetPixel and SetPixel on each pixel, so cost grows with width times height and is
        /// paid on every rebuild.
        /// </summary>
        private void WashBitmap(Bitmap bitmap, Color color, int threshold) {
            int height = bitmap.Height;
            int width = bitmap.Width;

            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++) {
                    Color pixelColor = bitmap.GetPixel(x, y);

                    // only wash non-transparent pixels
                    if (pixelColor.A != 0) {
                        // Geometric mean of the channels. Example: R=G=B=200 gives a product of
                        // 8,000,000 and a cube root of about 200. Any zero channel gives 0. The
                        // largest product, 16,581,375, fits in an int.
                        int pixelGrayValue = (int)Math.Pow((pixelColor.R * pixelColor.G * pixelColor.B), 1 / 3.0);
                        Color newWashedColor;
                        // Lighter pixels blend from the wash color toward white: gray 200 gives
                        // weight 73/128 ≈ 0.57 white. Darker pixels blend from black toward the
                        // wash color: gray 64 gives 64/127 ≈ 0.5. Gray 127 maps exactly to the
                        // wash color, 0 to black and 255 to white.
                        if (pixelGrayValue > threshold) {
                            // pixelColor.GB antialiasing weight
                            float antiweight = ((float)(pixelGrayValue - threshold) / (float)(255 - threshold));

                            // interpolate in between from target color to brightened
                            newWashedColor = GetInterpolatedColor(pixelColor.A, Color.White, color, antiweight);
                        } else {
                            // pixelColor.brightness antialiasing weight
                            float antiweight = ((float)pixelGrayValue / (float)threshold);

                            // interpolate in between from target color to midnight
                            newWashedColor = GetInterpolatedColor(pixelColor.A, color, Color.Black, antiweight);
                        }
                        // The pixel's original alpha is kept, so transparency from MakeTransparent
                        // survives washing.
                        bitmap.SetPixel(x, y, newWashedColor);
                    }
                }
            }
        }

        /// <summary>
        /// weight is the share taken from first. With the 0..1 weights WashBitmap passes, each
        /// channel stays within 0..255, and the int cast truncates.
        /// </summary>
        private Color GetInterpolatedColor(int alpha, Color first, Color second, float weight) {
            int r = (int)((first.R * weight) + (second.R * (1 - weight)));
            int g = (int)((first.G * weight) + (second.G * (1 - weight)));
            int b = (int)((first.B * weight) + (second.B * (1 - weight)));
            return Color.FromArgb(alpha, r, g, b);
        }
	}
}
