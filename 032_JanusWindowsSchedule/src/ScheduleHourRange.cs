/*
 * Defines time-of-day ranges on a calendar and an owner-bound list that holds them. Each range has
 * a set of weekdays, a working-time flag, optional row styles, an optional recurrence pattern and
 * a tag. The list gives its ICalendarOwner to each range it receives. Changes to a range's day,
 * times, working flag, pattern or styles call that owner's InvalidateHour. Drawing code asks the
 * list for the ranges matching a day, then for the style covering a given time. Both types save
 * and load through IJanusXmlLayoutsSupport: the list stores each range under an indexed key, and
 * each range writes only values that differ from its defaults.
 */
namespace Janus.Windows.Schedule
{
    using Janus.Windows.Common.Layouts;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Stores ranges for one ICalendarOwner. Add, AddRange, Remove and Clear each end by calling
    /// the owner's InvalidateHour once, when there is an owner.
    /// </summary>
    public class ScheduleHourRangeCollection : CollectionBase, IJanusXmlLayoutsSupport
    {
        /// <summary>
        /// Owner handed to each added range. It may be null; then added ranges keep whatever owner
        /// they had and nothing is invalidated.
        /// </summary>
        private ICalendarOwner owner;

        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return (string)null;
            }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Reads ranges stored under consecutive keys made of the element prefix and an index from
        /// 0. Reading stops at the first index with no value, so a gap ends the list. The Clear
        /// call runs OnClearComplete and so invalidates the owner once.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            this.Clear();
            // First pass: creates an empty range for every stored index and adds it through
            // InnerList. InnerList skips CollectionBase's hooks and the per-Add invalidation, so
            // every entry exists with its owner and position before any is filled.
            int index1 = 0;
            for (PropertyValue index2 = info[global::a.bck("ᒱᓘᓞᓛᒻᓊᓗᓐᓎ") + (object)index1]; index2 != null; index2 = info[global::a.bck("ᒱᓘᓞᓛᒻᓊᓗᓐᓎ") + (object)index1])
            {
                ScheduleHourRange scheduleHourRange = new ScheduleHourRange();
                this.InnerList.Add((object)scheduleHourRange);
                scheduleHourRange.Owner = this.owner;
                scheduleHourRange.collectionIndex = index1;
                ++index1;
            }
            int index3 = 0;
            // Second pass: fills each created range from its stored value in the same index order.
            // The counts match because both loops stop at the same missing key.
            for (PropertyValue index2 = info[global::a.bck("ᒱᓘᓞᓛᒻᓊᓗᓐᓎ") + (object)index3]; index2 != null; index2 = info[global::a.bck("ᒱᓘᓞᓛᒻᓊᓗᓐᓎ") + (object)index3])
            {
                index2.DeserializeObject((object)this[index3]);
                ++index3;
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            // Writes ranges in list order under the prefix plus 0, 1, 2 and so on, the form
            // Deserialize reads back. An empty list writes no entries.
            int num = 0;
            foreach (ScheduleHourRange scheduleHourRange in this)
            {
                info.AddValue(global::a.bck("ᒱᓘᓞᓛᒻᓊᓗᓐᓎ") + (object)num, (object)scheduleHourRange);
                ++num;
            }
        }

