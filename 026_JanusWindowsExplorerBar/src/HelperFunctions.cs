/*
 * Static helpers for painting and handling values in the explorer bar: color blending, conversion
 * between two Office2007ColorScheme enums, icon drawing with a disabled look, header outlines with
 * cut corners, beveled borders, gradient and alpha brushes, and null-aware comparison. DrawIcon
 * relies on ExtractBitmap when the icon must look disabled. DrawButtonFrame relies on the
 * color-based DrawBorder, and both style-driven DrawBorder overloads hand flat borders to the
 * pen-based one. Each border method returns the rectangle shrunk past the pixels it painted, so
 * callers can fill the inside next. The class has no fields, so calls share no state.
 */
namespace Janus.Windows.ExplorerBar
{
    using System;
	using System.Collections;
	using System.Globalization;
	using System.Runtime.InteropServices;
	using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Drawing2D;
    using System.Security;
    using System.Security.Permissions;
    using System.Runtime.Serialization;
    using System.Windows.Forms;
    using Janus.Windows.Common;
    
   
	
	internal class HelperFunctions
	{
        /// <summary>
        /// Mixes two colors by an integer percentage in which alpha is the share of secondColor,
        /// capped at 100. For example, red 200 mixed with red 100 at alpha 25 gives 200*75/100 +
        /// 100*25/100 = 150 + 25 = 175. Integer division drops the fraction of each term
        /// separately, and the result is always opaque because no alpha is passed to FromArgb.
        /// </summary>
        internal static Color BlendColors(Color firstColor, Color secondColor, int alpha)
        {
            if (alpha > 100)
                alpha = 100;

            int red = firstColor.R * (100 - alpha) / 100 + secondColor.R * alpha / 100;
            int green = firstColor.G * (100 - alpha) / 100 + secondColor.G * alpha / 100;
            int blue = firstColor.B * (100 - alpha) / 100 + secondColor.B * alpha / 100;

            // These caps keep Color.FromArgb from rejecting a channel above 255.
            if (red > 255) red = 255;
            if (green > 255) green = 255;
            if (blue > 255) blue = 255;

            return Color.FromArgb(red, green, blue);
        }
        /// <summary>
        /// Maps the Common enum to this assembly's Office2007ColorScheme member of the same name;
        /// any value not listed here, Default included, becomes Default.
        /// </summary>
        internal static Office2007ColorScheme ConvertColorScheme(Janus.Windows.Common.Office2007ColorScheme value)
        {
            Office2007ColorScheme color;
            switch (value)
            {
                case Janus.Windows.Common.Office2007ColorScheme.Black:
                    color = Office2007ColorScheme.Black;
                    break;
                case Janus.Windows.Common.Office2007ColorScheme.Blue:
                    color = Office2007ColorScheme.Blue;
                    break;
                case Janus.Windows.Common.Office2007ColorScheme.Custom:
                    color = Office2007ColorScheme.Custom;
                    break;
                case Janus.Windows.Common.Office2007ColorScheme.Silver:
                    color = Office2007ColorScheme.Silver;
                    break;
                default:
                    color = Office2007ColorScheme.Default;
                    break;
            }
            return color;
        }
        /// <summary>
        /// Reverse of the overload above, from this assembly's enum to the Common one, with
        /// unlisted values again falling to Default.
        /// </summary>
        internal static Janus.Windows.Common.Office2007ColorScheme ConvertColorScheme(Office2007ColorScheme value)
        {
            Janus.Windows.Common.Office2007ColorScheme color;
            switch (value)
            {
                case Office2007ColorScheme.Black:
                    color = Janus.Windows.Common.Office2007ColorScheme.Black;
                    break;
                case Office2007ColorScheme.Blue:
                    color = Janus.Windows.Common.Office2007ColorScheme.Blue;
                    break;
                case Office2007ColorScheme.Custom:
                    color = Janus.Windows.Common.Office2007ColorScheme.Custom;
                    break;
                case Office2007ColorScheme.Silver:
                    color = Janus.Windows.Common.Office2007ColorScheme.Silver;
                    break;
                default:
                    color = Janus.Windows.Common.Office2007ColorScheme.Default;
                    break;
            }
            return color;
        }	
		/// <summary>
		/// Asserts UI permission for all windows, so a code-access security demand raised inside
		/// Focus is satisfied at this frame instead of walking up through the callers.
		/// </summary>
		internal static void FocusControl(Control c)
		{
            UIPermission p = new UIPermission(UIPermissionWindow.AllWindows);
            p.Assert();
            try
            {
                c.Focus();
            }
            finally
            {
                // Reverting in finally ends the assertion whether Focus returns or throws.
                UIPermission.RevertAssert();
            }

		}		
        /// <summary>
        /// Extracts a bitmap from the icon, keeping its alpha channel when it has one.
        /// </summary>
        /// <param name="icon">Icon from where to extract the bitmaps.</param>
        /// <returns>Returns the extracted Bitmap.</returns>
        private static Bitmap ExtractBitmap(Icon icon)
        {
            // The native icon calls below need unmanaged-code permission; the finally block
            // reverts this assertion on every exit path.
            SecurityPermission p = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
            p.Assert();
            try
            {

                UxThemeNativeMethods.ICONINFO iconInfo;
                iconInfo = new UxThemeNativeMethods.ICONINFO();
                // GetIconInfo hands back a color bitmap and a mask bitmap as GDI handles; both are
                // released with DeleteObject once the managed Bitmap has been built from the color
                // handle.
                UxThemeNativeMethods.GetIconInfo(icon.Handle, out iconInfo);
                Bitmap bmp = Bitmap.FromHbitmap(iconInfo.ColorBitmap);
                UxThemeNativeMethods.DeleteObject(iconInfo.ColorBitmap);
                UxThemeNativeMethods.DeleteObject(iconInfo.MaskBitmap);

                // If not 32bpp, we're done:
                if (Image.GetPixelFormatSize(bmp.PixelFormat) < 32)
                {
                    // With fewer than 32 bits per pixel there is no alpha byte to keep, so this
                    // bitmap is dropped and Icon.ToBitmap supplies the result.
                    bmp.Dispose();
                    return icon.ToBitmap();
                }

                BitmapData bmpData;
                Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
                // dstBitmap is laid over the locked pixel memory through Scan0 and reads the
                // fourth byte of each pixel as alpha. It is valid only while bmp stays locked,
                // which is why it is copied and disposed before UnlockBits.
                bmpData = bmp.LockBits(rect, ImageLockMode.ReadOnly, bmp.PixelFormat);
                Bitmap dstBitmap = new Bitmap(bmpData.Width, bmpData.Height, bmpData.Stride, PixelFormat.Format32bppArgb, bmpData.Scan0);
                bool hasAlpha = false;
                // Looks for any partly transparent pixel, with alpha strictly between 0 and 255,
                // and leaves both loops at the first one. Pixels that are all 0 or all 255 in that
                // byte count as having no usable alpha.
                for (int y = 0; y <= bmpData.Height - 1; y++)
                {
                    for (int x = 0; x <= bmpData.Width - 1; x++)
                    {
                        // The byte offset is the row start plus 4 bytes per pixel. With stride 64,
                        // y 2 and x 3 the read starts at 128 + 12 = 140.
                        Color pixelColor = Color.FromArgb(Marshal.ReadInt32(bmpData.Scan0, (bmpData.Stride * y) + (4 * x)));
                        if (pixelColor.A > 0 & pixelColor.A < 255)
                        {
                            hasAlpha = true;
                            break;
                        }
                    }
                    if (hasAlpha)
                        break;
                }
                // new Bitmap(dstBitmap) gives an independent copy, so the result outlives the
                // shared memory that is released next.
                Bitmap alphaBitmap = hasAlpha ? new Bitmap(dstBitmap) : null;
                dstBitmap.Dispose();
                bmp.UnlockBits(bmpData);
                bmp.Dispose();

                // Without partial alpha the result comes from ToBitmap. Copying it lets the using
                // block dispose the intermediate bitmap while the caller owns the returned one.
                if (hasAlpha)
                    return alphaBitmap;
                else
                    using (Bitmap iconBitmap = icon.ToBitmap())
                        return new Bitmap(iconBitmap);
            }
            finally
			{
				CodeAccessPermission.RevertAssert();
			}
        }
        /// <summary>
        /// Draws the icon into bounds, in color when enabled and grayed by
        /// ControlPaint.DrawImageDisabled when not. An icon already at bounds.Size is used as it
        /// is; otherwise a sized copy is requested.
        /// </summary>
        public static void DrawIcon(Graphics g, Icon icon,Rectangle bounds , bool enabled, System.Drawing.Color transparentColor)
        {
            Icon iconResized = null;
            Icon iconTemporal = null;
            if (icon.Size == bounds.Size)
            {
                iconResized = icon;
                
            }
            else
            {
                // When the icon cannot supply an image of exactly bounds.Size, the original icon
                // is drawn and Graphics.DrawIcon stretches it to bounds.
                iconTemporal = new Icon(icon, bounds.Size);
                if (iconTemporal.Size != bounds.Size)
                {
                    iconResized = icon;
                }
                else
                {
                    iconResized = iconTemporal;
                }
            }


            if (enabled)
            {
                g.DrawIcon(iconResized, bounds);
            }
            else
            {
                // The disabled look needs a bitmap; ExtractBitmap keeps the icon's alpha channel
                // when it has partial transparency.
                Bitmap bmp = ExtractBitmap(iconResized);
                
                
                // DrawImageDisabled takes only an origin and draws the bitmap at its own size, so
                // the bitmap is scaled to bounds first and the unscaled one is disposed.
                if (bmp.Size != bounds.Size)
                {
                    Bitmap resized = new Bitmap(bmp, bounds.Size);
                    bmp.Dispose();
                    bmp = resized;
                }
                ControlPaint.DrawImageDisabled(g, bmp, bounds.X, bounds.Y, transparentColor);
                bmp.Dispose();
                bmp = null;
            }

            // Only the temporary icon made here is disposed, even when the original was drawn in
            // its place; the caller's icon stays with the caller.
            if (iconTemporal != null && iconTemporal!=icon)
            {
                iconTemporal.Dispose();
                iconTemporal = null;
            }
           
        }
      
