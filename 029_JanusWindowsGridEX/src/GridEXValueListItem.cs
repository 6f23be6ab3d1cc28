/*
 * Holds one value-to-text entry of a grid value list, with an optional image, keeping every
 * property in the base item and exposing it under public names. It writes itself to an XML layout
 * and reads itself back, storing the runtime type of non-string values so they can be converted
 * back from text. When an image is looked up, the item's own Image is preferred over an image list
 * entry.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common.Layouts;
using System.Drawing.Drawing2D;
using Janus.Data;
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;

namespace Janus.Windows.GridEX
{
	[TypeConverter(typeof(ValueListItemConverter))]
	public partial class GridEXValueListItem : JanusValueItemBase, IJanusXmlLayoutsSupport
	{
		/// <summary>
		/// The layout identifier is the value's text, or empty when the value check reports it as
		/// null.
		/// </summary>
		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
                if (JNSCK.IsNull(Value))
                    return "";
				return Value.ToString();
			}
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return false;
			}
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get
			{
				return null;
			}
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
            // These defaults match the values Serialize leaves out, so an item round-trips: Image
            // null, ImageIndex -1, Text and ImageKey empty.
            Image = (Image)JanusLayoutReader.GetPropertyValue(info, "Image", typeof(Image), null);
            ImageIndex = (int)JanusLayoutReader.GetPropertyValue(info, "ImageIndex", typeof(int), -1);
            Text = (string)JanusLayoutReader.GetPropertyValue(info, "Text", typeof(string), string.Empty);
            ImageKey = (string)JanusLayoutReader.GetPropertyValue(info, "ImageKey", typeof(string), string.Empty);
            string str = (string)JanusLayoutReader.GetPropertyValue(info, "ValueType", typeof(string), "");
            // With no recorded type, Value stays the string read from the layout.
            if (str == "")
            {
                Value = JanusLayoutReader.GetPropertyValue(info, "Value", typeof(string), null);
            }
            else
            {
                Value = JanusLayoutReader.GetPropertyValue(info, "Value", typeof(string), null);
                try
                {
                    // If Type.GetType cannot resolve the stored full name, each loaded assembly is
                    // tried, and the first that resolves it wins.
                    System.Type type = System.Type.GetType(str);
                    foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                        if (type == null) type = assembly.GetType(str);
                    // Any exception during resolution or conversion leaves Value as the raw
                    // string.
                    Value = PropertyValue.ConvertValue((string)Value, type);
                }
                catch { }
            }
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			// Only properties that differ from their defaults are written.
			if (Image != null)
				info.AddValue("Image", Image);
			if (ImageIndex != -1)
				info.AddValue("ImageIndex", ImageIndex);
			if (Text != string.Empty)
				info.AddValue("Text", Text);
			if (ImageKey.Length > 0)
				info.AddValue("ImageKey", ImageKey);
			if (Value != null)
			{
				// ValueType is written only for non-strings; for example, an int 5 stores
				// ValueType System.Int32 and Value 5, and Deserialize converts it back to an int.
				if (!(Value is string))
					info.AddValue("ValueType", Value.GetType().FullName);
				info.AddValue("Value", Value);
			}
		}

        /// <summary>
        /// The default item has a null value, empty text and no image index.
        /// </summary>
        public GridEXValueListItem(): this(null, "", -1)
		{
        }

		public GridEXValueListItem(object value, string text): this(value, text, -1)
		{
        }

		public GridEXValueListItem(object value, string text, string imageKey): base(value, text, imageKey)
		{
        }

		public GridEXValueListItem(object value, string text, int imageIndex): base(value, text, imageIndex)
		{
        }

        [SpecialName]
        internal GridEXValueListItemCollection GetOwnerCollection()
        {
            // Casts the owner held by the base item; it is null when the item belongs to no
            // collection.
            return (GridEXValueListItemCollection)base.BaseOwner;
        }

        [SpecialName]
        internal GridEX GetGridEX()
        {
            if (GetOwnerCollection() == null)
                return null;
            return GetOwnerCollection().GetGridEX();
        }

		public object Value
		{
			get
			{
				return base.BaseValue;
			}
			set
			{
				base.BaseValue = value;
			}
		}

		public string Text
		{
			get
			{
				return base.BaseText;
			}
			set
			{
				base.BaseText = value;
			}
		}

		public int ImageIndex
		{
			get
			{
				return base.BaseImageIndex;
			}
			set
			{
				base.BaseImageIndex = value;
			}
		}

		public string ImageKey
		{
			get
			{
				return base.BaseImageKey;
			}
			set
			{
				base.BaseImageKey = value;
			}
		}

		/// <summary>
		/// Precedence is the item's own Image, then ImageKey if the list contains it, then
		/// ImageIndex if it is in range; for example, index 3 with three images returns null.
		/// </summary>
		internal Image GetImage(ImageList imageList)
		{
			if (Image != null)
				return Image;
			if (imageList != null)
			{
				if (ImageKey.Length > 0 && imageList.Images.ContainsKey(ImageKey))
					return imageList.Images[ImageKey];
				if (ImageIndex >= 0 && ImageIndex < imageList.Images.Count)
					return imageList.Images[ImageIndex];
			}
			return null;
		}

		public Image Image
		{
			get
			{
				return base.BaseImage;
			}
			set
			{
				base.BaseImage = value;
			}
		}
	}
}
