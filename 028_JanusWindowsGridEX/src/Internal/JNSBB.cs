/*
 * Static helper class for a grid control. It parses text into typed cell values and computes
 * aggregates (count, min, max, sum, average, standard deviation) over lists of rows. It also
 * compares and string-matches cell values and paints borders, gradients, background images and
 * image-plus-text layouts with GDI+. Most methods keep no state; the only shared state is the
 * lazily filled cursor cache plus the static name prefix and reference date. Image-and-text layout
 * runs in two steps, SetHorizontalAlignment then SetVerticalAlignment: each returns one image
 * coordinate and may shrink the text rectangle passed by ref, and DrawImageText and
 * MeasureImageText call them in that order.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Runtime.Serialization;
using Janus.Windows.GridEX.EditControls;
using System.Reflection;
using Janus.Windows.GridEX.Export;

namespace Janus.Windows.GridEX.Internal
{
	internal class JNSBB
	{
		/// <summary>
		/// Cache for GetSharedCursor; it stays null until the first call and then holds the same
		/// Cursor instance for the life of the process.
		/// </summary>
		static Cursor sharedCursor=null;
		
		
		/// <summary>
		/// Resource text read once when the class is first used; IsNumberedName builds its four
		/// quoted and bracketed forms from it.
		/// </summary>
		private static readonly string namePrefix=Strings.GetString(Strings.ks);
        public static DateTime ReferenceDate = DateTime.Today;
		
		/// <summary>
		/// Returns true when the upper-cased name is one of the four prefix forms, alone or
		/// followed by text that Int32.Parse accepts. Example: a quote, then the prefix, then "12"
		/// gives true, while a trailing "X1" fails the parse and gives false. Name must be
		/// non-null, since ToUpper is called on it first.
		/// </summary>
		internal static bool IsNumberedName(string name)
		{
			string quotePrefix="'"+JNSBB.namePrefix;
			string quoteSuffix=JNSBB.namePrefix+"'";
			string bracketPrefix="["+JNSBB.namePrefix;
            string bracketSuffix = JNSBB.namePrefix + "]";
            // Upper-casing happens before the StartsWith tests, so only the name is case-folded;
            // the built forms are compared exactly as they are.
            name=name.ToUpper();
			
			// The branches are tried in order and only the first match is stripped; a name
			// matching none of the four returns false without parsing.
			if(name.StartsWith(quotePrefix))
			{
				if(name == quotePrefix)
					return true;
				name=name.Substring(quotePrefix.Length);
			}
			else if(name.StartsWith(quoteSuffix))
			{
				if(name == quoteSuffix)
					return true;
				name=name.Substring(quoteSuffix.Length);
			}
			else if(name.StartsWith(bracketPrefix))
			{
				if(name == bracketPrefix)
					return true;
				name=name.Substring(bracketPrefix.Length);
			}
			else if(name.StartsWith(bracketSuffix))
			{
				if(name == bracketSuffix)
					return true;
				name=name.Substring(bracketSuffix.Length);
			}
			else
				return false;
			
			// Int32.Parse uses the current culture and accepts a leading sign and surrounding
			// spaces; any parse or overflow exception is turned into false.
			try
			{
				System.Int32.Parse(name);
				return true;
			}
			catch
			{
				return false;
			}
		}
		
		/// <summary>
		/// Walks the parent's tab order with forward set to false, starting from the given control,
		/// and returns the first control whose CanSelect is true. When the walk runs off the end,
		/// it restarts once from the parent's boundary by passing null. The parent must be
		/// non-null. If the loop comes back to the start, the control itself is returned.
		/// </summary>
		internal static Control GetNextControl(Control control)
		{
			if(control != null)
			{
				Control next = control.Parent.GetNextControl(control,false);
				while(next!= control)
				{
					if(next==null)
					{
						// Restarting with null wraps the search around the parent's child list; if
						// that still yields nothing, the loop breaks and null is returned.
						next = control.Parent.GetNextControl(null,false);
						if(next == null)
							break;
					}
					
					if(next != null && next.CanSelect == true)
						break;
					// Steps from the found control through its own parent, so the walk stays in
					// whatever container that control belongs to.
					next = next.Parent.GetNextControl(next,false);
				}
				return next;
			}
			return null;
		}

		/// <summary>
		/// Private constructor: the class only exposes static members and is never instantiated.
		/// </summary>
		private JNSBB()
		{
		}
		
		internal static CultureInfo CurrentCulture
		{
			get
			{
				return Application.CurrentCulture;
			}
		}
		
		/// <summary>
		/// Draws the image on top of a solid fill of tColor at the same pixel size, so transparent
		/// pixels take on that color. Returns a new Bitmap that the caller must dispose. A null
		/// image or any drawing exception yields null.
		/// </summary>
		internal static Image GetEventArgsByColorIMAGE(Image tmpImage, Color tColor)
		{
			if(tmpImage == null)
				return null;
			try
			{
				Rectangle rect = new Rectangle(0,0,tmpImage.Width,tmpImage.Height);
				Bitmap tmpBitmap = new Bitmap(tmpImage.Width,tmpImage.Height);
				Graphics graphics = System.Drawing.Graphics.FromImage(tmpBitmap);
				Brush brush = new System.Drawing.SolidBrush(tColor);
				graphics.FillRectangle(brush,rect);
				graphics.DrawImage(tmpImage,rect,rect,System.Drawing.GraphicsUnit.Pixel);
				brush.Dispose();
				graphics.Dispose();
				return tmpBitmap;
			}
			catch
			{
				return null;
			}	
		}
		
		internal static string GetEventArgsByObject(object value)
		{
			if(value == null)
				return string.Empty;
			return value.ToString();
		}
		
		/// <summary>
		/// Converts cell text to a value of the target type. Numbers and dates parse with
		/// Application.CurrentCulture, while the culture argument is used only in the Boolean
		/// comparison. Parse failures surface as FormatException or OverflowException to the
		/// caller.
		/// </summary>
		internal static object GetEventArgsByStringObejctType(string text, Type type, System.Globalization.CultureInfo culture)
		{
			switch(Type.GetTypeCode(type))
			{
				case TypeCode.Boolean:
				{
					// Boolean text is matched case-insensitively against "True" and "False";
					// anything else, including empty text, throws InvalidCastException.
					if (string.Compare(text, bool.TrueString, true, culture) == 0)
						return true;
					if (string.Compare(text, bool.FalseString, true, culture) == 0)
						return false;
					throw new InvalidCastException();
				}
				case TypeCode.DateTime:
				{
					// NoCurrentDateDefault makes a time-only string get the minimum date instead
					// of today's date, and the whitespace flags allow blanks anywhere in the text.
					return DateTime.Parse(text, Application.CurrentCulture.DateTimeFormat, DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.NoCurrentDateDefault);
				}
				case TypeCode.Decimal:
				{
					// NumberStyles.Currency accepts currency symbols, thousands separators,
					// parentheses and a decimal point. For example, in an en-US culture
					// "$1,234.50" parses to 1234.50.
					return decimal.Parse(text, NumberStyles.Currency, Application.CurrentCulture.NumberFormat);
				}
				case TypeCode.Double:
				{
					return double.Parse(text, NumberStyles.Float, Application.CurrentCulture.NumberFormat);
				}
				case TypeCode.Single:
				{
					return float.Parse(text, NumberStyles.Float, Application.CurrentCulture.NumberFormat);
				}
				case TypeCode.Int16:
				{
					return short.Parse(text, NumberStyles.Integer, Application.CurrentCulture.NumberFormat);
				}
				case TypeCode.Int32:
				{
					return int.Parse(text, NumberStyles.Integer, Application.CurrentCulture.NumberFormat);
				}
				case TypeCode.Int64:
				{
					return long.Parse(text, NumberStyles.Integer, Application.CurrentCulture.NumberFormat);
				}
				case TypeCode.UInt16:
				{
					return ushort.Parse(text, NumberStyles.Integer, Application.CurrentCulture.NumberFormat);
				}
				case TypeCode.UInt32:
				{
					return uint.Parse(text, NumberStyles.Integer, Application.CurrentCulture.NumberFormat);
				}
				case TypeCode.UInt64:
				{
					return ulong.Parse(text, NumberStyles.Integer, Application.CurrentCulture.NumberFormat);
				}
				default:
					// String, Char, Byte, SByte and the remaining type codes fall through to
					// Convert.ChangeType with its default culture handling.
					return System.Convert.ChangeType(text, type);
				// Object-typed targets try TimeSpan and Guid first, then the type's own
				// TypeConverter; if none applies, the original text is returned unchanged rather
				// than throwing.
				case TypeCode.Object:
				{
					if(type == typeof(TimeSpan))
						return TimeSpan.Parse(text);
					
					if(type == typeof(Guid))
						return new Guid(text);
					
					object converted=JNSBB.ConvertUsingTypeConverter(text, type);
					if(converted != null)
						return converted;					
					return text;
				}
			}
		}

		/// <summary>
		/// Looks only at a TypeConverterAttribute declared directly on the type (inherit is false)
		/// and uses the first one. It instantiates the named converter type and converts from
		/// string with the current culture. Returns null when there is no attribute or the
		/// converter cannot read strings, which sends the caller to its plain-text fallback.
		/// </summary>
		private static object ConvertUsingTypeConverter(string text,Type type)
		{
			object[] attributes=type.GetCustomAttributes(typeof(TypeConverterAttribute),false);

			if(attributes.Length > 0)
			{
				Type converterType=System.Type.GetType(((TypeConverterAttribute)attributes[0]).ConverterTypeName);
				TypeConverter converter=(TypeConverter)System.Activator.CreateInstance(converterType,false);
                    
				if(converter.CanConvertFrom(typeof(string)))
				{
					object result=converter.ConvertFrom(null,Application.CurrentCulture,text);
					return result;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Computes one aggregate over the given rows, optionally limited to rows for which the
		/// condition evaluates true. Every element of rows is cast to JNSBG. Count returns an int,
		/// Sum a double, Average and StdDeviation a double or null, and Min and Max the column's
		/// own value type or null.
		/// </summary>
		internal static object GetDataUsingAggregateDesigner(GridEX grid, GridEXColumn column, AggregateFunction function, GridEXFilterCondition condition,ArrayList rows)
		{
            // None yields null before any argument checks, so a null column is accepted in that
            // case.
            if (function == AggregateFunction.None)
                return null;
			
			// Count is the only function that never reads cell values, so it is the only one
			// allowed without a column.
			if((column == null) && function != AggregateFunction.Count)
				throw new ArgumentNullException();
			
			object value = null;
			double sum = 0;
			int count =0;
			
			switch(function)
			{
				case AggregateFunction.Count:
				{
					// Without a condition, Count is simply the list size and rows are not
					// enumerated.
					if(condition == null)
						return rows.Count;
					foreach(JNSBG row in rows)
					{
						if(condition.Evaluate(row))
							count++;
					}
					return count;
				}
					
				case AggregateFunction.Max:
				{
					object result=null;
					foreach(JNSBG row in rows)
					{
						if(condition != null && condition.Evaluate(row)== false)
							continue;
						
						// Bound columns read straight from the row's data through the column;
						// unbound columns go through the grid row's cell, which is the only place
						// their values live.
						if (column.Bound)
							value =  column.GetRowValue(row);
						else 
							value = grid.GetRow(row).Cells[column].Value;
						// Null and DBNull cells are skipped; the first non-null value seeds the
						// result, and column.Compare decides every later replacement. If every
						// cell is empty, null is returned.
						if(JNSBB.IsNull(value) == false)
						{
							if (null == result)
								result=(value);
							else if(column.Compare(result,value) < 0)
								result=(value);
						}
					}
					return result;
				}
				case AggregateFunction.Min:
				{
					object result=null;
					foreach(JNSBG row in rows)
					{
						if(condition != null && condition.Evaluate(row)== false)
							continue;
						
						if (column.Bound)
							value = column.GetRowValue(row);
						else 
							value = grid.GetRow(row).Cells[column].Value;
						if(JNSBB.IsNull(value) == false)
						{
							if (null == result)
								result=(value);
							else if(column.Compare(result,value) > 0)
								result=(value);
						}
					}
					return result;
				}
				case AggregateFunction.Average:
				{
					foreach(JNSBG row in rows)
					{
						if(condition != null && condition.Evaluate(row)== false)
							continue;
						
						if (column.Bound)
							value = column.GetRowValue(row);
						else 
							value = grid.GetRow(row).Cells[column].Value;
						// IsNumber rejects strings even if they look numeric, so a text cell "5"
						// is not counted or summed.
						if(IsNumber(value))
						{
							sum += System.Convert.ToDouble(value);
							count++;
						}
					}
					
					// The average is the mean of numeric cells only. For 2, 4 and an empty cell,
					// sum 6 and count 2 give 3. No numeric cells returns null instead of dividing
					// by zero.
					if(count >0)
						return sum/count;
					return null;
				}
				case AggregateFunction.Sum:
				{
					foreach(JNSBG row in rows)
					{
						if(condition != null && condition.Evaluate(row)== false)
							continue;
						
						if (column.Bound)
							value = column.GetRowValue(row);
						else 
							value = grid.GetRow(row).Cells[column].Value;
						if(IsNumber(value))
						{
							sum += System.Convert.ToDouble(value);
							count++;
						}
					}
					// Sum is returned as a double even when no row contributes, so an empty or
					// fully filtered list gives 0.0, not null.
					return sum;
				}
					
				case AggregateFunction.ValueCount:
				{
					foreach(JNSBG row in rows)
					{
						if(condition != null && condition.Evaluate(row)== false)
							continue;
						
						if (column.Bound)
							value = column.GetRowValue(row);
						else 
							value = grid.GetRow(row).Cells[column].Value;
						// ValueCount counts non-null cells of any type, including strings, unlike
						// Sum and Average.
						if(JNSBB.IsNull(value) == false)
							count++;
					}
					return count;
				}
				case AggregateFunction.StdDeviation:
				{
					double sumOfSquares=0;
					
					foreach(JNSBG row in rows)
					{
						if(condition != null && condition.Evaluate(row)== false)
							continue;
						
						if (column.Bound)
							value = column.GetRowValue(row);
						else 
							value = grid.GetRow(row).Cells[column].Value;
						if(IsNumber(value))
						{
							double number=System.Convert.ToDouble(value);
							sum += number;
							sumOfSquares += number*number;
							count++;
						}
					}
					if(count > 1)
					{
						// Sample standard deviation in one pass: sqrt((n*Σx² − (Σx)²)/(n*(n−1))).
						// For 2, 4, 6: n=3, Σx=12 and Σx²=56, so (168−144)/6 = 4 and the result is
						// 2.
						return Math.Sqrt((count*sumOfSquares-sum*sum)/(count*(count-1)));
					}
					// Fewer than two numeric values leave the n−1 divisor at zero or below, so
					// null is returned instead.
					return null;
				}
			}
			return null;
		}

		/// <summary>
		/// Loads a bitmap embedded in the assembly, with the resource name resolved relative to the
		/// GridEX type's namespace; the caller owns the returned Bitmap.
		/// </summary>
		public static Image GetResourceImage(string name,Color color)
		{
			Bitmap image = new Bitmap(typeof(GridEX), name);
			return image;
		}
		
		/// <summary>
		/// Reads a cursor from an embedded resource next to the GridEX type and closes the stream
		/// once the Cursor has been built from it.
		/// </summary>
		public static Cursor GetResourceCursor(string name)
		{
			System.IO.Stream stream = typeof(GridEX).Assembly.GetManifestResourceStream(typeof(GridEX),name);
			Cursor cursor= new Cursor(stream);
			stream.Close();
			stream = null;
			return cursor;
		}
		
		public static Image GetResourceIcon(string name)
		{
			
			return (new Icon(typeof(GridEX),name)).ToBitmap();
		}
		
		/// <summary>
		/// Loads the cursor on the first call and hands back that same cached instance on every
		/// later call, so callers must not dispose it.
		/// </summary>
		public static Cursor GetSharedCursor()
		{
			if(sharedCursor==null)
			{
				sharedCursor = JNSBB.GetResourceCursor(Strings.GetString(Strings.ff));
			}
			return sharedCursor;
		}
		
		/// <summary>
		/// Linear blend where ratio weights the first color: 1 gives first, 0 gives second. For R
		/// values 200 and 0 with ratio 0.25, R = 50. Alpha is always 255. A ratio outside 0..1 can
		/// push a component out of 0..255, which makes FromArgb throw.
		/// </summary>
		public static Color interpolateColor(Color first, Color second, float ratio)
		{
			int red=(int)(first.R*ratio+second.R * (1-ratio));
			int green=(int)(first.G*ratio+second.G*(1-ratio));
			int blue=(int)(first.B*ratio+second.B*(1-ratio));

			return Color.FromArgb(red,green,blue);
		}
		
		
		/// <summary>
		/// Re-expresses mouse coordinates from the source control's client space in the target's by
		/// going through screen coordinates; button, clicks and delta are copied unchanged.
		/// </summary>
		public static MouseEventArgs MouseConverter(Control source,Control target, MouseEventArgs e)
		{
			Point point = new Point(e.X,e.Y);
			point=source.PointToScreen(point);
					
			point = target.PointToClient(point);
			return new MouseEventArgs(e.Button,e.Clicks,point.X,point.Y,e.Delta);
		}

		/// <summary>
		/// Any exception from GetValue, such as a missing entry or a failed conversion, yields the
		/// supplied default; this lets older serialized data load without every field.
		/// </summary>
		public static object GetSerializationValue(SerializationInfo info, string name, Type type, object defaultValue)
		{
			try
			{return info.GetValue(name,type);}catch{return defaultValue;}
		}
		
	
		/// <summary>
		/// Maps internal row kinds to the public enum; every kind not listed here is reported as
		/// RowType.Record.
		/// </summary>
		public static RowType ConvertRowType(InternalRowType rowType)
		{
			switch(rowType)
			{
				case (InternalRowType.GroupTotalRow):
					return RowType.GroupFooter;
				case (InternalRowType.GroupHeaderRow):
					return RowType.GroupHeader;
				case InternalRowType.NewRecord:
					return RowType.NewRecord;
				case InternalRowType.TotalRow:
					return RowType.TotalRow;
				case InternalRowType.FilterRow:
					return RowType.FilterRow;
				default:
					return RowType.Record;
			}
		}
		
		/// <summary>
		/// Treats both null and DBNull as empty cell values.
		/// </summary>
		public static bool IsNull(object value)
		{
			if(value == null || System.Convert.IsDBNull(value))
				return true;
			return false;
		}
		
		public static bool IsNumber(object value)
		{
			
			try
			{
				if(value == null || value == System.DBNull.Value)
					return false;
				if(value is string)
					return false;
				System.Convert.ToDouble(value);
			}
			catch
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Default is treated as Opaque, which keeps the color exactly as given, including any
		/// alpha it already carries. Transparent, or an empty input color, returns null, so callers
		/// must allow for drawing nothing. The caller disposes the brush.
		/// </summary>
		public static Brush CreateBrush(Color color, int alpha, AlphaMode alphaMode)
		{
			if(alphaMode == AlphaMode.Default)
				alphaMode = AlphaMode.Opaque;
			
			Color brushColor=color;
			
			switch(alphaMode)
			{
				case AlphaMode.Transparent:
					brushColor = Color.Empty;
					break;
				case AlphaMode.UseAlpha: 
					// An alpha of -1 means fully opaque; any other value must lie in 0..255 or
					// FromArgb throws.
					if(alpha == -1)
						alpha = 255;
					brushColor=Color.FromArgb(alpha,color);
					break;
			}
			
			if(!brushColor.IsEmpty)
				return new SolidBrush(brushColor);
			return null;
		}
		
		/// <summary>
		/// Same alpha handling as the solid overload, applied to both colors. Horizontal, vertical
		/// and the two diagonal modes map to gradient angles 0, 90, 45 and 225. Any other mode
		/// returns a solid brush of color1. Gradient modes need bounds with non-zero width and
		/// height, since LinearGradientBrush rejects an empty rectangle.
		/// </summary>
		public static Brush CreateBrush(Color color1, Color color2, Rectangle bounds, BackgroundGradientMode gradientMode, int alpha, AlphaMode alphaMode)
		{
			if(alphaMode == AlphaMode.Default)
				alphaMode = AlphaMode.Opaque;

			switch(alphaMode)
			{
				case AlphaMode.Transparent:
					return null;
				case AlphaMode.UseAlpha: 
					if(alpha == -1)
						alpha = 255;
					color1=Color.FromArgb(alpha,color1);
					color2=Color.FromArgb(alpha,color2);
					break;
			}
			
			switch (gradientMode)
			{
				case BackgroundGradientMode.Horizontal:
					return new System.Drawing.Drawing2D.LinearGradientBrush(bounds, color1, color2, 0f);
				case BackgroundGradientMode.Vertical:
					return new System.Drawing.Drawing2D.LinearGradientBrush(bounds, color1, color2, 90);
				case BackgroundGradientMode.Diagonal:
					return new System.Drawing.Drawing2D.LinearGradientBrush(bounds, color1, color2, 45);
				case BackgroundGradientMode.DiagonalBackwards:
					return new System.Drawing.Drawing2D.LinearGradientBrush(bounds, color1, color2, 225);
			}
			return new System.Drawing.SolidBrush(color1);
		}

		/// <summary>
		/// Paints the background image in the requested mode and ignores a null image. Stretch
		/// scales the whole image into bounds. Tile and Empty repeat it over fillBounds. Center
		/// draws it at natural size in the middle of bounds.
		/// </summary>
		public static void DrawBackgroundImage(Graphics g, Image image,BackgroundImageDrawMode drawMode,
			Rectangle bounds, Rectangle fillBounds, int alpha, AlphaMode alphaMode)
		{
			if(image == null)
				return;
			switch(drawMode)
			{
				case BackgroundImageDrawMode.Stretch:
				{
					g.DrawImage(image,bounds,new Rectangle(0,0,image.Width,image.Height),GraphicsUnit.Pixel);
					return;
				}
				case BackgroundImageDrawMode.Empty:
				case BackgroundImageDrawMode.Tile:
				{
					Brush textureBrush;
					// TextureBrush tiles from the Graphics origin, not from fillBounds, so tiles
					// line up across adjacent cells painted with the same brush.
					textureBrush=new TextureBrush(image,System.Drawing.Drawing2D.WrapMode.Tile);
					g.FillRectangle(textureBrush,fillBounds);
					textureBrush.Dispose();
					return;
				}
				case BackgroundImageDrawMode.Center:
				{
					// Clipping to bounds crops an image larger than the cell, which would
					// otherwise spill out because of the negative centering offset; the previous
					// clip is restored afterwards.
					Region clip = new Region(bounds);
					Region oldClip=g.Clip;
					g.Clip = clip;
					int x = bounds.X + (bounds.Width-image.Width)/2;
					int y = bounds.Y + (bounds.Height-image.Height)/2;
					
					g.DrawImage(image,new Rectangle(x,y,image.Width,image.Height),new Rectangle(0,0,image.Width,image.Height),GraphicsUnit.Pixel);
					g.Clip = oldClip;
					clip.Dispose();
					return;
				}
				case BackgroundImageDrawMode.None:
					return;
			}
		}
		
		/// <summary>
		/// Returns the image's X coordinate and may move or narrow bounds so that the text drawn
		/// later does not cover the image. Near, Center and Far leave bounds untouched; in
		/// right-to-left layout Near and Far swap sides.
		/// </summary>
		public static int SetHorizontalAlignment(Graphics g, Size imageSize, ref Rectangle bounds,
			ImageHorizontalAlignment alignment, string text, StringFormat format, Font font, bool rightToLeft)
		{
			switch(alignment)
			{
				case ImageHorizontalAlignment.Near:
				{
					if(rightToLeft)
					{
						return bounds.Right - imageSize.Width;
					}
					return bounds.Left;
				}
				case ImageHorizontalAlignment.Center:
				{
					return bounds.Left + (bounds.Width-imageSize.Width)/2;
				}
				case ImageHorizontalAlignment.Far:
				{
					if(rightToLeft)
					{
						return bounds.Left;
					}
					return bounds.Right - imageSize.Width;
				}
				case ImageHorizontalAlignment.AfterText:
				{
					// With NoWrap, the text width is measured (plus 2) and bounds shrink to it, so
					// the image sits directly beside the text instead of at the cell edge.
					if((format.FormatFlags & StringFormatFlags.NoWrap)!=0)
					{
						int textWidth = (int)g.MeasureString(text,font,0,format).Width + 2;
						if(rightToLeft)
						{
							bounds.X = bounds.Right - textWidth;
							bounds.Width = textWidth;
							return bounds.Right - imageSize.Width ;
						}
						bounds.Width = textWidth;
						return bounds.Right; 
					}
					// When wrapping is allowed, the text width cannot be known ahead, so a strip
					// of image width plus 2 is reserved at the side instead.
					if(rightToLeft)
					{
						bounds.X += imageSize.Width+2;
						bounds.Width -= imageSize.Width + 2;
						return bounds.X;
					}
					bounds.Width -= imageSize.Width + 2;
					return bounds.Right + 2;
				}
			}
			// Any other alignment value puts the image before the text. With X=10, Width=100 and a
			// 16-pixel image, left-to-right returns 10 and bounds become X=28, Width=82.
			// Right-to-left keeps X at 10, narrows Width to 82 and returns 94.
			if(rightToLeft)
			{
				bounds.Width -= imageSize.Width + 2;
				return bounds.Right + 2;
			}
			int left=bounds.X;
			bounds.X += imageSize.Width + 2;
			bounds.Width -= imageSize.Width + 2;
			return left;
		}

		/// <summary>
		/// Returns the image's Y coordinate, working like the horizontal step on the vertical axis.
		/// BottomOfText measures the text at the current, possibly already narrowed, width and
		/// places the image just below it. TopOfText pushes the text down by the image height plus
		/// 2. Any other value centers the image vertically.
		/// </summary>
		public static int SetVerticalAlignment(Graphics g, Size imageSize, ref Rectangle bounds, 
			ImageVerticalAlignment alignment, string text, StringFormat format, Font font, bool rightToLeft)
		{
			int textHeight,top;
			switch(alignment)
			{
				case ImageVerticalAlignment.BottomOfText:
				{
					textHeight = (int)g.MeasureString(text,font,bounds.Width,format).Height;
					bounds.Height = textHeight;
					
					return bounds.Bottom; 
				}
				case ImageVerticalAlignment.Near :
				{
					return bounds.Top;
				}
				case ImageVerticalAlignment.Far:
				{
					return bounds.Bottom - imageSize.Height;
				}
				case ImageVerticalAlignment.TopOfText:
				{
					top=bounds.Top;
					bounds.Y += imageSize.Height + 2;
					bounds.Height-=imageSize.Height + 2;
					return top;
				}
				default:
					return bounds.Top + (bounds.Height - imageSize.Height)/2;
			}
		}
		/// <summary>
		/// Draws an optional image and text inside bounds; nothing is drawn when bounds is empty.
		/// The text is skipped when it equals the Strings.ae resource string or when brush is null.
		/// </summary>
		public static void DrawImageText(Graphics g, Brush brush, string text, Image image, 
			Rectangle bounds, ImageHorizontalAlignment horizontalAlignment, ImageVerticalAlignment verticalAlignment, 
			StringFormat format, Font font, bool rightToLeft)
		{
			if(bounds.IsEmpty == false)
			{
				if(image != null)
				{
					// The one-pixel growth lets the clip include the right and bottom edge pixels;
					// the horizontal step must run before the vertical one because BottomOfText
					// measures at the width the horizontal step leaves.
					bounds.Width += 1;
					bounds.Height += 1;
					Region clip = new Region(bounds);
					Region oldClip = g.Clip;
					g.Clip=clip;
					Point location = new Point(bounds.Location.X,bounds.Location.Y);
					location.X = JNSBB.SetHorizontalAlignment(g, image.Size, ref bounds,horizontalAlignment, text, format, font, rightToLeft);
					location.Y = JNSBB.SetVerticalAlignment(g, image.Size, ref bounds, verticalAlignment, text, format, font, rightToLeft);
					g.DrawImage(image,location.X,location.Y,image.Width,image.Height);
		
					if(text != Strings.GetString(Strings.ae) && brush != null)
					{
						RectangleF layout = new RectangleF(bounds.Left,bounds.Top,bounds.Width,bounds.Height);
						g.DrawString(text,font,brush,layout,format);
					}
					// The caller's clip is restored before returning, so the clip change does not
					// leak into later painting on the same Graphics.
					g.Clip = oldClip;
					clip.Dispose();
					clip = null;
					return;
				}
				
				if(brush != null && text != Strings.GetString(Strings.ae))
				{
					RectangleF layout = new RectangleF(bounds.Left,bounds.Top,bounds.Width,bounds.Height);
					g.DrawString(text,font,brush,layout,format);
				}
			}
		}
		
		/// <summary>
		/// Mirrors DrawImageText's layout without drawing and returns the space needed. With an
		/// image, the result is the text size plus the adjusted bounds' left and top. Padding of 3
		/// by 2 is always added, so empty bounds still yield 3 by 2.
		/// </summary>
		public static Size MeasureImageText(Graphics g, GridEXColumn column, string text, Image image, 
			Rectangle bounds, ImageHorizontalAlignment horizontalAlignment, ImageVerticalAlignment verticalAlignment, 
			StringFormat format, Font font, bool rightToLeft)
		{
			
		Size size = Size.Empty;
			
			if(bounds.IsEmpty == false)
			{
				if(image != null)
				{
					Point location = bounds.Location;
					location.X = JNSBB.SetHorizontalAlignment(g, image.Size, ref bounds, horizontalAlignment, text, format, font, rightToLeft);
					location.Y = JNSBB.SetVerticalAlignment(g, image.Size, ref bounds, verticalAlignment, text, format, font, rightToLeft);
					if(text != Strings.GetString(Strings.ae))						
					{
						// A null column or a word-wrapping column measures at the bounds width;
						// otherwise a width of 0 measures the text on a single unconstrained line.
						if(column==null || column.WordWrap)
							size = g.MeasureString(text,font,bounds.Width,format).ToSize();
						else 
							size = g.MeasureString(text,font,0,format).ToSize();
					}
						
					size.Width+=bounds.Left;
					size.Height += bounds.Top;
				}
				else if(text != Strings.GetString(Strings.ae))						
				{
					if(column==null || column.WordWrap)
						size = g.MeasureString(text,font,bounds.Width,format).ToSize();
					else 
						size = g.MeasureString(text,font,0,format).ToSize();
				}
			}
			size.Width+=3;
			size.Height+=2;
			return size;
		}
		
		/// <summary>
		/// Builds a one-pixel pen from a 50 percent hatch of the two colors, giving a dotted look;
		/// the caller owns and disposes the pen.
		/// </summary>
		public static Pen CreateControlPen(Color foreColor, Color backColor)
		{
			Brush brush =new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Percent50, foreColor, backColor);
			Pen pen= new Pen(brush,1);
			brush.Dispose();
			brush=null;
			return pen;
		}
		
		/// <summary>
		/// Ordering used when sorting cell values, unless a custom comparer is supplied. DBNull
		/// becomes null, and null sorts before any value. Two strings compare by the current
		/// culture with optional case folding. IComparable values of the same runtime type use
		/// CompareTo. Mismatched types, unequal non-comparable objects and any exception all give
		/// 1; for example, 1 against "a" and "a" against 1 both return 1.
		/// </summary>
		public static int Compare(object x, object y, IComparer comparer, bool ignoreCase)
		{
			int result=0;
			try
			{
				if(comparer == null)
				{
					if(x == DBNull.Value)
						x = null;
					if(y == DBNull.Value)
						y = null;
					
					
					if (x is string && y is string )
						result = string.Compare((string)x, (string)y, ignoreCase, JNSBB.CurrentCulture);
					else if(!( x == null) )
					{
						if( y != null)
						{
							if( x is System.IComparable )
							{
								if(y.GetType() == x.GetType())
									result= ((IComparable)x) .CompareTo(y);
								else
									result= 1;
							}
							else  if(x == y)
								result= 0;
							else 
								result= 1;
						}
						else
							result = 1;
					}
					else if(!(y == null))
						result = -1;
				}
				else 
					result = comparer.Compare(x,y);
			}
			catch
			{
				result = 1;
			}
			return result;
		}
		
		/// <summary>
		/// Substring match that applies only when both arguments are strings, and returns false
		/// otherwise. Case folding uses ToUpper in the current culture. An empty search string is
		/// found at index 0, so it always matches.
		/// </summary>
		public static bool Contains(object value,object search, bool ignoreCase)
		{
			if(value is string && search is string)
			{
				if(ignoreCase == true)
				{
					value = ((string)value).ToUpper();
					search = ((string)search).ToUpper();
				}
				int index = ((string)value).IndexOf((string)search);
				if(index > -1)
					return true;
			}
			return false;
		}
		
		/// <summary>
		/// Same string-only and case-folding rules as Contains, applied to the end of the value.
		/// </summary>
		public static bool EndsWith(object value,object search, bool ignoreCase)
		{
			if(value is string && search is string)
			{
				if(ignoreCase == true)
				{
					value = ((string)value).ToUpper();
					search = ((string)search).ToUpper();
				}
				return ((string)value).EndsWith((string)search);
			}
			return false;
		}

		
		/// <summary>
		/// Same string-only and case-folding rules as Contains, applied to the start of the value.
		/// </summary>
		public static bool StartsWith(object value,object search, bool ignoreCase)
		{
			if(value is string && search is string)
			{
				if(ignoreCase == true)
				{
					value = ((string)value).ToUpper();
					search = ((string)search).ToUpper();
				}
				
				return ((string)value).StartsWith((string)search);
			}
			return false;
		}
		
		
		/// <summary>
		/// Any alignment value other than Near, Center or Far falls back to Near.
		/// </summary>
		public static StringAlignment ConvertHorizontal(TextAlignment alignment)
		{
			switch(alignment)
			{
				case TextAlignment.Near :
				{
					return StringAlignment.Near;
				}
				case TextAlignment.Center:
				{
					return StringAlignment.Center;
				}
				case TextAlignment.Far:
				{
					return StringAlignment.Far;
				}
			}
			return StringAlignment.Near;
		}
		
		/// <summary>
		/// Same mapping as ConvertHorizontal except that the fallback is Center, which suits
		/// vertical placement in a row.
		/// </summary>
		public static StringAlignment ConvertVertical(TextAlignment alignment)
		{
			switch(alignment)
			{
				case TextAlignment.Near :
				{
					return StringAlignment.Near;
				}
				case TextAlignment.Center:
				{
					return StringAlignment.Center;
				}
				case TextAlignment.Far:
				{
					return StringAlignment.Far;
				}
			}
			return StringAlignment.Center;
		}
		
		/// <summary>
		/// Builds a new StringFormat from the style's alignments, falling back to Near horizontally
		/// and Center vertically when no style is given. The caller disposes it. NoWrap is always
		/// set, which steers SetHorizontalAlignment's AfterText case into its measured-width
		/// branch.
		/// </summary>
		public static StringFormat GetStringFormat(GridEXFormatStyle style)
		{
			StringFormat format = new StringFormat();
			if(style != null)
			{
				format.Alignment = ConvertHorizontal(style.TextAlignment);
			}
			else
			{
				format.Alignment = StringAlignment.Near;
			}
			
			format.Trimming = StringTrimming.EllipsisCharacter;
			
			if(style != null)
			{
				format.LineAlignment = ConvertVertical(style.LineAlignment);
			}
			else
			{
				format.LineAlignment = StringAlignment.Center;
			}
			
			
			
			format.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;
			return format;
		}
		
		/// <summary>
		/// Draws a one-pixel outline on the inside edge of bounds and returns the area inside it.
		/// For bounds (0,0,10,10), lines run at x 0 and 9 and at y 0 and 9, and the result is
		/// (1,1,8,8).
		/// </summary>
		public static Rectangle DrawFlatBorder(Graphics g, Pen pen, Rectangle bounds)
		{

			g.DrawLine(pen,bounds.Left,bounds.Bottom-1,bounds.Left,bounds.Top);
			g.DrawLine(pen,bounds.Left,bounds.Top,bounds.Right-1,bounds.Top);
			
			g.DrawLine(pen,bounds.Left,bounds.Bottom-1,bounds.Right-1,bounds.Bottom-1);
			g.DrawLine(pen,bounds.Right-1,bounds.Top,bounds.Right-1,bounds.Bottom-1);
			bounds.Inflate(-1,-1);
			return bounds;
		}
		
		/// <summary>
		/// Draws a border and returns the client area left inside it. A null style or
		/// BorderStyle.None returns bounds unchanged. Flat and the Light3D styles use one ring and
		/// shrink bounds by 1. Raised and Sunken use two rings and shrink bounds by 2.
		/// </summary>
		public static Rectangle DrawBorder(Graphics g, ControlStyle style, Rectangle bounds, BorderStyle borderStyle)
		{
			if(style == null || borderStyle == BorderStyle.None)
				return bounds;
			
			Pen tmpPen = null;
			if(borderStyle == BorderStyle.Flat)
			{
				return JNSBB.DrawFlatBorder(g,style.FlatBorderPen,bounds);	
			}
			
			switch(borderStyle)
			{
				case BorderStyle.Raised:
				case BorderStyle.RaisedLight3D:
				{
					tmpPen = style.LightPen;
					break;
				}
				case BorderStyle.Sunken:
				case BorderStyle.SunkenLight3D:
				{
					tmpPen = style.DarkPen;
					break;
				}
			} 
			// The top and left edges take the light pen for raised styles and the dark pen for
			// sunken ones, giving the lit-from-top-left look.
			g.DrawLine(tmpPen,bounds.Left,bounds.Bottom-1,bounds.Left,bounds.Top);
			g.DrawLine(tmpPen,bounds.Left,bounds.Top,bounds.Right-1,bounds.Top);				
			//			draw bottom and right border
			switch(borderStyle)
			{
				case BorderStyle.Raised:
				{
					tmpPen = style.ShadowPen;
					break;
				}
				case BorderStyle.RaisedLight3D:
				{
					tmpPen= style.DarkPen;
					break;
				}
				case BorderStyle.SunkenLight3D:
				case BorderStyle.Sunken:
				{
					tmpPen = style.LightPen;
					break;
				}

			} 
			g.DrawLine(tmpPen,bounds.Left,bounds.Bottom-1,bounds.Right-1,bounds.Bottom-1);
			g.DrawLine(tmpPen,bounds.Right-1,bounds.Top,bounds.Right-1,bounds.Bottom-1);
			// The second ring is drawn one pixel further in, with its own pen pair, to deepen the
			// 3D effect of Raised and Sunken.
			if(borderStyle == BorderStyle.Raised || borderStyle == BorderStyle.Sunken)
			{
				bounds.Inflate(-1,-1);
				if(borderStyle == BorderStyle.Raised)
					tmpPen = style.FaceBrushPen;
				else
					tmpPen = style.ShadowPen;
				
				g.DrawLine(tmpPen,bounds.Left,bounds.Bottom-1,bounds.Left,bounds.Top);
				g.DrawLine(tmpPen,bounds.Left,bounds.Top,bounds.Right-1,bounds.Top);				
				//			draw bottom and right border
				if(borderStyle== BorderStyle.Raised)
					tmpPen = style.DarkPen;
				else
					tmpPen=style.FaceBrushPen;
				
				g.DrawLine(tmpPen,bounds.Left,bounds.Bottom-1,bounds.Right-1,bounds.Bottom-1);
				g.DrawLine(tmpPen,bounds.Right-1,bounds.Top,bounds.Right-1,bounds.Bottom-1);

			}
			if(borderStyle != BorderStyle.None)
				bounds.Inflate(-1,-1);
			return bounds;
		}
		
		/// <summary>
		/// Draws a small filled triangle as stacked horizontal lines, each 2 pixels wider than the
		/// last. The apex column comes from half the narrowed width, made odd. A direction of -1
		/// builds upward from the lower third, wide side on top; any other value builds downward
		/// from the upper third. Example: width 14 gives apex offset 7 and 4 lines.
		/// </summary>
		public static void DrawFilterButton(Graphics g,Rectangle bounds,Pen pen, int direction)
		{
			
			bounds.Inflate(-1,0);
			Pen tmpPen = pen;
			int size = bounds.Width/2;
			if(size%2 == 0)
				size--;
			
			Point start,end;
			if(direction ==-1)
			{
				start = new Point(bounds.Left+size,bounds.Top+2*bounds.Height/3-1);
				end = start ;	end.Offset(1,0);
				for(int i=0;i<bounds.Width/3;i++)
				{
					g.DrawLine(tmpPen,start,end);
					start.Offset(-1,-1);
					end.Offset(1,-1);
				}
				return;
			}
			
			start = new Point(bounds.Left+size,bounds.Top+bounds.Height/3+1);
			end = start;	end.Offset(1,0);
			for(int i=bounds.Width/3;i>0;i--)
			{
				g.DrawLine(tmpPen,start,end);
				start.Offset(-1,1);
				end.Offset(1,1);
			}
		}
		
		public static int Ceiling(float value)
		{
			return (int)Math.Ceiling(value);
		}


		/// <summary>
		/// Row height needed for the text. The measured height is clamped between minLines and
		/// maxLines times the font's line height, where 0 or a negative count turns that limit off,
		/// and 4 pixels of padding are added. Example: line height 13, measured 40, maxLines 2
		/// gives 26 + 4 = 30. Text must be non-null.
		/// </summary>
		public static int GetRowHeightByStringFormat(Graphics g, Font font, string text, StringFormat format,
			int width, int minLines, int maxLines)
		{
			int height=0,lineHeight;
			if(font == null)
				return 0;
			lineHeight = Ceiling(font.GetHeight(g));
			
			if(text.Length > 0)
			{
				SizeF textSize;
				if(width > 0)
				{
					textSize=g.MeasureString(text,font,width,format);
				}
				else
				{
					// A width of 0 or less measures against a one-pixel layout width, so wrapping
					// happens at nearly every break opportunity.
					textSize = g.MeasureString(text,font,1,format);
				}
				height = Ceiling(textSize.Height);
			}
			else
				height = lineHeight;
			
			if(minLines > 0 && height < minLines*lineHeight)
				height = minLines * lineHeight;
			
			if(maxLines > 0 && height > maxLines*lineHeight)
				height = maxLines*lineHeight ;

			return height+4;
		}
		
		/// <summary>
		/// Nulls sort first and two DateTimes compare chronologically; any other pair of non-null
		/// values returns 0 and is treated as equal.
		/// </summary>
		public static int Compare(object x, object y)
		{
			if(x==null)
			{
				if(y==null)
					return 0;
				return -1;
			}
			else if(y==null)
			{
				return 1;
			}
			
			if(x is DateTime && y is DateTime)
				return DateTime.Compare((DateTime)x, (DateTime)y);
			return 0;
		}

		public static bool HasConditionalFormatting(GridEXFormatStyle style)
		{
			
			return (style != null) && style.ConditionalFormatStyle != null;
		}

		/// <summary>
		/// Returns a path segment for a designer component, built from resource strings plus an
		/// index or key. Indexed items use the Strings.rd, index and Strings.st pieces, followed by
		/// Strings.xc, key and Strings.ac when the key is not empty. Collections map to fixed
		/// strings. Components of any other type return the Strings.ae string.
		/// </summary>
		public static string getKeypath(GridEX grid, object component)
		{
			string path = Strings.GetString(Strings.ae);
			if(component is GridEXDropDown)
			{
				GridEXDropDown dropDown = (GridEXDropDown)component;
				if(dropDown.DropDownCollection==null)
					path = Strings.GetString(Strings.ae);
				else
				{
					path = Strings.GetString(Strings.rd)+dropDown.DropDownCollection.IndexOf(dropDown)+Strings.GetString(Strings.st);
					if(dropDown.Key.Length > 0)
					{
						path +=Strings.GetString(Strings.xc) +dropDown.Key + Strings.GetString(Strings.ac);
					}
				}	
			}
			else if(component is GridEX)
			{
				GridEX gridEX = (GridEX)component;
				path = Strings.GetString(Strings.ae);
				if(gridEX.Site != null)
				{
					path += Strings.GetString(Strings.qv)+gridEX.Site.Name +Strings.GetString(Strings.qy);
				}
			}
			else if(component is GridEXTable)
			{
				GridEXTable table = (GridEXTable)component;
				// The grid's root table gets a fixed segment, optionally followed by its key; any
				// other table is written with only its key between the Strings.ac pieces.
				if(table.GridEX != null && table.GridEX.RootTable== table)
				{
					path =Strings.GetString(Strings.zi);
					if(table.Key.Length > 0)
					{
						path +=Strings.GetString(Strings.xc)+table.Key;
					}
				}
				else
				{
					path = Strings.GetString(Strings.ac)+table.Key+Strings.GetString(Strings.ac);
				}
			}
			else if(component is GridEXColumnCollection)
			{
				path =Strings.GetString(Strings.wy);
			}
			else if(component is GridEXStoredFilterCollection)
			{
				path = Strings.GetString(Strings.qr);
			}
			else if(component is GridEXColumn)
			{
				GridEXColumn column = (GridEXColumn)component;
				path = Strings.GetString(Strings.rd)+column.Index+Strings.GetString(Strings.st);
				if(column.Key.Length > 0)
				{
					path +=Strings.GetString(Strings.xc) +column.Key + Strings.GetString(Strings.ac);
				}
			}
			else if(component is GridEXGroupHeaderTotalCollection)
			{
				path = Strings.GetString(Strings.pt);
			}
			else if(component is GridEXGroupHeaderTotal)
			{
				GridEXGroupHeaderTotal total = (GridEXGroupHeaderTotal)component;
				path = Strings.GetString(Strings.rd)+total.aq().IndexOf(total)+Strings.GetString(Strings.st);
				if(total.Key.Length > 0)
				{
					path +=Strings.GetString(Strings.xc) +total.Key + Strings.GetString(Strings.ac);
				}
			}
			else if(component is GridEXColumnSetCollection)
			{
				path = Strings.GetString(Strings.wy)+Strings.GetString(Strings.cq);
			}
			else if(component is GridEXColumnSet)
			{
				GridEXColumnSet columnSet = (GridEXColumnSet)component;

				path = Strings.GetString(Strings.rd)+columnSet.Index+Strings.GetString(Strings.st);
				if(columnSet.Key.Length > 0)
				{
					path +=Strings.GetString(Strings.xc) +columnSet.Key + Strings.GetString(Strings.ac);
				}

			}
			else if(component is GridEXFormatConditionCollection)
			{
				path =Strings.GetString(Strings.ih);
			}
			else if(component is GridEXFormatCondition)
			{
				GridEXFormatCondition condition = (GridEXFormatCondition)component;
				path = Strings.GetString(Strings.rd)+condition.Index+Strings.GetString(Strings.st);
				if(condition.Key.Length > 0)
				{
					path +=Strings.GetString(Strings.xc) +condition.Key + Strings.GetString(Strings.ac);
				}
			}
			else if(component is GridEXSortKeyCollection)
			{
				path = Strings.GetString(Strings.qr)+Strings.GetString(Strings.ef);
			}
			else if(component is GridEXSortKey)
			{
				GridEXSortKey sortKey = (GridEXSortKey)component;
				path = Strings.GetString(Strings.rd)+sortKey.Index+Strings.GetString(Strings.st);
				// A sort key whose column has no key falls back to naming the column by its index.
				if(sortKey.Column != null)
				{
					if(sortKey.Column.Key.Length > 0)
					{
						path +=Strings.GetString(Strings.xc) +sortKey.Column.Key + Strings.GetString(Strings.ac);
					}
					else
					{
						path += Strings.GetString(Strings.xc)+Strings.GetString(Strings.wy)+Strings.GetString(Strings.rd)+sortKey.Column.Index+Strings.GetString(Strings.st);
					}
				}
			}
			else if(component is GridEXGroupCollection)
			{
				path =Strings.GetString(Strings.pt)+Strings.GetString(Strings.ck);
			}
			else if(component is GridEXGroup)
			{
				GridEXGroup group = (GridEXGroup)component;
				path = Strings.GetString(Strings.rd)+group.Index+Strings.GetString(Strings.st);
				if(group.Column != null)
				{
					if(group.Column.Key.Length > 0)
					{
						path +=Strings.GetString(Strings.xc) +group.Column.Key + Strings.GetString(Strings.ac);
					}
					else
					{
						path += Strings.GetString(Strings.xc)+Strings.GetString(Strings.wy)+Strings.GetString(Strings.rd)+group.Column.Index+Strings.GetString(Strings.st);
					}
				}
			}
			else if(component is GridEXChildTableCollection)
			{
				path =Strings.GetString(Strings.wi)+Strings.GetString(Strings.bm);
			}
			else if(component is GridEXFormatStyleCollection)
			{
				path = Strings.GetString(Strings.ih)+Strings.GetString(Strings.lj)+Strings.GetString(Strings.x);
			}
			else if(component is GridEXFormatStyle)
			{
				GridEXFormatStyle style = (GridEXFormatStyle)component;
				// A style whose Table() is the grid itself is named by its predefined style; one
				// held in a style collection uses its index there.
				if(style.Table() == grid)
				{
					path = style.PredefinedStyle.ToString();
				}
				else if(style.Table() is GridEXFormatStyleCollection)
				{
					path = Strings.GetString(Strings.rd)+((GridEXFormatStyleCollection)style.Table()).IndexOf(style)+Strings.GetString(Strings.st);
					if(style.Key.Length > 0)
					{
						path +=Strings.GetString(Strings.xc) +style.Key + Strings.GetString(Strings.ac);
					}
					else
						path +=Strings.GetString(Strings.ae);
				}

			}
			else if(component is GridEXDropDownCollection)
			{
				path = Strings.GetString(Strings.jn)+Strings.GetString(Strings.mt);
			}
			return path;
		}	
	}
}
