/*
 * Describes a span of dates whose working time follows its own TimeLineHourRange instead of the
 * control's regular ranges. A new exception gets an hour range covering all seven days from
 * midnight to 24 hours, and it registers itself as that range's container. The internal collection
 * field is set and cleared by WorkingHourExceptionCollection. The TimeLine, invalidation and the
 * IHourRangeContainer values all go through that field, and they fall back to fixed defaults while
 * the exception is detached. Layout serialization saves the key, the non-minimum dates, the hour
 * range and an optional tag with enough type information to rebuild it.
 */
using System;
using System.ComponentModel;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Represents a work week exception.
	/// </summary>
	[TypeConverter(typeof(Janus.Windows.TimeLine.Design.ExceptionConverter))]
	public class WorkingHourException :IHourRangeContainer, IJanusXmlLayoutsSupport 
	{
		private DateRange dateRange;
		private TimeLineHourRange range;
		private string key = "";
		private object tag;
		/// <summary>
		/// Set by the owning collection on insert and cleared on remove; null while the exception
		/// belongs to no collection.
		/// </summary>
		internal WorkingHourExceptionCollection collection;

		/// <summary>
		/// Initializes a new instance of the <see cref="WorkingHourException"/> class.
		/// </summary>
		public WorkingHourException(DateRange dateRange)
		{
			this.dateRange = dateRange;
			// All seven flags combined give the value 127, so the default hour range applies on
			// every day.
			DayOfWeek workDays = DayOfWeek.Sunday |
				DayOfWeek.Monday |
				DayOfWeek.Tuesday |
				DayOfWeek.Wednesday |
				DayOfWeek.Thursday|
				DayOfWeek.Friday |
				DayOfWeek.Saturday;
			this.range = new TimeLineHourRange(workDays, TimeSpan.Zero, new TimeSpan(24, 0, 0));
			// Linking the range back makes this object its IHourRangeContainer, through which the
			// range reaches the control.
			range._container = this;
		}

		/// <summary>
		/// Defaults to the single day from midnight today to midnight tomorrow.
		/// </summary>
		public WorkingHourException()
			: this(new DateRange(DateTime.Today, DateTime.Today.AddDays(1)))
		{
		}

		/// <summary>
		/// Specifies the date at which this exception occurs.
		/// </summary>
		[Description("Specifies the date at which this exception occurs.")]
		public DateRange DateRange
		{
			get{ return this.dateRange; }
			set 
			{
				this.dateRange = value;
				// A redraw is requested only while the exception is in a collection; changing Key
				// never requests one.
				InvalidateTimeLine();
			}
		}

		/// <summary>
		/// Represents the object used to format the background of the rows in the TimeLine control. 
		/// </summary>
		[TypeConverter(typeof(Janus.Windows.TimeLine.Design.HourRangeConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Represents the object used to format the background of the rows in the TimeLine control.")]
		public TimeLineHourRange HourRange
		{
			get { return this.range; }
		}

		/// <summary>
		/// The key used to identify an object in a colletion.
		/// </summary>
		[DefaultValue("")]
        [Description("The key used to identify an object in a colletion.")]
		public string Key
		{
			get{ return key; }
			set{ key = value; }
		}

		/// <summary>
		/// Gets an object associated to this condition.
		/// </summary>
		[Browsable(false)]
		public object Tag
		{
			// Read-only here; it is assigned only when a layout is deserialized.
			get{return this.tag;}
		}

		/// <summary>
		/// Gets the <see cref="TimeLine"/> object used by this instance.
		/// </summary>
		[Browsable(false)]
		public TimeLine TimeLine
		{
			get
			{
				if (collection != null) return collection.TimeLine;
				else return null;
			}
		}

		private void InvalidateTimeLine()
		{
			if(collection != null)
					collection.InvalidateTimeLine();
		}

		#region IHourRangeContainer Members

		TimeLine IHourRangeContainer.TimeLine
		{
			get { return TimeLine; }
		}

		void IHourRangeContainer.InvalidateWorkingTime()
		{
            // Invalidates the control directly rather than going through the collection.
            if (this.TimeLine != null)
                this.TimeLine.Invalidate();
		}

		DateTime IHourRangeContainer.MinDate
		{
			get 
			{ 
				if (TimeLine!=null)
					return TimeLine.MinDate;
                // A detached exception reports one month after DateTime.MinValue.
                return DateTime.MinValue.AddMonths(1);
			}
		}

		DayOfWeek IHourRangeContainer.FirstDayOfWeek
		{
			get
			{
				if (TimeLine != null)
					return TimeLine.FirstDayOfWeek;
				// Detached fallback: weeks start on Sunday.
				return DayOfWeek.Sunday;
			}
		}

		DayOfWeek IHourRangeContainer.WorkWeek
		{
			get
			{
				if (TimeLine != null)
					return TimeLine.WorkWeek;
				// Detached fallback: Monday to Friday, which is flag value 62.
				return DayOfWeek.Monday | DayOfWeek.Tuesday | DayOfWeek.Wednesday | DayOfWeek.Thursday | DayOfWeek.Friday;
			}
		}

		#endregion

		#region Serialization

        string IJanusXmlLayoutsSupport.Identifier
        {
            // The key serves as this element's layout identifier.
            get { return this.key; }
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
            this.key = (string)JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), string.Empty);
            // Dates missing from the layout default to DateTime.MinValue, the same value that
            // Serialize leaves out.
            this.dateRange = new DateRange(DateTime.MinValue, DateTime.MinValue);
            this.dateRange.Start = (DateTime)JanusLayoutReader.GetPropertyValue(info, "DateRange.Start", typeof(DateTime), DateTime.MinValue);
            this.dateRange.End = (DateTime)JanusLayoutReader.GetPropertyValue(info, "DateRange.End", typeof(DateTime), DateTime.MinValue);
            PropertyValue p = info["HourRange"];
            // A fresh hour range replaces the old one and is relinked to this container before
            // loading. It keeps the TimeLineHourRange defaults when the layout has no HourRange
            // entry.
            this.range = new TimeLineHourRange();
            range._container = this;
            if (p != null)
                p.DeserializeObject(this.range);
            // Tag is read as its stored text. With a type name, it is converted back through
            // TimeLineStoredFilter.FindTagType, and if the lookup or the conversion throws, the
            // raw text is kept.
            string typeName = (string)JanusLayoutReader.GetPropertyValue(info, "Tag", typeof(string), null);
            if (typeName != null)
            {
                string typeFullName = (string)JanusLayoutReader.GetPropertyValue(info, "Tag.TypeFullName", typeof(string), null);
                if (typeFullName != null)
                {
                    try
                    {
                        Type t = TimeLineStoredFilter.FindTagType(typeFullName);
                        this.tag = PropertyValue.ConvertValue(typeName, t);
                    }
                    catch {
                        this.tag = typeName;
                    }
                }
				else
				{
					// No type name means the tag was saved as a string, so it is kept as text.
					this.tag = typeName;
					return;
				}
            }
            else this.tag = null;
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            // Key and dates are omitted when they are at their defaults, while HourRange is always
            // written.
            if (key != string.Empty)
                info.AddValue("Key", this.key);
            if (this.dateRange.Start!= DateTime.MinValue)
                info.AddValue("DateRange.Start", this.dateRange.Start);
            if (this.dateRange.End != DateTime.MinValue)
                info.AddValue("DateRange.End", this.dateRange.End);
            info.AddValue("HourRange", this.range);
            if (this.tag != null)
            {
                // Enum tags record their type's full name and return right after writing the
                // value.
                if (this.tag.GetType().IsEnum)
                    info.AddValue("Tag.TypeFullName", this.tag.GetType().FullName);
                if (this.tag.GetType().IsEnum)
                {
                    info.AddValue("Tag", this.tag);
                    return;
                }
                // Other non-string tags also record the type name. Strings are written alone, and
                // Deserialize reads them back as text.
                if (this.tag.GetType() != typeof(string))
                    info.AddValue("Tag.TypeFullName", this.tag.GetType().FullName);
                info.AddValue("Tag", this.tag);
            }     

        }
		#endregion
	}
}
