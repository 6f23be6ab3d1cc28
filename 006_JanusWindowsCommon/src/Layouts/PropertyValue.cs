/*
 * Converts named values to and from XML elements inside a Janus layout. On writing, SerializeTo
 * chooses a form from the value's runtime type: a nested writer for IJanusXmlLayoutsSupport
 * objects, raw markup for RawXML, invariant-culture text for primitives, or text from a
 * TypeConverter. Other objects are embedded in a StreamType form (Image, Icon or Serializable)
 * when the value is serializable; otherwise they are added to the layout's reference table. An
 * image whose pixel format has alpha is stored as BMP data plus a separate per-pixel alpha map. On
 * reading, FromXmlNode keeps a private copy of the element, GetValue rebuilds the embedded forms,
 * and ConvertValue parses strings back into typed values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using System.Security.Permissions;
using System.Xml;

#pragma warning disable 618  

namespace Janus.Windows.Common.Layouts
{
	#region PropertyValue
	[ComVisible(false)]
    public partial class PropertyValue
    {
        /// <summary>
        /// The layout used to resolve Reference attributes and to build readers for child elements.
        /// It can be null.
        /// </summary>
        private IJanusLayout layout;

        /// <summary>
        /// Reverses the EncodeName applied in SerializeTo to recover the property name. The value
        /// is left null and is worked out later from the cloned node. The deep clone means later
        /// edits to the source document don't change this PropertyValue.
        /// </summary>
        public static PropertyValue FromXmlNode(XmlNode node, IJanusLayout layout)
        {
            PropertyValue pv = new PropertyValue(XmlConvert.DecodeName(node.Name), null);
            pv.layout = layout;
            pv.node = node.CloneNode(true);
            return pv;
        }

        internal XmlNode node;
        /// <summary>
        /// When true, objects that can't be turned into text are embedded in the XML. When false,
        /// they are stored as layout references. SerializeTo forces it to true when there is no
        /// layout to hold references.
        /// </summary>
        internal bool serializable;

        private string layoutType;
        private string name;
        private object value;
		#region Public Methods

		/// <summary>
		/// Gets or sets the type of the layout that defines this Property.
		/// </summary>
		public string LayoutType
		{
			get { return this.layoutType; }
			set { this.layoutType = value; }
		}

		/// <summary>
		/// The name of the property.
		/// </summary>
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		/// <summary>
		/// The value of the property. 
		/// </summary>
		public object Value
		{
			get { return this.value; }
			set { this.value = value; }
		}

        /// <summary>
        /// Gets a <see cref="JanusLayoutReader"/> for the XML node of this property.
        /// </summary>
        /// <returns></returns>
        public JanusLayoutReader GetLayoutReader()
        {
            // Returns null for a PropertyValue that was built without an XML node.
            if (this.node == null)
                return null;

            return JanusLayoutReader.FromXmlNode(this.node, this.layout);
        }

        /// <summary>
        /// Looks up the key in the layout's reference table, the reading counterpart of the
        /// Reference attribute that SerializeTo writes. Returns null when there is no key, no
        /// layout, or no matching entry.
        /// </summary>
        private object GetObjectFromReference(XmlNode keyNode)
        {
            if (keyNode == null)
                return null;
            string key = keyNode.Value;
            if (this.layout != null && this.layout.LayoutReferences[key] != null)
                return this.layout.LayoutReferences[key].Instance;
            return null;
        }

	    /// <summary>
	    /// Only rebuilds values that were written in one of the three StreamType forms. Returns
	    /// null when there is no node, when the StreamType attribute is missing, or when it has any
	    /// other value.
	    /// </summary>
	    internal object GetValue()
	    {
	        if (this.node == null)
	            return null;

	        XmlNode tAttr = this.node.Attributes.GetNamedItem("StreamType");
	        if (tAttr == null)
	            return null;

	        switch (tAttr.Value)
	        {
	            case "Image":
					return this.GetImage(this.node);

	            case "Icon":
					// Icon and Serializable data is stored as the element's text, so the first
					// child is the base64 text node.
					return this.GetIcon(this.node.FirstChild.Value);

				case "Serializable":
					return GetSerializable(this.node.FirstChild.Value);
	        }
	        return null;
	    }

		/// <summary>
		/// Serializes the property into an XmlWriter.
		/// </summary>
		/// <param name="xmlWriter">The XmlWriter where to serialize the Property.</param>
		/// <param name="layout">The Layout object where the Property is serialized, or null.</param>
		internal void SerializeTo(XmlWriter xmlWriter, IJanusLayout layout)
		{
		    // With no layout there is no reference table, so objects that can't be converted must
		    // be embedded instead. This also changes the field for later calls.
		    if (layout == null)
		        this.serializable = true;

		    // Encoding the name lets property names that aren't valid XML names, such as ones
		    // containing spaces, become element names. FromXmlNode decodes them again.
		    xmlWriter.WriteStartElement(XmlConvert.EncodeName(this.Name));
			// Write layout hint.
			if (this.layoutType != null)
			{
				xmlWriter.WriteStartAttribute("LayoutType", "");
				xmlWriter.WriteString(this.layoutType);
				xmlWriter.WriteEndAttribute();

				xmlWriter.WriteStartAttribute("LayoutVersion", "");
				// A fixed version string written whenever a layout type hint is present.
				xmlWriter.WriteString("1.1");
				xmlWriter.WriteEndAttribute();
			}

			// Any exception while writing the value is swallowed, so the closing WriteEndElement
			// still runs and the element stays balanced. Part of the content may already have been
			// written.
			try
			{
				if (this.Value != null)
				{
					if (this.Value is IJanusXmlLayoutsSupport)
					{
					    IJanusXmlLayoutsSupport yattr = (IJanusXmlLayoutsSupport) this.Value;
						// Attributes must be written before any child content, so ID and
						// Collection are emitted before the nested writer serializes.
						if (yattr.Identifier != null)
						{
							xmlWriter.WriteStartAttribute("ID", "");
							xmlWriter.WriteString(yattr.Identifier);
							xmlWriter.WriteEndAttribute();
						}
						if (yattr.IsCollection)
						{
							xmlWriter.WriteStartAttribute("Collection", "");
							xmlWriter.WriteString("true");
							xmlWriter.WriteEndAttribute();
						}
                        JanusLayoutWriter subWriter = new JanusLayoutWriter();

                        ((IJanusXmlLayoutsSupport)this.Value).Serialize(subWriter);
                        subWriter.SerializeTo(xmlWriter, layout);
					}
					else if (this.Value.GetType() == typeof(RawXML))
					{
                        RawXML rawXml = (RawXML)this.Value;
					    // Written without escaping, so the string must already be well-formed XML.
					    xmlWriter.WriteRaw(rawXml.XML);
					}
					else if (Type.GetTypeCode(this.Value.GetType()) == TypeCode.Object)
					{
						if (this.Value is TimeSpan)
						{
							xmlWriter.WriteString(this.Value.ToString());
						}
						else if (this.Value is Guid)
						{
							xmlWriter.WriteString(this.Value.ToString());
						}
						else if (this.serializable && this.Value is Image)
						{
							// StreamType is written before the child elements because XML
							// attributes must come first. GetValue uses it to choose GetImage on
							// read.
							xmlWriter.WriteStartAttribute("StreamType", "");
							xmlWriter.WriteString("Image");
							xmlWriter.WriteEndAttribute();

						    MemoryStream statMemStr = new MemoryStream();
						    // statMemStr receives the alpha map only for alpha formats that have
						    // some transparency. It stays empty otherwise, and then no
						    // TransparencyData element is written.
						    MemoryStream t = SaveImage((Image) this.Value, statMemStr);
						    if (t != null)
						    {
						        if (statMemStr.Length > 0)
						        {
						            xmlWriter.WriteStartElement("TransparencyData");
						            xmlWriter.WriteBase64(statMemStr.ToArray(), 0, (int) statMemStr.Length);
						            xmlWriter.WriteEndElement();
						        }

						        xmlWriter.WriteStartElement("ImageData");
						        xmlWriter.WriteBase64(t.ToArray(), 0, (int) t.Length);
						        xmlWriter.WriteEndElement();

						        t.Close();
						        t = null;
						    }

						    statMemStr.Close();
						}
						else if (this.serializable && this.Value is Icon)
						{
						    MemoryStream iMemStr = new MemoryStream();
							try
							{
								((Icon) this.Value).Save(iMemStr);
								xmlWriter.WriteStartAttribute("StreamType", "");
								xmlWriter.WriteString("Icon");
								xmlWriter.WriteEndAttribute();
								xmlWriter.WriteBase64(iMemStr.ToArray(), 0, (int) iMemStr.Length);
								iMemStr.Flush();
								iMemStr.Close();
							}
							catch
							{
							}
							iMemStr = null;
						}
						else
						{
                            // Null here means the type has no TypeConverter that works in both
                            // directions with string, so the value can't be stored as text.
                            string stringObjValue = GetValueAsString(this.Value);
						    if (stringObjValue != null)
						    {
						        xmlWriter.WriteString(stringObjValue);
						    }
						    else if (this.serializable)
						    {
						        // Non-ISerializable objects that reach this point write no content
						        // and read back as an empty element.
						        if (this.Value is ISerializable)
						        {
						            xmlWriter.WriteStartAttribute("StreamType", "");
						            xmlWriter.WriteString("Serializable");
						            xmlWriter.WriteEndAttribute();

						            SecurityPermission sp = new SecurityPermission(SecurityPermissionFlag.SerializationFormatter);
						            // Asserts the serialization permission around BinaryFormatter
						            // and reverts it after writing. GetSerializable is the reading
						            // counterpart.
						            sp.Assert();
						            BinaryFormatter bf = new BinaryFormatter();
						            MemoryStream sMemStr = new MemoryStream();
						            bf.Serialize(sMemStr, this.Value);
						            sMemStr.Flush();
						            xmlWriter.WriteBase64(sMemStr.ToArray(), 0, (int) sMemStr.Length);
						            sMemStr.Close();
						            CodeAccessPermission.RevertAssert();
						            sMemStr = null;
						        }
						    }
						    else
						    {
						        // With serializable false the object itself is registered in the
						        // layout's references and only its id is written. This needs a
						        // non-null layout, which holds here because a null layout would
						        // have set serializable to true.
						        JanusLayoutReference r = layout.LayoutReferences.Add(this.Value);
						        xmlWriter.WriteStartAttribute("Reference", "");
						        xmlWriter.WriteString(r.ReferenceId);
						        xmlWriter.WriteEndAttribute();
						    }
						}
					}
					else
					{
						try
						{
							// All text uses the invariant culture so a layout saved under one
							// locale parses the same under another. ConvertValue reads these forms
							// back.
							if (this.Value is DateTime)
								xmlWriter.WriteString(((DateTime) this.Value).ToString(CultureInfo.InvariantCulture));
							else if (this.Value is bool)
								xmlWriter.WriteString((bool) this.Value ? bool.TrueString : bool.FalseString);
							else if (this.Value is char)
								xmlWriter.WriteString(XmlConvert.EncodeName(this.Value.ToString()));
							else if (this.Value is IConvertible)
								xmlWriter.WriteString(((IConvertible) this.Value).ToString(CultureInfo.InvariantCulture));
							else
								xmlWriter.WriteString(Convert.ToString(this.Value, CultureInfo.InvariantCulture));
						}
						catch
						{
							xmlWriter.WriteString(Convert.ToString(this.Value, CultureInfo.InvariantCulture));
						}
					}
				}
			}
			catch
			{
			}

			xmlWriter.WriteEndElement();
		}

        /// <summary>
        /// A missing or empty alpha map means the stored bytes are a complete image and are loaded
        /// directly.
        /// </summary>
        private Image GetImage(Stream streamIn, byte[] transparencyStream)
        {
            return transparencyStream == null || transparencyStream.Length <= 0
                        ? Image.FromStream(streamIn)
                        : LoadImageWithTransparency(streamIn, transparencyStream);
        }

        private Image LoadImageWithTransparency(Stream streamIn, byte[] transparencyMap)
        {
            // The cast assumes the stored data decodes to a Bitmap, as the BMP written by
            // SavePngImage does. The intermediate bitmap is disposed once its colours have been
            // copied.
            Bitmap bmp = (Bitmap) Image.FromStream(streamIn);
            Image image = TransferAlpha(bmp, transparencyMap);
            bmp.Dispose();

            return image;
        }

	    /// <summary>
	    /// Rebuilds a new bitmap pixel by pixel, taking RGB from the decoded image and alpha from
	    /// the map. The map is row-major, in the same order WriteTransparencyMap writes it. For a
	    /// 3-pixel-wide image, pixel (w=2, h=1) uses map[1*3+2] = map[5].
	    /// </summary>
	    private Image TransferAlpha(Bitmap bmp, byte[] map)
	    {
	        Bitmap b = new Bitmap(bmp.Width, bmp.Height);

            int iHeight = bmp.Height;

	        for (int h = 0; h < iHeight; h++)
	        {
	            for (int w = 0; w < bmp.Width; w++)
	            {
	                int index = h*bmp.Width + w;
	                Color originalColor = bmp.GetPixel(w, h);
	                Color newColor = Color.FromArgb(map[index], originalColor);
	                b.SetPixel(w, h, newColor);
	            }
	        }

	        return b;
	    }
        
		/// <summary>
		/// Images with an alpha pixel format are saved as BMP plus a separate alpha map. Other
		/// images keep their original format. If saving throws, the image is saved again as BMP.
		/// The returned stream is rewound to position 0.
		/// </summary>
		private MemoryStream SaveImage(Image img, MemoryStream transparencyStream)
		{
			MemoryStream memStr;
			try
			{
			    if (Image.IsAlphaPixelFormat(img.PixelFormat))
			    {
			        memStr = SavePngImage(img, transparencyStream);
			    }
			    else
			    {
			        memStr = new MemoryStream();
			        img.Save(memStr, img.RawFormat);
			    }
			}
			catch
			{
				memStr = new MemoryStream();
                img.Save(memStr, System.Drawing.Imaging.ImageFormat.Bmp);
			}
			memStr.Flush();
			memStr.Position = 0;

			return memStr;
		}

        /// <summary>
        /// The BMP written here doesn't carry the alpha that the alpha map records, so the map is
        /// produced separately and later reapplied by TransferAlpha.
        /// </summary>
        private MemoryStream SavePngImage(Image img, MemoryStream transparencyStream)
        {
            // .. but first create the bmp part.
            MemoryStream bmpStream = new MemoryStream();
            img.Save(bmpStream, System.Drawing.Imaging.ImageFormat.Bmp);
            bmpStream.Flush();
            bmpStream.Position = 0;

            // Than create the transparency mapping.
            WriteTransparencyMap(img, transparencyStream);
            return bmpStream;
        }

        /// <summary>
        /// Writes one alpha byte per pixel, rows top to bottom and each row left to right, so a
        /// 10×4 image gives 40 bytes. If every pixel is fully opaque (alpha 255), the stream is cut
        /// back to length 0 and no TransparencyData element is written.
        /// </summary>
        private void WriteTransparencyMap(Image img, Stream transparencyStream)
        {
            Bitmap bmp = new Bitmap(img);
            bool isTransparent = false;

            int hight = bmp.Height;
            int width = bmp.Width;

            for (int h = 0; h < hight; h++)
            {
                for (int w = 0; w < width; w++)
                {
                    byte alpha = bmp.GetPixel(w, h).A;
                    transparencyStream.WriteByte(alpha);
                    if (alpha < 255)
                        isTransparent = true;
                }
            }

            bmp.Dispose();

            if (!isTransparent)
                transparencyStream.SetLength(0);

        }

        /// <summary>
        /// Uses the TypeConverterAttribute on the type or its base types. The converter must be
        /// able to convert both from and to string, so the text can be read back. Returns null when
        /// there is no suitable converter or anything throws, for example when the converter type
        /// can't be resolved.
        /// </summary>
        private static string GetValueAsString(object obj)
        {
            try
            {
                Type objType = obj.GetType();
                Attribute[] att = (Attribute[])objType.GetCustomAttributes(typeof(TypeConverterAttribute), true);
                if (att.Length > 0)
                {
                    TypeConverterAttribute converterAttrib = (TypeConverterAttribute)att[0];
                    Type converterType = Type.GetType(converterAttrib.ConverterTypeName);
                    TypeConverter converter = (TypeConverter)Activator.CreateInstance(converterType, false);
                    if (converter.CanConvertFrom(typeof(string)) && converter.CanConvertTo(typeof(string)))
                    {
                        string ret = (string)converter.ConvertTo(null, CultureInfo.InvariantCulture, obj, typeof(string));
                        return ret;
                    }
                }
            }
            catch { }
            return null;
        }


        /// <summary>
        /// Same lookup as GetValueAsString, but it throws InvalidCastException instead of returning
        /// null, so ConvertObjectToString can report the failure.
        /// </summary>
        private static string GetValueAsStringForSimpleConversion(object obj)
        {
            try
            {
                Type objType = obj.GetType();
                Attribute[] att = (Attribute[])objType.GetCustomAttributes(typeof(TypeConverterAttribute), true);
                if (att.Length > 0)
                {
                    TypeConverterAttribute converterAttrib = (TypeConverterAttribute)att[0];
                    Type converterType = Type.GetType(converterAttrib.ConverterTypeName);
                    TypeConverter converter = (TypeConverter)Activator.CreateInstance(converterType, false);
                    if (converter.CanConvertFrom(typeof(string)) && converter.CanConvertTo(typeof(string)))
                    {
                        string ret = (string)converter.ConvertTo(null, CultureInfo.InvariantCulture, obj, typeof(string));
                        return ret;
                    }
                }
            }
            catch { }

            throw new InvalidCastException();
        }

		/// <summary>
		/// Looks only at TypeConverterAttribute declared on the type itself, not inherited ones.
		/// Parses with the invariant culture. Throws InvalidCastException when there is no
		/// converter, it can't read strings, or the conversion fails.
		/// </summary>
		private static object GetStringAsValue(string valueString, Type objType)
		{
			try
			{
				Attribute[] att = (Attribute[]) objType.GetCustomAttributes(typeof(TypeConverterAttribute), false);

				if (att.Length > 0)
				{
				    TypeConverterAttribute converterAttrib = (TypeConverterAttribute) att[0];
				    Type converterType = Type.GetType(converterAttrib.ConverterTypeName);
				    TypeConverter converter = (TypeConverter) Activator.CreateInstance(converterType, false);
				    if (converter.CanConvertFrom(typeof(string)))
				    {
				        object ret = converter.ConvertFrom(null, CultureInfo.InvariantCulture, valueString);
				        return ret;
				    }
				}
			}
			catch{}

			throw new InvalidCastException();
		}

	    /// <summary>
	    /// Treats both null and DBNull as empty.
	    /// </summary>
	    private static bool IsEmpty(object val)
        {
			if (val == null)
				return true;

			if (Convert.IsDBNull(val))
				return true;

            return false;
        }
        #endregion

        /// <summary>
        /// Uses the same text forms as SerializeTo. Null and DBNull become the marker "{null}".
        /// Object-type values need a two-way string TypeConverter; without one, an Exception naming
        /// the type is thrown rather than embedding or referencing the value.
        /// </summary>
        public static string ConvertObjectToString(object value)
        {
            if (IsEmpty(value))
                return "{null}";

            if (Type.GetTypeCode(value.GetType()) != TypeCode.Object)
            {
                try
                {
                    if (value is DateTime)
                        return ((DateTime)value).ToString(CultureInfo.InvariantCulture);

                    if (value is bool)
                        return (bool) value ? bool.TrueString : bool.FalseString;

                    if (value is IConvertible)
                        return ((IConvertible)value).ToString(CultureInfo.InvariantCulture);
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
                }
                catch
                {
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
                }
            }
            else
            {
                try
                {
                    string strVal = GetValueAsStringForSimpleConversion(value);
                    return strVal;
                }
                catch
                {
                    throw new Exception(string.Format("Unable to store type {0} into Xml", value.GetType()));
                }
            }
        }

	    /// <summary>
	    /// Utility to convert a string back to its typed value, based on the specified destination type.
	    /// </summary>
	    /// <param name="value">The string version of the serialized value.</param>
        /// <param name="destinationType">Destination object type to convert the string back into.</param>
        /// <returns></returns>
        public static object ConvertValue(string value, Type destinationType)
        {
            return ConvertValue(value, destinationType, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Utility to convert a string back to its typed value, based on the specified destination type.
        /// </summary>
        /// <param name="value">The string version of the serialized value.</param>
        /// <param name="destinationType">Destination object type to convert the string back into.</param>
        /// <param name="cultureInfo">Culture information to use when doing the conversion.</param>
        /// <returns></returns>
        public static object ConvertValue(string value, Type destinationType, CultureInfo cultureInfo)
        {
            // The type code of an enum is its underlying integer type, not Object, so enums are
            // handled in this branch and parsed by name, ignoring case.
            if (value == null)
                return null;

            if (Type.GetTypeCode(destinationType) != TypeCode.Object)
            {
                if (destinationType.IsEnum)
                {
                    return Enum.Parse(destinationType, value, true);
                }
                else
                {
                    string tmpString;
                    try
                    {
                        tmpString = value;
                        IConvertible tmp = tmpString;

                        CultureInfo culture = cultureInfo;

                        switch (Type.GetTypeCode(destinationType))
                        {
                            case TypeCode.Boolean:
                                // Only a case-insensitive match of "True" gives true. Any other
                                // text, such as "yes" or "1", gives false.
                                if (string.Compare(tmpString, bool.TrueString, true) == 0)
                                    return true;
                                return false;
                            case TypeCode.Byte:
                                return tmp.ToByte(culture);
                            case TypeCode.DateTime:
                                return tmp.ToDateTime(culture);
                            case TypeCode.Decimal:
                                return tmp.ToDecimal(culture);
                            case TypeCode.Double:
                                return tmp.ToDouble(culture);
                            case TypeCode.Int16:
                                return tmp.ToInt16(culture);
                            case TypeCode.Int32:
                                return tmp.ToInt32(culture);
                            case TypeCode.Int64:
                                return tmp.ToInt64(culture);
                            case TypeCode.Single:
                                return tmp.ToSingle(culture);
                        }
                    }
                    catch { }
                    // Reached for type codes without a case above (Char, SByte, the unsigned
                    // types, String) and after a parse failure. Convert.ChangeType may still
                    // throw, and that exception goes to the caller.
                    return Convert.ChangeType(value, Type.GetTypeCode(destinationType), cultureInfo);
                }
            }
            else
            {
                if (destinationType == typeof(TimeSpan))
                {
                    try
                    {
                        // An unparsable TimeSpan becomes TimeSpan.Zero, and an unparsable Guid
                        // becomes Guid.Empty, instead of throwing.
                        return TimeSpan.Parse(value);
                    }
                    catch
                    {
                        return TimeSpan.Zero;
                    }
                }
                else if (destinationType == typeof(Guid))
                {
                    try
                    {
                        return new Guid(value);
                    }
                    catch
                    {
                        return Guid.Empty;
                    }
                }
                else if (destinationType == typeof(Color))
                {
                    // An empty string means Color.Empty. Unlike the general case below, a failed
                    // Color conversion is not caught here, so it reaches the caller.
                    if (value.Length == 0)
                        return Color.Empty;
                    return GetStringAsValue(value, destinationType);
                }

                try
                {
                    // A destination of object returns the string unchanged. Other types use their
                    // TypeConverter, and then fall back to base64 binary deserialization. If that
                    // fails too, the original string is returned.
                    if (destinationType == typeof(object))
                        return value;
                    return GetStringAsValue(value, destinationType);
                }
                catch
                {
                    return GetSerializable(value);
                }
            }
        }

		#region Value setters

		/// <summary>
		/// Invalid base64 throws FormatException from this method, because decoding happens before
		/// the try. If the bytes aren't an icon, binary deserialization is tried. The result is
		/// null unless that produces an Icon.
		/// </summary>
		private Icon GetIcon(string value)
		{
		    MemoryStream stream = null;
		    byte[] buffer = Convert.FromBase64String(value);
			stream = new MemoryStream(buffer, 0, buffer.Length);
			Icon cIcon = null;
			try
			{
				cIcon = new Icon(stream);
			}
			catch
			{
				cIcon = GetSerializable(value) as Icon;
			}
			finally
			{
				buffer = null;
				stream.Close();
			}
			return cIcon;
		}

        private Image GetImage(XmlNode node)
        {
            try
            {
                // When the element's first child has no children, it is a plain text node rather
                // than the TransparencyData/ImageData pair, and that text is read as a
                // binary-serialized image.
                if (!node.FirstChild.HasChildNodes) {
                    return (Image) GetSerializable(node.FirstChild.Value);
                }

                XmlNode transparencyData = JanusLayoutMerger.GetNestedChildNodeByName(node, "TransparencyData", null);
                XmlNode imageData = JanusLayoutMerger.GetNestedChildNodeByName(node, "ImageData", null);
                byte[] transparencyBuffer = null;
                MemoryStream imageStream = null;

                if (transparencyData != null)
                {
                    transparencyBuffer = Convert.FromBase64String(transparencyData.FirstChild.Value);
                }

                if (imageData != null)
                {
                    byte[] buffer = Convert.FromBase64String(imageData.FirstChild.Value);
                    imageStream = new MemoryStream(buffer, 0, buffer.Length);
                    buffer = null;
                }
                // Without an ImageData element the result is null, even if transparency data is
                // present.
                if (imageStream != null)
                {
                    return GetImage(imageStream, transparencyBuffer);
                }
                return null;
            }
            catch
            {
                // Any failure while decoding falls back to binary deserialization of the first
                // child's text. The result is null when that produces something other than an
                // Image.
                return GetSerializable(node.FirstChild.Value) as Image;
            }
			
		}

		/// <summary>
		/// Decodes base64 and deserializes with BinaryFormatter under an asserted serialization
		/// permission. On any failure it returns the input string itself, so callers can get a
		/// string back where they expected an object.
		/// </summary>
		private static object GetSerializable(string value)
		{
			try
			{
				SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.SerializationFormatter);
				perm.Assert();
				BinaryFormatter formatter = new BinaryFormatter();
                byte[] rawData = Convert.FromBase64String(value);
				MemoryStream streamIn = new MemoryStream(rawData);
				object obj = formatter.Deserialize(streamIn);
				streamIn.Close();
				CodeAccessPermission.RevertAssert();
				return obj;
			}
			catch
			{
				return value;
			}
		}


		#endregion
    }
	#endregion

    /// <summary>
    /// Raw XML. Can be used to add raw XML to a serialization.
    /// </summary>
    [ComVisible(false)]
    public struct RawXML
    {
        /// <summary>
        /// Holds markup that SerializeTo writes verbatim, without escaping.
        /// </summary>
        private string xml;

        /// <summary>
        /// Initializes a new instance of the <see cref="RawXML"/> class.
        /// </summary>
        /// <param name="xml">A valid XML string.</param>
        public RawXML( string xml )
        {
            this.xml = xml;
        }

        /// <summary>Gets or sets a valid XML string.</summary>
        /// <value></value>
        public string XML
        {
            get { return this.xml; }
            set { this.xml = value; }
        }

        /// <summary>
        /// Serves as a hash function for a particular type, suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>A hash code for the current <see cref="T:System.Object"></see>.</returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // A null string hashes to 0. Because Equals compares the strings by value, equal
            // RawXML values always give equal hash codes.
            return xml == null ? 0 : xml.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"></see> to compare with the current <see cref="T:System.Object"></see>.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>; otherwise, false.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            // Two RawXML values are equal when their strings have the same characters, or when
            // both strings are null.
            if (!(obj is RawXML))
                return false;
            return ((RawXML) obj).xml == this.xml;
        }

    }
}
