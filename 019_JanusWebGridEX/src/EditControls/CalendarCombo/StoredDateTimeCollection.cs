using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Collections;
using Janus.Web.GridEX.EditControls.CalendarCombo.Design;

namespace Janus.Web.GridEX.EditControls.CalendarCombo
{
    /// <summary>
    /// Defines a collection of StoredDateTimes.
    /// </summary>
    [
    PersistChildren(false),
    ControlBuilderAttribute(typeof(JNSBN)),
    ParseChildren(false)
    ]
    public class StoredDateTimeCollection : System.Collections.CollectionBase, System.Web.UI.IParserAccessor
    {
        String mNamingProperty;

        /// <summary>
        /// Initializes a new instance of the StoredDateTimeCollection class.
        /// </summary>
        public StoredDateTimeCollection()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the StoredDateTimeCollection class.
        /// </summary>
        /// <param name="dateTimeArray">Specify an array of DateTime objects.</param>
        public StoredDateTimeCollection(DateTime[] dateTimeArray)
            : this()
        {
            AddRange(dateTimeArray);
        }

        #region Public properties

        /// <summary>
        /// Gets or sets the name of the property for the StoredDateTimeDataCollection object that is used for naming the items.
        /// </summary>
        public string NamingProperty
        {
            get
            {
                return mNamingProperty;
            }
            set
            {
                mNamingProperty = value;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Adds the specified array of StoredDateTime objects to the collection.
        /// </summary>
        /// <param name="dateTimeArray">An array of DateTime objects to be added to the collection.</param>
        public void AddRange(DateTime[] dateTimeArray)
        {
            foreach (DateTime dateTime in dateTimeArray)
            {
                List.Add(new StoredDateTime(dateTime));
            }
        }

        /// <summary>
        /// Copies the elements of the collection object to a DateTime array.
        /// </summary>
        /// <returns>Returns a DateTime array.</returns>
        public DateTime[] CopyToDateTimeArray()
        {
            DateTime[] dateTimeArray = new DateTime[this.Count];
            for (int i = 0; i < this.Count; i++)
            {
                dateTimeArray[i] = ((StoredDateTime)List[i]).Date;
            }

            return dateTimeArray;
        }

        #endregion

        #region IParserAccessor Members

        void IParserAccessor.AddParsedSubObject(object obj)
        {
            if (obj is StoredDateTime)
            {
                List.Add((StoredDateTime)obj);
            }
        }

        #endregion
    }

    /// <summary>
    /// Represents a date in the StoredDateTimes collection.
    /// </summary>
    public class StoredDateTime
    {
        private DateTime mDate;

        /// <summary>
        /// Initializes a new instance of the StoredDateTime class.
        /// </summary>
        public StoredDateTime()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the StoredDateTime class.
        /// </summary>
        /// <param name="dateTime">Specify a DateTime value.</param>
        public StoredDateTime(DateTime dateTime)
        {
            this.mDate = dateTime;
        }

        /// <summary>
        /// Gets or sets the Date value of the StoredDateTime object.
        /// </summary>
        public DateTime Date
        {
            get
            {
                return mDate;
            }
            set
            {
                mDate = value;
            }
        }
    }
}
