/*
 * Describes one total shown in the group header rows of a TimeLine: the field to summarize, the
 * aggregate function, an optional filter that limits which rows are counted, and the prefix,
 * suffix and format used to render the result. Field, AggregateFunction, FilterCondition and Key
 * are stored by JanusGroupTotalBase, while the display settings are held here. Two of those
 * setters reject null, and one rejects undefined enum values. Layout serialization writes only
 * values that differ from their defaults and reads them back, restoring the field from its index
 * in the owning TimeLine. CanAttach decides whether the total is complete enough to be used.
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
	/// Represents a total calculation made on a <see cref="JanusFieldBase"/> in the <see cref="JanusGroupBase"/> objects of a <see cref="TimeLine"/>.
	/// </summary>
    public class TimeLineGroupHeaderTotal : JanusGroupTotalBase, IJanusXmlLayoutsSupport
    {
        /// <summary>
        /// By default a total is wrapped in parentheses; for example, a count of 12 with prefix "("
        /// and suffix ")" reads "(12)".
        /// </summary>
        private string _totalSuffix = ")";
        private string _totalPrefix = "(";
        private FormatMode _totalFormatMode = FormatMode.UseIFormattable;
        private string _totalFormatString = "";

        #region IJanusXmlLayoutsSupport Members
        string IJanusXmlLayoutsSupport.Identifier
        {
            // The key serves as the layout identifier.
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
            // The field index is mapped only when an owning TimeLine is found through
            // ParentCollection. An index of -1, or one at or past the end of Fields, leaves Field
            // unchanged.
            if (TimeLine != null)
            {
                int fieldIndex = (int)JanusLayoutReader.GetPropertyValue(info, "FieldIndex", typeof(int), -1);
                if (fieldIndex >= 0 && fieldIndex < TimeLine.Fields.Count)
                    Field = TimeLine.Fields[fieldIndex];
            }

            AggregateFunction = (AggregateFunction)JanusLayoutReader.GetPropertyValue(info, "AggregateFunction", typeof(AggregateFunction), AggregateFunction.None);

            // A stored filter is read into a new condition whose BaseOwner is set to this total
            // before reading, and the condition is then assigned. When no filter is stored,
            // FilterCondition keeps its current value.
            PropertyValue pv = info["FilterCondition"];
            if (pv != null)
            {
                TimeLineFilterCondition fc = new TimeLineFilterCondition();
                fc.BaseOwner = this;
                pv.DeserializeObject(fc);
                FilterCondition = fc;
            }

            // These defaults match the ones Serialize omits, so a round trip restores these
            // display settings even when they were left out.
            TotalFormatMode = (FormatMode)JanusLayoutReader.GetPropertyValue(info, "TotalFormatMode", typeof(FormatMode), FormatMode.UseIFormattable);
            TotalFormatString = (string)JanusLayoutReader.GetPropertyValue(info, "TotalFormatString", typeof(string), "");
            TotalPrefix = (string)JanusLayoutReader.GetPropertyValue(info, "TotalPrefix", typeof(string), "(");
            TotalSuffix = (string)JanusLayoutReader.GetPropertyValue(info, "TotalSuffix", typeof(string), ")");
            // A missing key becomes the empty string, matching Serialize, which writes Key only
            // when it has characters.
            Key = (string)JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), string.Empty);
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            // The field is stored by index, as Deserialize expects; a field with index -1 is not
            // written.
            if (Field != null && Field.Index != -1)
                info.AddValue("FieldIndex", Field.Index);

            if (AggregateFunction != AggregateFunction.None)
                info.AddValue("AggregateFunction", AggregateFunction);

            if (FilterCondition != null)
                info.AddValue("FilterCondition", FilterCondition);

            if (TotalFormatMode != FormatMode.UseIFormattable)
                info.AddValue("TotalFormatMode", TotalFormatMode);

            if (TotalFormatString != "")
                info.AddValue("TotalFormatString", TotalFormatString);

            if (TotalPrefix != "(")
                info.AddValue("TotalPrefix", TotalPrefix);

            if (TotalSuffix != ")")
                info.AddValue("TotalSuffix", TotalSuffix);

            if (Key.Length > 0)
                info.AddValue("Key", Key);
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeLineGroupHeaderTotal"/> class.
        /// </summary>
        public TimeLineGroupHeaderTotal()
        {
        }
        #endregion

        #region Internal methods and properties

        // The designer checks that no other total of the collection has the same key.
        internal bool IsUnqiue(TimeLine owner)
        {
            // Delegates to TimeLineHelper with this total, its key and ParentCollection; the owner
            // argument is not used.
            return TimeLineHelper.IsKeyUnique(this, this.Key, this.ParentCollection);
        }

        internal TimeLineGroupHeaderTotalCollection ParentCollection
        {
            get
            {
                return (TimeLineGroupHeaderTotalCollection)BaseParentCollection;
            }
        }

        /// <summary>
        /// Goes through the base class, so ParentCollection, and through it TimeLine, resolve from
        /// the given collection.
        /// </summary>
        internal void SetParentCollection(TimeLineGroupHeaderTotalCollection collection)
        {
            this.BaseSetParentCollection(collection);
        }
        #endregion

        #region Methods

        [Browsable(false)]
        public TimeLine TimeLine
        {
            get
            {
                // Only the collection link is consulted, so a total not yet placed in a collection
                // has no TimeLine, and Deserialize can't restore its field.
                // TimeLineGroupHeaderTotalCollection sets this link before reading each total.
                if (ParentCollection != null)
                    return ParentCollection.TimeLine;

                return null;
            }
        }

        /// <summary>
        /// The <see cref="TimeLineField"/> to summarize.
        /// </summary>
        [Description("The TimeLineField object to summarize.")]
        [DefaultValue(null)]
        [Editor(typeof(Janus.Windows.TimeLine.Design.FieldEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(Design.FieldConverter))]
        public TimeLineField Field
        {
            get { return (TimeLineField)base.BaseField; }
            set { base.BaseField = value; }
        }

        /// <summary>
        /// Indicates the aggregate function whose result will be shown in the total row. 
        /// <see cref="AggregateFunction"/>
        /// </summary>
        [Description("Indicates the aggregate function whose result will be shown in the total row.")]
        [DefaultValue(AggregateFunction.None)]
        public AggregateFunction AggregateFunction
        {
            get { return Data.DataEnumConverter.ConvertToAggregateFunction(BaseAggregateFunction); }
            set { BaseAggregateFunction = Data.DataEnumConverter.ConvertToAggregateFunction(value); }
        }


        [Description("Indicates the string displayed after the total value.")]
        [DefaultValue(")")]
        public string TotalSuffix
        {
            get
            {
                return this._totalSuffix;
            }
            set
            {
                if (this._totalSuffix != value)
                {
                    this._totalSuffix = value;
                }
            }
        }

        /// <summary>
        /// Indicates the string displayed before the total value
        /// </summary>
        [Description("Indicates the string displayed before the total value")]
        [DefaultValue("(")]
        public string TotalPrefix
        {
            get
            {
                return this._totalPrefix;
            }
            set
            {
                if (value == null)
                {
                    // Null is rejected with ArgumentException, so the prefix always holds a
                    // string. Deserialize's default of "(" keeps an absent entry from reaching
                    // this check.
                    throw new ArgumentException("TotalPrefix cannot be null");
                }
                if (this._totalPrefix != value)
                {
                    this._totalPrefix = value;
                }
            }
        }
        /// <summary>
        /// Determines how values will be formatted. 
        /// <see cref="FormatMode"/>
        /// </summary>
        [Description("Determines how values will be formatted.")]
        [DefaultValue(FormatMode.UseIFormattable)]
        public FormatMode TotalFormatMode
        {
            get
            {
                return this._totalFormatMode;
            }
            set
            {
                // A value outside the FormatMode enum, such as a cast integer with no named
                // member, throws InvalidEnumArgumentException before anything is stored.
                if (!Enum.IsDefined(typeof(FormatMode), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value != this._totalFormatMode)
                {
                    this._totalFormatMode = value;
                }
            }
        }
        [Description("Indicates the format to use when rendering total values.")]
        [DefaultValue("")]
        public string TotalFormatString
        {
            get
            {
                return this._totalFormatString;
            }
            set
            {
                if (value == null)
                {
                    // Null is rejected with ArgumentException; the empty string is the default,
                    // and Serialize omits it.
                    throw new ArgumentException("totalFormatString property cannot be null");
                }
                if (value != this._totalFormatString)
                {
                    this._totalFormatString = value;
                }
            }
        }

        /// <summary>
        /// Represents the <see cref="TimeLineFilterCondition"/> that rows need to meet in order to include them in the summary operation.
        /// </summary>
        /// <remarks>It's possible to specify calculations to consider only records that meet the condition specified in this condition. If rows don't meet these conditions, they'll be ignored in the Group Total calculation.</remarks>
        [Editor(typeof(Janus.Windows.TimeLine.Design.FilterConditionEditor), typeof(UITypeEditor))]
        [DefaultValue(null)]
        [Description("Represents the TimeLineFilterCondition that rows need to meet in order to include them in the summary operation.")]
        [TypeConverter(typeof(Design.FilterConditionConverter))]
        public TimeLineFilterCondition FilterCondition
        {
            get
            {
                // The filter is kept on the base class as its condition and cast back to
                // TimeLineFilterCondition on read.
                return (TimeLineFilterCondition)base.BaseCondition;
            }
            set
            {
                base.BaseCondition = value;
            }
        }
        /// <exclude/>
        internal bool CanAttach(TimeLine timeLine)
        {
            // A total with no aggregate function is never attachable. Without a field, only Count
            // is allowed, and any filter must validate against the timeline passed in. With a
            // field, the filter is validated against the field's own TimeLine instead. For
            // example, Sum with no field returns false, and Count with no field and no filter
            // returns true.
            if (AggregateFunction == Windows.TimeLine.AggregateFunction.None)
                return false;
            else if (Field == null)
            {
                if (AggregateFunction != Windows.TimeLine.AggregateFunction.Count)
                    return false;
                if (FilterCondition != null)
                {
                    if (!FilterCondition.ValidateWith(timeLine))
                        return false;
                }
            }
            else
            {
                if (FilterCondition != null)
                {
                    if (!FilterCondition.ValidateWith(Field.TimeLine))
                        return false;
                }
            }

            return true;
        }
        #endregion

        #region Public methods and properties
        /// <summary>
        /// The key used to identify an object in a colletion. 
        /// </summary>
        [Description("The key used to identify an object in a colletion.")]
        [DefaultValue("")]
        public string Key
        {
            get { return base.BaseKey; }
            set { base.BaseKey = value; }
        }

        #endregion
    }
}
