/*
 * Holds one entry of a grid value list: a stored value, display text, and an image given either
 * directly or as an index into an image list. Through its owning collection the item reaches the
 * grid, so that image changes can ask the grid to commit. The item also saves and restores itself
 * in XML layouts, and records the type of the value so that non-string values can be rebuilt on
 * load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	[TypeConverter(typeof(ValueListItemConverter))]
	public class GridEXValueListItem : IJanusXmlLayoutsSupport
	{
		#region IJanusXmlLayoutsSupport Members
		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				if (JNSBA.cas(value))
					return "";
				// The layout identifier is the text form of the value.
				return value.ToString();
			}
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			image = (Image)JanusLayoutReader.GetPropertyValue(info, "Image", typeof(Image), null);
			imageIndex = (int)JanusLayoutReader.GetPropertyValue(info, "ImageIndex", typeof(int), -1);
			text = (string)JanusLayoutReader.GetPropertyValue(info, "Text", typeof(string), "");
			// TypeValue is written only for non-string values, so when it is absent the value
			// stays the string read from the layout.
			string typeValue = (string)JanusLayoutReader.GetPropertyValue(info, "TypeValue", typeof(string), "");
			if (typeValue == "")
				this.value = JanusLayoutReader.GetPropertyValue(info, "Value", typeof(string), null);
			else
			{
				this.value = JanusLayoutReader.GetPropertyValue(info, "Value", typeof(string), null);
				try
				{
					// Type.GetType resolves only some names on its own, so each loaded assembly is
					// tried in turn until one yields the type.
					Type type = Type.GetType(typeValue);
					foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
						if (type == null) type = assembly.GetType(typeValue);
					// If the type is not found or the conversion fails, the exception is swallowed
					// and the value remains the raw string.
					this.value = PropertyValue.ConvertValue((string)this.value, type);
				}
				catch { }
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			// Only non-default fields are written, which matches the defaults Deserialize falls
			// back to: no image, index -1, empty text.
			if (image != null)
				info.AddValue("Image", image);
			if (imageIndex != -1)
				info.AddValue("ImageIndex", imageIndex);
			if (text != string.Empty)
				info.AddValue("Text", text);
			if (this.value != null)
			{
				// Example: an int value 5 writes TypeValue System.Int32 and Value 5, while a
				// string value writes only Value.
				if (!(this.value is string))
					info.AddValue("TypeValue", this.value.GetType().FullName);
				info.AddValue("Value", this.value);
			}
		}
		#endregion

		#region Public Constructors
		public GridEXValueListItem():this(null, "", -1)
		{
		}

		public GridEXValueListItem(object value, string text):this(value, text, -1)
		{
		}

        private GridEXValueListItemCollection owner;
        private object value;
        private string text;
        private int imageIndex;
        private Image image = null;
		public GridEXValueListItem(object value, string text, int imageIndex)
		{
			this.value = value;
			this.text = text;
			this.imageIndex = imageIndex;
		}
		#endregion

		#region Internal Properties [Prog]
		internal GridEXValueListItemCollection ItemsCollection
		{
			get { return this.owner; }
			set { if (this.owner != value) this.owner = value; }
		}

		internal GridEX GridEX
		{
			get { return this.owner == null ? null : this.owner.GridEX; }
		}
		#endregion

		#region Public Properties [Prog]

		/// <summary>
		/// Specifies the value of the item
		/// </summary>
		public object Value
		{
			get
			{
				return this.value;
			}
			set
			{
				// A null value is rejected once the item belongs to a collection; a detached item
				// may hold null.
				if (this.owner != null && value == null)
					throw new ArgumentNullException();
				if (value != this.value)
				{
					this.value = value;
				}
			}
		}

		/// <summary>
		/// Specifies the text of the item
		/// </summary>
		public string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				if (value != this.text)
				{
					this.text = value;
				}
			}
		}

		/// <summary>
		/// Specifies the image index of the item
		/// </summary>
		public int ImageIndex
		{
			get { return imageIndex; }
			set
			{
				if (value != imageIndex)
				{
					imageIndex = value;
					// The owning grid, if there is one, is asked to commit the change.
					OnCommitChanges();
				}
			}
		}

		internal Image GetImage(ImageList il)
		{
			// An explicitly set Image takes precedence over the index. Without an image list, or
			// with index -1, there is no image, and an index the list cannot supply gives null
			// instead of throwing.
			if (image != null)
				return image;
			Image i;
			if (il != null && imageIndex != -1)
				try
				{
					i = il.Images[imageIndex];
				}
				catch
				{
					i = null;
				}
			else
				return null;
			return i;
		}
		/// <summary>
		/// Specifies the image of the item
		/// </summary>
		[Editor(typeof(ImageEditor), typeof(UITypeEditor))]
		public Image Image
		{
			get { return image; }
			set
			{
				if (value != image)
				{
					image = value;
					OnCommitChanges();
				}
			}
		}

		internal void OnCommitChanges()
		{
			// Nothing happens for an item that is not in a collection, since GridEX is then null.
			GridEX gx = GridEX;
			if (gx != null)
				gx.OnCommitChanges();
		}
		#endregion
	}
}
