using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// TimeLineItem class. This class defines a time line item.
	/// </summary>
    public class TimeLineItem : IFormatStyleOwner, ITimeLineObject, IJanusXmlLayoutsSupport
    {
        internal JanusRow dataRow;
        bool allDayEvent;
        object tag;
        Image image;
        int imageIndex = -1;
        string imageKey = "";
        bool visibleItem = true;
        internal int flags = -1;
        internal TimeSpan duration = TimeSpan.Zero;
        internal DateTime startTime = DateTime.MinValue;
        internal DateTime endTime = DateTime.MinValue;
        internal DateTime estimatedEndTime = DateTime.MinValue;
        string text = "";
        string toolTip = "";
        string comments = "";
        bool visibleInDB = true;

        internal TimeLineItemCollection itemCollection;
        internal double heightOfDurationBarEstimated;
        internal double height;
        internal double heightEstimated;
        internal double widthEstimated;
        internal double leftEstimated;
        internal double left;
        internal double width;
        internal double top;
        internal bool selected;
        int rows;
        internal Rectangle itemDurationBounds = Rectangle.Empty;
        internal RectangleF itemBounds = RectangleF.Empty;
        internal Rectangle itemEstimatedBounds = Rectangle.Empty;

        string key = "";
        #region IJanusLayoutSupport Members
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

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (Text != "")
                info.AddValue("Caption", Text);
            if (allDayEvent)
                info.AddValue("AllDayEvent", allDayEvent);

            if (EndTime != DateTime.MinValue)
                info.AddValue("EventDateTime", EndTime);

            if (ShouldSerializeFormatStyle())
                info.AddValue("FormatStyle", itemFormatStyle);

            if (image != null)
                info.AddValue("Image", image);

            if (imageIndex != -1)
                info.AddValue("ImageIndex", imageIndex);

            if (imageKey.Length > 0)
                info.AddValue("ImageKey", imageKey);
            if (toolTip != "")
                info.AddValue("ToolTipText", toolTip);

            if (ShouldSerializeItemBarFormatStyle())
                info.AddValue("ItemBarFormatStyle", itemBarFormatStyle);

            if (ShouldSerializeItemEstimatedBarFormatStyle())
                info.AddValue("ItemEstimatedBarFormatStyle", itemEstimatedBarFormatStyle);

            if (key != "")
                info.AddValue("Key", key);

            if (StartTime != DateTime.MinValue)
                info.AddValue("StartTime", StartTime);
            if (EstimatedEndTime != DateTime.MaxValue)
                info.AddValue("EstimatedEndTime", estimatedEndTime);
            if (EstimatedStartTime != DateTime.MaxValue)
                info.AddValue("EstimatedStartTime", estimatedStartTime);

            if (comments != "")
                info.AddValue("Comments", comments);

            if (this.TimeLine != null)
            {
                int i = 0;
                foreach (TimeLineField field in TimeLine.Fields)
                {
                    if (field.DataMemberMapping == DataMemberMapping.Custom)
                    {
                        object val = GetValue(field);
                        if (val != null)
                            info.AddValue("CustomField" + i, val);
                    }
                    i++;
                }
            }

            if (tag != null)
            {
                if (!(tag is string))
                    info.AddValue("Tag_TypeName", tag.GetType().FullName);
                info.AddValue("Tag", tag);
            }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            this.Text = (string)JanusLayoutReader.GetPropertyValue(info, "Caption", typeof(string), "");
            allDayEvent = (bool)JanusLayoutReader.GetPropertyValue(info, "AllDayEvent", typeof(bool), false);
            this.EndTime = (DateTime)JanusLayoutReader.GetPropertyValue(info, "EventDateTime", typeof(DateTime), System.DateTime.MinValue);

            this.toolTip = (string)JanusLayoutReader.GetPropertyValue(info, "ToolTipText", typeof(string), "");
            info.DeserializeObject("FormatStyle", this.FormatStyle);

            image = (Image)JanusLayoutReader.GetPropertyValue(info, "Image", typeof(Image), (Image)null);

            imageIndex = (int)JanusLayoutReader.GetPropertyValue(info, "ImageIndex", typeof(int), -1);
            imageKey = (string)JanusLayoutReader.GetPropertyValue(info, "ImageKey", typeof(string), "");
            comments = (string)JanusLayoutReader.GetPropertyValue(info, "Comments", typeof(string), "");
            info.DeserializeObject("ItemBarFormatStyle", this.ItemBarFomatStyle);
            info.DeserializeObject("ItemEstimatedBarFormatStyle", this.ItemEstimatedBarFormatStyle);
            this.key = (string)JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), "");
            StartTime = (DateTime)JanusLayoutReader.GetPropertyValue(info, "StartTime", typeof(DateTime), System.DateTime.MinValue);
            EstimatedEndTime = (DateTime)JanusLayoutReader.GetPropertyValue(info, "EstimatedEndTime", typeof(DateTime), DateTime.MinValue);
            EstimatedStartTime = (DateTime)JanusLayoutReader.GetPropertyValue(info, "EstimatedStartTime", typeof(DateTime), DateTime.MinValue);
            duration = EndTime.Subtract(StartTime);

            object tagval = JanusLayoutReader.GetPropertyValue(info, "Tag", typeof(string), (object)null);
            if (tagval != null)
            {
                string valueType = (string)JanusLayoutReader.GetPropertyValue(info, "Tag_TypeName", typeof(string), (object)null);
                if (valueType != null)
                {
                    try
                    {
                        Type t = TimeLineStoredFilter.FindTagType(valueType);
                        tag = PropertyValue.ConvertValue((string)tagval, t);
                    }
                    catch { tag = tagval; }
                }
                else
                {
                    tag = tagval;
                }
            }
        }
        #endregion

        /// <summary>
        /// Specifies whether the TimeLineItem is an all-day event.
        /// </summary>
        [Description("Specifies whether the TimeLineItem is an all-day event.")]
        public bool AllDayEvent
        {
            get
            {
                if (allDayEvent)
                {
                    DateTime dt = this.StartTime;
                    if (dt.TimeOfDay != TimeSpan.Zero || this.EndTime.TimeOfDay != TimeSpan.Zero)
                        return false;
                }

                return allDayEvent;
            }
            set
            {
                if (this.AllDayEvent != value || value == true)
                {
                    this.allDayEvent = value;
                    if (this.allDayEvent)
                    {
                        this.StartTime = this.StartTime.Date;
                        this.EndTime = this.EndTime.Date.AddDays(1);
                    }
                    else
                    {
                        this.EndTime = this.StartTime;
                    }
                }
            }
        }
        internal DateTime estimatedStartTime = DateTime.MinValue;
        /// <summary>
        /// TimeLineItem Class
        /// </summary>
        public TimeLineItem()
        {

        }
        /// <summary>
        /// TimeLineItem Class
        /// </summary>
        /// <param name="row"></param>
        internal TimeLineItem(JanusRow row)
        {
            this.dataRow = row;
        }
        /// <summary>
        /// TimeLineItem Class
        /// </summary>
        /// <param name="startTime">The start time</param>
        /// <param name="text">The text of the item</param>
        public TimeLineItem(DateTime startTime, String text)
        {
            StartTime = startTime;
            this.Text = text;
        }
        /// <summary>
        /// TimeLineItem Class
        /// </summary>
        /// <param name="startTime">The start time</param>
        /// <param name="endTime">The end time</param>
        /// <param name="text">The text of the item</param>
        /// <param name="imageIndex">The image index of the item.</param>
        public TimeLineItem(DateTime startTime, DateTime endTime, string text, int imageIndex)
        {
            StartTime = startTime;
            EndTime = endTime;
            Text = text;
            this.imageIndex = imageIndex;
        }

        /// <summary>
        /// TimeLineItem Class
        /// </summary>
        /// <param name="startTime">The start time</param>
        /// <param name="endTime">The end time</param>
        /// <param name="text">The text of the item</param>
        public TimeLineItem(DateTime startTime, DateTime endTime, string text)
            : this(startTime, endTime, text, -1)
        {
        }

        /// <summary>
        /// TimeLineItem Class
        /// </summary>
        /// <param name="startTime">The start time</param>
        /// <param name="endTime">The end time</param>
        public TimeLineItem(DateTime startTime, DateTime endTime)
            : this(startTime, endTime, "", -1)
        {
        }

        /// <summary>
        /// Gets or sets user-defined data associated with the object.
        /// The tag property is generally used to include additional data about the item.
        /// </summary>
        public Object Tag
        {
            get { return tag; }

            set { tag = value; }
        }

        /// <summary>
        /// Get the width of the item.
        /// </summary>
        public float Width
        {
            get { return itemBounds.Width; }
        }

        /// <summary>
        /// Get the duration bar width of the item.
        /// </summary>
        public float DurationBarWidth
        {
            get { return itemDurationBounds.Width; }
        }

        /// <summary>
        /// Gets the index of the item inside its parent.
        /// </summary>
        [Browsable(false), DefaultValue(-1)]
        public int Index
        {
            get
            {
                if (itemCollection != null)
                    return itemCollection.IndexOf(this);
                return -1;
            }
        }

        /// <summary>
        /// Sets the value of an item's field.
        /// </summary>
        /// <param name="field">Specifies the field that should be changed.</param>
        /// <param name="value">Specifies the new value of the item's field.</param>
        public void SetValue(TimeLineField field, object value)
        {
            if (dataRow != null && field != null)
            {
                dataRow.BeginEdit();
                dataRow.SetValue(field, value);
                dataRow.EndEdit();
            }
        }

        /// <summary>
        /// Gets or sets the image that is displayed on the item.
        /// </summary>
        public Image Image
        {
            get { return image; }
            set
            {
                if (!object.ReferenceEquals(image, value))
                {
                    image = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of the image that is displayed on the item.
        /// You can use the ImageList control to provide images that are used by the TimeLine.
        /// Those images are used by all the items in the collection. This property identifies the index of the image
        /// in the ImageList.
        /// </summary>
        public int ImageIndex
        {
            get { return imageIndex; }
            set
            {
                if (this.imageIndex != value)
                {
                    imageIndex = value;
                    imageKey = "";
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the key accessor for the image in the item. 
        /// You can use the ImageList control to provide images that are used by the TimeLine.
        /// </summary>
        public string ImageKey
        {
            get { return imageKey; }
            set
            {
                if (value == null)
                    value = "";
                if (this.imageKey != value)
                {
                    imageKey = value;
                    this.imageIndex = -1;
                    Invalidate();
                }
            }
        }

        internal bool IsVisible
        {
            get { return visibleItem; }
            set { visibleItem = value; }
        }

        /// <summary>
        /// Sets the value of an item's field.
        /// </summary>
        /// <param name="fieldKey">Specifies the key of the field that should be changed.</param>
        /// <param name="value">Specifies the new value of the item's field.</param>
        public void SetValue(string fieldKey, object value)
        {
            if (dataRow != null)
            {
                TimeLineField field = (TimeLineField)((IJanusTable)dataRow.Table).Fields[fieldKey];
                SetValue(field, value);
            }
        }
        #region ITimeLineObject Members

        ItemType ITimeLineObject.ItemType
        {
            get { return ItemType.TimeLineItem; }
        }

        TimeLineGroupRow ITimeLineObject.GroupRow
        {
            get { return null; }
        }

        bool ITimeLineObject.Selected
        {
            get
            {
                return selected;
            }
            set
            {
                selected = value;
            }
        }

        TimeLineItem ITimeLineObject.Item
        {
            get { return this; }
        }
        #endregion

        int itemLayoutIndex;

        internal int ItemLayoutIndex
        {
            get { return itemLayoutIndex; }
            set { itemLayoutIndex = value; }
        }

        /// <summary>
        /// Sets the value of an item's field.
        /// </summary>
        /// <param name="fieldIndex">Specifies the index of the field that should be changed.</param>
        /// <param name="value">Specifies the new value of the item's field.</param>
        public void SetValue(int fieldIndex, object value)
        {
            if (dataRow != null)
            {
                TimeLineField field = (TimeLineField)((IJanusTable)dataRow.Table).Fields[fieldIndex];
                SetValue(field, value);
            }
        }

        internal object ValidateDateTime(object val)
        {
            if (val is DateTime)
                return val;

            object r = null;
            if (!TimeLineHelper.IsNullOrDBNull(val) && !(val is DateTime))
            {
                try { r = System.Convert.ToDateTime(val); }
                catch { }
            }
            else
                r = null;
            return r;
        }

        /// <summary>
        /// Gets the value of an item's field.
        /// </summary>
        /// <param name="field">Specifies the field in which the value should be acquired.</param>
        /// <returns>Value of the specified field.</returns>
        public object GetValue(TimeLineField field)
        {
            if (dataRow != null)
                return dataRow.GetValue((JanusFieldBase)field);
            return null;
        }

        /// <summary>
        /// Gets the value of an item's field.
        /// </summary>
        /// <param name="fieldKey">Specifies the key of the field in which the value should be acquired.</param>
        /// <returns>Value of the specified field.</returns>
        public object GetValue(string fieldKey)
        {
            if (dataRow != null)
            {
                Janus.Data.IJanusField field = ((IJanusTable)dataRow.Table).Fields[fieldKey];
                if (field != null)
                    return this.dataRow.GetValue((JanusFieldBase)field);
            }
            return null;
        }

        /// <summary>
        /// Gets the value of an item's field.
        /// </summary>
        /// <param name="fieldIndex">Specifies the index of the field in which the value should be acquired.</param>
        /// <returns>Value of the specified field.</returns>
        public object GetValue(int fieldIndex)
        {
            if (dataRow != null)
            {
                Janus.Data.IJanusField field = ((IJanusTable)dataRow.Table).Fields[fieldIndex];
                return dataRow.GetValue((JanusFieldBase)field);
            }
            return null;
        }

        TimeLineFormatStyle itemEstimatedBarFormatStyle;

        /// <summary>
        /// Specifies the style that is applied to the item estimated bar.
        /// </summary>
        public TimeLineFormatStyle ItemEstimatedBarFormatStyle
        {
            get
            {
                if (itemEstimatedBarFormatStyle == null)
                    itemEstimatedBarFormatStyle = new TimeLineFormatStyle(this, PredefinedStyle.None);
                return itemEstimatedBarFormatStyle;
            }
        }

        /// <summary>
        /// Resets ItemEstimatedBarFormatStyle to default value.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void ResetItemEstimatedBarFormatStyle()
        {
            if (itemEstimatedBarFormatStyle != null)
            {
                itemEstimatedBarFormatStyle = null;
            }
        }

        /// <summary>
        /// Returns true if the ItemEstimatedBarFormatStyle must be serialized.
        /// </summary>
        /// <returns>True if the property must be serialized.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeItemEstimatedBarFormatStyle()
        {
            return (itemEstimatedBarFormatStyle != null) && (itemEstimatedBarFormatStyle.ShouldSerialize());
        }

        TimeLineFormatStyle itemBarFormatStyle;

        /// <summary>
        /// Specifies the style that is applied to the item bar.
        /// </summary>
        public TimeLineFormatStyle ItemBarFomatStyle
        {
            get
            {
                if (itemBarFormatStyle == null)
                    itemBarFormatStyle = new TimeLineFormatStyle(this, PredefinedStyle.None);
                return itemBarFormatStyle;
            }
        }

        /// <summary>
        /// Resets ItemBarFormatStyle to default value.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void ResetItemBarFormatStyle()
        {
            if (itemBarFormatStyle != null)
            {
                itemBarFormatStyle = null;
            }
        }

        /// <summary>
        /// Returns true if the ItemBarFormatStyle must be serialized.
        /// </summary>
        /// <returns>True if the property must be serialized.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeItemBarFormatStyle()
        {
            return (itemBarFormatStyle != null) && (itemBarFormatStyle.ShouldSerialize());
        }

        TimeLineFormatStyle itemFormatStyle;

        /// <summary>
        /// Specifies the style that is applied to the Item.
        /// </summary>
        public TimeLineFormatStyle FormatStyle
        {
            get
            {
                if (itemFormatStyle == null)
                    itemFormatStyle = new TimeLineFormatStyle(this, PredefinedStyle.None);
                return itemFormatStyle;
            }
        }

        /// <summary>
        /// Resets FormatStyle to default value.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void ResetFormatStyle()
        {
            if (itemFormatStyle != null)
            {
                itemFormatStyle = null;
            }
        }

        /// <summary>
        /// Returns true if the FormatStyle must be serialized.
        /// </summary>
        /// <returns>True if the property must be serialized.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeFormatStyle()
        {
            return (itemFormatStyle != null) && (itemFormatStyle.ShouldSerialize());
        }

        /// <summary>
        /// Gets the duration of the item.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                try
                {
                    DateTime d = this.EndTime;
                    DateTime d2 = this.StartTime;
                    if (d <= d2)
                    {
                        return TimeSpan.Zero;
                    }
                    duration = d.Subtract(d2);
                    return duration;
                }
                catch
                {
                    return TimeSpan.MinValue;
                }
            }
            set
            {
                if (this.Duration != value)
                {
                    duration = value;
                    this.EndTime = StartTime.AddTicks(duration.Ticks);
                    Invalidate();
                }
            }
        }

        internal TimeSpan DurationEstimated
        {
            get
            {
                try
                {
                    DateTime d = this.EstimatedEndTime;
                    DateTime d2 = this.EstimatedStartTime;
                    if (d <= d2)
                    {
                        return TimeSpan.Zero;
                    }
                    return d.Subtract(d2);
                }
                catch
                {
                    return TimeSpan.MinValue;
                }
            }
        }

        private object GetDataRowValue(string fieldName, object defVal)
        {
            if (!string.IsNullOrEmpty(fieldName) && (dataRow != null))
            {
                return dataRow.GetValue(fieldName);
            }
            return defVal;
        }
        private DateTime GetDataRowValue(string fieldName, DateTime defVal)
        {
            object ob = GetDataRowValue(fieldName, (object)defVal);
            if (ob is DateTime)
                return (DateTime)ob;
            return defVal;
        }

        private void SetDataRowValue(string fieldName, object val, bool useTransaction)
        {
            if (dataRow != null && !string.IsNullOrEmpty(fieldName))
            {
                if (useTransaction)
                    dataRow.BeginEdit();
                dataRow.SetValue(fieldName, val);
                if (useTransaction)
                    dataRow.EndEdit();
            }
        }

        // start time
        /// <summary>
        /// Gets or sets the start time. 
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                if (TimeLine != null)
                    return GetDataRowValue(TimeLine.GetStartTimeMemberField, startTime);
                return startTime;
            }
            set
            {
                if (this.StartTime != value)
                {
                    ItemChangeCancelEventArgs arg = new ItemChangeCancelEventArgs(this, ItemChange.StartTime, value);
                    OnItemChanging(arg);
                    if (arg.Cancel)
                        return;
                    value = (DateTime)arg.ProposedValue;
                    startTime = value;
                    if (value > EndTime && EndTime == DateTime.MinValue)
                        EndTime = value;
                    if (this.TimeLine != null)
                        SetDataRowValue(TimeLine.GetStartTimeMemberField, value, true);
                    OnItemChanged(ItemChange.StartTime);
                }
            }
        }
        // Estimated start time
        /// <summary>
        /// Gets or sets the estimated start time. 
        /// </summary>
        public DateTime EstimatedStartTime
        {
            get
            {
                if (this.TimeLine != null)
                    return GetDataRowValue(this.TimeLine.GetStartDateMemberField, estimatedStartTime);
                return estimatedStartTime;
            }
            set
            {
                if (this.EstimatedStartTime != value)
                {
                    ItemChangeCancelEventArgs arg = new ItemChangeCancelEventArgs(this, ItemChange.EstimatedStartTime, value);
                    OnItemChanging(arg);
                    if (arg.Cancel)
                        return;
                    value = (DateTime)arg.ProposedValue;
                    estimatedStartTime = value;
                    if (value > estimatedEndTime && estimatedEndTime == DateTime.MinValue)
                        EstimatedEndTime = value;
                    if (this.TimeLine != null)
                        SetDataRowValue(TimeLine.GetStartDateMemberField, value, true);
                    OnItemChanged(ItemChange.EstimatedStartTime);
                }
            }
        }

        internal void OnItemChanged(ItemChange change) { if (this.TimeLine != null) this.TimeLine.OnItemChanged(this, change); }
        internal void OnItemChanging(ItemChangeCancelEventArgs arg) { if (this.TimeLine != null) this.TimeLine.RaiseItemChanging(arg); }
        // end time
        /// <summary>
        /// Gets or sets the end time. 
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                if (this.TimeLine != null)
                    return GetDataRowValue(this.TimeLine.GetEndTimeMemberField, endTime);
                return endTime;
            }
            set
            {
                if (this.EndTime != value)
                {
                    ItemChangeCancelEventArgs arg = new ItemChangeCancelEventArgs(this, ItemChange.EndTime, value);
                    OnItemChanging(arg);
                    if (arg.Cancel)
                        return;
                    value = (DateTime)arg.ProposedValue;
                    endTime = value;
                    if (value < StartTime)
                        StartTime = value;
                    if (this.TimeLine != null)
                        SetDataRowValue(TimeLine.GetEndTimeMemberField, value, true);
                    OnItemChanged(ItemChange.EndTime);
                }
            }
        }
        // Estimated end time
        /// <summary>
        /// Gets or sets the estimated end time. 
        /// </summary>
        public DateTime EstimatedEndTime
        {
            get
            {
                if (this.TimeLine != null)
                    return GetDataRowValue(TimeLine.GetEndDateMemberField, estimatedEndTime);
                return estimatedEndTime;
            }
            set
            {
                if (this.EstimatedEndTime != value)
                {
                    ItemChangeCancelEventArgs arg = new ItemChangeCancelEventArgs(this, ItemChange.EstimatedEndTime, value);
                    OnItemChanging(arg);
                    if (arg.Cancel)
                        return;
                    value = (DateTime)arg.ProposedValue;
                    estimatedEndTime = value;
                    if (value < estimatedStartTime)
                        EstimatedStartTime = value;
                    if (this.TimeLine != null)
                        SetDataRowValue(TimeLine.GetEndDateMemberField, value, true);
                    OnItemChanged(ItemChange.EstimatedEndTime);
                }
            }
        }
        /// <summary>
        /// Gets or sets the text of the item.
        /// </summary>
        public string Text
        {
            get
            {
                if (this.TimeLine != null)
                    return "" + GetDataRowValue(TimeLine.GetTitleMemberField, text);
                return text;
            }
            set
            {
                if (this.Text != value)
                {
                    ItemChangeCancelEventArgs arg = new ItemChangeCancelEventArgs(this, ItemChange.Text, value);
                    OnItemChanging(arg);
                    if (!arg.Cancel)
                    {
                        value = (string)arg.ProposedValue;
                        text = value;

                        if (this.TimeLine != null)
                            SetDataRowValue(TimeLine.GetTitleMemberField, value, true);
                        OnItemChanged(ItemChange.Text);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the item-specific tool tip.
        /// </summary>
        [DefaultValue(""), Localizable(true), Description("The text that is shown when the mouse hovers over this item")]
        public string ToolTipText
        {
            get { return toolTip; }
            set { toolTip = value; }
        }

        /// <summary>
        /// Gets or sets the item-specific comment.
        /// </summary>
        [DefaultValue("")]
        public string Comments
        {
            get { return comments; }
            set
            {
                if (comments != value)
                {
                    comments = value;
                }
            }
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance. This method doesn't clone the bindings.
        /// </summary>
        public TimeLineItem Clone()
        {
            TimeLineItem item = InternalClone();
            item.OriginalItem = null;
            return item;
        }

        internal TimeLineItem InternalClone() {
            TimeLineItem item = new TimeLineItem();
            item.allDayEvent = this.AllDayEvent;
            item.comments = this.Comments;
            item.duration = this.Duration;
            item.endTime = this.EndTime;
            item.itemFormatStyle = new TimeLineFormatStyle(this.FormatStyle);
            item.itemFormatStyle.owner = item;
            item.image = this.Image;
            item.imageIndex = this.ImageIndex;
            item.imageKey = this.ImageKey;
            item.itemBarFormatStyle = new TimeLineFormatStyle(this.ItemBarFomatStyle);
            item.itemEstimatedBarFormatStyle = new TimeLineFormatStyle(this.ItemEstimatedBarFormatStyle);
            item.itemBarFormatStyle.owner = item;
            item.itemEstimatedBarFormatStyle.owner = item;
            item.key = this.Key;
            item.selected = this.Selected;
            item.startTime = this.StartTime;
            item.estimatedEndTime = this.EstimatedEndTime;
            item.estimatedStartTime = this.EstimatedStartTime;
            item.top = this.top;
            item.heightEstimated = this.heightEstimated;
            item.tag = this.Tag;
            item.Text = this.Text;
            item.toolTip = this.ToolTipText;
            item.dataRow = this.dataRow;
            item.height = this.height;
            item.heightOfDurationBarEstimated = this.heightOfDurationBarEstimated;
            item.itemBounds = this.itemBounds;
            item.CurrItemLayoutIndex = this.CurrItemLayoutIndex;
            item.Rows = this.Rows;
            item.left = this.left;
            item.leftEstimated = this.leftEstimated;
            item.width = this.width;
            item.widthEstimated = this.widthEstimated;
            item.itemEstimatedBounds = this.itemEstimatedBounds;
            item.itemDurationBounds = this.itemDurationBounds;
            item.absoluteMinimum = this.absoluteMinimum;
            item.absoluteMaximum = this.absoluteMaximum;
            item.relativeStartPosition = this.relativeStartPosition;
            item.relativeEstimatedStartPosition = this.relativeEstimatedStartPosition;
            item.relativeWidth = this.relativeWidth;
            item.estimatedRelativeWidth = this.estimatedRelativeWidth;
            item.layoutRow = this.layoutRow;
            item.subRowIndex = this.subRowIndex;
            item.OriginalItem = this;
            return item;
        }

        internal bool VisibleInDB
        {
            get
            {
                if (visibleInDB && dataRow != null)
                    return dataRow.Visible;
                return visibleInDB;
            }
            set { visibleInDB = value; }
        }

        TimeLineItem originalItem = null;
        internal TimeLineItem OriginalItem
        {
            get { return originalItem; }
            set { originalItem = value; }
        }

        internal void SetItemLayout()
        {
            if (originalItem != null)
            {
                this.height = originalItem.height;
                this.heightEstimated = originalItem.heightEstimated;
                this.top = originalItem.top;
                this.heightOfDurationBarEstimated = originalItem.heightOfDurationBarEstimated;
                this.itemBounds = originalItem.itemBounds;
                CurrItemLayoutIndex = originalItem.CurrItemLayoutIndex;
                Rows = originalItem.Rows;
                this.startTime = originalItem.StartTime;
                this.endTime = originalItem.EndTime;
                this.estimatedStartTime = originalItem.EstimatedStartTime;
                this.estimatedEndTime = originalItem.EstimatedEndTime;
            }
        }


        /// <summary>
        /// Moves the item to the start and end time specified.
        /// </summary>
        /// <param name="startTime">Item's start time.</param>
        /// <param name="endTime">Item's end time.</param>
        /// <exception cref="InvalidOperationException">
        /// Thrown when endTime &lt; startTime.</exception>
        public void Move(DateTime startTime, DateTime endTime)
        {
            if (endTime < startTime)
                throw new InvalidOperationException();

            ItemChange change = ItemChange.StartTimeEndTime;

            ItemChangeCancelEventArgs arg = new ItemChangeCancelEventArgs(this, change, startTime);
            OnItemChanging(arg);
            if (arg.Cancel)
                return;
            startTime = (DateTime)arg.ProposedValue;
            this.startTime = startTime;
            this.endTime = endTime;
            if ((this.TimeLine != null) && (this.dataRow != null))
            {
                dataRow.BeginEdit();
                if (startTime < this.EndTime)
                {
                    if (!string.IsNullOrEmpty(TimeLine.GetStartTimeMemberField))
                        dataRow.SetValue(TimeLine.GetStartTimeMemberField, startTime);

                    if (!string.IsNullOrEmpty(TimeLine.GetEndTimeMemberField))
                        dataRow.SetValue(TimeLine.GetEndTimeMemberField, endTime);
                }
                else
                {
                    if (!string.IsNullOrEmpty(TimeLine.GetEndTimeMemberField))
                        dataRow.SetValue(TimeLine.GetEndTimeMemberField, endTime);

                    if (!string.IsNullOrEmpty(TimeLine.GetStartTimeMemberField))
                        dataRow.SetValue(TimeLine.GetStartTimeMemberField, startTime);
                }
                dataRow.EndEdit();
            }
            OnItemChanged(change);
        }

        /// <summary>
        /// Gets the DataRow object associated with this item.
        /// </summary>
        public object DataRow
        {
            get
            {
                if (OriginalItem != null)
                    return OriginalItem.DataRow;

                if (dataRow != null)
                    return dataRow.DataRow;
                return null;
            }
        }
        internal int DataRecordPosition
        {
            get
            {
                if (dataRow != null)
                    return dataRow.RecordPosition;
                return -1;
            }
        }

        /// <summary>
        /// Gets or sets an unique identified for the item.
        /// </summary>
        public string Key
        {
            get { return this.key; }
            set
            {
                this.key = value;
            }
        }

        /// <summary>
        /// Gets the parent TimeLine object.
        /// </summary>
        public Janus.Windows.TimeLine.TimeLine TimeLine
        {
            get
            {
                if (itemCollection != null)
                    return itemCollection.TimeLine;
                return null;
            }
        }

        internal void SetLayoutBounds(double posX, int height)
        {
            RectangleF itemB = itemBounds;
            itemB.X = (float)posX;
            itemB.Height = height;
            itemB.Width = (float)widthEstimated;
            Rectangle rBounds = TimeLineHelper.ToRectangle(itemB);
            if (rBounds.Width <= 0 && this.EstimatedEndTime != DateTime.MinValue)
            {
                rBounds.Width = 1;
            }
            else if (rBounds.Width < 0)
                rBounds.Width = 0;
            itemEstimatedBounds = rBounds;
        }

        internal void SetDurationBarBounds(double posX, int height)
        {
            RectangleF itemB = itemBounds;
            TimeLine tl = this.TimeLine;
            if (tl == null && originalItem != null)
                tl = originalItem.TimeLine;
            if (tl != null && tl.ShowItemsEstimatedDurationBar)
                itemB.Y += height + 1;
            itemB.X = (float)posX;
            itemB.Height = height;
            itemB.Width = (float)width;
            Rectangle rBounds = TimeLineHelper.ToRectangle(itemB);
            if (rBounds.Width <= 0)
                rBounds.Width = 1;
            itemDurationBounds = rBounds;
        }

        bool isHotTracking;
        /// <summary>
        /// True while the control shows this item as hot-tracked; the control's timer flips it to
        /// make the item blink.
        /// </summary>
        internal bool IsHotTracking
        {
            get { return isHotTracking; }
            set { isHotTracking = value; }
        }

        int currItemLayoutIndex;
        internal int CurrItemLayoutIndex
        {
            get { return currItemLayoutIndex; }
            set { currItemLayoutIndex = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item is selected.
        /// </summary>
        /// <remarks>Multiple items can be selected.</remarks>
        public bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                if (selected != value)
                {
                    if (this.TimeLine != null && selected)
                        this.TimeLine.Unselect(this);
                    selected = value;
                    if (this.TimeLine != null && selected)
                        this.TimeLine.SetSelected(this);
                }
            }
        }
        private void Invalidate()
        {
            if (itemCollection != null)
                itemCollection.TimeLine.Invalidate();
        }

        /// <summary>
        /// Gets the parent TimeLineGroupRow object.
        /// </summary>
        public TimeLineGroupRow ParentRow
        {
            get
            {
                if (this.TimeLine != null)
                {
                    JanusRow row = TimeLine.DataProvider.FindDataRow(this.DataRow);
                    if (row != null)
                        return TimeLine.GetGroupRow(row.ParentRow);
                }

                return null;
            }
        }

        internal int Rows
        {
            get
            {
                return rows;
            }
            set
            {
                rows = value;
            }
        }

        // Layout positions that the control's layout pass (TimeLine.AddRow, CalculateItemBounds) and
        // the print document record on each item: starts and widths are in bottom-tier cells, the
        // pixel widths feed the duration bars (SetDurationBarBounds/SetLayoutBounds).
        double absoluteMinimum;
        double absoluteMaximum;
        double relativeStartPosition;
        double relativeEstimatedStartPosition;
        double relativeWidth;
        double estimatedRelativeWidth;
        double rowEnd;
        int rowIndex;
        int subRowIndex;

        internal double AbsoluteMinimum
        {
            get { return absoluteMinimum; }
            set { absoluteMinimum = value; }
        }

        internal double AbsoluteMaximum
        {
            get { return absoluteMaximum; }
            set { absoluteMaximum = value; }
        }

        internal double RelativeStartPosition
        {
            get { return relativeStartPosition; }
            set { relativeStartPosition = value; }
        }

        internal double RelativeEstimatedStartPosition
        {
            get { return relativeEstimatedStartPosition; }
            set { relativeEstimatedStartPosition = value; }
        }

        internal double RelativeWidth
        {
            get { return relativeWidth; }
            set { relativeWidth = value; }
        }

        internal double EstimatedRelativeWidth
        {
            get { return estimatedRelativeWidth; }
            set { estimatedRelativeWidth = value; }
        }

        internal double PixelWidth
        {
            get { return width; }
            set { width = value; }
        }

        internal double EstimatedPixelWidth
        {
            get { return widthEstimated; }
            set { widthEstimated = value; }
        }

        /// <summary>
        /// Stores the end, in cells, of the sub-row the item was packed on.
        /// </summary>
        internal void SetLocation(double end)
        {
            rowEnd = end;
        }

        /// <summary>
        /// Stores the index of the layout row the item is drawn on.
        /// </summary>
        internal void SetLineNumber(int index)
        {
            rowIndex = index;
        }

        // The record row the layout pass placed the item on.
        internal Janus.Windows.TimeLine.Internal.LayoutRow layoutRow;

        /// <summary>
        /// A drag copy takes back the times and places of the item it was copied from.
        /// </summary>
        internal void SetOldValues()
        {
            if (originalItem == null)
                return;
            this.startTime = originalItem.StartTime;
            this.endTime = originalItem.EndTime;
            this.estimatedStartTime = originalItem.EstimatedStartTime;
            this.estimatedEndTime = originalItem.EstimatedEndTime;
            this.absoluteMinimum = originalItem.absoluteMinimum;
            this.absoluteMaximum = originalItem.absoluteMaximum;
            this.relativeStartPosition = originalItem.relativeStartPosition;
            this.relativeEstimatedStartPosition = originalItem.relativeEstimatedStartPosition;
            this.relativeWidth = originalItem.relativeWidth;
            this.estimatedRelativeWidth = originalItem.estimatedRelativeWidth;
            this.layoutRow = originalItem.layoutRow;
        }

        // True when the layout pass gave the item a place that is shown.
        internal bool HasImmediateBounds()
        {
            return this.IsVisible && !this.itemBounds.IsEmpty;
        }

        // True when the item has text to draw.
        internal bool HasContent()
        {
            return !string.IsNullOrEmpty(this.Text);
        }

        // The number of groups above the item's row.
        internal int GroupLevel
        {
            get { return layoutRow != null ? layoutRow.Indent : 0; }
        }

        internal int GetRowIndex()
        {
            if (layoutRow != null)
                return layoutRow.RowIndex;
            return rowIndex;
        }

        internal int GetSubRowIndex()
        {
            return subRowIndex;
        }

        internal void SetDurationBarLocation(float x, int height)
        {
            SetDurationBarBounds(x, height);
        }

        internal void SetEstimatedDurationBarLocation(float x, int height)
        {
            SetLayoutBounds(x, height);
        }

        int startPage;
        // The index among the printed rows at which the print document placed this item.
        internal int StartPage
        {
            get { return startPage; }
            set { startPage = value; }
        }
    }
}
