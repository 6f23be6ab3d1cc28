/*
 * Static helpers for the grid. They map between two pairs of color-scheme and visual-style enums,
 * turn text into typed values, and compare cell values while treating null and DBNull alike. They
 * also build brushes, draw borders, background images and image-plus-text cells, measure text and
 * images, name components for design-time display, reach controls under an asserted UI permission,
 * and check the license once. Most methods stand alone, but GetHorizontalAlignment and
 * GetVerticalAlignment narrow a shared contentBounds by reference, in that order, before DrawImage
 * and ImageMeasureString use it for text. The only shared state is the cached cursor and the
 * license flag.
 */
using System;
using System.Collections;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX.Internal
{
    internal partial class JNSCK
    {
        /// <summary>
        /// Filled by the first GetCursor call and handed to every later caller. Callers therefore
        /// share one instance and must not dispose it.
        /// </summary>
        private static Cursor cachedCursor;
        /// <summary>
        /// Set to true once a runtime validation returns a license. After that, ValidateLicense
        /// returns null at once and does no further checks.
        /// </summary>
        private static bool licenseValidated;
        public static DateTime BaseDate = new DateTime(2002, 7, 31);
        /// <summary>
        /// Private key passed to LicenseManager.LockContext and UnlockContext. Only this class can
        /// unlock the license context it swaps in.
        /// </summary>
        private static readonly object licenseContextLock = new object();

        /// <summary>
        /// Private constructor, because the class is used only through its static members.
        /// </summary>
        private JNSCK()
        {
        }

        /// <summary>
        /// Maps the common enum to the grid's enum one name at a time. Default, and any value not
        /// listed, becomes Default. Round trips through ToCommonColorScheme therefore keep Black,
        /// Blue, Custom and Silver.
        /// </summary>
        internal static Office2007ColorScheme ToGridEXColorScheme(Janus.Windows.Common.Office2007ColorScheme scheme)
        {
            switch (scheme)
            {
                case Janus.Windows.Common.Office2007ColorScheme.Black:
                    return Office2007ColorScheme.Black;
                case Janus.Windows.Common.Office2007ColorScheme.Blue:
                    return Office2007ColorScheme.Blue;
                case Janus.Windows.Common.Office2007ColorScheme.Custom:
                    return Office2007ColorScheme.Custom;
                case Janus.Windows.Common.Office2007ColorScheme.Silver:
                    return Office2007ColorScheme.Silver;
                default:
                    return Office2007ColorScheme.Default;
            }
        }

        /// <summary>
        /// Reverse of ToGridEXColorScheme. Every value except Black, Blue, Custom and Silver
        /// becomes the common Default.
        /// </summary>
        internal static Janus.Windows.Common.Office2007ColorScheme ToCommonColorScheme(Office2007ColorScheme scheme)
        {
            switch (scheme)
            {
                case Office2007ColorScheme.Black:
                    return Janus.Windows.Common.Office2007ColorScheme.Black;
                case Office2007ColorScheme.Blue:
                    return Janus.Windows.Common.Office2007ColorScheme.Blue;
                case Office2007ColorScheme.Custom:
                    return Janus.Windows.Common.Office2007ColorScheme.Custom;
                case Office2007ColorScheme.Silver:
                    return Janus.Windows.Common.Office2007ColorScheme.Silver;
                default:
                    return Janus.Windows.Common.Office2007ColorScheme.Default;
            }
        }

        /// <summary>
        /// Office2003, Office2007 and VS2005 map by name, and every other value becomes Standard.
        /// Any extra style on the common side is therefore lost on a round trip through
        /// ToCommonVisualStyle.
        /// </summary>
        internal static VisualStyle ToGridEXVisualStyle(Janus.Windows.Common.VisualStyle style)
        {
            switch (style)
            {
                case Janus.Windows.Common.VisualStyle.Office2003:
                    return VisualStyle.Office2003;
                case Janus.Windows.Common.VisualStyle.Office2007:
                    return VisualStyle.Office2007;
                case Janus.Windows.Common.VisualStyle.VS2005:
                    return VisualStyle.VS2005;
                default:
                    return VisualStyle.Standard;
            }
        }

        /// <summary>
        /// Reverse of ToGridEXVisualStyle, again collapsing any unlisted style to Standard.
        /// </summary>
        internal static Janus.Windows.Common.VisualStyle ToCommonVisualStyle(VisualStyle style)
        {
            switch (style)
            {
                case VisualStyle.Office2003:
                    return Janus.Windows.Common.VisualStyle.Office2003;
                case VisualStyle.Office2007:
                    return Janus.Windows.Common.VisualStyle.Office2007;
                case VisualStyle.VS2005:
                    return Janus.Windows.Common.VisualStyle.VS2005;
                default:
                    return Janus.Windows.Common.VisualStyle.Standard;
            }
        }

        // Whether themed buttons take the look of Windows Vista and later (drawn by VistaButtonPainter): visual styles on, on
        // Windows 6.0 or later.
        internal static bool cmz()
        {
            // All three conditions must hold. With visual styles on, Windows XP reports version
            // 5.1 and yields false, while Vista's 6.0 and anything later yields true.
            return System.Windows.Forms.Application.RenderWithVisualStyles && Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6;
        }

        /// <summary>
        /// True for properties whose type is a list or list source. byte[] also implements IList,
        /// so it is excluded, which keeps binary values from being treated as a list.
        /// </summary>
        internal static bool IsListProperty(PropertyDescriptor property)
        {
            return (typeof(IList).IsAssignableFrom(property.PropertyType) || typeof(IListSource).IsAssignableFrom(property.PropertyType)) && (property.PropertyType != typeof(byte[]));
        }

        /// <summary>
        /// Upper-cases the name and tests four fixed prefixes in order, and the first prefix that
        /// matches decides the result. A name that equals the prefix matches. So does one whose
        /// remainder after the prefix is accepted by int.Parse: for a prefix P, "P", "P12" and
        /// "P-3" match, but "PX" and "P1.5" do not. A null name throws at ToUpper.
        /// </summary>
        internal static bool IsKnownPrefixWithNumber(string dataMember)
        {
            string text = StringDecryptor.Decrypt("ᒬᒾᒻᒻᒮᒷᒬᓂ");
            string str3 = StringDecryptor.Decrypt("ᒹᒮᒻᒬᒮᒷᒽ");
            string str4 = StringDecryptor.Decrypt("ᒰᒮᒷᒮᒻᒪᒵ");
            string str5 = StringDecryptor.Decrypt("ᒷᒾᒶᒫᒮᒻ");
            // ToUpper uses the current culture, so under some cultures letters fold differently
            // than the invariant upper-casing would.
            dataMember = dataMember.ToUpper();
            if (dataMember.StartsWith(text))
            {
                if (dataMember == text)
                {
                    return true;
                }
                dataMember = dataMember.Substring(text.Length);
            }
            else if (dataMember.StartsWith(str3))
            {
                if (dataMember == str3)
                {
                    return true;
                }
                dataMember = dataMember.Substring(str3.Length);
            }
            else if (dataMember.StartsWith(str4))
            {
                if (dataMember == str4)
                {
                    return true;
                }
                dataMember = dataMember.Substring(str4.Length);
            }
            else
            {
                if (!dataMember.StartsWith(str5))
                {
                    return false;
                }
                if (dataMember == str5)
                {
                    return true;
                }
                dataMember = dataMember.Substring(str5.Length);
            }
            // The remainder is never empty here, because an exact match already returned.
            // int.Parse with default styles allows a sign and surrounding whitespace, and any
            // parse failure means no match.
            try
            {
                int.Parse(dataMember);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Steps backward through the tab order of the parent's container (GetNextControl with
        /// forward false), starting from the given control. It wraps to the end when it runs off
        /// the start. It stops at a selectable control, or when the walk comes back to the given
        /// control, which is then returned. It returns null if the given control is null or if the
        /// container has no controls. The given control must have a Parent.
        /// </summary>
        internal static Control GetNextControl(Control parent)
        {
            UIPermission uiPermission;
            if (parent != null)
            {
                // Asserting window permission lets less-trusted callers walk Parent and the tab
                // order. The finally block reverts the assert even when an exception escapes.
                uiPermission = new UIPermission(UIPermissionWindow.AllWindows);
                uiPermission.Assert();
                try
                {
                    Control control = parent.Parent.GetNextControl(parent, false);
                    while (control != parent)
                    {
                        if (control == null)
                        {
                            // A null result means the walk passed the start of the tab order, so
                            // it restarts from the container's last control. A second null means
                            // the container is empty.
                            control = parent.Parent.GetNextControl(null, false);
                            if (control == null)
                            {
                                break;
                            }
                        }
                        control = control.Parent.GetNextControl(control, false);
                        if (control != null && control.CanSelect)
                        {
                            break;
                        }
                    }
                    return control;
                }
                finally
                {
                    CodeAccessPermission.RevertAssert();
                }
            }
            return null;
        }

        /// <summary>
        /// Read fresh on each access, so a culture change in the application takes effect on the
        /// next string comparison.
        /// </summary>
        internal static CultureInfo CultureInfo
        {
            get
            {
                return Application.CurrentCulture;
            }
        }

        /// <summary>
        /// Returns a new bitmap of the same size, filled with the color and with the image drawn on
        /// top, so transparent pixels take the color. Null input and any GDI+ failure both give
        /// null. The caller owns the returned bitmap, and the source image is left untouched.
        /// </summary>
        internal static Image FillImageBackground(Image image, Color color)
        {
            if (image == null)
            {
                return null;
            }
            try
            {
                Rectangle rect = new Rectangle(0, 0, image.Width, image.Height);
                Bitmap bitmap = new Bitmap(image.Width, image.Height);
                Graphics graphics = Graphics.FromImage(bitmap);
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                Brush brush = new SolidBrush(color);
                graphics.FillRectangle(brush, rect);
                // Source and destination rectangles are equal and pixel-based, so the image is
                // copied one-to-one without scaling.
                graphics.DrawImage(image, rect, rect, GraphicsUnit.Pixel);
                brush.Dispose();
                graphics.Dispose();
                return bitmap;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Gives an empty string instead of null, so callers can concatenate or measure the result
        /// without a null check.
        /// </summary>
        internal static string ToStringOrEmpty(object o)
        {
            if (o == null)
            {
                return string.Empty;
            }
            return o.ToString();
        }

        /// <summary>
        /// Looks only at a TypeConverterAttribute declared directly on the type (inherit is false)
        /// and instantiates the converter named there. It converts o only if the converter accepts
        /// o's runtime type, using the application culture. It returns null when o is null, when
        /// there is no attribute, or when the converter declines. If Type.GetType cannot resolve
        /// the converter name, CreateInstance receives null and throws.
        /// </summary>
        internal static object ConvertWithTypeConverter(object o, Type type)
        {
            object[] customAttributes = type.GetCustomAttributes(typeof(TypeConverterAttribute), false);
            if ((o != null) && (customAttributes.Length > 0))
            {
                Type objectType = Type.GetType(((TypeConverterAttribute)customAttributes[0]).ConverterTypeName);
                TypeConverter converter = (TypeConverter)Activator.CreateInstance(objectType, false);
                if (converter.CanConvertFrom(o.GetType()))
                {
                    object result = converter.ConvertFrom(null, Application.CurrentCulture, o);
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Order of attempts: enums by name, ignoring case; then Nullable&lt;T&gt; by recursing on
        /// T; then by TypeCode; then a TypeConverter for object types. Example: "TRUE" for bool
        /// gives true, and "$1,234.50" for decimal under an en-US culture gives 1234.50. Apart from
        /// bool, which uses progCulture, parsing uses the application's current culture.
        /// </summary>
        internal static object convert(string txt, Type type, CultureInfo progCulture)
        {
            if (type.IsEnum)
            {
                try
                {
                    // Text that Enum.Parse rejects falls through. Type.GetTypeCode on an enum
                    // reports its underlying integer code, so the text is then parsed as that
                    // integer and returned as a plain integer, not as the enum. Text that is not a
                    // number throws FormatException there.
                    return Enum.Parse(type, txt, true);
                }
                catch
                {
                }
            }
            // Nullable<int> with "5" recurses with int and returns a boxed 5. The empty or null
            // case is not special here, so "" still goes to int.Parse and throws.
            if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Nullable<>)))
            {
                Type[] genericArguments = type.GetGenericArguments();
                if (genericArguments.Length == 1)
                {
                    Type type2 = genericArguments[0];
                    return convert(txt, type2, progCulture);
                }
                return new InvalidCastException();
            }
            object o;
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                    {
                        // Only "True" or "False" in any case is accepted, compared under
                        // progCulture. "1", "yes" and "" all throw InvalidCastException.
                        if (string.Compare(txt, bool.TrueString, true, progCulture) == 0)
                        {
                            return true;
                        }
                        if (string.Compare(txt, bool.FalseString, true, progCulture) != 0)
                        {
                            throw new InvalidCastException();
                        }
                        return false;
                    }
                case TypeCode.DateTime:
                    // Leading, trailing and inner whitespace is allowed. NoCurrentDateDefault
                    // makes a time-only string such as "10:30" take the date of January 1, year 1,
                    // not today.
                    return DateTime.Parse(
                        txt, 
                        Application.CurrentCulture.DateTimeFormat, 
                        DateTimeStyles.AllowInnerWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowLeadingWhite | DateTimeStyles.NoCurrentDateDefault);
                case TypeCode.Decimal:
                    // The Currency style admits a currency symbol, thousands separators, a decimal
                    // point and parentheses for negatives. "(5.00)" therefore parses as -5.
                    return decimal.Parse(txt, NumberStyles.Currency, Application.CurrentCulture.NumberFormat);
                case TypeCode.Double:
                    // The Float style allows a sign, a decimal point and an exponent but no
                    // thousands separators. "1.5e3" gives 1500, while "1,500" throws under an
                    // en-US culture.
                    return double.Parse(txt, NumberStyles.Float, Application.CurrentCulture.NumberFormat);
                case TypeCode.Single:
                    return float.Parse(txt, NumberStyles.Float, Application.CurrentCulture.NumberFormat);
                case TypeCode.Int16:
                    // The integer styles allow only a sign and whitespace. "1,000" throws
                    // FormatException, and a value out of the type's range, such as "70000" for
                    // Int16, throws OverflowException.
                    return short.Parse(txt, NumberStyles.Integer, Application.CurrentCulture.NumberFormat);
                case TypeCode.Int32:
                    return int.Parse(txt, NumberStyles.Integer, Application.CurrentCulture.NumberFormat);
                case TypeCode.Int64:
                    return long.Parse(txt, NumberStyles.Integer, Application.CurrentCulture.NumberFormat);
                case TypeCode.UInt16:
                    return ushort.Parse(txt, NumberStyles.Integer, Application.CurrentCulture.NumberFormat);
                case TypeCode.UInt32:
                    return uint.Parse(txt, NumberStyles.Integer, Application.CurrentCulture.NumberFormat);
                case TypeCode.UInt64:
                    return ulong.Parse(txt, NumberStyles.Integer, Application.CurrentCulture.NumberFormat);
                // TimeSpan and Guid parse independently of culture. Other object types try a
                // string TypeConverter, and if none applies the original text is returned
                // unchanged, not null.
                case TypeCode.Object:
                    if (type == typeof(System.TimeSpan)) {
                        return TimeSpan.Parse(txt);
                    }
                    if (type == typeof(System.Guid)) {
                        return new Guid(txt);
                    }
                    o = ConvertStringWithTypeConverter(txt, type);
                    if (o != null) {
                        return o;
                    }
                    return txt;
            }
            // The remaining codes, such as String, Char, Byte and SByte, go through
            // Convert.ChangeType under the current thread culture. For example, "300" for Byte
            // throws OverflowException.
            return Convert.ChangeType(txt, type);
        }

        /// <summary>
        /// String-only twin of ConvertWithTypeConverter. It returns null when the type declares no
        /// converter or when the converter cannot convert from string, which tells convert to fall
        /// back to the raw text.
        /// </summary>
        private static object ConvertStringWithTypeConverter(string value, Type type)
        {
            object[] customAttributes = type.GetCustomAttributes(typeof(TypeConverterAttribute), false);
            if (customAttributes.Length <= 0)
            {
                return null;
            }
            Type objectType = Type.GetType(((TypeConverterAttribute)customAttributes[0]).ConverterTypeName);
            TypeConverter converter = (TypeConverter)Activator.CreateInstance(objectType, false);
            if (converter.CanConvertFrom(typeof(string)))
            {
                object result = converter.ConvertFrom(null, Application.CurrentCulture, value);
                return result;
            }
            return null;
        }

        // Whether the text holds no line break.
        internal static bool IsSingleLine(string text)
        {
            // A null string counts as single-line.
            return text == null || text.IndexOfAny(new char[] { '\r', '\n' }) < 0;
        }

        // The text on one line: each line break becomes a space.
        internal static string ToSingleLine(string text)
        {
            // "\r\n" is replaced first so that a Windows line break becomes one space, not two:
            // "a\r\nb\nc" becomes "a b c". A null string throws.
            return text.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
        }

        /// <summary>
        /// Changes the passed bitmap in place and returns that same instance, so the caller's
        /// original gains the transparency too.
        /// </summary>
        public static Bitmap MakeTransparent(Bitmap image, Color color)
        {
            image.MakeTransparent(color);
            return image;
        }

        /// <summary>
        /// Resolves the name relative to GridEX's namespace in GridEX's assembly. The stream is
        /// closed once the cursor has been built from it. A missing resource yields a null stream,
        /// and the Cursor constructor then throws.
        /// </summary>
        public static Cursor LoadCursor(string manifestResourceName)
        {
            Stream manifestResourceStream = typeof(GridEX).Assembly.GetManifestResourceStream(typeof(GridEX), manifestResourceName);
            Cursor cursor = new Cursor(manifestResourceStream);
            manifestResourceStream.Close();
            manifestResourceStream = null;
            return cursor;
        }

        /// <summary>
        /// Reads the icon from a resource scoped to GridEX's namespace and returns a new bitmap
        /// copy of it.
        /// </summary>
        public static Image LoadIconImage(string resourceName)
        {
            Icon icon = new Icon(typeof(GridEX), resourceName);
            return icon.ToBitmap();
        }

        /// <summary>
        /// Loads the cursor on first use and caches it in cachedCursor for every later call.
        /// </summary>
        public static Cursor GetCursor()
        {
            if (cachedCursor == null)
            {
                cachedCursor = LoadCursor(StringDecryptor.Decrypt("ᒪᓛᓛᓘᓠᒗᓌᓞᓛ"));
            }
            return cachedCursor;
        }

        /// <summary>
        /// Mixes each channel linearly, with alpha weighting color1 and 1 - alpha weighting color2,
        /// truncating toward zero. With alpha 0.25, reds of 200 and 100 give 50 + 75 = 125. The
        /// result is always opaque. An alpha outside 0..1 can push a channel outside 0..255, and
        /// FromArgb then throws.
        /// </summary>
        public static Color Blend(Color color1, Color color2, float alpha)
        {
            int red = (int)((color1.R * alpha) + (color2.R * (1f - alpha)));
            int green = (int)((color1.G * alpha) + (color2.G * (1f - alpha)));
            int blue = (int)((color1.B * alpha) + (color2.B * (1f - alpha)));
            return Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// Re-expresses the mouse position in the target's client coordinates by going through
        /// screen coordinates, keeping button, clicks and delta. For a sender whose client origin
        /// is at screen (100,50) and a target at (80,40), the point (5,5) becomes (25,15). A
        /// disposed sender returns e unchanged, because it can no longer map its points.
        /// </summary>
        public static MouseEventArgs ChangeEventArgs(Control sendingControl, Control targetControl, MouseEventArgs e)
        {
            if (sendingControl.IsDisposed)
            {
                return e;
            }
            Point location = new Point(e.X, e.Y);
            location = sendingControl.PointToScreen(location);
            location = targetControl.PointToClient(location);
            return new MouseEventArgs(e.Button, e.Clicks, location.X, location.Y, e.Delta);
        }

        /// <summary>
        /// Any failure, such as a missing entry or a value not convertible to the type, yields
        /// defaultValue. Data written without that entry therefore still loads.
        /// </summary>
        public static object GetValueForString(global::System.Runtime.Serialization.SerializationInfo info, string name, Type type, object defaultValue)
        {
            try
            {
                return info.GetValue(name, type);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Treats both a null reference and DBNull as empty.
        /// </summary>
        public static bool IsNull(object value)
        {
            if (value == null)
            {
                return true;
            }
            if (Convert.IsDBNull(value))
            {
                return true;
            }
            return false;
        }

        public static bool IsNumericDouble(object value)
        {
            try
            {
                if (value == null)
                {
                    return false;
                }
                if (value == DBNull.Value)
                {
                    return false;
                }
                if (value is string)
                {
                    return false;
                }
                Convert.ToDouble(value);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Inherit is treated as Opaque, which keeps the color as given. Transparent yields null,
        /// and UseAlpha applies alpha, where -1 means 255. A null result also comes from an Empty
        /// input color, so callers must check for null before filling. An alpha outside 0..255
        /// makes FromArgb throw, and the caller disposes any brush returned.
        /// </summary>
        public static Brush GetSolidBrush(Color color, int alpha, AlphaMode alphaMode)
        {
            if (alphaMode == AlphaMode.Inherit)
            {
                alphaMode = AlphaMode.Opaque;
            }
            Color c = color;
            switch (alphaMode)
            {
                case AlphaMode.Transparent:
                    c = Color.Empty;
                    break;
                case AlphaMode.UseAlpha:
                    if (alpha == -1)
                    {
                        alpha = 0xff;
                    }
                    c = Color.FromArgb(alpha, color);
                    break;
            }
            if (!c.IsEmpty)
            {
                return new SolidBrush(c);
            }
            return null;
        }

        /// <summary>
        /// Uses the same alpha rules as GetSolidBrush but applies alpha to both colors, and
        /// Transparent returns null. The gradient angle follows the mode: 0 runs left to right, 90
        /// top to bottom, 45 along the diagonal and 225 the reverse diagonal. Any other mode
        /// returns a solid brush of color1. A LinearGradientBrush over a rectangle with zero width
        /// or height throws.
        /// </summary>
        public static Brush GetHatchBrush(Color color1, Color color2, Rectangle clientRectangle, BackgroundGradientMode backgroundGradientMode, int alpha, AlphaMode alphaMode)
        {
            if (alphaMode == AlphaMode.Inherit)
            {
                alphaMode = AlphaMode.Opaque;
            }
            switch (alphaMode)
            {
                case AlphaMode.Transparent:
                    return null;
                case AlphaMode.UseAlpha:
                    if (alpha == -1)
                    {
                        alpha = 0xff;
                    }
                    color1 = Color.FromArgb(alpha, color1);
                    color2 = Color.FromArgb(alpha, color2);
                    break;
            }
            switch (backgroundGradientMode)
            {
                case BackgroundGradientMode.Horizontal:
                    return new LinearGradientBrush(clientRectangle, color1, color2, 0f);

                case BackgroundGradientMode.Vertical:
                    return new LinearGradientBrush(clientRectangle, color1, color2, 90f);

                case BackgroundGradientMode.Diagonal:
                    return new LinearGradientBrush(clientRectangle, color1, color2, 45f);

                case BackgroundGradientMode.DiagonalBackwards:
                    return new LinearGradientBrush(clientRectangle, color1, color2, 225f);
            }
            return new SolidBrush(color1);
        }

        /// <summary>
        /// Does nothing for a null image. Stretch scales the whole image into targetBounds. Empty
        /// and Tile fill the bounds with a repeating texture, whose tiling starts at the Graphics
        /// origin, not at targetBounds. Center draws at natural size, so with targetBounds X 10 and
        /// width 100, a 40-pixel image starts at x 40. A larger image gets a negative offset and
        /// spills past the bounds.
        /// </summary>
        public static void DrawBackgroundImage(Graphics graphics, Image backgroundImage, BackgroundImageDrawMode drawMode, Rectangle targetBounds, Rectangle sourceBounds, int alpha, AlphaMode alphaMode)
        {
            if (backgroundImage != null)
            {
                switch (drawMode)
                {
                    case BackgroundImageDrawMode.Stretch:
                        graphics.DrawImage(backgroundImage, targetBounds, new Rectangle(0, 0, backgroundImage.Width, backgroundImage.Height), GraphicsUnit.Pixel);
                        return;

                    case BackgroundImageDrawMode.Empty:
                    case BackgroundImageDrawMode.Tile:
                        {
                            Brush brush = new TextureBrush(backgroundImage, WrapMode.Tile);
                            graphics.FillRectangle(brush, targetBounds);
                            brush.Dispose();
                            return;
                        }
                    case BackgroundImageDrawMode.Center:
                        {
                            int x = targetBounds.X + ((targetBounds.Width - backgroundImage.Width) / 2);
                            int y = targetBounds.Y + ((targetBounds.Height - backgroundImage.Height) / 2);
                            graphics.DrawImage(backgroundImage, new Rectangle(x, y, backgroundImage.Width, backgroundImage.Height), new Rectangle(0, 0, backgroundImage.Width, backgroundImage.Height), GraphicsUnit.Pixel);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Returns the image's X and, for some alignments, narrows contentBounds by reference so
        /// that the text avoids the image. Near, Center and Far only position the image, leaving
        /// the bounds intact, and Near and Far swap under right-to-left. AfterText places the image
        /// just past the measured text. Every other value, such as BeforeText, reserves the image
        /// width plus a 2-pixel gap at the leading edge.
        /// </summary>
        public static int GetHorizontalAlignment(Graphics g, Size imageSize, ref Rectangle contentBounds, ImageHorizontalAlignment imageHorizontalAlignment, string text, TextFormat format, Font font, bool rightToLeft)
        {
            switch (imageHorizontalAlignment)
            {
                case ImageHorizontalAlignment.Near:
                    if (rightToLeft)
                    {
                        return contentBounds.Right - imageSize.Width;
                    }
                    return contentBounds.Left;

                case ImageHorizontalAlignment.Center:
                    return contentBounds.Left + ((contentBounds.Width - imageSize.Width) / 2);

                case ImageHorizontalAlignment.Far:
                    if (rightToLeft)
                    {
                        return contentBounds.Left;
                    }
                    return contentBounds.Right - imageSize.Width;

                case ImageHorizontalAlignment.AfterText:
                    if (format.VerticalText)
                    {
                        if (rightToLeft)
                        {
                            // For vertical right-to-left text with bounds X 10, width 100 and a
                            // 16-pixel image, the bounds become X 28, width 82, and the image sits
                            // at x 10.
                            contentBounds.X += imageSize.Width + 2;
                            contentBounds.Width -= imageSize.Width + 2;
                            return contentBounds.X - imageSize.Width - 2;
                        }
                        // For vertical left-to-right text with bounds X 10, width 100 and a
                        // 16-pixel image, the width drops to 82 (right edge 92), and the image
                        // sits at 94, ending at the old right edge.
                        contentBounds.Width -= imageSize.Width + 2;
                        return contentBounds.Right + 2;
                    }
                    {
                        if (!IsTextLengthValid(text))
                        {
                            text = TruncateText(text);
                        }
                        // Measures the text unwrapped (width limit 0) and adds a 2-pixel gap,
                        // giving the text box width.
                        int width = (int)format.MeasureString(g, text, font, 0).Width + 2;
                        if (rightToLeft)
                        {
                            // The text box becomes the rightmost width pixels of the bounds. The
                            // image's left edge is set one image width before that box's right
                            // edge.
                            contentBounds.X = contentBounds.Right - width;
                            contentBounds.Width = width;
                            return contentBounds.Right - imageSize.Width;
                        }
                        // Far-aligned text ends one image width before the right edge, and the
                        // image follows it. With bounds X 0, width 200, text width 50 and a
                        // 16-pixel image, the box is X 134, width 50, and the image is at 184.
                        if (format.Alignment == StringAlignment.Far)
                        {
                            contentBounds.X = contentBounds.Right - width - imageSize.Width;
                            contentBounds.Width = width;
                            return contentBounds.Right;
                        }
                        // The box shrinks to the text only when the text is narrower, so long text
                        // keeps the full width and the image is placed at the bounds' right edge.
                        if (width < contentBounds.Width)
                        {
                            contentBounds.Width = width;
                        }
                        return contentBounds.Right;
                    }
            }
            // Default case. Under right-to-left, bounds X 0, width 100 and a 16-pixel image give
            // width 82 and the image at 84. Left to right, the image goes at the old X and the
            // text starts 18 pixels later.
            if (rightToLeft)
            {
                contentBounds.Width -= imageSize.Width + 2;
                return contentBounds.Right + 2;
            }
            int x = contentBounds.X;
            contentBounds.X += imageSize.Width + 2;
            contentBounds.Width -= imageSize.Width + 2;
            return x;
        }

        /// <summary>
        /// Returns the image's Y. BottomOfText measures the text wrapped at the current width,
        /// which may already be narrowed by GetHorizontalAlignment, shrinks the bounds to that
        /// height and puts the image just below. TopOfText reserves the image height plus 2 above
        /// the text. Near is the top and Far the bottom. Anything else centers, so Top 0, height 30
        /// and a 16-pixel image give 7.
        /// </summary>
        public static int GetVerticalAlignment(Graphics g, Size imageSize, ref Rectangle contentBounds, ImageVerticalAlignment imageVerticalAlignment, string text, TextFormat format, Font font, bool rightToLeft)
        {
            switch (imageVerticalAlignment)
            {
                case ImageVerticalAlignment.BottomOfText:
                    {
                        if (!IsTextLengthValid(text))
                        {
                            text = TruncateText(text);
                        }
                        int height = (int)format.MeasureString(g, text, font, contentBounds.Width).Height;
                        contentBounds.Height = height;
                        return contentBounds.Bottom;
                    }
                case ImageVerticalAlignment.Near:
                    return contentBounds.Top;

                case ImageVerticalAlignment.Far:
                    return contentBounds.Bottom - imageSize.Height;

                case ImageVerticalAlignment.TopOfText:
                    {
                        int y = contentBounds.Top;
                        contentBounds.Y += imageSize.Height + 2;
                        contentBounds.Height -= imageSize.Height + 2;
                        return y;
                    }
            }
            return contentBounds.Top + ((contentBounds.Height - imageSize.Height) / 2);
        }

        /// <summary>
        /// Draws an optional image and the text inside contentBounds, clipped to the bounds
        /// intersected with the existing clip. The image comes from the image argument or, failing
        /// that, from an in-range imageList entry. The two alignment calls then split the bounds
        /// between image and text. Text is drawn only with a non-null brush and non-empty text.
        /// Empty bounds draw nothing, and the original clip is put back at the end.
        /// </summary>
        public static void DrawImage(Graphics g, Brush brush, string text, Image image, Rectangle contentBounds, ImageHorizontalAlignment imageHorizontalAlignment, ImageVerticalAlignment imageVerticalAlignment, TextFormat format, Font font, bool rightToLeft, int imageIndex, ImageList imageList, bool fromColumn)
        {
            if (!contentBounds.IsEmpty)
            {
                Region region = new Region(contentBounds);
                Region clip = null;
                // The Graphics.Clip getter returns a new Region, so this copy can be reassigned
                // afterwards and then disposed without affecting the Graphics.
                Region region3 = g.Clip;
                if (region3 != null)
                {
                    clip = region3.Clone();
                    region.Intersect(clip);
                }
                g.Clip = region;
                // For column cells, the list entry is fetched up front so that the later steps
                // treat it as the image. The index is range-checked first, because an out-of-range
                // index would throw.
                if (((fromColumn && (image == null)) && ((imageList != null) && (imageIndex >= 0))) && (imageIndex < imageList.Images.Count))
                {
                    image = imageList.Images[imageIndex];
                }
                if (!IsTextLengthValid(text))
                {
                    text = TruncateText(text);
                }
                if ((image != null) || ((imageList != null) && (imageIndex >= 0) && (imageIndex < imageList.Images.Count)))
                {
                    Point location = contentBounds.Location;
                    // The size comes from the image itself or, when only a list entry is
                    // available, from the list's ImageSize.
                    Size imageSize = Size.Empty;
                    if (image != null)
                    {
                        imageSize = image.Size;
                    }
                    else if (imageList != null)
                    {
                        imageSize = imageList.ImageSize;
                    }
                    // The horizontal call must come first: it can narrow contentBounds, and a
                    // BottomOfText vertical alignment measures the text at that narrowed width.
                    location.X = GetHorizontalAlignment(g, imageSize, ref contentBounds, imageHorizontalAlignment, text, format, font, rightToLeft);
                    location.Y = GetVerticalAlignment(g, imageSize, ref contentBounds, imageVerticalAlignment, text, format, font, rightToLeft);
                    if (image != null)
                    {
                        g.DrawImage(image, location.X, location.Y, image.Width, image.Height);
                    }
                    else if ((imageList != null) && (imageIndex >= 0) && (imageIndex < imageList.Images.Count))
                    {
                        image = imageList.Images[imageIndex];
                        g.DrawImage(image, location.X, location.Y, image.Width, image.Height);
                    }
                    if ((text != string.Empty) && (brush != null))
                    {
                        format.DrawText(g, text, contentBounds, font, brush);
                    }
                }
                else if ((brush != null) && (text != string.Empty))
                {
                    format.DrawText(g, text, contentBounds, font, brush);
                }
                // The saved clip is restored before the working regions are disposed. Setting Clip
                // copies the region, so disposing the originals afterwards is fine.
                g.Clip = region3;
                if (region3 != null)
                {
                    region3.Dispose();
                }
                region.Dispose();
                region = null;
                if (clip != null)
                {
                    clip.Dispose();
                    clip = null;
                }
            }
        }

        /// <summary>
        /// Computes the size a cell needs by running the same alignment steps as DrawImage and then
        /// measuring the text. The text wraps at the narrowed bounds' width when column is null or
        /// wraps words, and is measured unwrapped otherwise. The image width plus 2 is added only
        /// for Empty, BeforeText and AfterText alignment, and the image height is never added. A
        /// fixed padding of 3 by 2 follows, so empty bounds give (3,2).
        /// </summary>
        public static Size ImageMeasureString(Graphics g, GridEXColumn column, string text, Image image, Rectangle contentBounds, ImageHorizontalAlignment imageHorizontalAlignment, ImageVerticalAlignment imageVerticalAlignment, TextFormat format, Font font, bool rightToLeft)
        {
            if (!IsTextLengthValid(text))
            {
                text = TruncateText(text);
            }
            Size size = Size.Empty;
            if (!contentBounds.IsEmpty)
            {
                if (image != null)
                {
                    Point location = contentBounds.Location;
                    // These calls run for their effect on contentBounds, which sets the width the
                    // text is then measured at.
                    location.X = GetHorizontalAlignment(g, image.Size, ref contentBounds, imageHorizontalAlignment, text, format, font, rightToLeft);
                    location.Y = GetVerticalAlignment(g, image.Size, ref contentBounds, imageVerticalAlignment, text, format, font, rightToLeft);
                    if (text != string.Empty)
                    {
                        SizeF ef;
                        if ((column == null) || column.WordWrap)
                        {
                            ef = format.MeasureString(g, text, font, contentBounds.Width);
                            size = ef.ToSize();
                        }
                        else
                        {
                            ef = format.MeasureString(g, text, font, 0);
                            size = ef.ToSize();
                        }
                    }
                    switch (imageHorizontalAlignment)
                    {
                        case ImageHorizontalAlignment.Empty:
                        case ImageHorizontalAlignment.BeforeText:
                        case ImageHorizontalAlignment.AfterText:
                            size.Width += image.Width + 2;
                            break;
                    }
                }
                else if (text != string.Empty)
                {
                    if ((column == null) || column.WordWrap)
                    {
                        SizeF ef2 = format.MeasureString(g, text, font, contentBounds.Width);
                        size = ef2.ToSize();
                    }
                    else
                    {
                        size = format.MeasureString(g, text, font, 0).ToSize();
                    }
                }
            }
            // Padding is added in every case, including empty text and no image.
            size.Width += 3;
            size.Height += 2;
            return size;
        }

        /// <summary>
        /// The pen draws a 1-pixel 50% checker pattern alternating the two colors. The caller
        /// disposes the returned pen.
        /// </summary>
        public static Pen GetHatchPen(Color color1, Color color2)
        {
            Brush brush = new HatchBrush(HatchStyle.Percent50, color1, color2);
            Pen pen = new Pen(brush, 1f);
            brush.Dispose();
            brush = null;
            return pen;
        }

        /// <summary>
        /// With a comparer, delegates entirely to it. Otherwise DBNull becomes null, null sorts
        /// before non-null, and two nulls are equal. Two strings compare under CultureInfo, with
        /// case ignored if asked. IComparable values of the same runtime type use CompareTo, and a
        /// type mismatch gives 1, so int 5 against long 5 is 1 in both directions. Non-comparable
        /// values give 0 only when they are the same reference, and 1 otherwise. Any exception also
        /// gives 1.
        /// </summary>
        internal static int CompareValues(object value1, object value2, System.Collections.IComparer comparer, bool ignoreCaseString)
        {
            int num = 0;
            try
            {
                if (comparer == null)
                {
                    if (value1 == DBNull.Value)
                    {
                        value1 = null;
                    }
                    if (value2 == DBNull.Value)
                    {
                        value2 = null;
                    }
                    if ((value1 is string) && (value2 is string))
                    {
                        num = string.Compare((string)value1, (string)value2, ignoreCaseString, CultureInfo);
                    }
                    else if (value1 != null)
                    {
                        if (value2 != null)
                        {
                            if (value1 is IComparable)
                            {
                                if (value2.GetType() == value1.GetType())
                                {
                                    num = ((IComparable)value1).CompareTo(value2);
                                }
                                else
                                {
                                    num = 1;
                                }
                            }
                            else if (value1 == value2)
                            {
                                num = 0;
                            }
                            else
                            {
                                num = 1;
                            }
                        }
                        else
                        {
                            num = 1;
                        }
                    }
                    else if (value2 != null)
                    {
                        num = -1;
                    }
                }
                else
                {
                    num = comparer.Compare(value1, value2);
                }
            }
            catch
            {
                num = 1;
            }
            return num;
        }

        /// <summary>
        /// Like CompareValues, but it tries to bridge a type mismatch. When value2 is IConvertible
        /// it is converted to value1's type under the current culture, so int 5 against string "7"
        /// gives -1 and against double 5.9, which converts to 6, also gives -1. If the conversion
        /// fails the result is 1. A string value1 compares with a non-convertible value2's
        /// ToString. Non-comparable values use Equals, not reference identity.
        /// </summary>
        internal static int CompareValuesConverted(object value1, object value2, System.Collections.IComparer comparer, bool ignoreCaseString)
        {
            int num = 0;
            try
            {
                if (comparer == null)
                {
                    if (value1 == DBNull.Value)
                    {
                        value1 = null;
                    }
                    if (value2 == DBNull.Value)
                    {
                        value2 = null;
                    }
                    if ((value1 is string) && (value2 is string))
                    {
                        num = string.Compare((string)value1, (string)value2, ignoreCaseString, CultureInfo);
                    }
                    else if (value1 != null)
                    {
                        if (value2 != null)
                        {
                            if (value1 is IComparable)
                            {
                                if (value2.GetType() == value1.GetType())
                                {
                                    num = ((IComparable)value1).CompareTo(value2);
                                }
                                else if (!typeof(IConvertible).IsAssignableFrom(value2.GetType()))
                                {
                                    if (value1 is string)
                                    {
                                        num = string.Compare((string)value1, value2.ToString(), ignoreCaseString, CultureInfo);
                                    }
                                    else
                                    {
                                        num = 1;
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        object convertedValue = Convert.ChangeType(value2, value1.GetType());
                                        num = ((IComparable)value1).CompareTo(convertedValue);
                                    }
                                    catch
                                    {
                                        num = 1;
                                    }
                                }
                            }
                            else if (value1.Equals(value2))
                            {
                                num = 0;
                            }
                            else
                            {
                                num = 1;
                            }
                        }
                        else
                        {
                            num = 1;
                        }
                    }
                    else if (value2 != null)
                    {
                        num = -1;
                    }
                }
                else
                {
                    num = comparer.Compare(value1, value2);
                }
            }
            catch
            {
                num = 1;
            }
            return num;
        }

        /// <summary>
        /// Only two strings can match, and any other argument gives false. Upper-casing under the
        /// current culture implements ignoreCase, and IndexOf is culture-sensitive. An empty needle
        /// always matches.
        /// </summary>
        public static bool Contains(object haystack, object needle, bool ignoreCase)
        {
            if (!(haystack is string) || !(needle is string))
            {
                return false;
            }
            if (ignoreCase)
            {
                haystack = ((string)haystack).ToUpper();
                needle = ((string)needle).ToUpper();
            }
            int num = ((string)haystack).IndexOf((string)needle);
            if (num > -1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same string-only and upper-casing rules as Contains, testing the end. An empty needle
        /// matches.
        /// </summary>
        public static bool EndsWith(object haystack, object needle, bool ignoreCase)
        {
            if (!(haystack is string) || !(needle is string))
            {
                return false;
            }
            if (ignoreCase)
            {
                haystack = ((string)haystack).ToUpper();
                needle = ((string)needle).ToUpper();
            }
            return ((string)haystack).EndsWith((string)needle);
        }

        /// <summary>
        /// Same rules, testing the start. An empty needle matches.
        /// </summary>
        public static bool StartsWith(object haystack, object needle, bool ignoreCase)
        {
            if (!(haystack is string) || !(needle is string))
            {
                return false;
            }
            if (ignoreCase)
            {
                haystack = ((string)haystack).ToUpper();
                needle = ((string)needle).ToUpper();
            }
            return ((string)haystack).StartsWith((string)needle);
        }

        /// <summary>
        /// Maps to a horizontal alignment whose default is Near. Every value but Center and Far
        /// becomes Near.
        /// </summary>
        public static StringAlignment GetStringAlignmentFromNear(TextAlignment textAlignment)
        {
            switch (textAlignment)
            {
                case TextAlignment.Center:
                    return StringAlignment.Center;

                case TextAlignment.Far:
                    return StringAlignment.Far;
            }
            return StringAlignment.Near;
        }

        /// <summary>
        /// Maps to a line alignment whose default is Center. Every value but Near and Far becomes
        /// Center.
        /// </summary>
        public static StringAlignment GetStringAlignmentFromCenter(TextAlignment textAlignment)
        {
            switch (textAlignment)
            {
                case TextAlignment.Near:
                    return StringAlignment.Near;

                case TextAlignment.Far:
                    return StringAlignment.Far;
            }
            return StringAlignment.Center;
        }

        /// <summary>
        /// Builds a TextFormat for the reading direction, with ellipsis trimming. A null style
        /// gives Near horizontally and Center vertically, and a style's own values map through the
        /// two helpers above.
        /// </summary>
        public static TextFormat GetStringFormatter(GridEXFormatStyle style, bool rtl)
        {
            TextFormat format = new TextFormat(rtl);
            if (style != null)
            {
                format.Alignment = GetStringAlignmentFromNear(style.TextAlignment);
            }
            else
            {
                format.Alignment = StringAlignment.Near;
            }
            format.Trimming = StringTrimming.EllipsisCharacter;
            if (style != null)
            {
                format.LineAlignment = GetStringAlignmentFromCenter(style.LineAlignment);
            }
            else
            {
                format.LineAlignment = StringAlignment.Center;
            }
            return format;
        }

        /// <summary>
        /// Draws a 1-pixel outline on the inner edges of clip. Right and Bottom are exclusive,
        /// hence the - 1. It returns the rectangle inside that outline: (0,0,10,10) draws at 0 and
        /// 9 and returns (1,1,8,8).
        /// </summary>
        public static Rectangle DrawBackground(Graphics graphics, Pen backgroundPen, Rectangle clip)
        {
            graphics.DrawLine(backgroundPen, clip.Left, clip.Bottom - 1, clip.Left, clip.Top);
            graphics.DrawLine(backgroundPen, clip.Left, clip.Top, clip.Right - 1, clip.Top);
            graphics.DrawLine(backgroundPen, clip.Left, clip.Bottom - 1, clip.Right - 1, clip.Bottom - 1);
            graphics.DrawLine(backgroundPen, clip.Right - 1, clip.Top, clip.Right - 1, clip.Bottom - 1);
            clip.Inflate(-1, -1);
            return clip;
        }

        /// <summary>
        /// Draws the edges set in totalBorders and returns the rectangle with those edges removed.
        /// Top|Left on (0,0,10,10) returns (1,1,9,9). When tableAtRowSelectorWidth is set, the Left
        /// flag draws the right edge and Right draws the left edge, and the rectangle shrinks on
        /// whichever side was actually drawn.
        /// </summary>
        internal static Rectangle DrawTotalBorder(Graphics graphics, Rectangle rect, BorderFlags totalBorders, Pen pen, bool tableAtRowSelectorWidth)
        {
            int x = rect.Left;
            int y = rect.Top;
            int width = rect.Width;
            int height = rect.Height;
            if ((totalBorders & BorderFlags.Top) != BorderFlags.None)
            {
                graphics.DrawLine(pen, rect.Left, rect.Top, rect.Right - 1, rect.Top);
                y++;
                height--;
            }
            if ((totalBorders & BorderFlags.Bottom) != BorderFlags.None)
            {
                graphics.DrawLine(pen, rect.Right - 1, rect.Bottom - 1, rect.Left, rect.Bottom - 1);
                height--;
            }
            if (tableAtRowSelectorWidth)
            {
                if ((totalBorders & BorderFlags.Left) != BorderFlags.None)
                {
                    graphics.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
                    width--;
                }
                if ((totalBorders & BorderFlags.Right) != BorderFlags.None)
                {
                    graphics.DrawLine(pen, rect.Left, rect.Top, rect.Left, rect.Bottom - 1);
                    x++;
                    width--;
                }
            }
            else
            {
                if ((totalBorders & BorderFlags.Left) != BorderFlags.None)
                {
                    graphics.DrawLine(pen, rect.Left, rect.Top, rect.Left, rect.Bottom - 1);
                    x++;
                    width--;
                }
                if ((totalBorders & BorderFlags.Right) != BorderFlags.None)
                {
                    graphics.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
                    width--;
                }
            }
            return new Rectangle(x, y, width, height);
        }

        /// <summary>
        /// Flat draws a plain outline with the style's border pen. The 3D styles light the top and
        /// left edges with one pen and the bottom and right with another. Raised and Sunken add a
        /// second inner ring, and the light variants draw one ring. The result shrinks by 1 pixel
        /// per ring: a single ring turns (0,0,10,10) into (1,1,8,8), and a double ring into
        /// (2,2,6,6). A null style or None returns rect unchanged, and pens come from the style and
        /// are not disposed here.
        /// </summary>
        public static Rectangle DrawBorder(Graphics graphics, ControlStyle style, Rectangle rect, BorderStyle border)
        {
            if ((style != null) && (border != BorderStyle.None))
            {
                Pen pen = null;
                if (border == BorderStyle.Flat)
                {
                    return DrawBackground(graphics, style.GetBorderPen(), rect);
                }
                switch (border)
                {
                    case BorderStyle.RaisedLight3D:
                    case BorderStyle.Raised:
                        pen = style.GetPen2();
                        break;

                    case BorderStyle.SunkenLight3D:
                    case BorderStyle.Sunken:
                        pen = style.GetPen3();
                        break;
                }
                graphics.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Left, rect.Top);
                graphics.DrawLine(pen, rect.Left, rect.Top, rect.Right - 1, rect.Top);
                switch (border)
                {
                    case BorderStyle.RaisedLight3D:
                        pen = style.GetPen3();
                        break;

                    case BorderStyle.SunkenLight3D:
                    case BorderStyle.Sunken:
                        pen = style.GetPen2();
                        break;

                    case BorderStyle.Raised:
                        pen = style.GetPen4();
                        break;
                }
                graphics.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
                graphics.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
                if ((border == BorderStyle.Raised) || (border == BorderStyle.Sunken))
                {
                    rect.Inflate(-1, -1);
                    if (border == BorderStyle.Raised)
                    {
                        pen = style.GetPen();
                    }
                    else
                    {
                        pen = style.GetPen4();
                    }
                    graphics.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Left, rect.Top);
                    graphics.DrawLine(pen, rect.Left, rect.Top, rect.Right - 1, rect.Top);
                    if (border == BorderStyle.Raised)
                    {
                        pen = style.GetPen3();
                    }
                    else
                    {
                        pen = style.GetPen();
                    }
                    graphics.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
                    graphics.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
                }
                if (border != BorderStyle.None)
                {
                    rect.Inflate(-1, -1);
                }
            }
            return rect;
        }

        /// <summary>
        /// Draws a small filled triangle centered near the middle of clip, one row per step, each
        /// row 2 pixels wider than the last. sign -1 starts at two-thirds height and grows upward,
        /// and any other sign starts at one-third height and grows downward. For a width of 32,
        /// trimming gives 30, the half is 15 (kept odd), and 10 rows are drawn from x = left + 15.
        /// </summary>
        public static void DrawStrikeOut(Graphics graphics, Rectangle clip, Pen pen, int sign)
        {
            clip.Inflate(-1, 0);
            int width = clip.Width / 2;
            // Keeps the half-width odd by stepping an even value down by one.
            if ((width % 2) == 0)
            {
                width--;
            }
            if (sign == -1)
            {
                Point point = new Point(clip.Left + width, (clip.Top + ((2 * clip.Height) / 3)) - 1);
                Point point2 = point;
                point2.Offset(1, 0);
                for (int i = 0; i < (clip.Width / 3); i++)
                {
                    graphics.DrawLine(pen, point, point2);
                    point.Offset(-1, -1);
                    point2.Offset(1, -1);
                }
            }
            else
            {
                Point point3 = new Point(clip.Left + width, (clip.Top + (clip.Height / 3)) + 1);
                Point point4 = point3;
                point4.Offset(1, 0);
                for (int j = clip.Width / 3; j > 0; j--)
                {
                    graphics.DrawLine(pen, point3, point4);
                    point3.Offset(-1, 1);
                    point4.Offset(1, 1);
                }
            }
        }

        /// <summary>
        /// Math.Round defaults to banker's rounding, so 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        public static int RoundToInt(float value)
        {
            return (int)Math.Round((double)value, 0);
        }

        // The smallest whole number of pixels that holds a measured length.
        public static int Ceiling(float value)
        {
            return (int)Math.Ceiling((double)value);
        }

        /// <summary>
        /// Returns the pixel height for the text at the given width. One line is the font height
        /// rounded plus 1, and empty text counts as one line. minLines and maxLines clamp the
        /// result when positive, and zero or less means no limit. Four pixels of padding follow.
        /// With a 15-pixel line, a measured 70 and maxLines 3, the result is 45 + 4 = 49. A null
        /// font returns 0.
        /// </summary>
        public static int GetBestHeight(Graphics g, Font f, string text, TextFormat format, int width, int minLines, int maxLines)
        {
            if (!IsTextLengthValid(text))
            {
                text = TruncateText(text);
            }
            if (f == null)
            {
                return 0;
            }
            int num = 0;
            int singleLineHeight = RoundToInt(f.GetHeight(g)) + 1;
            if (text.Length > 0)
            {
                num = RoundToInt(format.MeasureString(g, text, f, width).Height);
            }
            else
            {
                num = singleLineHeight;
            }
            if ((minLines > 0) && (num < (minLines * singleLineHeight)))
            {
                num = minLines * singleLineHeight;
            }
            // The comparison multiplies in long so that a huge maxLines cannot overflow it.
            if ((maxLines > 0) && (num > (((long)maxLines) * ((long)singleLineHeight))))
            {
                num = maxLines * singleLineHeight;
            }
            return num + 4;
        }

        /// <summary>
        /// Orders nulls first and compares two DateTimes by value. Any other non-null pair, such as
        /// a string against a date, counts as equal.
        /// </summary>
        public static int CompareCellDate(object cellDate1, object cellDate2)
        {
            if (cellDate1 == null)
            {
                if (cellDate2 == null)
                {
                    return 0;
                }
                return -1;
            }
            if (cellDate2 == null)
            {
                return 1;
            }
            if ((cellDate1 is DateTime) && (cellDate2 is DateTime))
            {
                return DateTime.Compare((DateTime)cellDate1, (DateTime)cellDate2);
            }
            return 0;
        }

        public static bool HasFont(GridEXFormatStyle style)
        {
            return ((style != null) && (style.Font != null));
        }

        /// <summary>
        /// Builds a short display name for a grid component by testing its type in a fixed order,
        /// and the first match wins. Collections get a fixed label, and the control adds its site
        /// name when sited. The root table is named with its key, and other tables by key. Elements
        /// are named by their index in brackets, plus their key when non-empty; sort keys and
        /// groups fall back to their column's index when the column has no key. Unrecognized
        /// objects yield an empty string.
        /// </summary>
        public static string GetComponentName(GridEX grid, object o)
        {
            string str;
            str = string.Empty;
            if (o is GridEXDropDown)
            {
                GridEXDropDown down = (GridEXDropDown)o;
                if (down.DropDownCollection == null)
                {
                    str = StringDecryptor.Decrypt("ᒭᓛᓘᓙᒭᓘᓠᓗᒵᓒᓜᓝ");
                }
                else
                {
                    str = StringDecryptor.Decrypt("ᓄ") + down.DropDownCollection.IndexOf(down) + StringDecryptor.Decrypt("ᓆ");
                    if (down.Key.Length > 0)
                    {
                        str = str + StringDecryptor.Decrypt("ᒉᒖᒉᒐ") + down.Key + StringDecryptor.Decrypt("ᒐ");
                    }
                }
            }
            else if (o is GridEX)
            {
                GridEX tex = (GridEX)o;
                str = StringDecryptor.Decrypt("ᒰᓛᓒᓍᒮᓁᒉᒬᓘᓗᓝᓛᓘᓕ");
                if (tex.Site != null)
                {
                    str = str + StringDecryptor.Decrypt("ᒉᒑ") + tex.Site.Name + StringDecryptor.Decrypt("ᒒ");
                }
            }
            else if (o is GridEXTable)
            {
                GridEXTable table = (GridEXTable)o;
                if ((table.GridEX != null) && (table.GridEX.RootTable == table))
                {
                    str = StringDecryptor.Decrypt("ᒻᓘᓘᓝᒽᓊᓋᓕᓎ");
                    if ((table.Key != null) && (table.Key.Length > 0))
                    {
                        str = str + StringDecryptor.Decrypt("ᒉᒖᒉ") + table.Key;
                    }
                }
                else
                {
                    str = StringDecryptor.Decrypt("ᒐ") + table.Key + StringDecryptor.Decrypt("ᒐ");
                }
            }
            else if (o is GridEXColumnCollection)
            {
                str = StringDecryptor.Decrypt("ᒬᓘᓕᓞᓖᓗᓜ");
            }
            else if (o is GridEXStoredFilterCollection)
            {
                str = StringDecryptor.Decrypt("ᒼᓝᓘᓛᓎᓍᒯᓒᓕᓝᓎᓛᓜ");
            }
            else if (o is GridEXColumn)
            {
                GridEXColumn column = (GridEXColumn)o;
                str = StringDecryptor.Decrypt("ᓄ") + ((JanusCollectionElement)column).Index + StringDecryptor.Decrypt("ᓆ");
                if (column.Key.Length > 0)
                {
                    str = str + StringDecryptor.Decrypt("ᒉᒖᒉᒐ") + column.Key + StringDecryptor.Decrypt("ᒐ");
                }
            }
            else if (o is GridEXGroupHeaderTotalCollection)
            {
                str = StringDecryptor.Decrypt("ᒰᓛᓘᓞᓙᒱᓎᓊᓍᓎᓛᒽᓘᓝᓊᓕᓜ");
            }
            else if (o is GridEXGroupHeaderTotal)
            {
                GridEXGroupHeaderTotal total = (GridEXGroupHeaderTotal)o;
                str = StringDecryptor.Decrypt("ᓄ") + total.GetTotals().IndexOf(total) + StringDecryptor.Decrypt("ᓆ");
                if (total.Key.Length > 0)
                {
                    str = str + StringDecryptor.Decrypt("ᒉᒖᒉᒐ") + total.Key + StringDecryptor.Decrypt("ᒐ");
                }
            }
            else if (o is GridEXColumnSetCollection)
            {
                str = StringDecryptor.Decrypt("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᓜ");
            }
            else if (o is GridEXColumnSet)
            {
                GridEXColumnSet set = (GridEXColumnSet)o;
                str = StringDecryptor.Decrypt("ᓄ") + set.Index + StringDecryptor.Decrypt("ᓆ");
                if (set.Key.Length > 0)
                {
                    str = str + StringDecryptor.Decrypt("ᒉᒖᒉᒐ") + set.Key + StringDecryptor.Decrypt("ᒐ");
                }
            }
            else if (o is GridEXFormatConditionCollection)
            {
                str = StringDecryptor.Decrypt("ᒯᓘᓛᓖᓊᓝᒬᓘᓗᓍᓒᓝᓒᓘᓗᓜ");
            }
            else if (o is GridEXFormatCondition)
            {
                GridEXFormatCondition condition = (GridEXFormatCondition)o;
                str = StringDecryptor.Decrypt("ᓄ") + condition.Index + StringDecryptor.Decrypt("ᓆ");
                if (condition.Key.Length > 0)
                {
                    str = str + StringDecryptor.Decrypt("ᒉᒖᒉᒐ") + condition.Key + StringDecryptor.Decrypt("ᒐ");
                }
            }
            else if (o is GridEXSortKeyCollection)
            {
                str = StringDecryptor.Decrypt("ᒼᓘᓛᓝᒴᓎᓢᓜ");
            }
            else if (o is GridEXSortKey)
            {
                GridEXSortKey key = (GridEXSortKey)o;
                str = StringDecryptor.Decrypt("ᓄ") + ((JanusCollectionElement)key).Index + StringDecryptor.Decrypt("ᓆ");
                if (key.Column != null)
                {
                    if (key.Column.Key.Length > 0)
                    {
                        str = str + StringDecryptor.Decrypt("ᒉᒖᒉᒐ") + key.Column.Key + StringDecryptor.Decrypt("ᒐ");
                    }
                    else
                    {
                        str = str + StringDecryptor.Decrypt("ᒉᒖᒉᒬᓘᓕᓞᓖᓗᓄ") + ((JanusCollectionElement)key.Column).Index + StringDecryptor.Decrypt("ᓆ");
                    }
                }
            }
            else if (o is GridEXGroupCollection)
            {
                str = StringDecryptor.Decrypt("ᒰᓛᓘᓞᓙᓜ");
            }
            else if (o is GridEXGroup)
            {
                GridEXGroup group = (GridEXGroup)o;
                str = StringDecryptor.Decrypt("ᓄ") + ((JanusCollectionElement)group).Index + StringDecryptor.Decrypt("ᓆ");
                if (group.Column != null)
                {
                    if (group.Column.Key.Length > 0)
                    {
                        str = str + StringDecryptor.Decrypt("ᒉᒖᒉᒐ") + group.Column.Key + StringDecryptor.Decrypt("ᒐ");
                    }
                    else
                    {
                        str = str + StringDecryptor.Decrypt("ᒉᒖᒉᒬᓘᓕᓞᓖᓗᓄ") + ((JanusCollectionElement)group.Column).Index + StringDecryptor.Decrypt("ᓆ");
                    }
                }
            }
            else if (o is GridEXChildTableCollection)
            {
                str = StringDecryptor.Decrypt("ᒬᓑᓒᓕᓍᒽᓊᓋᓕᓎᓜ");
            }
            else if (o is GridEXFormatStyleCollection)
            {
                str = StringDecryptor.Decrypt("ᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᓜ");
            }
            else if (o is GridEXFormatStyle)
            {
                GridEXFormatStyle style = (GridEXFormatStyle)o;
                // A style owned by the grid itself is named by its predefined style, and one in a
                // style collection by index and key. A style with any other owner stays empty.
                if (style.GetOwner() == grid)
                {
                    str = style.PredefinedStyle.ToString();
                }
                else if (style.GetOwner() is GridEXFormatStyleCollection)
                {
                    str = StringDecryptor.Decrypt("ᓄ") + ((GridEXFormatStyleCollection)style.GetOwner()).IndexOf(style) + StringDecryptor.Decrypt("ᓆ");
                    if (style.Key.Length > 0)
                    {
                        str = str + StringDecryptor.Decrypt("ᒉᒖᒉᒐ") + style.Key + StringDecryptor.Decrypt("ᒐ");
                    }
                    else
                    {
                        str = str + StringDecryptor.Decrypt("ᒉᓤᒰᓛᓒᓍᒮᓁᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᓦ");
                    }
                }
            }
            else if (o is GridEXDropDownCollection)
            {
                str = StringDecryptor.Decrypt("ᒭᓛᓘᓙᒭᓘᓠᓗᓜ");
            }
            else if (o is GridEXCustomGroupCollection)
            {
                str = StringDecryptor.Decrypt("ᒬᓞᓜᓝᓘᓖᒰᓛᓘᓞᓙᓜ");
            }
            return str;
        }

        /// <summary>
        /// Valid means non-null and under 65536 characters. Null also fails, so callers reach
        /// TruncateText with it.
        /// </summary>
        internal static bool IsTextLengthValid(string str)
        {
            return ((str != null) && (str.Length < 0x10000));
        }

        /// <summary>
        /// Keeps the first 65535 characters and passes null through. Call it only after
        /// IsTextLengthValid fails: a shorter non-null string would make Substring throw.
        /// </summary>
        internal static string TruncateText(string str)
        {
            if (str == null)
            {
                return null;
            }
            return str.Substring(0, 0xffff);
        }

        /// <summary>
        /// Reads Parent under an asserted window permission, so code with less permission can still
        /// walk up the control tree. The finally block reverts the assert.
        /// </summary>
        internal static Control GetParent(Control control)
        {
            if (control == null)
            {
                return null;
            }
            UIPermission uiPermission = new UIPermission(UIPermissionWindow.AllWindows);
            uiPermission.Assert();
            try
            {
                return control.Parent;
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Sets or releases mouse capture under the same asserted window permission, reverting the
        /// assert afterwards.
        /// </summary>
        internal static void SetCapture(Control control, bool value)
        {
            UIPermission uiPermission = new UIPermission(UIPermissionWindow.AllWindows);
            uiPermission.Assert();
            try
            {
                control.Capture = value;
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Calls Select before Focus, under the asserted permission, so that container bookkeeping
        /// and keyboard focus both move to the control.
        /// </summary>
        internal static void FocusControl(Control control)
        {
            UIPermission uiPermission = new UIPermission(UIPermissionWindow.AllWindows);
            uiPermission.Assert();
            try
            {
                control.Select();
                control.Focus();
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Starts the search at the control's parent, never at the control itself. It returns the
        /// nearest ancestor that implements IJanusContainer, or null at the top of the tree.
        /// </summary>
        internal static IJanusContainer FindJanusContainer(Control control)
        {
            control = GetParent(control);
            while (control != null)
            {
                if (control is IJanusContainer)
                {
                    break;
                }
                control = GetParent(control);
            }
            return (IJanusContainer)control;
        }

        /// <summary>
        /// After one runtime call has returned a license, every later call returns null without
        /// validating, so callers cannot read the license twice. At runtime the global license
        /// context is swapped for a JNSEK instance and locked with the private key for the duration
        /// of the check, then unlocked and restored in finally. Outside runtime usage it validates
        /// under the current context on every call, with no caching.
        /// </summary>
        internal static GridEXLicenseProvider.GridEXLicense ValidateLicense(object component)
        {
            if (licenseValidated)
            {
                return null;
            }
            if (System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime) {
                // Locking on the LicenseManager type serializes the swap of the process-wide
                // CurrentContext, so concurrent validations cannot restore each other's context.
                lock (typeof(System.ComponentModel.LicenseManager)) {
                    System.ComponentModel.LicenseContext currentContext;
                    currentContext = System.ComponentModel.LicenseManager.CurrentContext;
                    try {
                        System.ComponentModel.LicenseManager.CurrentContext = new JNSEK();
                        System.ComponentModel.LicenseManager.LockContext(licenseContextLock);
                        // LicenseManager.Validate throws LicenseException when no valid license is
                        // found. The flag then stays false, and the finally block still restores
                        // the context.
                        GridEXLicenseProvider.GridEXLicense license = (GridEXLicenseProvider.GridEXLicense)System.ComponentModel.LicenseManager.Validate(component.GetType(), component);
                        if (license != null) {
                            licenseValidated = true;
                        }
                        return license;
                    } finally {
                        System.ComponentModel.LicenseManager.UnlockContext(licenseContextLock);
                        System.ComponentModel.LicenseManager.CurrentContext = currentContext;
                    }
                }
            }
            return (GridEXLicenseProvider.GridEXLicense)System.ComponentModel.LicenseManager.Validate(component.GetType(), component);
        }

        /// <summary>
        /// Handles only vertical lines (equal X) and horizontal lines (equal Y), turning them into
        /// 1-pixel rectangles. A diagonal line leaves r empty and draws nothing.
        /// </summary>
        public static void DrawLine(Control control, Point start, Point end, Color color)
        {
            Rectangle r = Rectangle.Empty;
            if (start.X == end.X)
            {
                r = Rectangle.FromLTRB(start.X, start.Y, start.X + 1, end.Y);
            }
            else if (start.Y == end.Y)
            {
                r = Rectangle.FromLTRB(start.X, start.Y, end.X, start.Y + 1);
            }
            if (!r.IsEmpty)
            {
                DrawSolidLines(control, r, 1, color);
            }
        }

        /// <summary>
        /// Converts r's screen location to client coordinates and paints the rectangle with a GDI
        /// pattern blit on the control's window DC, using the brush from CreateBrush. The control
        /// needs a handle, and reading Handle creates one if it does not exist yet.
        /// </summary>
        public static void DrawSolidLines(Control control, Rectangle r, int width, Color color)
        {
            r.Location = control.PointToClient(r.Location);
            IntPtr hdc = UnsafeNativeMethods.GetWindowDC(control.Handle);
            IntPtr hBrush = CreateBrush(color);
            IntPtr hOldBrush = UnsafeNativeMethods.SelectObject(hdc, hBrush);
            UnsafeNativeMethods.PatBlt(hdc, r.Left, r.Top, r.Width, r.Height, 0x005a0049);
            // The previous brush is selected back before DeleteObject, because GDI will not delete
            // an object still selected into a DC. The DC is then released to the window it came
            // from.
            UnsafeNativeMethods.SelectObject(hdc, hOldBrush);
            UnsafeNativeMethods.DeleteObject(hBrush);
            UnsafeNativeMethods.ReleaseDC(control.Handle, hdc);
        }

        /// <summary>
        /// Fills a LOGBRUSH with style 0, the solid brush style, and creates the GDI brush from it.
        /// The caller must free the returned handle with DeleteObject.
        /// </summary>
        internal static IntPtr CreateBrush(Color color)
        {
            UnsafeNativeMethods.brush logBrush = new UnsafeNativeMethods.brush();
            logBrush.lbStyle = 0;
            logBrush.lbColor = (uint)ColorTranslator.ToWin32(Color.White);
            IntPtr brush = UnsafeNativeMethods.CreateBrushIndirect(ref logBrush);
            return brush;
        }
    }
}
