/*
 * Defines an hour range (day flags, a start and end time of day, a working-time flag, a lazily
 * created format style, an optional recurrence pattern and a tag) and the collection that holds
 * such ranges for an IHourRangeContainer. The collection hands its container to each range it
 * adds. From then on, changes to a range's day, times, working flag or recurrence call the
 * container's InvalidateWorkingTime, while adding, removing or clearing ranges invalidates the
 * container's TimeLine. Both types write and read themselves as XML layouts: ranges omit default
 * values, and the collection stores ranges under indexed HourRange keys. GetHourRangesByDayofWeek
 * and GetFormatStyle let callers pick ranges by day and find the style for a time of day.
 */
using System;
using System.Collections.Generic;
using Janus.Windows.Common.Layouts;
using System.ComponentModel;
using System.Drawing.Design;
using Janus.Windows.TimeLine.Design;

namespace Janus.Windows.TimeLine
{
    #region TimeLineHourRange

    /// <summary>
    ///     Represents a range of hours in the day.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof( HourRangeConverter))]
    public class TimeLineHourRange :IFormatStyleOwner, IJanusXmlLayoutsSupport
    {
        #region Private Members

        /// <summary>
        /// The starting values of _key, _dayOfWeek, _startHour, _endHour and _isWorkingTime are the
        /// same values Serialize skips and Deserialize falls back to, so a range left at Monday
        /// 8:00–17:00 working time round-trips without writing those entries.
        /// </summary>
        private string _key = "";
        private DayOfWeek _dayOfWeek = DayOfWeek.Monday;
        private TimeSpan _startHour = new TimeSpan(8, 0, 0);
        private TimeSpan _endHour = new TimeSpan(17, 0, 0);
        private bool _isWorkingTime = true;
        private TimeLineFormatStyle _formatStyle;
        private WorkingHourRecurrencePattern _recurrencePattern;
        private object _tag;

        /// <summary>
        /// Position within the owning collection; it stays -1 unless the collection's Deserialize
        /// assigns it, since Add and AddRange leave it untouched.
        /// </summary>
        internal int _index = -1;
        /// <summary>
        /// Set by the collection in Add, AddRange and Deserialize and cleared in Remove; while it
        /// is null, property changes invalidate nothing, the recurrence start date takes a fixed
        /// fallback and the format-style owner reports no TimeLine.
        /// </summary>
        internal IHourRangeContainer _container;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeLineHourRange"/> class.
        /// </summary>
        public TimeLineHourRange()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeLineHourRange"/> class with the specified day of week, start
        /// time and end time.
        /// </summary>
        /// <param name="dayOfWeek"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        public TimeLineHourRange(DayOfWeek dayOfWeek, TimeSpan startTime, TimeSpan endTime)
        {
            // Fields are set directly rather than through the setters, so construction triggers no
            // invalidation.
            _dayOfWeek = dayOfWeek;
            _startHour = startTime;
            _endHour = endTime;
        }

        #endregion

        #region IJanusXmlLayoutsSupport Members

