using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.IO;

using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX {
	/// <summary>
	/// Summary description for GridEXValueListItemCollection.
	/// </summary>
	public class GridEXValueListItemCollection : CollectionBase, IJanusXmlLayoutsSupport, ITypedList {
        internal GridEXColumn column;

        string IJanusXmlLayoutsSupport.Identifier { get { return null; } }

        bool IJanusXmlLayoutsSupport.IsCollection { get { return true; } }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info) {
            this.replaceValues = (bool)
                JanusLayoutReader.GetPropertyValue(info, "ReplaceValues", typeof(bool), true);            

            int i = 0;

            GridEXValueListItem item = (GridEXValueListItem)JanusLayoutReader.GetPropertyValue(info, "Item" + i, typeof(GridEXValueListItem), null);
            
            while (item != null) {
                base.InnerList.Add(item);
                item.a(this);
                i++;
                item = (GridEXValueListItem)JanusLayoutReader.GetPropertyValue(info, "Item" + i, typeof(GridEXValueListItem), null);
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info) {
            if (!this.replaceValues)
                info.AddValue("ReplaceValues", this.replaceValues);

            int i = 0;
            foreach (GridEXValueListItem valueListItem in this) {
                info.AddValue("Item" + i, valueListItem);
                i++;
            }
        }

        private bool replaceValues = true;
        
        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="GridEXValueListItemCollection"/> class.
        /// </summary>
		public GridEXValueListItemCollection() {
		}

        internal GridEXValueListItemCollection(GridEXColumn column) {
            this.column = column;
        }

        internal GridEX OwnerGridEX { get { return this.column == null ? null : this.column.GridEX; } }

        /// <summary>
        /// Populates the value list for this column with the values of an IEnumerable object.
        /// </summary>
        /// <param name="list">Collection of items up to which the value list will be populated</param>
		public void PopulateValueList(IEnumerable list) {
            this.PopulateValueList(list, string.Empty, string.Empty);
		}

        /// <summary>
        /// Populates the value list for a column with the properties values of an IEnumerable.
        /// </summary>
        /// <param name="list">Collection of items up to which the value list will be populated</param>
        /// <param name="textMember">Specify the property name to be used to retreive the display text.</param>
        /// <remarks>PopulateValueList() retrieves relevant property values for each item in a specified 
        /// IEnumerable object to populate the value list.
        /// Use the textMember parameter to specify a property name supplied by the list.
        /// For example if you pass in an ArrayList as the value of the list parameter, first get a 
        /// PropertyDescriptorCollection from an item in the list, and then find the property name in that 
        /// collection.
        /// <br/>
        /// // Consider a search method that returns an ArrayList (searchResults) of Customer objects. The Customer 
        /// class has various properties, including CustomerName, PhoneNumber, and FaxNumber.
        /// To populate the value list of column 2 of a GridEX with the values of a Customers 
        /// (names of the customers in this example), you could use the following syntax:
        /// <code>
        ///     // Create the value list (c# code)
        ///     PropertyDescriptorCollection customerProperties = TypeDescriptor.GetProperties(searchResults[0]);
        ///     grdCustomer.RootTable.Columns[1].PopulateValueList(searchResults, 
        ///         customerProperties.Find("CustomerName", true));
        /// </code>
        /// </remarks>
        public void PopulateValueList(IEnumerable list, string textMember) {
            this.PopulateValueList(list, string.Empty, textMember);
		}

        /// <summary>
        /// Populates the value list for a column with the properties values of an IEnumerable.
        /// </summary>
        /// <param name="list">Collection of items up to which the value list will be populated</param>
        /// <param name="valueMember">Specify the property name to be used to retreive the corresponding value for the display text.</param>
        /// <param name="textMember">Specify the property name to be used to retreive the display text.</param>
        /// <remarks>PopulateValueList() retrieves relevant property values for each item in a specified 
        /// IEnumerable object to populate the value list.
        /// Use the textMember parameter to specify a property name supplied by the list.
        /// For example if you pass in an ArrayList as the value of the list parameter, first get a 
        /// PropertyDescriptorCollection from an item in the list, and then find the property name in that 
        /// collection.
        /// <br/>
        /// // Consider a search method that returns an ArrayList (searchResults) of Customer objects. The Customer 
        /// class has various properties, including CustomerName, PhoneNumber, and FaxNumber.
        /// To populate the value list of column 2 of a GridEX control with the values of a Customers  
        /// (the customer name will display as DisplayText and its ID will be associated with it),
        /// you could use the following syntax:
        /// <code>
        ///     // Create the value list (c# code)
        ///     PropertyDescriptorCollection customerProperties = TypeDescriptor.GetProperties(searchResults[0]);
        ///     grdCustomer.RootTable.Columns[1].PopulateValueList(searchResults, 
        ///         customerProperties.Find("CustomerID", true), customerProperties.Find("CustomerName", true));
        /// </code>
        /// </remarks>
        public void PopulateValueList(IEnumerable list, string valueMember, string textMember) {
            this.PopulateValueList(list, valueMember, textMember, string.Empty, Color.Empty, Size.Empty);
       }

        
        /// <summary>
        /// Populates the value list for a column with the properties values of an IEnumerable.
        /// </summary>
        /// <param name="list">Collection of items up to which the value list will be populated</param>
        /// <param name="valueMember">Specify the property name to be used to retreive the corresponding value for the display text.</param>
        /// <param name="textMember">Specify the property name to be used to retreive the display text.</param>
        /// <param name="imageMember">Specify the property name to be used to retreive the image.
        /// The image is usually retrieved from a DataBase where it is stored as a Blob.
        /// The provider converts it to a byte array. PopulateValueList automatically converts the 
        /// byte array back to the image.</param>
        /// <param name="imageMaskColor">Specify the color for transparency. Images retrieved from a data source 
        /// don't implement transparency.</param>
        /// <param name="imageSize">Specify the size of the image in the value list.</param>
        /// <remarks>PopulateValueList() retrieves relevant property values for each item in a specified 
        /// IEnumerable object to populate the value list.
        /// Use the textMember parameter to specify a property name supplied by the list.
        /// For example if you pass in an ArrayList as the value of the list parameter, first get a 
        /// PropertyDescriptorCollection from an item in the list, and then find the property name in that 
        /// collection.
        /// <br/>
        /// // Consider a search method that returns an ArrayList (searchResults) of Customer objects. The Customer 
        /// class has various properties, including CustomerName, PhoneNumber, and FaxNumber.
        /// To populate the value list of column 2 of a GridEX control with the values of a Customers  
        /// (the customer name will display as DisplayText and its ID will be associated with it),
        /// you could use the following syntax:
        /// <code>
        ///     // Create the value list (c# code)
        ///     PropertyDescriptorCollection customerProperties = TypeDescriptor.GetProperties(searchResults[0]);
        ///     grdCustomer.RootTable.Columns[1].PopulateValueList(searchResults,
        ///         customerProperties.Find("CustomerID", true), customerProperties.Find("CustomerName", true),
        ///         customerProperties.Find("CustomerImage", true), Color.White, new Size(32,32));
        /// </code>
        /// </remarks>
        public void PopulateValueList(IEnumerable list, string valueMember, string textMember, string imageMember, Color imageMaskColor, Size imageSize) {
            this.List.Clear();
            PropertyDescriptor valueProperty = null;
            PropertyDescriptor textProperty = null;
            PropertyDescriptor imageProperty = null;

            bool first = false;

            foreach (object value in list) {
                if (!first) {
                    PropertyDescriptorCollection propertyDescriptors = TypeDescriptor.GetProperties(value);
                    if (valueMember.Length > 0) valueProperty = propertyDescriptors.Find(valueMember, true);
                    if (textMember.Length > 0) textProperty = propertyDescriptors.Find(textMember, true);
                    if (imageMember.Length > 0) imageProperty = propertyDescriptors.Find(imageMember, true);
                }
                
                string text = "";
                if (textProperty != null) {
                    text = "" + textProperty.GetValue(value);
                } else {
                    text = value.ToString();
                }

                Image image;
                if (imageProperty != null) {
                    object o = imageProperty.GetValue(value);
                    if (!JNSBA.cas(o))
                    {
                        if (imageProperty.PropertyType == typeof(byte[]))                           
                        {
                            byte[] bytes = (byte[])o;

                            MemoryStream stream = new MemoryStream(bytes, 0, bytes.Length, true, true);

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
                            try
                            {
                                image = (Image)o;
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
                    
                } else {
                    image = null;
                }
                
                
                if (image != null && (!imageSize.IsEmpty || !imageMaskColor.IsEmpty)) {
                    // ReSize (if necessary)
                    Bitmap newImage;
                    if (imageSize != Size.Empty) {
                        newImage = new Bitmap(image, imageSize);
                    } else {
                        newImage = new Bitmap(image);
                    }

                    // Transparency
                    if (!imageMaskColor.IsEmpty) newImage.MakeTransparent(imageMaskColor);

                    if (imageProperty.PropertyType == typeof(byte[])) image.Dispose();
                    image = newImage;
                }

                if (valueProperty != null) {
                    object val = null;
                    val = valueProperty.GetValue(value);
                    if (val != null) {
                        this.AddItem(val, text, image);
                    }
                } else {
                    this.AddItem(value, text, image);
                }
            }

        }

		public void Add(GridEXValueListItem item)
		{
			if (item == null) {
				throw new ArgumentNullException("item");
			}
				
			if (item.a() != null) {
				throw new InvalidOperationException(JanusGridEX.GetString("GridEXItemList_ForOtherGridEX"));
			}

			if (item.Value == null) {
				throw new InvalidOperationException(JanusGridEX.GetString("GridEXItemList_NullValue"));
			}
				
			base.InnerList.Add(item);
			item.a(this);
		}

        public void AddRange(GridEXValueListItem[] items) {
            foreach (GridEXValueListItem item in items) {
                if (item == null) {
                    throw new ArgumentNullException("items");
                }
                if (item.a() != null) {
                    throw new InvalidOperationException(JanusGridEX.GetString("GridEXItemList_ForOtherGridEX"));
                }
                base.InnerList.Add(item);
                item.a(this);
            }
        }

        private void AddItem(object value, string text, Image image) {
            GridEXValueListItem item = new GridEXValueListItem(value, text, -1);
            item.Image = image;
            base.InnerList.Add(item);
            item.a(this);
        }

        public GridEXValueListItem this[int index] { get { return (GridEXValueListItem)this.InnerList[index]; } }

        public GridEXValueListItem this[object value] {
            get {
                bool ignoreCase = true;
                if (this.column != null) ignoreCase = this.column.CompareIgnoreCase;
                foreach (GridEXValueListItem item in this.InnerList) {
                    if (JNSBA.b(value, item.Value, null, ignoreCase) == 0)
                        return item;
                }
                return null;
            }
        }

        public GridEXValueListItem this[string text] {
            get {
                foreach (GridEXValueListItem item in this.InnerList) {
                    if (String.Compare(item.Text, text, true) == 0)
                        return item;
                }
                return null;
            }
        }

        public int IndexOf(GridEXValueListItem item) {
            if (item == null)
                return -1;
            return this.InnerList.IndexOf(item);
        }

        /// <summary>
        /// Sorts the value list beeing attached to the current column. 
        /// </summary>
        public void Sort() {
            JNSDH comparer = new JNSDH();
            this.InnerList.Sort(comparer);
        }

		public void Remove (GridEXValueListItem item)
		{
			base.InnerList.Remove(item);
			item.a(null);
		}

		protected override void OnClear ()
		{
			foreach (GridEXValueListItem item in this.InnerList) {
				item.a(null);
			}
		}

        internal GridEXValueListItem FindByTextPrefix(string text) {
            foreach (GridEXValueListItem item in this.InnerList) {
                string itemText = item.Text;
                if (itemText.Length < text.Length)
                    continue;
                if (String.Compare(itemText, 0, text, 0, text.Length, true) == 0) {
                    return item;
                }
            }
            return null;
        }

        internal GridEXValueListItem FindNextByTextPrefix(int startIndex, string text) {
            int i = startIndex;
            do {
                i++;
                if (i >= this.Count) {
                    if (startIndex == -1)
                        return null;
                    i = 0;
                }
                
                string itemText = this[i].Text;
                if (itemText.Length < text.Length)
                    continue;
                if (String.Compare(itemText, 0, text, 0, text.Length, true) == 0) {
                    return this[i];
                }
            } while (i != startIndex);
            return null;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value list values should be replaced when calling LoadLayout or not.
        /// </summary>
        public bool ReplaceValues { get { return this.replaceValues; } set { this.replaceValues = value; } }

        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] properties) {
            if (properties == null) {
                return TypeDescriptor.GetProperties(typeof(GridEXValueListItem));
            } else {
                return null;
            }
        }

        string ITypedList.GetListName(PropertyDescriptor[] properties) {
            if (properties == null) {
                return "GridEXValueListItemCollection";
            } else {
                return "";
            }
        }

        private void NotifyGridEX() {
        if (this.column != null) {
                GridEX gridEX = this.column.GridEX;
                if (gridEX != null) {
                    gridEX.aq();
                }
            }
        }
    }
}
