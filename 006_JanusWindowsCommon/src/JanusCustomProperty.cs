/*
 * Stores named values that a Janus control can carry in its layout. A JanusCustomProperty pairs a
 * name with any value. JanusCustomPropertyCollection keeps those properties under names that must
 * be unique when compared case-insensitively, and makes each property belong to at most one
 * collection through its Owner. Both classes implement IJanusXmlLayoutsSupport, so a layout writer
 * can store the collection as a list of Property0, Property1, … entries and read it back in the
 * same order. A non-string value is stored together with its type name, so it can be converted
 * back to that type on load. The file also declares the feature enums that controls use to report
 * what they support.
 */
using System;
using System.Collections;
using Janus.Windows.Common.Layouts;

#pragma warning disable 618


namespace Janus.Windows.Common
{
	#region JanusCustomProperty
	

    /// <summary>
    /// Specifies a Custom Value for a JanusControl.
    /// </summary>
    public partial class JanusCustomProperty : IJanusXmlLayoutsSupport
    {
        /// <summary>
        /// Only the setter checks that a name is unique; deserialization assigns this field
        /// directly.
        /// </summary>
        private string name;
        private object value;
        /// <summary>
        /// Set while the property is in a JanusCustomPropertyCollection and cleared when it is
        /// removed. The Name setter uses it to block renaming.
        /// </summary>
        private JanusCustomPropertyCollection owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="JanusCustomProperty"/> class.
        /// </summary>
        public JanusCustomProperty()
            : this(null, "", null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JanusCustomProperty"/> class.
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <param name="propertyValue">Property value.</param>
        public JanusCustomProperty(string name, object propertyValue)
            : this(null, name, propertyValue)
        {
        }

		#region Properties

		/// <summary>
		/// Only the collection assigns this, in its Add methods, RemoveAt, Clear and Deserialize.
		/// Setting it from anywhere else would get around the checks on ownership and duplicate
		/// names.
		/// </summary>
		internal JanusCustomPropertyCollection Owner
		{
			get { return this.owner; }
			set { this.owner = value; }
		}

		/// <summary>
		/// Name.
		/// </summary>
		public string Name
		{
			get { return name; }
			// Setting the same name again is always allowed. A different name is rejected while
			// the property is owned, because the collection finds properties by name and a rename
			// could create a duplicate the collection never checked. Remove the property first,
			// rename it, then add it again.
			set
			{
			    if (this.name != value)
			    {
			        if (this.owner != null)
			        {
			            throw new InvalidOperationException("Name can not be changed ince the property belongs to a collection.");
			        }
			        else this.name = value;
			    }
			}
		}

		/// <summary>
		/// The object to be serialized.
		/// </summary>
		public object Value
		{
			get { return this.value; }
			set { this.value = value; }
		}

		#endregion

		#region IJanusXmlLayoutsSupport Members

        /// <summary>
        /// Reads the entries written by Serialize. If the ValueType entry is missing or empty, the
        /// value stays as the stored string. Otherwise the string is parsed back into the named
        /// type. If the type can't be found or the conversion throws, the exception is swallowed
        /// and the raw string is kept.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            this.name = (string)JanusLayoutReader.GetPropertyValue(reader, "Name", typeof(string), "");
            string valueType = (string)JanusLayoutReader.GetPropertyValue(reader, "ValueType", typeof(string), "");
            if (valueType == "")
            {
                this.Value = JanusLayoutReader.GetPropertyValue(reader, "Value", typeof(string), null);
                return;
            }

            value = JanusLayoutReader.GetPropertyValue(reader, "Value", typeof(string), null);
            try
            {
                value = PropertyValue.ConvertValue((string)value, ResolveType(valueType));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Type.GetType with a bare full name, the form Serialize writes, only searches the calling
        /// assembly and mscorlib. So the method also scans every assembly loaded in the current
        /// AppDomain and returns the first match. It returns null when no loaded assembly defines
        /// the type.
        /// </summary>
        private static Type ResolveType(string typeName)
        {
            Type type = Type.GetType(typeName);
            if (type != null)
                return type;
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(typeName);
                if (type != null)
                    return type;
            }
            return null;
        }

        /// <summary>
        /// A null or empty name writes no Name entry. A null value writes nothing. A string value
        /// is written without ValueType, so Deserialize keeps it as a string. Any other value
        /// records its FullName, for example System.Int32 for 5, which Deserialize later turns back
        /// into the int 5.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			if (this.name != null && this.name.Length > 0)
			    writer.AddValue("Name", name);
			if (this.value != null)
			{
                if (!(this.value is string))
                {
    				writer.AddValue("ValueType", this.value.GetType().FullName);
                }
                writer.AddValue("Value", value);
			}
		}

