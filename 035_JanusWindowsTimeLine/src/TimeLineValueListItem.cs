using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Represents an object that stores the value and the text to be displayed in a value list.
	/// </summary>
    [TypeConverter(typeof(ValueListItemConverter))]
	public class TimeLineValueListItem : JanusValueItemBase,IJanusXmlLayoutsSupport
	{
		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
                if (TimeLineHelper.IsNullOrDBNull(Value))
					return global::a.apr("");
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
			this.Image = (Image)JanusLayoutReader.GetPropertyValue(info, global::a.apr("ᒲᓖᓊᓐᓎ"), typeof(Image), null);
			this.ImageIndex = (int)JanusLayoutReader.GetPropertyValue(info, global::a.apr("ᒲᓖᓊᓐᓎᒲᓗᓍᓎᓡ"), typeof(int), -1);
            this.ImageKey = (string)JanusLayoutReader.GetPropertyValue(info, global::a.apr("ᒲᓖᓊᓐᓎᒴᓎᓢ"), typeof(string), "");
			this.Text = (string)JanusLayoutReader.GetPropertyValue(info, global::a.apr("ᒽᓎᓡᓝ"), typeof(string), string.Empty);

			string valueString = (string)JanusLayoutReader.GetPropertyValue(info, global::a.apr("ᒿᓊᓕᓞᓎ"), typeof(string), null);
            string valueTypeName = global::a.apr("");
			if (valueString != null)
			{
				valueTypeName = (string)JanusLayoutReader.GetPropertyValue(info, global::a.apr("ᒽᓢᓙᓎᒷᓊᓖᓎᒿᓊᓕᓞᓎ"), typeof(string), null);
				if (valueTypeName != null)
				{
					try
					{
						Type valueType = TimeLineStoredFilter.FindTagType(valueTypeName);
						this.Value = PropertyValue.ConvertValue(valueString, valueType);
					}
					catch
					{
						this.Value = valueString;
					}
				}
				else this.Value = valueString;
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			if (this.Image != null) info.AddValue(global::a.apr("ᒲᓖᓊᓐᓎ"), this.Image);
            if (this.ImageIndex != -1) info.AddValue(global::a.apr("ᒲᓖᓊᓐᓎᒲᓗᓍᓎᓡ"), this.ImageIndex);
			if (this.ImageKey.Length > 0) info.AddValue(global::a.apr("ᒲᓖᓊᓐᓎᒴᓎᓢ"), this.ImageKey);
			if (this.Text != string.Empty) info.AddValue(global::a.apr("ᒽᓎᓡᓝ"), this.Text);
			if (this.Value != null)
			{
				if (!(this.Value is string))
				{
					info.AddValue(global::a.apr("ᒽᓢᓙᓎᒷᓊᓖᓎᒿᓊᓕᓞᓎ"), this.Value.GetType().FullName);
				}
				info.AddValue(global::a.apr("ᒿᓊᓕᓞᓎ"), this.Value);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TimeLineValueListItem"/> class.
		/// </summary>
        public TimeLineValueListItem() : this(null, global::a.apr(""), -1)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TimeLineValueListItem"/> class.
		/// </summary>
		/// <param name="value">The value to be stored in the item.</param>
		/// <param name="text">The text to be displayed for the item in the value list.</param>
        public TimeLineValueListItem(object value, string text) : this(value, text, -1)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TimeLineValueListItem"/> class.
		/// </summary>
		/// <param name="value">The value to be stored in the item.</param>
		/// <param name="text">The text to be displayed for the item in the value list.</param>
		/// <param name="imageIndex">The image of the item in the value list.</param>
		public TimeLineValueListItem(object value, string text, int imageIndex) : base(value, text, imageIndex)
		{
		}
        internal new TimeLineValueListItemCollection BaseOwner
        {
            get
            {
                return (TimeLineValueListItemCollection)base.BaseOwner;
            }
        }

        internal TimeLine TimeLine
        {
            get 
            {
                if (this.BaseOwner == null) return null;
                return this.BaseOwner.TimeLine; 
            }
        }
		/// <summary>
		/// Gets or sets the value that is contained in the item.
		/// </summary>
		public object Value
		{
			get
			{
				return this.BaseValue;
			}
			set
			{
				this.BaseValue = value;
			}
		}

		/// <summary>
		/// Gets or sets the text to be displayed for the item.
		/// </summary>
		public string Text
		{
			get
			{
				return this.BaseText;
			}
			set
			{
				this.BaseText = value;
			}
		}

		/// <summary>
		/// Gets or sets the value image index in the <see cref="ImageList"/> for the item.
		/// </summary>
		public int ImageIndex
		{
			get
			{
				return this.BaseImageIndex;
			}
			set
			{
				this.BaseImageIndex = value;
			}
		}

        protected override void OnPropertyChanged()
        {
            InvalidateParent();
        }

		/// <summary>
		/// Gets or sets the value image key in the <see cref="ImageList"/> for the item.
		/// </summary>		
		public string ImageKey
		{
			get
			{
				return this.BaseImageKey;
			}
			set
			{
				this.BaseImageKey = value;
			}
		}

		internal Image GetImage(ImageList images)
		{
			if (this.Image != null) return this.Image;
            if(images != null)
            {
                try
                {
                    if (ImageKey.Length > 0 && images.Images.ContainsKey(ImageKey))
                        return images.Images[ImageKey];

                    if (ImageIndex >= 0 && ImageIndex < images.Images.Count)
                        return images.Images[ImageIndex];
                }
                catch
                {
                    return null;
                }
            }
			return null;
		}

		/// <summary>
		/// Gets or sets a <see cref="Image"/> object associated to this item.
		/// </summary>
		public Image Image
		{
			get
			{
				return this.BaseImage;
			}
			set
			{
				this.BaseImage = value;
			}
		}
        internal void InvalidateParent()
        {
            TimeLine timeLine = this.TimeLine;
            if (timeLine != null)
            {
                timeLine.Invalidate();
            }
        }
    }
}
