/*
 * Keeps value items in insertion order in an ArrayList, alongside a Hashtable from each value to
 * the first item registered with it, so most lookups by value avoid a scan. Adding an item claims
 * it by setting its owner; from then on the item calls XOnValueChanging and XOnValueChanged
 * whenever its value changes, which keeps the Hashtable in step, and removal releases it again.
 * Lookups that miss the Hashtable, and all lookups by text, scan the list with DataUtility.Compare
 * under the culture of the owning field's table. BasePopulateValueList fills the collection from
 * any enumerable data source through property descriptors.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.IO;

namespace Janus.Data
{
	public class JanusValueItemCollectionBase : IList, ICollection, IJanusValueItemCollection, IEnumerable, ILookUpTable
	{
		private ArrayList _list;
		/// <summary>
		/// Maps a value to its item; with duplicate values only the first registered item is kept,
		/// and null values are never keys.
		/// </summary>
		private Hashtable _dict;
		private JanusFieldBase _field;	
		/// <summary>
		/// Only stored here and reported through ReplaceValues; it defaults to true.
		/// </summary>
		private bool _replaceValues;
		
		internal static JanusValueItemCollectionBase XNewInstance(JanusFieldBase owner)
		{
			return new JanusValueItemCollectionBase(owner);
		}
		
		public JanusValueItemCollectionBase() : this(null)
		{
		}

		/// <summary>
		/// The owner field may be null, as with the public constructor; the culture lookup then
		/// passes a null manager to DataUtility.GetCulture.
		/// </summary>
		protected JanusValueItemCollectionBase(JanusFieldBase owner) 
		{
			this._replaceValues = true;
			this._field = owner;
			this._list = new ArrayList();
			this._dict = new Hashtable();
		}

		public int Count 
		{
			get 
			{
				return this._list.Count;
			}
		}

		public void RemoveAt(int index)
		{
			this.BaseRemove(this.BaseGet(index));
		}

		protected JanusValueItemBase BaseAdd(object value, string text)
		{
			JanusValueItemBase item = this.CreateValueItem(value, text, null);
			this.BaseAdd(item);
			return item;
		}

		/// <summary>
		/// The image index is set while the item is still unowned, so no owner notifications fire
		/// before BaseAdd registers it.
		/// </summary>
		protected JanusValueItemBase BaseAdd(object value, string text, int imageIndex)
		{
			JanusValueItemBase item = this.CreateValueItem(value, text, null);
			((IJanusValueItem) item).ImageIndex = imageIndex;
			this.BaseAdd(item);
			return item;
		}

		protected JanusValueItemBase BaseAdd(object value, string text, Image image)
		{
			JanusValueItemBase item = this.CreateValueItem(value, text, image);
			this.BaseAdd(item);
			return item;
		}

		protected virtual JanusValueItemBase CreateValueItem(object value, string text, Image image)
		{
			return new JanusValueItemBase(value, text, image);
		}
		
		protected JanusFieldBase BaseOwner 
		{
			get 
			{
				return this._field;
			}
		}

		/// <summary>
		/// An item already owned by this or another collection is refused, so one item never sits
		/// in two collections. Adding two items with the value 1 keeps both in the list but only
		/// the first in the Hashtable.
		/// </summary>
		protected int BaseAdd(JanusValueItemBase item)
		{
			if (item == null)
			{
				throw new ArgumentNullException();
			}
			if (item.XGetOwner() != null)
			{
				throw new InvalidOperationException("Property_Value, Text and Image are read-only at runtime.");
			}
			object value = ((IJanusValueItem)item).Value;
			int index = this._list.Add(item);
			item.XSetOwner(this);
			this.XOnValueChanged(value, item);
			return index;
		}

		protected void BaseInsert(int index, JanusValueItemBase item)
		{
			if (item == null)
			{
				throw new ArgumentNullException();
			}
			if (item.XGetOwner() != null)
			{
				throw new InvalidOperationException("Property_Value, Text and Image are read-only at runtime.");
			}
			object value = ((IJanusValueItem)item).Value;
			this._list.Insert(index, item);
			item.XSetOwner(this);
			this.XOnValueChanged(value, item);
		}

		/// <summary>
		/// Removes the entry only when it points at this item, so retiring the second of two items
		/// that share a value leaves the first item's entry in place.
		/// </summary>
		internal void XOnValueChanging(object value, JanusValueItemBase item)
		{
			if (value != null)
			{
				JanusValueItemBase itemd = this.BaseGet(value);
				if (itemd == item)
				{
					this._dict.Remove(value);
				}
			}
		}

		internal void XOnValueChanged(object value, JanusValueItemBase item)
		{
			if (value != null)
			{
				if (!this._dict.ContainsKey(value))
				{
					this._dict.Add(value, item);
				}
			}			
		}

		/// <summary>
		/// A non-null value is answered from the Hashtable alone; null can never be a key, so it
		/// goes through the list scan instead.
		/// </summary>
		protected bool BaseContains(object value)
		{
			if (value != null)
			{
				return this._dict.ContainsKey(value);
			}
			JanusValueItemBase item = this.BaseGet(value);
			return item != null;
		}

		protected JanusValueItemBase BaseGet(int index)
		{
			return (JanusValueItemBase) this._list[index];
		}

		/// <summary>
		/// A value that the Hashtable does not match by Equals and GetHashCode is still compared
		/// with each item in list order, and the first match wins.
		/// </summary>
		protected JanusValueItemBase BaseGet(object value)
		{
			if (value != null && this._dict.ContainsKey(value))
			{
				return (JanusValueItemBase) this._dict[value];
			}
			System.Globalization.CultureInfo culture = this.XGetCulture();
			foreach (IJanusValueItem item in this._list)
			{
				if (DataUtility.Compare(culture, item.Value, value, null, true, true) == 0)
				{
					return (JanusValueItemBase) item;
				}
			}
			return null;
		}

		/// <summary>
		/// Walks from field to table to DataSourceManager; any missing link leaves m null, which is
		/// passed on as it is.
		/// </summary>
		private System.Globalization.CultureInfo XGetCulture()
		{
			DataSourceManager m = null;
			if (this._field != null)
			{
				IJanusTable t = ((IJanusField) this._field).Table;
				if (t != null)
				{
					m = t.DataSourceManager;
				}
			}
			return DataUtility.GetCulture(m);
		}

		protected JanusValueItemBase BaseGet(string text)
		{
			System.Globalization.CultureInfo culture = this.XGetCulture();
			foreach (IJanusValueItem item in this._list)
			{
				if (DataUtility.Compare(culture, item.Text, text, null, true, false) == 0)
				{
					return (JanusValueItemBase) item;
				}
			}
			return null;
		}

		protected int BaseIndexOf(JanusValueItemBase item)
		{
			if (item == null)
			{
				return -1;
			}
			return this._list.IndexOf(item);
		}

		/// <summary>
		/// Always scans the list, since the Hashtable records items and not positions.
		/// </summary>
		protected int BaseIndexOf(object value)
		{
			System.Globalization.CultureInfo culture = this.XGetCulture();
			for (int i = 0; i < this._list.Count; i++)
			{
				IJanusValueItem item = (IJanusValueItem) this._list[i];
				if (DataUtility.Compare(culture, item.Value, value, null, true, true) == 0)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Items owned by another collection or by none are ignored. The list entry goes first,
		/// then the lookup entry, then the owner link, after which the item can be added again.
		/// </summary>
		protected void BaseRemove(JanusValueItemBase item)
		{
			if (item.XGetOwner() == this)
			{
				this._list.Remove(item);
				this.XOnValueChanging(((IJanusValueItem)item).Value, item);
				item.XSetOwner(null);
			}
		}

		protected void BaseRemoveAt(int index)
		{
			this.BaseRemove(this.BaseGet(index));
		}

		/// <summary>
		/// Owners are cleared before the lists are emptied, so the detached items can be added to
		/// another collection.
		/// </summary>
		protected void BaseClear()
		{
			foreach (JanusValueItemBase item in this._list)
			{
				item.XSetOwner(null);
			}
			this._list.Clear();
			this._dict.Clear();
		}

		/// <summary>
		/// Replaces the contents with one item per element of list. Member names are matched
		/// ignoring case, and an empty name leaves that part unmapped. Without a text member the
		/// element's ToString is the text, and without a value member the element itself is the
		/// value; elements whose mapped value is null are skipped.
		/// </summary>
		protected void BasePopulateValueList(IEnumerable list, string valueMember, string textMember, string imageMember, Color imageMaskColor, Size imageSize)
		{
			this.BaseClear();
			PropertyDescriptor propV = null;
			PropertyDescriptor propT = null;
			PropertyDescriptor propI = null;
			bool init = false;
			PropertyDescriptorCollection propColl;
			string text;
			Image image;
			byte[] b;
			MemoryStream stream;
			Bitmap bmp;
			object value;
			foreach (object item in list)
			{
				if (!init)
				{				
					propColl = TypeDescriptor.GetProperties(item);
					if (valueMember.Length > 0)
					{
						propV = propColl.Find(valueMember, true);
					}
					if (textMember.Length > 0)
					{
						propT = propColl.Find(textMember, true);
					}
					if (imageMember.Length > 0)
					{
						propI = propColl.Find(imageMember, true);
					}
				}
				text = "";
				if (propT != null)
				{
					// Concatenating with "" turns a null property value into an empty string.
					text = "" + propT.GetValue(item);
				}
				else
				{
					text = item.ToString();
				}
				if (propI != null)
				{
					object o = propI.GetValue(item);
					if (!DataUtility.IsNull(o))
					{
						// Image.FromStream needs its stream for the image's lifetime, so the
						// decoded image is copied into a new Bitmap and the stream is closed;
						// bytes that fail to decode give no image.
						if (propI.PropertyType == typeof(byte[]))
						{
							b = (byte[]) o;
							stream = new MemoryStream(b, 0, b.Length, true, true);
							stream.Position = 0;
							try
							{
								using (Image loaded = Image.FromStream(stream))
								{
									image = new Bitmap(loaded);
								}
							}
							catch
							{
								image = null;
							}
							stream.Close();
							stream = null;
						}
						else
						{
							// A value that is not an Image makes the cast throw, and the item then
							// gets no image.
							try
							{
								image = (Image) o;
							}
							catch
							{
								image = null;
							}
						}
					}
					else
					{
						image = null;
					}
				}
				else
				{
					image = null;
				}
				if (image != null)
				{
					// With imageSize 16x16 every image is redrawn at 16x16; with only a mask color
					// a same-size copy is made, so MakeTransparent does not alter the source
					// image.
					if (!imageSize.IsEmpty || !imageMaskColor.IsEmpty)
					{
						if (!imageSize.IsEmpty)
						{
							bmp = new Bitmap(image, imageSize);
						}
						else
						{
							bmp = new Bitmap(image);
						}
						if (!imageMaskColor.IsEmpty)
						{
							bmp.MakeTransparent(imageMaskColor);
						}
						// Only the bitmap decoded here from bytes belongs to this method and is
						// disposed; an Image taken from the data element stays with that element.
						if (propI.PropertyType == typeof(byte[]))
						{
							image.Dispose();
						}
						image = bmp;
					}
				}
				if (propV != null)
				{
					value = null;
					value = propV.GetValue(item);
					if (value != null)
					{
						this.BaseAdd(value, text, image);
					}
				}
				else
				{
					this.BaseAdd(item, text, image);
				}
			}
		}

		protected bool BaseReplaceValues
		{
			get 
			{
				return this._replaceValues;
			}
			set 
			{					
				this._replaceValues = value;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this._list.GetEnumerator();
		}

		void ICollection.CopyTo(Array array, int index)
		{
			this._list.CopyTo(array, index);
		}

		bool ICollection.IsSynchronized 
		{
			get 
			{
				return this._list.IsSynchronized;
			}
		}

		object ICollection.SyncRoot 
		{
			get 
			{
				return this._list.SyncRoot;
			}
		}

		int IList.Add(object item)
		{
			return this.BaseAdd((JanusValueItemBase) item);
		}

		void IList.Clear()
		{
			this.BaseClear();
		}

		/// <summary>
		/// Tests whether this exact item is in the list; IJanusValueItemCollection.Contains tests
		/// by value instead.
		/// </summary>
		bool IList.Contains(object item)
		{
			return this._list.Contains(item);
		}

		int IList.IndexOf(object item)
		{
			return this._list.IndexOf(item);
		}

		/// <summary>
		/// Inserting works only through the typed IJanusValueItemCollection.Insert; this untyped
		/// route and the indexer setter throw.
		/// </summary>
		void IList.Insert(int index, object item)
		{
			throw new NotSupportedException();
		}

		bool IList.IsFixedSize 
		{
			get 
			{
				return false;
			}
		}

		bool IList.IsReadOnly 
		{
			get 
			{
				return false;
			}
		}

		void IList.Remove(object item)
		{
			this.BaseRemove((JanusValueItemBase) item);
		}

		object IList.this[int index]
		{
			get 
			{
				return this._list[index];
			}
			set 
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Reorders the list by text in place; the Hashtable maps values to items rather than
		/// positions, so it stays valid, but indexes taken before the sort do not.
		/// </summary>
		protected void BaseSort()
		{					
			this._list.Sort(new ValueItemTextComparer(this.XGetCulture(), false));				
		}

		internal void XSortDescending () {
			this._list.Sort(new ValueItemTextComparer(this.XGetCulture(), true));
		}
		
		IJanusValueItem IJanusValueItemCollection.this[int index]
		{
			get {
				return this.BaseGet(index);
			}
		}

		IJanusValueItem IJanusValueItemCollection.this[object value]
		{
			get {
				return this.BaseGet(value);
			}
		}

		int IJanusValueItemCollection.Count
		{
			get
			{
				return this.Count;
			}
		}

		void IJanusValueItemCollection.Sort()
		{
			this.BaseSort();
		}

		void IJanusValueItemCollection.Clear()
		{
			this.BaseClear();
		}

		IJanusValueItem IJanusValueItemCollection.Add(object value, string text)
		{
			return this.BaseAdd(value, text);
		}

		IJanusValueItem IJanusValueItemCollection.Add(object value, string text, int imageIndex)
		{
			return this.BaseAdd(value, text, imageIndex);
		}

		IJanusValueItem IJanusValueItemCollection.Add(object value, string text, Image image)
		{
			return this.BaseAdd(value, text, image);
		}

		void IJanusValueItemCollection.Remove(IJanusValueItem item)
		{
			this.BaseRemove((JanusValueItemBase) item);
		}

		void IJanusValueItemCollection.RemoveAt(int index)
		{
			this.BaseRemoveAt(index);
		}

		bool IJanusValueItemCollection.Contains(object value)
		{
			return this.BaseContains(value);
		}

		bool IJanusValueItemCollection.ReplaceValues 
		{
			get 
			{
				return this.BaseReplaceValues;
			}
			set 
			{					
				this.BaseReplaceValues = value;
			}
		}

		bool ILookUpTable.ReplaceValues 
		{
			get 
			{
				return this.BaseReplaceValues;
			}
		}

        IJanusValueItem ILookUpTable.GetItemFromValue(object value)
		{
			return this.BaseGet(value);
		}

		/// <summary>
		/// Unlike BaseGet(string), this uses string.Compare ignoring case under the current
		/// culture, not the field's culture; the first match in list order wins, and null is
		/// returned when none matches.
		/// </summary>
		IJanusValueItem ILookUpTable.GetItemFromText(string text)
		{
			foreach (IJanusValueItem item in this)
			{
				if (string.Compare(text, item.Text, true) == 0)
				{
					return item;
				}
			}
			return null;
		}

		int IJanusValueItemCollection.Add(IJanusValueItem item)
		{
			return this.BaseAdd((JanusValueItemBase) item);
		}

		void IJanusValueItemCollection.Insert(int index, IJanusValueItem item)
		{
			this.BaseInsert(index, (JanusValueItemBase) item);
		}	
	}
}
