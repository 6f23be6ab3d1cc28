/*
 * Holds one conditional formatting rule for schedule appointments. A rule pairs a match test with
 * the look to apply: a format style, a border colour and up to four images given by key or by
 * index. The match test is either a ScheduleFilterCondition or a field compared to one or two
 * values by an operator. Evaluate reads the appointment's field value either from the appointment
 * itself or through the owning Schedule. The owner collection is the only link to that Schedule,
 * and it is used to resolve fields during layout loading and to repaint after a property changes.
 * Layout serialization writes only values that differ from their defaults, and Deserialize
 * restores those same defaults when an entry is missing.
 */
using System;
using Janus.Windows.Schedule.Design;
using Janus.Windows.Common;
using N=Janus.Windows.Schedule;

#region .NET Base Class Namespaces
using System.ComponentModel;
using System.Drawing;
#endregion

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Defines a condition that, if reached on a <see cref="N.ScheduleAppointment"/>, will apply the associated <see cref="ScheduleFormatStyle"/>.
	/// </summary>
    [TypeConverter(typeof(ScheduleFormatConditionConverter))]
	public class ScheduleFormatCondition : IFormatStyleOwner, ICloneable,  IConditionContainer, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport
	{
        /// <summary>
        /// The field whose value Evaluate compares with value1 and value2. It is not used when
        /// filterCondition is set, because the filter decides the match first.
        /// </summary>
        private ScheduleField field;
        private ConditionOperator conditionOperator;
        /// <summary>
        /// The first comparison value. Deserialize loads it as a string and ConvertValues may
        /// convert it to the field's type. Evaluate may also replace it with a copy converted to
        /// the type of the appointment's value.
        /// </summary>
        private object value1;
        /// <summary>
        /// The second comparison value, read only by Between and NotBetween, where it is the upper
        /// bound.
        /// </summary>
        private object value2;
        /// <summary>
        /// The collection holding this condition, and the only route to the Schedule. While it is
        /// null, Schedule returns null, Evaluate matches every appointment and InvalidateSchedule
        /// does nothing.
        /// </summary>
        internal ScheduleFormatConditionCollection owner;

        #region IJanusXmlLayoutsSupport Members
        /// <summary>
        /// The position reported by Index. It is -1 after construction and after Clone, meaning the
        /// condition is in no collection.
        /// </summary>
        internal int index;

        /// <summary>
        /// Layouts identify this condition by its Key, which is an empty string unless one was
        /// assigned.
        /// </summary>
        string Common.Layouts.IJanusXmlLayoutsSupport.Identifier
        {
            get { return key; }
        }

        bool Common.Layouts.IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        string Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        /// <summary>
        /// Restores the condition from a layout, undoing Serialize. An entry that Serialize omitted
        /// as a default gets that same default back here, so a save and reload keeps the values.
        /// </summary>
        void Common.Layouts.IJanusXmlLayoutsSupport.Deserialize(Common.Layouts.JanusLayoutReader info)
        {
	        if (this.Schedule != null)
	        {
		        // The field is stored as its position in Schedule.Fields, and -1 means none. An
		        // index outside the list, such as 5 with three fields, leaves the current field in
		        // place. If the condition has no Schedule yet, the field is not restored at all.
		        int fieldIndex = (int) Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "FieldIndex", typeof (int), -1);
		        if (fieldIndex >= 0 && fieldIndex < this.Schedule.Fields.Count)
			        this.field = this.Schedule.Fields[fieldIndex];
	        }
	        // Equal is the default here because Serialize skips the operator when it is Equal.
	        this.conditionOperator = (ConditionOperator) Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "ConditionOperator", typeof (ConditionOperator), ConditionOperator.Equal);
	        this.key = (string) Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "Key", typeof (string), "");
	        this.enabled = (bool) Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "Enabled", typeof (bool), true);
	        // Both values are read as strings, whatever the field type. ConvertValues at the end
	        // of this method turns them into the field's type once the field is known.
	        this.value1 = Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "Value1", typeof (string), null);
	        this.value2 = Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "Value2", typeof (string), null);
	        this.borderColor = (Color) Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "BorderColor", typeof (Color), Color.Empty);
	        // A FilterCondition entry exists only when Serialize found a filter. Its absence
	        // therefore means no filter.
	        Common.Layouts.PropertyValue propertyValue = info["FilterCondition"];
	        if (propertyValue != null)
	        {
		        this.filterCondition = new ScheduleFilterCondition();
		        // The new filter is linked to this condition before its own data is read, the same
		        // link the FilterCondition setter creates.
		        this.filterCondition.container = this;
		        propertyValue.DeserializeObject(this.filterCondition);
	        }
	        else
		        this.filterCondition = null;
	        this.imageIndex1 = (int) Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "ImageIndex1", typeof (int), -1);
	        this.imageIndex2 = (int) Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "ImageIndex2", typeof (int), -1);
	        this.imageIndex3 = (int) Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "ImageIndex3", typeof (int), -1);
	        this.imageIndex4 = (int) Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "ImageIndex4", typeof (int), -1);
	        this.imageKey1 = (string) Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "ImageKey1", typeof (string), "");
	        this.imageKey2 = (string) Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "ImageKey2", typeof (string), "");
	        this.imageKey3 = (string) Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "ImageKey3", typeof (string), "");
	        this.imageKey4 = (string) Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "ImageKey4", typeof (string), "");
	        // Going through the FormatStyle property creates a style if none exists yet. The
	        // stored data is then read into that existing instance rather than a new one.
	        info.DeserializeObject("FormatStyle", this.FormatStyle);
	        // This runs last so that the field is already resolved and the values are already
	        // loaded as strings.
	        this.ConvertValues();
        }

        /// <summary>
        /// Converts value1 and value2 from their string form to the field's type, for example "42"
        /// to an int for an int field. The values must still be strings here, as Deserialize leaves
        /// them. Nothing changes when there is no field or when the field holds strings.
        /// </summary>
        internal void ConvertValues()
        {
	        if (this.field != null && this.field.Type != typeof (string))
	        {
		        if (this.value1 != null)
			        this.value1 = Common.Layouts.PropertyValue.ConvertValue((string) this.value1, this.field.Type);
		        if (this.value2 != null)
			        this.value2 = Common.Layouts.PropertyValue.ConvertValue((string) this.value2, this.field.Type);
	        }
        }

        /// <summary>
        /// Writes only the values that differ from their defaults: Equal, an empty key, enabled,
        /// Color.Empty, -1 image indexes and empty image keys. Deserialize supplies those same
        /// defaults on load.
        /// </summary>
        void Common.Layouts.IJanusXmlLayoutsSupport.Serialize(Common.Layouts.JanusLayoutWriter info)
        {
	        // The field is saved by its index in the Schedule's field list, not by name.
	        // Deserialize looks it up again by that position.
	        if (this.field != null)
		        info.AddValue("FieldIndex", (object) this.field.index);
	        if (this.conditionOperator != ConditionOperator.Equal)
		        info.AddValue("ConditionOperator", (object) this.conditionOperator);
	        // ShouldSerializeFormatStyle checks the formatStyle field and not the property, so
	        // saving does not create a style.
	        if (this.ShouldSerializeFormatStyle())
		        info.AddValue("FormatStyle", (object) this.formatStyle);
	        if (!this.borderColor.IsEmpty)
		        info.AddValue("BorderColor", (object) this.borderColor);
	        if (this.key.Length > 0)
		        info.AddValue("Key", (object) this.key);
	        if (!this.enabled)
		        info.AddValue("Enabled", (object) this.enabled);
	        // The values are written as they are currently held. After Evaluate or ConvertValues
	        // has run, that may be their converted type rather than a string.
	        if (this.value1 != null)
		        info.AddValue("Value1", this.value1);
	        if (this.value2 != null)
		        info.AddValue("Value2", this.value2);
	        if (this.filterCondition != null)
		        info.AddValue("FilterCondition", (object) this.filterCondition);
	        // An image slot at -1 has no index set, so nothing is written for it.
	        if (this.imageIndex1 != -1)
		        info.AddValue("ImageIndex1", (object) this.imageIndex1);
	        if (this.imageIndex2 != -1)
		        info.AddValue("ImageIndex2", (object) this.imageIndex2);
	        if (this.imageIndex3 != -1)
		        info.AddValue("ImageIndex3", (object) this.imageIndex3);
	        if (this.imageIndex4 != -1)
		        info.AddValue("ImageIndex4", (object) this.imageIndex4);
	        // An empty key means the slot uses its index or has no image.
	        if (this.imageKey1.Length > 0)
		        info.AddValue("ImageKey1", (object) this.imageKey1);
	        if (this.imageKey2.Length > 0)
		        info.AddValue("ImageKey2", (object) this.imageKey2);
	        if (this.imageKey3.Length > 0)
		        info.AddValue("ImageKey3", (object) this.imageKey3);
	        if (this.imageKey4.Length > 0)
		        info.AddValue("ImageKey4", (object) this.imageKey4);
        }
        #endregion

        int IFormatStyleOwner.DefaultAlpha
        {
            get
            {
                // These IFormatStyleOwner members return -1 or Empty, meaning no condition-level alpha, blend
                // or blend colour is supplied.
                return -1;
            }
        }
        Janus.Windows.Schedule.AlphaMode IFormatStyleOwner.BackColorAlphaMode
        {
            get
            {
                return AlphaMode.Empty;
            }
        }
        float IFormatStyleOwner.DefaultBlend
        {
            get
            {
                return -1f;
            }
        }
        Color IFormatStyleOwner.BlendColor
        {
            get
            {
                return Color.Empty;
            }
        }
        Janus.Windows.Schedule.AlphaMode IFormatStyleOwner.ForeColorAlphaMode
        {
            get
            {
                return AlphaMode.Empty;
            }
        }
        /// <summary>
        /// Any style change is passed up to the owning Schedule's layout. While the condition has
        /// no Schedule, the call does nothing.
        /// </summary>
        void IFormatStyleOwner.InvalidateFormatStyleLayout()
        {
            if (this.Schedule!=null )
                ((IFormatStyleOwner)this.Schedule).InvalidateFormatStyleLayout();
        }
        Schedule IFormatStyleOwner.Schedule
        {
            get
            {
                return this.Schedule;
            }
        }
        Janus.Windows.Schedule.Schedule IConditionContainer.Schedule
        {
            get
            {
                return this.Schedule;
            }
        }
		/// <summary>
		/// Represents a format style condition that will be used used by the <see cref="Schedule"/> control.
		/// </summary>
		public ScheduleFormatCondition()
            : this(null, ConditionOperator.Equal, null, null)
        {
        }
		
		/// <summary>
		/// Represents a format style condition that will be used used by the <see cref="Schedule"/> control.
		/// </summary>
		/// <param name="field"></param>
		/// <param name="conditionOperator"></param>
		/// <param name="value"></param>
		public ScheduleFormatCondition( ScheduleField field, ConditionOperator conditionOperator, object value )
            :this(field, conditionOperator, value, null)
        {
        }

        private bool allowMerge = true;
        private bool enabled = true;
        private string imageKey1 = "";
        private string imageKey2 = "";
        private string imageKey4 = "";
        private string imageKey3 = "";
        private int imageIndex1 = -1;
        private int imageIndex2 = -1;
        private int imageIndex3 = -1;
        private int imageIndex4 = -1;
        private Color borderColor = Color.Empty;
        private string key = "";

        /// <summary>
        /// Represents a format style condition that will be used used by the <see cref="Schedule"/> control.
        /// </summary>
        /// <param name="field"></param>
        /// <param name="conditionOperator"></param>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        public ScheduleFormatCondition(ScheduleField field, ConditionOperator conditionOperator, object value1, object value2)
        {
            // The values are stored as given, with no conversion to the field's type; Evaluate
            // converts them when it compares.
            this.field = field;
            this.conditionOperator = conditionOperator;
            this.value1 = value1;
            this.value2 = value2;

            // -1 is the in-no-collection value that Index reports.
            index = -1;
        }

        /// <summary>
        /// Gets the index of the ScheduleFormatCondition in its collection; returns -1 if the condition is not in a collection.
        /// </summary>
        [Browsable(false)]
        public int Index
        {
            // This is read-only here; the internal index field holds the value.
            get { return this.index; }
        }

        /// <summary>
        /// Determines whether the format style associated to this ScheduleFormatCondition should be merged with the format style of another ScheduleFormatCondition
        /// </summary>
        [Description("Determines whether the format style associated to this ScheduleFormatCondition should be merged with the format style of another ScheduleFormatCondition")]
        [DefaultValue(true)]
        public bool AllowMerge
        {
            get { return allowMerge; }
            set
            {
                // Every setter in this class has the same guard, so assigning the value the
                // property already holds does not repaint the Schedule.
                if (allowMerge != value)
                {
                    allowMerge = value;
                    InvalidateSchedule();
                }
            }
        }

        /// <summary>
        /// Determines whether to apply the ScheduleFormatCondition in the appointments of the Schedule. 
        /// </summary>
        [DefaultValue(true)]
        [Description("Determines whether to apply the ScheduleFormatCondition in the appointments of the Schedule.")]
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    InvalidateSchedule();
                }
            }
        }

        /// <summary>
        /// The key accessor for the image in the ImageList will be the first image in the appointments that match the condition.
        /// </summary>
        [TypeConverter(typeof(Janus.Windows.Schedule.Design.ImageKeyConverter))]
        [Editor(typeof(Janus.Windows.Schedule.Design.ImageKeyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("The key accessor for the image in the ImageList will be the first image in the appointments that match the condition.")]
        [DefaultValue("")]
        public string ImageKey1
        {
            get
            {
                return imageKey1;
            }
            set
            {
                // Null is stored as an empty string, which matches DefaultValue("") and keeps the
                // Length checks in Serialize valid.
                if (value == null)
                    value = "";
                if (imageKey1 != value)
                {
                    imageKey1 = value;
                    // An image slot is set either by key or by index, never both. Setting
                    // ImageKey1 to "flag" after ImageIndex1 was 3 leaves the key "flag" and the
                    // index -1.
                    imageIndex1 = -1;
                    InvalidateSchedule();
                }
            }
        }

        /// <summary>                                             
        /// The key accessor for the image in the ImageList that will be the second image in the appointments that match the condition.
        /// </summary>                               
        [Editor(typeof(Janus.Windows.Schedule.Design.ImageKeyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("The key accessor for the image in the ImageList that will be the second image in the appointments that match the condition.")]
        [TypeConverter(typeof(Janus.Windows.Schedule.Design.ImageKeyConverter))]
        [DefaultValue("")]
        public string ImageKey2
        {
            get
            {
                return imageKey2;
            }
            set
            {
                if (value == null)
                    value = "";
                if (imageKey2 != value)
                {
                    this.imageKey2 = value;
                    // This clears the index, as ImageKey1 does, so the key is the only setting for
                    // slot 2.
                    this.imageIndex2 = -1;
                    InvalidateSchedule();
                }
            }
        }

        /// <summary>
        /// The key accessor for the image in the ImageList that will be the forth image in the appointments that match the condition.
        /// </summary>
        [TypeConverter(typeof(Janus.Windows.Schedule.Design.ImageKeyConverter))]
        [Description("The key accessor for the image in the ImageList that will be the forth image in the appointments that match the condition.")]
        [Editor(typeof(Janus.Windows.Schedule.Design.ImageKeyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        public string ImageKey4
        {
            get
            {
                return this.imageKey4;
            }
            set
            {
                if (value == null)
                    value = "";
                if (this.imageKey4 != value)
                {
                    this.imageKey4 = value;
                    // This clears the index, as the other key setters do, so the key is the only
                    // setting for slot 4.
                    this.imageIndex4 = -1;
                    InvalidateSchedule();
                }
            }
        }

        /// <summary>
        /// The key accessor for the image in the ImageList that will be the third image in the appointments that match the condition.
        /// </summary>
        [Description("The key accessor for the image in the ImageList that will be the third image in the appointments that match the condition.")]
        [Editor(typeof(Janus.Windows.Schedule.Design.ImageKeyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(Janus.Windows.Schedule.Design.ImageKeyConverter))]
        [DefaultValue("")]
        public string ImageKey3
        {
            get
            {
                return this.imageKey3;
            }
            set
            {
                if (value == null)
                    value = "";
                if (this.imageKey3 != value)
                {
                    this.imageKey3 = value;
                    // This clears the index so the key is the only setting for slot 3.
                    this.imageIndex3 = -1;
                    InvalidateSchedule();
                }
            }
        }

        /// <summary>
        /// Represents the image list index value of the first image that will be applied to the appointments that match the condition.
        /// </summary>
        [Editor(typeof(Janus.Windows.Schedule.Design.ImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(Janus.Windows.Schedule.Design.ImageIndexConverter))]
        [Description("Represents the image list index value of the first image that will be applied to the appointments that match the condition.")]
        [DefaultValue(-1)]
        public int ImageIndex1
        {
            get
            {
                return this.imageIndex1;
            }
            set
            {
                if (this.imageIndex1 != value)
                {
                    this.imageIndex1 = value;
                    // This is the reverse of ImageKey1: setting index 3 clears the key to "", so
                    // the most recent assignment wins.
                    this.imageKey1 = "";
                    InvalidateSchedule();
                }
            }
        }

        /// <summary>
        /// Represents the image list index value of the second image that will be applied to the appointments that match the condition.
        /// </summary>
        [Description("Represents the image list index value of the second image that will be applied to the appointments that match the condition.")]
        [TypeConverter(typeof(Janus.Windows.Schedule.Design.ImageIndexConverter))]
        [Editor(typeof(Janus.Windows.Schedule.Design.ImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(-1)]
        public int ImageIndex2
        {
            get
            {
                return this.imageIndex2;
            }
            set
            {
                if (this.imageIndex2 != value)
                {
                    this.imageIndex2 = value;
                    // This clears the key so the index is the only setting for slot 2.
                    this.imageKey2 = "";
                    InvalidateSchedule();
                }
            }
        }

        /// <summary>
        /// Represents the image list index value of the third image that will be applied to the appointments that match the condition.
        /// </summary>
        [Editor(typeof(Janus.Windows.Schedule.Design.ImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(Janus.Windows.Schedule.Design.ImageIndexConverter))]
        [Description("Represents the image list index value of the third image that will be applied to the appointments that match the condition.")]
        [DefaultValue(-1)]
        public int ImageIndex3
        {
            get
            {
                return this.imageIndex3;
            }
            set
            {
                if (this.imageIndex3 != value)
                {
                    this.imageIndex3 = value;
                    // This clears the key so the index is the only setting for slot 3.
                    this.imageKey3 = "";
                    InvalidateSchedule();
                }
            }
        }

        /// <summary>
        /// For Internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFormatStyle()
        {
            // Going through the FormatStyle property creates a style if none existed yet, and then
            // resets it.
            this.FormatStyle.Reset();
        }

        /// <summary>
        /// For Internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFormatStyle()
        {
            // The style is skipped when it was never created. This checks the field rather than
            // the property so the check itself does not create a style. It is also skipped when
            // the style still belongs to this condition and IsDefault() returns true.
            if (formatStyle == null)
                return false;
            else
            {
                if (formatStyle.owner == this &&
                    formatStyle.IsDefault())
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Represents the image list index value of the forth image that will be applied to the appointments that match the condition.
        /// </summary>
        [Editor(typeof(Janus.Windows.Schedule.Design.ImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("Represents the image list index value of the forth image that will be applied to the appointments that match the condition.")]
        [DefaultValue(-1)]
        [TypeConverter(typeof(Janus.Windows.Schedule.Design.ImageIndexConverter))]
        public int ImageIndex4
        {
            get
            {
                return this.imageIndex4;
            }
            set
            {
                if (this.imageIndex4 != value)
                {
                    this.imageIndex4 = value;
                    // This clears the key so the index is the only setting for slot 4.
                    this.imageKey4 = "";
                    InvalidateSchedule();
                }
            }
        }

		/// <summary>
		/// Clones the object.
		/// </summary>
		/// <returns>Returns a clone of the instance.</returns>
		public object Clone()
		{
			// The clone is given the same field object and the same value objects. The operator
			// and all other settings are copied below.
			ScheduleFormatCondition item = new ScheduleFormatCondition(this.field, this.conditionOperator, this.value1, this.value2);
            
            item.enabled = this.enabled;
            item.allowMerge = this.allowMerge;
            item.borderColor = this.borderColor;
            // Reading FormatStyle on the source creates a style there if it had none. The clone
            // gets its own copy of that style.
            item.formatStyle = this.FormatStyle.Clone();
            // The copy is owned by the clone, so the clone's ShouldSerializeFormatStyle treats the
            // style as its own and can skip it when it is default.
            item.formatStyle.owner = item;
            item.imageIndex1 = this.imageIndex1;
            item.imageIndex2 = this.imageIndex2;
            item.imageIndex3 = this.imageIndex3;
            item.imageIndex4 = this.imageIndex4;
            item.imageKey1 = this.imageKey1;
            item.imageKey2 = this.imageKey2;
            item.imageKey3 = this.imageKey3;
            item.imageKey4 = this.imageKey4;            
            // A clone starts outside any collection, whatever index the source had.
            item.index = -1;
            item.key = this.key;
            return item;
		}

        /// <summary>
        /// Gets the Schedule control the condition belongs to.
        /// </summary>
        [Browsable(false)]
        public Schedule Schedule
        {
            get
            {
                // The Schedule comes from the owner collection, so a detached condition returns
                // null.
                return this.owner != null ? this.owner.schedule : null;
            }
        }

        /// <summary>
        /// Represents the ScheduleField to compare the value(s).
        /// </summary>
        [Editor(typeof(Janus.Windows.Schedule.Design.FieldEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("Represents the ScheduleField to compare the value(s).")]
		[TypeConverter(typeof(Janus.Windows.Schedule.Design.FieldConverter))]
        [DefaultValue(null)]
        public ScheduleField Field
        {
            get
            {
                return field;
            }
            set
            {
                // Fields are compared by reference, so assigning the same ScheduleField instance
                // does not repaint.
                if (field != value)
                {
                    field = value;
                    InvalidateSchedule();
                }
            }
        }

        /// <summary>
        /// Represents the operator used for comparison.
        /// </summary>
        [DefaultValue(ConditionOperator.Equal)]
        [Description("Represents the operator used for comparison.")]
        public ConditionOperator ConditionOperator
        {
            get
            {
                return this.conditionOperator;
            }
            set
            {
                if (value != this.conditionOperator)
                {
                    this.conditionOperator = value;
                    this.InvalidateSchedule();
                }
            }
        }
        /// <summary>
        /// Represents the object value to compare.
        /// </summary>
        [DefaultValue(null)]
        [Description("Represents the object value to compare")]
        [TypeConverter(typeof(StringConverter))]
        public object Value1
        {
            get
            {
                return value1;
            }
            set
            {
                // For an object property != compares references. Assigning a newly boxed 5 where a
                // boxed 5 is already held therefore still counts as a change and repaints.
                if (value1 != value)
                {
                    value1 = value;
                    InvalidateSchedule();

                }
            }
        }

        /// <summary>
        /// The object value to compare when the condition operator requires two values.
        /// </summary>
        [TypeConverter(typeof(StringConverter))]
        [Description("The object value to compare when the condition operator requires two values.")]
        [DefaultValue(null)]
        public object Value2
        {
            get
            {
                return value2;
            }
            set
            {
                if (value2 != value)
                {
                    value2 = value;
                    InvalidateSchedule();
                }
            }
        }

        /// <summary>
        /// Returns true for a null schedule. Otherwise the condition can be applied only when it
        /// has a field or a filter to test.
        /// </summary>
        internal bool CanApply(Schedule schedule)
        {
	        if (schedule == null)
		        return true;
	        // Example: a condition with neither a field nor a filter returns false for a real
	        // schedule.
	        return field != null || filterCondition != null;
        }

        /// <summary>
        /// Represents the color of the border for to the appointments that match the condition.
        /// </summary>    
        [Description("Represents the color of the border for to the appointments that match the condition.")]
        public Color BorderColor
        {
            get
            {
                return this.borderColor;
            }
            set
            {
                if (this.borderColor != value)
                {
                    this.borderColor = value;
                    InvalidateSchedule();
                }
            }
        }

        private ScheduleFormatStyle formatStyle;

        /// <summary>
        /// The ScheduleFormatStyle object that will be applied to the appointments that match the condition.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("The ScheduleFormatStyle object that will be applied to the appointments that match the condition.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DefaultValue(null)]
        public ScheduleFormatStyle FormatStyle
        {
            get
            {
                if (formatStyle == null)
                {
                    // The style is created on first access with PredefinedStyle.None and this
                    // condition as its owner.
                    this.formatStyle = new ScheduleFormatStyle(this, PredefinedStyle.None);
                }
                return this.formatStyle;
            }
            set
            {
                if (this.formatStyle != value)
                {
                    // The assigned style keeps whatever owner it had. A style owned by another
                    // object is always serialized, even when it is default.
                    this.formatStyle = value;
                    InvalidateSchedule();
                }
            }
        }

        /// <summary>
        /// Represents the key used to identify an object in a colletion.
        /// </summary>
        [Description("Represents the key used to identify an object in a colletion.")]
        [DefaultValue("")]
        public string Key
        {
            get
            {
                return key;
            }
            set
            {
                // The key is stored without repainting, because it only identifies the condition
                // and does not change how appointments are drawn.
                key = value;
            }
        }

        private ScheduleFilterCondition filterCondition;

        /// <summary>
        /// The ScheduleFilterCondition that appointments need to meet in order to apply the FormatStyle associated to this instance in them.
        /// </summary>
        [TypeConverter(typeof(FilterConditionConverter))]
        [Description("The ScheduleFilterCondition that appointments need to meet in order to apply the FormatStyle associated to this instance in them.")]
        [Editor(typeof(Janus.Windows.Schedule.Design.FilterConditionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(null)]
        public ScheduleFilterCondition FilterCondition
        {
            get
            {
                return this.filterCondition;
            }
            set
            {
                // Setting the same filter again skips the relinking below.
                if (this.filterCondition != value)
                {
                    // The old filter is detached and the new one attached, so only the current
                    // filter refers back to this condition.
                    if (this.filterCondition != null)
                        this.filterCondition.container = null;
                    this.filterCondition = value;
                    if (this.filterCondition != null)
                        this.filterCondition.container = this;
                }
            }
        }

        /// <summary>
        /// Decides whether this condition matches an appointment. Checks run in this order: no
        /// Schedule, or neither field nor filter, matches everything; a filter decides alone;
        /// otherwise the field value is tested with the operator.
        /// </summary>
        internal bool Evaluate(ScheduleAppointment appointment)
        {
	        // The data row is read at the start and is used only for bound appointments further
	        // down.
	        object dataRow = appointment.DataRow;
	        // && binds tighter than ||, so this reads: no Schedule, or (no field and no filter).
	        if (this.Schedule == null || this.field == null && this.filterCondition == null)
		        return true;
	        // When a filter is set it decides the result, and the field, operator and values are
	        // not used.
	        if (this.filterCondition != null)
		        return this.filterCondition.Evaluate(appointment);
	        if (this.field == null)
		        return false;
	        object objectOf;
	        // Where the value comes from depends on appointment.IsUnbound(). When that is false and the
	        // appointment has no data row, it never matches, whatever the operator.
	        if (appointment.IsUnbound())
		        objectOf = appointment.GetValue(this.field);
	        else if (dataRow == null)
		        return false;
	        else
		        objectOf = this.Schedule.GetValue(appointment, this.field);
	        // value1 and value2 are converted to the runtime type of the appointment's value, and
	        // the converted values are stored back into the condition. For example, with an int
	        // value of 7 and value1 "5", value1 becomes the int 5. Convert.ChangeType throws when
	        // a value cannot be converted.
	        if (!ScheduleUtility.IsNull(this.value1) && !ScheduleUtility.IsNull(objectOf))
		        this.value1 = Convert.ChangeType(this.value1, objectOf.GetType());
	        if (!ScheduleUtility.IsNull(this.value2) && !ScheduleUtility.IsNull(objectOf))
		        this.value2 = Convert.ChangeType(this.value2, objectOf.GetType());
	        switch (this.conditionOperator)
	        {
		        // The null tests do not look at value1 or value2. Both null and DBNull count as
		        // null.
		        case ConditionOperator.IsNull:
			        return objectOf == null || Convert.IsDBNull(objectOf);
		        case ConditionOperator.NotIsNull:
			        return objectOf != null && !Convert.IsDBNull(objectOf);
		        // Empty means null, DBNull or a string of length zero. A string of spaces such as
		        // " " is not empty.
		        case ConditionOperator.IsEmpty:
			        if (objectOf == null || Convert.IsDBNull(objectOf))
				        return true;
			        if (objectOf is string && (string) objectOf == String.Empty)
				        return true;
			        return false;
		        // This is the exact opposite of IsEmpty, so " " counts as not empty.
		        case ConditionOperator.NotIsEmpty:
			        if (objectOf == null || Convert.IsDBNull(objectOf))
				        return false;
			        if (objectOf is string && (string) objectOf == String.Empty)
				        return false;
			        return true;
		        case ConditionOperator.Equal:
			        // Equal and NotEqual pass the field's CompareIgnoreCase setting to the comparison.
			        return ScheduleUtility.CompareValues(objectOf, this.value1, null, this.field.CompareIgnoreCase) == 0;
		        // NotEqual is the negation of the Equal test and uses the same case setting.
		        case ConditionOperator.NotEqual:
			        return !(ScheduleUtility.CompareValues(objectOf, this.value1, null, this.field.CompareIgnoreCase) == 0);
		        // The range includes both bounds. With value1 10 and value2 20, a value of 20
		        // gives CompareValues(20,10) >= 0 and not CompareValues(20,20) > 0, so it matches.
		        // This comparison does not pass the field's case setting.
		        case ConditionOperator.Between:
			        return ScheduleUtility.CompareValues(objectOf, this.value1, null) >= 0 && !(ScheduleUtility.CompareValues(objectOf, this.value2, null) > 0);
		        case ConditionOperator.Contains:
			        // The text tests use value1 only, and this call is given no case setting.
			        return ScheduleUtility.ContainsText(objectOf, this.value1);
		        case ConditionOperator.EndsWith:
			        return ScheduleUtility.EndsWithText(objectOf, this.value1);
		        case ConditionOperator.BeginsWith:
			        return ScheduleUtility.StartsWithText(objectOf, this.value1);
		        // The ordering tests all compare the appointment's value with value1, using the
		        // sign that CompareValues returns.
		        case ConditionOperator.GreaterThan:
			        return ScheduleUtility.CompareValues(objectOf, this.value1, null) > 0;
		        case ConditionOperator.GreaterThanOrEqualTo:
			        return ScheduleUtility.CompareValues(objectOf, this.value1, null) >= 0;
		        case ConditionOperator.LessThan:
			        return ScheduleUtility.CompareValues(objectOf, this.value1, null) < 0;
		        case ConditionOperator.LessThanOrEqualTo:
			        return ScheduleUtility.CompareValues(objectOf, this.value1, null) <= 0;
		        case ConditionOperator.NotBetween:
			        // This matches only outside the inclusive range. With bounds 10 and 20, a
			        // value of 9 or 21 matches, while 10 and 20 do not.
			        return ScheduleUtility.CompareValues(objectOf, this.value1, null) < 0 || ScheduleUtility.CompareValues(objectOf, this.value2, null) > 0;
		        case ConditionOperator.NotContains:
			        return !ScheduleUtility.ContainsText(objectOf, this.value1);
		        // In and NotIn pass value1 to ContainsValue, together with the field's
		        // CompareIgnoreCase setting.
		        case ConditionOperator.In:
			        if (ScheduleUtility.ContainsValue(objectOf, this.value1, null, this.field.CompareIgnoreCase))
				        return true;
			        return false;
		        case ConditionOperator.NotIn:
			        if (ScheduleUtility.ContainsValue(objectOf, this.value1, null, this.field.CompareIgnoreCase))
				        return false;
			        return true;
		        default:
			        // An operator not listed above never matches.
			        return false;
	        }
        }

        /// <summary>
        /// Repaints the owning Schedule after a property change. A condition that is not in a
        /// collection changes without repainting anything.
        /// </summary>
        internal void InvalidateSchedule()
        {
            if (this.owner != null)
                this.owner.schedule.Invalidate();
        }
	}
}
