/*
 * Stores a watermark image and its display settings for a whole explorer bar or for one group, and
 * paints it with a set transparency into an aligned rectangle. Settings that change pixel content
 * (image, mask color, wash mode, wash color) call Initialize. Initialize rebuilds a private bitmap
 * copy, with the mask color made transparent and colors remapped toward a wash color. Settings
 * that only affect placement or opacity just invalidate the owner. PaintImage draws the processed
 * bitmap when one exists, otherwise the original image, scaled to Size with Alpha applied through
 * a color matrix. Serialization writes only non-default values; reading restores the defaults and
 * rebuilds the bitmap.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Imaging;
using Janus.Windows.ExplorerBar.Design;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ExplorerBar
{
    /// <summary>
    /// Represents an image used to watermark a group or a ExplorerBar control.
    /// </summary>
    public class ExplorerBarWatermarkImage : IJanusXmlLayoutsSupport
    {
        #region Serialization Implementation

        #region IJanusXmlLayoutsSupport Members

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets if the object is a collection.
        /// </summary>
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the element name for the collection.
        /// </summary>
        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get
            {
                return null;
            }
        }


        void IJanusXmlLayoutsSupport.Deserialize( JanusLayoutReader info )
        {
            // Missing keys fall back to the same defaults the fields start with and Serialize
            // omits, so a round trip restores them.
            this.alpha = (int)JanusLayoutReader.GetPropertyValue( info, "Alpha", typeof( int ), 76 );
            this.image = (Image)JanusLayoutReader.GetPropertyValue( info, "Image", typeof( Image ), null );
            this.maskColor = (Color)JanusLayoutReader.GetPropertyValue( info, "MaskColor", typeof( Color ), Color.Empty );
            this.size = (Size)JanusLayoutReader.GetPropertyValue( info, "Size", typeof( Size ), Size.Empty );
            this.washColor = (Color)JanusLayoutReader.GetPropertyValue( info, "WashColor", typeof( Color ), Color.Empty );
            this.washMode = (WashMode)JanusLayoutReader.GetPropertyValue( info, "WashMode", typeof( WashMode ), WashMode.System );
            this.imageAlign = (ContentAlignment)JanusLayoutReader.GetPropertyValue( info, "ImageAlign", typeof( ContentAlignment ), ContentAlignment.BottomRight );
            // Because the fields were set directly, Initialize runs here to rebuild the processed
            // bitmap from the loaded values; the owner is not invalidated.
            this.Initialize();
        }

        void IJanusXmlLayoutsSupport.Serialize( JanusLayoutWriter info )
        {
            // Alpha 76 and BottomRight alignment are the defaults and are not written; the colors
            // and Size use their own ShouldSerialize checks.
            if ( this.alpha != 76 )
                info.AddValue( "Alpha", this.alpha );
            if ( this.image != null )
                info.AddValue( "Image", this.image );
            if ( this.imageAlign != ContentAlignment.BottomRight )
                info.AddValue( "ImageAlign", this.imageAlign );
            if ( this.ShouldSerializeMaskColor() )
                info.AddValue( "MaskColor", this.maskColor );
            if ( this.ShouldSerializeSize() )
                info.AddValue( "Size", this.size );
            if ( this.ShouldSerializeWashColor() )
                info.AddValue( "WashColor", this.washColor );
            if ( this.washMode != WashMode.System )
                info.AddValue( "WashMode", this.washMode );
        }

        #endregion
        #endregion

        /// <summary>
        /// Exactly one of group or explorerBar is set, depending on the constructor; GetOwner
        /// resolves the bar from either.
        /// </summary>
        private ExplorerBarGroup group;
        private ExplorerBar explorerBar;
        private Image image;
        /// <summary>
        /// Empty means PaintImage uses the image's own size.
        /// </summary>
        private Size size = Size.Empty;
        private ContentAlignment imageAlign = ContentAlignment.BottomRight;
        private WashMode washMode = WashMode.System;
        /// <summary>
        /// Opacity from 0 to 255, applied at paint time; 0 skips painting altogether.
        /// </summary>
        private int alpha = 76;
        private Color washColor = Color.Empty;
        private Color maskColor = Color.Empty;

        /// <summary>
        /// Processed copy of image built by Initialize; while it is null, PaintImage draws image
        /// itself.
        /// </summary>
        private Bitmap bitmap;

        /// <summary>
        /// Watermark for the whole bar. Initialize does work only for instances created this way,
        /// because it returns at once when explorerBar is null.
        /// </summary>
        internal ExplorerBarWatermarkImage( ExplorerBar explorer )
        {
            this.explorerBar = explorer;
        }

        /// <summary>
        /// Watermark for a single group; the bar is reached through the group whenever an owner is
        /// needed.
        /// </summary>
        internal ExplorerBarWatermarkImage( ExplorerBarGroup group )
        {
            this.group = group;
        }

        /// <summary>
        /// Gets a value that indicates if the object needs to be serialized.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldSerialize()
        {
            // True if any of the seven settings differs from its default, covering the same values
            // Serialize can write.
            if ( this.alpha != 76 )
                return true;
            if ( this.image != null )
                return true;
            if ( this.imageAlign != ContentAlignment.BottomRight )
                return true;
            if ( this.maskColor != Color.Empty )
                return true;
            if ( this.size != Size.Empty )
                return true;
            if ( this.washColor != Color.Empty )
                return true;
            if ( this.washMode != WashMode.System )
                return true;
            return false;
        }

        /// <summary>
        /// Resets the object to its default values.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public void Reset()
        {
            // Fields are assigned directly so the owner is invalidated once at the end, not once
            // per property.
            this.alpha = 76;
            this.image = null;
            this.imageAlign = ContentAlignment.BottomRight;
            this.maskColor = Color.Empty;
            this.size = Size.Empty;
            this.washColor = Color.Empty;
            this.washMode = WashMode.System;
            this.OnImageChanged();
        }

        internal ExplorerBar GetOwner()
        {
            // A bar-level watermark returns its bar, a group-level one returns the group's bar,
            // and anything else returns null.
            if ( this.explorerBar != null )
                return this.explorerBar;
            else if ( this.group != null )
                return this.group.ExplorerBar;
            else
                return null;
        }

        /// <summary>
        /// Specifies the image that is displayed on the watermark.
        /// Use <see cref="Janus.Windows.ExplorerBar.ExplorerBarWatermarkImage.ImageAlign"/> to specify the position of the image on the background of the control. 
        /// Use <see cref="Alpha"/> to specify the alpha component (transparency) of the image.
        /// To specify a color to treat as transparent use <see cref="MaskColor"/>.
        /// </summary>        
        [Editor( typeof( ImageEditor ), typeof( UITypeEditor ) )]
        [Description( "Represents the System.Drawing.Image object to use as watermark." )]
        [DefaultValue( null )]
        public Image Image
        {
            get
            {
                return this.image;
            }
            set
            {
                // The bitmap is rebuilt before the owner is invalidated, so the resulting repaint
                // already uses the new copy.
                if ( this.image != value )
                {
                    this.image = value;
                    this.Initialize();
                    this.OnImageChanged();
                }
            }
        }

        /// <summary>
        /// Indicates the size of the image. If empty, the size of the image will be used.
        /// </summary>
        [Description( "Indicates the size of the image. If empty, the size of the image will be used." )]
        public Size Size
        {
            get
            {
                return this.size;
            }
            set
            {
                // Size only affects the destination rectangle in PaintImage, so the bitmap is not
                // rebuilt.
                if ( this.size != value )
                {
                    this.size = value;
                    this.OnImageChanged();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the property value persists.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldSerializeSize()
        {
            return !this.size.Equals( Size.Empty );
        }

        /// <summary>
        /// Resets the property value to its default value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public void ResetSize()
        {
            // Goes through the setter so the owner repaints when the size actually changes.
            this.Size = Size.Empty;
        }
        
        /// <summary>
        /// Indicates the alignment of the image on the control.
        /// </summary>
        [Description( "Indicates the alignment of the image on the control." )]
        [DefaultValue( ContentAlignment.BottomRight )]
        public ContentAlignment ImageAlign
        {
            get
            {
                return this.imageAlign;
            }
            set
            {
                // Alignment is applied only at paint time, so no rebuild is needed.
                if ( this.imageAlign != value )
                {
                    this.imageAlign = value;
                    this.OnImageChanged();
                }
            }
        }

        /// <summary>
        /// Determines which color to use to wash the image
        /// </summary>
        [Description( "Determines which color to use to wash the image" )]
        [DefaultValue( WashMode.System )]
        public WashMode WashMode
        {
            get
            {
                return this.washMode;
            }
            set
            {
                // Rejects values that are not named members of WashMode before any comparison or
                // rebuild.
                if ( !System.Enum.IsDefined(typeof(WashMode), value ) )
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if ( this.washMode != value )
                {
                    this.washMode = value;
                    this.Initialize();
                    this.OnImageChanged();
                }
            }
        }

        /// <summary>
        /// Indicates the alpha component that is applied when drawing the image.
        /// </summary>
        [Description( "Indicates the alpha component that is applied when drawing the image." )]
        [DefaultValue(76)]
        public int Alpha
        {
            get
            {
                return this.alpha;
            }
            set
            {
                // Values outside 0..255 throw; 128, for example, draws at about half opacity.
                if ( value < 0 || value > 255 )
                    throw new ArgumentOutOfRangeException();
                if ( this.alpha != value )
                {
                    this.alpha = value;
                    this.OnImageChanged();
                }
            }
        }

        /// <summary>
        /// The color to apply to the image when WashMode is UseWashColor
        /// </summary>
        [Description( "The color to apply to the image when WashMode is UseWashColor" )]
        public Color WashColor
        {
            get
            {
                return this.washColor;
            }
            set
            {
                // The wash color is baked into the processed bitmap, so the bitmap is rebuilt.
                if ( this.washColor != value )
                {
                    this.washColor = value;
                    this.Initialize();
                    this.OnImageChanged();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the property value persists.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldSerializeWashColor()
        {
            return !this.washColor.Equals( Color.Empty );
        }

        /// <summary>
        /// Resets the property value to its default value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public void ResetWashColor()
        {
            this.WashColor = Color.Empty;
        }

        /// <summary>
        /// The color to treat as transparent.
        /// </summary>
        [Description( "The color to treat as transparent." )]
        public Color MaskColor
        {
            get
            {
                return this.maskColor;
            }
            set
            {
                // The mask is applied while the bitmap is built, so the bitmap is rebuilt.
                if ( this.maskColor != value )
                {
                    this.maskColor = value;
                    this.Initialize();
                    this.OnImageChanged();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the property value persists.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldSerializeMaskColor()
        {
            return !this.maskColor.Equals( Color.Empty );
        }

        /// <summary>
        /// Resets the property value to its default value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public void ResetMaskColor()
        {
            this.MaskColor = Color.Empty;
        }
        
        private void OnImageChanged()
        {
            // Invalidates the owning bar together with its child controls; with no owner, nothing
            // is repainted.
            if ( this.GetOwner() != null )
                this.GetOwner().Invalidate( true );
        }
    
        internal void PaintImage( Graphics g, Rectangle bounds )
        {
            // Nothing is drawn when there is no image or alpha is zero.
            if ( this.image == null || this.alpha == 0 )
                return;
            Size size = this.size;
            // An unset Size falls back to the image's size; a zero width or height from either
            // source draws nothing.
            if ( size == Size.Empty )
                size = image.Size;

            if ( size.Width == 0 || size.Height == 0 )
                return;

            // Prefers the processed bitmap. The source rectangle below always covers the whole of
            // the chosen image, so the image is scaled into the target size.
            Image watermarkImage = this.image;
            if ( this.bitmap != null )
                watermarkImage = this.bitmap;

            
            ColorMatrix cm;
            ImageAttributes ia = new ImageAttributes();
            // 255 * 0.3 = 76
            // values from 0 to 255
            // 255 = non transparent
            // 0 = transparent
            float a = (float)this.alpha / 255f;
            // The matrix passes red, green and blue through unchanged and multiplies each pixel's
            // alpha by a. At the default of 76, a is about 0.298, so a fully opaque pixel is drawn
            // at about 30 percent opacity.
            cm = new ColorMatrix( 
                new float[][] {
                    new float[] { 1,0,0,0,0 },
                    new float[] { 0,1,0,0,0 },
                    new float[] { 0,0,1,0,0 },
                    new float[] { 0,0,0,a,0 },
                    new float[] { 0,0,0,0,1 }
                });
            ia.SetColorMatrix( cm, ColorMatrixFlag.Default );
            
            // Places a rectangle of the target size inside bounds according to ImageAlign.
            Rectangle destination = this.GetDrawingRectangle( bounds, size.Width, size.Height );
            g.DrawImage( watermarkImage, destination, 0, 0, watermarkImage.Width, watermarkImage.Height, 
                GraphicsUnit.Pixel, ia );
            
            // The attributes are disposed after each draw, and a new set is built on every paint.
            ia.Dispose();
            ia = null;                                              
        }

        /// <summary>
        /// Computes where an image of the given width and height sits inside bounds. Top alignments
        /// keep bounds.Y, and Left alignments keep bounds.X. Bottom and right alignments leave a
        /// 2-pixel margin. With bounds (0, 0, 200, 100) and a 48 by 48 image, BottomRight gives
        /// (150, 50, 48, 48) and MiddleCenter gives (76, 26, 48, 48).
        /// </summary>
        private Rectangle GetDrawingRectangle( Rectangle bounds, int width, int height )
        {
            // Calculation with height
            switch ( this.imageAlign )
            {
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    bounds.Y = bounds.Bottom - height - 2;
                    break;
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    // Integer division truncates the centring offset toward zero. An image taller
                    // than bounds gets a negative offset and overhangs both edges.
                    bounds.Y = bounds.Top + ( bounds.Height - height ) / 2;
                    break;
            }

            // Calculation with width
            switch ( this.imageAlign )
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    bounds.X += (bounds.Width - width ) /2 ;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    bounds.X = bounds.Right - width - 2;
                    break;
            }         
            // The result always has the requested size; nothing here clips it to bounds.
            bounds.Width = width;
            bounds.Height = height;      
            return bounds;
        }

        internal void Initialize()
        {
            // Returns without changes in design mode or without a direct bar reference, which
            // leaves any existing bitmap in place.
            if ( this.explorerBar == null || this.explorerBar.IsDesignMode )
                return;
            // Any previous processed copy is disposed first, so with no image the bitmap ends up
            // null.
            if ( this.bitmap != null )
            {
                this.bitmap.Dispose();
                this.bitmap = null;
            }
            if ( this.image != null )
            {
                // A copy is made only when there is something to change: a mask color, System wash
                // mode, or an explicit wash color.
                if ( this.maskColor != Color.Empty || this.washMode == WashMode.System ||
                    this.washColor != Color.Empty )
                {
                    this.bitmap = new Bitmap( this.image );
                    // Masking runs before washing, so the colour pass skips the pixels it made
                    // fully transparent, since that pass ignores alpha 0.
                    if ( this.maskColor != Color.Empty )
                        this.bitmap.MakeTransparent( this.maskColor );
                    Color washColor = this.washColor;
                    // In System mode, any explicit WashColor is replaced. The theme's window text
                    // color is used when theming is enabled and available; otherwise the color
                    // scheme's ControlDark color is used, or the system ControlDark color when
                    // there is no scheme.
                    if ( WashMode == WashMode.System )
                    {
                        if ( this.GetOwner() != null && this.GetOwner().ThemedAreas != ThemedArea.None && VisualTheme.IsWindowsThemingAvailable(false) )
                        {
                            using ( VisualTheme theme = new VisualTheme() )
                                washColor = theme.WindowText;
                        }
                        else
                        {
                            if ( explorerBar.GetManagerColorScheme() != null )
                                washColor = explorerBar.GetManagerColorScheme().ControlDarkColor;
                            else
                                washColor = SystemColors.ControlDark;
                        }
                    }
                    // An empty wash color, possible outside System mode, leaves the copy masked
                    // but not recolored.
                    if ( washColor != Color.Empty )
                    {
                        // A threshold of 127 splits luminosity into a light half, blended between
                        // white and the wash color, and a dark half, blended between the wash
                        // color and black.
                        this.ExpressChange( this.bitmap, washColor, 127 );
                    }
                }
            }
        }

        #region Color Transformations
        /// <summary>
        /// Reads a pixel straight from locked bits. Rows are Stride bytes apart, and each pixel
        /// takes 4 or 3 bytes stored in blue, green, red and then alpha order. 24-bit pixels come
        /// back fully opaque, and any other format returns Color.Empty.
        /// </summary>
        private unsafe Color GetPixel( BitmapData bitmapData, int x, int y )
        {
            switch ( bitmapData.PixelFormat )
            {
                case PixelFormat.Format32bppArgb:
                    {
                        byte* row = (byte*)bitmapData.Scan0 + ( y * bitmapData.Stride ) + ( x * 4 );
                        return Color.FromArgb( (int)row[3], (int)row[2], (int)row[1], (int)row[0] );
                    }
                case PixelFormat.Format24bppRgb:
                    {
                        byte* row = (byte*)bitmapData.Scan0 + ( y * bitmapData.Stride ) + ( x * 3 );
                        return Color.FromArgb( (int)row[2], (int)row[1], (int)row[0] );
                    }
            }
            return Color.Empty;
        }

        /// <summary>
        /// Writes a pixel using the same byte layout as GetPixel. For 24-bit pixels the alpha is
        /// dropped, and other formats are left untouched.
        /// </summary>
        private unsafe void SetPixel( BitmapData bitmapData, Color color, int x, int y )
        {
            switch ( bitmapData.PixelFormat )
            {
                case PixelFormat.Format32bppArgb:
                    {
                        byte* row = (byte*)bitmapData.Scan0 + ( y * bitmapData.Stride ) + ( x * 4 );
                        row[0] = (byte)color.B;
                        row[1] = (byte)color.G;
                        row[2] = (byte)color.R;
                        row[3] = (byte)color.A;
                    }
                    break;
                case PixelFormat.Format24bppRgb:
                    {
                        byte* row = (byte*)bitmapData.Scan0 + ( y * bitmapData.Stride ) + ( x * 3 );
                        row[0] = (byte)color.B;
                        row[1] = (byte)color.G;
                        row[2] = (byte)color.R;
                    }
                    break;
            }           
        }

        /// <summary>
        /// Remaps every non-transparent pixel toward expressColor in place. Formats other than
        /// 24-bit RGB and 32-bit ARGB go through the slower per-pixel path in ExpressBitmap.
        /// </summary>
        private unsafe void ExpressChange( Bitmap bitmap, Color expressColor, int threshold )
        {
            if ( bitmap.PixelFormat != PixelFormat.Format24bppRgb && bitmap.PixelFormat != PixelFormat.Format32bppArgb )
            {
                ExpressBitmap( bitmap, expressColor, threshold );
                return;
            }
            BitmapData bitmapData = null;
            try
            {
                int height = bitmap.Height;
                int width = bitmap.Width;
                // Locks the whole bitmap read-write in its own format, so GetPixel and SetPixel
                // see the byte layouts they expect.
                bitmapData = bitmap.LockBits( new Rectangle( 0, 0, bitmap.Width, bitmap.Height ), ImageLockMode.ReadWrite, bitmap.PixelFormat );
                for ( int row = 0; row < height; row++ )
                {
                    for ( int column = 0; column < width; column++ )
                    {
                        Color pixel = GetPixel( bitmapData, column, row );
                        if ( pixel.A != 0 )
                        {
                            // Luminosity is the cube root of R times G times B, giving a value
                            // from 0 to 255; even 255 cubed fits in an int. Any zero channel gives
                            // 0.
                            int luminosity = (int)Math.Pow( (double)( pixel.R * pixel.G * pixel.B ), 0.3333333333333333 );
                            Color transformedColor = pixel;
                            if ( luminosity > threshold )
                            {
                                // For light pixels with a threshold of 127, a luminosity of about
                                // 200 gives a percent of about 0.57, mixing 57 percent white with
                                // 43 percent wash color; 255 gives pure white.
                                float percent = (float)( luminosity - threshold ) / (float)( 255 - threshold );
                                transformedColor = MixColors( pixel.A, Color.White, expressColor, percent );
                            }
                            else
                            {
                                // For dark pixels, a luminosity of 50 gives a percent of about
                                // 0.39, mixing 39 percent wash color with 61 percent black; 0
                                // gives black.
                                float percent = (float)luminosity / (float)threshold;
                                transformedColor = MixColors( pixel.A, expressColor, Color.Black, percent );
                            }
                            // Only pixels that changed are written back, and MixColors keeps each
                            // pixel's original alpha.
                            if ( !pixel.Equals( transformedColor ) )
                            {
                                SetPixel( bitmapData, transformedColor, column, row );
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // The bits are unlocked whenever they were locked; exceptions from the pass or
                // from unlocking are swallowed.
                if ( bitmapData != null )
                    try { bitmap.UnlockBits( bitmapData ); } catch {};
            }
        }

        /// <summary>
        /// Applies the same transform as ExpressChange through Bitmap.GetPixel and SetPixel, for
        /// pixel formats the direct path cannot read; every non-transparent pixel is written.
        /// </summary>
        private void ExpressBitmap( Bitmap bitmap, Color expressColor, int threshold )
        {
            int height = bitmap.Height;
            int width = bitmap.Width;
            for ( int row = 0; row < height; row++ )
                for ( int column = 0; column < width; column++ )
                {
                    Color pixel = bitmap.GetPixel( column, row );
                    if ( pixel.A != 0 )
                    {
                        int luminosity = (int)Math.Pow( (double)( pixel.R * pixel.G * pixel.B ), 0.3333333333333333 );
                        Color transformedColor;
                        if ( luminosity > threshold )
                        {
                            float percent = (float)( luminosity - threshold ) / (float)( 255 - threshold );
                            transformedColor = MixColors( pixel.A, Color.White, expressColor, percent );
                        }
                        else
                        {
                            float percent = (float)luminosity / (float)threshold;
                            transformedColor = MixColors( pixel.A, expressColor, Color.Black, percent );
                        }
                        bitmap.SetPixel( column, row, transformedColor );
                    }
                }
        }

        /// <summary>
        /// Linear blend: a percent of 1 gives color1 and 0 gives color2, with each channel
        /// truncated to an int. The callers keep percent between 0 and 1, so channels stay within
        /// 0..255. Alpha comes from the argument, not from either color.
        /// </summary>
        private Color MixColors( int alpha, Color color1, Color color2, float percent )
        {
            int red = (int)( color1.R * percent + color2.R * ( 1 - percent ) );
            int green = (int)( color1.G * percent + color2.G * ( 1 - percent ) );
            int blue = (int)( color1.B * percent + color2.B * ( 1 - percent ) );
            return Color.FromArgb( alpha, red, green, blue );
        }
        #endregion
    }
}
