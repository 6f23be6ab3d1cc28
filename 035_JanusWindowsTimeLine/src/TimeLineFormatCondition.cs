using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Common.Design;
using Janus.Data;
using Janus.Windows.TimeLine.Design;
using Janus.Windows.TimeLine.Data;
namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Represents a conditional format.
	/// </summary>
	public class TimeLineFormatCondition : JanusConditionBase, IFormatStyleOwner, ICloneable, IJanusXmlLayoutsSupport, IConditionOwner
	{
        #region Private Members

		private TimeLineFilterCondition _filterCondition;
        internal int _index = -1;
        private TimeLineFormatConditionCollection _collection;
        /// <summary>
        /// Format Style.
        /// </summary>
        private TimeLineFormatStyle formatStyle;
        /// <summary>
        /// Item's Bar Format Style.
        /// </summary>
        private TimeLineFormatStyle itemsBarFormatStyle;
        /// <summary>
        /// Item's Estimated Bar Format Style.
        /// </summary>
        private TimeLineFormatStyle itemsEstimatedBarFormatStyle;
        private bool allowMerge = true;
        private int _imageIndex = -1;
        private string _imageKey = "";
        private bool _enabled = true;
        private string _key = "";

        #endregion

        #region IJanusXmlLayoutsSupport

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return this._key; }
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
            if (this.TimeLine != null)
            {
                int fieldIndex = (int)JanusLayoutReader.GetPropertyValue(info, a.apr("ᒯᓒᓎᓕᓍᒲᓗᓍᓎᓡ"), typeof(int), -1);
                if (fieldIndex >=0 && fieldIndex < this.TimeLine.Fields.Count)
                {
                    this.Field = this.TimeLine.Fields[fieldIndex];
                }
            }
            this._imageIndex = (int)JanusLayoutReader.GetPropertyValue(info, "ImageIndex", typeof(int), -1);
            this._imageKey = (string)JanusLayoutReader.GetPropertyValue(info, "ImageKey", typeof(string), "");
            this.ConditionOperator = (ConditionOperator)JanusLayoutReader.GetPropertyValue(info, "ConditionOperator", typeof(ConditionOperator), ConditionOperator.Equal);
            this._key = (string)JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), "");
            this._enabled = (bool)JanusLayoutReader.GetPropertyValue(info, "Enabled", typeof(bool), true);
            this.Value1 = JanusLayoutReader.GetPropertyValue(info, "Value1", typeof(string), null);
            this.Value2 = JanusLayoutReader.GetPropertyValue(info, "Value2", typeof(string), null);
            this.allowMerge = (bool)JanusLayoutReader.GetPropertyValue(info, "AllowMerge", typeof(bool), true);

            // Get the FilterCondition.
            PropertyValue pv = info["FilterCondition"];
            if (pv != null)
            {
                this._filterCondition = new TimeLineFilterCondition();
                this._filterCondition.BaseOwner = this;
                pv.DeserializeObject(this._filterCondition);
            }
            else
                this._filterCondition = null;
            // Get the FormatStyle.
            info.DeserializeObject(a.apr("ᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.FormatStyle);
            // Get the ItemBarFormatStyle
            info.DeserializeObject(a.apr("ᒲᓝᓎᓖᓜᒫᓊᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.ItemsBarFormatStyle);
            // Get the ItemEstimatedBarFormatStyle
            info.DeserializeObject(a.apr("ᒲᓝᓎᓖᓜᒮᓜᓝᓒᓖᓊᓝᓎᓍᒫᓊᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.ItemsEstimatedBarFormatStyle);
            
            // Initialize internal fields
            this.InitializeInternals();
        }

        internal void InitializeInternals()
        {
            if (this.Field != null && !this.Field.Type.Equals(typeof(string)))
                if (this.Field.CompareTarget == FieldCompareTarget.Value)
                {
                    if (this.Value1 != null)
                        if (this.Value1 is string)
                            this.Value1 = PropertyValue.ConvertValue((string)this.Value1, this.Field.Type);
                    if (this.Value2 != null)
                        if (this.Value2 is string)
                            this.Value2 = PropertyValue.ConvertValue((string)this.Value2, this.Field.Type);

                }
        }
        [Description("Determines whether the format style associated to this TimeLineFormatCondition should be merged with the format style of another TimeLineFormatCondition")]
        [DefaultValue(true)]
        public bool AllowMerge
        {
            get { return this.allowMerge; }
            set
            {
                if (this.allowMerge != value)
                {
                    this.allowMerge = value;
                    PerformUpdate();
                }
            }
        }
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (this.Field != null)
                info.AddValue(a.apr("ᒯᓒᓎᓕᓍᒲᓗᓍᓎᓡ"), this.Field.Index);
            
            if (this.ConditionOperator != ConditionOperator.Equal)
                info.AddValue("ConditionOperator", this.ConditionOperator);
            
            if (this.ShouldSerializeFormatStyle())
                info.AddValue(a.apr("ᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.formatStyle);
            
            if (this.ShouldSerializeItemsBarFormatStyle())
                info.AddValue(a.apr("ᒲᓝᓎᓖᓜᒫᓊᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.itemsBarFormatStyle);
            
            if (this.ShouldSerializeItemsEstimatedBarFormatStyle())
                info.AddValue(a.apr("ᒲᓝᓎᓖᓜᒮᓜᓝᓒᓖᓊᓝᓎᓍᒫᓊᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.itemsEstimatedBarFormatStyle);
            
            if (this._imageIndex != -1)
                info.AddValue(a.apr("ᒲᓖᓊᓐᓎᒲᓗᓍᓎᓡ"), this._imageIndex);
            
            if (this._imageKey.Length > 0)
                info.AddValue(a.apr("ᒲᓖᓊᓐᓎᒴᓎᓢ"), this._imageKey);
            
            if (this._key != String.Empty)
                info.AddValue(a.apr("ᒴᓎᓢ"), this._key);
            
            if (!this._enabled)
                info.AddValue(a.apr("ᒮᓗᓊᓋᓕᓎᓍ"), this._enabled);
            
            if (this.Value1 != null) 
                info.AddValue(a.apr("ᒿᓊᓕᓞᓎᒚ"), this.Value1);
            
            if (this.Value2 != null) 
                info.AddValue(a.apr("ᒿᓊᓕᓞᓎᒛ"), this.Value2);
            
            if (this._filterCondition != null)
                info.AddValue(a.apr("ᒯᓒᓕᓝᓎᓛᒬᓘᓗᓍᓒᓝᓒᓘᓗ"), this._filterCondition);

            if (!this.allowMerge)
                info.AddValue(a.apr("ᒪᓕᓕᓘᓠᒶᓎᓛᓐᓎ"), this.allowMerge);
        }

        #endregion

        #region Constructors
		/// <summary>
		/// Initialzes a new instance of the <see cref="TimeLineFormatCondition"/> class. 
		/// </summary>
        public TimeLineFormatCondition() : this(null, ConditionOperator.Equal, null, null)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeLineFormatCondition"/> class with the a specified TimeLineField,
        /// the condition operator and the single comparison value.
        /// </summary>
        /// <param name="field">The TimeLineField used to compare the values</param>
        /// <param name="conditionOperator">Represents the operator use to compare the values</param>
        /// <param name="value">Represents the object value to compare</param>
        public TimeLineFormatCondition(TimeLineField field, ConditionOperator conditionOperator, object value) : this(field, conditionOperator, value, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeLineFormatCondition"/> class with the a specified TimeLineField,
        /// the condition operator and a the comparison values.
        /// </summary>
        /// <param name="field">The TimeLineField used to compare the values</param>
        /// <param name="conditionOperator">Represents the operator use to compare the values</param>
        /// <param name="value1">Represents the first object value to compare</param>
        /// <param name="value2">Represents the second object value to compare</param>
        public TimeLineFormatCondition(TimeLineField field, ConditionOperator conditionOperator, object value1, object value2) : 
            base(field, Data.DataEnumConverter.ConvertToConditionOperator(conditionOperator), value1,value2)
		{
			// Forcing to update the index when init.
			this._index = -1;
		}

        #endregion

        #region Public Properties
        
        #region Filtering members
        /// <summary>
        /// The TimeLineFilterCondition that rows need to meet in order to apply the FormatStyle associated to this instance in them.
        /// </summary>
        [DefaultValue(null)]
        [Description("The TimeLineFilterCondition that rows need to meet in order to apply the FormatStyle associated to this instance in them.")]
        [TypeConverter(typeof(FilterConditionConverter))]
        [Editor(typeof(FilterConditionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public TimeLineFilterCondition FilterCondition
        {
            get { return this._filterCondition; }
            set 
            {
                if (this._filterCondition != value)
                {
                    if (this._filterCondition != null)
                        this._filterCondition.BaseOwner = null;
                    this._filterCondition = value;
                    if (this._filterCondition != null)
                        this._filterCondition.BaseOwner = this;
                }
            }
        }

        // The designer checks that no other condition of the collection has the same key.
        internal bool IsUnqiue(TimeLine owner)
        {
            return TimeLineHelper.IsKeyUnique(this, this.Key, this._collection);
        }

        internal TimeLineFormatConditionCollection GetOwner()
        {
            return this._collection;
        }

        internal void SetOwner(TimeLineFormatConditionCollection value)
        {
            if (this._collection != value)
            {
                this._collection = value;
                if (this._collection == null)
                    this._index = -1;
            }
        }
        #endregion

        /// <summary>
		/// Determines the image index to be displayed in the items that match the condition
		/// </summary>
        [Description("Represents the image list index value of the image that will be displayed in the items that match the condition")]
        [DefaultValue(-1)]
		[Editor(typeof(ImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]				
		[TypeConverter(typeof(Janus.Windows.TimeLine.Design.ImageIndexConverter))]
        public int ImageIndex
		{
			get 
			{
				return this._imageIndex;
			}
			set
			{
				if (this._imageIndex != value)
				{
					this._imageIndex = value;
                    this._imageKey = "";
					PerformUpdate();
				}
			}
		}


		/// <summary>
		/// Determines the image key to be displayed in the items that match the condition
		/// </summary>
        [Description("Represents the image list index value of the image that will be displayed in the items that match the condition")]
		[Editor(typeof(ImageKeyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter(typeof(Janus.Windows.TimeLine.Design.ImageKeyConverter))]
        [DefaultValue("")]
        public string ImageKey
		{
			get 
			{
				return this._imageKey;
			}
			set
			{
                if (value == null) value = "";
				if (this._imageKey != value)
				{
                    this._imageKey = value;
					this._imageIndex = -1; 
					PerformUpdate();
				}
			}
		}

        /// <summary>
		/// Zero - based index of this item in its collection.
		/// </summary>
        [DefaultValue(-1)]
        [Browsable(false)]
        public override int Index
		{
			get
			{
				return this._index;
			}
		}

		/// <summary>
		/// Determines whether to apply the ConditionFormatStyle in the items of the TimeLine.
		/// </summary>
        [Description("Determines whether to apply the TimeLineFormatCondition in the items of the TimeLine.")]
        [DefaultValue(true)]
        public bool Enabled
		{
			get
			{
				return this._enabled;
			}
			set
			{
				if (this._enabled != value)
				{
					this._enabled = value;
					this.PerformUpdate();
				}
			}
		}

        /// <summary>
        /// Clones the item.
        /// </summary>
        /// <returns>A TimeLineFormatCondition instance with the same properties as this instance</returns>
        public object Clone()
        {
            TimeLineFormatCondition tfc = new TimeLineFormatCondition(this.Field, this.ConditionOperator, this.Value1, Value2);
            tfc._enabled = this._enabled;
            tfc.formatStyle = this.FormatStyle.Clone();
            tfc.formatStyle.owner = tfc;
            tfc._index = -1;
            tfc.itemsBarFormatStyle = this.ItemsBarFormatStyle.Clone();
            tfc.itemsBarFormatStyle.owner = tfc;
            tfc.itemsEstimatedBarFormatStyle = this.ItemsEstimatedBarFormatStyle.Clone();
            tfc.itemsEstimatedBarFormatStyle.owner = tfc;
            tfc._key = this._key;
            tfc._imageIndex = this._imageIndex;
            tfc._imageKey = this._imageKey;
            tfc.allowMerge = this.allowMerge;
            if (this._filterCondition != null)
                tfc.FilterCondition = (TimeLineFilterCondition)this._filterCondition.Clone();
            return tfc;
        }

        /// <summary>
        /// Represents the field to be evaluated in the condition.
        /// </summary>
        [DefaultValue(null)]
        [Editor(typeof(FieldEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(FieldConverter))]
        [Description("The TimeLineField to compare the value(s).")]
        public TimeLineField Field
        {
            get {return (TimeLineField)this.BaseField;}
            set
            {
                this.BaseField = value;
                this.PerformUpdate();
            }
        }
        /// <summary>
		/// Use this property combined with the field property to determine the condition that needs to 
		/// be met in order to apply the ConditionFormatStyle.
        /// </summary>
        [Description("Represents the operator used for comparison.")]
        [DefaultValue(ConditionOperator.Equal)]
        public ConditionOperator ConditionOperator
		{
            get { return Data.DataEnumConverter.ConvertToConditionOperator(this.BaseConditionOperator); }
			set
			{
				this.BaseConditionOperator = Data.DataEnumConverter.ConvertToConditionOperator(value);
				this.PerformUpdate();
			}
        }

        /// <summary>
        /// Use this property combined with the ConditionOperator property to determine the single value that will be used for comparison.
        /// </summary>
        [Description("Represents the object value to compare")]
        [TypeConverter(typeof(StringConverter))]
        [DefaultValue(null)]
        public object Value1
        {
            get
            {
                return this.BaseValue1;
            }
            set
            {
                this.BaseValue1 = value;
                this.PerformUpdate();
            }
        }
        /// <summary>
        /// Use this property combined with the Value1 and ConditionOperator properties to 
        /// determine the second value that will be used for comparison.
        /// </summary>
        [DefaultValue(null)]
        [Description("The object value to compare when the condition operator requires two values.")]
        [TypeConverter(typeof(StringConverter))]
        public object Value2
        {
            get
            {
                return this.BaseValue2;
            }
            set
            {
                this.BaseValue2 = value;
                this.PerformUpdate();
            }
        }

        /// <summary>
		/// Format settings to be applied when the condition is met.
        /// </summary>
        [Description("The TimeLineFormatStyle object that will be applied to the items that match the condition.")]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
		public TimeLineFormatStyle FormatStyle
        {
            get
            {
                if (this.formatStyle == null)
                {
                    this.formatStyle = new TimeLineFormatStyle(this, PredefinedStyle.None);
                }
                return this.formatStyle;
            }
            set
            {
                if (this.formatStyle != value)
                {
					this.formatStyle = value;
                    PerformUpdate();
                }
            }
        }

		/// <summary>
		/// Resets the format style of the item to factory setting.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]                
		public void ResetFormatStyle()
		{
			if(formatStyle != null)
			{
				formatStyle = null;
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]                
		public bool ShouldSerializeFormatStyle()
		{
            return (this.formatStyle != null && this.formatStyle.ShouldSerialize());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]                
        public bool ShouldSerializeItemsBarFormatStyle()
        {
            return (this.itemsBarFormatStyle != null && this.itemsBarFormatStyle.ShouldSerialize());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]                
        public void ResetItemsBarFormatStyle()
        {
            if (this.itemsBarFormatStyle != null) this.itemsBarFormatStyle = null;
        }

        /// <summary>
        /// Represents the FormatStyle to be aplied to the bar of the items if required by the condition.
        /// </summary>
        [Description("The TimeLineFormatStyle object that will be applied to the duration bar of the items that match the condition.")]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public TimeLineFormatStyle ItemsBarFormatStyle
        {
            get
            {
                if (this.itemsBarFormatStyle == null)
                {
                    this.itemsBarFormatStyle = new TimeLineFormatStyle(this, PredefinedStyle.None);
                }
                return this.itemsBarFormatStyle;
            }
            set
            {
                if (this.itemsBarFormatStyle != value)
                {
                    this.itemsBarFormatStyle = value;
                    this.PerformUpdate();
                }
            }
        }
        /// <summary>
        /// Represents the FormatStyle to be aplied to the estimated bar of the items if required by the condition.
        /// </summary>
        [Description("The TimeLineFormatStyle object that will be applied to the estimated duration bar of the items that match the condition.")]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public TimeLineFormatStyle ItemsEstimatedBarFormatStyle
        {
            get
            {
                if (this.itemsEstimatedBarFormatStyle == null)
                {
                    this.itemsEstimatedBarFormatStyle = new TimeLineFormatStyle(this, PredefinedStyle.None);
                }
                return this.itemsEstimatedBarFormatStyle;
            }
            set
            {
                if (this.itemsEstimatedBarFormatStyle != value)
                {
                    this.itemsEstimatedBarFormatStyle = value;
                    this.PerformUpdate();
                }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]                
        public bool ShouldSerializeItemsEstimatedBarFormatStyle()
        {
            return (this.itemsEstimatedBarFormatStyle != null && this.itemsEstimatedBarFormatStyle.ShouldSerialize());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]                
        public void ResetItemsEstimatedBarFormatStyle()
        {
            if (this.itemsEstimatedBarFormatStyle != null) this.itemsEstimatedBarFormatStyle = null;
        }

		/// <summary>
		/// Represent the key used to identify an object in a colletion.
		/// </summary>
		[Description("Represents the key used to identify an object in a colletion.")]
        [DefaultValue("")]
		public string Key
		{
			get
			{
				return this._key;
			}
			set
			{
				this._key = value;
			}
		}

        /// <summary>
        /// Retrieves if the specified TimeLineItem matches the condition this TimeLineFormatCondition instance define.
        /// </summary>
        /// <param name="item">Represents the TimeLineItem to evaluate</param>
        /// <returns>True it the item maches the condition, False otherwise</returns>
        public bool EvaluateItem(TimeLineItem item) 
        {
            JanusRow row = item.dataRow;
            if (row != null)
            {
                if (this._filterCondition != null)
                    return this._filterCondition.EvaluateItem(item);
                else
                    return this.BaseEvaluateRow(row);
            }
            return false;
        }

        /// <summary>
        /// Represents the Owner TimeLine.
        /// </summary>
        [Browsable(false)]
		public TimeLine TimeLine
        {
			get
			{
                if (this._collection != null)
                    return this._collection.timeLine;
                else
                return null;
			}
        }

		#endregion

		#region Internal / Private Methods and Properties

        /// <summary>
        /// Verifies if the condition can be evaluated.
        /// </summary>
        /// <param name="timeLine">Represents the TimeLine that holds the evaluated item.</param>
        /// <returns>A value indicating whether the condition is valid.</returns>
        internal bool IsValid(TimeLine timeLine)
        {
            if (timeLine == null) return true;
            if (this.Field == null && this._filterCondition == null)
                return false;
            
            return true;
        }

        /// <summary>
        /// Invalidates the TimeLine if it has an owner
        /// </summary>
        internal void PerformUpdate()
        {
            if (this._collection != null)
                this._collection.timeLine.Invalidate();
        }

        #endregion

        #region IConditionOwner Members

        IJanusTable IConditionOwner.Table
        {
            get 
            {
                if (this.TimeLine != null)
                    return this.TimeLine.DataProvider.RootTable;
                 return null;
            }
        }

        #endregion
    }

	#region TimeLineFormatStyleCollection Class

	/// <summary>
    /// Represents a collection of TimeLineFormatConditions.
	/// </summary>
    public class TimeLineFormatConditionCollection : System.Collections.CollectionBase, IJanusXmlLayoutsSupport
	{

        #region Private Members

        /// <summary>
        /// Reference to the owner TimeLine
        /// </summary>
		internal TimeLine timeLine;

        #endregion

        #region IJanusXmlLayoutsSupport

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return a.apr("ᒬᓘᓗᓍᓒᓝᓒᓘᓗ"); }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            int i = 0;
            PropertyValue pv = info[a.apr("ᒬᓘᓗᓍᓒᓝᓒᓘᓗ") + i.ToString()];
            while (pv != null)
            {
                TimeLineFormatCondition t = new TimeLineFormatCondition();
                this.InnerList.Add(t);
                t.SetOwner(this);
                t._index = i;
                ++i;
                pv.DeserializeObject(t);
                pv = info[a.apr("ᒬᓘᓗᓍᓒᓝᓒᓘᓗ") + i.ToString()];
            }
            this.PerformUpdate();
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int i = 0;
                foreach (TimeLineFormatCondition fc in this)
            {
                info.AddValue(a.apr("ᒬᓘᓗᓍᓒᓝᓒᓘᓗ") + i.ToString(), fc);
                ++i;
            }
        }

        #endregion

        #region Constructors
        /// <summary>
		/// Initializes a new instance of the <see cref = "TimeLineFormatConditionCollection" /> class.
		/// </summary>
		/// <param name="timeLine">The TimeLine this instance belongs to.</param>
        internal TimeLineFormatConditionCollection(TimeLine timeLine)
		{
			this.timeLine = timeLine;
		}
        #endregion

        #region CollectionBase Members
        /// <summary>
        /// Adds a TimeLineFormatCondition to the collection and automatically updates the index
        /// of the new element in the collection.
        /// </summary>
        /// <param name="condition">The TimeLineFormatCondition to add.</param>
        /// <exception cref="System.ArgumentNullException">If the condition is null</exception>
        /// <exception cref="System.ArgumentException">If the condition has neither a field nor a filter condition.</exception>
        /// <exception cref="System.InvalidOperationException">If the TimeLineFormatCondition already belongs to another TimeLineFormatConditionCollection.</exception>
		public void Add(TimeLineFormatCondition condition)
		{
            if (condition == null)
                throw new ArgumentNullException();
            if (condition.GetOwner() != null)
                throw new InvalidOperationException();
			if (!condition.IsValid(this.timeLine))
				throw new ArgumentException();
			condition._index = this.List.Count;
			this.InnerList.Add(condition);
			condition.SetOwner(this);
            this.PerformUpdate();
        }

        /// <summary>
		/// Adds a range of items to the TimeLineFormatCondition collection.
		/// </summary>
		/// <param name="conditions">The TimeLineFormatCondition collection to add.</param>
		public void AddRange(TimeLineFormatCondition[] conditions)
		{
			for (int i = 0; i < conditions.Length; i++)
			{
				if (conditions[i] != null)
				{
					this.InnerList.Add(conditions[i]);
					conditions[i]._index = this.Count-1;
					conditions[i].SetOwner(this);
				}
			}
			this.PerformUpdate();
        }

        /// <summary>
		/// Invalidates the whole TimeLine control.
		/// </summary>
		internal void PerformUpdate()
		{
			this.timeLine.Invalidate();
		}

		/// <summary>
		/// Removes the element at the specified index and automatically updates the indexes collection.
		/// </summary>
		/// <param name="index">The zero-based index of the element within the collection - a.k.a. the element index.</param>
		public void RemoveAt(int index)
		{
			TimeLineFormatCondition condition = this[index];
            Remove(condition);
        }

        /// <summary>
        /// Removes the specified TimeLineFormatCondition from the collection and automatically updates the indexes collection.
        /// </summary>
        /// <param name="condition">The TimeLineFormatCondition</param>
        /// <exception cref="System.ArgumentNullException">If the condition to remove is null</exception>
        public void Remove(TimeLineFormatCondition condition)
		{
            if (condition == null)
                throw new ArgumentNullException();
            this.InnerList.Remove(condition);
			condition.SetOwner(null);
			// after the element was removed perform a recount.
            this.UpdateIndexes();
			this.PerformUpdate();
        }

        /// <summary>
        /// Updates the indexes of all TimeLineFormatCondition in the collection.
        /// </summary>
        private void UpdateIndexes()
        {
            for (int k = 0; k < this.Count; k++)
                this[k]._index = k;
        }

        /// <summary>
		/// See <see cref="System.Collections.CollectionBase.OnClear"/> for more information.
		/// </summary>
		protected override void OnClear()
		{
			base.OnClear();
			foreach (TimeLineFormatCondition condition in this)
			{
				condition.SetOwner(null);
				condition._index = -1;
			}
		}

		/// <summary>
		/// See <see cref="System.Collections.CollectionBase.OnClearComplete"/> for more information.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			this.PerformUpdate();
		}

        /// <summary>
        /// Retrieves the TimeLineFormatCondition object at the specified zero-based index.
        /// </summary>
        /// <value>The index.</value>
        /// <returns>The TimeLineFormatCondition object stored at the specified zero-based index.</returns>
		public TimeLineFormatCondition this[int index]
        {
            get { return (TimeLineFormatCondition) this.InnerList[index]; }
        }
        /// <summary>
        /// Retrieves the TimeLineFormatCondition object with the specified key or throw an index out of range exception.
        /// </summary>
        /// <value>The key.</value>
        /// <returns>The TimeLineFormatCondition object that holds the specified key.</returns>
        public TimeLineFormatCondition this[string key]
        {
            get
            {
                foreach (TimeLineFormatCondition item in this)
                    if (String.Compare(item.Key, key, true) == 0)
                        return item;
                            
                throw new ArgumentOutOfRangeException(a.apr("ᒽᓑᓎᓛᓎᒉᓒᓜᒉᓗᓘᒉᓘᓋᓓᓎᓌᓝᒉᓠᓒᓝᓑᒉᒐ") + key + a.apr("ᒐᒉᓒᓗᒉᓝᓑᓒᓜᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒗ"));

            }
        }
        #endregion
    }

	#endregion
}
