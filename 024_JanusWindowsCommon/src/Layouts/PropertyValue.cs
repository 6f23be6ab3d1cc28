/*
 * Converts one named layout property between an object and an XML element. On write, Serialize
 * emits an element with the encoded name and picks an encoding from the value's runtime type:
 * nested layout objects through a layout writer, raw XML, invariant-culture text, base64 image,
 * icon or binary payloads tagged by a "serialization" attribute, or a "ref" attribute into the
 * layout's reference table. On read, FromXmlNode keeps a deep copy of the element, and GetValue,
 * GetValueInternal, DeserializeObject or GetLayoutReader rebuild objects from it using the
 * destination type or the tags. The serializing flag, set when Serialize is given no layout,
 * chooses between embedding binary payloads and writing references. The static ConvertValue and
 * ConvertObjectToString methods hold the text conversions both directions share.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using System.Security.Permissions;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;

namespace Janus.Windows.Common.Layouts
{
    /// <summary>
    /// An instance is used one of two ways: built with a name and Value for writing through
    /// Serialize, or built by FromXmlNode around a copied element for reading through GetValue and
    /// the related read methods.
    /// </summary>
    [ComVisible(false)]
    public class PropertyValue
    {
        /// <summary>
        /// Deep copy of the source element, set only by FromXmlNode; while it is null every read
        /// method returns null or does nothing.
        /// </summary>
        internal XmlNode node;
        /// <summary>
        /// Set by Serialize when it is called with a null layout and never cleared by it; when
        /// true, images, icons and ISerializable values are embedded as base64, and when false,
        /// values that reach the last branch are written as a "ref".
        /// </summary>
        internal bool serializing;
        string name = null;
        object val;
        /// <summary>
        /// When non-null, Serialize writes it as a layoutType attribute together with a
        /// layoutType_type attribute holding "string".
        /// </summary>
        string layoutType;
        /// <summary>
        /// Context for reading: its LayoutReferences resolve "ref" attributes, and it is handed to
        /// every layout reader built from the node.
        /// </summary>
        IJanusLayout layout;

        /// <summary>
        /// The element name is decoded with XmlConvert.DecodeName to undo the EncodeLocalName
        /// applied in Serialize; Value stays null, so the content is only reached through the read
        /// methods.
        /// </summary>
        public static PropertyValue FromXmlNode(XmlNode node, IJanusLayout layout)
        {
            PropertyValue val = new PropertyValue(XmlConvert.DecodeName(node.Name), null);
            val.layout = layout;
            // The deep clone copies attributes and children, so later edits to the source document
            // do not change what this value reads.
            val.node = (XmlNode)node.CloneNode(true);
            return val;
        }

        public PropertyValue(string name, object value)
        {
            this.name = name;
            this.val = value;
        }

        public string LayoutType
        {
            get { return this.layoutType; }
            set { this.layoutType = value; }
        }

        /// <summary>
        /// The layout type names that the controls' layouts write into <see cref="LayoutType"/>.
        /// </summary>
        public static class JanusClassTypeNames
        {
            public const string ScheduleLayout = "Janus.Windows.Schedule.ScheduleLayout";
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public object Value
        {
            get { return this.val; }
            set { this.val = value; }
        }

        /// <summary>
        /// Only targets implementing IJanusXmlLayoutsSupport are filled; any other target, a null
        /// target or a value without a node is ignored without error.
        /// </summary>
        public void DeserializeObject(object targetInstance)
        {
            if (this.node == null || targetInstance == null) return;
            if (typeof(IJanusXmlLayoutsSupport).IsAssignableFrom(targetInstance.GetType()))
            {
                JanusLayoutReader reader;
                // Without a stored layout, a target that is itself an IJanusLayout becomes the
                // reader's context, so references inside its content resolve against the target's
                // own table.
                if (this.layout == null && targetInstance is IJanusLayout)
                    reader = JanusLayoutReader.FromNode(this.node, (IJanusLayout)targetInstance);
                else
                    reader = JanusLayoutReader.FromNode(this.node, this.layout);
                ((IJanusXmlLayoutsSupport)targetInstance).Deserialize(reader);
            }
        }

        public JanusLayoutReader GetLayoutReader()
        {
            if (this.node == null) return null;

            return JanusLayoutReader.FromNode(this.node, this.layout);
        }
        /// <summary>
        /// The argument is the "ref" attribute, whose text is the ReferenceId that Serialize wrote;
        /// null comes back when there is no layout or the id is not in its table.
        /// </summary>
        private object GetValueFromReferenceNode(XmlNode node)
        {
            if (node == null) return null;

            string id = node.Value;
            if (this.layout != null && this.layout.LayoutReferences[id] != null)
                return this.layout.LayoutReferences[id].Instance;

            return null;
        }
        /// <summary>
        /// Decodes from the "serialization" tag alone, without a destination type; untagged
        /// elements and unknown tags give null. "image" gets the whole node because its payload may
        /// be split over alphaMask_base64 and image_base64 children, while "icon" and "bin64" read
        /// the text child.
        /// </summary>
        internal object GetValueInternal()
        {
            if (this.node == null)
                return null;

            XmlNode attr = this.node.Attributes.GetNamedItem("serialization");
            if (attr == null)
                return null;
            switch (attr.Value)
            {
                case "image":
                    return GetImageFromBase64String(this.node);
                case "icon":
                    return GetIconFromBase64String(this.node.FirstChild.Value);
                case "bin64":
                    return GetObjectFromBase64String(this.node.FirstChild.Value);
                default:
                    return null;
            }
        }

        /// <summary>
        /// A "ref" attribute is checked first, so a referenced value is returned whatever
        /// destinationType is. Layout-support types are then created and filled, a few types with
        /// their own payload shapes are handled next, and everything else goes through the
        /// invariant-culture ConvertValue.
        /// </summary>
        public object GetValue(Type destinationType)
        {
            if (this.node == null)
                return null;

            XmlNode attr = this.node.Attributes.GetNamedItem("ref");
            if (attr != null)
                return GetValueFromReferenceNode(attr);

            if (typeof(IJanusXmlLayoutsSupport).IsAssignableFrom(destinationType))
            {
                // Activator.CreateInstance with false needs a public parameterless constructor; a
                // failed demand, a missing constructor or a failure while filling all end in the
                // catch, so the caller gets null instead of an exception.
                ReflectionPermission reflPermisison = new ReflectionPermission(ReflectionPermissionFlag.AllFlags);
                try
                {
                    reflPermisison.Demand();
                    IJanusXmlLayoutsSupport val = (IJanusXmlLayoutsSupport)Activator.CreateInstance(destinationType, false);
                    this.DeserializeObject(val);
                    return val;
                }
                catch
                {
                    return null;
                }
            }
            else
            {
                // RawXML takes the element's inner XML verbatim, any Image subclass reads the
                // base64 children, and Icon reads the base64 text child.
                if (destinationType == typeof(RawXML))
                    return new RawXML(this.node.InnerXml);
                else if (typeof(Image).IsAssignableFrom(destinationType))
                    return GetImageFromBase64String(this.node);
                else if (destinationType == typeof(Icon))
                    return GetIconFromBase64String(this.node.FirstChild.Value);
                else if (destinationType == typeof(char))
                {
                    // chars are serialized surround by quotes.
                    if (this.node.FirstChild == null)
                        return null;

                    // Serialize writes the char A as "A" in quotes; here s is that three-character
                    // text, Substring(1, 1) gives "A", and ConvertValue turns it into the char.
                    // Unquoted text, and a lone quote (length 1), go to the conversion unchanged.
                    string s = ((string)ConvertValue(this.node.FirstChild.Value, typeof(string)));
                    if (s.StartsWith("\"") && s.EndsWith("\"") && s.Length > 1)
                        return ConvertValue(s.Substring(1, 1), destinationType);
                    else
                        return ConvertValue(s, destinationType);
                }
                else
                {
                    // An element with no child is the empty-content case: a string reads back as
                    // an empty string and a Color as Color.Empty, while every other type gives
                    // null.
                    if (this.node.FirstChild == null)
                    {
                        if (destinationType == typeof(string))
                            return string.Empty;
                        else if (destinationType == typeof(Color))
                            return Color.Empty;
                        return null;
                    }

                    // The invariant culture used here matches the invariant formatting in
                    // Serialize, so numbers and dates read back the same on machines with
                    // different regional settings.
                    return ConvertValue(this.node.FirstChild.Value, destinationType);
                }
            }
        }

        /// <summary>
        /// Writes exactly one element per call, opening it before the value and closing it after.
        /// Attributes are always written before any content of the element, because an XmlWriter
        /// cannot add attributes once content has started.
        /// </summary>
        internal void Serialize(XmlWriter writer, IJanusLayout layout)
        {
            // A null layout means there is no reference table to write into, so this call and
            // later ones on this instance embed binary payloads instead.
            if (layout == null)
                this.serializing = true;

            // EncodeLocalName escapes characters that are not valid in XML names; FromXmlNode
            // decodes them again.
            writer.WriteStartElement(XmlConvert.EncodeLocalName(this.name));
            if (this.layoutType != null)
            {
                writer.WriteStartAttribute("layoutType", null);
                writer.WriteString(this.layoutType);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("layoutType_type", null);
                writer.WriteString("string");
                writer.WriteEndAttribute();
            }

            // Any exception while writing the value is swallowed, so one bad property does not
            // stop the caller's write, and the end-element call below still runs.
            try
            {
                if (this.val != null)
                {
                    if (this.val is IJanusXmlLayoutsSupport)
                    {
                        IJanusXmlLayoutsSupport support = (IJanusXmlLayoutsSupport)this.val;
                        // The key attribute is only written for a non-empty identifier; the
                        // collection attributes follow only for collection objects.
                        if (!string.IsNullOrEmpty(support.Identifier))
                        {
                            writer.WriteStartAttribute("key", null);
                            writer.WriteString(support.Identifier);
                            writer.WriteEndAttribute();
                        }
                        if (support.IsCollection)
                        {
                            writer.WriteStartAttribute("collection", null);
                            writer.WriteString("true");
                            writer.WriteEndAttribute();
                            if (support.CollectionElementName != null)
                            {
                                writer.WriteStartAttribute("collectionElement", null);
                                writer.WriteString(support.CollectionElementName);
                                writer.WriteEndAttribute();
                            }
                        }
                        // The nested object writes its properties into a fresh layout writer,
                        // which then emits them as this element's content with the same layout, so
                        // nested references share one table.
                        JanusLayoutWriter layoutWriter = new JanusLayoutWriter();
                        ((IJanusXmlLayoutsSupport)this.val).Serialize(layoutWriter);
                        layoutWriter.Write(writer, layout);
                    }
                    else if (this.val.GetType() == typeof(RawXML))
                        writer.WriteRaw(((RawXML)this.val).XML);
                    else if (Type.GetTypeCode(this.val.GetType()) != TypeCode.Object)
                    {
                        // Values whose type code is not Object take this path: numbers, bool,
                        // char, string, DateTime, and also enums, whose type code is their
                        // underlying integer's, so an enum is written by name through IConvertible
                        // and read back by Enum.Parse. TimeSpan and Guid, whose type code is
                        // Object, are written just after with their plain ToString.
                        try
                        {
                            // The invariant culture matches the invariant parsing in ConvertValue,
                            // so the text does not depend on the machine's regional settings.
                            if (this.val is DateTime)
                                writer.WriteString(((DateTime)this.val).ToString(CultureInfo.InvariantCulture));
                            else if (this.val is bool)
                            {
                                // Writes "True" or "False"; ConvertValue compares
                                // case-insensitively with "True" and reads every other text as
                                // false.
                                if ((bool)this.val)
                                    writer.WriteString(bool.TrueString);
                                else
                                    writer.WriteString(bool.FalseString);
                            }
                            else if (this.val is char)
                                writer.WriteString("\"" + Convert.ToString(this.val, CultureInfo.InvariantCulture) + "\"");
                            else if (this.val is IConvertible)
                                writer.WriteString(((IConvertible)this.val).ToString(CultureInfo.InvariantCulture));
                            else
                                writer.WriteString(Convert.ToString(this.val, CultureInfo.InvariantCulture));
                        }
                        catch
                        {
                            // If a formatting call throws, the value is written with
                            // Convert.ToString instead of being lost.
                            writer.WriteString(Convert.ToString(this.val, CultureInfo.InvariantCulture));
                        }
                    }
                    else if (this.val is TimeSpan)
                        writer.WriteString(this.val.ToString());
                    else if (this.val is Guid)
                        writer.WriteString(this.val.ToString());
                    else if (this.serializing && this.val is Image)
                    {
                        // The tag comes first, then an optional alphaMask_base64 child and an
                        // image_base64 child; GetImageFromBase64String looks for exactly these two
                        // child names.
                        writer.WriteStartAttribute("serialization", null);
                        writer.WriteString("image");
                        writer.WriteEndAttribute();
                        // SerializeImage fills this stream only when the chosen image format did
                        // not keep the alpha channel and some pixel is not fully opaque; otherwise
                        // it stays empty and no mask child is written.
                        MemoryStream alphaMask = new MemoryStream();
                        MemoryStream img = SerializeImage((Image)this.val, alphaMask);
                        if (img != null)
                        {
                            if (alphaMask.Length > 0)
                            {
                                writer.WriteStartElement("alphaMask_base64");
                                writer.WriteBase64(alphaMask.ToArray(), 0, (int)alphaMask.Length);
                                writer.WriteEndElement();
                            }

                            writer.WriteStartElement("image_base64");
                            writer.WriteBase64(img.ToArray(), 0, (int)img.Length);
                            writer.WriteEndElement();
                            img.Close();
                            img = null;
                        }
                        alphaMask.Close();
                    }
                    else if (this.serializing && this.val is Icon)
                    {
                        // The icon is saved before the tag is written, so if saving throws, the
                        // catch leaves the element empty and untagged rather than tagged with no
                        // payload.
                        MemoryStream iconStr = new MemoryStream();
                        try
                        {
                            ((Icon)this.val).Save(iconStr);
                            writer.WriteStartAttribute("serialization", null);
                            writer.WriteString("icon");
                            writer.WriteEndAttribute();
                            // The base64 bytes are the element's direct text content, which
                            // GetIconFromBase64String reads from the first child.
                            writer.WriteBase64(iconStr.ToArray(), 0, (int)iconStr.Length);
                            iconStr.Flush();
                            iconStr.Close();
                        }
                        catch { }
                        iconStr = null;
                    }
                    else
                    {
                        // Remaining object types first try a string-capable type converter;
                        // without one, they are embedded when serializing or stored as a reference
                        // otherwise.
                        string convertableVal = ObjToConvertableString(this.val);
                        if (convertableVal != null)
                            writer.WriteString(convertableVal);
                        else if (this.serializing)
                        {
                            // In serializing mode only ISerializable values are written; any other
                            // value gives an element with no content.
                            if (this.val is ISerializable)
                            {
                                SecurityPermission sp = new SecurityPermission(SecurityPermissionFlag.SerializationFormatter);
                                try
                                {
                                    // The assert lets the formatter run for this frame even when
                                    // callers lack the permission; the finally block always
                                    // reverts it, including when formatting throws and the error
                                    // is swallowed.
                                    sp.Assert();
                                    BinaryFormatter binFormatter = new BinaryFormatter();
                                    MemoryStream memObj = new MemoryStream();
                                    binFormatter.Serialize(memObj, this.val);
                                    memObj.Flush();
                                    // The tag is written only after formatting into memory has
                                    // succeeded, so a value that cannot be formatted leaves no
                                    // "bin64" tag with an empty payload.
                                    writer.WriteStartAttribute("serialization", null);
                                    writer.WriteString("bin64");
                                    writer.WriteEndAttribute();
                                    writer.WriteBase64(memObj.ToArray(), 0, (int)memObj.Length);
                                    memObj.Close();
                                    memObj = null;
                                }
                                catch { }
                                finally
                                {
                                    CodeAccessPermission.RevertAssert();
                                }
                            }
                        }
                        else
                        {
                            // Reaching this branch means serializing is false, which in turn means
                            // this call was given a non-null layout; the value goes into its
                            // reference table and only the returned id is written, for
                            // GetValueFromReferenceNode to resolve later.
                            JanusLayoutReference reference = layout.LayoutReferences.Add(this.val);
                            writer.WriteStartAttribute("ref", null);
                            writer.WriteString(reference.ReferenceId);
                            writer.WriteEndAttribute();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Runs after the catch, so the element is closed even when the value is null or
            // writing it failed.
            writer.WriteEndElement();
        }

        /// <summary>
        /// A null or empty mask means the stored image kept its own alpha (or had none that
        /// mattered), so the decoded image is returned as it is.
        /// </summary>
        private Image CreateImageKeepingAlpha(Stream stream, byte[] alphaMask)
        {
            if (alphaMask != null && alphaMask.Length > 0)
                return GetImageKeepingAlpha(stream, alphaMask);
            return Image.FromStream(stream);
        }
        /// <summary>
        /// ApplyMask copies the pixels into a new bitmap, so the decoded bitmap can be disposed and
        /// the result no longer depends on the source stream.
        /// </summary>
        private Image GetImageKeepingAlpha(Stream stream, byte[] alphaMask)
        {
            Bitmap img = (Bitmap)Image.FromStream(stream);
            Image val = ApplyMask(img, alphaMask);
            img.Dispose();
            return val;
        }
        /// <summary>
        /// The mask is row-major with one alpha byte per pixel at index h * Width + w; for a
        /// 4-pixel-wide image, pixel (w=1, h=2) uses byte 9. The mask must hold at least Width *
        /// Height bytes, which is what SaveImagesAlphaMask writes for an image of the same size. A
        /// Bitmap created from width and height uses a 32-bit ARGB format, so the alpha values are
        /// kept.
        /// </summary>
        private Image ApplyMask(Bitmap img, byte[] alphaMask)
        {
            Bitmap val = new Bitmap(img.Width, img.Height);
            int height = img.Height;
            for (int h = 0; h < height; h++)
                for (int w = 0; w < img.Width; w++)
                {
                    int idx = h * img.Width + w;
                    val.SetPixel(w, h, Color.FromArgb(alphaMask[idx], img.GetPixel(w, h)));
                }
            return val;
        }

        /// <summary>
        /// Images with an alpha pixel format go through SerializeImageIncludingAlpha, and others
        /// are saved in their own raw format; if either path throws, a fresh stream receives a BMP
        /// instead. The stream is rewound before it is returned.
        /// </summary>
        private MemoryStream SerializeImage(Image img, MemoryStream alphaMask)
        {
            MemoryStream resp;
            try
            {
                if (Image.IsAlphaPixelFormat(img.PixelFormat))
                {
                    resp = SerializeImageIncludingAlpha(img, alphaMask);
                }
                else
                {
                    resp = new MemoryStream();
                    img.Save(resp, img.RawFormat);
                }
            }
            catch
            {
                resp = new MemoryStream();
                img.Save(resp, ImageFormat.Bmp);
            }

            resp.Flush();
            resp.Position = 0;
            return resp;
        }
        /// <summary>
        /// Only a PNG source is saved as PNG, which keeps alpha, so no mask is needed. For any
        /// other source, or when the PNG save fails and JPEG is used instead, the alpha channel is
        /// recorded separately in the mask stream.
        /// </summary>
        private MemoryStream SerializeImageIncludingAlpha(Image img, MemoryStream alphaMask)
        {
            MemoryStream resp = new MemoryStream();
            bool alphaPerfect = false;
            if (img.RawFormat.Guid == ImageFormat.Png.Guid)
            {
                try
                {
                    img.Save(resp, ImageFormat.Png);
                    alphaPerfect = true;
                }
                catch
                {
                    img.Save(resp, ImageFormat.Jpeg);
                }
            }
            else
                img.Save(resp, ImageFormat.Bmp);
            resp.Flush();
            resp.Position = 0;

            if (!alphaPerfect)
                SaveImagesAlphaMask(img, alphaMask);

            return resp;
        }
        /// <summary>
        /// The image is copied into a Bitmap so that GetPixel works for any Image. One alpha byte
        /// per pixel is written row by row, and the stream is emptied when every byte is 255; for a
        /// 2x2 fully opaque image, 4 bytes are written and then cut, so Serialize writes no mask
        /// child.
        /// </summary>
        private void SaveImagesAlphaMask(Image image, Stream str)
        {
            Bitmap img = new Bitmap(image);
            bool hasNonOpaquePixels = false;
            for (int h = 0; h < img.Height; h++)
            {
                for (int w = 0; w < img.Width; w++)
                {
                    byte a = img.GetPixel(w, h).A;
                    str.WriteByte(a);
                    if (a < 255)
                        hasNonOpaquePixels = true;
                }
            }
            img.Dispose();

            if (!hasNonOpaquePixels) str.SetLength(0);
        }

        /// <summary>
        /// Uses the first TypeConverterAttribute on the type, inherited ones included, and requires
        /// conversion both to and from string so that StringToConvertableObj can read the text
        /// back. No attribute, a one-way converter or any failure gives null, which Serialize takes
        /// as a sign to try another encoding.
        /// </summary>
        private static string ObjToConvertableString(object val)
        {
            try
            {
                Type valType = val.GetType();
                object[] attrs = valType.GetCustomAttributes(typeof(TypeConverterAttribute), true);
                if (attrs.Length > 0)
                {
                    TypeConverterAttribute attr = (TypeConverterAttribute)attrs[0];
                    // Type.GetType returns null for a name it cannot resolve; CreateInstance then
                    // throws, and the catch turns that into null.
                    Type converterType = Type.GetType(((TypeConverterAttribute)attrs[0]).ConverterTypeName);
                    TypeConverter converter = (TypeConverter)Activator.CreateInstance(converterType, false);
                    if (converter.CanConvertFrom(typeof(string)) && converter.CanConvertTo(typeof(string)))
                    {
                        string s = (string)converter.ConvertTo(null, CultureInfo.InvariantCulture, val, typeof(string));
                        return s;
                    }
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Uses the same converter lookup as ObjToConvertableString but throws InvalidCastException
        /// instead of returning null, so ConvertObjectToString can replace it with its own
        /// descriptive exception.
        /// </summary>
        private static string ObjToStringOrException(object val)
        {
            try
            {
                Type valType = val.GetType();
                object[] attrs = valType.GetCustomAttributes(typeof(TypeConverterAttribute), true);
                if (attrs.Length > 0)
                {
                    TypeConverterAttribute attr = (TypeConverterAttribute)attrs[0];
                    Type converterType = Type.GetType(((TypeConverterAttribute)attrs[0]).ConverterTypeName);
                    TypeConverter converter = (TypeConverter)Activator.CreateInstance(converterType, false);
                    if (converter.CanConvertFrom(typeof(string)) && converter.CanConvertTo(typeof(string)))
                    {
                        string s = (string)converter.ConvertTo(null, CultureInfo.InvariantCulture, val, typeof(string));
                        return s;
                    }
                }
            }
            catch
            {
            }
            throw new InvalidCastException();
        }
        /// <summary>
        /// Looks only at attributes declared on destinationType itself (inherit is false) and needs
        /// only conversion from string. Every failure becomes InvalidCastException, which the last
        /// branch of ConvertValue catches to try a base64 payload instead.
        /// </summary>
        private static object StringToConvertableObj(string val, Type destinationType)
        {
            try
            {
                object[] attrs = destinationType.GetCustomAttributes(typeof(TypeConverterAttribute), false);
                if (attrs.Length > 0)
                {
                    TypeConverterAttribute attr = (TypeConverterAttribute)attrs[0];
                    Type converterType = Type.GetType(((TypeConverterAttribute)attrs[0]).ConverterTypeName);
                    TypeConverter converter = (TypeConverter)Activator.CreateInstance(converterType, false);
                    if (converter.CanConvertFrom(typeof(string)))
                    {
                        object s = converter.ConvertFrom(null, CultureInfo.InvariantCulture, val);
                        return s;
                    }
                }
            }
            catch
            {
            }

            throw new InvalidCastException();
        }

        /// <summary>
        /// DBNull is treated like null, so database nulls become empty text in
        /// ConvertObjectToString.
        /// </summary>
        private static bool NullOrDBNull(object val)
        {
            if (val == null) return true;
            if (Convert.IsDBNull(val)) return true;

            return false;
        }
        /// <summary>
        /// Produces the text form of a value with no XML: the same invariant formats as Serialize,
        /// except that a char is not quoted. Lists are joined with "||" by recursing on each item,
        /// so a list holding 1, "a" and null gives "1||a||".
        /// </summary>
        public static string ConvertObjectToString(object value)
        {
            if (NullOrDBNull(value)) return String.Empty;

            if (Type.GetTypeCode(value.GetType()) != TypeCode.Object)
            {
                try
                {
                    if (value is DateTime)
                        return ((DateTime)value).ToString(CultureInfo.InvariantCulture);
                    else if (value is bool)
                    {
                        if ((bool)value)
                            return bool.TrueString;
                        else
                            return bool.FalseString;
                    }
                    else if (value is IConvertible)
                        return ((IConvertible)value).ToString(CultureInfo.InvariantCulture);
                    else
                        return Convert.ToString(value, CultureInfo.InvariantCulture);
                }
                catch
                {
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
                }
            }
            else if (value is Guid)
                return value.ToString();
            else if (value is TimeSpan)
                return value.ToString();
            else if (value is ArrayList || value is IList)
            {
                StringBuilder val = new StringBuilder();
                IList v = value as IList;
                for (int i = 0; i < v.Count; i++)
                {
                    object o = v[i];
                    if (i > 0)
                        val.Append("||");
                    val.Append(PropertyValue.ConvertObjectToString(o));
                }
                return val.ToString();
            }
            else
            {
                // A type with no usable string converter ends here with an exception naming the
                // type, unlike Serialize, which swallows its failures.
                try
                {
                    string val = ObjToStringOrException(value);
                    return val;
                }
                catch
                {
                    throw new Exception(string.Format("If it cannot be supported, then CustomSerializationFlag should be set to None at the object level in code or in the designer to make sure that this exception will not occur at design time. Object type: <{0}>", value.GetType()));
                }
            }
        }

        /// <summary>
        /// This invariant-culture form is the one GetValue uses to read element text.
        /// </summary>
        public static object ConvertValue(string value, Type destinationType)
        {
            return ConvertValue(value, destinationType, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts a value typed by a user: a date in the given format, a number in any of the culture's number
        /// forms (thousands separators, currency; a whole number for an integer type), else as ConvertValue does. A value that cannot be converted is
        /// given back as its text when the caller hands it on for conversion (keepTextWhenInvalid).
        /// </summary>
        public static object ConvertValue(string value, Type destinationType, CultureInfo cultureInfo, bool keepTextWhenInvalid, string formatString)
        {
            // Null values and enums skip the pre-parse; an enum's type code is its underlying
            // integer's, so without this check it would take the numeric path and come back as a
            // number rather than an enum value.
            if (value != null && !destinationType.IsEnum)
            {
                TypeCode code = Type.GetTypeCode(destinationType);
                DateTime date;
                decimal number;
                // An exact date parse is tried only when formatString is given; otherwise, or if
                // it fails, the text goes on to the general conversion below.
                if (code == TypeCode.DateTime && !string.IsNullOrEmpty(formatString) && DateTime.TryParseExact(value, formatString, cultureInfo, DateTimeStyles.AllowWhiteSpaces, out date))
                    return date;
                // With an en-US culture, "1,234.00" for Int32 parses to 1234.00, which equals its
                // truncation, so ChangeType returns 1234. "12.5" for Int32 is not whole, so it
                // falls through, fails in the three-argument overload, and then comes back as the
                // text "12.5" or rethrows, depending on keepTextWhenInvalid.
                if (code >= TypeCode.SByte && code <= TypeCode.Decimal && decimal.TryParse(value, NumberStyles.Any, cultureInfo, out number)
                    && (code >= TypeCode.Single || number == decimal.Truncate(number)))
                    return Convert.ChangeType(number, code, cultureInfo);
            }
            try
            {
                return ConvertValue(value, destinationType, cultureInfo);
            }
            catch (Exception)
            {
                // The caller then receives a string even though another type was requested, and
                // must check the result's type.
                if (keepTextWhenInvalid)
                    return value;
                throw;
            }
        }

        /// <summary>
        /// Null text gives null. Enums are parsed case-insensitively. The listed primitive types go
        /// through the string's IConvertible with the given culture, and a Boolean is true only for
        /// a case-insensitive "True". Other type codes, and any primitive conversion that threw,
        /// are retried with Convert.ChangeType, which throws on text it cannot convert.
        /// </summary>
        public static object ConvertValue(string value, Type destinationType, CultureInfo cultureInfo)
        {
            if (value == null)
            {
                return null;
            }
            if (Type.GetTypeCode(destinationType) != TypeCode.Object)
            {
                if (destinationType.IsEnum)
                    return Enum.Parse(destinationType, value, true);
                try
                {
                    string s = value;
                    IConvertible obj = s;
                    CultureInfo provider = cultureInfo;
                    switch (Type.GetTypeCode(destinationType))
                    {
                        case TypeCode.Boolean:
                            if (string.Compare(s, bool.TrueString, true) == 0)
                                return true;
                            return false;

                        case TypeCode.Byte:
                            return obj.ToByte(provider);

                        case TypeCode.DateTime:
                            return obj.ToDateTime(provider);

                        case TypeCode.Decimal:
                            return obj.ToDecimal(provider);

                        case TypeCode.Double:
                            return obj.ToDouble(provider);

                        case TypeCode.Int16:
                            return obj.ToInt16(provider);

                        case TypeCode.Int32:
                            return obj.ToInt32(provider);

                        case TypeCode.Int64:
                            return obj.ToInt64(provider);

                        case TypeCode.Single:
                            return obj.ToSingle(provider);
                    }
                }
                catch { }
                return Convert.ChangeType(value, Type.GetTypeCode(destinationType), cultureInfo);
            }
            else
            {
                // TimeSpan and Guid never throw: text that cannot be parsed becomes TimeSpan.Zero
                // or Guid.Empty.
                if (destinationType == typeof(TimeSpan))
                {
                    try
                    {
                        return TimeSpan.Parse(value);
                    }
                    catch { return TimeSpan.Zero; }
                }
                else if (destinationType == typeof(Guid))
                {
                    try
                    {
                        return new Guid(value);
                    }
                    catch { return Guid.Empty; }
                }
                else if (destinationType == typeof(Color))
                {
                    // Empty text is read as Color.Empty; any other text goes to the Color type
                    // converter.
                    if (value.Length == 0)
                        return Color.Empty;
                    return StringToConvertableObj(value, destinationType);
                }
                else
                {
                    try
                    {
                        // A destination of object gets the text back unchanged. Other types go
                        // through their type converter, and failing that the text is treated as a
                        // base64 binary payload; when that fails too, the text itself is returned,
                        // so the result may not be of destinationType.
                        if (destinationType == typeof(object))
                            return value;
                        return StringToConvertableObj(value, destinationType);
                    }
                    catch
                    {
                        return GetObjectFromBase64String(value);
                    }
                }
            }
        }

        /// <summary>
        /// Bytes that do not load as an icon are retried as a binary formatter payload; the as-cast
        /// gives null when that yields something other than an Icon. Convert.FromBase64String runs
        /// outside the try, so text that is not valid base64 throws to the caller.
        /// </summary>
        private Icon GetIconFromBase64String(string content)
        {
            byte[] iconBinary = Convert.FromBase64String(content);
            MemoryStream str = new MemoryStream(iconBinary, 0, iconBinary.Length);
            Icon val = null;

            try
            {
                val = new Icon(str);
            }
            catch
            {
                val = GetObjectFromBase64String(content) as Icon;
            }
            finally
            {
                iconBinary = null;
                str.Close();
            }
            return val;
        }
        /// <summary>
        /// A first child with no children of its own is plain text and is read as a binary
        /// formatter payload. Otherwise the alphaMask_base64 and image_base64 children written by
        /// Serialize are decoded, with the mask applied when present; a missing image child gives
        /// null, and any exception retries the first child's text as a formatter payload.
        /// </summary>
        private Image GetImageFromBase64String(XmlNode node)
        {
            try
            {
                if (!node.FirstChild.HasChildNodes)
                {
                    return (Image)GetObjectFromBase64String(node.FirstChild.Value);
                }

                XmlNode alphaMask = JanusLayoutMerger.GetChildNode(node, "alphaMask_base64", null);
                XmlNode image = JanusLayoutMerger.GetChildNode(node, "image_base64", null);

                byte[] mask = null;
                MemoryStream resp = null;

                if (alphaMask != null)
                {
                    mask = Convert.FromBase64String(alphaMask.FirstChild.Value);
                }

                if (image != null)
                {
                    byte[] imageBinary = Convert.FromBase64String(image.FirstChild.Value);
                    resp = new MemoryStream(imageBinary, 0, imageBinary.Length);
                    imageBinary = null;
                }

                if (resp != null)
                {
                    return CreateImageKeepingAlpha(resp, mask);
                }

                return null;
            }
            catch
            {
                return GetObjectFromBase64String(node.FirstChild.Value) as Image;
            }
        }
        /// <summary>
        /// Any failure, whether bad base64 or a failed deserialization, returns the input text
        /// itself instead of throwing, which is why callers apply as-casts to the result.
        /// </summary>
        private static object GetObjectFromBase64String(string content)
        {
            SecurityPermission principal = new SecurityPermission(SecurityPermissionFlag.SerializationFormatter);
            try
            {
                principal.Assert();

                BinaryFormatter formatter = new BinaryFormatter();
                byte[] strBinary = Convert.FromBase64String(content);
                MemoryStream str = new MemoryStream(strBinary);
                object _object = formatter.Deserialize(str);
                str.Close();

                CodeAccessPermission.RevertAssert();
                return _object;
            }
            catch
            {
                return content;
            }
        }
    }
}
