/*
 * Models an appointment owner: a value that appointments are matched against, plus display text,
 * an image reference, visibility, and its own hour ranges and working-hours schema. An owner is
 * linked to a schedule only through the owner collection it sits in. Until then, the Schedule
 * property is null, change notifications and the uniqueness check are skipped, and the calendar
 * settings it reports fall back to fixed defaults. Text, image and value changes ask the schedule
 * to rebuild its views. The owner also saves and restores itself through the layout reader and
 * writer, writing only values that differ from its defaults.
 */
using System.Drawing.Design;
using System;
using System.ComponentModel;
using Janus.Windows.Schedule.Design;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Schedule
{
    /// <summary>
    /// Represents an object that can be found in the Schedule AppointmentOwnersCollection.
    /// </summary>
    [TypeConverter(typeof(AppointmentOwnerConverter))]
    public class ScheduleAppointmentOwner : IJanusXmlLayoutsSupport, ICalendarOwner
    {
        #region IJanusXmlLayoutsSupport implementation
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
            // Each read supplies the same default that Serialize uses to decide what to omit, so a
            // missing key restores the constructor default; for example, an absent mImageIndex
            // becomes -1.
            this.imageIndex = (int)JanusLayoutReader.GetPropertyValue(info, "mImageIndex", typeof(int), -1);
            this.imageKey = (string)JanusLayoutReader.GetPropertyValue(info, "bImageKey", typeof(string), "");
            this.key = (string)JanusLayoutReader.GetPropertyValue(info, "cKey", typeof(string), string.Empty);
            this.text = (string)JanusLayoutReader.GetPropertyValue(info, "mText", typeof(string), string.Empty);
            this.visible = (Boolean)JanusLayoutReader.GetPropertyValue(info, "mVisible", typeof(Boolean), true);

            string mValue = (string)JanusLayoutReader.GetPropertyValue(info, "mValue", typeof(String), null);
            string mValueType;
            // The value is stored as text with an optional type name. With a type name it is
            // converted back; without one it stays a string. Any exception from resolving the type
            // or converting falls back to the raw string.
            if (mValue != null)
            {
                mValueType = (string)JanusLayoutReader.GetPropertyValue(info, "mValueType", typeof(string), null);
                try
                {
                    if (mValueType != null)
                    {
                        // Type.GetType with a name that is not assembly-qualified finds only types
                        // in the calling assembly or mscorlib, which covers framework primitives
                        // such as System.Int32.
                        Type t = Type.GetType(mValueType);
                        this.value = PropertyValue.ConvertValue(mValue, t);
                    }
                    else
                        this.value = mValue;
                }
                catch
                {
                    this.value = mValue;
                }

            }
            else
                this.value = null;


            string mTag = (string)JanusLayoutReader.GetPropertyValue(info, "mTag", typeof(String), null);
            string mTagType;

            // The tag follows the same pattern as the value: it is converted when a type name was
            // stored, and left as the raw string otherwise or on failure.
            if (mTag != null)
            {
                mTagType = (string)JanusLayoutReader.GetPropertyValue(info, "mTagType", typeof(string), null);
                if (mTagType != null)
                {
                    try
                    {
                        Type t = Type.GetType(mTagType);
                        this.tag = PropertyValue.ConvertValue(mTag, t);
                    }
                    catch
                    {
                        this.tag = mTag;
                    }

                }
                else
                    this.tag = mTag;
            }
            else
                this.tag = null;
            // The hour-range collection is rebuilt before the schema because the schema is
            // constructed around it. Any stored ranges are loaded into the new collection in
            // place.
            PropertyValue mDayViewHourRanges = info["mDayViewHourRanges"];
            this.dayViewHourRanges = new ScheduleHourRangeCollection(this);
            if (mDayViewHourRanges != null)
                mDayViewHourRanges.DeserializeObject(dayViewHourRanges);

            // The schema is recreated so that it wraps the new collection; its saved state is then
            // loaded into it.
            this.workingHourSchema = new WorkingHoursSchema(this, this.dayViewHourRanges);
            PropertyValue mScheduleViewSchema = info["mScheduleViewSchema"];
            if (mScheduleViewSchema != null)
                mScheduleViewSchema.DeserializeObject(this.workingHourSchema);
        }
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            // Defaults are skipped so the layout carries only what differs from them: an image
            // index of -1, an empty image key, an empty key, null or empty text and true
            // visibility are not written.
            if (imageIndex != -1)
                info.AddValue("mImageIndex", imageIndex);
            if (imageKey.Length > 0)
                info.AddValue("bImageKey", imageKey);
            if (key != string.Empty)
                info.AddValue("cKey", key);
            if (!string.IsNullOrEmpty(text))
                info.AddValue("mText", text);
            if (!visible)
                info.AddValue("mVisible", visible);
            // Non-string values also record their full type name so Deserialize can convert them
            // back. An int value of 5 writes mValueType System.Int32 and mValue 5, while a string
            // value writes mValue alone.
            if (value != null)
            {
                if (value.GetType() != typeof(string))
                    info.AddValue("mValueType", value.GetType().FullName);
                info.AddValue("mValue", value);
            }
            // Both branches record a type name for any non-string tag, enum or not, and each key
            // is written once. An enum tag writes mTagType in the first test and mTag in the first
            // branch. A non-enum object writes both in the else branch. A string writes only mTag.
            if (tag != null)
            {
                if (tag.GetType().IsEnum)
                    info.AddValue("mTagType", tag.GetType().FullName);
                if (tag.GetType().IsEnum)
                {
                    info.AddValue("mTag", tag);
                }
                else
                {
                    if (tag.GetType() != typeof(string))
                        info.AddValue("mTagType", tag.GetType().FullName);
                    info.AddValue("mTag", tag);
                }
            }

            // The schema is written only when it reports content, so an untouched schema leaves no
            // entry and Deserialize builds a fresh one.
            if (workingHourSchema.HasContent())
            {
                info.AddValue("mScheduleViewSchema", workingHourSchema);
            }
        }
        #endregion IJanusXmlLayoutsSupport implementation

        #region ICalendarOwner implementation
        ScheduleDayOfWeek ICalendarOwner.FirstDayOfWeek
        {
            get
            {
                // Calendar settings come from the schedule once the owner is in a collection. A
                // detached owner reports Sunday as the first day, Monday to Friday as the work
                // week, and one month past DateTime.MinValue as the minimum date.
                if (this.Schedule != null)
                    return this.Schedule.FirstDayOfWeek;
                else
                    return ScheduleDayOfWeek.Sunday;
            }
        }
        ScheduleDayOfWeek ICalendarOwner.WorkWeek
        {
            get
            {
                if (this.Schedule != null)
                    return this.Schedule.WorkWeek;
                else
                    return ScheduleDayOfWeek.Monday | ScheduleDayOfWeek.Tuesday | ScheduleDayOfWeek.Wednesday |
                           ScheduleDayOfWeek.Thursday | ScheduleDayOfWeek.Friday;
            }
        }
        void ICalendarOwner.InvalidateHour()
        {
            // Sets the schedule's hour-layout flag and then redraws; a detached owner does
            // nothing.
            if (this.Schedule != null)
            {
                this.Schedule.hourLayoutChanged = true;
                this.Schedule.RedrawControls();
            }
        }
        DateTime ICalendarOwner.MinDate
        {
            get
            {
                if (this.Schedule != null)
                    return this.Schedule.MinDate;
                else
                    return DateTime.MinValue.AddMonths(1);
            }
        }
        Schedule ICalendarOwner.Schedule
        {
            get
            {
                return this.Schedule;
            }
        }
        #endregion ICalendarOwner implementation
        /// <summary>
        /// These field defaults match the Serialize skip rules: empty text, image index -1 and an
        /// empty image key.
        /// </summary>
        private string text = "";
        private int imageIndex = -1;
        private String imageKey = "";

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ScheduleAppointmentOwner class.
        /// </summary>
        /// <param name="Value">The value that identifies an appointment that belongs to this owner.</param>
        /// <param name="text">The display text of the owner.</param>
        public ScheduleAppointmentOwner(object Value, string text)
        {
            // No uniqueness check runs here because the owner has no collection yet; only the
            // Value setter consults the collection.
            this.value = Value;
            this.text = text;
            // Each constructor creates the hour ranges first and then the schema around them, the
            // same order Deserialize uses.
            this.dayViewHourRanges = new ScheduleHourRangeCollection(this);
            this.workingHourSchema = new WorkingHoursSchema(this, this.dayViewHourRanges);
        }

        /// <summary>
        /// Initializes a new instance of the ScheduleAppointmentOwner class.
        /// </summary>
        public ScheduleAppointmentOwner()
        {
            this.dayViewHourRanges = new ScheduleHourRangeCollection(this);
            this.workingHourSchema = new WorkingHoursSchema(this, this.dayViewHourRanges);
        }

        /// <summary>
        /// Initializes a new instance of the ScheduleAppointmentOwner class.
        /// </summary>
        /// <param name="Value">The value that identifies an appointment that belongs to this owner.</param>
        /// <param name="text">The display text of the owner.</param>
        /// <param name="imageIndex">The index of the AppointmentOwner's image.</param>
        public ScheduleAppointmentOwner(object Value, string text, int imageIndex)
        {
            this.value = Value;
            this.text = text;
            this.imageIndex = imageIndex;
            this.dayViewHourRanges = new ScheduleHourRangeCollection(this);
            this.workingHourSchema = new WorkingHoursSchema(this, this.dayViewHourRanges);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Represents the Schedule control owning the AppointmentOwner.
        /// </summary>
        [Browsable(false)]
        public Schedule Schedule
        {
            get
            {
                // Resolved through the collection on every read, so it returns null until the
                // owner is in a collection.
                if (this.collection != null)
                    return this.collection.Schedule;
                return null;
            }
        }

        /// <summary>
        /// Represents the text of the AppointmentOwner.
        /// </summary>
        [Description("The text of the ScheduleAppointmentOwner.")]
        [DefaultValue("")]
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                // Only a real change calls OnChanged, which rebuilds the schedule's views when the
                // owner is attached.
                if (this.text != value)
                {
                    this.text = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets a reference to a user-defined object.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public object Tag
        {
            get
            {
                return this.tag;
            }
            set
            {
                // Tag changes notify no one, unlike the other properties.
                if (this.tag != value)
                    this.tag = value;
            }
        }

        /// <summary>
        /// Gets or sets the index of an image that will be displayed on the AppointmentOwner object.
        /// </summary>
        [DefaultValue(-1)]
        [Editor(typeof(ImageIndexEditor), typeof(UITypeEditor))]
        [Description("Represents the image list index of the image displayed on the ScheduleAppointmentOwner")]
        [TypeConverter(typeof(ImageIndexConverter))]
        public int ImageIndex
        {
            get
            {
                return this.imageIndex;
            }
            set
            {
                // Image index and image key are exclusive: setting an index clears the key, and
                // setting a key resets the index to -1. Assigning the current index again changes
                // nothing, so the key survives.
                if (this.imageIndex != value)
                {
                    this.imageIndex = value;
                    this.imageKey = "";
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the key accessor for the image in the ImageList control.
        /// </summary>
        [Editor(typeof(ImageKeyEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(ImageKeyConverter))]
        [Description("The key accessor for the image in the ImageList displayed on the ScheduleAppointmentOwner")]
        [DefaultValue("")]
        public String ImageKey
        {
            get
            {
                return this.imageKey;
            }
            set
            {
                // Null is normalized to empty, so this setter never stores null and Serialize can
                // read the key's Length.
                if (value == null) value = "";
                if (this.imageKey != value)
                {
                    this.imageKey = value;
                    this.imageIndex = -1;
                    OnChanged();

                }
            }

        }

        private void OnChanged()
        {
            if (collection != null)
                this.collection.schedule.ResetViews(false);
        }
        /// <summary>
        /// Starts at -1; the property only reads this field.
        /// </summary>
        internal int index = -1;
        /// <summary>
        /// Represents the zero-based index number of the ScheduleAppointmentOwner within the collection.
        /// </summary>
        [Browsable(false)]
        public int Index
        {
            get
            {
                return index;
            }
        }
        private string key = "";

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
                // The key is stored without notification or a uniqueness check; it also serves as
                // the layout identifier.
                this.key = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether an object is visible in the Schedule control.
        /// </summary>
        [Description("Indicates whether the ScheduleAppointmentOwner is visible or hidden.")]
        [DefaultValue(true)]
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                if (this.visible != value)
                {
                    // Hiding is refused only when all four conditions hold: the owner is attached,
                    // it is the schedule's current owner, the new value is false, and the schedule
                    // reports that text editing is in progress. Showing an owner, or hiding any
                    // other owner, goes through.
                    if (this.collection != null && this.collection.schedule.CurrentOwner != null && this.collection.schedule.CurrentOwner.Equals(this) &&
                        !value && !this.Schedule.IsNotEditingText())
                        throw new System.InvalidOperationException("You cannot hide current AppointmentOwner during edition process.");
                    this.visible = value;
                    // Visibility changes rebuild the views with true, unlike the false used for
                    // text, image and value changes.
                    if (this.collection != null)
                        this.collection.schedule.ResetViews(true);
                }

            }
        }

        private bool visible = true;

        #endregion

        #region Methods

        /// <summary>
        /// Indicates whether the specified value of this owner is same as another owner value.
        /// </summary>
        /// <returns><c>true</c> if the specified value is the same as another owner value;
        /// otherwise, <c>false</c>.</returns>
        internal bool ValueEquals(object other)
        {
            // Reference equality is checked first, which also makes two nulls equal. After that,
            // the owner's value decides through its own Equals, so a null value matches only a
            // null argument.
            if (value == other)
                return true;
            else if (value != null && value.Equals(other))
                return true;
            return false;
        }
        #endregion

        #region Miscellaneous
        /// <summary>
        /// Represents the collection of ScheduleHourRange object used to format the rows in the Schedule control.
        /// </summary>
        [Browsable(false)]
        [Obsolete("This property is obsolete. Use WorkingHourSchema.WorkingHoursRange property instead.")]
        [Description("Represents the collection of ScheduleHourRange object used to format the rows in the Schedule control.")]
        public ScheduleHourRangeCollection DayViewHourRanges
        {
            // The collection returned here is the same instance passed to the schema's
            // constructor.
            get { return this.dayViewHourRanges; }
        }
        private ScheduleHourRangeCollection dayViewHourRanges;
        private WorkingHoursSchema workingHourSchema;
        /// <summary>
        /// Represents the schema for the update of the working hours schema within the schedule control.
        /// </summary>
        [Browsable(false)]
        public WorkingHoursSchema WorkingHourSchema
        {
            get { return this.workingHourSchema; }
        }

        /// <summary>
        /// Represents the object value to compare with the appointments.
        /// </summary>
        [DefaultValue(null)]
        [Description("Represents the object value to compare with the appointments.")]
        [TypeConverter(typeof(System.ComponentModel.StringConverter))]
        public object Value
        {
            get
            {
                return this.value;
            }
            set
            {
                // The comparison is by reference, so assigning a freshly boxed 5 over an existing
                // 5 still runs the body.
                if (this.value != value)
                {
                    if (this.collection != null)
                    {
                        // The uniqueness check runs before the field is written, so an exception
                        // from it leaves the old value in place.
                        this.collection.EnsureUniqueValue(value);
                    }
                    this.value = value;
                    if (this.collection != null)
                        this.collection.schedule.ResetViews(false);
                }
            }
        }

        private object value;
        private object tag;

        /// <summary>
        /// True when the given value is this owner's value (the value an appointment's Owner holds).
        /// </summary>
        internal bool IsOwnerValue(object value)
        {
            // object.Equals returns true for two nulls or the same reference, false when only one
            // side is null, and otherwise defers to the stored value's Equals.
            return object.Equals(this.value, value);
        }
        #endregion Miscellaneous
        /// <summary>
        /// Links the owner to its collection and, through it, to the schedule; while it is null,
        /// notifications and the uniqueness check are skipped.
        /// </summary>
        internal ScheduleAppointmentOwnerCollection collection;
    }
}
