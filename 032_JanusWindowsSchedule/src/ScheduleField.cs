/*
 * Describes one data field of a schedule: the source member name, an optional mapping onto one of
 * the Schedule's member properties, the value type, a key and a copy flag. A field learns its
 * Schedule through the collection that owns it, and every Schedule-dependent step is skipped while
 * it is unattached. Setters that affect filtering invalidate the applied filter when that filter
 * involves this field, then redraw. Layout serialization writes only non-default values and reads
 * them back with the same defaults. A serialization binder in the same file resolves only type
 * names from assemblies whose names start with "mscorlib".
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Schedule.Design;

namespace Janus.Windows.Schedule
{
    [TypeConverter(typeof(ScheduleFieldConverter))]
    public class ScheduleField : IJanusXmlLayoutsSupport
    {
        #region IJanusXmlLayoutsSupport Members

        /// <summary>
        /// The layout entry is identified by the field's key.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return key; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            // Each read falls back to the same default that Serialize omits, so an entry with
            // nothing written restores a default field.
            this.dataMember = (string)JanusLayoutReader.GetPropertyValue(info, "DataMember", typeof(string), string.Empty);
            this.dataMemberMapping = (DataMemberMapping)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "DataMemberMapping", typeof(DataMemberMapping), DataMemberMapping.Custom);
            this.typeCode = (System.TypeCode)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "TypeCode", typeof(System.TypeCode), System.TypeCode.String);
            this.key = (string)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), string.Empty);
            this.includeInCopy = (bool)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "IncludeInCopy", typeof(bool), false);
            string typeName = (string)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "Type", typeof(string), null);
            // The saved type name is used only when the type code is Object, which also keeps the
            // Type setter from throwing. Because the condition reads the TypeCode property, a
            // bound schedule's type code replaces the one just read.
            if (typeName != null && this.TypeCode == System.TypeCode.Object)
            {
                try
                {
                    // Type.GetType returns null for a name it cannot find. A malformed name
                    // throws, and the catch then leaves typeInternal null.
                    this.Type = System.Type.GetType(typeName);
                }
                catch
                {
                    typeInternal = null;
                }
            }
            else
            {
                typeInternal = null;
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            // For example, a field with DataMember "Subject", Key "Subject" and a String type
            // writes only DataMember and Key.
            if (dataMember != string.Empty)
                info.AddValue("DataMember", dataMember);
            if (dataMemberMapping != DataMemberMapping.Custom)
                info.AddValue("DataMemberMapping", dataMemberMapping);
            if (key != string.Empty)
                info.AddValue("Key", key);
            if (TypeCode != System.TypeCode.String)
                info.AddValue("TypeCode", typeCode);
            // Only the type's FullName is written, so Deserialize must resolve it from that name
            // alone. A plain object type is skipped because the Type getter falls back to object.
            if (TypeCode == System.TypeCode.Object && Type != typeof(object))
                info.AddValue("Type", Type.FullName);
            if (this.includeInCopy)
                info.AddValue("IncludeInCopy", this.includeInCopy);
        }
        #endregion

        private string dataMember = "";
        private bool compareIgnoreCase = true;
        private DataMemberMapping dataMemberMapping = DataMemberMapping.Custom;
        /// <summary>
        /// The value stays -1 until the owning collection assigns a position.
        /// </summary>
        internal int index = -1;
        /// <summary>
        /// This is set by the owning collection and is the only route to the Schedule.
        /// </summary>
        internal ScheduleFieldCollection collection;
        private System.TypeCode typeCode = System.TypeCode.String;
        /// <summary>
        /// This is used only while the type code is Object; otherwise Type is derived from the type
        /// code.
        /// </summary>
        private Type typeInternal;
        private string key = "";
        private bool includeInCopy;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScheduleField"/> class.
        /// </summary>
        public ScheduleField()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScheduleField"/> class.
        /// </summary>
        /// <param name="dataMember">The data member.</param>
        public ScheduleField(string dataMember)
        {
            this.dataMember = dataMember;
            // The key starts equal to the data member, which lets the DataMember setter keep the
            // two in step later.
            this.key = dataMember;
        }

        /// <summary>
        /// Gets or sets the property name from the data source which provides the field.
        /// </summary>
        [Editor(typeof(DataMemberEditor), typeof(UITypeEditor))]
        [Description("Indicates the name of a property in the data source from which the field gets its data.")]
        [DefaultValue("")]
        public string DataMember
        {
            get
            {
                // While a mapping is active and the field is attached, the name comes live from
                // the Schedule's matching member property. Otherwise, or for an unmatched mapping,
                // the stored name is returned.
                if (this.dataMemberMapping != DataMemberMapping.Custom)
                {
                    if (this.Schedule != null)
                    {
                        switch (this.dataMemberMapping)
                        {
                            case DataMemberMapping.EndTimeMember:
                                return this.Schedule.EndTimeMember;
                            case DataMemberMapping.StartTimeMember:
                                return this.Schedule.StartTimeMember;
                            case DataMemberMapping.OwnerMember:
                                return this.Schedule.OwnerMember;
                            case DataMemberMapping.TextMember:
                                return this.Schedule.TextMember;
                            case DataMemberMapping.DescriptionMember:
                                return this.Schedule.DescriptionMember;
                        }
                    }
                }
                return dataMember;
            }
            set
            {
                // Assigning a name to a mapped field drops the mapping and stores the value even
                // if it is unchanged. The key is left as it is.
                if (this.dataMemberMapping != DataMemberMapping.Custom)
                {
                    this.dataMemberMapping = DataMemberMapping.Custom;
                    dataMember = value;
                    if (this.Schedule != null)
                    {
                        if (this.Schedule.FilterConditionApplied != null &&
                            this.Schedule.FilterConditionApplied.UsesField(this))
                        {
                            this.Schedule.InvalidateFilter();
                        }
                        this.Schedule.RedrawControls();
                    }
                }
                else if (dataMember != value)
                {
                    // A key that tracked the old member follows the new one. For example, Key
                    // "Subject" with DataMember "Subject" set to "Title" becomes Key "Title",
                    // while a custom Key "K1" stays "K1".
                    if (key == dataMember)
                        key = "";
                    dataMember = value;
                    if (this.Schedule != null)
                    {
                        // The filter is invalidated only when it uses this field, and the view is
                        // redrawn after dataMember changes, so both read the new member.
                        if (this.Schedule.FilterConditionApplied != null &&
                            this.Schedule.FilterConditionApplied.UsesField(this))
                        {
                            this.Schedule.InvalidateFilter();
                        }
                        this.Schedule.RedrawControls();
                    }
                    // This also fills an empty key that was never set.
                    if (key == "")
                    {
                        key = dataMember;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [compare ignore case].
        /// </summary>
        /// <value>
        /// <c>true</c> if [compare ignore case]; otherwise, <c>false</c>.
        /// </value>
        [Description("Indicates whether the casing should be ignored when comparing text.")]
        [DefaultValue(true)]
        public bool CompareIgnoreCase
        {
            get { return compareIgnoreCase; }

            set
            {
                // Only a real change triggers the filter invalidation and the redraw.
                if (compareIgnoreCase != value)
                {
                    compareIgnoreCase = value;
                    if (this.Schedule != null)
                    {
                        if (this.Schedule.FilterConditionApplied != null &&
                            this.Schedule.FilterConditionApplied.UsesField(this))
                        {
                            this.Schedule.InvalidateFilter();
                        }
                        this.Schedule.RedrawControls();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the data member mapping.
        /// </summary>
        /// <value>The data member mapping.</value>
        [DefaultValue(DataMemberMapping.Custom)]
        [Description("Specifies to which property of a ScheduleAppointment the field is bound to.")]
        public DataMemberMapping DataMemberMapping
        {
            get { return dataMemberMapping; }
            set
            {
                if (dataMemberMapping != value)
                {
                    dataMemberMapping = value;
                    if (this.Schedule != null)
                    {
                        // Here the filter is invalidated only when its own Field is this field;
                        // the other setters ask UsesField instead.
                        if (this.Schedule.FilterConditionApplied != null &&
                            this.Schedule.FilterConditionApplied.Field.Equals(this))
                        {
                            this.Schedule.InvalidateFilter();
                        }
                        this.Schedule.RedrawControls();
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the stored dataMember, not the mapped name, among the bound list's item
        /// properties, ignoring case. The result is null when the field is unattached, when no
        /// property matches, or when the lookup throws.
        /// </summary>
        internal PropertyDescriptor DataMemberPropertyDescriptor
        {
            get
            {
                try
                {
                    if (this.Schedule != null)
                    {
                        return this.Schedule.ListContext.GetItemProperties().Find(dataMember, true);
                    }
                }
                catch
                {
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <value>The index.</value>
        [Browsable(false)]
        public int Index
        {
            get { return index; }
        }

        private void FieldChanged()
        {
            // The owning collection is told of a change with EditType.Change; a field without a
            // collection notifies nobody.
            if (collection != null)
                collection.OnFieldChanged(this, EditType.Change);
        }

        private void FieldLayoutChanged()
        {
            // Only a repaint of the owning schedule is requested.
            if (collection != null)
                collection.Schedule.Invalidate();
        }

        /// <summary>
        /// Gets or sets the type of the data.
        /// </summary>
        /// <value>The type of the data.</value>
        [Description("Represents the TypeCode of the values in the field.")]
        [DefaultValue(System.TypeCode.String)]
        public System.TypeCode TypeCode
        {
            get
            {
                // When the collection's Schedule is bound, the type code is read from the bound
                // list and cached over the stored value.
                if (this.collection != null &&
                    this.collection.Schedule.ScheduleInBindMode)
                {
                    this.typeCode = this.collection.Schedule.GetTypeCodeForField(this);
                }
                return typeCode;
            }
            set
            {
                // While the schedule is bound, the type code comes from the data source, so
                // assignment is refused.
                if (this.collection != null &&
                    this.collection.Schedule.ScheduleInBindMode)
                {
                    throw new InvalidOperationException("The DataType of the field can be modified only in Unbound mode.");
                }
                typeCode = value;
            }
        }

        /// <summary>
        /// Gets or sets the Type of the field data.
        /// </summary>
        /// <value>The type of the field data.</value>
        /// <remarks>
        /// The <see cref="Type"/> is only used if
        /// <see cref="TypeCode"/> equals Object. Otherwise, the
        /// Type is determined by the value of the
        /// <see cref="TypeCode"/> property.
        /// </remarks>
        [Browsable(false)]
        public Type Type
        {
            get
            {
                // Reading the TypeCode property first refreshes typeCode in bind mode, so the
                // switch below sees the current value.
                if (this.TypeCode == System.TypeCode.Object)
                {
                    if (this.typeInternal == null)
                        return typeof(object);
                    else
                        return this.typeInternal;
                }
                switch (typeCode)
                {
                    case System.TypeCode.Boolean:
                        return typeof(Boolean);
                    case System.TypeCode.Byte:
                        return typeof(Byte);
                    case System.TypeCode.Char:
                        return typeof(Char);
                    case System.TypeCode.DateTime:
                        return typeof(DateTime);
                    case System.TypeCode.DBNull:
                        return typeof(DBNull);
                    case System.TypeCode.Decimal:
                        return typeof(Decimal);
                    case System.TypeCode.Double:
                        return typeof(Double);
                    // An Empty type code has no type and gives null.
                    case System.TypeCode.Empty:
                        return null;
                    case System.TypeCode.Int16:
                        return typeof(Int16);
                    case System.TypeCode.Int32:
                        return typeof(Int32);
                    case System.TypeCode.Int64:
                        return typeof(Int64);
                    case System.TypeCode.SByte:
                        return typeof(SByte);
                    case System.TypeCode.Single:
                        return typeof(Single);
                    case System.TypeCode.String:
                        return typeof(String);
                    case System.TypeCode.UInt16:
                        return typeof(UInt16);
                    case System.TypeCode.UInt32:
                        return typeof(UInt32);
                    case System.TypeCode.UInt64:
                        return typeof(UInt64);
                    // Type codes not listed above default to String.
                    default:
                        return typeof(String);
                }
            }
            set
            {
                // This checks the stored type code, so TypeCode must be set to Object before Type
                // is assigned.
                if (typeCode != System.TypeCode.Object)
                    throw new InvalidOperationException("Type should be only set when TypeCode equals Object.");

                if (typeInternal == null || typeInternal != value)
                {
                    typeInternal = value;
                }
            }
        }

        /// <summary>
        /// Resets the type.
        /// </summary>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void ResetType()
        {
            // This pairs with ShouldSerializeType under the ComponentModel Reset/ShouldSerialize
            // naming convention: the type is reset only in Object mode, which returns the getter
            // to typeof(object).
            if (typeCode == System.TypeCode.Object)
                typeInternal = null;
        }

        /// <summary>
        /// Determines whether [should serialize type].
        /// </summary>
        /// <returns>
        /// <c>true</c> if [should serialize type]; otherwise, <c>false</c>.
        /// </returns>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool ShouldSerializeType()
        {
            // A type is persisted only when it is actually in use, that is, in Object mode with an
            // explicit type.
            return (typeCode == System.TypeCode.Object &&
                         typeInternal != null);
        }

        /// <summary>
        /// Gets the <see cref="Schedule"/> that this field belongs to.
        /// </summary>
        /// <value>A <see cref="Schedule"/> object, or null.</value>
        /// <remarks>If the field does not belong to a collection
        /// then this property returns null.
        /// </remarks>
        [Browsable(false)]
        public Schedule Schedule
        {
            get { return (collection != null ? collection.Schedule : null); }
        }

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        [Description("Represents the key used to identify this object in a colletion.")]
        [DefaultValue("")]
        public string Key
        {
            // The key is not checked for uniqueness or emptiness here.
            get { return key; }
            set { key = value; }
        }

        /// <summary>
        /// Gets or sets the include in copy.
        /// </summary>
        /// <value>The include in copy.</value>
        [Description("Indicates whether the value of the field is also copied when the user is copying an appointment.")]
        [DefaultValue(false)]
        public bool IncludeInCopy
        {
            get { return includeInCopy; }
            set { includeInCopy = value; }
        }
    }

    /// <summary>
    /// Limits deserialization binding to types from assemblies whose names start with "mscorlib",
    /// resolved by the type name alone.
    /// </summary>
    internal class ScheduleSerializationBinder : System.Runtime.Serialization.SerializationBinder
    {
        public ScheduleSerializationBinder()
            : base()
        {
        }

        public override Type BindToType(String assemblyName, String typeName)
        {
            try
            {
                if (assemblyName == "mscorlib")
                {
                    return Type.GetType(typeName);
                }
                else if (assemblyName.StartsWith("mscorlib"))
                {
                    return Type.GetType(typeName);
                }
                // Any other assembly gives null. A null assembly name throws at StartsWith, and
                // the catch also returns null.
                return null;
            }
            catch
            {
                return null;
            }
        }
    }
}