        /// <summary>
        /// Turns magenta pixels transparent in the given bitmap itself and returns that same
        /// bitmap. A null bitmap comes back as null, and an exception from MakeTransparent also
        /// yields null.
        /// </summary>
        public static Bitmap MakeTransparent(Bitmap b)
        {
            try
            {
               
                if (b != null)
                    b.MakeTransparent(Color.Magenta);

                return b;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Returns defaultValue when the named entry is absent, cannot be converted to type, or the
        /// read fails in any other way.
        /// </summary>
        public static object GetSerializedValue(SerializationInfo info, string valueName, Type type, object defaultValue)
        {
            try
            {
                return info.GetValue(valueName, type);
				
            }
            catch 
            {
                return defaultValue;
            }
        }
        /// <summary>
        /// Builds a header outline whose top corners are cut diagonally by cornerWidth pixels: Left
        /// cuts the top-left corner, Right the top-right, Both cuts the two, and None is a plain
        /// rectangle. Any other enum value returns an empty path. The caller owns the returned
        /// GraphicsPath.
        /// </summary>
        public static GraphicsPath CreateRoundedPath(Rectangle rectangle, HeaderRoundCorners roundCorners, int cornerWidth)
        {

            GraphicsPath r = new GraphicsPath();
            Point[] points = null;
            switch (roundCorners)
            {
                case HeaderRoundCorners.Left :
                    points = new Point[6];
                    // For rectangle (10, 20, 100, 30) with cornerWidth 4, the cut runs from (10,
                    // 24) up to (14, 20). The last point repeats the first, and the right edge
                    // sits at Right - 1 so it stays inside the rectangle.
                    points[0] = new Point(rectangle.Left + cornerWidth, rectangle.Top);
                    points[1] = new Point(rectangle.Right - 1, rectangle.Top);
                    points[2] = new Point(rectangle.Right - 1, rectangle.Bottom);
                    points[3] = new Point(rectangle.Left, rectangle.Bottom);
                    points[4] = new Point(rectangle.Left, rectangle.Top + cornerWidth);
                    points[5] = new Point(rectangle.Left + cornerWidth, rectangle.Top);
                    r.AddPolygon(points);
                    break;
                case HeaderRoundCorners.Right:
                    points = new Point[6];
                    points[0] = new Point(rectangle.Left, rectangle.Top);
                    points[1] = new Point(rectangle.Right - cornerWidth - 1, rectangle.Top);
                    points[2] = new Point(rectangle.Right - 1, rectangle.Top + cornerWidth);
                    points[3] = new Point(rectangle.Right - 1, rectangle.Bottom);
                    points[4] = new Point(rectangle.Left, rectangle.Bottom);
                    points[5] = new Point(rectangle.Left, rectangle.Top);
                    r.AddPolygon(points);
                    break;
                case HeaderRoundCorners.Both:
                    points = new Point[7 ];
                    points[0] = new Point(rectangle.Left, rectangle.Bottom-1);
                    points[1] = new Point(rectangle.Left, rectangle.Top + cornerWidth);
                    points[2] = new Point(rectangle.Left + cornerWidth, rectangle.Top);
                    points[3] = new Point(rectangle.Right - cornerWidth - 1, rectangle.Top);
                    points[4] = new Point(rectangle.Right - 1, rectangle.Top + cornerWidth);
                    points[5] = new Point(rectangle.Right -1 , rectangle.Bottom);
                    points[6] = new Point(rectangle.Left, rectangle.Bottom);
                    r.AddPolygon(points);
                    break;
                case HeaderRoundCorners.None :
                    // None keeps the full width, without the one-pixel trim on the right used by
                    // the polygons.
                    r.AddRectangle(new Rectangle(rectangle.X, rectangle.Top, rectangle.Width, rectangle.Height));
                    break;
            }
           
            return r;
        }
        /// <summary>
        /// Returns a negative, zero or positive result in the IComparer sense. Without a custom
        /// comparer, DBNull counts as null, two nulls are equal, null sorts before any non-null
        /// value, and a non-null first value that is not IComparable compares equal. Any exception,
        /// such as CompareTo rejecting the other value's type, becomes 1.
        /// </summary>
        public static int CompareValues(object first, object second, IComparer customComparer)
        {
            int result = 0;
            try
            {
                
                if (customComparer == null)
                {
                    if (first == DBNull.Value)
                        first = null;

                    if (second == DBNull.Value)
                        second = null;

                    // Only a pair of strings gets the culture-aware comparison under the current
                    // culture; a string against another type goes through IComparable.CompareTo.
                    if (first is string && second is string)
                    {
                        result = CultureInfo.CurrentCulture.CompareInfo.Compare(first as string, second as string);
                    }

                    else if (first != null)
                    {
                        if (second != null)
                        {
                            if (first is IComparable)
                                result = (first as IComparable).CompareTo(second);
                        }
                        else
                        {
                            result = 1;
                        }
                    }
                    else if (first == null)
                    {
                        if (second != null)
                            result = -1;
                    }
                    else if (second != null)
                    {
                        result = 1;
                    }
                }
                else
                {
                    // A custom comparer receives both values unchanged, including DBNull.
                    result = customComparer.Compare(first, second);  
                }
            }
            catch
            {
                result = 1;
            }
            return result;
        

        }
       
        /// <summary>
        /// Empty is treated as Opaque. Transparent returns null so callers skip the fill. UseAlpha
        /// applies alpha, where -1 stands for fully opaque 255. Any other mode gives a solid brush
        /// of backColor as it is. The caller disposes any brush returned.
        /// </summary>
        public static Brush GetAlphaBrush(Color backColor, int alpha, AlphaMode alphaMode)
        {
            if (alphaMode == AlphaMode.Empty)
            {
                alphaMode = AlphaMode.Opaque;
            }
            switch (alphaMode)
            {
                case AlphaMode.Transparent:
                    return null;
                case AlphaMode.UseAlpha:
                    if (alpha == -1)
                        alpha = 255;
                    return new SolidBrush(Color.FromArgb(alpha, backColor));
                default:
                    return new SolidBrush(backColor);
            }
        }
        /// <summary>
        /// Draws a one-pixel frame along the inside edges of r, with the right and bottom lines at
        /// Right - 1 and Bottom - 1. It returns r shrunk by one pixel per side, so (0, 0, 20, 10)
        /// becomes (1, 1, 18, 8).
        /// </summary>
        public static Rectangle DrawBorder(Graphics g, Pen borderPen, Rectangle r)
        {
            g.DrawLine(borderPen, r.Left, r.Bottom - 1, r.Left, r.Top);
            g.DrawLine(borderPen, r.Left, r.Top, r.Right - 1, r.Top);
            g.DrawLine(borderPen, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
            g.DrawLine(borderPen, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
            r.Inflate(-1, -1);
            return r;
        }

        /// <summary>
        /// Paints a border from shades of color and returns the area inside it. None returns rect
        /// untouched; Flat draws one line of defaultColor and shrinks by 1. RaisedLight3D and
        /// SunkenLight3D draw one bevel and shrink by 1, while Raised and Sunken add an inner bevel
        /// and shrink by 2. Raised puts the light shades on the left and top edges and the dark
        /// ones on the right and bottom; Sunken swaps them.
        /// </summary>
        public static Rectangle DrawBorder(Graphics g, Color color, Color defaultColor, Rectangle rect, BorderStyle borderStyle)
        {
            if (borderStyle == BorderStyle.None)
                return rect;

            Color dark = ControlPaint.Dark(color, 0f);
            Color shadow = ControlPaint.DarkDark(color);
            Color lighter = ControlPaint.Light(color, 0f);
            Color lightlight = ControlPaint.LightLight(color);

            Pen p = null;
            if (borderStyle == BorderStyle.Flat)
            {
                p = new Pen(defaultColor);
                rect = HelperFunctions.DrawBorder(g, p, rect);
                p.Dispose();
                p = null;
                return rect;
            }

            // The first pen paints the outer left and top edges; the second paints the outer
            // bottom and right edges. Each pen is disposed before the next is made.
            switch (borderStyle)
            {
                case BorderStyle.RaisedLight3D:
                case BorderStyle.Raised:
                    p = new Pen(lightlight);
                    break;

                case BorderStyle.Sunken:
                case BorderStyle.SunkenLight3D:
                    p = new Pen(dark);
                    break;
            }
            g.DrawLine(p, rect.Left, rect.Bottom - 1, rect.Left, rect.Top);
            g.DrawLine(p, rect.Left, rect.Top, rect.Right - 1, rect.Top);
            p.Dispose();
            p = null;

            switch (borderStyle)
            {
                case BorderStyle.RaisedLight3D:
                case BorderStyle.Raised:
                    p = new Pen(dark);
                    break;

                case BorderStyle.Sunken:
                case BorderStyle.SunkenLight3D:
                    p = new Pen(lightlight);
                    break;
            }
            g.DrawLine(p, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
            g.DrawLine(p, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
            p.Dispose();
            p = null;

            // The inner bevel lies one pixel inside the outer one, which is why these two styles
            // end up shrunk by two per side.
            if (borderStyle == BorderStyle.Raised || borderStyle == BorderStyle.Sunken)
            {
                rect.Inflate(-1, -1);
                if (borderStyle == BorderStyle.Raised)
                {
                    p = new Pen(lighter);
                }
                else
                {
                    p = new Pen(shadow);
                }
                g.DrawLine(p, rect.Left, rect.Bottom - 1, rect.Left, rect.Top);
                g.DrawLine(p, rect.Left, rect.Top, rect.Right - 1, rect.Top);
                p.Dispose();
                p = null;
                if (borderStyle == BorderStyle.Raised)
                {
                    p = new Pen(dark);
                }
                else
                {
                    p = new Pen(lighter);
                }
                g.DrawLine(p, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
                g.DrawLine(p, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);

                p.Dispose();
                p = null;
            }
            // The last shrink steps past the innermost painted line, so the returned rectangle
            // holds no border pixels.
            if (borderStyle != BorderStyle.None)
            {
                rect.Inflate(-1, -1);
            }
            return rect;
        }
        
        /// <summary>
        /// Uses the same bevel layout as the color overload, but with pens taken from controlStyle,
        /// so nothing is created or disposed here. A null controlStyle returns rect without
        /// drawing. Flat uses WindowFramePen, and for the outer bottom and right edges Raised takes
        /// ControlDarkDarkPen where RaisedLight3D takes ControlDarkPen.
        /// </summary>
        public static Rectangle DrawBorder (Graphics g, ControlStyle controlStyle, Rectangle rect, BorderStyle borderStyle)
		{
			if (controlStyle == null || borderStyle == BorderStyle.None)
				return rect;
			Pen p = null;

            if (borderStyle == BorderStyle.Flat)
            {
                rect = HelperFunctions.DrawBorder(g, controlStyle.WindowFramePen, rect);
                return rect;
            }		
            switch (borderStyle)
			{
				case  BorderStyle.RaisedLight3D :
				case BorderStyle.Raised :
					p = controlStyle.ControlLightPen;
					break;
				case  BorderStyle.Sunken :
				case  BorderStyle.SunkenLight3D :
					p = controlStyle.ControlDarkPen;
					break;
			}
			g.DrawLine(p, rect.Left, rect.Bottom-1, rect.Left, rect.Top);
			g.DrawLine(p, rect.Left, rect.Top, rect.Right-1, rect.Top);
			
			switch (borderStyle)
			{
				case BorderStyle.Raised	:
					p = controlStyle.ControlDarkDarkPen;
					break;

				case  BorderStyle.RaisedLight3D :				
					p = controlStyle.ControlDarkPen;
					break;
				case  BorderStyle.Sunken :
				case  BorderStyle.SunkenLight3D :
					p =  controlStyle.ControlLightPen;
					break;
			}
			g.DrawLine(p, rect.Left, rect.Bottom-1, rect.Right-1, rect.Bottom-1);
			g.DrawLine(p, rect.Right-1, rect.Top, rect.Right-1, rect.Bottom-1);

		


			if (borderStyle == BorderStyle.Raised || borderStyle == BorderStyle.Sunken)
			{
				
				rect.Inflate(-1, -1);
				if (borderStyle == BorderStyle.Raised)
				{
					p = controlStyle.ControlLightLightPen;
				}
				else
				{
					p = controlStyle.ControlDarkDarkPen;
				}
				g.DrawLine(p, rect.Left, rect.Bottom-1, rect.Left, rect.Top);
				g.DrawLine(p, rect.Left, rect.Top, rect.Right-1, rect.Top);

				if (borderStyle == BorderStyle.Raised)
				{
					p = controlStyle.ControlDarkPen;
				}
				else
				{
					p = controlStyle.ControlLightLightPen;
				}
				g.DrawLine(p, rect.Left, rect.Bottom-1, rect.Right-1, rect.Bottom-1);
				g.DrawLine(p, rect.Right-1, rect.Top, rect.Right-1, rect.Bottom-1);
				
				
			}
			if (borderStyle != BorderStyle.None)
			{
				rect.Inflate(-1, -1);
			}
			return rect;

		}

        /// <summary>
        /// Solid, and any mode not listed, gives a solid firstColor brush. The other modes blend
        /// from firstColor to secondColor across rectangle at 0 degrees (left to right), 90 (top to
        /// bottom), 45 or 225. The caller disposes the brush.
        /// </summary>
        public static Brush CreateGradientBrush(Color firstColor, Color secondColor, Rectangle rectangle, BackgroundGradientMode gradientMode)
        {
            switch (gradientMode)
            {
                case BackgroundGradientMode.Solid:
                    return new SolidBrush(firstColor);
         
                case BackgroundGradientMode.Diagonal:
                    return new LinearGradientBrush(rectangle, firstColor, secondColor, 45);
          
                case BackgroundGradientMode.DiagonalBackwards:
                    return new LinearGradientBrush(rectangle, firstColor, secondColor, 225);

                case BackgroundGradientMode.Horizontal:
                    return new LinearGradientBrush(rectangle, firstColor, secondColor, 0f);
                       
                case BackgroundGradientMode.Vertical:
                   return new LinearGradientBrush(rectangle, firstColor, secondColor, 90);
                     
                default:
                    return new SolidBrush(firstColor);
                      
            }
         }
        /// <summary>
        /// Blend the colors. the percentage is the first color percentage and
        /// its coplementary is the second,... e.g. 20% first Color  80% second color
        /// </summary>
        /// <param name="firstColor">The first color.</param>
        /// <param name="secondColor">The second color.</param>
        /// <param name="percentage">The share of the first color, from 0 to 1.</param>
        /// <returns>The blended color.</returns>
        public static Color BlendColors(Color firstColor, Color secondColor, float percentage)
        {
            // Color.Empty on either side returns the other color unchanged, so an unset color
            // never enters the blend.
            if (firstColor == Color.Empty)
                return secondColor;

            if (secondColor == Color.Empty)
                return firstColor;
            
            // Each channel is percentage times the first color plus the rest times the second,
            // rounded. R 200 and 100 at 0.25 give 50 + 75 = 125. Unlike the integer overload, the
            // weight applies to the first color.
            float rFirstColor = firstColor.R * percentage;
            float rSecondPart = secondColor.R * (1f - percentage);
            float blendedR = rFirstColor + rSecondPart;
            // Math.Round with no mode rounds halves to even, so 126.5 becomes 126 and 127.5
            // becomes 128.
            int finalR = (int)Math.Round(blendedR, 0);

            float gFirstColor = firstColor.G * percentage;
            float gSecondPart = secondColor.G * (1f - percentage);
            float blendedG = gFirstColor + gSecondPart;
            int finalG = (int)Math.Round(blendedG, 0);

            float bFirstColor = firstColor.B * percentage;
            float bSecondPart = secondColor.B * (1f - percentage);
            float blendedB = bFirstColor + bSecondPart;
            int finalB = (int)Math.Round(blendedB, 0);

            // These caps keep Color.FromArgb from rejecting a channel above 255.
            if (finalR > 255) finalR = 255;
            if (finalG > 255) finalG = 255;
            if (finalB > 255) finalB = 255;



            // Alpha is not carried over, so the blend is always opaque.
            return Color.FromArgb(finalR, finalG, finalB);
        }
        /// <summary>
        /// Draws a button face. While the mouse is down it paints a light 3D bevel, sunken when the
        /// pointer is over the button and raised when it has left. It then fills the area inside
        /// the bevel; when not pressed, there is no bevel and the whole rectangle is filled.
        /// </summary>
        public static void DrawButtonFrame(Graphics g, Rectangle rectangle, bool mouseDown, ExplorerBarFormatStyle formatStyle, bool mouseOver)
        {
            // The brush is requested for the full rectangle before the bevel shrinks it, and it
            // comes from formatStyle, so it is not disposed here.
            Brush brush1 = formatStyle.GetCachedBackBrush(rectangle);
            if (mouseDown)
            {                
                if (mouseOver)
                {
                    rectangle = HelperFunctions.DrawBorder(g, formatStyle.BackColor, formatStyle.BackColor, rectangle, BorderStyle.SunkenLight3D);
                }
                else
                {                    
                    rectangle = HelperFunctions.DrawBorder(g, formatStyle.BackColor, formatStyle.BackColor, rectangle, BorderStyle.RaisedLight3D);
                }
            }
            
            // With an empty back color, or a null brush, the fill is skipped and whatever lies
            // beneath shows through.
            if (brush1 != null && !formatStyle.BackColor.IsEmpty)
                g.FillRectangle(brush1, rectangle);
         
        }


        /// <summary>
        /// Validates if the specified value is null or a DBNull
        /// </summary>
        public static bool IsNullOrDBNull(object value)
        {
            // Convert.IsDBNull is true only for DBNull.Value, so other empty-looking values such
            // as empty strings return false.
            if (value == null) return true;
            if (Convert.IsDBNull(value)) return true;
            return false;
        }
       
    }

	
}
