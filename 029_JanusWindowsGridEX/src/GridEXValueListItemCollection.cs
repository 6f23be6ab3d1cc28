using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;

using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Represents a collection of objects of type <see cref="GridEXValueListItem"/>.
	/// Implements the Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport interface to support XML layout serialization.
	/// </summary>
	public partial class GridEXValueListItemCollection : JanusValueItemCollectionBase, IJanusXmlLayoutsSupport, ITypedList
	{
		#region IJanusXmlLayoutsSupport Members

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return true; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return Local.CollectionItemElementName; }
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			this.ReplaceValues = (bool)JanusLayoutReader.GetPropertyValue(info, Local.ReplaceValuesPropertyName, typeof(bool), true);
		
			int index = 0;
			GridEXValueListItem item = (GridEXValueListItem)JanusLayoutReader.GetPropertyValue(info, Local.CollectionItemElementName + index, typeof(GridEXValueListItem), null);
			while (item != null)
			{
				this.BaseAdd(item);
				
				index++;
				item = (GridEXValueListItem)JanusLayoutReader.GetPropertyValue(info, Local.CollectionItemElementName + index, typeof(GridEXValueListItem), null);
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			if (!ReplaceValues)
			{
				info.AddValue(Local.ReplaceValuesPropertyName, ReplaceValues);
			}

			int index = 0;
			foreach (GridEXValueListItem item in this)
			{
				info.AddValue(Local.CollectionItemElementName + index, item);
				index++;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="GridEXValueListItemCollection"/> class.
		/// </summary>
		public GridEXValueListItemCollection()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GridEXValueListItemCollection"/> class.
		/// </summary>
		/// <param name="column">The <see cref="GridEXColumn"/> that owns the value list items.</param>
		internal GridEXValueListItemCollection(GridEXColumn column) : base(column)
		{
		}

		#endregion

		#region Private properties

		internal GridEXColumn Column
		{
			get { return (GridEXColumn)BaseOwner; }
		}

		internal GridEX Grid
		{
			get 
			{ 
				if (this.Column == null)
					return null;
				
				return this.Column.GridEX; 
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Populates the value list collection with data from another data source.
		/// </summary>
		/// <param name="list">Value list. <see cref="JanusValueListItems.PopulateValueList(System.Collections.IEnumerable,string,string,string,System.Drawing.Color,System.Drawing.Size)"/> for more details.</param>
		public void PopulateValueList(IEnumerable list)
		{
			PopulateValueList(list, string.Empty, string.Empty);
		}

		/// <summary>
		/// Populates the value list collection with data from another data source.
		/// </summary>
		/// <param name="list">Value collection. <see cref="JanusValueListItems.PopulateValueList(System.Collections.IEnumerable,string,string,string,System.Drawing.Color,System.Drawing.Size)"/> for more details.</param>
		/// <param name="textMember">Text member to be used in the value list list. <see cref="JanusValueListItems.PopulateValueList(System.Collections.IEnumerable,string,string,string,System.Drawing.Color,System.Drawing.Size)"/> for more details.</param>
		public void PopulateValueList(IEnumerable list, string textMember)
		{
			PopulateValueList(list, string.Empty, textMember);
		}

		/// <summary>
		/// Populates the value list collection with data from another data source.
		/// </summary>
		/// <param name="list">Value collection. <see cref="JanusValueListItems.PopulateValueList(System.Collections.IEnumerable,string,string,string,System.Drawing.Color,System.Drawing.Size)"/> for more details.</param>
		/// <param name="valueMember">Value member to be used in the value list list. <see cref="JanusValueListItems.PopulateValueList(System.Collections.IEnumerable,string,string,string,System.Drawing.Color,System.Drawing.Size)"/> for more details.</param>
		/// <param name="textMember">Text member to be used in the value list list. <see cref="JanusValueListItems.PopulateValueList(System.Collections.IEnumerable,string,string,string,System.Drawing.Color,System.Drawing.Size)"/> for more details.</param>
		public void PopulateValueList(IEnumerable list, string valueMember, string textMember)
		{
			PopulateValueList(list, valueMember, textMember, string.Empty, Color.Empty, Size.Empty);
		}
		
		/// <summary>
		/// Populates the value list collection with data from another data source.
		/// </summary>
		/// <param name="list">Value collection. <see cref="JanusValueListItems.PopulateValueList(System.Collections.IEnumerable,string,string,string,System.Drawing.Color,System.Drawing.Size)"/> for more details.</param>
		/// <param name="valueMember">Value member to be used in the value list list. <see cref="JanusValueListItems.PopulateValueList(System.Collections.IEnumerable,string,string,string,System.Drawing.Color,System.Drawing.Size)"/> for more details.</param>
		/// <param name="textMember">Text member to be used in the value list list. <see cref="JanusValueListItems.PopulateValueList(System.Collections.IEnumerable,string,string,string,System.Drawing.Color,System.Drawing.Size)"/> for more details.</param>
		/// <param name="imageMember">Image member to be used in the value list list. <see cref="JanusValueListItems.PopulateValueList(System.Collections.IEnumerable,string,string,string,System.Drawing.Color,System.Drawing.Size)"/> for more details.</param>
		/// <param name="imageMaskColor">Mask color of the images.<see cref="JanusValueListItems.PopulateValueList(System.Collections.IEnumerable,string,string,string,System.Drawing.Color,System.Drawing.Size)"/> for more details. </param>
		/// <param name="imageSize">The size of the images. <see cref="JanusValueListItems.PopulateValueList(System.Collections.IEnumerable,string,string,string,System.Drawing.Color,System.Drawing.Size)"/> for more details.</param>
		public void PopulateValueList(IEnumerable list, string valueMember, string textMember, string imageMember, Color imageMaskColor, Size imageSize)
		{
			base.BasePopulateValueList(list, valueMember, textMember, imageMember, imageMaskColor, imageSize);
		}

		/// <summary>
		/// Adds a new value list item to this collection.
		/// </summary>
		/// <param name="item">The value list item to be added.</param>
		public void Add(GridEXValueListItem item)
		{
			base.BaseAdd(item);
		}

		/// <summary>
		/// Adds an array of value list items to the collection.
		/// </summary>
		/// <param name="items">The items to be added. If the array contains any objects owned by other collections, they are cloned.</param>
		public void AddRange(GridEXValueListItem[] items)
		{
			foreach (GridEXValueListItem item in items)
			{
				if (item.Owner != null)
				{
					GridEXValueListItem newItem = new GridEXValueListItem();
					newItem.Image = item.Image;
					newItem.ImageIndex = item.ImageIndex;
					newItem.ImageKey = item.ImageKey;
					newItem.Text = item.Text;
					newItem.Value = item.Value;
					base.BaseAdd(newItem);
				}
				else
				{
					base.BaseAdd(item);
				}
			}
		}

		/// <summary>
		/// Adds a new item inside the <see cref="GridEXValueListItemCollection"/>.
		/// </summary>
		/// <param name="value">The actual value to be associated with the <see cref="GridEXValueListItem"/> object. This value is assigned to <see cref="JanusValueItemBase.Value"/> property.</param>
		/// <param name="text">The text displayed for the <see cref="GridEXValueListItem"/> object. This value is assigned to <see cref="JanusValueItemBase.Text"/> property.</param>
		/// <returns>Returns the newly created <see cref="GridEXValueListItem"/> object.</returns>
		public GridEXValueListItem Add(object value, string text)
		{
			return (GridEXValueListItem)BaseAdd(value, text, null);
		}
		
		/// <summary>
		/// Adds a new item inside the <see cref="GridEXValueListItemCollection"/>.
		/// </summary>
		/// <param name="value">The actual value to be associated with the <see cref="GridEXValueListItem"/> object. This value is assigned to <see cref="JanusValueItemBase.Value"/> property.</param>
		/// <param name="text">The text displayed for the <see cref="GridEXValueListItem"/> object. This value is assigned to <see cref="GridEXValueListItem.Text"/> property.</param>
		/// <param name="imageIndex">The index of the image for the item. This value is assigned to <see cref="GridEXValueListItem.ImageIndex"/>.</param>
		/// <returns>Returns the newly created <see cref="GridEXValueListItem"/> object.</returns>
		public GridEXValueListItem Add(object value, string text, int imageIndex)
		{
			GridEXValueListItem newItem = new GridEXValueListItem(value, text, imageIndex);
			BaseAdd(newItem);
			return newItem;
		}

		/// <summary>
		/// Adds a new item inside the <see cref="GridEXValueListItemCollection"/>.
		/// </summary>
		/// <param name="value">The actual value to be associated with the <see cref="GridEXValueListItem"/> object. This value is assigned to <see cref="JanusValueItemBase.Value"/> property.</param>
		/// <param name="text">The text displayed for the <see cref="GridEXValueListItem"/> object. This value is assigned to <see cref="JanusValueItemBase.Text"/> property.</param>
		/// <param name="imageKey">The key of the image for the item. This value is assigned to <see cref="GridEXValueListItem.ImageKey"/></param>
		/// <returns>Returns the newly created <see cref="GridEXValueListItem"/> object.</returns>
		public GridEXValueListItem Add(object value, string text, string imageKey)
		{
			GridEXValueListItem newItem = new GridEXValueListItem(value, text, imageKey);
			BaseAdd(newItem);
			return newItem;
		}

		/// <summary>
		/// Adds a new item inside the <see cref="GridEXValueListItemCollection"/>.
		/// </summary>
		/// <param name="value">The actual value to be associated with the <see cref="GridEXValueListItem"/> object. This value is assigned to <see cref="JanusValueItemBase.Value"/> property.</param>
		/// <param name="text">The text displayed for the <see cref="GridEXValueListItem"/> object. This value is assigned to <see cref="JanusValueItemBase.Text"/> property.</param>
		/// <param name="image">The image of the item. This value is assigned to <see cref="GridEXValueListItem.Image"/> property.</param>
		/// <returns>Returns the newly created <see cref="GridEXValueListItem"/> object.</returns>
		public GridEXValueListItem Add(object value, string text, Image image)
		{
			GridEXValueListItem newItem = new GridEXValueListItem(value, text);
			newItem.Image = image;
			BaseAdd(newItem);
			return newItem;
		}
		#endregion

		#region Public properties
		
		/// <summary>
		/// Retrieves an item by index.
		/// </summary>
		public GridEXValueListItem this[int index]
		{
			get { return (GridEXValueListItem)BaseGet(index); }
		}

		/// <summary>
		/// Retrieves an item by value.
		/// </summary>
		/// <param name="value">The value.</param>
		public GridEXValueListItem this[object value]
		{
			get { return (GridEXValueListItem)BaseGet(value); }
		}
		
		/// <summary>
		/// Retrieves an item by text.
		/// </summary>
		/// <param name="text">The text.</param>
		public GridEXValueListItem this[string text]
		{
			get { return (GridEXValueListItem)BaseGet(text);}
		}
	

		/// <summary>
		/// Gets the zero based index of the specified <see cref="GridEXValueListItem"/> in the collection.
		/// </summary>
		/// <param name="item">The value list item to be searched for.</param>
		/// <returns>The zero based index.</returns>
		public int IndexOf(GridEXValueListItem item)
		{
			return base.BaseIndexOf(item);
		}

		/// <summary>
		/// Sorts the elements of the collection.
		/// </summary>
		public void Sort()
		{
			base.BaseSort();
		}

		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		public void Clear()
		{
			BaseClear();
		}

		/// <summary>
		/// Removes the specified <see cref="GridEXValueListItem"/> from the collection.
		/// </summary>
		/// <param name="item">The <see cref="GridEXValueListItem"/> to remove.</param>
		public void Remove(GridEXValueListItem item)
		{
			BaseRemove(item);
		}

		internal GridEXValueListItem SearchValueItem(string pattern)
		{
			foreach (GridEXValueListItem item in this)
			{
				string text = item.Text;
				if (text.Length >= pattern.Length)
				{
					if (String.Compare(text, 0, pattern, 0, pattern.Length, true) == 0)
					{
						return item;
					}
				}
			}
			return null;
		}

		internal GridEXValueListItem SearchValueItem(int indexStart, string pattern)
		{
			int currentIndex = indexStart;
			do
			{
				currentIndex++;
				if (currentIndex >= this.Count)
				{
					if (indexStart == -1)
					{
						return null;
					}
					else
					{
						currentIndex = 0;
					}
				}
				string text = this[currentIndex].Text;
				if (text.Length >= pattern.Length)
				{
					if (String.Compare(text, 0, pattern, 0, pattern.Length, true) == 0)
					{
						return this[currentIndex];
					}
				}
			}while(currentIndex != indexStart);
			return null;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets a value indicating whether values are replaced by the value list items.
		/// </summary>
		/// <remarks>
		/// Default value for this property is <b>True</b>.
		/// </remarks>
		public bool ReplaceValues
		{
			get { return BaseReplaceValues; }
			set { BaseReplaceValues = value; }
		}

		#endregion
		
		#region ITypedList Members

		PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] properties)
		{
			if (properties == null)
				return System.ComponentModel.TypeDescriptor.GetProperties(typeof(GridEXValueListItem));
			else
				return null;
		}

		string ITypedList.GetListName(PropertyDescriptor[] properties)
		{
			if (properties == null)
				return "GridEXValueListItemCollection";
			else
				return String.Empty;
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Creates a new item.
		/// </summary>
		/// <param name="value">The actual value.</param>
		/// <param name="text">The text.</param>
		/// <param name="image">The image.</param>
		/// <returns>The new item.</returns>
		protected override JanusValueItemBase CreateValueItem(object value, string text, Image image)
		{
			GridEXValueListItem newItem = new GridEXValueListItem(value, text);
			newItem.Image = image;
			return newItem;
		}
		#endregion

		#region Public Methods
		
		/// <summary>
		/// Determines wether a value is already contained within the collection.
		/// </summary>
		/// <param name="value">The item value.</param>
		/// <returns>True if the specified value already exist within this collection. Returns False otherwise.</returns>
		public new bool Contains(object value)
		{
			return this.BaseContains(value);
		}
		#endregion
	}
}
