using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Janus.Windows.Common.Layouts;
using Janus.Windows.EditControls.Design;
using Janus.Windows.UI;
using Janus.Windows.UI.Design;
using SD = System.Drawing;

namespace Janus.Windows.EditControls
{
	/// <summary>
	/// Defines an item used to display values in a <see cref="UIComboBox"/> control.
	/// </summary>
	[TypeConverter(typeof(ComboBoxItemConverter))]
	public class UIComboBoxItem : IJanusXmlLayoutsSupport
	{
		#region Private Member Variables

		private UIComboBoxItemCollection comboBoxItemCollection;

        /// <summary>
        /// index mirrors the item's position in the list and is kept in step by UpdateIndexes;
        /// innerListIndex keeps the position the item had before sorting, so RestoreOrder can put
        /// the items back. -1 means the item has no position.
        /// </summary>
        internal int innerListIndex = -1, index = -1;
		private int indentLevel = 0;
		private UIFormatStyle _formatStyle = null;
		
		private object dataRow = null;
		private object itemValue = null;        
        
		private string itemText = null;
		private int imageIndex = -1;
		private string imageKey = "";
		private Image image = null;
		private AccessibleObject _accessibilityObject = null;

        internal bool isSorted = false;

        internal FontFamily fFamily = null;
        internal FontStyle fStyle;
        internal bool isHtmlTextParsed = false;
        // Set on the separator lines of a font list, which are drawn as a line and never selected.
        internal bool IsSeparator = false;
        // Set once fStyle holds a style the item's font family has.
        internal bool StyleAvailable = false;

		#endregion

		#region JanusXmlLayoutSupport implementation
		
		string IJanusXmlLayoutsSupport.Identifier
		{
			// The item's value text identifies the item in a layout, so items with no value have
			// no identifier.
			get	{ return DrawingHelper.IsDBNull(itemValue) ? null : itemValue.ToString(); }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get	{ return false; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}

		/// <summary>
		/// Value is always stored as a string. When TextType names a type, the string is converted
		/// back to that type. If the conversion fails, or the type cannot be resolved, the value
		/// stays a string instead of failing the load.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
		    image = (Image) JanusLayoutReader.GetPropertyValue(info, PropertyNames.Image, typeof (Image), null);
		    imageIndex = (int) JanusLayoutReader.GetPropertyValue(info, PropertyNames.ImageIndex, typeof (int), -1);
		    itemText = (string) JanusLayoutReader.GetPropertyValue(info, PropertyNames.Text, typeof (string), string.Empty);
		    string typeName = (string) JanusLayoutReader.GetPropertyValue(info, PropertyNames.TextType, typeof (string), "");
		    indentLevel = (int) JanusLayoutReader.GetPropertyValue(info, PropertyNames.IndentLevel, typeof (int), 0);

		    // Without a type name the value is a plain string, so there is nothing to convert.
		    if (typeName.Length == 0)
		    {
		        itemValue = JanusLayoutReader.GetPropertyValue(info, PropertyNames.Value, typeof (string), null);
		        return;
		    }
		    itemValue = JanusLayoutReader.GetPropertyValue(info, PropertyNames.Value, typeof(string), null);
		    try
		    {
		        itemValue = PropertyValue.ConvertValue((string) itemValue, Type.GetType(typeName));
		    }
		    catch
		    {}
		}

		/// <summary>
		/// Only values that differ from their defaults are written, which keeps layouts small.
		/// Deserialize supplies the same defaults for anything missing.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			if (image != null)
				info.AddValue(PropertyNames.Image, image);

			if (imageIndex != -1)
				info.AddValue(PropertyNames.ImageIndex, imageIndex);

            if (indentLevel != 0)
                info.AddValue(PropertyNames.IndentLevel, indentLevel);

			if (itemText != string.Empty)
				info.AddValue(PropertyNames.Text, itemText);

