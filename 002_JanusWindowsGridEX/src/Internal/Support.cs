/*
 * Static helpers for the grid control. They parse text into typed values, compare values and
 * aggregate cell values over a list of rows, build GDI+ brushes, pens and string formats, and
 * place an image beside text inside a cell rectangle. They also draw borders, drop markers and XOR
 * lines, and load embedded images and cursors from the assembly that holds GridEX. For layout,
 * DrawText calls the horizontal and then the vertical GetImageLocation. Each call returns one
 * image coordinate and shrinks the shared ref rectangle, so the text is drawn in whatever space is
 * left. Text of 32768 characters or more is cut to 32767 before it is measured or drawn. The only
 * state kept between calls is the cached drop-copy cursor.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.ComponentModel;
using System.Collections;

namespace Janus.Windows.GridEX.Internal
{
    /// <exclude/>
    internal class Support
    {
        /// <summary>
        /// Cached drop-copy cursor. GetDropCopyCursor loads it on the first call and hands back
        /// this same instance on every later call.
        /// </summary>
        private static Cursor dropCopyCursor;
        public static DateTime PressKeysZeroTime;

        /// <exclude/>
        internal static bool IsKeyBlocked(string keyData)
        {
            // Returns true when keyData, compared in upper case, is exactly one modifier name. It
            // also returns true when it is a modifier name followed only by an integer: "SHIFT"
            // gives true, "SHIFT1" strips to "1" and gives true, and "CONTROLA" strips to "A" and
            // gives false. keyData must not be null.
            string text1 = @"SHIFT";
            string text2 = @"CONTROL";
            string text3 = @"ALT";
            string text4 = @"ALTGR";

            // All the comparisons below are against upper-case literals, so the input is
            // upper-cased once here.
            keyData = keyData.ToUpper();

            // Only one modifier prefix is stripped. In "SHIFTCONTROL1" the remainder is
            // "CONTROL1", which int.Parse rejects, so the result is false.
            if (keyData.StartsWith(text1))
            {
                if (keyData == text1)
                    return true;

                keyData = keyData.Substring(text1.Length);
            }
            else if (keyData.StartsWith(text2))
            {
                if (keyData == text2)
                    return true;

                keyData = keyData.Substring(text2.Length);
            }
            else if (keyData.StartsWith(text3) && !keyData.StartsWith(text4))
            {
                if (keyData == text3)
                    return true;

                keyData = keyData.Substring(text3.Length);
            }
            else if (keyData.StartsWith(text4))
            {
                if (keyData == text4)
                    return true;

                keyData = keyData.Substring(text4.Length);
            }
            else
                return false;

            // int.Parse is used only as a test, and its result is discarded. Any parse failure,
            // including an empty or out-of-range remainder, lands in the catch and gives false.
            try
            {
                int.Parse(keyData);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <exclude/>
        public static void DrawLine(Control c, Point p1, Point p2, Color xorColor)
        {
            // Draws only vertical or horizontal lines as a 1-pixel-thick rectangle. If p1 and p2
            // differ in both X and Y, r stays Rectangle.Empty and nothing is drawn. The points are
            // in screen coordinates, because DrawRectangle converts them to c's client area.
            // Example: (10,5) to (10,40) becomes LTRB(10,5,11,40), which is 1 wide and 35 tall.
            Rectangle r = Rectangle.Empty;

            if (p1.X == p2.X)
                r = Rectangle.FromLTRB(p1.X, p1.Y, p1.X + 1, p2.Y);
            else if (p1.Y == p2.Y)
                r = Rectangle.FromLTRB(p1.X, p1.Y, p2.X, p1.Y + 1);
            
            if (!r.IsEmpty)
                Support.DrawRectangle(c, r, 1, xorColor);
        }

        /// <exclude/>
        public static void DrawRectangle(Control c, Rectangle r, int width, Color xorColor)
        {
            // The caller passes r in screen coordinates. Only the location is converted to c's
            // client space, and the size is kept.
            r.Location = c.PointToClient(r.Location);

            // Draws straight onto the control's window DC, outside any Paint event, with the pen
            // from GetXorPen. The DC taken here is released at the end of the method.
            IntPtr _hdc = UnsafeNativeMethodsGridEX.GetDC(c.Handle);
            IntPtr xorPen = Support.GetXorPen(xorColor);
            IntPtr penOld = UnsafeNativeMethodsGridEX.SelectObject(_hdc, xorPen);
            
            UnsafeNativeMethodsGridEX.Rectangle(_hdc, r.Left, r.Top, r.Width, r.Height, UnsafeNativeMethodsGridEX.PATINVERT);
            
            // The previous pen is selected back before the created pen is deleted, so the pen is
            // not deleted while it is still selected into the DC.
            UnsafeNativeMethodsGridEX.SelectObject(_hdc, penOld);
            UnsafeNativeMethodsGridEX.DeleteObject(xorPen);

            UnsafeNativeMethodsGridEX.ReleaseDC(c.Handle, _hdc);
        }

        internal static IntPtr GetXorPen(Color c)
        {
            // Builds a solid, 1-style pen from a LOGPEN whose colour is set to white. The caller
            // owns the returned handle and must delete it, as DrawRectangle does after use.
            UnsafeNativeMethodsGridEX.LOGPEN lp = new UnsafeNativeMethodsGridEX.LOGPEN();
            lp.lopnStyle = UnsafeNativeMethodsGridEX.PS_SOLID;
            lp.lopnColor = ColorTranslator.ToWin32(Color.White); //Pen Color = white
            return UnsafeNativeMethodsGridEX.CreatePenIndirect(ref lp);
        }

        /// <summary>
        /// Walks the tab order of c's parent with forward set to false, so it moves to the previous
        /// control, and returns the first one whose CanSelect is true. When the walk runs off the
        /// start, it restarts from the parent's end of the order. The loop stops when it comes back
        /// to c, which is then returned, or when the parent has no controls. A null c gives null. A
        /// non-null c must have a parent.
        /// </summary>
        internal static Control GetNextControl(Control c)
		{
            if ( c != null )
            {
				// The UIPermission assert lets the calls to Parent and GetNextControl run under
				// partial trust. RevertAssert in the finally block ends the assert even if the
				// walk throws.
				UIPermission perm = new UIPermission( UIPermissionWindow.AllWindows );
				perm.Assert();
				try
				{
					Control op = c.Parent.GetNextControl( c, false );
					while ( op != c )
					{
						if ( op == null )
						{
							op = c.Parent.GetNextControl( null, false );
							if ( op == null )
								break;
						}

						if ( op.CanSelect )
							break;
						// The next step is taken through op.Parent rather than c.Parent, because
						// GetNextControl can return a control nested deeper than c.
						op = op.Parent.GetNextControl( op, false );
					}
					return op;
				}
				finally
				{
					UIPermission.RevertAssert();
				}
            }
			return null;
		}

		internal static Control GetParent(Control c)
		{
			// The same assert-and-revert pattern as GetNextControl, here only to read c.Parent. c
			// must not be null.
			UIPermission perm = new UIPermission( UIPermissionWindow.AllWindows );
			perm.Assert();
			try
			{
				return c.Parent;
			}
			finally
			{
				UIPermission.RevertAssert();
			}
		}

		/// <exclude/>
		internal static CultureInfo CurrentCulture
		{
			get
			{
				// The culture used by the string comparisons in Compare and CompareType.
				return Application.CurrentCulture;
			}
		}

		/// <exclude/>
		internal static Image ReadBitmap(Image i, Color blankColor)
		{
			// Redraws i onto a new bitmap of the same size that is first filled with blankColor.
			// Transparent pixels in i therefore come out as blankColor. A null image gives null,
			// and any GDI+ failure while copying also gives null.
			if (i == null)
				return null;

			try
            {
                Rectangle r = new Rectangle(0, 0, i.Width, i.Height);
                Bitmap b = new Bitmap(i.Width, i.Height);
                Graphics g = System.Drawing.Graphics.FromImage(b);
                Brush brush = new SolidBrush(blankColor);
                g.FillRectangle(brush, r);

                // The source and destination rectangles are the same, so the image is copied pixel
                // for pixel with no scaling.
                g.DrawImage(i, r, r, GraphicsUnit.Pixel);
                brush.Dispose();
                g.Dispose();

				return b;
            }
			catch
			{
				return null;
			}
		}

		/// <exclude/>
        internal static string FormatValue(object o)
        {
            // Null becomes the empty string. Any other value is shown through its own ToString.
            if (o == null)
                return string.Empty;

            return o.ToString();
        }

		/// <exclude/>
        private Support()
        {
        }

		/// <exclude/>
        internal static object ParseValue(string s, Type t, CultureInfo c)
        {
            // Enums are tried first by name, ignoring case. If that fails, the exception is
            // swallowed and the switch below runs on the enum's underlying type code, so the
            // result is then a plain number and not an enum value.
            if (t.IsEnum)
            {
                try
                {
                    return Enum.Parse(t, s, true);
                }
                catch
                {
                }
            }

            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Boolean:
                    // Only "True" and "False" are accepted, in any case, compared in culture c.
                    // Text such as "1" or "yes" throws InvalidCastException. c is used only here;
                    // every other branch uses Application.CurrentCulture.
                    if (String.Compare(s, Boolean.TrueString, true, c) == 0)
                        return true;
                    else if (String.Compare(s, Boolean.FalseString, true, c) == 0)
                        return false;
                    else
                        throw new InvalidCastException();
                case TypeCode.DateTime:
                    // With NoCurrentDateDefault, a time-only string such as "14:30" gets the date
                    // 1/1/0001 instead of today's date. Leading, trailing and inner white space is
                    // allowed.
                    return DateTime.Parse(s, Application.CurrentCulture.DateTimeFormat, DateTimeStyles.NoCurrentDateDefault | DateTimeStyles.AllowWhiteSpaces);
                case TypeCode.Decimal:
                    // NumberStyles.Currency accepts a currency symbol, thousands separators and
                    // parentheses for negatives. In en-US, "$1,234.50" parses to 1234.50.
                    return Decimal.Parse(s, NumberStyles.Currency, Application.CurrentCulture.NumberFormat);
                case TypeCode.Double:
                    return Double.Parse(s, NumberStyles.Float, Application.CurrentCulture.NumberFormat);
                case TypeCode.Single:
                    return Single.Parse(s, NumberStyles.Float, Application.CurrentCulture.NumberFormat);
                case TypeCode.Int16:
                    return Int16.Parse(s, NumberStyles.Integer, Application.CurrentCulture.NumberFormat);
                case TypeCode.Int32:
                    return Int32.Parse(s, NumberStyles.Integer, Application.CurrentCulture.NumberFormat);
                case TypeCode.Int64:
                    return Int64.Parse(s, NumberStyles.Integer, Application.CurrentCulture.NumberFormat);
                case TypeCode.UInt16:
                    return UInt16.Parse(s, NumberStyles.Integer, Application.CurrentCulture.NumberFormat);
                case TypeCode.UInt32:
                    return UInt32.Parse(s, NumberStyles.Integer, Application.CurrentCulture.NumberFormat);
                case TypeCode.UInt64:
                    return UInt64.Parse(s, NumberStyles.Integer, Application.CurrentCulture.NumberFormat);
                // Object types try TimeSpan, then Guid, then the type's own TypeConverter. If none
                // of these produces a value, the original string is returned unchanged and not
                // converted.
                case TypeCode.Object:
                    if (t == typeof(TimeSpan))
                        return TimeSpan.Parse(s);
                    else if (t == typeof(Guid))
                        return new Guid(s);

                    object rValue = SearchTypeConverter(s, t);
                    if (rValue != null)
                        return rValue;

                    return s;
                default:
                    // Other type codes, such as String, Char, Byte and SByte, go through
                    // Convert.ChangeType, which throws when the text does not fit the type.
                    return Convert.ChangeType(s, t);
            }
        }

        /// <summary>
        /// Reads only a TypeConverterAttribute declared directly on t, not an inherited one, and
        /// uses the first one found. It builds the named converter through its public constructor
        /// and converts s in the current culture. It returns null when s is null, when t has no
        /// such attribute, or when the converter cannot convert from s's runtime type.
        /// </summary>
        internal static object SearchTypeConverter(object s, Type t)
        {
            object[] typeAttributes = t.GetCustomAttributes(typeof(TypeConverterAttribute), false);

            if (s != null && typeAttributes.Length > 0)
            {
                TypeConverterAttribute tca = (TypeConverterAttribute)typeAttributes[0];
                Type converterType = Type.GetType(((TypeConverterAttribute)typeAttributes[0]).ConverterTypeName);

                TypeConverter tcon = (TypeConverter)Activator.CreateInstance(converterType, false);

                if (tcon.CanConvertFrom(s.GetType()))
                {
                    object rValue = tcon.ConvertFrom(null, Application.CurrentCulture, s);

                    return rValue;
                }
            }
            return null;
        }

        /// <summary>
        /// Computes one aggregate of column col over the InternalRow items in list. Only rows for
        /// which cond is null or IsTruthy returns true are counted. Every item in list must be an
        /// InternalRow, or the foreach cast throws. col may be null only for Count, and
        /// AggregateFunction.None gives null.
        /// </summary>
        internal static object GetAggregateValue(GridEX obj, GridEXColumn col, AggregateFunction func, GridEXFilterCondition cond, System.Collections.ArrayList list)
        {
            if (func == AggregateFunction.None)
                return null;

            if (col == null && func != AggregateFunction.Count)
                throw new ArgumentNullException();

            object o = null;

            // iSum and iCnt are shared by the Sum, Average and StdDeviation branches. Each branch
            // starts from zero, because a call runs exactly one branch.
            double iSum = 0;
            int iCnt = 0;

            switch (func)
            {
                case AggregateFunction.Count:
                    // Count with no condition returns list.Count without looking at any cell
                    // values, so rows whose value is empty are counted too.
                    if (cond == null)
                        return list.Count;
                    else
                    {
                        foreach (InternalRow enumeratedItem in list)
                        {
                            if (cond.IsTruthy(enumeratedItem))
                                iCnt++;
                        }

                        return iCnt;
                    }
                case AggregateFunction.Max:
                    object maxVal = null;
                    foreach (InternalRow row in list)
                    {
                        if (cond == null || cond.IsTruthy(row))
                        {
                            // A bound column's value is read straight from the InternalRow. An
                            // unbound column has no stored data there, so the value comes from the
                            // public row wrapper that obj builds. The same read appears in every
                            // branch below.
                            if (col.Bound)
                                o = col.GetCellValue(row);
                            else
                                o = obj.GetRow(row).Cells[col].Value;

                            // Null and DBNull are skipped. The first non-empty value seeds the
                            // maximum, and a later value replaces it only if col.Compare ranks it
                            // strictly higher, so on a tie the earlier value is kept. With no
                            // non-empty values the result is null.
                            if (!IsEmpty(o))
                            {
                                if (maxVal == null)
                                    maxVal = o;
                                else if (col.Compare(maxVal, o) < 0)
                                    maxVal = o;
                            }
                        }
                    }

                    return maxVal;
                case AggregateFunction.Min:
                    object minVal = null;
                    foreach (InternalRow row in list)
                    {
                        if (cond == null || cond.IsTruthy(row))
                        {
                            if (col.Bound)
                                o = col.GetCellValue(row);
                            else
                                o = obj.GetRow(row).Cells[col].Value;

                            // Mirrors Max. A later value replaces minVal only when col.Compare
                            // ranks minVal strictly higher, and with no non-empty values the
                            // result is null.
                            if (!IsEmpty(o))
                            {
                                if (minVal == null)
                                    minVal = o;
                                else if (col.Compare(minVal, o) > 0)
                                    minVal = o;
                            }
                        }
                    }

                    return minVal;
                case AggregateFunction.Average:
                    foreach (InternalRow row in list)
                    {
                        if (cond == null || cond.IsTruthy(row))
                        {
                            if (col.Bound)
                                o = col.GetCellValue(row);
                            else
                                o = obj.GetRow(row).Cells[col].Value;

                            // Only values that IsNumeric accepts are averaged. Strings are
                            // excluded even when they hold digits, and nulls are left out of both
                            // the sum and the count. Values 2, null and 4 average to 3, not 2.
                            if (IsNumeric(o))
                            {
                                iSum += Convert.ToDouble(o);
                                iCnt++;
                            }
                        }
                    }

                    // With no numeric values the result is null and not 0, so an empty group shows
                    // no average.
                    if (iCnt > 0)
                        return (double)iSum / (double)iCnt;
                    else
                        return null;
                case AggregateFunction.Sum:
                    foreach (InternalRow row in list)
                    {
                        if (cond == null || cond.IsTruthy(row))
                        {
                            if (col.Bound)
                                o = col.GetCellValue(row);
                            else
                                o = obj.GetRow(row).Cells[col].Value;

                            if (IsNumeric(o))
                            {
                                iSum += Convert.ToDouble(o);
                                iCnt++;
                            }
                        }
                    }
                    // Unlike Average, Sum returns 0.0 as a double when no numeric values were
                    // found. iCnt is counted here but not used in the result.
                    return iSum;
                case AggregateFunction.ValueCount:
                    foreach (InternalRow row in list)
                    {
                        if (cond == null || cond.IsTruthy(row))
                        {
                            if (col.Bound)
                                o = col.GetCellValue(row);
                            else
                                o = obj.GetRow(row).Cells[col].Value;

                            // Counts non-empty values of any type, strings included. This differs
                            // from Count, which counts rows.
                            if (!IsEmpty(o))
                                iCnt++;
                        }
                    }

                    return iCnt;
                case AggregateFunction.StdDeviation:
                    double sqsum = 0;
                    foreach (InternalRow row in list)
                    {
                        if (cond == null || cond.IsTruthy(row))
                        {
                            if (col.Bound)
                                o = col.GetCellValue(row);
                            else
                                o = obj.GetRow(row).Cells[col].Value;

                            if (IsNumeric(o))
                            {
                                double val = Convert.ToDouble(o);
                                iSum += val;
                                sqsum += val * val;
                                iCnt++;
                            }
                        }
                    }
                    // Sample standard deviation: sqrt((n·Σx² − (Σx)²) / (n·(n−1))). For values 2,
                    // 4 and 6, n=3, Σx=12 and Σx²=56, so (168−144)/6 = 4 and the result is 2. With
                    // fewer than two numeric values it is null, because n−1 would be zero.
                    if (iCnt > 1)
                        return Math.Sqrt((iCnt * sqsum - iSum * iSum) / (iCnt * (iCnt - 1)));
                    else
                        return null;
                default:
                    return null;
            }
        }

        public static Image LoadBitmap(string resourceName)
        {
            // The resource name is resolved in the assembly that holds GridEX, scoped by the
            // GridEX type's namespace, so callers pass only the short file name.
            return new Bitmap(typeof(GridEX), resourceName);
        }

        public static Image LoadBitmap(string resourceName, Color colorKey)
        {
            // Loads the bitmap the same way and then makes every pixel of colorKey transparent in
            // place.
            Bitmap bmp = new System.Drawing.Bitmap(typeof(GridEX), resourceName);
            bmp.MakeTransparent(colorKey);
            return bmp;
        }

        public static Cursor LoadCursor(string resourceName)
        {
            // Reads the cursor from the same namespace-scoped manifest resource. The stream is
            // closed right after the Cursor is built, so the Cursor must not need it afterwards.
            Stream s = typeof(GridEX).Assembly.GetManifestResourceStream(typeof(GridEX), resourceName);
            Cursor c = new Cursor(s);
            s.Close();
            s = null;
            return c;
        }

        public static Image LoadIcon(string resourceName)
        {
            // The icon is disposed when the using block ends, and only its bitmap copy is returned
            // to the caller.
            using (Icon i = new Icon(typeof(GridEX), resourceName))
            {
                return i.ToBitmap();
            }
        }

        public static Cursor GetDropCopyCursor()
        {
            // Loaded once on the first call. Every caller then shares this instance, so callers
            // must not dispose it.
            if (dropCopyCursor == null)
                dropCopyCursor = LoadCursor("DropCopy.cur");

            return dropCopyCursor;
        }

        public static Color BlendColors(Color color1, Color color2, float baseOnColorIntensity)
        {
            // Weighted mix per channel: baseOnColorIntensity is color1's share and the rest comes
            // from color2. Red (255,0,0) and blue (0,0,255) at 0.25 give R=63 and B=191, because
            // the int cast truncates. The weight must stay within 0..1, or a channel can leave
            // 0..255 and Color.FromArgb throws. Alpha is dropped and the result is opaque.
            int R = (int)((float)color1.R * baseOnColorIntensity + (float)color2.R * (1f - baseOnColorIntensity));
            int G = (int)((float)color1.G * baseOnColorIntensity + (float)color2.G * (1f - baseOnColorIntensity));
            int B = (int)((float)color1.B * baseOnColorIntensity + (float)color2.B * (1f - baseOnColorIntensity));

            return Color.FromArgb(R, G, B);
        }

        public static MouseEventArgs GetMouseEventArgs(Control sender, Control control, MouseEventArgs mouseEventArgs)
        {
            // Converts the event location from sender's client coordinates to screen coordinates
            // and then into control's client coordinates. The same mouse event can then be handled
            // as if it came from control. Button, click count and wheel delta are copied
            // unchanged.
            Point locationPoint = new Point(mouseEventArgs.X, mouseEventArgs.Y);
            locationPoint = sender.PointToScreen(locationPoint);
            locationPoint = control.PointToClient(locationPoint);
            return new MouseEventArgs(mouseEventArgs.Button, mouseEventArgs.Clicks, locationPoint.X, locationPoint.Y, mouseEventArgs.Delta);
        }

        public static object GetValue(SerializationInfo info, string name, Type t, object defaultValue)
        {
            // Any failure to read the entry, such as a missing name or a value that does not
            // convert to t, gives defaultValue instead of an exception. This lets serialized data
            // that lacks newer entries still load.
            try
            {
                return info.GetValue(name, t);
            }
            catch
            {
                return defaultValue;
            }
        }

        public static RowType GetRowType(InternalRowType rt)
        {
            // Maps the internal row kind to the public enum. Any kind not listed, including
            // ordinary data rows, is reported as Record.
            switch (rt)
            {
                case InternalRowType.GroupTotalRow:
                    return RowType.GroupFooter;
                case InternalRowType.GroupHeaderRow:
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

        public static bool IsEmpty(object o)
        {
            // Only null and DBNull count as empty. An empty string or zero is not empty, so
            // ValueCount counts it and Max and Min consider it.
            if (o == null)
                return true;
            else if (Convert.IsDBNull(o))
                return true;
            else
                return false;
        }

        public static bool IsNumeric(object o)
        {
            try
            {
                if (o == null)
                    return false;
                else if (o == DBNull.Value)
                    return false;
                else if (o is string)
                    return false;
                else
                {
                    // En esta simple operacion se esta verificando si no se producen excepciones,
                    // en el caso que se produzca 
                    Convert.ToDouble(o);
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        public static Brush GetSolidBrush(Color c, int alpha, AlphaMode alphaMode)
        {
            // UseBackColor is handled as Opaque, so c is used as given. Transparent gives no
            // brush. UseAlpha with alpha -1 is treated as fully opaque, 255. In every case a
            // Color.Empty result gives null instead of a brush. The caller disposes the brush.
            if (alphaMode == AlphaMode.UseBackColor)
                alphaMode = AlphaMode.Opaque;

            Color backColor = c;

            switch (alphaMode)
            {
                case AlphaMode.Transparent:
                    backColor = Color.Empty;
                    break;
                case AlphaMode.UseAlpha:
                    if (alpha == -1)
                        alpha = 255;

                    backColor = Color.FromArgb(alpha, c);
                    break;
                default:
                    break;
            }

            if (!backColor.IsEmpty)
                return new SolidBrush(backColor);

            return null;
        }

        public static Brush GetGradientBrush(Color backColor, Color backColorGradient, Rectangle r, BackgroundGradientMode backColorMode, int alpha, AlphaMode alphaMode)
        {
            // The same alpha rules as GetSolidBrush, applied to both gradient ends. Transparent
            // returns null before any brush is built.
            if (alphaMode == AlphaMode.UseBackColor)
                alphaMode = AlphaMode.Opaque;

            switch (alphaMode)
            {
                case AlphaMode.Transparent:
                    return null;
                case AlphaMode.UseAlpha:
                    if (alpha == -1)
                        alpha = 255;

                    backColor = Color.FromArgb(alpha, backColor);
                    backColorGradient = Color.FromArgb(alpha, backColorGradient);
                    break;
                default:
                    break;
            }

            // Angles in degrees: 0 runs left to right, 90 top to bottom, 45 from top-left to
            // bottom-right, and 225 the reverse diagonal. Any mode not listed, such as none, gives
            // a solid brush of backColor only.
            switch (backColorMode)
            {
                default:
                    return new SolidBrush(backColor);
                case BackgroundGradientMode.Horizontal:
                    return new LinearGradientBrush(r, backColor, backColorGradient, 0f);
                case BackgroundGradientMode.Vertical:
                    return new LinearGradientBrush(r, backColor, backColorGradient, 90f);
                case BackgroundGradientMode.Diagonal:
                    return new LinearGradientBrush(r, backColor, backColorGradient, 45f);
                case BackgroundGradientMode.DiagonalBackwards:
                    return new LinearGradientBrush(r, backColor, backColorGradient, 225f);
            }
        }

        /// <summary>
        /// Paints image into destRect. Stretch scales the whole image to fit, Empty and Tile repeat
        /// it through a texture brush, and Center draws it at natural size clipped to destRect.
        /// None and any other value draw nothing. A null image draws nothing.
        /// </summary>
        public static void DrawBackgroundImage(Graphics g, Image image, BackgroundImageDrawMode imageMode, Rectangle destRect, Rectangle clipRect, int alpha, AlphaMode alphaMode)
        {
            if (image == null)
                return;

            switch (imageMode)
            {
                default:
                    {
                        return;
                    }
                case BackgroundImageDrawMode.Stretch:
                    {
                        g.DrawImage(image, destRect, new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);

                        return;
                    }
                case BackgroundImageDrawMode.Empty:
                case BackgroundImageDrawMode.Tile:
                    {
                        // The texture starts at the Graphics origin, so tiles line up across
                        // neighbouring cells instead of restarting at each destRect.
                        Brush brush = new TextureBrush(image, WrapMode.Tile);
                        g.FillRectangle(brush, destRect);
                        brush.Dispose(); brush = null;

                        return;
                    }
                case BackgroundImageDrawMode.Center:
                    {
                        // The clip stops an image larger than destRect from spilling over
                        // neighbours. The caller's clip is restored afterwards.
                        Region region = new Region(destRect);
                        Region oriRegion = g.Clip;
                        g.Clip = region;
                        // Example: with destRect X=0 and Width=100 and an image 40 wide, x = 0 +
                        // 60/2 = 30. An image wider than destRect gets a negative offset and is
                        // cropped by the clip.
                        int x = destRect.X + (destRect.Width - image.Width) / 2;
                        int y = destRect.Y + (destRect.Height - image.Height) / 2;
                        g.DrawImage(image, new Rectangle(x, y, image.Width, image.Height), new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
                        g.Clip = oriRegion;
                        region.Dispose(); region = null;

                        return;
                    }
                case BackgroundImageDrawMode.None:
                {
                    return;
                    }
            }
        }

        internal static void SetCapture(Control c, bool capture)
        {
            // Same assert-and-revert pattern, so capture can be set under partial trust. c must
            // not be null.
            UIPermission perm = new UIPermission(UIPermissionWindow.AllWindows);
            perm.Assert();
            try
            {
                c.Capture = capture;
            }
            finally
            {
                UIPermission.RevertAssert();
            }
        }

        internal static void Focus(Control c)
        {
            // Same pattern around Focus. c must not be null.
            UIPermission perm = new UIPermission(UIPermissionWindow.AllWindows);
            perm.Assert();
            try
            {
                c.Focus();
            }
            finally
            {
                UIPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the image's x coordinate and shrinks or moves rect, passed by ref, to the space
        /// left for the text. A gap of 2 pixels separates image and text. invertedLocation mirrors
        /// the placement for right-to-left layout. Over-long text is truncated first because it may
        /// be measured below.
        /// </summary>
        public static int GetImageLocation(Graphics g, Size imageSize, ref Rectangle rect, ImageHorizontalAlignment imageAlign, string txt, StringFormat sf, Font ft, bool invertedLocation)
        {
            if (!Support.IsValidString(txt))
                txt = Support.TruncateString(txt);

            switch (imageAlign)
            {
                // Near and Far only position the image and leave rect unchanged, so the text may
                // overlap the image.
                case ImageHorizontalAlignment.Near:
                    if (invertedLocation)
                        return rect.Right - imageSize.Width;
                    else
                        return rect.Left;
                case ImageHorizontalAlignment.Center:
                    return rect.Left + (rect.Width - imageSize.Width) / 2;
                case ImageHorizontalAlignment.Far:
                    if (invertedLocation)
                        return rect.Left;
                    else
                        return rect.Right - imageSize.Width;
                case ImageHorizontalAlignment.AfterText:
                    {
                        int textWidth;
                        // For text that does not wrap, the text's measured width plus 2 becomes
                        // the rect width, and the image sits right after the text. For wrapping
                        // text, room for the image is reserved on the far side instead.
                        if ((sf.FormatFlags & StringFormatFlags.NoWrap) == StringFormatFlags.NoWrap)
                        {
                            textWidth = (int)(g.MeasureString(txt, ft, 0, sf).Width + 2);
                            if (invertedLocation)
                            {
                                rect.X = rect.Right - textWidth;
                                rect.Width = textWidth;
                                return rect.Right - imageSize.Width;
                            }
                            else
                            {
                                rect.Width = textWidth;
                                return rect.Right;
                            }
                        }
                        else
                        {
                            if (invertedLocation)
                            {
                                rect.X += imageSize.Width + 2;
                                rect.Width -= imageSize.Width + 2;
                                return rect.X - imageSize.Width - 2;
                            }
                            else
                            {
                                rect.Width -= imageSize.Width + 2;
                                return rect.Right + 2;
                            }
                        }
                    }
                case ImageHorizontalAlignment.Empty:
                case ImageHorizontalAlignment.BeforeText:
                default:
                    // The default places the image before the text. Example: rect X=10, W=100 and
                    // an image 16 wide give 10, and rect becomes X=28, W=82. When inverted, rect
                    // becomes W=82 and the image goes at 10+82+2 = 94, ending at the old right
                    // edge of 110.
                    if (invertedLocation)
                    {
                        rect.Width -= imageSize.Width + 2;
                        return rect.Right + 2;
                    }
                    else
                    {
                        int imageLocation = rect.X;
                        rect.X += imageSize.Width + 2;
                        rect.Width -= imageSize.Width + 2;
                        return imageLocation;
                    }
            }
        }

        /// <summary>
        /// Vertical counterpart: returns the image's y coordinate and may shrink rect by ref.
        /// revertedLocation does not affect any case here.
        /// </summary>
        public static int GetImageLocation(Graphics g, Size imageSize, ref Rectangle rect, ImageVerticalAlignment imageAlign, string txt, StringFormat sf, Font ft, bool revertedLocation)
        {
            if (!Support.IsValidString(txt))
                txt = Support.TruncateString(txt);

            switch (imageAlign)
            {
                case ImageVerticalAlignment.BottomOfText:
                    {
                        // Measures the text at the current rect width and cuts rect to that
                        // height, so the image goes directly under the text block.
                        int textHeight = (int)g.MeasureString(txt, ft, rect.Width, sf).Height;
                        rect.Height = textHeight;
                        return rect.Bottom;
                    }
                case ImageVerticalAlignment.Near:
                    return rect.Top;
                case ImageVerticalAlignment.Far:
                    return rect.Bottom - imageSize.Height;
                case ImageVerticalAlignment.TopOfText:
                    {
                        // The image takes the top, and the text rect is pushed down by the image
                        // height plus a 2-pixel gap.
                        int imageLocation = rect.Top;
                        rect.Y += imageSize.Height + 2;
                        rect.Height -= imageSize.Height + 2;
                        return imageLocation;
                    }
                case ImageVerticalAlignment.Middle:
                default:
                    return rect.Top + (rect.Height - imageSize.Height) / 2;
            }
        }

        /// <summary>
        /// Draws an optional image and text inside rect, clipped to rect while the image is
        /// present. When allowChooseImage is set and no image is passed, the image is taken from il
        /// by imageIndex. An empty rect draws nothing. Null text is drawn as nothing.
        /// </summary>
        public static void DrawText(Graphics g, Brush brush, string txt, Image image, Rectangle rect, ImageHorizontalAlignment imageAlignment, ImageVerticalAlignment imageVerticalAlignment, StringFormat sf, Font ft, bool dontPrefix, int imageIndex, ImageList il, bool allowChooseImage)
        {
            if (txt == null) txt = String.Empty;
            if (sf != null)
            {
                // Modifies the caller's StringFormat, so '&' is drawn literally from now on for
                // anyone else who uses sf.
                sf.HotkeyPrefix = HotkeyPrefix.None;
                if (dontPrefix)
                    sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            }

            if (!rect.IsEmpty)
            {
                if (allowChooseImage && image == null && il != null && imageIndex >= 0 && imageIndex < il.Images.Count)
                    image = il.Images[imageIndex];

                if (!Support.IsValidString(txt))
                    txt = Support.TruncateString(txt);

                if (image != null || (il != null && imageIndex >= 0 && imageIndex < il.Images.Count))
                {
                    Region region = new Region(rect);
                    Region oriRegion = g.Clip;
                    g.Clip = region;

                    Point p = rect.Location;
                    Size imageSize = Size.Empty;

                    if (image != null)
                        imageSize = image.Size;
                    else if (il != null)
                        imageSize = il.ImageSize;

                    // The horizontal placement runs first and narrows rect. The vertical placement
                    // then sees the narrowed rect, so BottomOfText measures the wrapped text at
                    // the width left after the image.
                    p.X = GetImageLocation(g, imageSize, ref rect, imageAlignment, txt, sf, ft, dontPrefix);
                    p.Y = GetImageLocation(g, imageSize, ref rect, imageVerticalAlignment, txt, sf, ft, dontPrefix);

                    if (image != null)
                        g.DrawImage(image, p.X, p.Y, image.Width, image.Height);
                    else if (il != null && imageIndex >= 0 && imageIndex < il.Images.Count)
                        il.Draw(g, p.X, p.Y, imageIndex);

                    // The text goes into whatever rect the two placement calls left. The original
                    // clip is then restored and the temporary region disposed.
                    if (txt != "" && brush != null)
                        g.DrawString(txt, ft, brush, rect, sf);

                    g.Clip = oriRegion;
                    region.Dispose();
                    region = null;
                }
                else
                {
                    if (brush != null)
                        if (txt != "")
                            g.DrawString(txt, ft, brush, rect, sf);
                }
            }
        }

        /// <summary>
        /// Returns the size the cell content needs: the text size, plus the image width and a
        /// 2-pixel gap when the image sits beside the text, plus 4×2 padding. Text wraps at
        /// clipRect's width when col is null or the column word-wraps, and otherwise is measured
        /// with width 0. An empty clipRect gives just the padding, (4,2).
        /// </summary>
        public static Size MeasureContent(Graphics g, GridEXColumn col, string txt, Image image, Rectangle clipRect, ImageHorizontalAlignment imageAlignment, ImageVerticalAlignment imageVerticalAlignment, StringFormat sf, Font ft, bool dontPrefix)
        {
            if (!Support.IsValidString(txt))
                txt = Support.TruncateString(txt);

            Size size = Size.Empty;

            if (!clipRect.IsEmpty)
            {
                if (image != null)
                {
                    if (txt != "")
                        if (col == null || col.WordWrap)
                            size = g.MeasureString(txt, ft, clipRect.Width, sf).ToSize();
                        else
                            size = g.MeasureString(txt, ft, 0, sf).ToSize();

                    // Only side-by-side alignments add width. Near, Far and Center do not, and no
                    // vertical alignment adds height. Example: text 50×13 with a 16-pixel image
                    // BeforeText gives 50+18+4 = 72 wide and 15 high.
                    switch (imageAlignment)
                    {
                        case ImageHorizontalAlignment.Empty:
                        case ImageHorizontalAlignment.BeforeText:
                        case ImageHorizontalAlignment.AfterText:
                            size.Width += (image.Width + 2);
                            break;
                    }
                }
                else
                {
                    if (txt != "")
                        if (col == null || col.WordWrap)
                            size = g.MeasureString(txt, ft, clipRect.Width, sf).ToSize();
                        else
                            size = g.MeasureString(txt, ft, 0, sf).ToSize();
                }
            }

            size.Width += 4;
            size.Height += 2;

            return size;
        }

        public static Pen GetFrozenColumnPen(Color c1, Color c2)
        {
            // A 50% hatch alternates c1 and c2 pixel by pixel, for a dotted line. The caller owns
            // and disposes the returned pen.
            Brush brush = new HatchBrush(HatchStyle.Percent50, c1, c2);
            Pen pen = new Pen(brush, 1.0f);
            brush.Dispose();
            brush = null;
            return pen;
        }

        internal static int Compare(object o1, object o2, IComparer comparer, bool ignoreCase)
        {
            // General comparison for sorting. With no comparer, DBNull counts as null and nulls
            // sort first: null vs value is -1, value vs null is 1, and null vs null is 0. Strings
            // compare in CurrentCulture, honouring ignoreCase. Two values of different types give
            // 1. A non-IComparable pair gives 0 only when it is the same reference, else 1. Any
            // exception gives 1.
            int nResult = 0;

            try
            {
                if (comparer == null)
                {
                    if (o1 == System.DBNull.Value)
                        o1 = null;
                    if (o2 == System.DBNull.Value)
                        o2 = null;

                    if (o1 is string && o2 is string)
                        nResult = String.Compare((string)o1, (string)o2, ignoreCase, CurrentCulture);
                    else if (o1 != null)
                        if (o2 != null)
                            if (o1 is IComparable)
                            {
                                if (o2.GetType() == o1.GetType())
                                    nResult = ((IComparable)o1).CompareTo(o2);
                                else
                                    nResult = 1;
                            }
                            else if (o1 == o2)
                                nResult = 0;
                            else
                                nResult = 1;
                        else
                            nResult = 1;
                    else if (o2 != null)
                        nResult = -1;
                }
                else
                    nResult = comparer.Compare(o1, o2);
            }
            catch
            {
                nResult = 1;
            }
            return nResult;
        }

        internal static int CompareType(object o1, object o2, IComparer comparer, bool ignoreCase)
        {
            // Same rules as Compare, except that when o1 is IComparable and o2 has a different
            // type, o2 is first converted to o1's type. Example: int 5 against the string "5"
            // converts to 5 and gives 0. Where Compare would give 1, this gives 1 only if the
            // conversion fails.
            int nResult = 0;

            if (o1 != null && o1 != System.DBNull.Value)
            {
                TypeCode tc = System.Type.GetTypeCode(o1.GetType());
            }

            try
            {
                if (comparer == null)
                {
                    if (o1 == System.DBNull.Value)
                        o1 = null;
                    if (o2 == System.DBNull.Value)
                        o2 = null;

                    if (o1 is string && o2 is string)
                        nResult = String.Compare((string)o1, (string)o2, ignoreCase, CurrentCulture);
                    else if (o1 != null)
                        if (o2 != null)
                            if (o1 is IComparable)
                            {
                                if (o2.GetType() == o1.GetType())
                                    nResult = ((IComparable)o1).CompareTo(o2);
                                else
                                {
                                    try
                                    {
                                        object newO2 = Convert.ChangeType(o2, o1.GetType());
                                        nResult = ((IComparable)o1).CompareTo(newO2);
                                    }
                                    catch
                                    {
                                        nResult = 1;
                                    }
                                }
                            }
                            else if (o1 == o2)
                                nResult = 0;
                            else
                                nResult = 1;
                        else
                            nResult = 1;
                    else if (o2 != null)
                        nResult = -1;
                }
                else
                    nResult = comparer.Compare(o1, o2);
            }
            catch
            {
                nResult = 1;
            }
            return nResult;
        }

        public static bool Contains(object left, object right, bool ignoreCase)
        {
            // Only string pairs can match, and any other pair gives false. ignoreCase upper-cases
            // both sides in the current culture. An empty right string is found at index 0, so it
            // always matches.
            if (!(left is string) || !(right is string))
                return false;

            if (ignoreCase)
            {
                left = ((string)left).ToUpper();
                right = ((string)right).ToUpper();
            }

            int idx = ((string)left).IndexOf((string)right);

            if (idx > -1)
                return true;
            else
                return false;
        }

        public static bool EndWith(object left, object right, bool ignoreCase)
        {
            // Same string-only and upper-casing rules as Contains, testing the end of left.
            if (!(left is string) || !(right is string))
                return false;

            if (ignoreCase)
            {
                left = ((string)left).ToUpper();
                right = ((string)right).ToUpper();
            }

            return ((string)left).EndsWith((string)right);
        }

        public static bool StartsWith(object left, object right, bool ignoreCase)
        {
            // Same string-only and upper-casing rules as Contains, testing the start of left.
            if (!(left is string) || !(right is string))
                return false;

            if (ignoreCase)
            {
                left = ((string)left).ToUpper();
                right = ((string)right).ToUpper();
            }

            return ((string)left).StartsWith((string)right);
        }

        public static StringAlignment GetHorizontalAlign(TextAlignment textAlign)
        {
            // The horizontal default is Near, so text is left-aligned unless right-to-left
            // formatting flips it.
            switch (textAlign)
            {
                case TextAlignment.Default:
                case TextAlignment.Near:
                default:
                    return StringAlignment.Near;
                case TextAlignment.Center:
                    return StringAlignment.Center;
                case TextAlignment.Far:
                    return StringAlignment.Far;
            }
        }

        public static StringAlignment GetVerticalAlign(TextAlignment textAlign)
        {
            // The vertical default is Center, unlike the horizontal one, so text sits mid-cell.
            switch (textAlign)
            {
                case TextAlignment.Default:
                case TextAlignment.Center:
                default:
                    return StringAlignment.Center;
                case TextAlignment.Near:
                    return StringAlignment.Near;
                case TextAlignment.Far:
                    return StringAlignment.Far;
            }
        }

        /// <summary>
        /// Each call builds a new StringFormat that the caller owns and disposes. A null style
        /// gives near and centered alignment.
        /// </summary>
        public static StringFormat GetStringFormat(GridEXFormatStyle s)
        {
            StringFormat sf = new StringFormat();
            
            if (s != null)
                sf.Alignment = GetHorizontalAlign(s.TextAlignment);
            else
                sf.Alignment = StringAlignment.Near;

            sf.Trimming = StringTrimming.EllipsisCharacter;
            
            if (s != null)
                sf.LineAlignment = GetVerticalAlign(s.LineAlignment);
            else
                sf.LineAlignment = StringAlignment.Center; 

            // Single-line by default, with ellipsis trimming. LineLimit keeps partly visible lines
            // from being drawn.
            sf.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;

            return sf;
        }

        public static Rectangle DrawBorder(Graphics g, Pen p, Rectangle r)
        {
            // Draws a 1-pixel frame inside r. Right and bottom use Right-1 and Bottom-1 because
            // those are exclusive edges. The interior is returned: (0,0,10,10) gives (1,1,8,8).
            g.DrawLine(p, r.Left, r.Bottom - 1, r.Left, r.Top);
            g.DrawLine(p, r.Left, r.Top, r.Right - 1, r.Top);
            g.DrawLine(p, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
            g.DrawLine(p, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);

            r.Inflate(-1, -1);

            return r;
        }

        internal static Rectangle DrawBorder(Graphics g, Rectangle r, BorderFlags borderFlags, Pen p, bool rightToLeftLayout)
        {
            // Draws only the sides set in borderFlags and returns the rectangle left inside them.
            // With every flag set, (0,0,10,10) gives (1,1,8,8). With Top only it gives (0,1,10,9).
            int x = r.Left;
            int y = r.Top;
            int w = r.Width;
            int h = r.Height;

            if ((borderFlags & BorderFlags.Top) != 0)
            {
                g.DrawLine(p, r.Left, r.Top, r.Right - 1, r.Top);
                y++;
                h--;
            }

            if ((borderFlags & BorderFlags.Bottom) != 0)
            {
                g.DrawLine(p, r.Right - 1, r.Bottom - 1, r.Left, r.Bottom - 1);
                h--;
            }

            // In right-to-left layout the logical Left border is drawn on the physical right edge
            // and Right on the left edge. x moves only for the border drawn at the physical left.
            if (rightToLeftLayout)
            {
                if ((borderFlags & BorderFlags.Left) != 0)
                {
                    g.DrawLine(p, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
                    w--;
                }

                if ((borderFlags & BorderFlags.Right) != 0)
                {
                    g.DrawLine(p, r.Left, r.Top, r.Left, r.Bottom - 1);
                    x++;
                    w--;
                }
            }
            else
            {
                if ((borderFlags & BorderFlags.Left) != 0)
                {
                    g.DrawLine(p, r.Left, r.Top, r.Left, r.Bottom - 1);
                    x++;
                    w--;
                }

                if ((borderFlags & BorderFlags.Right) != 0)
                {
                    g.DrawLine(p, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
                    w--;
                }
            }

            return new Rectangle(x, y, w, h);
        }

        public static Rectangle DrawBorder(Graphics g, ControlStyle cs, Rectangle r, BorderStyle b)
        {
            // Draws a 3D or flat border using the pens of cs and returns the area left inside it.
            // A null cs or BorderStyle.None returns r unchanged and draws nothing.
            if (cs == null || b == BorderStyle.None)
                return r;

            Pen p = null;

            switch (b)
            {
                case BorderStyle.Flat:
                    return DrawBorder(g, cs.BorderPen(), r);

                case BorderStyle.RaisedLight3D:
                case BorderStyle.Raised:
                    p = cs.LightPen();
                    break;
                case BorderStyle.SunkenLight3D:
                case BorderStyle.Sunken:
                    p = cs.DarkPen();
                    break;
            }

            // The top and left edges are drawn first with the pen chosen above, light for raised
            // and dark for sunken, and the bottom and right edges then use the contrasting pen.
            g.DrawLine(p, r.Left, r.Bottom - 1, r.Left, r.Top);
            g.DrawLine(p, r.Left, r.Top, r.Right - 1, r.Top);

            switch (b)
            {
                case BorderStyle.Raised:
                    p = cs.DarkDarkPen();
                    break;
                case BorderStyle.RaisedLight3D:
                    p = cs.DarkPen();
                    break;
                case BorderStyle.SunkenLight3D:
                case BorderStyle.Sunken:
                    p = cs.LightPen();
                    break;
            }

            g.DrawLine(p, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
            g.DrawLine(p, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);

            // Raised and Sunken get a second, inner ring one pixel in, with stronger shades. Their
            // result is 2 pixels smaller on each side, against 1 pixel for the Light3D styles.
            if (b == BorderStyle.Raised || b == BorderStyle.Sunken)
            {
                r.Inflate(-1, -1);

                if (b == BorderStyle.Raised)
                    p = cs.LightlightPen();
                else
                    p = cs.DarkDarkPen();

                g.DrawLine(p, r.Left, r.Bottom - 1, r.Left, r.Top);
                g.DrawLine(p, r.Left, r.Top, r.Right - 1, r.Top);

                if (b == BorderStyle.Raised)
                    p = cs.DarkPen();
                else
                    p = cs.LightlightPen();

                g.DrawLine(p, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
                g.DrawLine(p, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
            }

            if (b != BorderStyle.None)
                r.Inflate(-1, -1);

            return r;
        }

        public static void DrawDropMarker(Graphics g, Rectangle r, Pen p, int direction)
        {
            // Draws a small filled triangle one horizontal line at a time. Each row is one pixel
            // wider on both sides. With direction -1 it starts low and widens upward, so it points
            // down. Otherwise it starts high and widens downward, so it points up.
            r.Inflate(-1, 0);

            Point p1, p2;
            Pen p3 = p;

            // inc is forced odd so the two-point start sits on a fixed centre column. Example: r
            // (0,0,14,12) is first narrowed to X=1, W=12, and inc 6 becomes 5. For direction -1
            // the first row runs from x 6 to 7 at y 7, and the next 3 rows widen up to y 4, since
            // 12/3 = 4 rows.
            int inc = r.Width / 2;
            if (inc % 2 == 0)
                inc--;

            if (direction == -1)
            {
                p1 = new Point(r.Left + inc, r.Top + 2 * r.Height / 3 - 1);
                p2 = p1;
                p2.Offset(1, 0);

                for (int i = 0; i < r.Width / 3; i++)
                {
                    g.DrawLine(p3, p1, p2);
                    p1.Offset(-1, -1);
                    p2.Offset(1, -1);
                }
            }
            else
            {
                p1 = new Point(r.Left + inc, r.Top + r.Height / 3 + 1);
                p2 = p1;
                p2.Offset(1, 0);

                for (int i = r.Width / 3; i > 0; i--)
                {
                    g.DrawLine(p3, p1, p2);
                    p1.Offset(-1, +1);
                    p2.Offset(1, 1);
                }
            }
        }

        public static int Ceiling(float f)
        {
            // Rounds up before truncating, so 12.1 becomes 13. Heights are never cut short by a
            // fraction of a pixel.
            return (int)Math.Ceiling(f);
        }

        public static int GetMinLines(Graphics g, Font ft, string txt, StringFormat sf, int width, int minimumLines, int maximumLines)
        {
            // Returns a row height in pixels, not a number of lines. It is the measured text
            // height, kept between minimumLines and maximumLines times the font height, plus 4. A
            // limit of 0 or less turns that bound off. A null font gives 0, and txt must not be
            // null.
            if (ft == null)
                return 0;

            int textHeight;
            int fontHeight = Support.Ceiling(ft.GetHeight(g));

            if (txt.Length > 0)
            {
                if (!Support.IsValidString(txt))
                    txt = Support.TruncateString(txt);

                SizeF sizeF;
                // A width of zero or less is measured as 1, so wrapping text breaks at almost
                // every character.
                if (width > 0)
                    sizeF = g.MeasureString(txt, ft, width, sf);
                else
                    sizeF = g.MeasureString(txt, ft, 1, sf);

                textHeight = Support.Ceiling(sizeF.Height);
            }
            else
                textHeight = fontHeight;

            // Example: font height 13 and text measuring 40, with min 1 and max 2, is clamped to
            // 26 and returns 30. Empty text counts as one line, so it returns 17.
            if (minimumLines > 0 && textHeight < minimumLines * fontHeight)
                textHeight = minimumLines * fontHeight;

            if (maximumLines > 0 && textHeight > maximumLines * fontHeight)
                textHeight = maximumLines * fontHeight;

            return textHeight + 4;
        }

        public static int CompareValues(object x, object y)
        {
            // Nulls sort first. Two DateTimes compare by value, and any other pair of non-null
            // values counts as equal, 0.
            if (x == null)
            {
                if (y == null)
                    return 0;
                else
                    return -1;
            }
            else
            {
                if (y == null)
                    return 1;
                else
                {
                    if (x is DateTime && y is DateTime)
                    {
                        return DateTime.Compare((DateTime)x, (DateTime)y);
                    }

                    return 0;
                }
            }
        }

        public static bool IsCustomFormatStyle(GridEXFormatStyle s)
        {
            // A style counts as custom when its target field is set.
            return s != null && s.target != null;
        }

        public static string GetSiteName(GridEX grid, object o)
        {
            // Builds the label shown for a grid object: a fixed name for collections, or "[index]"
            // plus the key in quotes when one is set. Example: a column at index 2 with key "Name"
            // gives [2] ("Name"). Branches are tested in order with is, so the first type that
            // matches wins. Types not listed give "".
            string strSiteName = "";
            if (o is GridEXDropDown)
            {
                GridEXDropDown dd = (GridEXDropDown)o;
                if (dd.DropDownCollection == null)
                    strSiteName = "GridEX.RootTable.DropDowns";
                else
                {
                    strSiteName = "[" + dd.DropDownCollection.IndexOf(dd) + "]";
                    if (dd.Key.Length > 0)
                        strSiteName += " (\"" + dd.Key + "\")";
                }
            }
            else if (o is GridEX)
            {
                GridEX g = (GridEX)o;
                strSiteName = "GridEX";
                if (g.Site != null)
                    strSiteName += " (" + g.Site.Name + ")";

            }
            else if (o is GridEXTable)
            {
                GridEXTable t = ((GridEXTable)o);
                if (t.GridEX != null && t.GridEX.RootTable == t)
                {
                    strSiteName = "GridEX.RootTable";
                    if (t.Key.Length > 0)
                        strSiteName += " (\"" + t.Key + "\")";
                }
                else
                    strSiteName += " (\"" + t.Key + "\")";
            }
            else if (o is GridEXColumnCollection)
                strSiteName = "GridEXColumns";
            else if (o is GridEXStoredFilterCollection)
                strSiteName = "GridEXStoredFilters";
            else if (o is GridEXColumn)
            {
                GridEXColumn col = (GridEXColumn)o;
                strSiteName = "[" + col.Index + "]";
                if (col.Key.Length > 0)
                    strSiteName += " (\"" + col.Key + "\")";
            }
            else if (o is GridEXGroupHeaderTotalCollection)
                strSiteName = "GridEX.GroupHeaderTotals";
            else if (o is GridEXGroupHeaderTotal)
            {
                GridEXGroupHeaderTotal groupHeaderTotal = (GridEXGroupHeaderTotal)o;
                strSiteName = "[" + groupHeaderTotal.GetCollection().IndexOf(groupHeaderTotal) + "]";
                if (groupHeaderTotal.Key.Length > 0)
                    strSiteName += " (\"" + groupHeaderTotal.Key + "\")";
            }
            else if (o is GridEXColumnSetCollection)
                strSiteName = "GridEXColumnSets";
            else if (o is GridEXColumnSet)
            {
                GridEXColumnSet columnSet = (GridEXColumnSet)o;
                strSiteName = "[" + columnSet.Index + "]";
                if (columnSet.Key.Length > 0)
                    strSiteName += " (\"" + columnSet.Key + "\")";
            }
            else if (o is GridEXFormatConditionCollection)
                strSiteName = "GridEX.FormatConditions";
            else if (o is GridEXFormatCondition)
            {
                GridEXFormatCondition formatCondition = (GridEXFormatCondition)o;
                strSiteName = "[" + formatCondition.Index + "]";
                if (formatCondition.Key.Length > 0)
                    strSiteName += " (\"" + formatCondition.Key + "\")";
            }
            else if (o is GridEXSortKeyCollection)
                strSiteName = "GridEXSortKeys";
            else if (o is GridEXSortKey)
            {
                GridEXSortKey sortKey = (GridEXSortKey)o;
                strSiteName = "[" + sortKey.Index + "]";
                if (sortKey.Column != null)
                {
                    if (sortKey.Column.Key.Length > 0)
                        strSiteName += " (\"" + sortKey.Column.Key + "\")";
                    else
                        strSiteName += " (GridEXColumns[" + sortKey.Column.Index + "])";
                }
            }
            else if (o is GridEXGroupCollection)
                strSiteName = "GridEXGroups";
            else if (o is GridEXGroup)
            {
                GridEXGroup group = (GridEXGroup)o;
                strSiteName = "[" + group.Index + "]";
                if (group.Column != null)
                {
                    if (group.Column.Key.Length > 0)
                        strSiteName += " (\"" + group.Column.Key + "\")";
                    else
                        strSiteName += " (GridEXColumns[" + group.Column.Index + "])";
                }
            }
            else if (o is GridEXChildTableCollection)
                strSiteName = "GridEXChildTables";
            else if (o is GridEXFormatStyleCollection)
                strSiteName = "GridEX.FormatStyles";
            else if (o is GridEXFormatStyle)
            {
                GridEXFormatStyle formatStype = (GridEXFormatStyle)o;
                // A style whose target is the grid shows its predefined style name. One in a style
                // collection shows its index, plus its key or "(GridEX.FormatStyles)". Any other
                // target leaves the label empty.
                if (formatStype.GetTarget() == grid)
                    strSiteName = formatStype.PredefinedStyle.ToString();
                else if (formatStype.GetTarget() is GridEXFormatStyleCollection)
                {
                    strSiteName = "[" + ((GridEXFormatStyleCollection)formatStype.GetTarget()).IndexOf(formatStype) + "]";
                    if (formatStype.Key.Length > 0)
                        strSiteName += " (\"" + formatStype.Key + "\")";
                    else
                        strSiteName += " (GridEX.FormatStyles)";
                }
            }
            else if (o is GridEXDropDownCollection)
                strSiteName = "GridEX.DropDowns";

            return strSiteName;
        }

        internal static bool IsValidString(string s)
        {
            // Null counts as valid. Only strings of 32768 characters or more fail, and callers
            // then cut them with TruncateString.
            return (s == null || s.Length < 32768);
        }

        internal static string TruncateString(string s)
        {
            // Keeps the first 32767 characters. It is called only after IsValidString has failed,
            // so s is long enough for Substring not to throw.
            return s.Substring(0, 32767);
        }
    }
}