        /// <summary>
        /// A null Identifier means PropertyValue.SerializeTo writes no ID attribute for this
        /// property.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }
        #endregion
    }
	#endregion

    /// <summary>
	/// Id for Supported Features.
	/// </summary>
	public enum ControlSupportedFeature : int
	{
		/// <summary>
		/// The control can run in unbound mode - datasource connection is not required.
		/// </summary>
		UnboundMode,
		UnboundDataPersistence,
		/// <summary>
		/// Has layouts that can be saved and loaded.
		/// </summary>
		Layouts,
		/// <summary>
		/// Own fields - not having datasource fields.
		/// </summary>
		FieldOwner,
		/// <summary>
		/// Style formats.
		/// </summary>
		FormatStyles,
		LayoutPersistence,
		/// <summary>
		/// Have an ImageList property.
		/// </summary>
		ImageList,
		WatermarkImage,
        /// <summary>
        /// Has the DataBind method.
        /// </summary>
        DataBind,
		/// <summary>
		/// Has an ImageList - used when Initial View is a Thumbnail.
		/// </summary>
		LargeImageList,
        PredefinedStyles
	}
    /// <summary>
    /// Id for Supported Features.
    /// </summary>
    public enum FieldSupportedFeature : int
    {
        Image,
        CompareTarget,
        FormatMode,
        FormatString,
        /// <summary>
        /// The field supports a summary function.
        /// </summary>
        Summarize,
        DefaultGroupInterval,
        DefaultGroupFormatMode,
        DefaultGroupFormatString,
        DefaultGroupPrefix
    }
    /// <summary>
    /// Id for Supported Features.
    /// </summary>
    public enum FieldOwnerSupportedFeature : int
    {
        Fields,
        SortKeys,
        Groups,
        FormatConditions,
        StoredFilters,
        GroupHeaderTotals,
        FilterCondition
    }
    /// <summary>
    /// Id for Supported Features.
    /// </summary>
    public enum FormatStyleSupportedFeature : int
    {
        Font,

        FontName,
        FontSize,
        FontStyles,

        TextAlignment,

        LineAlignment,

        Appearance,

        BackgroundImage
    }                           

	#region JanusCustomPropertyCollection

	/// <summary>
	/// Custom properties defined for a Janus control.
	/// </summary>
    public class JanusCustomPropertyCollection : IList, IJanusXmlLayoutsSupport
    {
        private ArrayList items = new ArrayList();

        /// <summary>
        /// Checks the rules before adding. The name must be non-empty and must not match an
        /// existing name when case is ignored, so "Color" clashes with "color". Returns the new
        /// property rather than its index.
        /// </summary>
        public JanusCustomProperty Add(string name, object value)
        {
            if (name == null || name.Length == 0)
                throw new ArgumentException("Name can not be null nor an empty string.");
            if (Contains(name))
                throw new InvalidOperationException("There is already another property with that name.");
            JanusCustomProperty cp = new JanusCustomProperty(this, name, value);
            items.Add(cp);
            return cp;
        }


        /// <summary>
        /// Adding a property this collection already owns is a no-op that returns its current
        /// index. A property owned by another collection must be removed from it first. Owner is
        /// set only after every check passes, so a rejected property is left unchanged.
        /// </summary>
        public int Add(JanusCustomProperty property)
        {
            if (property.Owner != null)
            {
                if (property.Owner == this)
                    return IndexOf(property);
                throw new InvalidOperationException("Property belongs to another collection.");
            }

            if (property.Name == null || property.Name.Length == 0)
                throw new ArgumentException("Name can not be null nor an empty string.");

            if (Contains(property.Name))
                throw new InvalidOperationException("There is already another property with that name.");

            property.Owner = this;
            return items.Add(property);
        }

        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// Removing a name or property that isn't present does nothing.
        /// </summary>
        public void Remove(string propertyName)
        {
            int removeIndex = this.IndexOf(propertyName);
            if (removeIndex != -1)
            {
                this.RemoveAt(removeIndex);
            }
        }

        public void Remove(JanusCustomProperty property)
        {
            int removeIndex = this.IndexOf(property);
            if (removeIndex != -1)
            {
                this.RemoveAt(removeIndex);
            }
        }

