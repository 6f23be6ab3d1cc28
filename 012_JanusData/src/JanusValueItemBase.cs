/*
 * Holds one entry of a value list: a value, its display text, an image given as an index, a key or
 * an Image, and the collection that owns it. Subclasses and the IJanusValueItem implementation
 * both go through the Base* properties, and each setter runs OnPropertyChanged only when the
 * stored value actually changes. While the item is owned, a value change is reported to the owner
 * before and after the assignment, so the owner's lookup by value follows the new value.
 */
using System;
using System.Drawing;

namespace Janus.Data
{
	public class JanusValueItemBase : IJanusValueItem
	{
		private object _value;
		private string _text;
		private Image _image;
		private int _imageIndex;	
		private string _imageKey;
		/// <summary>
		/// Set and cleared only by the owning collection through XSetOwner; null means the item is
		/// free to be added to a collection.
		/// </summary>
		private JanusValueItemCollectionBase _collection;

		internal static object XGetValue(JanusValueItemBase item)
		{
			if (item != null)
			{
				return item._value;
			}
			return null;
		}		

		/// <summary>
		/// -1 and "" mean no image index and no image key.
		/// </summary>
		public JanusValueItemBase()
		{
			this._text = "";
			this._imageIndex = -1;
			this._imageKey = "";
		}

		public JanusValueItemBase(object value, string text, int imageIndex)
		{
			if (text == null)
			{
				text = "";
			}
			this._value = value;
			this._text = text;
			this._imageIndex = imageIndex;
			this._imageKey = "";
		}

		public JanusValueItemBase(object value, string text, string imageKey)
		{
			if (text == null)
			{
				text = "";
			}
			this._value = value;
			this._text = text;
			this._imageIndex = -1;
			this._imageKey = imageKey;
		}

		public JanusValueItemBase(object value, string text, Image image)
		{
			if (text == null)
			{
				text = "";
			}
			this._value = value;
			this._text = text;
			this._image = image;
			this._imageIndex = -1;
			this._imageKey = "";
		}

		protected object BaseValue
		{
			get 
			{
				return this._value;
			}
			set 
			{
				// The != on object compares references, so assigning an equal but separately boxed
				// number still counts as a change and runs the notifications.
				if (this._value != value)
				{
					// Null is accepted only while the item has no owner.
					if (this._collection != null && value == null)
					{
						throw new ArgumentNullException();
					}
					if (this._collection != null)
					{
						// Called with the old value before it is replaced, so the owner can drop
						// the lookup entry pointing at this item; XOnValueChanged then registers
						// the new value.
						this._collection.XOnValueChanging(this._value, this);
					}
					this._value = value;
					if (this._collection != null)
					{
						this._collection.XOnValueChanged(this._value, this);
					}
					this.OnPropertyChanged();
				}
			}
		}

		protected string BaseText
		{
			get 
			{
				return this._text;
			}
			set 
			{
				if (value == null)
				{
					throw new ArgumentNullException();
				}
				if (this._text != value)
				{
					this._text = value;
					this.OnPropertyChanged();
				}
			}
		}

		protected int BaseImageIndex
		{
			get 
			{
				return this._imageIndex;
			}
			set 
			{
				if (this._imageIndex != value)
				{					
					this._imageIndex = value;
					// Index and key exclude each other: setting index 3 clears the key, while
					// setting it back to -1 leaves the key as it is.
					if (this._imageIndex != -1)
					{
						this._imageKey = "";
					}
					this.OnPropertyChanged();
				}
			}
		}

		protected string BaseImageKey
		{
			get 
			{
				return this._imageKey;
			}
			set 
			{
				if (value == null)
				{
					value = "";
				}
				if (this._imageKey != value)
				{					
					this._imageKey = value;
					// Setting key "open" forces the index to -1; null or "" is stored as "" and
					// leaves the index alone.
					if (this._imageKey.Length > 0)
					{
						this._imageIndex = -1;
					}
					this.OnPropertyChanged();
				}
			}
		}

		protected Image BaseImage
		{
			get 
			{
				return this._image;
			}
			set 
			{
				if (this._image != value)
				{
					this._image = value;
					this.OnPropertyChanged();
				}
			}
		}

		protected virtual void OnPropertyChanged()
		{
		}
		
		internal JanusValueItemCollectionBase XGetOwner()
		{
			return this._collection;
		}

		internal void XSetOwner(JanusValueItemCollectionBase collection)
		{
			this._collection = collection;
		}

		protected JanusValueItemCollectionBase BaseOwner
		{
			get 
			{
				return this._collection;
			}
		}

		Image IJanusValueItem.Image 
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

		object IJanusValueItem.Value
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

		string IJanusValueItem.Text 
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
		/// The item itself serves as its data row.
		/// </summary>
		object IJanusValueItem.DataRow
		{
			get
			{
				return this;
			}
		}

		int IJanusValueItem.ImageIndex 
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
	}
}