			if (itemValue != null)
			{
                // Strings need no type name. Any other value records its full type name so
                // Deserialize can convert the stored text back. For example, an int 5 is written
                // with TextType "System.Int32".
                if (!(itemValue is string))
                    info.AddValue(PropertyNames.TextType, itemValue.GetType().FullName);
				info.AddValue(PropertyNames.Value, itemValue);
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new instance of the UIComboBoxItem class.
		/// </summary>
		/// <param name="value">A value or data row object associated to this item.</param>
		public UIComboBoxItem(object value) : this(value, -1)
		{
		}

		/// <summary>
		/// Creates a new instance of the UIComboBoxItem class.
		/// </summary>
		public UIComboBoxItem()
		{
		}

		/// <summary>
		/// Creates a new instance of the UIComboBoxItem class.
		/// </summary>
		/// <param name="text">The text associated with a value in this UIComboBoxItem.</param>
		public UIComboBoxItem(string text)
		{
			this.itemText = text;
		}

		/// <summary>
		/// Creates a new instance of the UIComboBoxItem class.
		/// </summary>
		/// <param name="text">The text associated with a value in this UIComboBoxItem.</param>
		/// <param name="value">A value or data row object associated to this item.</param>
		public UIComboBoxItem(string text, object value)
		{
			this.itemText = text;
			dataRow = value;
		}

		/// <summary>
		/// Creates a new instance of the UIComboBoxItem class.
		/// </summary>
		/// <param name="text">The text associated with a value in this UIComboBoxItem.</param>
		/// <param name="value">A value or data row object associated to this item.</param>
		/// <param name="imageIndex">Represents the image list index value of the image displayed by the item.</param>
		public UIComboBoxItem(string text, object value, int imageIndex)
		{
			itemText = text;
			dataRow = value;
			this.imageIndex = imageIndex;
		}

		/// <summary>
		/// Creates a new instance of the UIComboBoxItem class.
		/// </summary>
		/// <param name="value">A value or data row object associated to this item.</param>
		/// <param name="imageIndex">Represents the image list index value of the image displayed by the item.</param>
		public UIComboBoxItem(object value, int imageIndex)
		{
			dataRow = value;
			this.imageIndex = imageIndex;
		}
		
		#endregion

        #region Properties

        internal UIComboBoxItemCollection GetItemCollection()
        {
            return comboBoxItemCollection;
        }

        internal void SetItemCollection(UIComboBoxItemCollection collection)
        {
            if (collection != comboBoxItemCollection)
            {
                comboBoxItemCollection = collection;
            }
        }

		[
		DefaultValue(0),
		Description("Indicates the indent level of the item.")
        ]
		public int IndentLevel
		{
			get { return indentLevel; }
            set
            {
                if (indentLevel != value)
                {
                    indentLevel = value;
                    ParentRefresh();
                }
            }
		}

        [
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Description("Represents the format style used to draw the item"),
		]
		public UIFormatStyle FormatStyle
		{
			get
			{
				if (_formatStyle == null)
				{
					_formatStyle = new UIFormatStyle();
				}
				return _formatStyle;
			}
			
		}

		[DefaultValue(null)]
		[Browsable(false)]
		public object DataRow
		{
			get 
			{
                // When a UIComboBox is bound (UseCustomBindings is false), the row comes from the
                // combo box and the stored field is ignored. The stored field is only used for
                // unbound items or items not yet in a collection.
                if (comboBoxItemCollection != null && comboBoxItemCollection.owner != null && ! comboBoxItemCollection.owner.UseCustomBindings && comboBoxItemCollection.owner is UIComboBox)
                {
                    UIComboBox comboBox = comboBoxItemCollection.owner as UIComboBox;
                    return comboBox.GetItemData(this);
                }
                return dataRow; 
            }
			set
			{
				if (dataRow != value)
				{
					dataRow = value;
				}
			}
		}
		
		/// <summary>
		/// The value associated to this UIComboBoxItem.
		/// </summary>
		[DefaultValue(null)]
		[Localizable(true)]
        [Editor(typeof(ObjectTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("The value associated to this UIComboBoxItem.")]
		public object Value
		{
			// An explicit value always wins. Otherwise the value comes from the data row: the
			// property named by ValueMember, else the row object itself.
			get
            {
                if (itemValue == null && DataRow != null)
                {
                    if (this.GetComboBox() != null && this.GetComboBox() is UIComboBox)
                    {
                        UIComboBox comboBox = (UIComboBox)this.GetComboBox();
                        if (comboBox.ValueMember.Length > 0)
                        {
                            // If the ValueMember property cannot be read, the exception is
                            // swallowed and the whole data row is returned as the value.
                            try
                            {
                                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(DataRow);
                                PropertyDescriptor property = properties.Find(comboBox.ValueMember, true);
                                if (property != null)
                                {
                                    return property.GetValue(DataRow);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    return DataRow;
                }
                else
                {
                    return itemValue;
                }
            }
			set 
			{ 
				// Once the item belongs to a collection, a null value is rejected, because lookups
				// by value depend on it. A detached item may hold null.
				if ( comboBoxItemCollection != null && value == null )
					throw new ArgumentNullException();
				
				// Values on a bound combo box come from the data source, so they cannot be set
				// directly.
				if (this.GetComboBox() != null && ! this.GetComboBox().UseCustomBindings)
                    throw new InvalidOperationException("ComboBox does not support custom bindings. You should enable UseCustomBindings prior this operation.");

				if (value != itemValue)
				{
					itemValue = value;
					ParentRefresh();
				}
			}
		}

		/// <summary>
		/// The text associated with a value in this UIComboBoxItem.
		/// </summary>
		[Localizable(true)]
		[Description("The text associated with a value in this UIComboBoxItem.")]
		[DefaultValue(null)]
		public string Text
		{
			get
			{
				// Text is resolved in the same order as Value: explicit text, then DisplayMember,
				// then the row's ToString(). It never returns null: a null
				// display value, or no row at all, yields "".
				if (itemText == null)
                {
                    if (DataRow != null)
                    {
                        if (this.GetComboBox() != null && this.GetComboBox() is UIComboBox)
                        {
                            UIComboBox comboBox = (UIComboBox)this.GetComboBox();
                            if (comboBox.DisplayMember.Length > 0)
                            {
                                try
                                {
                                    PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(DataRow);
                                    PropertyDescriptor property = properties.Find(comboBox.DisplayMember, true);
                                    if (property != null)
                                    {
                                        object val = property.GetValue(DataRow);
                                        if (val != null)
                                        {
                                            return val.ToString();
                                        }
                                        else
                                        {
                                            return "";
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        // Concatenating with "" turns the row into its ToString() text.
                        return "" + DataRow;
                    }
                    return "";
                }
                else
                {
                    return itemText;
                }
			}
			set
			{
				if (this.GetComboBox() != null && ! this.GetComboBox().UseCustomBindings)
                    throw new InvalidOperationException("ComboBox does not support custom bindings. You should enable UseCustomBindings prior this operation.");

				if (value != itemText)
				{
					itemText = value;
					ParentRefresh();
				}
			}
		}

		[DefaultValue(-1)]
        [Description("Represents the image list index value of the image displayed by the item.")]
        [Localizable(true)]
		public int ImageIndex
		{
			get { return imageIndex; }
			set
			{
				if (value != imageIndex)
				{
					imageIndex = value;
					ParentRefresh();
				}
			}
		}

		/// <summary>
		/// The key in the image list of the image displayed by the item; used when ImageIndex is not set.
		/// </summary>
		[DefaultValue("")]
		[Description("Represents the image list key of the image displayed by the item.")]
		[Localizable(true)]
		public string ImageKey
		{
			get { return imageKey; }
			set
			{
				if (value == null)
					value = "";
				if (value != imageKey)
				{
					imageKey = value;
					ParentRefresh();
				}
			}
		}

		/// <summary>
		/// An explicit Image takes precedence over ImageIndex, and ImageIndex over ImageKey. An index
		/// outside the image list gives null rather than throwing.
		/// </summary>
		internal Image GetImage(ImageList imageList)
		{
			if (image != null)
				return image;
			
			if (imageList != null && imageIndex < 0 && imageKey.Length > 0)
				return imageList.Images.ContainsKey(imageKey) ? imageList.Images[imageKey] : null;

			if (imageList != null)
                if (imageIndex >= 0 && imageIndex < imageList.Images.Count)
                    try
                    {
                        return imageList.Images[imageIndex];
                    }
                    catch
                    {
                        return null;
                    }
				else
                    return null;
            return null;
		}

        /// <summary>
        /// Returns -1 whenever an explicit Image is set or the index is out of range. Callers then
        /// use GetImage instead of drawing from the list.
        /// </summary>
        internal int GetImageIndex(ImageList imageList)
        {
            if (image == null && imageList != null)
                if (imageIndex >= 0 && imageIndex < imageList.Images.Count)
                    return imageIndex;
            return -1;
        }

		[Description("The image that is displayed on the UICommand.")]
		[DefaultValue(null)]
		[Localizable(true)]
		[Editor(typeof(ImageEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Image Image
		{
			get { return image; }
			set
			{
				if (value != image)
				{
					image = value;
					ParentRefresh();
				}
			}
		}

		internal AccessibleObject GetAccessibilityObject()
		{
			if (_accessibilityObject == null)
				_accessibilityObject = new ComboBoxItemAccessibleObject(this);
			return _accessibilityObject;
		}

        /// <summary>
        /// Only repaints the owning control; does nothing while the item is detached.
        /// </summary>
        internal void ParentRefresh()
        {
            UIComboBase comboBox = GetComboBox();
            if (comboBox != null)
                comboBox.Invalidate();
        }

		internal UIComboBase GetComboBox()
		{
			if (comboBoxItemCollection == null)
				return null;

			return comboBoxItemCollection.owner;
		}

        #endregion
    }

	#region Internal Classes

	internal class ItemTextComparer : IComparer
	{
		internal ItemTextComparer()
		{
		}

		 #region IComparer Members

		/// <summary>
		/// Orders items by their resolved Text with culture-sensitive CompareTo. Anything other
		/// than a UIComboBoxItem throws.
		/// </summary>
		public int Compare(object x, object y)
		{
			if (!(x is UIComboBoxItem) || ! (y is UIComboBoxItem))
				throw new InvalidOperationException();

			string xText = ((UIComboBoxItem)x).Text;
			string yText = ((UIComboBoxItem)y).Text;

			return xText.CompareTo(yText) ;
		}

		#endregion
	}

	/// <summary>
	/// Orders items by the position recorded before sorting; RestoreOrder uses it to undo Sort.
	/// </summary>
	internal class ItemIndexComparer : IComparer
	{
		 internal ItemIndexComparer()
		{
		}
	
		#region IComparer Members

		public int Compare(object x, object y)
		{
			if (!(x is UIComboBoxItem) || ! (y is UIComboBoxItem))
				throw new InvalidOperationException();
			
			int xIndex = ((UIComboBoxItem)x).innerListIndex;
			int yIndex = ((UIComboBoxItem)y).innerListIndex;

			return xIndex.CompareTo( yIndex );
		}

		#endregion
	}

	/// <summary>
	/// Accessible object for a combo box item.
	/// </summary>
	internal class ComboBoxItemAccessibleObject : AccessibleObject
	{
		private UIComboBoxItem _item = null;

		public ComboBoxItemAccessibleObject(UIComboBoxItem item)
		{
			_item = item;
		}

		public override AccessibleRole Role
		{
			get
			{
				return AccessibleRole.ListItem;
			}
		}

		public override string Name
		{
			get
			{
                return _item.Text;
            }
		}

		public override AccessibleStates State
		{
			get
			{
                // If the item is the selected one, the base state is replaced by Selected, not
                // combined with it. The list is reported as Invisible whenever the drop-down is
                // closed.
                AccessibleStates state = base.State;

                if (_item.GetItemCollection() != null)
                {
                    if (_item.GetItemCollection().owner is UIComboBox && ((UIComboBox)_item.GetItemCollection().owner).SelectedItem == _item)
                    {
                        state = AccessibleStates.Selected;
                    }
                    if (! _item.GetItemCollection().owner.DroppedDown)
                    {
                        state |= AccessibleStates.Invisible;
                    }
                }
                return state;
			}
		}
	}

	#endregion
   
    /// <summary>
	/// A collection of UIComboBoxItem objects.
	/// </summary>
	public class UIComboBoxItemCollection : CollectionBase, IJanusXmlLayoutsSupport, ITypedList
	{
        #region ITypedList Members

        /// <summary>
        /// Only the top-level list exposes properties, namely those of UIComboBoxItem. Requests for
        /// nested lists get null.
        /// </summary>
        System.ComponentModel.PropertyDescriptorCollection ITypedList.GetItemProperties(System.ComponentModel.PropertyDescriptor[] properties)
        {
            if (properties == null) 
                return TypeDescriptor.GetProperties(typeof(UIComboBoxItem));
            return null;
        }
	
        string ITypedList.GetListName(System.ComponentModel.PropertyDescriptor[] properties)
        {
            if (properties == null)
                return "UIComboBoxItemCollection";
            return string.Empty;
        }
        #endregion

        #region Private member variables

        internal UIComboBase owner = null;
        internal bool isSorted = false;

	    #endregion

        #region IJanusXmlLayoutsSupport implementation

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
	        get { return PropertyNames.Item; }
	    }

	    /// <summary>
	    /// Items are read as Item0, Item1, and so on, until the first missing number. A gap in the
	    /// numbering ends the load there. Items are added to InnerList directly, so the
	    /// custom-binding check and sorting are bypassed.
	    /// </summary>
	    void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
	    {
	        int count = 0;
	        UIComboBoxItem cbi = (UIComboBoxItem) JanusLayoutReader.GetPropertyValue(info, PropertyNames.Item + count, typeof (UIComboBoxItem), null);
	        while (cbi != null)
	        {
	            InnerList.Add(cbi);
	            cbi.SetItemCollection(this);
	            count++;
	            cbi = (UIComboBoxItem) JanusLayoutReader.GetPropertyValue(info, PropertyNames.Item + count, typeof (UIComboBoxItem), null);
	        }
		}

	    /// <summary>
	    /// The numbering written here must stay consecutive from 0, because Deserialize stops at
	    /// the first gap.
	    /// </summary>
	    void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
	    {
	        int count = 0;
	        foreach (UIComboBoxItem cbi in this)
	        {
	            info.AddValue(PropertyNames.Item + count, cbi);
	            count++;
	        }
		}
		#endregion

        #region Constructors
        
        internal UIComboBoxItemCollection(UIComboBase comboBox)
		{
            owner = comboBox;
		}

        #endregion

        #region Public Methods

        #region Add

        public void Add(UIComboBoxItem item)
		{
			if (!owner.UseCustomBindings)
				throw new InvalidOperationException("ComboBox does not support custom bindings. You should enable UseCustomBindings prior this operation.");

			if (item == null)
				throw new ArgumentNullException("item", "The UIComboBoxItem cannot be a null reference.");

			// An item can belong to only one collection. Its back reference is set only after it
			// has been inserted.
			if (item.GetItemCollection() != null)
                throw new InvalidOperationException("The UIComboBoxItem is already part of a collection. An item cannot be part of more than one collection. Clear the item from its current collection before adding it to another.");

			// In a sorted collection the item goes to its text position found by binary search,
			// and every index after it shifts, so all indexes are renumbered.
			if (isSorted)
			{
				ItemTextComparer comp = new ItemTextComparer();
				item.innerListIndex = List.Count;
				int index = GetInsertIndex(item, 0, List.Count - 1, comp, 0);
				List.Insert(index, item);

				UpdateIndexes();
			}
			else
			{
                // Appending at the end needs no renumbering; the new index is simply the old
                // count.
                item.index = List.Count;

				List.Add(item);
			}
			
			item.SetItemCollection(this); 
		}

        public void Insert(int index, UIComboBoxItem item)
        {
            if (isSorted)
            {
                ItemTextComparer comp = new ItemTextComparer();
                item.innerListIndex = index;
                int i = GetInsertIndex(item, 0, List.Count - 1, comp, 0);
                List.Insert(i, item);
            }
            else
            {
                item.index = index;
                List.Insert(index, item);
            }
    
            item.SetItemCollection(this);
            UpdateIndexes();
        }

        /// <summary>
        /// Adds an range of UIComboBoxItem objects to the collection.
        /// </summary>
        /// <param name="items">An array of UIComboBoxItem objects.</param>
        public void AddRange(UIComboBoxItem[] items)
        {
            foreach (UIComboBoxItem item in items)
            {
                this.Add(item);
            }
        }

		/// <summary>
		/// Adds a new UIComboBoxItem to the collection.
		/// </summary>
		/// <param name="value">A value or data row object associated to this item.</param>
		/// <returns>The added UIComboBoxItem.</returns>
        public UIComboBoxItem Add(object value)
        {
            UIComboBoxItem item = new UIComboBoxItem(value);
            Add(item);
            return item;
        }

        /// <summary>
        /// Binary search over the already sorted list for the place where the item's text fits. An
        /// equal text returns the position of that match, so the new item lands before it. Example:
        /// texts A, C, E with D inserted: middle 1 (C) is smaller, so the search goes right; middle
        /// 2 (E) is larger, so it goes left; left 2 &gt; right 1, so it returns 2. The middle
        /// argument is always recomputed, so its value on entry does not matter.
        /// </summary>
        private int GetInsertIndex(UIComboBoxItem item, int left, int right, ItemTextComparer comp, int middle)
        {
            if (left > right)
                return left;

            middle = (right + left) / 2;
            UIComboBoxItem midItem = (UIComboBoxItem)List[middle];

            int result = comp.Compare(midItem, item);
            if (result == 0)
            {
                return middle;
            }
            else
            {
                if (result > 0)
                {
                    return GetInsertIndex(item, left, middle - 1, comp, middle);
                }
                else
                {
                    return GetInsertIndex(item, middle + 1, right, comp, middle);
                }
            }
        }

        /// <summary>
        /// Adds a new UIComboBoxItem to a collection with the specified text associated with a value.
        /// </summary>
        /// <param name="text">The text associated with a value in this UIComboBoxItem.</param>
        /// <param name="value">A value or data row object associated to this item.</param>
        /// <returns>The added UIComboBoxItem.</returns>
        public UIComboBoxItem Add(string text, object value)
        {
            UIComboBoxItem item = new UIComboBoxItem(text, value);
            Add(item);
            return item;
        }

        /// <summary>
        /// Same placement as Add, without the custom-binding and ownership checks, for the
        /// control's own loading of items.
        /// </summary>
        internal void internalAdd(UIComboBoxItem item)
        {
            if (isSorted)
            {
                ItemTextComparer comp = new ItemTextComparer();
                item.innerListIndex = List.Count;
                int index = GetInsertIndex(item, 0, List.Count - 1, comp, 0);
                List.Insert(index, item);

                UpdateIndexes();
            }
            else
            {
                item.index = List.Count;

                List.Add(item);
            }

            item.SetItemCollection(this);
        }

        internal void internalInsert(int i, UIComboBoxItem item)
        {
            // An index at or past the end is treated as an append.
            if (i >= List.Count)
            {
                internalAdd(item);
                return;
            }

            if (isSorted)
            {
                ItemTextComparer comp = new ItemTextComparer();
                item.innerListIndex = i;
                int index = GetInsertIndex(item, 0, List.Count - 1, comp, 0);
                List.Insert(index, item);
            }
            else
            {
                item.index = i;
                List.Insert(i, item);
            }

            item.SetItemCollection(this);
            UpdateIndexes();
        }

        #endregion

        #region Indexer

        /// <summary>
		/// Gets the particular item associated with a zero-based index.
		/// </summary>
		/// <param name="index">Zero-based index within the collection.</param>
		/// <returns>An UIComboBoxItem.</returns>
        public UIComboBoxItem this[int index]
		{ 
			// Throws for an index out of range; GetItemAt returns null instead.
			get
			{
                return (UIComboBoxItem) List[index];
			}
		}

        internal UIComboBoxItem GetItemAt(int index)
		{
            if (index >=0 && index < this.Count)
				return (UIComboBoxItem)List[index];
			else
				return null;
		}

        /// <summary>
		/// Gets the first item with the specified value.
		/// </summary>
		/// <param name="value">An object that represents the value associated to the UIComboBoxItem.</param>
		/// <returns>The UIComboBoxItem with specified value, or null if there is no UIComboBoxItem with the specified value.</returns>
        public UIComboBoxItem this[object value]
		{
			get
			{
				// Linear search on the resolved Value, so items whose value comes from a data row
				// are matched too. The first match wins when values repeat.
				foreach (UIComboBoxItem item in InnerList)
                    if (DrawingUtilities.CompareValues(value, item.Value, null, true) == 0)
						return item;
				return null;
			}
		}

        /// <summary>
		/// Determines whether the specified object is contained within the collection.
		/// </summary>
		/// <param name="value">The object to find within the collection. The value can be null.</param>
		/// <returns>true if the object corresponding to this item belongs to the collection; otherwise, false.</returns>
		public bool Contains(object value)
		{
            foreach (UIComboBoxItem item in InnerList)
                if (DrawingUtilities.CompareValues(value, item.Value, null, true) == 0)
                    return true;
			return false;
		}

        /// <summary>
        /// Expects every item's Value to be a Font. Any item that is not stops the whole search and
        /// returns null.
        /// </summary>
        internal UIComboBoxItem Get(FontFamily family)
        {
            try
            {
                foreach (UIComboBoxItem item in InnerList)
                {
                    FontFamily fontFamily = ((Font)item.Value).FontFamily;
                    if (DrawingUtilities.CompareValues(family, fontFamily, null, true) == 0)
                        return item;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

		/// <summary>
		/// Gets the first UIComboBoxItem in the collection whose text associated with value is equal to the specified text.
		/// </summary>
		/// <param name="text">The text associated with a value in the UIComboBoxItem to get.</param>
		/// <returns>The first UIComboBoxItem whose value is equal to the specified text, or null if the value is not found in any of the items.</returns>
		public UIComboBoxItem this [ string text] 
		{
			get 
			{
				// Text lookups ignore case and use the invariant culture. The first match wins.
				CultureInfo ic = CultureInfo.InvariantCulture;
                foreach (UIComboBoxItem item in InnerList)
                    if (string.Compare(item.Text, text, true, ic) == 0)
						return item;
                return null;
			}
		}

		/// <summary>
		/// Determines whether the specified text is contained within the collection.
		/// </summary>
		/// <param name="text">The text to find within the collection.</param>
		/// <returns>true if the text belongs to the collection; otherwise, false.</returns>
		public bool Contains(string text)
		{
			CultureInfo ic = CultureInfo.InvariantCulture;
            foreach (UIComboBoxItem item in InnerList)
                if (string.Compare(item.Text, text, true, ic) == 0)
                    return true;
			return false;
		}

		#endregion

		#region IndexOf

		public int IndexOf( UIComboBoxItem item)
		{
			if (item == null)
				return -1;

			return InnerList.IndexOf(item);
		}

		#endregion

		#region Sort

		/// <summary>
		/// Undoes Sort by reordering on the positions recorded before sorting, then clears the
		/// sorted flag so later adds append again.
		/// </summary>
		// The item bound to the data list's row at the given position: by the position it had before sorting
		// when the list is sorted, else by its index.
		internal UIComboBoxItem GetItemAtPosition(int position, bool sorted)
		{
			foreach (UIComboBoxItem item in InnerList)
			{
				if ((sorted && isSorted ? item.innerListIndex : item.index) == position)
					return item;
			}
			return null;
		}

		internal void RestoreOrder()
		{
			if (isSorted)
			{
				isSorted = false;

				ItemIndexComparer comp = new ItemIndexComparer();
				InnerList.Sort(comp);

                UpdateIndexes();
			}
        }

        public void Sort()
        {
            // Original positions are recorded only on the first Sort. Sorting again must not
            // overwrite them with the already sorted order.
            if (!isSorted)
            {
                for (int i = 0; i < List.Count; i++)
                {
                    ((UIComboBoxItem)this.List[i]).innerListIndex = i;
                }
            }
            isSorted = true;
            ItemTextComparer comp = new ItemTextComparer();
            InnerList.Sort(comp);
            UpdateIndexes();
        }
		#endregion

		#region Remove

        /// <summary>
        /// Goes through InnerList, so CollectionBase's OnRemoveComplete hook does not run and the
        /// selection is not cleared here.
        /// </summary>
        public void Remove(UIComboBoxItem item)
        {
            if (!owner.UseCustomBindings)
                throw new InvalidOperationException("ComboBox does not support custom bindings. You should enable UseCustomBindings prior this operation.");

            item.index = -1;
            InnerList.Remove(item);
            item.SetItemCollection(null);

            UpdateIndexes();
        }

		/// <summary>
		/// internal use only
		/// </summary>
		/// <param name="item"></param>
		internal void internalRemove(UIComboBoxItem item)
		{
            item.index = -1;
			InnerList.Remove(item);
			item.SetItemCollection( null );

			UpdateIndexes();
		}

		/// <summary>
		/// Brings each item's index back in line with its list position after any change that
		/// shifts items.
		/// </summary>
		private void UpdateIndexes()
		{
			for (int i = 0; i < List.Count; i++)
			{
				((UIComboBoxItem)List[i]).index = i;
			}
		}

		/// <summary>
		/// The target index counts positions after the item has been removed. The index fields of
		/// other items are renumbered afterwards.
		/// </summary>
		internal void ChangeIndex(UIComboBoxItem item, int index)
		{
            internalRemove(item);
			item.index = index;
			InnerList.Insert(index, item);
			item.SetItemCollection( this );
			UpdateIndexes();
		}

		#endregion

		#region Clear

		/// <summary>
		/// Detaches every item before emptying the list. DataRow is cleared after detaching, so the
		/// setter writes the stored field rather than consulting the combo box.
		/// </summary>
		internal void Clear()
		{
			foreach (UIComboBoxItem item in List)
			{
                item.index = -1;
                item.SetItemCollection(null);
                item.DataRow = null;
			}
			InnerList.Clear();
		}
	
		#endregion
	
		#endregion
		
		#region Protected Methods

		/// <summary>
		/// Runs before CollectionBase empties the list, so every item is still reachable for
		/// detaching.
		/// </summary>
		protected override void OnClear()
		{
			if (!owner.UseCustomBindings)
				throw new InvalidOperationException("ComboBox does not support custom bindings. You should enable UseCustomBindings prior this operation.");

			foreach (UIComboBoxItem item in InnerList)
            {
                item.index = -1;
                item.SetItemCollection(null);
            }
        }

		/// <summary>
		/// Only called for removals through the CollectionBase List wrapper. If the removed item
		/// was selected, the selection is cleared so it does not point at a detached item.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			if (owner != null && owner is UIComboBox)
			{
				UIComboBox cb = owner as UIComboBox;
				if ( cb.SelectedItem == value)
				{
					cb.SelectedItem = null;
				}
			}
		}

		#endregion

        #region internal methods

        /// <summary>
        /// Returns the first item whose text starts with searchText, ignoring case. An empty search
        /// text matches the first item with non-null text.
        /// </summary>
        internal UIComboBoxItem Navigate(string searchText)
		{
			CultureInfo ic = CultureInfo.InvariantCulture;

			foreach ( UIComboBoxItem item in InnerList )
			{
				string itemText = item.Text;
				if ( itemText != null &&
					itemText.Length >= searchText.Length &&
					String.Compare(itemText, 0, searchText, 0, searchText.Length, true, ic) == 0 )
				{
					return item;
				}
			}
						
			return null;
		}

		/// <summary>
		/// Searches forward from the item after start, wrapping to 0, with the start item checked
		/// last. Example: Count 3, start 1 checks 2, 0, 1. A start of -1 scans once from 0 without
		/// wrapping.
		/// </summary>
		internal UIComboBoxItem Navigate(int start, string searchText)
		{
			int pos = start;

			CultureInfo ic = CultureInfo.InvariantCulture;

			do 
			{
				pos ++;
				if (pos >= Count) 
				{
					// Nothing was selected, so the whole list has been scanned once and there is
					// nothing to wrap back to.
					if (start == -1) 
					{
						return null;
					}
					pos = 0;
				}
				string itemText = this[pos].Text;
				if ( itemText != null &&
					itemText.Length >= searchText.Length &&
					String.Compare(itemText, 0, searchText, 0, searchText.Length, true, ic) == 0 )
				{
					return this[pos];
				}
			} while (pos != start);

			return null;
		}

		#endregion
	}
}