        /// <summary>
        /// The indexer throws for an index out of range before anything changes. Clearing Owner
        /// lets the removed property be renamed or added to another collection.
        /// </summary>
        public void RemoveAt(int index)
        {
            JanusCustomProperty removeProperty = this[index];
            removeProperty.Owner = null;
            items.RemoveAt(index);
        }

        public bool Contains(string propertyName)
        {
            return IndexOf(propertyName) != -1;
        }

        /// <summary>
        /// Compares against the stored items through ArrayList, not by name. A different instance
        /// with the same name gives false, even though Add would reject it as a duplicate.
        /// </summary>
        public bool Contains(JanusCustomProperty property)
        {
            return items.Contains(property);
        }


        public int IndexOf(JanusCustomProperty property)
        {
            return items.IndexOf(property);
        }

        /// <summary>
        /// Linear scan using a case-insensitive invariant-culture compare, the same rule that Add
        /// uses to detect duplicates. Returns -1 when nothing matches.
        /// </summary>
        public int IndexOf(string propertyName)
        {
            for (int i = 0; i < items.Count; i++)
            {
                JanusCustomProperty item = (JanusCustomProperty)items[i];
                if (String.Compare(item.Name, propertyName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing. The integer indexer does throw for
        /// an index out of range.
        /// </summary>
        public JanusCustomProperty this[string name]
        {
            get
            {
                int index = IndexOf(name);
                if (index != -1)
                    return (JanusCustomProperty)items[index];
                return null;
            }
        }

        public JanusCustomProperty this[int index]
        {
            get
            {
                return (JanusCustomProperty)items[index];
            }
        }


        /// <summary>
        /// Releases each property's ownership before emptying the list, so the properties can be
        /// renamed or reused afterwards.
        /// </summary>
        public void Clear()
        {
            foreach (JanusCustomProperty item in items)
            {
                item.Owner = null;
            }
            items.Clear();
        }

        #region IList Members


        void ICollection.CopyTo(Array array, int index)
        {
            items.CopyTo(array, index);
        }

        bool ICollection.IsSynchronized
        {
            get { return items.IsSynchronized; }
        }

        object ICollection.SyncRoot
        {
            get { return items.SyncRoot; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        /// <summary>
        /// A null value throws ArgumentNullException, and an object that isn't a
        /// JanusCustomProperty throws InvalidCastException. Everything else goes through the
        /// checked Add.
        /// </summary>
        int IList.Add(object value)
        {
            if (value == null)
                throw new ArgumentNullException();
            return Add((JanusCustomProperty)value);
        }

        bool IList.Contains(object value)
        {
            return items.Contains(value);
        }

        int IList.IndexOf(object value)
        {
            return items.IndexOf(value);
        }

        /// <summary>
        /// Properties can only be appended through Add, which enforces the name and ownership
        /// rules. Inserting and replacing by index throw NotSupportedException.
        /// </summary>
        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        bool IList.IsReadOnly
        {
            get { return false; }
        }

        void IList.Remove(object value)
        {
            this.Remove((JanusCustomProperty)value);
        }

        object IList.this[int index]
        {
            get
            {
                return items[index];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        #region IJanusXmlLayoutsSupport Members


        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        /// <summary>
        /// Makes PropertyValue.SerializeTo mark this element with Collection="true".
        /// </summary>
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }

        /// <summary>
        /// Reads Property0, Property1, … until the first missing index. Entries after a gap are not
        /// read. Items are appended directly, without the Add checks, so duplicate names coming
        /// from the stream are kept.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            int i = 0;
            PropertyValue pv = reader["Property" + i];
            while (pv != null)
            {

                JanusCustomProperty property = new JanusCustomProperty();
                pv.DeserializeObject(property);
                items.Add(property);
                // Owner is set only after DeserializeObject has filled in the name. This is safe
                // because Deserialize writes the name field directly rather than going through the
                // guarded setter.
                property.Owner = this;

                i++;
                pv = reader["Property" + i];
            }
        }

        /// <summary>
        /// Numbers entries from 0 in list order. This matches the keys Deserialize looks for, so a
        /// round trip keeps the properties in order.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            int i = 0;
            foreach (JanusCustomProperty prop in this)
            {
                writer.AddValue("Property" + i, prop);
                i++;
            }
        }

        #endregion
    }
	#endregion
}
