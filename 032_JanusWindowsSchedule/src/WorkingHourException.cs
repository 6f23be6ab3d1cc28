/*
 * Represents a stretch of dates during which working hours follow an hour range of their own. The
 * exception owns that hour range and sets itself as the range's owner. The schedule is reached
 * only through the exception collection this object belongs to. Date changes notify that
 * collection. The object saves and restores its key, dates, hour range and tag through the layout
 * reader and writer, omitting the key and dates when they hold their defaults.
 */
using System;
using System.ComponentModel;
using Janus.Windows.Schedule.Design;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Schedule
{
    /// <summary>
    /// Represents an exception to the working hours over a range of dates.
    /// </summary>
    [TypeConverter(typeof(ExceptionConverter))]
    public class WorkingHourException : ICalendarOwner, IJanusXmlLayoutsSupport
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
            // Start and End are read separately with DateTime.MinValue as the default, mirroring
            // Serialize, which omits either end when it equals DateTime.MinValue.
            this.key = (string)JanusLayoutReader.GetPropertyValue(info, "cKey", typeof(string), string.Empty);
            this.dateRange = new DateRange(DateTime.MinValue, DateTime.MinValue);
            this.dateRange.Start = (DateTime)JanusLayoutReader.GetPropertyValue(info, "mDateRangeStart", typeof(DateTime), DateTime.MinValue);
            this.dateRange.End = (DateTime)JanusLayoutReader.GetPropertyValue(info, "mDateRangeEnd", typeof(DateTime), DateTime.MinValue);

            PropertyValue mHourRange = info["mHourRange"];
            // A fresh hour range gets this exception as its owner before its saved contents load.
            // With no stored range, it keeps whatever the parameterless ScheduleHourRange
            // constructor gives, not the all-day range the constructors build.
            this.hourRange = new ScheduleHourRange();
            this.hourRange.Owner = this;
            if (mHourRange != null)
                mHourRange.DeserializeObject(this.hourRange);

            #region Tag
            string mTag = (string)JanusLayoutReader.GetPropertyValue(info, "mTag", typeof(String), null);
            string mTagType;
            // A stored type name converts the tag back; without one, or if resolving or converting
            // throws, the raw string is kept.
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
                else this.tag = mTag;
            }
            else
                this.tag = null;
            #endregion Tag
        }
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (this.key != string.Empty)
                info.AddValue("cKey", this.key);

            if (dateRange.Start != DateTime.MinValue)
                info.AddValue("mDateRangeStart", dateRange.Start);

            if (dateRange.End != DateTime.MinValue)
                info.AddValue("mDateRangeEnd", dateRange.End);

            // The hour range is written unconditionally, unlike the key and dates.
            info.AddValue("mHourRange", this.hourRange);

            #region Tag serialization
            if (tag != null)
            {
                // Any non-string tag gets mTagType exactly once: an enum writes it here and
                // returns after mTag, and any other type writes it two tests below. A string tag
                // writes only mTag.
                if (tag.GetType().IsEnum)
                    info.AddValue("mTagType", tag.GetType().FullName);
                if (tag.GetType().IsEnum)
                {
                    info.AddValue("mTag", tag);
                    return;
                }
                if (tag.GetType() != typeof(string))
                    info.AddValue("mTagType", tag.GetType().FullName);
                info.AddValue("mTag", tag);
            }
            #endregion
        }
        #endregion

        #region ICalendarOwner implementation
        ScheduleDayOfWeek ICalendarOwner.FirstDayOfWeek
        {
            get
            {
                if (this.hourRange != null && this.hourRange.Owner != null)
                    return this.hourRange.Owner.FirstDayOfWeek;
                else
                    return ScheduleDayOfWeek.Sunday;
            }
        }
        ScheduleDayOfWeek ICalendarOwner.WorkWeek
        {
            get
            {
                if (this.hourRange != null && this.hourRange.Owner != null)
                    return this.hourRange.Owner.WorkWeek;
                else
                    return ScheduleDayOfWeek.Monday | ScheduleDayOfWeek.Tuesday | ScheduleDayOfWeek.Wednesday |
                           ScheduleDayOfWeek.Thursday | ScheduleDayOfWeek.Friday;
            }
        }
        Schedule ICalendarOwner.Schedule
        {
            get
            {
                return this.Schedule;
            }
        }
        /// <summary>
        /// Flags the schedule's hour layout as changed and redraws; nothing happens while the
        /// exception is outside a collection.
        /// </summary>
        void ICalendarOwner.InvalidateHour()
        {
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
                // A detached exception reports one month past DateTime.MinValue as the minimum
                // date.
                if (this.Schedule != null)
                    return this.Schedule.MinDate;
                else
                    return DateTime.MinValue.AddMonths(1);
            }
        }
        #endregion ICalendarOwner implementation
        private string key = "";
        #region Member variables
        private DateRange dateRange;
        private ScheduleHourRange hourRange;
        private Object tag;
        #endregion Member variables

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the WorkingHourException class.
        /// </summary>
        /// <param name="dateRange"> The dateRange at which this exception will occur.</param>
        public WorkingHourException(DateRange dateRange)
        {
            this.dateRange = dateRange;
            // All seven day flags with a zero-to-24-hour span make the default hour range cover
            // every hour of every day.
            ScheduleDayOfWeek mDaysFlag = ScheduleDayOfWeek.Sunday | ScheduleDayOfWeek.Monday | ScheduleDayOfWeek.Tuesday
                                           | ScheduleDayOfWeek.Wednesday | ScheduleDayOfWeek.Thursday | ScheduleDayOfWeek.
                                               Friday | ScheduleDayOfWeek.Saturday;
            this.hourRange = new ScheduleHourRange(mDaysFlag, new TimeSpan(0), new TimeSpan(24, 0, 0));
            // The range's Owner points back at this exception, as Deserialize also sets it.
            this.hourRange.Owner = this;
        }

        /// <summary>
        /// Initializes a new instance of the WorkingHourException class.
        /// </summary>
        /// <param name="date"> The date at which this exception will occur.</param>
        public WorkingHourException(DateTime date)
            : this(new DateRange(date.Date, date.Date.AddDays(1)))
        {
        }

        /// <summary>
        /// Initializes a new instance of the WorkingHourException class.
        /// </summary>
        public WorkingHourException()
            : this(new DateRange(DateTime.Today, DateTime.Today.AddDays(1)))
        {
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Return a copy of this WorkingHourException
        /// </summary>
        /// <returns></returns>
        public WorkingHourException Clone()
        {
            // The clone starts from the parameterless constructor, whose today range and all-day
            // hour range are then overwritten. Setting DateRange through the property calls
            // OnChanged, which does nothing because the clone has no collection.
            WorkingHourException whe = new WorkingHourException();

            whe.DateRange = this.dateRange;

            // The hour range is cloned, while the tag is assigned as it is, so both objects hold
            // the same tag object.
            whe.hourRange = this.hourRange.Clone();
            whe.key = this.key;
            whe.tag = this.tag;

            return whe;
        }
        #endregion Methods

        #region Properties
        /// <summary>
        /// The dateRange of the WorkingHourException. This property cannnot be null.
        /// </summary>
        [Description("Specifies the date at which this exception occurs.")]
        public DateRange DateRange
        {
            get
            {
                return this.dateRange;
            }
            set
            {
                // Each assignment is reported to the collection through OnChanged, while Key
                // changes notify nothing.
                this.dateRange = value;
                OnChanged();
            }
        }
        /// <summary>
        /// Specifies the ScheduleHourRange object for the Exception: e.g., the template for this Exception.
        /// </summary>
        [Description("Represents the object used to format the background of the rows in the Schedule control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(HourRangeConverter))]
        public ScheduleHourRange HourRange
        {
            get
            {
                // Get-only, so callers change the range in place, which is why the designer
                // serializes its contents.
                return this.hourRange;
            }
        }
        /// <summary>
        /// The key of the WorkingHourException, it also used to identify an object in a collection.
        /// </summary>
        [Description("The key used to identify an object in a colletion.")]
        [DefaultValue("")]
        public string Key
        {
            get
            {
                return this.key;
            }
            set
            {
                // Also serves as the layout identifier; setting it sends no change notification.
                this.key = value;
            }
        }
        /// <summary>
        /// Gets a reference to a user-defined object.
        /// </summary>
        [Browsable(false)]
        public Object Tag
        {
            get
            {
                // Read-only from outside; only Deserialize and Clone assign it.
                return this.tag;
            }
        }

        /// <summary>
        /// Represents the Schedule control owning the WorkingHourException.
        /// </summary>
        [Browsable(false)]
        public Schedule Schedule
        {
            get
            {
                // Null until the exception is placed in a collection.
                if (this.collection != null)
                    return this.collection.Schedule;
                return null;
            }
        }
        #endregion Properties

        #region InternalMethods
        internal WorkingHourExceptionCollection collection;

        private void OnChanged()
        {
            // Forwards date changes to the collection, if there is one.
            if (this.collection != null)
                this.collection.CollectionChanged();
        }
        #endregion InternalMethods
    }
}
