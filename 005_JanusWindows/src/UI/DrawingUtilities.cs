/*
 * Static GDI+ and WinForms painting helpers for the UI controls: 3D and flat borders, tab borders
 * and backgrounds, image-and-text layout, arrows and triangles, brushes, color blending, value
 * comparison, and screen-wide hatched frames drawn through GDI region and brush handles. The
 * helpers keep no state of their own and work only on the Graphics, rectangles and colors passed
 * in. Several call each other: DrawTextAndImage calls GetImageLeft and then GetImageTop on the
 * same rectangle, DrawCommandImage calls DrawImageShadow and DrawIcon, and DrawReversibleFrames
 * calls CreateFrameRegion and CreateHalftoneBrush. Border methods return the rectangle left inside
 * the lines they drew, so the caller can paint content there. Brushes and GDI handles returned by
 * the Create methods belong to the caller.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;
using Janus.Windows.EditControls;

namespace Janus.Windows.UI
{
	internal partial class DrawingUtilities
	{
		/// <summary>
		/// Combine mode passed to CombineRgn. XOR keeps only the area covered by exactly one of the
		/// two regions. That turns an outer and an inner rectangle into a ring, and it makes
		/// overlapping frames cancel out.
		/// </summary>
		private const int RGN_XOR = 3;
		/// <summary>
		/// Raster operation passed to PatBlt in DrawReversibleFrames. It XORs the brush pattern
		/// with the pixels already on screen instead of painting over them, so painting the same
		/// area a second time restores those pixels.
		/// </summary>
		private const uint PATINVERT = 0x005A0049;
		/// <summary>
		/// Brush style given to CreateBrushIndirect in CreateHalftoneBrush, so that the brush
		/// repeats a bitmap pattern.
		/// </summary>
		private const uint BS_PATTERN = 3;

		/// <summary>
		/// Builds a five-point Blend whose positions depend on the tab's pixel size: a step at 13
		/// pixels and a further point at 25 pixels, each expressed as a fraction of size. For size
		/// 50 the positions are 0, 0.26, 0.26, 0.5 and 1. For size 20 the fourth point would be
		/// 1.25 and is capped to 1.
		/// </summary>
		public static Blend CreateTabBlend( int size)
		{
			Blend blend = new Blend(5);
			float first = 13F / ((float) size);
			float second = 25F / ((float) size);

			if ( second > 1F )
			{
				second = 1F;
			}

			blend.Positions = new float[]{0F, first, first, second, 1F};

			return blend;
		}

		/// <summary>
		/// Draws the edge of a flat-style tab. An unselected tab gets one dark separator line that
		/// stops short of the corners: on its right edge when the strip is vertical, on its bottom
		/// edge otherwise. A selected tab gets a 3D outline with light lines on its upper or left
		/// sides and dark lines on its lower or right sides. One side is left undrawn: the bottom
		/// for Top, the top for Bottom, the right for Left and the left for Right. Any other
		/// alignment draws nothing.
		/// </summary>
		public static void DrawFlatTabBorder( Graphics graphics,  Rectangle bounds,  Janus.Windows.UI.Tab.TabStripAlignment alignment,  Boolean isSelected,  Boolean isVertical)
		{
			if ( ! isSelected )
			{
				if ( isVertical )
				{
					graphics.DrawLine( SystemPens.ControlDark, bounds.Right - 1, bounds.Top + 2, bounds.Right - 1, bounds.Bottom - 2 );
				}
				else
				{
					graphics.DrawLine( SystemPens.ControlDark, bounds.X + 1, bounds.Bottom - 1, bounds.Right - 2, bounds.Bottom - 1 );
				}
			}
			else
			{
				switch ( alignment )
				{
					default:
					{
						return ;
					}

					case Janus.Windows.UI.Tab.TabStripAlignment.Top:
					{
						graphics.DrawLine( SystemPens.ControlLightLight, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y );
						graphics.DrawLine( SystemPens.ControlLightLight, bounds.X, bounds.Y, bounds.X, bounds.Bottom - 1 );
						graphics.DrawLine( SystemPens.ControlDarkDark, bounds.Right - 1, bounds.Y, bounds.Right - 1, bounds.Bottom - 1 );
						
						break;
					}

					case Janus.Windows.UI.Tab.TabStripAlignment.Bottom:
					{
						graphics.DrawLine( SystemPens.ControlLightLight, bounds.X, bounds.Y, bounds.X, bounds.Bottom - 1 );
						graphics.DrawLine( SystemPens.ControlDarkDark, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1 );
						graphics.DrawLine( SystemPens.ControlDarkDark, bounds.Right - 1, bounds.Y, bounds.Right - 1, bounds.Bottom - 1 );
						
						break;
					}

					case Janus.Windows.UI.Tab.TabStripAlignment.Left:
					{
						graphics.DrawLine( SystemPens.ControlLightLight, bounds.X, bounds.Y, bounds.X, bounds.Bottom - 1 );
						graphics.DrawLine( SystemPens.ControlLightLight, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y );
						graphics.DrawLine( SystemPens.ControlDarkDark, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1 );
						
						break;
					}

					case Janus.Windows.UI.Tab.TabStripAlignment.Right:
					{
						graphics.DrawLine( SystemPens.ControlLightLight, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y );
						graphics.DrawLine( SystemPens.ControlDarkDark, bounds.Right - 1, bounds.Y, bounds.Right - 1, bounds.Bottom - 1 );
						graphics.DrawLine( SystemPens.ControlDarkDark, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1 );
						
						break;
					}
				}
			}
		}

		/// <summary>
		/// Builds an 8x8 two-color checkerboard from color and its ControlPaint.LightLight tint and
		/// wraps it in a TextureBrush. Pixel (x, y) gets color when x and y are both even or both
		/// odd, and the light tint otherwise. The bitmap is disposed once the brush exists. Any
		/// exception during creation makes the method return null, so callers must check for null
		/// and must dispose the brush they get.
		/// </summary>
		public static Brush CreateCheckeredBrush( Color color)
		{
			try
			{
				Color light = ControlPaint.LightLight( color );

				Bitmap bitmap = new Bitmap( 8, 8 );

				for ( int x = 0; x < bitmap.Width; x += 2 )
				{
					for ( int y = 0; y < bitmap.Height; y++ )
					{
						if ( y % 2 == 0 )
						{
							bitmap.SetPixel( x, y, color );
						}
						else
						{
							bitmap.SetPixel( x, y, light );
						}
					}
				}

				for ( int x = 1; x < bitmap.Width; x += 2 )
				{
					for ( int y = 0; y < bitmap.Height; y++ )
					{
						if ( y % 2 == 0 )
						{
							bitmap.SetPixel( x, y, light );
						}
						else
						{
							bitmap.SetPixel( x, y, color );
						}
					}
				}

				Brush brush = new TextureBrush( bitmap );

				bitmap.Dispose( );
				bitmap = null;

				return brush;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Draws the two-pixel 3D outline of a tab for the given alignment and returns the
		/// rectangle inside it, extended by two pixels toward the side that has no border line.
		/// When backColor (or defaultBackColor, if backColor is empty) is the system control color,
		/// the pens come from the system palette; otherwise they are created from ControlPaint
		/// shades. The Light3D style paints the inner light and dark lines in the background color
		/// or backBrush, so only the outer highlight and the dark-dark line show contrast.
		/// </summary>
		public static Rectangle DrawTabBorder( Graphics graphics,  Janus.Windows.UI.Tab.TabVisualStyle tabStyle,  Janus.Windows.UI.Tab.TabStripAlignment alignment,  Color backColor,  Color defaultBackColor,  Rectangle bounds,  Rectangle stripBounds,  Boolean isSelected,  Boolean unused,  Brush backBrush)
		{
			Pen highlightPen = null;
			Pen lightPen = null;
			Pen darkDarkPen = null;
			Pen darkPen = null;

			// Set only when this method creates the pens itself. System pens are shared and must
			// not be disposed, so the final cleanup checks this flag.
			Boolean ownsPens = false;
			Boolean isLight3D = tabStyle == Janus.Windows.UI.Tab.TabVisualStyle.Light3D;

			if ( backColor.IsEmpty )
			{
				backColor = defaultBackColor;
			}

			// Color's != also compares whether a value is a named or system color. An ARGB value
			// equal to the control color therefore still takes this branch and gets freshly
			// created pens.
			if ( backColor != SystemColors.Control )
			{
				ownsPens = true;
				highlightPen = new Pen( ControlPaint.LightLight( backColor ) );

				if ( isLight3D )
				{
					if ( backBrush != null )
					{	
						lightPen = new Pen( backBrush );
						darkPen = new Pen( backBrush );
					}
					else
					{
						lightPen = new Pen( backColor );
						darkPen = new Pen( backColor );
					}

					darkDarkPen = new Pen( ControlPaint.Dark( backColor, 0.0f ) );
				}
				else
				{
					darkPen = new Pen( ControlPaint.Dark( backColor, 0.0f ) );
					lightPen = new Pen( ControlPaint.Light( backColor ) );
					darkDarkPen = new Pen( ControlPaint.Dark( backColor ) );
				}
			}
			else
			{
				highlightPen = SystemPens.ControlLightLight;

				if ( isLight3D )
				{
					lightPen = SystemPens.Control;
					darkDarkPen = SystemPens.ControlDark;
					darkPen = SystemPens.Control;
				}
				else
				{
					lightPen = SystemPens.ControlLight;
					darkDarkPen = SystemPens.ControlDarkDark;
					darkPen = SystemPens.ControlDark;
				}
			}

			switch ( alignment )
			{
				case Janus.Windows.UI.Tab.TabStripAlignment.Top:
				{
					// A selected tab stops its left edge lines one pixel higher, except when it
					// starts at the strip's left edge, where they run the full height. Example:
					// bounds.Bottom 24 gives lineEnd 23 normally, and 22 for a selected tab that
					// is not at the strip's left.
					int lineEnd = bounds.Bottom - 1;

					if ( isSelected )
					{
						lineEnd--;

						if ( bounds.X == stripBounds.Left )
						{
							lineEnd++;
						}
					}

					// Top.
					graphics.DrawLine( highlightPen, bounds.X + 2, bounds.Y, bounds.Right - 3, bounds.Y );
					graphics.DrawLine( highlightPen, bounds.X, bounds.Y + 2, bounds.X, lineEnd );
					graphics.DrawLine( highlightPen, bounds.X, bounds.Y + 2, bounds.X + 2, bounds.Y );

					// The same top, left and corner lines are repeated one pixel further inside in
					// lightPen, forming the inner ring of the two-pixel border.
					graphics.DrawLine( lightPen, bounds.X + 2, bounds.Y + 1, bounds.Right - 3, bounds.Y + 1 );
					graphics.DrawLine( lightPen, bounds.X + 1, bounds.Y + 2, bounds.X + 1, lineEnd );
					graphics.DrawLine( lightPen, bounds.X + 1, bounds.Y + 2, bounds.X + 2, bounds.Y + 1 );

					// Recomputed for the right edge. Here the shortening depends on whether the
					// tab ends at the strip's right edge.
					lineEnd = bounds.Bottom - 1;

					if ( isSelected )
					{
						lineEnd--;

						if ( bounds.Right == stripBounds.Right )
						{
							lineEnd++;
						}
					}

					// Right.
					graphics.DrawLine( darkPen, bounds.Right - 2, bounds.Y + 2, bounds.Right - 2, lineEnd );
					graphics.DrawLine( darkDarkPen, bounds.Right - 1, bounds.Y + 2, bounds.Right - 1, lineEnd );
					graphics.DrawLine( darkDarkPen, bounds.Right - 1, bounds.Y + 2, bounds.Right - 2, bounds.Y + 1 );

					// Example: bounds (10, 0, 80, 24) becomes (12, 2, 76, 20) after the inset and
					// (12, 2, 76, 22) after the extension, so the content reaches down to the
					// undrawn bottom edge at 24.
					bounds.Inflate( -2, -2 );
					bounds.Height = bounds.Height + 2;

					break;
				}

				case Janus.Windows.UI.Tab.TabStripAlignment.Bottom:
				{
					// Mirror of the top case: a selected tab starts its side lines one pixel
					// lower, unless it sits at the strip's left (then right) edge.
					int lineStart = bounds.Y;

					if ( isSelected )
					{
						lineStart++;

						if ( bounds.X == stripBounds.Left )
						{
							lineStart--;
						}
					}

					// Left.
					graphics.DrawLine( highlightPen, bounds.X, lineStart, bounds.X, bounds.Bottom - 3 );
					graphics.DrawLine( lightPen, bounds.X + 1, lineStart, bounds.X + 1, bounds.Bottom - 3 );
					graphics.DrawLine( highlightPen, bounds.X + 1, bounds.Bottom - 2, bounds.X + 2, bounds.Bottom - 2 );

					graphics.DrawLine( darkPen, bounds.X + 2, bounds.Bottom - 2, bounds.Right - 3, bounds.Bottom - 2 );
					graphics.DrawLine( darkDarkPen, bounds.X + 2, bounds.Bottom - 1, bounds.Right - 3, bounds.Bottom - 1 );

					lineStart = bounds.Y;

					if ( isSelected )
					{
						lineStart++;

						if ( bounds.Right == stripBounds.Right )
						{
							lineStart--;
						}
					}

					// Right.
					graphics.DrawLine( darkPen, bounds.Right - 2, lineStart, bounds.Right - 2, bounds.Bottom - 3 );
					graphics.DrawLine( darkDarkPen, bounds.Right - 1, lineStart, bounds.Right - 1, bounds.Bottom - 3 );
					graphics.DrawLine( darkDarkPen, bounds.Right - 2, bounds.Bottom - 2, bounds.Right - 1, bounds.Bottom - 3 );

					// Inset by two, then grown by two and shifted up two, so the content reaches
					// the undrawn top edge: (10, 0, 80, 24) becomes (12, 0, 76, 22).
					bounds.Inflate( -2, -2 );
					bounds.Height = bounds.Height + 2;
					bounds.Y = bounds.Y - 2;

					break;
				}

				case Janus.Windows.UI.Tab.TabStripAlignment.Left:
				{
					// Here the top and bottom edge lines run horizontally. For a selected tab,
					// lineEnd shortens them by one pixel, unless the tab touches the strip's top
					// edge (and, for the bottom line, the strip's bottom edge).
					int lineEnd = bounds.Right - 1;

					if ( isSelected )
					{
						lineEnd--;

						if ( bounds.Y == stripBounds.Top )
						{
							lineEnd++;
						}
					}

					// Top.
					graphics.DrawLine( highlightPen, bounds.X + 2, bounds.Y, lineEnd, bounds.Y );
					graphics.DrawLine( lightPen, bounds.X + 2, bounds.Y + 1, lineEnd, bounds.Y + 1 );
					graphics.DrawLine( highlightPen, bounds.X + 2, bounds.Y, bounds.X + 1, bounds.Y + 1 );

					// Left.
					graphics.DrawLine( highlightPen, bounds.X, bounds.Y + 2, bounds.X, bounds.Bottom - 3 );
					graphics.DrawLine( lightPen, bounds.X + 1, bounds.Y + 2, bounds.X + 1, bounds.Bottom - 3 );

					lineEnd = bounds.Right - 1;

					if ( isSelected )
					{
						lineEnd--;

						if ( bounds.Bottom == stripBounds.Bottom )
						{
							lineEnd++;
						}
					}

					// Bottom.
					graphics.DrawLine( darkDarkPen, bounds.X + 2, bounds.Bottom - 1, lineEnd, bounds.Bottom - 1 );
					graphics.DrawLine( darkPen, bounds.X + 2, bounds.Bottom - 2, lineEnd, bounds.Bottom - 2 );
					graphics.DrawLine( darkDarkPen, bounds.X + 2, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 2 );

					// Width grows by two after the inset, so the content reaches the undrawn right
					// edge.
					bounds.Inflate( -2, -2 );
					bounds.Width = bounds.Width + 2;
					
					break;
				}

				case Janus.Windows.UI.Tab.TabStripAlignment.Right:
				{
					// lineStart is tested against the strip's left edge for the top line and
					// against the strip's bottom edge for the bottom line. Otherwise a selected
					// tab starts both lines one pixel further right.
					int lineStart = bounds.X;

					if ( isSelected )
					{
						lineStart++;

						if ( bounds.X == stripBounds.Left )
						{
							lineStart--;
						}
					}

					// Top.
					graphics.DrawLine( highlightPen, lineStart, bounds.Y, bounds.Right - 2, bounds.Y );
					graphics.DrawLine( lightPen, lineStart, bounds.Y + 1, bounds.Right - 2, bounds.Y + 1 );
					graphics.DrawLine( highlightPen, bounds.Right - 2, bounds.Y, bounds.Right - 1, bounds.Y + 1 );

					lineStart = bounds.X;

					if ( isSelected )
					{
						lineStart++;

						if ( bounds.Bottom == stripBounds.Bottom )
						{
							lineStart--;
						}
					}

					// Right.
					graphics.DrawLine( darkDarkPen, bounds.Right - 1, bounds.Y + 2, bounds.Right - 1, bounds.Bottom - 3 );
					graphics.DrawLine( darkPen, bounds.Right - 2, bounds.Y + 2, bounds.Right - 2, bounds.Bottom - 3 );
					graphics.DrawLine( darkDarkPen, bounds.Right - 1, bounds.Bottom - 3, bounds.Right - 2, bounds.Bottom - 2 );

					// Bottom.
					graphics.DrawLine( darkDarkPen, lineStart, bounds.Bottom - 1, bounds.Right - 3, bounds.Bottom - 1 );
					graphics.DrawLine( darkPen, lineStart, bounds.Bottom - 2, bounds.Right - 3, bounds.Bottom - 2 );

					bounds.Inflate( -2, -2 );
					bounds.Width = bounds.Width + 2;
					// Grown by two and shifted left two, so the content reaches the undrawn left
					// edge.
					bounds.X = bounds.X - 2;

					break;
				}
			}

			// Only pens created above are disposed. The system pens from the other branch are left
			// alone.
			if ( ownsPens )
			{
				highlightPen.Dispose( );
				highlightPen = null;

				lightPen.Dispose( );
				lightPen = null;

				darkDarkPen.Dispose( );
				darkDarkPen = null;

				darkPen.Dispose( );
				darkPen = null;
			}

			return bounds;
		}

		/// <summary>
		/// Draws a command's icon or image as disabled (grayed through ControlPaint), normal, or
		/// hot or pressed with an offset. The icon wins over the image when both are given, and
		/// imageAttributes applies only to images. For styles other than Office2003, an enabled
		/// command that is hot but not pressed, in the OfficeXP style without suppressShadow, first
		/// gets a shadow from DrawImageShadow and is then drawn one pixel up and left. In the other
		/// styles, or when the shadow is suppressed, a pressed command is drawn one pixel down and
		/// right.
		/// </summary>
		public static void DrawCommandImage( Graphics graphics,  Icon icon,  Image image,  int imageIndex,  ImageList imageList,  Rectangle bounds,  Boolean enabled,  Boolean isHot,  Boolean isPressed,  Color backColor,  VisualStyle visualStyle,  Boolean suppressShadow,  ImageAttributes imageAttributes)
		{
			if ( visualStyle != VisualStyle.Office2003 )
			{
				if ( enabled )
				{
					if ( isHot || isPressed )
					{
						if ( ! suppressShadow && visualStyle == VisualStyle.OfficeXP )
						{
							if ( isHot && ! isPressed )
							{
								DrawImageShadow( graphics, icon, image, bounds );

								bounds.Offset( -1, -1 );
							}
						}
						else
						{
							if ( isPressed )
							{
								bounds.Offset( 1, 1 );
							}
						}
					}
				}
			}

			// Returning here means the image branch is never reached when both an icon and an
			// image are set.
			if ( icon != null )
			{
				DrawIcon( graphics, icon, bounds, enabled, backColor );

				return;
			}
			else if ( image != null )
			{
				if ( enabled )
				{
					if ( imageAttributes == null )
					{
						// The ImageList entry is preferred when the index is valid, letting the
						// list draw its stored copy at bounds' size. Otherwise the image itself is
						// scaled to bounds.
						if ( imageIndex >= 0 && imageList != null && imageIndex < imageList.Images.Count )
						{
							imageList.Draw( graphics, bounds.X, bounds.Y, bounds.Width, bounds.Height, imageIndex );
						}
						else
						{
							graphics.DrawImage( image, bounds );
						}
					}
					else
					{
						graphics.DrawImage( image, bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes );
					}
				}
				else
				{
					// The image is first scaled to bounds' size in a temporary bitmap, because
					// DrawImageDisabled takes only a location and draws the bitmap at its own
					// size.
					Bitmap disabledImage = new Bitmap( image, bounds.Width, bounds.Height );

					ControlPaint.DrawImageDisabled( graphics, disabledImage, bounds.X, bounds.Y, backColor );

					disabledImage.Dispose( );
					disabledImage = null;
				}
			}
		}

        /// <summary>
        /// Draws a soft shadow one pixel down and right of bounds, then the picture itself one
        /// pixel up and left of bounds; the two-pixel gap makes the image look raised. The color
        /// matrix zeroes red, green and blue and multiplies alpha by 0.25, so every pixel becomes
        /// black at a quarter of its opacity, and alpha 255 becomes about 64. An icon is converted
        /// to a bitmap of bounds' size for the shadow and is then drawn through DrawIcon with
        /// enabled false, so it appears grayed.
        /// </summary>
        public static void DrawImageShadow(Graphics graphics, Icon icon, Image image, Rectangle bounds)
        {
            ImageAttributes attributes = new ImageAttributes();
			ColorMatrix matrix = new ColorMatrix(new float[][]
			{
				new float[] {0, 0, 0, 0, 0},
				new float[] {0, 0, 0, 0, 0},
				new float[] {0, 0, 0, 0, 0},
				new float[] {0, 0, 0, 0.25f, 0},
				new float[] {0, 0, 0, 0, 1}
			});
            attributes.SetColorMatrix(matrix);

            bounds.Offset(1, 1);

            if (icon != null)
            {
                Bitmap shadowImage = new Bitmap(icon.ToBitmap(), bounds.Size);

                graphics.DrawImage(shadowImage, bounds, 1, 1, bounds.Width, bounds.Height, GraphicsUnit.Pixel, attributes);

                // Starting from the shadow position, which is one pixel down and right, moving by
                // -2 lands one pixel up and left of the original bounds.
                bounds.Offset(-2, -2);

                DrawIcon(graphics, icon, bounds, false, Color.Empty);
            }
            else if (image != null)
            {
                graphics.DrawImage(image, bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);

                bounds.Offset(-2, -2);

                graphics.DrawImage(image, bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
            }

            attributes.Dispose();
            attributes = null;
        }

		/// <summary>
		/// Draws an icon at bounds and tries to use an icon of exactly bounds' size. When the sizes
		/// differ, it asks the Icon constructor for the closest image of that size. If the result
		/// still has a different size, the original icon is used and scaled. The temporary icon is
		/// disposed at the end whether or not it was drawn. Disabled drawing converts the chosen
		/// icon to a bitmap of bounds' size and grays it with ControlPaint.DrawImageDisabled. icon
		/// must not be null, since its Size is read first.
		/// </summary>
		public static void DrawIcon( Graphics graphics,  Icon icon,  Rectangle bounds,  Boolean enabled,  Color backColor)
		{
			Icon drawIcon = null;
			Icon resizedIcon = null;

			if ( icon.Size == bounds.Size )
			{
				drawIcon = icon;
			}
			else
			{
				resizedIcon = new Icon( icon, bounds.Size );

				if ( resizedIcon.Size != bounds.Size )
				{
					drawIcon = icon;
				}
				else
				{
					drawIcon = resizedIcon;
				}
			}

			if ( enabled )
			{
				graphics.DrawIcon( drawIcon, bounds );
			}
			else
			{
				Bitmap disabledImage = new Bitmap( drawIcon.ToBitmap( ), bounds.Width, bounds.Height );

				ControlPaint.DrawImageDisabled( graphics, disabledImage, bounds.X, bounds.Y, backColor );

				disabledImage.Dispose( );
				disabledImage = null;
			}

			if ( resizedIcon != null && resizedIcon != icon )
			{
				resizedIcon.Dispose( );
				resizedIcon = null;
			}
		}

		/// <summary>
		/// Compares the four ARGB channels only. Color's == also compares name and known-color
		/// state, so SystemColors.Control and a Color.FromArgb with the same channels are unequal
		/// there but equal here.
		/// </summary>
		public static Boolean ColorsEqual(Color first, Color second)
		{
			if ( first.A == second.A && first.R == second.R && first.G == second.G && first.B == second.B )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Three-way comparison: negative when value1 orders first, zero when the values are equal,
		/// positive when value1 orders after. A supplied comparer is used as it is. Without one,
		/// DBNull counts as null, two strings compare with invariant culture and optional case
		/// folding, null sorts before any non-null value, and non-comparable unequal values give 1.
		/// Any exception, such as an int's CompareTo given a string, yields 1. Examples: (null, 5)
		/// gives -1, (null, DBNull) gives 0, and ("a", "A") with ignoreCase gives 0.
		/// </summary>
		public static int CompareValues(object value1,  object value2,  IComparer comparer,  Boolean ignoreCase)
		{
			int result = 0;

			try
			{
				if ( comparer == null )
				{
					if ( value1 == System.DBNull.Value )
					{
						value1 = null;
					}

					if ( value2 == System.DBNull.Value )
					{
						value2 = null;
					}

					if ( value1 is string && value2 is string )
					{
						result = string.Compare( (string) value1, (string) value2, ignoreCase, CultureInfo.InvariantCulture );
					}
					else if ( value1 != null )
					{
						if ( value2 != null )
						{
							if ( value1 is IComparable )
							{
								result = ((IComparable) value1).CompareTo( value2 );
							}
							else if ( value1.Equals(value2) )
							{
								result = 0;
							}
							else
							{
								result = 1;
							}
						}
						else
						{
							result = 1;
						}
					}
					else if ( value2 != null )
					{
						result = -1;
					}
				}
				else
				{
					result = comparer.Compare( value1, value2 );
				}
			}
			catch
			{
				result = 1;
			}

			return result;
		}

		/// <summary>
		/// Returns true for both null and DBNull.Value, so database nulls and missing values are
		/// treated alike.
		/// </summary>
		public static Boolean IsNull(object value)
		{
			if ( value == null )
			{
				return true;
			}
			else if ( Convert.IsDBNull(value) )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Draws a border in the given style using pens from appearance and returns the area inside
		/// it. That area is one pixel in for Flat, RaisedLight3D and SunkenLight3D, and two pixels
		/// in for Raised and Sunken. Each ring draws its left and top lines with one pen and its
		/// bottom and right lines with another: light then dark for raised, the reverse for sunken.
		/// Example: bounds (0, 0, 100, 20) with Raised gives (2, 2, 96, 16). A null appearance or
		/// BorderStyle.None draws nothing and returns bounds unchanged.
		/// </summary>
		public static Rectangle DrawBorder( Graphics graphics,  UIControlAppearance appearance,  Rectangle bounds,  BorderStyle borderStyle)
		{
			if ( appearance == null || borderStyle == BorderStyle.None )
			{
				return bounds;
			}

			Pen pen = null;

			if ( borderStyle == BorderStyle.Flat )
			{
				return DrawRectangleBorder( graphics, appearance.nm.FlatBorderPen, bounds );
			}

			switch ( borderStyle )
			{
				case BorderStyle.RaisedLight3D:
				case BorderStyle.Raised:
				{
					pen = appearance.ControlLightLightPen;
					break;
				}

				case BorderStyle.SunkenLight3D:
				case BorderStyle.Sunken:
				{
					pen = appearance.ControlDarkPen;
					break;
				}
			}

			graphics.DrawLine( pen, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top );
			graphics.DrawLine( pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top );

			switch ( borderStyle )
			{
				case BorderStyle.Raised:
				{
					pen = appearance.ControlDarkDarkPen;
					break;
				}

				case BorderStyle.RaisedLight3D:
				{
					pen = appearance.ControlDarkPen;
					break;
				}

				case BorderStyle.SunkenLight3D:
				case BorderStyle.Sunken:
				{
					pen = appearance.ControlLightLightPen;
					break;
				}
			}

			graphics.DrawLine( pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1 );
			graphics.DrawLine( pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1 );

			// The inner second ring of Raised and Sunken. Raised uses light on the top-left and
			// dark on the bottom-right, while Sunken uses dark-dark and then light.
			if ( borderStyle == BorderStyle.Raised || borderStyle == BorderStyle.Sunken )
			{
				bounds.Inflate( -1, -1 );

				if ( borderStyle == BorderStyle.Raised )
				{
					pen = appearance.ControlLightPen;
				}
				else
				{
					pen = appearance.ControlDarkDarkPen;
				}

				graphics.DrawLine( pen, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top );
				graphics.DrawLine( pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top );

				if ( borderStyle == BorderStyle.Raised )
				{
					pen = appearance.ControlDarkPen;
				}
				else
				{
					pen = appearance.ControlLightPen;
				}

				graphics.DrawLine( pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1 );
				graphics.DrawLine( pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1 );
			}

			if ( borderStyle != BorderStyle.None )
			{
				bounds.Inflate( -1, -1 );
			}

			return bounds;
		}

		/// <summary>
		/// Overload that passes maxWidth 0 straight through to MeasureString.
		/// </summary>
		public static int GetImageLeft( Graphics graphics,  Size imageSize, ref Rectangle textBounds,  ImageHorizontalAlignment alignment,  String text,  StringFormat format,  Font font,  Boolean rightToLeft)
		{
			return GetImageLeft( graphics, imageSize, ref textBounds, 0, alignment, text, format, font, rightToLeft );
		}

		/// <summary>
		/// Returns the x position for an image placed beside text in textBounds and, in most cases,
		/// narrows textBounds by reference to the measured text width so the caller can draw the
		/// text there. The text width is MeasureString's width plus one pixel. For right-to-left
		/// text, both the text alignment and the image alignment are mirrored first, so Near
		/// becomes Far and BeforeText becomes AfterText. Center leaves textBounds untouched and
		/// centers the image in it.
		/// </summary>
		public static int GetImageLeft( Graphics graphics,  Size imageSize, ref Rectangle textBounds, int maxWidth,  ImageHorizontalAlignment alignment,  String text,  StringFormat format,  Font font,  Boolean rightToLeft)
		{
			int textWidth = 0;
			StringAlignment textAlignment = format.Alignment;

			// Center text alignment and Center image alignment have no mirror and stay as they
			// are.
			if ( rightToLeft )
			{
				if ( textAlignment == StringAlignment.Far )
				{
					textAlignment = StringAlignment.Near;
				}
				else if ( textAlignment == StringAlignment.Near )
				{
					textAlignment = StringAlignment.Far;
				}

				switch ( alignment )
				{
					case ImageHorizontalAlignment.AfterText:
					{
						alignment = ImageHorizontalAlignment.BeforeText;

						break;
					}

					case ImageHorizontalAlignment.BeforeText:
					{
						alignment = ImageHorizontalAlignment.AfterText;

						break;
					}

					case ImageHorizontalAlignment.Far:
					{
						alignment = ImageHorizontalAlignment.Near;

						break;
					}

					case ImageHorizontalAlignment.Near:
					{
						alignment = ImageHorizontalAlignment.Far;

						break;
					}
					
				}
			}

			switch ( alignment )
			{
				// The image sits at the left edge and the text is placed after it. Example:
				// textBounds (0, 0, 100, 20), image width 16 and text width 40 with centered text
				// give text X 16 + (100 - 16 - 40) / 2 = 38, width 40, and image left 0.
				case ImageHorizontalAlignment.Near:
				{
					int imageLeft = textBounds.Left;

					textWidth = (int) graphics.MeasureString( text, font, maxWidth, format ).Width + 1;

					if ( textAlignment == StringAlignment.Center )
					{
						textBounds.X = textBounds.X + imageSize.Width + (textBounds.Width - imageSize.Width - textWidth) / 2;
						textBounds.Width = textWidth;
					}
					else if ( textAlignment == StringAlignment.Far )
					{
						textBounds.X = textBounds.Right - textWidth;
						textBounds.Width = textWidth;
					}
					else
					{
						textBounds.X = textBounds.X + imageSize.Width;
						textBounds.Width = textWidth;
					}

					return imageLeft;
				}

				case ImageHorizontalAlignment.Center:
				{
					return textBounds.Left + ((textBounds.Width - imageSize.Width) / 2);
				}

				// With Near text alignment, textBounds keeps its position and width. Only centered
				// or far text is moved and narrowed.
				case ImageHorizontalAlignment.Far:
				{
					int imageLeft = textBounds.Right - imageSize.Width;

					textWidth = (int) graphics.MeasureString( text, font, maxWidth, format ).Width + 1;

					if ( textAlignment == StringAlignment.Center )
					{
						textBounds.X = textBounds.X + (textBounds.Width - textWidth - imageSize.Width) / 2;
						textBounds.Width = textWidth;
					}
					else if ( textAlignment == StringAlignment.Far )
					{
						textBounds.X = textBounds.Right - imageSize.Width - textWidth;
						textBounds.Width = textWidth;
					}

					return imageLeft;
				}

				// The image goes right after the text with no gap, so the returned left is the
				// narrowed text rectangle's Right. Example: bounds (0, 0, 100, 20), text width 40,
				// image width 16 and centered text give text X (100 - 40 - 16) / 2 = 22, width 40,
				// and the image at 62.
				case ImageHorizontalAlignment.AfterText:
				{
					textWidth = (int) graphics.MeasureString( text, font, maxWidth, format ).Width + 1;

					if ( textAlignment == StringAlignment.Center )
					{
						textBounds.X = textBounds.X + (textBounds.Width - textWidth - imageSize.Width) / 2;
						textBounds.Width = textWidth;

						return textBounds.Right;
					}
					else if ( textAlignment == StringAlignment.Far )
					{
						textBounds.X = textBounds.Right - textWidth - imageSize.Width;
						textBounds.Width = textWidth;

						return textBounds.Right;
					}
					else
					{
						textBounds.Width = textWidth;

						return textBounds.Right;
					}
				}

				// BeforeText and any other value put the image before the text with a two-pixel
				// gap. Centered example: text X (100 - 16 - 40) / 2 + 16 + 2 = 40, width 40, image
				// left 40 - 16 - 2 = 22. With Near text, the image keeps the old left and the text
				// starts the image width plus 2 pixels to the right.
				default:
				{
					textWidth = (int) graphics.MeasureString( text, font, maxWidth, format ).Width + 1;

					if ( textAlignment == StringAlignment.Center )
					{
						textBounds.X = textBounds.X + ((textBounds.Width - imageSize.Width - textWidth) / 2 + imageSize.Width + 2);
						textBounds.Width = textWidth;

						return (textBounds.X - imageSize.Width - 2);
					}
					else if ( textAlignment == StringAlignment.Far )
					{
						textBounds.X = textBounds.Right - textWidth;
						textBounds.Width = textWidth;

						return (textBounds.X - imageSize.Width - 2);
					}
					else
					{
						int imageLeft = textBounds.X;
						textBounds.X = textBounds.X + (imageSize.Width + 2);
						textBounds.Width = textWidth;

						return imageLeft;
					}
				}
			}
		}

		/// <summary>
		/// Returns the y position of an image relative to the text in textBounds. For TopOfText and
		/// BottomOfText it also narrows textBounds by reference to the measured text height. The
		/// text is measured at textBounds' current width, so any narrowing done by GetImageLeft
		/// affects the result. Near, Far and the default, which centers, only compute the image
		/// top.
		/// </summary>
		public static int GetImageTop( Graphics graphics,  Size imageSize, ref Rectangle textBounds,  ImageVerticalAlignment alignment,  String text,  StringFormat format,  Font font,  Boolean rightToLeft)
		{
			int textHeight = 0;
			int imageTop = textBounds.Top;

			switch ( alignment )
			{
				// Text above, image below with a two-pixel gap, and the pair centered. Example:
				// height 60, text 14, image 16 give offset (60 - 14 - 16 - 2) / 2 = 14, text at Y
				// 14, and image top 14 + 14 + 2 = 30. When the pair does not fit (offset 0 or
				// less), the text stays at the top.
				case ImageVerticalAlignment.BottomOfText:
				{
					textHeight = (int) graphics.MeasureString( text, font, textBounds.Width, format ).Height;

					int offset = (textBounds.Height - textHeight - imageSize.Height - 2) / 2;

					if ( offset > 0 )
					{
						textBounds.Y = textBounds.Y + offset;
					}

					textBounds.Height = textHeight;

					return textBounds.Y + textHeight + 2;
				}

				case ImageVerticalAlignment.Near:
				{
					return textBounds.Top;
				}

				case ImageVerticalAlignment.Far:
				{
					return textBounds.Bottom - imageSize.Height;
				}

				// Image above, text one pixel below it, and the pair centered but never starting
				// above textBounds. Example: height 60, text 14, image 16 give image top (60 - 14
				// - 16) / 2 = 15 and text Y 15 + 16 + 1 = 32.
				case ImageVerticalAlignment.TopOfText:
				{
					textHeight = (int) graphics.MeasureString( text, font, textBounds.Width, format ).Height;
					imageTop = imageTop + (textBounds.Height - textHeight - imageSize.Height) / 2;

					if ( imageTop < textBounds.Top )
					{
						imageTop = textBounds.Top;
					}

					textBounds.Y = imageTop + imageSize.Height + 1;
					textBounds.Height = textHeight;
					
					return imageTop;
				}

				default:
				{
					return textBounds.Top + ((textBounds.Height - imageSize.Height) / 2);
				}
			}
		}

		/// <summary>
		/// Paints a style's background into bounds, but only where it overlaps clipBounds; nothing
		/// is drawn when they do not intersect. A background image is drawn first in the style's
		/// draw mode, with Empty treated like Stretch. Then whatever brush style.a(bounds) returns
		/// fills only the visible part, on top of the image. The image helpers receive the whole of
		/// bounds, not just the visible part.
		/// </summary>
		public static void DrawBackground( Graphics graphics,  UIFormatStyle style,  Rectangle clipBounds,  Rectangle bounds)
		{
			Rectangle visible = Rectangle.Intersect( clipBounds, bounds );

			if ( visible.Width == 0 || visible.Height == 0 )
			{
				return;
			}

			if ( style.BackgroundImage != null )
			{
				switch ( style.BackgroundImageDrawMode )
				{
					case BackgroundImageDrawMode.Center:
					{
						DrawImageCentered( graphics, style.BackgroundImage, bounds );

						break;
					}

					case BackgroundImageDrawMode.Empty:
					case BackgroundImageDrawMode.Stretch:
					{
						DrawImageStretched( graphics, style.BackgroundImage, bounds );

						break;
					}

					case BackgroundImageDrawMode.Tile:
					{
						DrawImageTiled( graphics, style.BackgroundImage, bounds );

						break;
					}

				}
			}

			Brush brush = style.a( bounds );

			if ( brush != null )
			{
				graphics.FillRectangle( brush, visible );
			}
		}

		/// <summary>
		/// Draws image at its own pixel size, centered in bounds. When the image is larger in
		/// either direction, the offset goes negative and a temporary clip region confines the
		/// image to bounds; afterwards the previous clip is restored and the region disposed.
		/// Example: bounds width 50 and image width 80 give x = bounds.X - 15.
		/// </summary>
		public static void DrawImageCentered( Graphics graphics,  Image image,  Rectangle bounds)
		{
			Region clipRegion = null;
			Region oldClip = graphics.Clip;

			if ( image.Width > bounds.Width || image.Height > bounds.Height )
			{
				clipRegion = new Region( bounds );
				graphics.Clip = clipRegion;
			}

			int x = bounds.X + (bounds.Width - image.Width) / 2;
			int y = bounds.Y + (bounds.Height - image.Height) / 2;

			graphics.DrawImage( image, new Rectangle( x, y, image.Width, image.Height ), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel );

			if ( clipRegion != null )
			{
				graphics.Clip = oldClip;
				
				clipRegion.Dispose( );
				clipRegion = null;
			}
		}

		/// <summary>
		/// Scales the whole image to fill bounds, ignoring its aspect ratio.
		/// </summary>
		public static void DrawImageStretched( Graphics graphics,  Image image,  Rectangle bounds)
		{
			graphics.DrawImage( image, bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel );
		}

		/// <summary>
		/// Tiles the image across bounds with a texture brush. A TextureBrush tiles from the
		/// Graphics origin, not from bounds' corner, so the pattern lines up across neighbouring
		/// areas but may start mid-tile at bounds.
		/// </summary>
		public static void DrawImageTiled( Graphics graphics,  Image image,  Rectangle bounds)
		{
			Brush brush = new TextureBrush( image, WrapMode.Tile );

			graphics.FillRectangle( brush, bounds );
			brush.Dispose( );
		}

		/// <summary>
		/// Draws an optional image and text inside bounds using the given alignments. With an
		/// image, both the image and the text are clipped to bounds. GetImageLeft runs before
		/// GetImageTop, and each narrows bounds by reference, so bounds ends up as the text
		/// rectangle and the vertical pass measures at the width the horizontal pass chose. The
		/// image is drawn at its natural size: from the ImageList when imageIndex is valid, or
		/// grayed through ControlPaint when disabled. Without an image, the text fills bounds
		/// unclipped. An empty bounds draws nothing.
		/// </summary>
		public static void DrawTextAndImage( Graphics graphics,  Brush textBrush,  String text,  Image image,  int imageIndex,  ImageList imageList,  Rectangle bounds,  ImageHorizontalAlignment horizontalAlignment,  ImageVerticalAlignment verticalAlignment,  StringFormat format,  Font font,  Boolean rightToLeft,  Boolean enabled,  Color backColor)
		{
			if ( bounds.IsEmpty )
			{
				return;
			}

			if ( image != null )
			{
				Region clipRegion = new Region( bounds );
				Region oldClip = graphics.Clip;
				graphics.Clip = clipRegion;

                Point point = bounds.Location;

                point.X = GetImageLeft(graphics, image.Size, ref bounds, horizontalAlignment, text, format, font, rightToLeft);
                point.Y = GetImageTop(graphics, image.Size, ref bounds, verticalAlignment, text, format, font, rightToLeft);

				if ( enabled )
				{
					if ( imageIndex >= 0 && imageList != null && imageIndex < imageList.Images.Count )
					{
						imageList.Draw( graphics, point.X, point.Y, image.Width, image.Height, imageIndex );
					}
					else
					{
						graphics.DrawImage( image, point.X, point.Y, image.Width, image.Height );
					}
				}
				else
				{
					Bitmap disabledImage = new Bitmap( image, image.Width, image.Height );

					ControlPaint.DrawImageDisabled( graphics, disabledImage, point.X, point.Y, backColor );

					disabledImage.Dispose( );
					disabledImage = null;
				}

				if ( text != "" && textBrush != null )
				{
					graphics.DrawString( text, font, textBrush, bounds, format );
				}

				// The caller's clip is put back before the temporary region is disposed.
				graphics.Clip = oldClip;

				clipRegion.Dispose( );
				clipRegion = null;
			}
			else
			{
				if ( textBrush != null && text != "" )
				{
					graphics.DrawString( text, font, textBrush, bounds, format );
				}
			}
		}

		/// <summary>
		/// Math.Round here uses banker's rounding, so 2.5 gives 2, 3.5 gives 4 and -0.5 gives 0.
		/// </summary>
		public static int RoundToInt( float value)
		{
			return (int) Math.Round( value, 0 );
		}

		/// <summary>
		/// Re-expresses a mouse event's position in target's client coordinates by going through
		/// screen coordinates; button, clicks and wheel delta are copied unchanged. Example: a
		/// click at (5, 5) in a source whose client origin is at screen (100, 100), sent to a
		/// target whose origin is at screen (90, 80), becomes (15, 25).
		/// </summary>
		public static MouseEventArgs TranslateMouseEventArgs(Control source,  Control target,  MouseEventArgs e)
		{
			Point point = new Point(e.X, e.Y);

			point = source.PointToScreen( point );
			point = target.PointToClient( point );

			return new MouseEventArgs( e.Button, e.Clicks, point.X, point.Y, e.Delta );
		}

		/// <summary>
		/// Maps the three flags to a state number for a toggle button. Disabled gives 4 regardless
		/// of the rest, pressed and hot gives 3, hot alone gives 2, pressed but not hot gives 5,
		/// and anything else gives 1. Unlike GetButtonState, a pressed button that the pointer has
		/// left gets its own value.
		/// </summary>
		public static int GetToggleButtonState( Boolean enabled,  Boolean isHot,  Boolean isPressed)
		{
			if ( ! enabled )
			{
				return 4;
			}

			if ( isPressed )
			{
				if ( isHot )
				{
					return 3;
				}
			}

			if ( isHot )
			{
				return 2;
			}

			if ( isPressed )
			{
				return 5;
			}
			
			return 1;
		}

		/// <summary>
		/// Same mapping without the toggle distinction: disabled gives 4, pressed gives 3 whether
		/// hot or not, hot gives 2, and anything else gives 1.
		/// </summary>
		public static int GetButtonState( Boolean enabled,  Boolean isHot,  Boolean isPressed)
		{
			if ( ! enabled )
			{
				return 4;
			}

			if ( isPressed )
			{
				return 3;
			}

			if ( isHot )
			{
				return 2;
			}

			return 1;
		}

		/// <summary>
		/// Draws a frame two pixels outside bounds. With themes, it calls
		/// Internal.Janust.DrawToolbar with state 5, or 6 when active. Without themes it draws by
		/// hand from style. If fillBackground is set, it fills the enlarged area with the brush
		/// from style.a(bounds) and outlines it with a pen built from style.a(isActive, true).
		/// Otherwise it draws only an outline in the style's fore color, or in GrayText when that
		/// is empty. Without themes, a null style draws nothing.
		/// </summary>
		public static void DrawItemFrame(Graphics graphics,  Rectangle bounds,  UIFormatStyle style,  Boolean useThemes,  Boolean isActive,  Boolean fillBackground)
		{
			bounds.Inflate( 2, 2 );

			if ( useThemes )
			{
				int themeState = 5;

				if ( isActive )
				{
					themeState = 6;
				}

				Internal.Janust.DrawToolbar( graphics, bounds, themeState );
			}
			else
			{
				if ( style != null )
				{
					Pen pen = null;

					if ( fillBackground )
					{
						Brush brush = style.a( bounds );

						if ( brush != null )
						{
							graphics.FillRectangle( brush, bounds );
						}

						pen = new Pen( style.a( isActive, true ) );
					}
					else
					{
						if ( style.ForeColor.IsEmpty )
						{
							pen = new Pen( SystemColors.GrayText );
						}
						else
						{
							pen = new Pen( style.ForeColor );
						}
					}

					DrawRectangleBorder( graphics, pen, bounds );

					pen.Dispose( );
					pen = null;
				}
			}
		}

		/// <summary>
		/// Draws four vertical lines of 4 pixels each, one pixel apart and going right from
		/// location. Each line uses a gradient between transparent black and color, and its alpha
		/// grows by alphaStep per line. Example: startAlpha 40 and alphaStep 20 give alphas 40, 60,
		/// 80 and 100. startAlpha + 3 * alphaStep must stay within 0 to 255, or Color.FromArgb
		/// throws.
		/// </summary>
		public static void DrawBottomShadowCorner( Graphics graphics,  Point location,  int startAlpha,  int alphaStep,  Color color)
		{
			Size size = new Size(4, 4);

			for ( int i = 0; i < 4; i++ )
			{
				Color lineColor = Color.FromArgb( startAlpha + alphaStep * i, color );
				Color transparent = Color.FromArgb( 0, 0, 0, 0 );

				Rectangle lineBounds = new Rectangle( location, size );

				if ( lineBounds.Height > 0 && lineBounds.Width > 0 )
				{
					LinearGradientBrush brush = new LinearGradientBrush( lineBounds, transparent, lineColor, 270.0f );

					Pen pen = new Pen( brush );
					
					Point end = location;
					end.Y = end.Y + 3;

					graphics.DrawLine( pen, location, end );

					pen.Dispose( );
					pen = null;

					brush.Dispose( );
					brush = null;
				}

				location.Offset( 1, 0 );
			}
		}

		/// <summary>
		/// Horizontal counterpart: four lines going down from location, each fading from color at
		/// its left end toward transparent at its right end. Alpha steps the same way as in
		/// DrawBottomShadowCorner.
		/// </summary>
		public static void DrawRightShadowCorner( Graphics graphics,  Point location,  int startAlpha,  int alphaStep,  Color color)
		{
			Size size = new Size(4, 4);

			for ( int i = 0; i < 4; i++ )
			{
				Color lineColor = Color.FromArgb( startAlpha + alphaStep * i, color );
				Color transparent = Color.FromArgb( 0, 0, 0, 0 );

				Rectangle lineBounds = new Rectangle( location, size );

				if ( lineBounds.Width > 0 && lineBounds.Height > 0 )
				{
					LinearGradientBrush brush = new LinearGradientBrush( lineBounds, lineColor, transparent, 0.0f );

					Pen pen = new Pen( brush );
					
					Point end = location;
					end.X = end.X + 3;

					graphics.DrawLine( pen, location, end );

					pen.Dispose( );
					pen = null;

					brush.Dispose( );
					brush = null;
				}

				location.Offset( 0, 1 );
			}
		}



		/// <summary>
		/// Paints a themed tab background. Top-aligned tabs go straight to
		/// Internal.Janust.DrawTabItem. For the other alignments, the top-aligned shape is drawn
		/// into an off-screen bitmap and then flipped or rotated into place: a vertical flip for
		/// Bottom, 90 degrees for Right, and 270 degrees plus a vertical flip for Left. For Left
		/// and Right the bitmap has width and height swapped, so a 24x80 tab is drawn as 80x24 and
		/// rotated back. Non-top tabs with zero width or height draw nothing.
		/// </summary>
		public static void DrawTabBackground( Graphics graphics,  Rectangle bounds,  Janus.Windows.UI.Tab.TabStripAlignment alignment,  int state)
		{
			if ( alignment == Janus.Windows.UI.Tab.TabStripAlignment.Top )
			{
				Internal.Janust.DrawTabItem( graphics, bounds, state );

				return;
			}

			if ( bounds.Width > 0 && bounds.Height > 0 )
			{
				Bitmap bitmap = null;
				Graphics bitmapGraphics = null;
				
				if ( alignment == Janus.Windows.UI.Tab.TabStripAlignment.Bottom )
				{
					bitmap = new Bitmap( bounds.Width, bounds.Height );
					bitmapGraphics = Graphics.FromImage( bitmap );

					Internal.Janust.DrawTabItem( bitmapGraphics, new Rectangle( 0, 0, bounds.Width, bounds.Height ), state );

					bitmap.RotateFlip( RotateFlipType.RotateNoneFlipY );
				}
				else if ( alignment == Janus.Windows.UI.Tab.TabStripAlignment.Right )
				{
					Rectangle rotatedBounds = new Rectangle(0, 0, bounds.Height, bounds.Width);

					bitmap = new Bitmap( bounds.Height, bounds.Width );
					bitmapGraphics = Graphics.FromImage( bitmap );

					Internal.Janust.DrawTabItem( bitmapGraphics, rotatedBounds, state );

					bitmap.RotateFlip( RotateFlipType.Rotate90FlipNone );
				}
				else
				{
					Rectangle rotatedBounds = new Rectangle(0, 0, bounds.Height, bounds.Width);

					bitmap = new Bitmap( bounds.Height, bounds.Width );
					bitmapGraphics = Graphics.FromImage( bitmap );

					Internal.Janust.DrawTabItem( bitmapGraphics, rotatedBounds, state );

					bitmap.RotateFlip( RotateFlipType.Rotate270FlipY );
				}

				graphics.DrawImageUnscaled( bitmap, bounds );

				bitmap.Dispose( );
				bitmap = null;

				bitmapGraphics.Dispose( );
				bitmapGraphics = null;
			}
		}

		/// <summary>
		/// Returns a solid brush for color under an alpha mode, or null when there is nothing to
		/// paint. Empty mode counts as Opaque and uses color as given. Transparent empties the
		/// color and so returns null. UseAlpha applies alpha, with -1 meaning fully opaque 255. An
		/// empty color under Opaque also yields null, so callers must check for null and must
		/// dispose any brush they get. Alpha values outside 0 to 255, other than -1, make
		/// Color.FromArgb throw.
		/// </summary>
		public static Brush CreateBrush(Color color,  int alpha,  AlphaMode alphaMode)
		{
			if ( alphaMode == AlphaMode.Empty )
			{
				alphaMode = AlphaMode.Opaque;
			}

			switch ( alphaMode )
			{
				case AlphaMode.Transparent:
				{
					color = Color.Empty;

					break;
				}

				case AlphaMode.UseAlpha:
				{
					if ( alpha == -1 )
					{
						alpha = 255;
					}

					color = Color.FromArgb( alpha, color );

					break;
				}
			}

			if ( ! color.IsEmpty )
			{
				return new SolidBrush( color );
			}

			return null;
		}

		/// <summary>
		/// Gradient counterpart of CreateBrush. It returns null for an empty rectangle or for
		/// Transparent mode, and applies alpha to both colors for UseAlpha. It then picks the
		/// gradient angle: 0 degrees for Horizontal, 90 for Vertical, 45 for Diagonal and 225 for
		/// DiagonalBackwards. Any other gradient mode gives a solid brush of startColor. The
		/// returned brush belongs to the caller.
		/// </summary>
		public static Brush CreateGradientBrush( Color startColor,  Color endColor,  Rectangle bounds,  BackgroundGradientMode gradientMode,  int alpha,  AlphaMode alphaMode)
		{
			if ( bounds.Width > 0 && bounds.Height > 0 )
			{
				if ( alphaMode == AlphaMode.Empty )
				{
					alphaMode = AlphaMode.Opaque;
				}

				switch ( alphaMode )
				{
					case AlphaMode.Transparent:
					{
						return null;
					}

					case AlphaMode.UseAlpha:
					{
						if ( alpha == -1 )
						{
							alpha = 255;
						}

						startColor = Color.FromArgb( alpha, startColor );
						endColor = Color.FromArgb( alpha, endColor );

						break;
					}
				}

				switch ( gradientMode )
				{
					case BackgroundGradientMode.Horizontal:
					{
						return new LinearGradientBrush( bounds, startColor, endColor, 0.0f );
					}

					case BackgroundGradientMode.Vertical:
					{
						return new LinearGradientBrush( bounds, startColor, endColor, 90.0f );
					}

					case BackgroundGradientMode.Diagonal:
					{
						return new LinearGradientBrush( bounds, startColor, endColor, 45.0f );
					}

					case BackgroundGradientMode.DiagonalBackwards:
					{
						return new LinearGradientBrush( bounds, startColor, endColor, 225.0f );
					}

					default:
					{
						return new SolidBrush( startColor );
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Tiled/hatched window border accross the controls. 
		/// </summary>
		public static void DrawReversibleFrames(Rectangle[] rectangles)
		{
			// Frame thickness in pixels, passed to CreateFrameRegion for each rectangle.
			int sizeBorder = 4;

			// Builds one region from the frame rings of all rectangles, combining them pairwise
			// with XOR so overlapping parts cancel. It then inverts the pixels under that region
			// with a halftone pattern. It draws on the device context returned for a zero window
			// handle, which in GDI is the whole screen, so the frames appear over any window. Each
			// intermediate region handle is deleted as soon as it has been combined. An empty
			// array does nothing.
			if ( rectangles.Length > 0 )
			{
				IntPtr region = CreateFrameRegion( rectangles[ 0 ], sizeBorder );

				for ( int i = 1; i < rectangles.Length; i++ )
				{
					BRARORA.RECT emptyRect = BRARORA.FromRectangle( Rectangle.Empty );

					IntPtr frame = CreateFrameRegion( rectangles[ i ], sizeBorder );
					// CombineRgn needs an existing region to receive its result, so an empty
					// rectangle region is created for it.
					IntPtr combined = BRARORA.CreateRectRgnIndirect( ref emptyRect );

					BRARORA.CombineRgn( combined, region, frame, RGN_XOR );

					BRARORA.DeleteObject( region );
					BRARORA.DeleteObject( frame );

					region = combined;
				}

				IntPtr hDC = BRARORA.GetDC( IntPtr.Zero );
				BRARORA.SelectClipRgn( hDC, region );

				// PatBlt covers the clip box that bounds the region, and the selected clip region
				// limits the inversion to the frame rings themselves.
				BRARORA.RECT clip = new BRARORA.RECT( );
				BRARORA.GetClipBox( hDC, ref clip );

				IntPtr brush = CreateHalftoneBrush( );
				IntPtr oldBrush = BRARORA.SelectObject( hDC, brush );

				BRARORA.PatBlt( hDC, clip.a, clip.b, clip.c - clip.a, clip.d - clip.b, PATINVERT );

				// The previous brush is restored and the clip cleared before the handles are
				// deleted and the device context is released.
				BRARORA.SelectObject( hDC, oldBrush );
				BRARORA.SelectClipRgn( hDC, IntPtr.Zero );

				BRARORA.DeleteObject( region );
				BRARORA.DeleteObject( brush );
				BRARORA.ReleaseDC( IntPtr.Zero, hDC );
			}
		}

		/// <summary>
		/// Returns a GDI pattern brush handle made from an 8x8 50% hatch of white and ControlDark.
		/// The bitmap is rendered with GDI+, turned into an HBITMAP, and placed together with
		/// BS_PATTERN in a LOGBRUSH for CreateBrushIndirect. The HBITMAP is deleted right after the
		/// brush is created. The caller owns the returned handle and must delete it with
		/// DeleteObject, as DrawReversibleFrames does.
		/// </summary>
		internal static IntPtr CreateHalftoneBrush( )
		{
			using ( Bitmap bitmap = new Bitmap( 8, 8, PixelFormat.Format32bppArgb ) )
			{
				using ( Graphics graphics = Graphics.FromImage( bitmap ) )
				{
					using ( Brush hatchBrush = new HatchBrush( HatchStyle.Percent50, Color.White, SystemColors.ControlDark ) )
					{
						graphics.FillRectangle( hatchBrush, 0, 0, 8, 8 );
					}
				}

				IntPtr hBitmap = bitmap.GetHbitmap( );

				BRARORA.LOGBRUSH logBrush = new BRARORA.LOGBRUSH( );
				logBrush.a = BS_PATTERN;
				logBrush.c = hBitmap;

				IntPtr brush = BRARORA.CreateBrushIndirect( ref logBrush );
				BRARORA.DeleteObject( hBitmap );
				return brush;
			}
		}

		/// <summary>
		/// Returns a GDI region handle for a ring borderSize pixels thick along the inside of
		/// bounds, made by XOR of the outer rectangle with the rectangle inset by borderSize.
		/// Example: bounds (0, 0, 100, 50) and border 4 give an inner (4, 4, 92, 42) and a 4-pixel
		/// ring. If bounds is not both wider and taller than borderSize, or borderSize is not
		/// positive, the full rectangle region is returned instead. The caller owns the handle.
		/// </summary>
		internal static IntPtr CreateFrameRegion( Rectangle bounds,  int borderSize)
		{
			BRARORA.RECT rect = BRARORA.FromRectangle( bounds );

			IntPtr outer = BRARORA.CreateRectRgnIndirect( ref rect );

			if ( bounds.Width > borderSize && borderSize > 0 && bounds.Height > borderSize )
			{
				bounds.Inflate( -borderSize, -borderSize );

				rect = BRARORA.FromRectangle( bounds );

				IntPtr inner = BRARORA.CreateRectRgnIndirect( ref rect );

				BRARORA.RECT emptyRect = new BRARORA.RECT( );
				IntPtr frame = BRARORA.CreateRectRgnIndirect( ref emptyRect );

				BRARORA.CombineRgn( frame, outer, inner, RGN_XOR );

				BRARORA.DeleteObject( outer );
				BRARORA.DeleteObject( inner );

				outer = frame;
			}

			return outer;
		}

		/// <summary>
		/// Draws a one-pixel outline on the inside edge of bounds, using Right - 1 and Bottom - 1
		/// so nothing falls outside, and returns bounds inset by one. Example: (0, 0, 10, 10) draws
		/// on columns and rows 0 and 9 and returns (1, 1, 8, 8).
		/// </summary>
		public static Rectangle DrawRectangleBorder( Graphics graphics, Pen pen, Rectangle bounds)
		{
			graphics.DrawLine( pen, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top );
			graphics.DrawLine( pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top );
			graphics.DrawLine( pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1 );
			graphics.DrawLine( pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1 );

			bounds.Inflate( -1, -1 );

			return bounds;
		}

		/// <summary>
		/// Draws a flat button that shows a one-pixel 3D edge only when hot or pressed. Hot looks
		/// raised, with light on the top-left and dark on the bottom-right; pressed looks sunken,
		/// with the colors reversed. An empty backColor falls back to the system control color. The
		/// image is then drawn centered, with its black pixels recolored to foreColor.
		/// </summary>
		public static void DrawStandardButton(Graphics graphics,  Image image,  Rectangle bounds,  Boolean isPressed,  Boolean isHot,  Color backColor,  Color foreColor)
		{
			Pen pen = null;

			if ( backColor.IsEmpty )
			{
				backColor = SystemColors.Control;
			}

			if ( isHot || isPressed )
			{
				if ( isPressed )
				{
					pen = new Pen( ControlPaint.Dark( backColor ) );
				}
				else
				{
					pen = new Pen( ControlPaint.LightLight( backColor ) );
				}

				graphics.DrawLine( pen, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top );
				graphics.DrawLine( pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top );

				pen.Dispose( );

				if ( isPressed )
				{
					pen = new Pen( ControlPaint.LightLight( backColor ) );
				}
				else
				{
					pen = new Pen( ControlPaint.Dark( backColor ) );
				}

				graphics.DrawLine( pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1 );
				graphics.DrawLine( pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1 );

				pen.Dispose( );
				pen = null;
			}

			if ( image != null )
			{
				DrawImageRecolored( graphics, image, bounds, foreColor );
			}
		}


		/// <summary>
		/// Draws image at its natural size, centered in bounds. Only pixels that are exactly opaque
		/// black are replaced with color, through a one-entry remap table; all other colors keep
		/// their value. Example: a 16x16 image in bounds (0, 0, 20, 20) is placed at (2, 2).
		/// </summary>
		public static void DrawImageRecolored(Graphics graphics,  Image image,  Rectangle bounds,  Color color)
		{
			ImageAttributes attributes = new ImageAttributes( );
			ColorMap colorMap = new ColorMap( );
			colorMap.NewColor = color;
			colorMap.OldColor = Color.Black;
			ColorMap[] remapTable;

			remapTable = new ColorMap[] {colorMap};

			attributes.SetRemapTable( remapTable );

			Rectangle imageBounds = new Rectangle(bounds.Left + (bounds.Width - image.Width) / 2, bounds.Top + (bounds.Height - image.Height) / 2, image.Width, image.Height);

			graphics.DrawImage( image, imageBounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes );

			attributes.Dispose( );
			attributes = null;
		}

		/// <summary>
		/// Draws a triangular arrow, centered in bounds, that points down for a positive direction
		/// and up otherwise; size sets the arrow's width. The width is rounded to an odd pixel
		/// count before halving. Example: size 9 gives 9 / 2 + 1 = 5, height 5 / 2 + 1 = 3 and
		/// half-width 2. With bounds height 15, the base is at top + 5 and the tip at top + 7.
		/// </summary>
		public static void DrawVerticalArrow( Graphics graphics, int size,  Rectangle bounds,  int direction,  Pen pen,  Boolean filled)
		{
			int halfWidth = size / 2 + 1;

			if ( halfWidth % 2 == 0 )
			{
				halfWidth--;
			}

			int height = halfWidth / 2 + 1;
			halfWidth = halfWidth / 2;

			int tipY, x, baseY;

			if ( direction > 0 )
			{
				baseY = bounds.Top + (bounds.Height - height) / 2 - 1;
				tipY = bounds.Top + (bounds.Height - height) / 2 + height - 2;
			}
			else
			{
				baseY = bounds.Top + (bounds.Height - height) / 2 + height;
				tipY = bounds.Top + (bounds.Height - height) / 2 + 1;
			}

			x = bounds.Left + (bounds.Width - halfWidth) / 2;

			// Two slanted sides run from the tip to each end of the base. The base itself is
			// shortened by one pixel at each end, where the sides already meet it.
			graphics.DrawLine( pen, x, tipY, x + halfWidth, baseY );
			graphics.DrawLine( pen, x, tipY, x - halfWidth, baseY );
			graphics.DrawLine( pen, x + halfWidth - 1, baseY, x - halfWidth + 1, baseY );

			// Fill rows start as wide as the base, 2 * halfWidth + 1 pixels, and shrink by two per
			// row while moving one row toward the tip; with half-width 2 that gives rows of 5, 3
			// and 1 pixels. direction is added once per row, so it is expected to be 1 or -1.
			if ( filled )
			{
				x -= halfWidth;
				halfWidth = (halfWidth * 2) + 1;

				while ( halfWidth >= 0 )
				{
					graphics.DrawLine( pen, x, baseY, x + halfWidth - 1, baseY );
					x++;
					halfWidth -= 2;
					baseY += direction;
				}
			}
		}

		/// <summary>
		/// Sideways version of DrawVerticalArrow: a positive direction points right, otherwise
		/// left, and size sets the arrow's height. It uses the same odd rounding, slanted sides,
		/// shortened base and fill, here done in columns.
		/// </summary>
		public static void DrawHorizontalArrow( Graphics graphics, int size,  Rectangle bounds,  int direction,  Pen pen,  Boolean filled)
		{
			int halfHeight = size / 2 + 1;

			if ( halfHeight % 2 == 0 )
			{
				halfHeight--;
			}

			int width = halfHeight / 2 + 1;
			halfHeight = halfHeight / 2;

			int y, tipX, baseX;

			if ( direction > 0 )
			{
				baseX = bounds.Left + (bounds.Width - width) / 2 - 1;
				tipX = bounds.Left + (bounds.Width - width) / 2 + width - 2;
			}
			else
			{
				tipX = bounds.Left + (bounds.Width - width) / 2 + 1;
				baseX = bounds.Left + (bounds.Width - width) / 2 + width;
			}

			y = bounds.Top + (bounds.Height - halfHeight) / 2;

			graphics.DrawLine( pen, tipX, y, baseX, y + halfHeight );
			graphics.DrawLine( pen, tipX, y, baseX, y - halfHeight );
			graphics.DrawLine( pen, baseX, y + halfHeight - 1, baseX, y - halfHeight + 1 );

			if ( filled )
			{
				y -= halfHeight;
				halfHeight = (halfHeight * 2) + 1;

				while ( halfHeight >= 0 )
				{
					graphics.DrawLine( pen, baseX, y, baseX, y + halfHeight - 1 );
					baseX += direction;
					halfHeight -= 2;
					y++;
				}
			}
		}

		/// <summary>
		/// Draws a horizontal triangle twice to look engraved: first in a light shade one pixel
		/// down and right, then in the dark shade at the given position on top of it.
		/// </summary>
		public static void DrawEmbossedHorizontalTriangle( Graphics graphics, int size,  Rectangle bounds,  int direction,  Color color)
		{
			Pen lightPen = new Pen( ControlPaint.LightLight( color ) );
			Pen darkPen = new Pen( ControlPaint.Dark( color, 0.0f ) );

			bounds.Offset( 1, 1 );
			DrawHorizontalTriangle( graphics, size, bounds, direction, lightPen );

			bounds.Offset( -1, -1 );
			DrawHorizontalTriangle( graphics, size, bounds, direction, darkPen );

			lightPen.Dispose( );
			lightPen = null;

			darkPen.Dispose( );
			darkPen = null;
		}

		/// <summary>
		/// Draws a filled triangle pointing right for direction 1 and left for -1, as columns that
		/// shrink by two pixels per step toward the tip. length is size / 2, made odd by
		/// subtracting one when even. Size 10 gives columns of 5 and 3 pixels and then, when one
		/// pixel remains, a two-pixel horizontal stub ending at the tip column. A size below 2
		/// leaves length at -1 and draws nothing.
		/// </summary>
		public static void DrawHorizontalTriangle( Graphics graphics, int size,  Rectangle bounds,  int direction,  Pen pen)
		{
			int length = size / 2;

			if ( length % 2 == 0 )
			{
				length--;
			}

			int width = length / 2 + 1;
			int y, x;

			if ( direction > 0 )
			{
				x = bounds.Left + (bounds.Width - width) / 2;
			}
			else
			{
				x = bounds.Left + (bounds.Width - width) / 2 + width - 1;
			}

			y = bounds.Top + (bounds.Height - length) / 2;

			while ( length >= 0 )
			{
				if ( length == 1 )
				{
					graphics.DrawLine( pen, x - direction, y, x, y );
				}
				else
				{
					graphics.DrawLine( pen, x, y, x, y + length - 1 );
				}

				x += direction;
				length -= 2;
				y++;
			}
		}

		/// <summary>
		/// Vertical counterpart of DrawEmbossedHorizontalTriangle, with the same light copy drawn
		/// one pixel down and right beneath the dark one.
		/// </summary>
		public static void DrawEmbossedVerticalTriangle(Graphics graphics,  int size,  Rectangle bounds,  int direction,  Color color)
		{
			Pen lightPen = new Pen( ControlPaint.LightLight( color ) );
			Pen darkPen = new Pen( ControlPaint.Dark( color, 0.0f ) );

			bounds.Offset( 1, 1 );
			DrawVerticalTriangle( graphics, size, bounds, direction, lightPen );

			bounds.Offset( -1, -1 );
			DrawVerticalTriangle( graphics, size, bounds, direction, darkPen );

			lightPen.Dispose( );
			lightPen = null;

			darkPen.Dispose( );
			darkPen = null;
		}

		/// <summary>
		/// Same as DrawHorizontalTriangle but with rows instead of columns: direction 1 points down
		/// and -1 points up. It uses the same odd length, rows shrinking by two, and a two-pixel
		/// vertical stub for the last single pixel. Example: size 10 gives rows of 5 and 3 pixels,
		/// then the stub.
		/// </summary>
		public static void DrawVerticalTriangle( Graphics graphics, int size,  Rectangle bounds,  int direction,  Pen pen)
		{
			int length = size / 2;

			if ( length % 2 == 0 )
			{
				length--;
			}

			int height = length / 2 + 1;
			int y;

			if ( direction > 0 )
			{
				y = bounds.Top + (bounds.Height - height) / 2;
			}
			else
			{
				y = bounds.Top + (bounds.Height - height) / 2 + height - 1;
			}

			int x = bounds.Left + (bounds.Width - length) / 2;

			while ( length >= 0 )
			{
				if ( length == 1 )
				{
					graphics.DrawLine( pen, x, y - direction, x, y );
				}
				else
				{
					graphics.DrawLine( pen, x, y, x + length - 1, y );
				}

				x++;
				length -= 2;
				y += direction;
			}
		}

		/// <summary>
		/// Mixes two colors channel by channel: ratio is color1's weight and 1 - ratio is color2's,
		/// and each result is rounded and capped at 255. Example: red 200 and 100 with ratio 0.25
		/// give 200 * 0.25 + 100 * 0.75 = 125. An empty color returns the other color unchanged. A
		/// blended result is fully opaque, because alpha is not mixed. Math.Round sends midpoints
		/// to the even neighbor.
		/// </summary>
		public static Color BlendColors(Color color1,  Color color2,  float ratio)
		{
			if ( color1 == Color.Empty )
			{
				return color2;
			}

			if ( color2 == Color.Empty )
			{
				return color1;
			}
			
			float red, green, blue;
			red = (float) color1.R * ratio + ((float) color2.R) * (1.0F - ratio);
			int r = (int) Math.Round( (double) red, 0 );
			green = (float) color1.G * ratio + ((float) color2.G) * (1.0F - ratio);
			int g = (int) Math.Round( (double) green, 0 );
			blue = (float) color1.B * ratio + ((float) color2.B) * (1.0F - ratio);
			int b = (int) Math.Round( (double) blue, 0 );

			if ( r > 255 )
			{
				r = 255;
			}

			if ( g > 255 )
			{
				g = 255;
			}

			if ( b > 255 )
			{
				b = 255;
			}

			return Color.FromArgb( r, g, b );
		}

		/// <summary>
		/// Color-based counterpart of the appearance DrawBorder, with the same ring layout and
		/// return insets. The four shades come from the system palette when backColor is the
		/// Control or Window system color, and are derived from backColor with ControlPaint
		/// otherwise. Flat draws a single ring in borderColor. Each pen is created for one pair of
		/// lines and disposed right after.
		/// </summary>
		public static Rectangle DrawBorder( Graphics graphics,  Color backColor,  Color borderColor,  Rectangle bounds,  BorderStyle borderStyle)
		{
			if ( borderStyle == BorderStyle.None )
			{
				return bounds;
			}

			Color lightLight;
			Color light;
			Color dark;
			Color darkDark;

			// Equals also compares known-color state, so only the actual system colors match here,
			// not an ARGB copy of them.
			if ( backColor.Equals( SystemColors.Control ) || backColor.Equals( SystemColors.Window ) )
			{
				dark = SystemColors.ControlDark;
				darkDark = SystemColors.ControlDarkDark;
				light = SystemColors.ControlLight;
				lightLight = SystemColors.ControlLightLight;
			}
			else
			{
				dark = ControlPaint.Dark( backColor, 0.0f );
				darkDark = ControlPaint.Dark( backColor );
				light = ControlPaint.Light( backColor );
				lightLight = ControlPaint.LightLight( backColor );
			}

			Pen pen = null;

			if ( borderStyle == BorderStyle.Flat )
			{
				pen = new Pen( borderColor );
			
				bounds = DrawRectangleBorder( graphics, pen, bounds );
				
				pen.Dispose( );
				pen = null;

				return bounds;
			}

			switch ( borderStyle )
			{
				case BorderStyle.RaisedLight3D:
				case BorderStyle.Raised:
				{
					pen = new Pen( lightLight );
					break;
				}

				case BorderStyle.SunkenLight3D:
				case BorderStyle.Sunken:
				{
					pen = new Pen( dark );
					break;
				}
			}

			graphics.DrawLine( pen, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top );
			graphics.DrawLine( pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top );

			pen.Dispose( );
			pen = null;

			switch ( borderStyle )
			{
				case BorderStyle.Raised:
				{
					pen = new Pen( darkDark );
					break;
				}

				case BorderStyle.RaisedLight3D:
				{
					pen = new Pen( dark );
					break;
				}

				case BorderStyle.SunkenLight3D:
				case BorderStyle.Sunken:
				{
					pen = new Pen( lightLight );
					break;
				}
			}

			graphics.DrawLine( pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1 );
			graphics.DrawLine( pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1 );
			
			pen.Dispose( );
			pen = null;

			if ( borderStyle == BorderStyle.Raised || borderStyle == BorderStyle.Sunken )
			{
				bounds.Inflate( -1, -1 );

				if ( borderStyle == BorderStyle.Raised )
				{
					pen = new Pen( light );
				}
				else
				{
					pen = new Pen( darkDark );
				}

				graphics.DrawLine( pen, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top );
				graphics.DrawLine( pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top );

				pen.Dispose( );
				pen = null;

				if ( borderStyle == BorderStyle.Raised )
				{
					pen = new Pen( dark );
				}
				else
				{
					pen = new Pen( light );
				}

				graphics.DrawLine( pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1 );
				graphics.DrawLine( pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1 );

				pen.Dispose( );
				pen = null;
			}

			if ( borderStyle != BorderStyle.None )
			{
				bounds.Inflate( -1, -1 );
			}

			return bounds;
		}

		/// <summary>
		/// Builds a short label for a command-manager object. The manager and its collections get
		/// fixed names. A command bar, context menu or command gets "[Index]", with " - 'Key'"
		/// added when the key is not empty. A category gets its category name, and anything else
		/// gets an empty string. Example: a command at index 3 with key Open gives "[3] - 'Open'",
		/// and with an empty key just "[3]".
		/// </summary>
		public static String GetObjectDisplayName(CommandBars.UICommandManager manager,  Object value)
		{
			String name = "";

			if ( value is CommandBars.UICommandManager )
			{
				name = "CommandManager";
			}
			else if ( value is CommandBars.UICommandBarCollection )
			{
				name = "CommandBars";
			}
			else if ( value is CommandBars.UICommandCollection )
			{
				name = "Commands";
			}
			else if ( value is CommandBars.UIContextMenuCollection )
			{
				name = "ContextMenus";
			}
			else if ( value is CommandBars.UICommandBar )
			{
				CommandBars.UICommandBar commandBar = (CommandBars.UICommandBar) value;
				
				name = "[" + commandBar.Index + "]";

				if ( commandBar.Key.Length > 0 )
				{
					name = name + " - '" + commandBar.Key + "'";
				}
			}
			else if ( value is CommandBars.UIContextMenu )
			{
				CommandBars.UIContextMenu contextMenu = (CommandBars.UIContextMenu) value;
				
				name = "[" + contextMenu.Index + "]";

				if ( contextMenu.Key.Length > 0 )
				{
					name = name + " - '" + contextMenu.Key + "'";
				}
			}
			else if ( value is CommandBars.UICommand )
			{
				CommandBars.UICommand command = (CommandBars.UICommand) value;
				
				name = "[" + command.Index + "]";

				if ( command.Key.Length > 0 )
				{
					name = name + " - '" + command.Key + "'";
				}
			}
			else if ( value is CommandBars.UICommandCategory )
			{
				CommandBars.UICommandCategory category = (CommandBars.UICommandCategory) value;
				
				if ( category.CategoryName.Length > 0 )
				{
					name = category.CategoryName;
				}
			}

			return name;
		}
	}
}
