/*
 * Supplies static painting and comparison helpers used to draw the grid at design time. The brush
 * factories turn a color, an alpha value and an AlphaMode into a solid brush, a gradient brush or
 * null, where null means nothing should be painted. DrawBorder and DrawFlatBorder paint one-pixel
 * edges and return the rectangle shrunk past them, so callers draw content into the returned
 * bounds. DrawImageAndText calls GetImageX and then GetImageY, and each of these may shrink the
 * by-ref text rectangle to make room for the image before the text is drawn into it.
 * GetObjectReference builds a text path for a grid component from its type, index and key.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using Janus.Data;
using Janus.Web.GridEX.Designer;
using Janus.Web.GridEX;

namespace Janus.Web.GridEX.Designer.Internal
{
	internal class PaintHelper
	{
	
		/// <summary>
		/// Returns true when the upper-cased name equals one of four prefixes, or is one of them
		/// followed by text that int.Parse accepts. For example, "dfborder12" becomes "DFBORDER12"
		/// and its suffix "12" parses, so the result is true; "DFBORDERx" gives false. A name with
		/// no known prefix returns false without any parsing.
		/// </summary>
		internal static bool HasKnownPrefix(string name)
		{
			string prefix1 = "JSBORDER";
			string prefix2 = "DFBORDER";
			string prefix3 = "DFSIZEABLE";
			string prefix4 = "RSIZEABLE";
			name = name.ToUpper();
			if (name.StartsWith(prefix1))
			{
				if (name == prefix1)
					return true;
				name = name.Substring(prefix1.Length);
			}
			else if (name.StartsWith(prefix2))
			{
				if (name == prefix2)
					return true;
				name = name.Substring(prefix2.Length);
			}
			else if (name.StartsWith(prefix3))
			{
				if (name == prefix3)
					return true;
				name = name.Substring(prefix3.Length);
			}
			else if (name.StartsWith(prefix4))
			{
				if (name == prefix4)
					return true;
				name = name.Substring(prefix4.Length);
			}
			else
				return false;
			// The parsed number is discarded, because only the attempt matters. Any parse failure,
			// including a suffix beyond int range, lands in the catch and gives false. Because
			// int.Parse allows a leading sign and surrounding spaces, "JSBORDER-3" also counts as
			// known.
			try
			{
				int.Parse(name);
				return true;
			}
			catch
			{
                return false;
            }

		}

		/// <summary>
		/// Whether a mask is a numeric format string (a standard numeric format letter with an
		/// optional precision, such as "N2" or "C"), which the mask editor tests with its numeric box.
		/// </summary>
		internal static bool CheckMask(string mask)
		{
			return mask != null && System.Text.RegularExpressions.Regex.IsMatch(mask, "^[CcDdEeFfGgNnPpXx][0-9]{0,2}$");
		}

		/// <summary>
		/// Math.Round rounds midpoints to the nearest even number, so 2.5 gives 2 and 3.5 gives 4.
		/// </summary>
		public static int Round(float value)
		{
			return (int)Math.Round(value);
		}
			
		/// <summary>
		/// A weightAt0 of 1 yields colorAt0 and a weight of 0 yields colorAt1. Each channel is
		/// truncated toward zero: red channels of 200 and 100 at weight 0.25 give 50 + 75 = 125.
		/// Input alpha is ignored, so the result is always opaque. The weight must stay within
		/// 0..1, because otherwise a channel can leave 0..255 and Color.FromArgb throws.
		/// </summary>
		public static Color BlendColors(Color colorAt0, Color colorAt1, float weightAt0)
		{
			int red = (int)(colorAt0.R*weightAt0 + colorAt1.R*(1f-weightAt0));
			int green = (int)(colorAt0.G*weightAt0 + colorAt1.G*(1f-weightAt0));
			int blue = (int)(colorAt0.B*weightAt0 + colorAt1.B*(1f-weightAt0));
	        
			return Color.FromArgb(red,green,blue);	
		}

		/// <summary>
		/// Returns a negative, zero or positive result in the IComparer sense. When a comparer is
		/// given, it alone decides. Otherwise DBNull counts as null, two strings use string.Compare
		/// with the case flag, two nulls are equal and null sorts before any value.
		/// </summary>
		public static int CompareValues(object value1, object value2, IComparer comparer, bool ignoreCaseWhenComparingString)
		{
			int result = 0;
			try
			{
			    if (comparer == null)
			    {
			        // If either value is DBNull convert it to null.
			        if (value1 == System.DBNull.Value) value1 = null;
			        if (value2 == System.DBNull.Value) value2 = null;
			        // null is smaller than any other value; values that do not implement
			        // IComparable and are not the same object compare as greater.
			        if (value1 is string && value2 is string)
			        {
			            result = string.Compare((string)value1, (string)value2, ignoreCaseWhenComparingString);
			        }
			        else if (value1 != null)
			        {
			            if (value2 != null)
			            {
			                // value2 goes to CompareTo unchanged, so mixed types such as an int
			                // against a string usually throw and end in the catch with 1. A string
			                // against DBNull reaches this line as well, and String.CompareTo(null)
			                // returns 1, which keeps null first.
			                if (value1 is IComparable)
			                    result = ((IComparable)value1).CompareTo(value2);
			                else if (value1 == value2)
			                    result = 0;
			                else
			                    result = 1;
			            }
			            else
			                result = 1;
			        }
			        else if (value2 != null)
			            result = -1; 
			    }
			    else
			    {
			        result = comparer.Compare(value1,value2);
			    }
			}
			catch
			{
				// Any exception from CompareTo or from the custom comparer is reported as
				// "greater" instead of being propagated.
				result = 1;
			}
			return result;
		}
		
		/// <summary>
		/// Default is treated as Opaque, which keeps the color and its own alpha. Transparent
		/// forces Color.Empty, so null is returned and the caller must skip painting; an empty
		/// input color also gives null in Opaque mode. UseAlpha replaces the alpha, where -1 means
		/// 255; any other value outside 0..255 makes Color.FromArgb throw.
		/// </summary>
		public static Brush CreateBrush(Color color, int alpha, AlphaMode alphaMode) 
		{
			if (alphaMode == AlphaMode.Default)
				alphaMode = AlphaMode.Opaque;
			Color brushColor = color;

			switch (alphaMode)
			{
				case AlphaMode.Transparent:
					brushColor = Color.Empty;
					break;
				case AlphaMode.UseAlpha:
					if (alpha == -1) alpha = 255;
					brushColor = Color.FromArgb(alpha, color);
					break;
			}
			if (!brushColor.IsEmpty)
				return new SolidBrush(brushColor);

			return null;
		}

		/// <summary>
		/// Builds an 8x8 bitmap filled with the background. Foreground dots go on even rows of even
		/// columns and odd rows of odd columns, so every pixel whose x + y is even is a dot, which
		/// forms a checkerboard. Both colors are forced fully opaque before use.
		/// </summary>
		internal static Pen CreateDottedPen(Color foreColor, Color backColor) 
		{
			Bitmap pattern = new Bitmap(8, 8);
			Graphics gr = Graphics.FromImage(pattern);
			Brush br = new SolidBrush(Color.FromArgb(255, backColor));
			gr.FillRectangle(br, 0, 0, 8, 8);
			br.Dispose(); br = null;
			gr.Dispose(); gr = null;
			Color dotColor = Color.FromArgb(255, foreColor);
	        
			int x;
			int evenY;
			int oddY;
			for (x=0; x<8; x++)
			{
				if (x % 2 == 0)
				{
					for (evenY=0; evenY < 8; evenY+=2)
						pattern.SetPixel(x, evenY, dotColor);
				}
				else
				{
					for (oddY=1; oddY < 8; oddY+=2)
						pattern.SetPixel(x, oddY, dotColor);
				}
			}
			if (backColor.Equals(Color.Empty))
				pattern.MakeTransparent(backColor);

			// The caller owns the returned pen and must dispose it; the bitmap and the texture
			// brush used to build it are released before returning.
			br = new TextureBrush(pattern); 
			Pen pen = new Pen(br, 1);
			pattern.Dispose(); pattern = null;
			br.Dispose(); br = null;
			return pen;
		}

		/// <summary>
		/// Follows the same alpha rules as CreateBrush, except that Transparent returns null before
		/// any brush exists. Angles: 0 runs left to right, 90 runs top to bottom, 45 runs toward
		/// the bottom right, and 225 runs from the bottom right back to the top left. Any other
		/// mode gives a solid color1 brush and ignores color2. The gradient cases need bounds with
		/// nonzero width and height.
		/// </summary>
		public static Brush CreateBackgroundBrush(Color color1, Color color2, Rectangle bounds, 
			BackgroundGradientMode gradientMode, int alpha, AlphaMode alphaMode) 
		{
			if (alphaMode == AlphaMode.Default)
				alphaMode = AlphaMode.Opaque;
			switch (alphaMode)
			{
				case AlphaMode.Transparent:
					return null;
				case AlphaMode.UseAlpha:
					if (alpha == -1) alpha = 255; color1 = Color.FromArgb(alpha, color1); color2 = Color.FromArgb(alpha, color2);
					break;
			}
			switch (gradientMode)
			{
				case BackgroundGradientMode.Horizontal:
					return new LinearGradientBrush(bounds, color1, color2, 0f);
				case BackgroundGradientMode.Vertical:
					return new LinearGradientBrush(bounds, color1, color2, 90f);
				case BackgroundGradientMode.Diagonal:
					return new LinearGradientBrush(bounds, color1, color2, 45f);
				case BackgroundGradientMode.DiagonalBackwards:
					return new LinearGradientBrush(bounds, color1, color2, 225f);
				default:
					return new SolidBrush(color1);
			}
		}

		/// <summary>
		/// Paints a 3D frame and returns bounds inset past what was drawn. Light3D styles draw one
		/// ring: top and left in one pen, bottom and right in another. Raised and Sunken add an
		/// inner ring. For example, Raised on (0,0,10,10) draws an outer light/dark-shadow ring,
		/// then an inner highlight/shadow ring at (1,1,8,8), and returns (2,2,6,6).
		/// </summary>
		public static Rectangle DrawBorder(Graphics graphics, ButtonVisualStyle painter, Rectangle bounds, BorderStyle borderStyle)
		{
			if (painter == null || borderStyle == BorderStyle.None)
				return bounds;
			Pen pen = null;
	
			if (borderStyle == BorderStyle.Flat)
				return DrawFlatBorder(graphics, painter.FlatBorderPen, bounds);

			switch (borderStyle)
			{
				case BorderStyle.RaisedLight3D:
				case BorderStyle.Raised:
					pen = painter.ControlLightPen;
					break;
				case BorderStyle.SunkenLight3D:
				case BorderStyle.Sunken:
					pen = painter.ControlDarkPen;
					break;
			}

			// Right and Bottom are exclusive, so Right - 1 and Bottom - 1 are the last pixel
			// column and row inside bounds.
			graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top);
			graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);

			switch (borderStyle)
			{
				case BorderStyle.Raised:
					pen = painter.ControlDarkDarkPen;
					break;
				case BorderStyle.RaisedLight3D:
					pen = painter.ControlDarkPen;
					break;
				case BorderStyle.SunkenLight3D:
				case BorderStyle.Sunken:
					pen = painter.ControlLightPen;
					break;
			}
	       	
			graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
			graphics.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);

			if (borderStyle==BorderStyle.Raised || borderStyle==BorderStyle.Sunken)
			{
				bounds.Inflate(-1,-1);
				if (borderStyle == BorderStyle.Raised)
					pen = painter.ControlLightLightPen;
				else
					pen = painter.ControlDarkDarkPen;
				graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top);
				graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);

				if (borderStyle == BorderStyle.Raised)
					pen = painter.ControlDarkPen;
				else
					pen = painter.ControlLightLightPen;
				graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
				graphics.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
			}
			// This is always true here, because None has already returned. It removes the outer
			// ring, so the total inset is two pixels for Raised and Sunken and one pixel for the
			// Light3D styles.
			if (borderStyle != BorderStyle.None)
				bounds.Inflate(-1,-1);
			return bounds;
		}

		/// <summary>
		/// Draws nothing when bounds are empty. With an image, clipping is narrowed to bounds so
		/// neither the image nor the text spills out, and the previous clip is restored afterward.
		/// X is computed before Y, and both may shrink bounds, so DrawString receives whatever
		/// rectangle remains after both adjustments.
		/// </summary>
		public static void DrawImageAndText(Graphics graphics, Brush textBrush, string text, Image image, Rectangle bounds, 
			ImageHorizontalAlignment imageHorizontalAlignment, ImageVerticalAlignment imageVerticalAlignment, StringFormat format, Font font, bool rightToLeft)
		{
			if (!bounds.IsEmpty)
			{
				if (image != null)
				{
					Region clipRegion = new Region(bounds);
					Region oldClip = graphics.Clip; graphics.Clip = clipRegion;
					Point imageLocation = bounds.Location;
					imageLocation.X = GetImageX(graphics, image.Size, ref bounds, imageHorizontalAlignment, text, format, font, rightToLeft);
					// In the BottomOfText case, GetImageY measures text against the width that
					// GetImageX may already have narrowed.
					imageLocation.Y = GetImageY(graphics, image.Size, ref bounds, imageVerticalAlignment, text, format, font, rightToLeft);
					graphics.DrawImage(image, imageLocation.X, imageLocation.Y, image.Width, image.Height);
					if (text != "" && textBrush != null)
						graphics.DrawString(text, font, textBrush, bounds, format);
					graphics.Clip = oldClip;
					clipRegion.Dispose(); clipRegion = null;
					return;
				}

				if (textBrush != null && text != "")
					graphics.DrawString(text, font, textBrush, bounds, format);
			}
		}

		/// <summary>
		/// Uses one pen for all four outermost edges and returns a one-pixel inset, so (0,0,10,10)
		/// becomes (1,1,8,8).
		/// </summary>
		public static Rectangle DrawFlatBorder(Graphics graphics, Pen pen, Rectangle bounds)
		{
			graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top);
			graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
			graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
			graphics.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
	       	
			bounds.Inflate(-1,-1);
			return bounds;
		}

		/// <summary>
		/// Maps the vertical alignment. Any value other than Near or Far, including Center, becomes
		/// Center.
		/// </summary>
		public static StringAlignment GetLineAlignment(TextAlignment alignment)
		{
			switch (alignment)
			{
				case TextAlignment.Near:
					return StringAlignment.Near;
				case TextAlignment.Far:
					return StringAlignment.Far;
				default:
					return StringAlignment.Center;
			}
		}

		// This function converts Horizontal Alignment
		public static StringAlignment GetHorizontalAlignment(TextAlignment alignment)
		{
			// Unlike GetLineAlignment, the fallback here is Near, so an unlisted value aligns text
			// to the start rather than the center.
			switch (alignment)
			{
				case TextAlignment.Center:
					return StringAlignment.Center;
				case TextAlignment.Far:
					return StringAlignment.Far;
				default:
					return StringAlignment.Near;
			}
		}
        
		/// <summary>
		/// A null style gives near horizontal and centered vertical alignment. Text is trimmed with
		/// an ellipsis. The caller owns the returned format and must dispose it.
		/// </summary>
		public static StringFormat CreateStringFormat(PaintGridEXFormatStyle style)
		{
			StringFormat format = new StringFormat();

			if (style != null)
				format.Alignment = GetHorizontalAlignment(style.TextAlignment);
			else
				format.Alignment = StringAlignment.Near;

			format.Trimming = StringTrimming.EllipsisCharacter;

			if (style != null)
				format.LineAlignment = GetLineAlignment(style.LineAlignment);
			else
				format.LineAlignment = StringAlignment.Center;

			// NoWrap keeps text on one line, and it is also the flag GetImageX checks to choose
			// its measured-width AfterText branch.
			format.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;

			return format;
		}
		
		/// <summary>
		/// Returns the image's left x. For BeforeText and AfterText, it also changes bounds by ref
		/// so the text leaves room for the image, usually with a 2-pixel gap. rightToLeft mirrors
		/// Near, Far and the text-relative modes.
		/// </summary>
		public static int GetImageX(Graphics graphics, Size imageSize, ref Rectangle bounds, ImageHorizontalAlignment alignment,
			string text, StringFormat format, Font font, bool rightToLeft)
		{
			int round;
			switch (alignment)
			{
				case ImageHorizontalAlignment.Near:
					if (rightToLeft)
						return bounds.Right - imageSize.Width;
					else
						return bounds.Left;
				case ImageHorizontalAlignment.Center:
					return bounds.Left + (bounds.Width - imageSize.Width)/2;
				case ImageHorizontalAlignment.Far:
					if (rightToLeft)
						return bounds.Left;
					else
						return bounds.Right - imageSize.Width;
				case ImageHorizontalAlignment.AfterText:
					if ((format.FormatFlags & StringFormatFlags.NoWrap) != 0)
					{
					    // Width 0 means no wrapping limit. The text rectangle shrinks to the
					    // measured width plus 2, and the image follows the text. For example, with
					    // X=0 and W=100, text 40.6 wide gives 42, so bounds.Width becomes 42 and
					    // the image starts at x=42.
					    round = (int)(graphics.MeasureString(text, font, 0, format).Width + 2);
					    if (rightToLeft)
					    {
					        bounds.X = bounds.Right - round;
					        bounds.Width = round;
					        return bounds.Right - imageSize.Width;
					    }
					    else
					    {
					        bounds.Width = round;
					        return bounds.Right;
					    }
					}
					else
					{
						if (rightToLeft)
						{
							bounds.X += imageSize.Width + 2;
							bounds.Width -= (imageSize.Width + 2);
							return bounds.X - (imageSize.Width + 2);
						}
						else
						{
							// Without NoWrap, the image sits at the far edge. The text loses the
							// image width plus 2 pixels, so the image ends exactly at the original
							// right edge.
							bounds.Width -= (imageSize.Width + 2);
							return bounds.Right + 2;
						}
					}
				// Left to right, the image takes the old left edge and the text starts after it.
				// For example, X=10, W=100 and a 16-pixel image give the image x=10 and the text
				// X=28, W=82.
				default: //BeforeText
					if (rightToLeft)
					{
						bounds.Width -= (imageSize.Width + 2);
						return bounds.Right + 2;
					}
					else
					{
						round = bounds.X;
						bounds.X += imageSize.Width + 2;
						bounds.Width -= (imageSize.Width + 2);
						return round;
					}
			}
		}

		/// <summary>
		/// Returns the image's top y. Only BottomOfText and TopOfText change bounds.
		/// </summary>
		public static int GetImageY(Graphics graphics, Size imageSize, ref Rectangle bounds, ImageVerticalAlignment alignment,
			string text, StringFormat format, Font font, bool rightToLeft)
		{
			int round;
			switch (alignment)
			{
				case ImageVerticalAlignment.BottomOfText:
					// Measures wrapped text height within the current width, shrinks bounds to
					// that height and places the image just below. For example, Top 5 and text
					// 14.7 high give height 14 and an image at y=19.
					round = (int)graphics.MeasureString(text, font, bounds.Width, format).Height;
					bounds.Height = round;
					return bounds.Bottom;

				case ImageVerticalAlignment.Near:
					return bounds.Top;

				case ImageVerticalAlignment.Far:
					return bounds.Bottom - imageSize.Height;

				case ImageVerticalAlignment.TopOfText:
					// Puts the image at the top and pushes the text below it with a 2-pixel gap,
					// the vertical counterpart of BeforeText.
					round = bounds.Top;
					bounds.Y += imageSize.Height + 2;
					bounds.Height -= (imageSize.Height + 2);
					return round;

				default:
					// Centers the image vertically. The integer division truncates toward zero, so
					// an image taller than bounds starts above Top: a height of 10 against 15
					// gives Top - 2.
					return bounds.Top + (bounds.Height - imageSize.Height)/2;
			}
		}

		/// <summary>
		/// Branches are tried in order, and the first type that matches decides the result.
		/// Collections yield a GetOwner() test. Elements yield Collection[index], plus .Find(key)
		/// when a key is set. Unrecognized components yield an empty string. For example, a column
		/// at index 2 keyed "Name" gives Columns[2].Find("Name").
		/// </summary>
		public static string GetObjectReference(GridEX grid, object component)
		{
			string reference="";
			if (component is GridEXColumn)
			{
				GridEXColumn column = (GridEXColumn) component;
				reference = "Columns[" + ((JanusCollectionElement)column).Index + "]";
				if (column.Key.Length > 0)
					reference +=  ".Find(\"" + column.Key + "\")";
			}
			else if (component is GridEXDropDown)
			{
				GridEXDropDown dropDown = (GridEXDropDown)component;
				// A drop-down that belongs to no collection has no index, so only its owner type
				// is referenced.
				if (dropDown.DropDownCollection == null)
					reference = "GetOwner() is GridEXDropDownCollection";
				else
				{
					reference = "DropDowns[" + dropDown.DropDownCollection.IndexOf(dropDown) + "]";					
					if (dropDown.Key.Length > 0)
						reference +=  ".Find(\"" + dropDown.Key + "\")";
				}
			}
			else if (component is GridEX)
			{
				GridEX gridEX = (GridEX)component;
				reference = "GetOwner() is GridEX";
				if (gridEX.Site!=null)
					reference +=  " AND Name=\"" + gridEX.Site.Name + "\"";
			}
			else if (component is GridEXTable)
			{
				GridEXTable table = (GridEXTable)component;
				// The root table is identified by its owner type. Any other table is identified
				// only by its key.
				if (table.GridEX != null && table.GridEX.RootTable == table)
				{
					reference = "GetOwner() is GridEXInvisibleRootTable";
					if (table.Key.Length > 0)
						reference += " AND Key=\"" + table.Key + "\"";
				}
				else
				{
					reference = "Key=\"" + table.Key + "\"";
				}
			}
			else if (component is GridEXColumnCollection)
			{
				reference = "GetOwner() is GridEXColumnCollection";
			}
			else if (component is GridEXStoredFilterCollection)
			{
				reference = "GetOwner() is GridEXStoredFilterCollection";
			}
			else if (component is GridEXGroupHeaderTotalCollection)
			{
				reference = "GetOwner() is GroupHeaderTotalCollection";
			}
			else if (component is GridEXGroupHeaderTotal)
			{
				GridEXGroupHeaderTotal total = (GridEXGroupHeaderTotal) component;
				reference = "Columns[" + ((JanusCollectionElement)total).Index + "]";
				if (total.Key.Length > 0)
					reference +=  ".Find(\"" + total.Key + "\")";
			}
			else if (component is GridEXColumnSetCollection)
			{
				reference = "GetOwner() is GridEXColumnSetCollection";
			}
			else if (component is GridEXColumnSet)
			{
				GridEXColumnSet columnSet = (GridEXColumnSet) component;
				reference = "ColumnSets[" + columnSet.Index + "]";
				if (columnSet.Key.Length > 0)
					reference +=  ".Find(\"" + columnSet.Key + "\")";
			}
			else if (component is GridEXFormatConditionCollection)
			{
				reference = "GetOwner() is GridEXFormatConditionCollection";
			}
			else if (component is GridEXFormatCondition)
			{
				GridEXFormatCondition condition = (GridEXFormatCondition) component;
				reference = "FormatConditions[" + ((JanusCollectionElement)condition).Index + "]";
				if (condition.Key.Length > 0)
					reference +=  ".Find(\"" + condition.Key + "\")";
			}
			else if (component is GridEXSortKeyCollection)
			{
				reference = "GetOwner() is GridEXSortKeyCollection";
			}
			else if (component is GridEXSortKey)
			{
				GridEXSortKey sortKey = (GridEXSortKey) component;
				reference = "SortKeys[" + ((JanusCollectionElement)sortKey).Index + "]";
				// Sort keys, like the groups below, are further qualified by their column's key,
				// or by the column's index when that key is empty.
				if (sortKey.Column != null)
				{
					if (sortKey.Column.Key.Length > 0)
						reference +=  ".Find(\"" + sortKey.Column.Key + "\")";
					else
						reference +=  ".Find(Columns[" + ((JanusCollectionElement)sortKey.Column).Index + "])";
				}
			}
			else if (component is GridEXGroupCollection)
			{
				reference = "GetOwner() is GridEXGroupCollection";
			}
			else if (component is GridEXGroup)
			{
				GridEXGroup group = (GridEXGroup) component;
				reference = "GroupByColumns[" + ((JanusCollectionElement)group).Index + "]";
				if (group.Column != null)
				{
					if (group.Column.Key.Length > 0)
						reference +=  ".Find(\"" + group.Column.Key + "\")";
					else
						reference +=  ".Find(Columns[" + ((JanusCollectionElement)group.Column).Index + "])";
				}
			}
			else if (component is GridEXChildTableCollection)
			{
				reference = "GetOwner() is GridEXChildTableCollection";
			}
			else if (component is GridEXFormatStyleCollection)
			{
				reference = "GetOwner() is GridEXFormatStyleCollection";
			}
			else if (component is GridEXFormatStyle)
			{
				GridEXFormatStyle style = (GridEXFormatStyle)component;
				// A style owned by the grid itself is referenced by its PredefinedStyle name. A
				// style in a style collection gets its index and key, or an owner test when the
				// key is empty. Any other owner leaves the reference empty.
				if (((IGridEXFormatStyleDesigner)style).GetOwner() == grid)
					reference = style.PredefinedStyle.ToString();
				else if (((IGridEXFormatStyleDesigner)style).GetOwner() is GridEXFormatStyleCollection)
				{
					reference = "FormatStyles[" + 
						((GridEXFormatStyleCollection)((IGridEXFormatStyleDesigner)style).GetOwner()).IndexOf(style) + "]";
					if (style.Key.Length > 0)
						reference +=  ".Find(\"" + style.Key + "\")";
					else
						reference += " AND GetOwner() is GridEXFormatStyleCollection";
				}
			}
			else if (component is GridEXDropDownCollection)
			{
				reference = "GetOwner() is GridEXDropDownCollection";
			}
			else if (component is GridEXCustomGroupCollection)
			{
				reference = "GetOwner() is GridEXCustomGroupCollection";
			}
			else if (component is GridEXPageNavigatorPanel)
			{
				// Panels are named by their concrete type. A panel of none of the listed types
				// gets an empty string.
				if (component is GridEXPageNavigatorEmptyPanel)
				{
					reference = "GridEXPageNavigatorEmptyPanel";
				}
				else if (component is GridEXPageNavigatorItemCountPanel)
				{
					reference = "GridEXPageNavigatorItemCountPanel";
				}
				else if (component is GridEXPageNavigatorNextBlockPanel)
				{
					reference = "GridEXPageNavigatorNextBlockPanel";
				}
				else if (component is GridEXPageNavigatorNextPagePanel)
				{
					reference = "GridEXPageNavigatorNextPagePanel";
				}
				else if (component is GridEXPageNavigatorPageSelectorDropDownPanel)
				{
					reference = "GridEXPageNavigatorPageSelectorDropDownPanel";
				}
				else if (component is GridEXPageNavigatorPageSizeSelectorDropDownPanel)
				{
					reference = "GridEXPageNavigatorPageSizeSelectorDropDownPanel";
				}
				else if (component is GridEXPageNavigatorPreviousBlockPanel)
				{
					reference = "GridEXPageNavigatorPreviousBlockPanel";
				}
				else if (component is GridEXPageNavigatorPreviousPagePanel)
				{
					reference = "GridEXPageNavigatorPreviousPagePanel";
				}
				else if (component is GridEXPageNavigatorTemplatePanel)
				{
					reference = "GridEXPageNavigatorTemplatePanel";
				}
			}
			return reference;
		}
	}
}
