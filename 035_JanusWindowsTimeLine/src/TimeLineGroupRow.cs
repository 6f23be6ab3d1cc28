/*
 * Wraps a Janus group row for the timeline and holds the caption, image and selection state drawn
 * in its header. The constructor takes the caption and image from the grouping field, lets a
 * value-list entry replace them when the list replaces values, then adds the group prefix. Totals
 * text is rebuilt on every read from the timeline's group header totals, each one aggregated by
 * the wrapped group row. Child group rows and items are resolved through the timeline's data
 * provider, and the caption and image setters invalidate the timeline so it repaints.
 */
using Janus.Data;
using Janus.Windows.TimeLine.Data;
using Janus.Windows.TimeLine.Internal;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.TimeLine
{
    public class TimeLineGroupRow : ITimeLineObject
    {
        internal Rectangle bounds;
        JanusGroupRow groupRow;
        TimeLine timeLine;
        object tag;
        LayoutRow sectionRow;
        string imageKey = "";
        int imageIndex = -1;
        string groupCaption = "";
        TimeLineFormatStyle formatStyle;
        bool selected;
        Image image;

        internal TimeLineGroupRow(JanusGroupRow groupRow, TimeLine timeLine)
        {
            this.groupRow = groupRow;
            this.timeLine = timeLine;

            this.formatStyle = new TimeLineFormatStyle(timeLine, PredefinedStyle.None);

            TimeLineField field = ((TimeLineGroup)groupRow.Group).Field;

            this.groupCaption = groupRow.GroupText;

            this.imageIndex = field.ImageIndex;
            this.imageKey = field.ImageKey;
            // The value list only overrides when ReplaceValues is set, and it is looked up by the
            // group's original value. Image sources are tried in the order Image, ImageKey,
            // ImageIndex, so only the first one present is applied, while the caption always takes
            // the item's text.
            if (field.HasValueList && field.ValueList.ReplaceValues)
            {
                TimeLineValueListItem valueListItem = field.ValueList[this.Value];
                if (valueListItem != null)
                {
                    if (valueListItem.Image != null)
                        this.image = valueListItem.Image;
                    else if (valueListItem.ImageKey.Length > 0)
                        this.imageKey = valueListItem.ImageKey;
                    else if (valueListItem.ImageIndex != -1)
                        this.imageIndex = valueListItem.ImageIndex;
                    this.groupCaption = valueListItem.Text;
                }
            }
            // Runs after any value-list replacement, so the prefix applies to either caption; the
            // space is added even when the prefix is empty, e.g. prefix "" and caption "Tasks"
            // give " Tasks".
            this.groupCaption = ((TimeLineGroup)groupRow.Group).GroupPrefix + " " + this.groupCaption;
        }

        /// <summary>
        /// Rebuilt on each read with no caching, so it follows current data and the current totals
        /// collection.
        /// </summary>
        internal string TotalsText
        {
            get { return this.BuildTotalsText(); }
        }

        internal JanusGroupRow GroupRow
        {
            get { return this.groupRow; }
            set { groupRow = value; }
        }

        public bool Expanded
        {
            get { return groupRow.Expanded; }
            set { groupRow.Expanded = value; }
        }

        /// <summary>
        /// Joins every attachable total as a space, then prefix, formatted value and suffix; null
        /// or DBNull values and values that format to empty text are left out with their prefix and
        /// suffix. For example, prefix "(", value 5, format "{0:N0}" in string.Format mode and
        /// suffix ")" give " (5)"; with no totals the result is "".
        /// </summary>
        private string BuildTotalsText()
        {
            string s = "";
            if (timeLine.GroupHeaderTotals.Count > 0)
            {
                foreach (TimeLineGroupHeaderTotal tGHT in timeLine.GroupHeaderTotals)
                {
                    if (tGHT.CanAttach(this.timeLine))
                    {
                        TimeLineField field = tGHT.Field;
                        // A total with no field of its own falls back to the timeline's first
                        // field; if the timeline has no fields, the total is skipped.
                        if (field == null && timeLine.Fields.Count > 0)
                            field = (TimeLineField)timeLine.Fields[0];

                        if (field != null)
                        {
                            object o = this.GetSubTotal(field,
                                tGHT.AggregateFunction,
                                tGHT.FilterCondition);
                            string st;

                            if (!(TimeLineHelper.IsNullOrDBNull(o)))
                            {
                                // In IFormattable mode the format string is a specifier such as
                                // "N2", passed to ToString with a null provider so the current
                                // culture applies; otherwise it is a composite string such as
                                // "{0:C}" passed to string.Format.
                                if (tGHT.TotalFormatMode
                                     == FormatMode.UseIFormattable)
                                {
                                    if (o is IFormattable && tGHT.TotalFormatString.Length > 0)
                                        st = ((IFormattable)o).ToString(tGHT.TotalFormatString, null);
                                    else
                                        st = o.ToString();
                                }
                                else if (tGHT.TotalFormatString.Length > 0)
                                    st = string.Format(tGHT.TotalFormatString,
                                        o);
                                else
                                    st = o.ToString();
                            }
                            else
                                st = "";
                            if (st.Length > 0)
                            {
                                st = tGHT.TotalPrefix + st;
                                st += tGHT.TotalSuffix;
                                s = s + " " + st;
                            }
                        }
                    }
                }
            }
            return s;
        }

        /// <summary>
        /// Converts the timeline aggregate enum to the data-layer enum, then lets the wrapped group
        /// row compute the total over its rows, limited by the filter condition when one is given.
        /// </summary>
        public object GetSubTotal(TimeLineField field,
            AggregateFunction aggregateFunction,
            TimeLineFilterCondition filterCondition)
        {
            return this.groupRow.GetTotal(field,
                DataEnumConverter.ConvertToAggregateFunction(aggregateFunction),
                filterCondition);
        }

        /// <summary>
        /// Same total with no filter condition.
        /// </summary>
        public object GetSubTotal(TimeLineField field,
            AggregateFunction aggregateFunction)
        {
            return this.GetSubTotal(field,
                aggregateFunction, null);
        }

        public TimeLine TimeLine
        {
            get { return timeLine; }
        }

        public TimeLineGroup Group
        {
            get { return ((TimeLineGroup)groupRow.Group); }
        }

        public object Value
        {
            get { return groupRow.OriginalGroupValue; }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Goes through the data provider so the caller gets the provider's wrapper for the parent;
        /// returns null for a top-level group or when there is no timeline.
        /// </summary>
        public TimeLineGroupRow ParentRow
        {
            get
            {
                JanusGroupRow r = (this.groupRow.ParentRow
                        as JanusGroupRow);
                if (r != null && this.timeLine != null)
                    return this.timeLine.DataProvider.GetTimeLineGroupRow(r);
                return null;
            }
        }

        internal LayoutRow SectionRow
        {
            get { return sectionRow; }
            set { sectionRow = value; }
        }

        /// <summary>
        /// Appends to the caller's list instead of creating one, so items from several groups can
        /// be collected together; data rows that have no timeline item are skipped.
        /// </summary>
        internal void AddTimeLineItems(ArrayList list)
        {
            JanusRow[] rows = this.groupRow.GetDataRows(this.groupRow.Table);
            foreach (JanusRow row in rows)
            {
                TimeLineItem item = TimeLineDataProvider.GetTimeLineItem(row);
                if (item != null)
                    list.Add(item);
            }
        }

        public ArrayList GetTimeLineItems()
        {
            ArrayList list = new ArrayList();
            this.AddTimeLineItems(list);
            return list;
        }

        public TimeLineGroupRow[] GetGroupRows()
        {
            TimeLine timeLine = this.TimeLine;
            // Returns group rows only when the child rows are themselves grouped; slots whose row
            // is not a group row stay null, so the array length always equals the child row count.
            if (this.groupRow.Rows.Group != null && timeLine != null)
            {
                TimeLineDataProvider rowMap = timeLine.DataProvider;
                TimeLineGroupRow[] trows = new TimeLineGroupRow[this.groupRow.Rows.Count];
                for (int i = 0; i < this.groupRow.Rows.Count; i++)
                {
                    JanusGroupRow r = (this.groupRow.Rows[i]
                        as JanusGroupRow);
                    if (r != null)
                        trows[i] = rowMap.GetTimeLineGroupRow(r);
                }
                return trows;
            }
            return new TimeLineGroupRow[0];
        }

        /// <summary>
        /// Mixes child group rows and timeline items in child order; an entry is null when a
        /// non-group row has no timeline item.
        /// </summary>
        public object[] GetChildren()
        {
            TimeLine timeLine = this.TimeLine;
            if (timeLine != null)
            {
                TimeLineDataProvider rowMap = timeLine.DataProvider;
                object[] children = new object[this.groupRow.Rows.Count];
                for (int i = 0; i < this.groupRow.Rows.Count; i++)
                {
                    JanusGroupRow r = (this.groupRow.Rows[i]
                        as JanusGroupRow);
                    if (r != null)
                        children[i] = rowMap.GetTimeLineGroupRow(r);
                    else
                        children[i] = TimeLineDataProvider.GetTimeLineItem(this.groupRow.Rows[i]);
                }
                return children;
            }
            return new object[0];
        }

        /// <summary>
        /// The explicit interface members let the timeline handle group rows and items through one
        /// type: this one reports GroupRow, returns itself as the group row and null as the item.
        /// </summary>
        ItemType ITimeLineObject.ItemType
        {
            get { return ItemType.GroupRow; }
        }


        /// <summary>
        /// Selection can only be written through the interface; the public Selected property is
        /// read-only.
        /// </summary>
        bool ITimeLineObject.Selected
        {
            get
            {
                return this.selected;
            }
            set
            {
                selected = value;
            }
        }

        TimeLineGroupRow ITimeLineObject.GroupRow
        {
            get { return this; }
        }

        TimeLineItem ITimeLineObject.Item
        {
            get { return null; }
        }

        public TimeLineFormatStyle FormatStyle
        {
            get { return formatStyle; }
        }

        /// <summary>
        /// Null becomes empty; a new key clears the index so key and index never both apply, and
        /// only a real change repaints.
        /// </summary>
        public string ImageKey
        {
            get { return imageKey; }
            set
            {
                if (value == null)
                    value = "";
                if (value != imageKey)
                {
                    imageKey = value;
                    imageIndex = -1;
                    this.Repaint();
                }
            }
        }

        /// <summary>
        /// Mirrors ImageKey: setting an index clears the key, and an unchanged value causes no
        /// repaint.
        /// </summary>
        public int ImageIndex
        {
            get { return imageIndex; }
            set
            {
                if (imageIndex != value)
                {
                    imageIndex = value;
                    imageKey = "";
                    this.Repaint();
                }
            }
        }

        /// <summary>
        /// Invalidates the whole timeline control, not just this header's bounds.
        /// </summary>
        private void Repaint()
        {
            if (this.timeLine != null)
                this.timeLine.Invalidate();
        }

        /// <summary>
        /// The constructor's caption already carries the group prefix, but this setter stores the
        /// given text as is, without adding the prefix again.
        /// </summary>
        public string GroupCaption
        {
            get { return groupCaption; }
            set
            {
                if (value == null)
                    value = "";
                if (groupCaption != value)
                {
                    groupCaption = value;
                    this.Repaint();
                }
            }
        }

        public bool Selected
        {
            get { return this.selected; }
        }

        /// <summary>
        /// Repaints only when a different image reference is assigned, and leaves the key and index
        /// unchanged.
        /// </summary>
        public System.Drawing.Image Image
        {
            get
            {
                return this.image;
            }
            set
            {
                if (this.image != value)
                {
                    this.image = value;
                    this.Repaint();
                }
            }
        }

    }
}
