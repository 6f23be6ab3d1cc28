/*
 * Describes one grouping level of a TimeLine: the field rows are grouped by, the sort order, the
 * interval, and the format and prefix of the group header rows, plus the style used for those
 * rows. Most properties are thin wrappers that convert this namespace's enums to and from the
 * values stored by JanusGroupBase. The IJanusXmlLayoutsSupport members write only the values that
 * differ from their defaults and read them back. The field is restored from its index in the
 * owning TimeLine's Fields. The owning TimeLine is found through the parent collection, so the
 * field can be restored only once a collection link is in place.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Janus.Data;
using Janus.Windows.Common.Layouts;

using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.TimeLine
{
	/// <summary>
    /// Represents a grouping that will be applied to a <see cref="TimeLine"/>.
	/// </summary>
    public class TimeLineGroup : JanusGroupBase, IFormatStyleOwner, IJanusXmlLayoutsSupport
	{
        /// <summary>
        /// Empty means no key. The layout identifier then falls back to the group's index, and
        /// Serialize leaves the Key entry out.
        /// </summary>
        private string _key = "";
        private TimeLineFormatStyle _formatStyle;
        /// <summary>
        /// TimeLineGroupCollection sets this while deserializing a group and clears it right after,
        /// so TimeLine resolves during reading, before the group is added through BaseAdd.
        /// </summary>
        internal TimeLineGroupCollection _parentCollection;

        private string _groupPrefix = "";

        #region IJanusXmlLayoutsSupport Members
        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                // With no key, the identifier is built from Index; for example, a group at index 2
                // yields "TimeLineGroup2".
                if (_key == "")
                {
                    return "TimeLineGroup" + Index;
                }
                else
                {
                    return _key;
                }
            }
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
            // Without an owning TimeLine the stored field index can't be mapped, so Field stays as
            // it was. An absent index (read as -1) or one past the end of Fields is also ignored,
            // for example index 5 when there are 3 fields.
            if (TimeLine != null)
            {
                int fieldIndex = (int)JanusLayoutReader.GetPropertyValue(info, "FieldIndex", typeof(int), -1);
                if (fieldIndex >= 0 && fieldIndex < TimeLine.Fields.Count)
                    Field = TimeLine.Fields[fieldIndex];
            }

            // Missing entries fall back to the same defaults that Serialize omits, except
            // GroupFormatString and GroupPrefix, which are read as null when absent.
            GroupFormatString = (string)JanusLayoutReader.GetPropertyValue(info, "GroupFormatString", typeof(string), null);
            GroupPrefix = (string)JanusLayoutReader.GetPropertyValue(info, "GroupPrefix", typeof(string), null);
            SortOrder = (SortOrder)JanusLayoutReader.GetPropertyValue(info, "SortOrder", typeof(SortOrder), SortOrder.Ascending);
            _key = (string)JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), "");
            GroupFormatMode = (FormatMode)JanusLayoutReader.GetPropertyValue(info, "GroupFormatMode", typeof(FormatMode), FormatMode.UseDefault);
            GroupInterval = (GroupInterval)JanusLayoutReader.GetPropertyValue(info, "GroupInterval", typeof(GroupInterval), GroupInterval.Default);

            // Reading through the FormatStyle getter creates the style object on demand, so the
            // stored style values fill an instance owned by this group.
            info.DeserializeObject("FormatStyle", FormatStyle);
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            // The field is stored as its position in the TimeLine's Fields, which Deserialize maps
            // back; a field with index -1 is not written.
            if (Field != null && Field.Index != -1)
                info.AddValue("FieldIndex", Field.Index);

            if (GroupFormatString != null)
                info.AddValue("GroupFormatString", GroupFormatString);

            // Unlike the other values, this one is written whenever it is non-null, including the
            // empty default.
            if (_groupPrefix != null)
                info.AddValue("GroupPrefix", _groupPrefix);

            if (SortOrder != SortOrder.Ascending)
                info.AddValue("SortOrder", SortOrder);

            if (_key != "")
                info.AddValue("Key", _key);

            // The style is written only when its predefined style is something other than None, as
            // decided by ShouldSerializeFormatStyle.
            if (ShouldSerializeFormatStyle())
                info.AddValue("FormatStyle", _formatStyle);

            if (GroupFormatMode != FormatMode.UseDefault)
                info.AddValue("GroupFormatMode", GroupFormatMode);

            if (ShouldSerializeGroupInterval())
                info.AddValue("GroupInterval", GroupInterval);
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TimeLineGroup"/> class.
        /// </summary>
        public TimeLineGroup(TimeLineField field)
            : base(field)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeLineGroup"/> class.
        /// </summary>
        public TimeLineGroup()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TimeLineGroup"/> class.
        /// </summary>
        /// <param name="field">The <see cref="TimeLineField"/> to group.</param>
        /// <param name="sortOrder">The <see cref="SortOrder"/>.</param>
        public TimeLineGroup(TimeLineField field, SortOrder sortOrder) : base(field, Data.DataEnumConverter.ConvertToSortOrder(sortOrder))
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// The <see cref="TimeLine"/> to which the grouping belongs.
        /// </summary>
        [Browsable(false)]
        public TimeLine TimeLine 
        {
            get
            {
                // The link set during deserialization is checked before the regular parent link,
                // so the timeline is known while the group is being read.
                if (_parentCollection != null)
                    return _parentCollection.TimeLine;
                if (ParentCollection != null)
                    return ParentCollection.TimeLine;

                return null;
            }
        }
        #endregion

        #region Methods
        // The designer checks that no other group of the collection has the same key.
        internal bool IsUnqiue(object owner)
        {
            // Delegates to TimeLineHelper with this group, its key and ParentCollection; the owner
            // argument is not used.
            return TimeLineHelper.IsKeyUnique(this, this.Key, this.ParentCollection);
        }

        internal TimeLineGroupCollection ParentCollection
        {
            // Casts the base class's parent link, which is set through SetParentCollection.
            get { return (TimeLineGroupCollection)BaseParentCollection; }
        }

        internal bool CanAttach(TimeLine timeLine)
        {
            // A null timeline is accepted. Otherwise the group needs a field that belongs to that
            // same timeline, so a group with no field is rejected by any non-null timeline.
            if (timeLine == null)
                return true;

            if (Field == null)
                return false;

            if (timeLine == Field.TimeLine)
                return true;

            return false;
        }

        internal void SetParentCollection(TimeLineGroupCollection parentCollection)
        {
            this.BaseSetParentCollection(parentCollection);
        }
        #endregion

        #region Public methods and properties

        /// <summary>
        /// The key used to identify an object in a colletion. 
        /// </summary>
        [Description("Represents the key used to identify an object in a colletion.")]
        [DefaultValue("")]
        public string Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }

        /// <summary>
        /// Indicates the order in which groups will be sorted. 
        ///<see cref="SortOrder"/>
        /// </summary>
        [DefaultValue(SortOrder.Ascending)]
        [Description("Indicates the order in which groups will be sorted.")]
        public SortOrder SortOrder
        {
            // DataEnumConverter converts in both directions between this namespace's SortOrder and
            // the value kept by the base class.
            get { return Data.DataEnumConverter.ConvertToSortOrder(BaseSortOrder); }
            set { BaseSortOrder = Data.DataEnumConverter.ConvertToSortOrder(value); }
        }
        
        /// <summary>
        /// The <see cref="TimeLineField"/> in which the grouping occurs.
        /// </summary>
        [Description("Represents the TimeLineField in which the grouping occurs.")]
        [DefaultValue(null)]
        [Editor(typeof(Janus.Windows.TimeLine.Design.FieldEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(Design.FieldConverter))]
        public TimeLineField Field
        {
            get { return BaseField as TimeLineField; }
            set { BaseField = value; }
        }

        /// <summary>
        /// The <see cref="TimeLineFormatStyle"/> object that will be applied to the group rows of this group.
        /// </summary>
        [Description("The TimeLineFormatStyle object that will be applied to the group rows of this group.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DefaultValue(null)]
        public TimeLineFormatStyle FormatStyle
        {
            get
            {
                // The style is created on first read with PredefinedStyle.None, so the getter
                // never returns null. ResetFormatStyle drops it, and the next read creates a new
                // one.
                if (_formatStyle == null)
                    _formatStyle = new TimeLineFormatStyle(this, PredefinedStyle.None);

                return _formatStyle;
            }
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFormatStyle()
        {
            if (_formatStyle != null)
                _formatStyle = null;
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFormatStyle()
        {
            // A style that was only created by reading the property still has
            // PredefinedStyle.None, so it is written neither by the designer nor to the layout.
            return _formatStyle != null && _formatStyle.PredefinedStyle != PredefinedStyle.None;
        }
        
        /// <summary>
        /// Indicates the format to use when rendering group row values. 
        /// </summary>
        [Description("Indicates the format to use when rendering group row values.")]
        [DefaultValue("")]
        public string GroupFormatString
        {
            get { return BaseGroupFormatString; }
            set { BaseGroupFormatString = value; }
        }

        /// <summary>
        /// Determines how values will be formatted in group header rows. 
        /// <see cref="FormatMode"/>
        /// </summary>
        [Description("Determines how values will be formatted in group header rows.")]
        public FormatMode GroupFormatMode
        {
            // Uses the same conversion pattern as SortOrder, here applied to the header format
            // mode.
            get { return Data.DataEnumConverter.ConvertToFormatMode(BaseGroupFormatMode); }
            set { BaseGroupFormatMode = Data.DataEnumConverter.ConvertToFormatMode(value); }
        }

        /// <summary>
        /// Determines thow groups should be calculated.
        /// </summary>
        [Description("Determines thow groups should be calculated")]
        [DefaultValue(GroupInterval.Default)]
        public GroupInterval GroupInterval
        {
            get { return Data.DataEnumConverter.ConvertToGroupInterval(BaseGroupInterval); }
            set { BaseGroupInterval = Data.DataEnumConverter.ConvertToGroupInterval(value); }
        }
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeGroupInterval()
        {
            // Defers to the base class's check on the stored interval; Serialize uses the same
            // check to decide whether to write GroupInterval.
            return ShouldSerializeBaseGroupInterval();
        }
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetGroupInterval()
        {
            // Goes through the property, so the value is converted and stored in the base class
            // like any other assignment.
            GroupInterval = GroupInterval.Default;
        }
        #endregion

        /// <summary>
        /// Indicates the string displayed in a group header row before the group row value.
        /// </summary>
        [Description("Represents the string displayed in a group header row before the group row value.")]
        [DefaultValue("")]
        public string GroupPrefix
        {
            get
            {
                return this._groupPrefix;
            }
            set
            {
                if (value != this._groupPrefix)
                {
                    this._groupPrefix = value;
                }
            }
        }
	}
}