        /// <summary>
        /// This string is also the prefix of the per-item keys used by Serialize and Deserialize.
        /// </summary>
        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get
            {
                return global::a.bck("ᒱᓘᓞᓛᒻᓊᓗᓐᓎ");
            }
        }

        /// <summary>
        /// Null when the list has no owner.
        /// </summary>
        public Schedule Schedule
        {
            get
            {
                if (this.owner != null)
                    return this.owner.Schedule;
                return (Schedule)null;
            }
        }

        /// <summary>
        /// Owner is assigned only when the list has one, so adding to an owner-less list leaves the
        /// range's previous owner in place. List.Add goes through CollectionBase's insert hooks,
        /// and duplicates are not checked.
        /// </summary>
        public void Add(ScheduleHourRange hourRange)
        {
            if (this.owner != null)
                hourRange.Owner = this.owner;
            this.List.Add((object)hourRange);
            this.InvalidateOwner();
        }

        /// <summary>
        /// Works like Add for each item, but invalidates the owner once after the loop rather than
        /// per item. A null array throws before anything is added.
        /// </summary>
        public void AddRange(ScheduleHourRange[] hourRanges)
        {
            foreach (ScheduleHourRange scheduleHourRange in hourRanges)
            {
                if (this.owner != null)
                    scheduleHourRange.Owner = this.owner;
                this.List.Add((object)scheduleHourRange);
            }
            this.InvalidateOwner();
        }

        public void Remove(ScheduleHourRange hourRange)
        {
            // The range is detached before the list is touched.
            hourRange.Owner = (ICalendarOwner)null;
            this.List.Remove((object)hourRange);
            this.InvalidateOwner();
        }

        /// <summary>
        /// Runs after any Clear, including the one at the start of Deserialize. It invalidates the
        /// owner but leaves Owner set on the ranges that were removed.
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            this.InvalidateOwner();
        }

        public ScheduleHourRange this[int index]
        {
            get
            {
                return (ScheduleHourRange)this.List[index];
            }
        }

        /// <summary>
        /// Linear search returning the first range whose Key equals the argument by ordinal
        /// comparison, so with duplicate keys the later ones are unreachable here. No match throws
        /// ArgumentOutOfRangeException naming the key.
        /// </summary>
        public ScheduleHourRange this[string key]
        {
            get
            {
                foreach (ScheduleHourRange scheduleHourRange in (IEnumerable)this.List)
                {
                    if (scheduleHourRange.Key == key)
                        return scheduleHourRange;
                }
                throw new ArgumentOutOfRangeException(global::a.bck("ᒽᓑᓎᓛᓎᒉᓒᓜᒉᓗᓘᒉᓘᓋᓓᓎᓌᓝᒉᓠᓒᓝᓑᒉᒐ") + key + global::a.bck("ᒐᒉᓔᓎᓢᒉᓒᓗᒉᓝᓑᓎᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒗ"));
            }
        }

        /// <summary>
        /// Returns the style for a row at the given time of day, or null when no range covers it.
        /// Ranges are half-open: 08:00–17:00 covers 16:59 but not 17:00. The first match in list
        /// order wins, so with 08:00–17:00 listed before 12:00–13:00, a time of 12:30 takes the
        /// first range's style. Reading either style property creates an empty style on that range
        /// if it had none.
        /// </summary>
        internal ScheduleFormatStyle GetFormatStyle(TimeSpan time, bool alternating, ScheduleFormatStyle stylesFromDefinition)
        {
            foreach (ScheduleHourRange scheduleHourRange in (IEnumerable)this.List)
            {
                if (time >= scheduleHourRange.StartTime && time < scheduleHourRange.EndTime)
                {
                    if (alternating)
                        return stylesFromDefinition.Override(scheduleHourRange.AlternatingFormatStyle);
                    return stylesFromDefinition.Override(scheduleHourRange.FormatStyle);
                }
            }
            return (ScheduleFormatStyle)null;
        }

        /// <summary>
        /// Builds a new list with the same owner, holding the ranges whose day flags overlap the
        /// given ones. For example, a Monday|Tuesday range matches Tuesday. The ranges are the same
        /// objects, not copies, and each Add call invalidates the owner again.
        /// </summary>
        internal ScheduleHourRangeCollection GetRangesForDay(ScheduleDayOfWeek day)
        {
            ScheduleHourRangeCollection rangeCollection = new ScheduleHourRangeCollection(this.owner);
            foreach (ScheduleHourRange scheduleHourRange in (IEnumerable)this.List)
            {
                if ((scheduleHourRange.DayOfWeek & day) != ScheduleDayOfWeek.None)
                    rangeCollection.Add(scheduleHourRange);
            }
            return rangeCollection;
        }

        /// <summary>
        /// Does nothing when the list has no owner.
        /// </summary>
        internal void InvalidateOwner()
        {
            if (this.owner == null)
                return;
            this.owner.InvalidateHour();
        }

        /// <summary>
        /// Leaves owner null; only code inside this class can call it.
        /// </summary>
        private ScheduleHourRangeCollection()
        {
        }

        /// <summary>
        /// The owner may be null.
        /// </summary>
        internal ScheduleHourRangeCollection(ICalendarOwner owner)
        {
            this.owner = owner;
        }
    }

    /// <summary>
    /// A time-of-day span on selected weekdays with its own row styles. It points to at most one
    /// ICalendarOwner, which the collection assigns.
    /// </summary>
    [TypeConverter(typeof(HourRangeConverter))]
    public class ScheduleHourRange : IFormatStyleOwner, IJanusXmlLayoutsSupport
    {
        private object tag;
        private WorkingHourRecurrencePattern recurrencePattern;
        private ScheduleFormatStyle formatStyle;
        private ScheduleFormatStyle alternatingFormatStyle;
        private ICalendarOwner owner;
        /// <summary>
        /// The defaults here, the Deserialize fallbacks and the ShouldSerialize/Reset methods must
        /// agree: working time, empty key, Monday, 08:00 and 17:00. Serialize omits a value equal
        /// to its default, and Deserialize restores that default.
        /// </summary>
        private bool isWorkingTime = true;
        private string key = string.Empty;
        private ScheduleDayOfWeek dayOfWeek = ScheduleDayOfWeek.Monday;
        private TimeSpan startTime = new TimeSpan(8, 0, 0);
        private TimeSpan endTime = new TimeSpan(17, 0, 0);
        /// <summary>
        /// Position assigned when the collection deserializes this range; -1 otherwise.
        /// </summary>
        internal int collectionIndex = -1;

        public ScheduleHourRange()
        {
        }

        /// <summary>
        /// Stores the times as given, with no check that the start precedes the end.
        /// </summary>
        public ScheduleHourRange(ScheduleDayOfWeek dayOfWeek, TimeSpan startTime, TimeSpan endTime)
        {
            this.dayOfWeek = dayOfWeek;
            this.startTime = startTime;
            this.endTime = endTime;
        }

        public ScheduleHourRange(ScheduleDayOfWeek dayOfWeek, TimeSpan startTime, TimeSpan endTime, bool workingTime)
        {
            this.dayOfWeek = dayOfWeek;
            this.startTime = startTime;
            this.endTime = endTime;
            this.isWorkingTime = workingTime;
        }

        int IFormatStyleOwner.DefaultAlpha
        {
            get
            {
                return -1;
            }
        }

        AlphaMode IFormatStyleOwner.BackColorAlphaMode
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

        AlphaMode IFormatStyleOwner.ForeColorAlphaMode
        {
            get
            {
                return AlphaMode.Empty;
            }
        }

        /// <summary>
        /// Null until the range has an owner.
        /// </summary>
        Schedule IFormatStyleOwner.Schedule
        {
            get
            {
                if (this.Owner != null)
                    return this.Owner.Schedule;
                return (Schedule)null;
            }
        }

        /// <summary>
        /// Style changes are routed to the owner's InvalidateHour.
        /// </summary>
        void IFormatStyleOwner.InvalidateFormatStyleLayout()
        {
            this.InvalidateOwner();
        }

        /// <summary>
        /// The layout identifier is the range's Key, which is empty by default.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return this.key;
            }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return false;
            }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get
            {
                return (string)null;
            }
        }

        /// <summary>
        /// Reads each property with a fallback equal to the field default, so values that Serialize
        /// skipped come back as defaults. Fields are assigned directly and don't invalidate the
        /// owner, except through the RecurrencePattern setter.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            this.key = (string)JanusLayoutReader.GetPropertyValue(info, global::a.bck("ᒴᓎᓢ"), typeof(string), (object)string.Empty);
            this.formatStyle = (ScheduleFormatStyle)JanusLayoutReader.GetPropertyValue(info, global::a.bck("ᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(ScheduleFormatStyle), (object)null);
            // Links the loaded style to this range, so its changes invalidate this range's owner.
            if (this.formatStyle != null)
                this.formatStyle.owner = (IFormatStyleOwner)this;
            // The pattern is set before the day and times below are read. Any day, start time and
            // duration the setter fills in therefore come from the values the fields hold at this
            // point.
            PropertyValue propertyValue = info[global::a.bck("ᒻᓎᓌᓞᓛᓛᓎᓗᓌᓎᒹᓊᓝᓝᓎᓛᓗ")];
            if (propertyValue != null)
            {
                WorkingHourRecurrencePattern recurrencePattern = new WorkingHourRecurrencePattern();
                propertyValue.DeserializeObject((object)recurrencePattern);
                // Going through the setter fills in missing pattern values, links the pattern back
                // to this range and invalidates the owner. A missing entry sets the pattern to
                // null.
                this.RecurrencePattern = recurrencePattern;
            }
            else
                this.RecurrencePattern = (WorkingHourRecurrencePattern)null;
            this.alternatingFormatStyle = (ScheduleFormatStyle)JanusLayoutReader.GetPropertyValue(info, global::a.bck("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(ScheduleFormatStyle), (object)null);
            if (this.alternatingFormatStyle != null)
                this.alternatingFormatStyle.owner = (IFormatStyleOwner)this;
            this.dayOfWeek = (ScheduleDayOfWeek)JanusLayoutReader.GetPropertyValue(info, global::a.bck("ᒭᓊᓢᒸᓏᓀᓎᓎᓔ"), typeof(ScheduleDayOfWeek), (object)ScheduleDayOfWeek.Monday);
            this.startTime = (TimeSpan)JanusLayoutReader.GetPropertyValue(info, global::a.bck("ᒼᓝᓊᓛᓝᒽᓒᓖᓎ"), typeof(TimeSpan), (object)new TimeSpan(8, 0, 0));
            this.endTime = (TimeSpan)JanusLayoutReader.GetPropertyValue(info, global::a.bck("ᒮᓗᓍᒽᓒᓖᓎ"), typeof(TimeSpan), (object)new TimeSpan(17, 0, 0));
            this.isWorkingTime = (bool)JanusLayoutReader.GetPropertyValue(info, global::a.bck("ᒲᓜᓀᓘᓛᓔᓒᓗᓐᒽᓒᓖᓎ"), typeof(bool), (object)true);
            // A tag with a stored type name is converted back to that type, and if conversion
            // throws the raw string is kept. Without a type name, the tag is the string itself.
            string str1 = (string)JanusLayoutReader.GetPropertyValue(info, global::a.bck("ᒽᓊᓐ"), typeof(string), (object)null);
            if (str1 != null)
            {
                string str2 = (string)JanusLayoutReader.GetPropertyValue(info, global::a.bck("ᒽᓊᓐᒽᓢᓙᓎᒷᓊᓖᓎ"), typeof(string), (object)null);
                if (str2 != null)
                {
                    try
                    {
                        // The stored name is a FullName, not assembly-qualified, so Type.GetType
                        // finds it only in the calling assembly or the core library.
                        this.tag = PropertyValue.ConvertValue(str1, Type.GetType(str2));
                    }
                    catch
                    {
                        this.tag = (object)str1;
                    }
                }
                else
                    this.tag = (object)str1;
            }
            else
                this.tag = (object)null;
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            // Each value is written only when it differs from the default that Deserialize falls
            // back to.
            if (this.key != string.Empty)
                info.AddValue(global::a.bck("ᒴᓎᓢ"), (object)this.key);
            if (this.dayOfWeek != ScheduleDayOfWeek.Monday)
                info.AddValue(global::a.bck("ᒭᓊᓢᒸᓏᓀᓎᓎᓔ"), (object)this.dayOfWeek);
            // A style whose check IsDefault() is true is not written; Deserialize then leaves that style
            // null.
            if (this.formatStyle != null && !this.formatStyle.IsDefault())
                info.AddValue(global::a.bck("ᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), (object)this.formatStyle);
            if (this.alternatingFormatStyle != null && !this.alternatingFormatStyle.IsDefault())
                info.AddValue(global::a.bck("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), (object)this.alternatingFormatStyle);
            if (this.ShouldSerializeStartTime())
                info.AddValue(global::a.bck("ᒼᓝᓊᓛᓝᒽᓒᓖᓎ"), (object)this.startTime);
            if (this.ShouldSerializeEndTime())
                info.AddValue(global::a.bck("ᒮᓗᓍᒽᓒᓖᓎ"), (object)this.endTime);
            if (!this.isWorkingTime)
                info.AddValue(global::a.bck("ᒲᓜᓀᓘᓛᓔᓒᓗᓐᒽᓒᓖᓎ"), (object)this.isWorkingTime);
            // Enum tags, and tags of any type other than string, are written with their type's
            // FullName so Deserialize can convert them back. A string tag is written alone and
            // reads back as a string.
            if (this.tag != null)
            {
                if (this.tag.GetType().IsEnum)
                    info.AddValue(global::a.bck("ᒽᓊᓐᒽᓢᓙᓎᒷᓊᓖᓎ"), (object)this.tag.GetType().FullName);
                if (this.tag.GetType().IsEnum)
                {
                    ((Enum)this.tag).GetType();
                    info.AddValue(global::a.bck("ᒽᓊᓐ"), this.tag);
                }
                else
                {
                    if (this.tag.GetType() != typeof(string))
                        info.AddValue(global::a.bck("ᒽᓊᓐᒽᓢᓙᓎᒷᓊᓖᓎ"), (object)this.tag.GetType().FullName);
                    info.AddValue(global::a.bck("ᒽᓊᓐ"), this.tag);
                }
            }
            // The pattern is written only when set. When the entry is absent, Deserialize sets the
            // pattern to null.
            if (this.recurrencePattern == null)
                return;
            info.AddValue(global::a.bck("ᒻᓎᓌᓞᓛᓛᓎᓗᓌᓎᒹᓊᓝᓝᓎᓛᓗ"), (object)this.RecurrencePattern);
        }

        /// <summary>
        /// An object that is serializer or deserialized along with the HourRange.
        /// </summary>
        [Browsable(false)]
        public object Tag
        {
            get
            {
                return this.tag;
            }
            // Uses reference comparison. Changing the tag doesn't invalidate the owner.
            set
            {
                if (this.tag == value)
                    return;
                this.tag = value;
            }
        }

        /// <summary>
        /// Indicates whether the time range represented by this class 
        /// is considered as working time.
        /// </summary>
        [DefaultValue(true), Description("Indicates whether the time range represented by this class is considered as working time")]
        public bool IsWorkingTime
        {
            get
            {
                return this.isWorkingTime;
            }
            // Only an actual change invalidates the owner.
            set
            {
                if (this.isWorkingTime == value)
                    return;
                this.isWorkingTime = value;
                this.InvalidateOwner();
            }
        }

        /// <summary>
        /// Key used to identify the ScheduleHourRange in a collection
        /// </summary>
        [DefaultValue(""), Description("The key used to identify an object in a colletion.")]
        public string Key
        {
            get
            {
                return this.key;
            }
            // Not checked for uniqueness and doesn't invalidate the owner. The string indexer
            // returns the first range with a given key.
            set
            {
                this.key = value;
            }
        }

        /// <summary>
        /// Returns a copy moved to another day and time span. The copy has no owner, so these
        /// setters invalidate nothing.
        /// </summary>
        internal ScheduleHourRange CloneFor(ScheduleDayOfWeek day, System.TimeSpan startTime, System.TimeSpan endTime)
        {
            ScheduleHourRange scheduleHourRange = this.Clone();
            scheduleHourRange.DayOfWeek = day;
            scheduleHourRange.StartTime = startTime;
            scheduleHourRange.EndTime = endTime;
            return scheduleHourRange;
        }

        /// <summary>
        /// Returns a clone of the HourRange.
        /// </summary>
        /// <returns></returns>
        public ScheduleHourRange Clone()
        {
            // The copy has no owner and no recurrence pattern, and it shares the same tag object.
            // The style fields are read directly, so cloning never creates styles. Cloned styles
            // keep this source range as their owner, so on the copy both ShouldSerialize style
            // methods return true for them whenever they exist.
            ScheduleHourRange scheduleHourRange = new ScheduleHourRange();
            if (this.alternatingFormatStyle != null)
            {
                scheduleHourRange.alternatingFormatStyle = this.alternatingFormatStyle.Clone();
                scheduleHourRange.alternatingFormatStyle.owner = (IFormatStyleOwner)this;
            }
            scheduleHourRange.DayOfWeek = this.dayOfWeek;
            scheduleHourRange.EndTime = this.endTime;
            if (this.formatStyle != null)
            {
                scheduleHourRange.formatStyle = this.formatStyle.Clone();
                scheduleHourRange.formatStyle.owner = (IFormatStyleOwner)this;
            }
            scheduleHourRange.Key = this.key;
            scheduleHourRange.StartTime = this.startTime;
            scheduleHourRange.IsWorkingTime = this.isWorkingTime;
            scheduleHourRange.Tag = this.tag;
            return scheduleHourRange;
        }

        /// <summary>
        /// Indicates the day of the week when the range applies to.
        /// </summary>
        [Editor(typeof(FlagsEnumEditor), typeof(UITypeEditor)), DefaultValue(ScheduleDayOfWeek.Monday), TypeConverter(typeof(FlagsEnumConverter))]
        public ScheduleDayOfWeek DayOfWeek
        {
            get
            {
                return this.dayOfWeek;
            }
            // An attached recurrence pattern isn't updated here. The pattern copies the range's
            // day only when it is assigned with no day of its own.
            set
            {
                if (this.dayOfWeek == value)
                    return;
                this.dayOfWeek = value;
                this.InvalidateOwner();
            }
        }

        /// <summary>
        /// Specifies the recurrence pattern associated with this hour range.
        /// </summary>
        [Editor(typeof(Janus.Windows.Schedule.Design.RecurrencePatternEditor), typeof(UITypeEditor)), Description("The a RecurrencePattern object that represents the recurrence attributes of the HourRange"), DefaultValue((string)null), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(Janus.Windows.Schedule.Design.RecurrencePatternConverter))]
        public WorkingHourRecurrencePattern RecurrencePattern
        {
            get
            {
                return this.recurrencePattern;
            }
            // Fills in the values a new pattern lacks, links it to this range, then invalidates
            // the owner.
            set
            {
                if (this.recurrencePattern == value)
                    return;

                this.recurrencePattern = value;

                if (this.recurrencePattern != null)
                {
                    // A pattern without a start date starts on the owner's MinDate. When there is
                    // no owner, it starts one month after DateTime.MinValue.
                    if (this.recurrencePattern.PatternStartDate == DateTime.MinValue)
                    {
                        if (this.Owner != null)
                            this.recurrencePattern.PatternStartDate = this.Owner.MinDate.Date;
                        else
                            this.recurrencePattern.PatternStartDate = DateTime.MinValue.AddMonths(1);
                    }
                    // A pattern without days takes this range's days, or all seven days when this
                    // range's days are None.
                    if (this.recurrencePattern.DayOfWeek == ScheduleDayOfWeek.None)
                    {
                        if (this.dayOfWeek != ScheduleDayOfWeek.None)
                            this.recurrencePattern.DayOfWeek = this.dayOfWeek;
                        else
                            this.recurrencePattern.DayOfWeek = ScheduleDayOfWeek.Sunday | ScheduleDayOfWeek.Monday | ScheduleDayOfWeek.Tuesday | ScheduleDayOfWeek.Wednesday | ScheduleDayOfWeek.Thursday | ScheduleDayOfWeek.Friday | ScheduleDayOfWeek.Saturday;
                    }
                    // Only when both the start and end are zero does the pattern take this range's
                    // times. For 08:00–17:00 that gives a start of 08:00 and a Duration of 9
                    // hours; an end before the start gives a negative Duration.
                    if (this.recurrencePattern.StartTime == TimeSpan.Zero && this.RecurrencePattern.EndTime == TimeSpan.Zero)
                    {
                        this.recurrencePattern.BeginEdit();
                        this.recurrencePattern.StartTime = this.StartTime;
                        this.recurrencePattern.Duration = this.EndTime.Subtract(this.StartTime);
                        this.recurrencePattern.EndEdit();
                    }

                    // Links the pattern back to this range. Replacing or clearing the pattern
                    // doesn't reset the old pattern's link.
                    this.recurrencePattern.hourRange = this;
                }

                // Also runs for null, so clearing the pattern invalidates too.
                this.InvalidateOwner();
            }
        }
        
		/// <summary>
        /// Starting time of the time range represented by this instance.
        /// </summary>
        [Description("Specifies the minimum time for the rows that will be formatted.")]
        public System.TimeSpan StartTime
        {
            get
            {
                return this.startTime;
            }
            // Not checked against EndTime. If the start is not before the end, GetFormatStyle
            // never matches the range.
            set
            {
                if (this.startTime == value)
                    return;

                this.startTime = value;
                this.InvalidateOwner();
            }
        }

        /// <summary>
        /// Designer ShouldSerialize/Reset pair, also used by Serialize. The 08:00 value must match
        /// the field initializer and the Deserialize fallback.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeStartTime()
        {
            return !this.startTime.Equals(new System.TimeSpan(8, 0, 0));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetStartTime()
        {
            // Goes through the setter, so the owner is invalidated only when the value actually
            // changes.
            if (!this.ShouldSerializeStartTime())
                return;
            this.StartTime = new System.TimeSpan(8, 0, 0);
        }

        /// <summary>
        /// Ending time of the time range represented by this instance.
        /// </summary>
        [Description("Specifies the maximum time for the rows that will be formatted.")]
        public System.TimeSpan EndTime
        {
            get
            {
                return this.endTime;
            }
            set
            {
                if (this.endTime == value)
                    return;
                this.endTime = value;
                this.InvalidateOwner();
            }
        }

        /// <summary>
        /// Same pattern as the start time, using the 17:00 default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeEndTime()
        {
            return !this.endTime.Equals(new System.TimeSpan(17, 0, 0));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetEndTime()
        {
            if (!this.ShouldSerializeEndTime())
                return;
            this.EndTime = new System.TimeSpan(17, 0, 0);
        }

        /// <summary>
        /// Specifies the visual formatting characteristics of 
        /// the cell ranges covered by this HourRange.
        /// </summary>
        /// <remarks>
        /// <para>These characteristics apply to the cells ranges covered by this hour range when the schedule is in day or work week views.</para>
        /// </remarks>
        [Description("The ScheduleFormatStyle object used to draw the background of the rows, in the hour range, when the Schedule is in day or work week views."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter))]
        public ScheduleFormatStyle FormatStyle
        {
            // Created on first read with PredefinedStyle.None and this range as owner, so reading
            // the property makes the field non-null. Serialize and ShouldSerializeFormatStyle then
            // skip the style while IsDefault() is true.
            get
            {
                if (this.formatStyle == null)
                {
                    this.formatStyle = new ScheduleFormatStyle((IFormatStyleOwner)this, PredefinedStyle.None);
                }
                return this.formatStyle;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFormatStyle()
        {
            // Reading FormatStyle here creates the style before resetting it, if it did not exist
            // yet.
            this.FormatStyle.Reset();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFormatStyle()
        {
            // Reads the field, not the property, so this check never creates a style.
            if (this.formatStyle == null)
                return false;
            // A style linked to another range is always serialized; one linked to this range is
            // serialized only when IsDefault() is false.
            if (this.formatStyle.owner == this)
                return !this.formatStyle.IsDefault();
            return true;
        }

        /// <summary>
        /// Specifies the visual formatting characteristics of 
        /// alternate cell ranges covered by this HourRange.
        /// </summary>
        /// <remarks>
        /// <para>These characteristics apply to the cells ranges covered by this hour range when the schedule is in day or work week views.</para>
        /// </remarks>
        [Description("The ScheduleFormatStyle object used to draw the background of alternating rows, in the hour range, when the Schedule is in day or work week views."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter))]
        public ScheduleFormatStyle AlternatingFormatStyle
        {
            // Created lazily on first read, like FormatStyle.
            get
            {
                if (this.alternatingFormatStyle == null)
                {
                    this.alternatingFormatStyle = new ScheduleFormatStyle((IFormatStyleOwner)this, PredefinedStyle.None);
                }
                return this.alternatingFormatStyle;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetAlternatingFormatStyle()
        {
            this.AlternatingFormatStyle.Reset();
        }

        /// <summary>
        /// Applies the same rule as ShouldSerializeFormatStyle to the alternating style.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAlternatingFormatStyle()
        {
            if (this.alternatingFormatStyle == null)
                return false;
            if (this.alternatingFormatStyle.owner == this)
                return !this.alternatingFormatStyle.IsDefault();
            return true;
        }

        internal ICalendarOwner Owner
        {
            get
            {
                return this.owner;
            }
            // Set by the collection. Changing it invalidates neither the old owner nor the new
            // one.
            set
            {
                if (this.owner == value)
                    return;
                this.owner = value;
            }
        }

        /// <summary>
        /// Every change that affects drawing ends here. Without an owner it does nothing.
        /// </summary>
        internal void InvalidateOwner()
        {
            if (this.Owner == null)
                return;
            this.Owner.InvalidateHour();
        }
    }
}