        /// <summary>
        /// The layout identifier is the Key, which is empty unless set.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return Key; }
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
            // Values are read in a set order: key and format style first, then the recurrence
            // pattern, then day, times, working flag and tag; entries missing from the layout fall
            // back to the values the fields start with.
            _key = (string)JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), string.Empty);

            _formatStyle = (TimeLineFormatStyle)JanusLayoutReader.GetPropertyValue(info, "FormatStyle", typeof(TimeLineFormatStyle), null);

            // A deserialized style is pointed back at this range as its owner, which
            // ShouldSerializeFormatStyle later checks.
            if (_formatStyle != null)
            {
                _formatStyle.owner = this;
            }

            // RecurrancePattern
            PropertyValue pValue = info["RecurrencePattern"];
            // The pattern is assigned through the RecurrencePattern setter rather than the field,
            // so its zero start date, day flags and times get filled in, it receives this range as
            // its hourRange, and the container is invalidated when the value changes.
            if (pValue != null)
            {
                WorkingHourRecurrencePattern recurrencePattern = new WorkingHourRecurrencePattern();
                pValue.DeserializeObject(recurrencePattern);
                RecurrencePattern = recurrencePattern;
            }
            else
            {
                // Going through the setter drops any earlier pattern and invalidates the container
                // if a pattern had been set.
                RecurrencePattern = null;
            }

            _dayOfWeek = (DayOfWeek)JanusLayoutReader.GetPropertyValue(info, "DayOfWeek", typeof(DayOfWeek), Janus.Windows.TimeLine.DayOfWeek.Monday);
            _startHour = (TimeSpan)JanusLayoutReader.GetPropertyValue(info, "StartHour", typeof(TimeSpan), new TimeSpan(8, 0, 0));
            _endHour = (TimeSpan)JanusLayoutReader.GetPropertyValue(info, "EndHour", typeof(TimeSpan), new TimeSpan(17, 0, 0));
            _isWorkingTime = (bool)JanusLayoutReader.GetPropertyValue(info, "IsWorkingTime", typeof(bool), true);
            // The tag is stored as text; with a TagType entry it is converted back to that type,
            // so an enum tag written with its FullName returns as the enum value, and if the type
            // lookup or conversion throws, the raw string is kept instead.
            string stringTag = (string)JanusLayoutReader.GetPropertyValue(info, "Tag", typeof(string), null);
            if (stringTag != null)
            {
                string tagType = (string)JanusLayoutReader.GetPropertyValue(info, "TagType", typeof(string), null);

                if (tagType != null)
                {
                    try
                    {
                        Type objectType = TimeLineStoredFilter.FindTagType(tagType);
                        Tag = PropertyValue.ConvertValue(stringTag, objectType);
                    }
                    catch
                    {
                        Tag = stringTag;
                    }
                }
                else
                {
                    // Without TagType the tag was a string when written, so the text itself is the
                    // value.
                    Tag = stringTag;
                }
            }
            else
            {
                Tag = null;
            }
        }

        /// <summary>
        /// Only values that differ from their defaults are written, mirroring the fallbacks in
        /// Deserialize.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (_key != "")
            {
                info.AddValue("Key", Key);
            }


            if (_dayOfWeek != Janus.Windows.TimeLine.DayOfWeek.Monday)
            {
                info.AddValue("DayOfWeek", _dayOfWeek);
            }

            // A format style is written only when the field holds one and its own ShouldSerialize
            // reports something to persist.
            if (_formatStyle != null && _formatStyle.ShouldSerialize())
            {
                info.AddValue("FormatStyle", _formatStyle);
            }

            if (ShouldSerializeStartTime())
            {
                info.AddValue("StartHour", _startHour);
            }

            if (ShouldSerializeEndTime())
            {
                info.AddValue("EndHour", _endHour);
            }

            if (_isWorkingTime != true)
            {
                info.AddValue("IsWorkingTime", _isWorkingTime);
            }


            // Enum tags and other non-string tags get a TagType entry holding the type's full name
            // so Deserialize can convert the text back; string tags are written alone, and
            // Deserialize reads them as plain text.
            if (Tag != null)
            {
                if (Tag.GetType().IsEnum)
                {
                    info.AddValue("TagType", Tag.GetType().FullName);
                }

                if (Tag.GetType().IsEnum)
                {
                    info.AddValue("Tag", Tag);
                }
                else
                {
                    if (Tag.GetType() != typeof(string))
                    {
                        info.AddValue("TagType", Tag.GetType().FullName);
                    }
                    info.AddValue("Tag", Tag);
                }
            }

            // The pattern is written only when present; when the entry is absent, Deserialize sets
            // RecurrencePattern to null.
            if (_recurrencePattern != null)
            {
                info.AddValue("RecurrencePattern", this.RecurrencePattern);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the key associated with this time line hour range.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Description("The key used to identify an object in a colletion.")]
        public string Key
        {
            get
            {
                return _key;
            }
            // Setting the key does not invalidate the container, unlike the day, time and
            // working-time setters.
            set
            {
                _key = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Copies this range via Clone and then overwrites day and times. For example, a Monday
        /// 8:00–17:00 range cloned for Friday 9:00–12:00 keeps its key and style but covers Friday
        /// 9:00–12:00. Fields are set directly, so nothing is invalidated, and the copy has no
        /// container.
        /// </summary>
        internal TimeLineHourRange ClonByDayOfWeek(DayOfWeek dayOfWeek, TimeSpan startTime, TimeSpan endTime)
        {
            TimeLineHourRange cloned = Clone();

            cloned._dayOfWeek = dayOfWeek;
            cloned._startHour = startTime;
            cloned._endHour = endTime;

            return cloned;
        }

        /// <summary>
        /// Builds a new range carrying the day, start, end, key and a clone of the format style;
        /// the copy's _container stays null until a collection adds it.
        /// </summary>
        internal TimeLineHourRange Clone()
        {
            TimeLineHourRange hourRange = new TimeLineHourRange();

            hourRange._dayOfWeek = _dayOfWeek;
            hourRange._endHour = _endHour;

            if (_formatStyle != null)
            {
                hourRange._formatStyle = _formatStyle.Clone();
                hourRange._formatStyle.owner = this;

            }

            hourRange._key = _key;
            hourRange._startHour = _startHour;

            return hourRange;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the day of week associated with the hour range.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(FlagsEnumConverter))]
        [System.ComponentModel.DefaultValue(Janus.Windows.TimeLine.DayOfWeek.Monday)]
        [System.ComponentModel.Editor(typeof(FlagsEnumEditor), typeof(UITypeEditor))]
        public DayOfWeek DayOfWeek
        {
            get
            {
                
                return _dayOfWeek;
            }
            set
            {
                // The day, time and working-flag setters invalidate only on an actual change, so
                // assigning the same value does nothing.
                if (_dayOfWeek != value)
                {
                    _dayOfWeek = value;
                    DoTimeLineInvalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum time for the rows that will be formatted.
        /// </summary>
        [System.ComponentModel.Description("Specifies the minimum time for the rows that will be formatted.")]
        public TimeSpan StartTime
        {
            get
            {
                return _startHour;
            }
            set
            {
                if (_startHour != value)
                {
                    _startHour = value;
                    DoTimeLineInvalidate();
                }
            }
        }

        /// <summary>
        /// Determines whether the StartTime will be serialized.
        /// This member supports .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeStartTime()
        {
            // 8:00 is the StartTime default; Serialize uses this check so only other values are
            // written, and ResetStartTime assigns through the setter so the container is
            // invalidated.
            return !(_startHour.Equals(new TimeSpan(8, 0, 0)));
        }

        /// <summary>
        /// Reset the StartTime property to its default value.
        /// This member supports .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetStartTime()
        {
            if (ShouldSerializeStartTime())
                StartTime = new TimeSpan(8, 0, 0);
        }

        /// <summary>
        /// Gets or sets the maximum time for the rows that will be formatted.
        /// </summary>
        [System.ComponentModel.Description("Specifies the maximum time for the rows that will be formatted.")]
        public TimeSpan EndTime
        {
            get
            {
                return _endHour;
            }
            set
            {
                if (_endHour != value)
                {
                    _endHour = value;
                    DoTimeLineInvalidate();
                }
            }
        }

        /// <summary>
        /// Determines whether the EndTime will be serialized.
        /// This member supports .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeEndTime()
        {
            // 17:00 is the EndTime default; Serialize writes EndTime only when it differs, and
            // ResetEndTime goes through the setter so the container is invalidated.
            return !(_endHour.Equals(new TimeSpan(17, 0, 0)));
        }

        /// <summary>
        /// Reset the EndTime property to its default value.
        /// This member supports .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetEndTime()
        {
            if (ShouldSerializeEndTime())
                EndTime = new TimeSpan(17, 0, 0);
        }

        /// <summary>
        /// Gets the TimeLineFormatStyle associated with this time line hour range.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Description("The TimeLineFormatStyle object used to draw the background of the TimeLine in the specified hour range.")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public TimeLineFormatStyle FormatStyle
        {
            get
            {
                // The style is created lazily with this range passed in, so the property never
                // returns null; Serialize and ShouldSerializeFormatStyle read the field instead so
                // that checking does not create one.
                if (_formatStyle == null)
                    _formatStyle = new TimeLineFormatStyle(this, PredefinedStyle.None);

                return _formatStyle;
            }
        }

        /// <summary>
        ///  Gets or sets a value indicating whether this hour range is working time.
        /// </summary>
        [System.ComponentModel.Localizable(true)]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Description("Specifies whether this hour range should be consider as working time.")]
        public bool IsWorkingTime
        {
            get
            {
                return _isWorkingTime;
            }
            set
            {
                if (_isWorkingTime != value)
                {
                    _isWorkingTime = value;
                    DoTimeLineInvalidate();
                }
            }
        }

        /// <summary>
        /// Represents the recurrence attributes of the HourRange.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.TypeConverter( typeof(Janus.Windows.TimeLine.Design.RecurrencePatternConverter))]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Editor(typeof(Janus.Windows.TimeLine.Design.RecurrencePatternEditor), typeof(UITypeEditor))]
        [System.ComponentModel.Description("Represents the recurrence attributes of the HourRange")]
        public WorkingHourRecurrencePattern RecurrencePattern
        {
            get
            {
                return _recurrencePattern;
            }
            set
            {
                // The fill-in below runs only when a different pattern object is assigned;
                // reassigning the same instance neither refills its fields nor invalidates.
                if (_recurrencePattern != value)
                {
                    _recurrencePattern = value;

                    if (_recurrencePattern != null)
                    {
                        // An unset start date takes the container's MinDate without its time part,
                        // or one month past DateTime.MinValue when there is no container.
                        if (_recurrencePattern.PatternStartDate == DateTime.MinValue)
                        {
                            if (_container != null)
                            {
                                _recurrencePattern.PatternStartDate = _container.MinDate.Date;
                            }
                            else
                            {
                                _recurrencePattern.PatternStartDate = DateTime.MinValue.AddMonths(1);
                            }
                        }

                        // Zero day flags inherit this range's day flags; if those are zero too,
                        // all seven days are set.
                        if (_recurrencePattern.DayOfWeek == 0)
                        {
                            if (_dayOfWeek != 0)
                            {
                                _recurrencePattern.DayOfWeek = _dayOfWeek;
                            }
                            else
                            {
                                // all days of the week
                                _recurrencePattern.DayOfWeek =
                                    Janus.Windows.TimeLine.DayOfWeek.Sunday | Janus.Windows.TimeLine.DayOfWeek.Monday | Janus.Windows.TimeLine.DayOfWeek.Tuesday |
                                    Janus.Windows.TimeLine.DayOfWeek.Wednesday | Janus.Windows.TimeLine.DayOfWeek.Thursday | Janus.Windows.TimeLine.DayOfWeek.Friday |
                                    Janus.Windows.TimeLine.DayOfWeek.Saturday;
                            }
                        }

                        // Zero start and end mean the pattern has no times yet, so it takes them
                        // from this range: a range of 8:00–17:00 gives the pattern a StartTime of
                        // 8:00 and a Duration of 9:00:00.
                        if (_recurrencePattern.StartTime == TimeSpan.Zero && RecurrencePattern.EndTime == TimeSpan.Zero)
                        {
                            // block update until end edit is called.
                            _recurrencePattern.BeginEdit();                           
                            _recurrencePattern.StartTime = this.StartTime;
                            _recurrencePattern.Duration = this.EndTime.Subtract(this.StartTime);
                            
                            // end the blocking.
                            _recurrencePattern.EndEdit();
                        } 
                        
                        // save the owner hour range
                        _recurrencePattern.hourRange = this;
                    }

                    // Invalidation happens both when a pattern is assigned and when it is cleared
                    // to null.
                    DoTimeLineInvalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the object data to associate with the hour range.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                // Tag changes never invalidate; the tag is only carried along and serialized.
                if (_tag != value)
                {
                    _tag = value;
                }
            }
        }

        /// <summary>
        /// Resets the TimeLineFormatStyle to its default values.
        /// This member supports .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFormatStyle()
        {
            // Goes through the FormatStyle getter, so resetting a range without a style first
            // creates one.
            FormatStyle.Reset();
        }

        /// <summary>
        /// Determines whether the TimeLineFormatStyle will be serialized.
        /// This member supports .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFormatStyle()
        {
            // Returns true whenever a style exists and either belongs to another owner or has
            // values to persist; a missing style, or one owned here with nothing to persist, is
            // not serialized.
            if (_formatStyle == null)
                return false;

            if (_formatStyle.owner == this && !_formatStyle.ShouldSerialize())
            {
                return false;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Ranges report changes to their container's InvalidateWorkingTime, whereas the
        /// collection's OnPropertyChanged invalidates the TimeLine directly; with no container
        /// nothing happens.
        /// </summary>
        internal void DoTimeLineInvalidate()
        {
            if (_container != null)
            {
                _container.InvalidateWorkingTime();
            }
        }

        #region IFormatStyleOwner Members

        TimeLine IFormatStyleOwner.TimeLine
        {
            // Style drawing reaches its TimeLine through the container, so a range held by no
            // container yields null.
            get
            {
               if (_container != null)
                    return _container.TimeLine;

                return null;
            }
        }


        #endregion

    }
    #endregion

    #region TimeLineHourRangeCollection

    /// <summary>
    /// Represents a collection of TimeLineHourRange objects.
    /// </summary>
    public class TimeLineHourRangeCollection : System.Collections.CollectionBase
        , IJanusXmlLayoutsSupport
    {
        /// <summary>
        /// Container handed to every range the collection adds or deserializes, and to the
        /// collections built by GetHourRangesByDayofWeek.
        /// </summary>
        private IHourRangeContainer _container;

        /// <summary>
        /// The collection has no identifier of its own; IsCollection and the "HourRange" element
        /// name mark it as a list of ranges.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return null;
            }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return true;
            }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get
            {
                return "HourRange";
            }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            // Rebuilds the list from the consecutive keys HourRange0, HourRange1 and so on;
            // calling Clear first fires OnClearComplete, which invalidates the TimeLine.
            Clear();

            // The first pass creates a blank range for each entry and gives it the container and
            // index; the scan stops at the first missing index, so the keys HourRange0, HourRange1
            // and HourRange3 yield two ranges. Adding through InnerList bypasses Add, so there is
            // no per-range invalidation.
            int i = 0;
            PropertyValue pValue = info["HourRange" + i];
            while (pValue != null)
            {
                TimeLineHourRange hourRange = new TimeLineHourRange();
                this.InnerList.Add(hourRange);
                hourRange._container = _container;
                hourRange._index = i;

                i++;
                pValue = info["HourRange" + i];
            }

            // The second pass reads each entry into the range created for the same index, so each
            // range already holds its container while its own Deserialize runs, for instance when
            // the RecurrencePattern setter looks up MinDate.
            i = 0;
            pValue = info["HourRange" + i];
            while (pValue != null)
            {
                pValue.DeserializeObject(this[i]);

                i++;
                pValue = info["HourRange" + i];
            }
        }

        /// <summary>
        /// Writes ranges in list order as HourRange0 through HourRangeN-1, the key sequence
        /// Deserialize expects.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int i = 0;
            foreach (TimeLineHourRange hourRange in this)
            {
                info.AddValue("HourRange" + i, hourRange);

                i++;
            }
        }

        #region Constructors

        /// <summary>
        /// Private, so code outside the class cannot build a collection without a container.
        /// </summary>
        private TimeLineHourRangeCollection()
        {
        }

        internal TimeLineHourRangeCollection(IHourRangeContainer container)
        {
            this._container = container;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the TimeLine object associated with the HourRangeCollection.
        /// </summary>
        public TimeLine TimeLine
        {
            get
            {
                if (_container != null)
                    return _container.TimeLine;

                return null;
            }
        }

        /// <summary>
        /// Adds specified time line hour range to the collection.
        /// </summary>
        /// <param name="hourRange">A TimeLineHourRange object to add to the collection.</param>
        public void Add(TimeLineHourRange hourRange)
        {
            // The container is handed over before the list add, so the range reports later changes
            // to it; the TimeLine is invalidated once per call.
            hourRange._container = _container;
            List.Add(hourRange);

            OnPropertyChanged();
        }

        /// <summary>
        /// Adds specified array of time line hour ranges to the collection.
        /// </summary>
        /// <param name="hourRanges"></param>
        public void AddRange(TimeLineHourRange[] hourRanges)
        {
            // AddRange invalidates once after the whole array, rather than once per range as
            // repeated Add calls would.
            foreach (TimeLineHourRange hourRange in hourRanges)
            {
                hourRange._container = _container;
                List.Add(hourRange);
            }

            OnPropertyChanged();
        }

        /// <summary>
        /// Removes a time line hour range from the collection.
        /// </summary>
        /// <param name="hourRange"></param>
        public void Remove(TimeLineHourRange hourRange)
        {
            // Clearing the container detaches the removed range, so editing it afterwards
            // invalidates nothing.
            hourRange._container = null;
            List.Remove(hourRange);

            OnPropertyChanged();
        }       

        protected override void OnClearComplete()
        {
            // CollectionBase.Clear calls this after emptying the list, so clearing the collection
            // invalidates the TimeLine.
            base.OnClearComplete();
            OnPropertyChanged();
        }

        /// <summary>
        /// Gets a TimeLineHourRange by its index in the collection.
        /// </summary>
        public TimeLineHourRange this[int index]
        {
            get
            {
                return ((TimeLineHourRange)(List[index]));
            }
        }

        /// <summary>
        /// Gets a TimeLineHourRange by its key in the collection.
        /// </summary>
        public TimeLineHourRange this[string key]
        {
            get
            {
                // Linear search with case-sensitive string comparison; with duplicate keys the
                // first in list order wins, and a missing key throws ArgumentOutOfRangeException.
                foreach (TimeLineHourRange hourRange in List)
                {
                    if (hourRange.Key == key)
                        return hourRange;
                }
                throw new ArgumentOutOfRangeException("The specified '" + key + "' does not exist in the collection.");
            }
        }


        #endregion

        /// <summary>
        /// Finds the first range, in list order, whose span holds the time, with the start included
        /// and the end excluded: for a range of 8:00–17:00, 16:59 matches and 17:00 does not. The
        /// match's format style is applied to the given style, and no match returns null. Day flags
        /// are not checked here.
        /// </summary>
        internal TimeLineFormatStyle GetFormatStyle(TimeSpan value, TimeLineFormatStyle style)
        {
            foreach (TimeLineHourRange hourRange in List)
            {
                if (value >= hourRange.StartTime && value < hourRange.EndTime)
                {
                    return style.ApplyStyle(hourRange.FormatStyle);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns a new collection, sharing the container, that holds the same range objects whose
        /// day flags overlap the given ones; a Monday|Friday range matches Friday. Because the
        /// result is filled through Add, each match also invalidates the TimeLine.
        /// </summary>
        internal TimeLineHourRangeCollection GetHourRangesByDayofWeek(DayOfWeek day)
        {
            TimeLineHourRangeCollection hourRanges = new TimeLineHourRangeCollection(_container);

            foreach (TimeLineHourRange range in List)
            {
                if ((range.DayOfWeek & day) != 0)
                    hourRanges.Add(range);
            }

            return hourRanges;
        }

        internal void OnPropertyChanged()
        {
            // Invalidates the whole TimeLine only when the container exposes one.
            if (this.TimeLine != null)
                this.TimeLine.Invalidate();
        }
    }

    #endregion
}
