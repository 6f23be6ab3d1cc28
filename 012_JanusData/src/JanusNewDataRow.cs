/*
 * Represents the placeholder row through which a record is added to a table row's list. newRow
 * holds the item being added; it is null until editing starts and again after a cancel. BeginEdit
 * goes through the owning JanusTableRow to DataSourceManager.AddNew. EndEdit commits through
 * AddNewCommit and CancelEdit rolls back, and in both cases the table row replaces this
 * placeholder with a fresh one. Values go to a JanusRowCache, to the table row's list holder or to
 * the object itself, while UnboundKeepValues fields keep theirs in a local FieldValueTable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Janus.Data.Internal;

namespace Janus.Data
{
    public class JanusNewDataRow : JanusRow
    {
        /// <summary>
        /// Created on the first unbound write; null means there are no unbound values.
        /// </summary>
        internal FieldValueTable values;
        private JanusTableRow parentTableRow;
        private bool inEdit = false;
        /// <summary>
        /// Exposed as DataRow; CancelEdit clears it.
        /// </summary>
        internal object newRow = null;
        internal bool WasBoundEditingRow = false;
        private bool isChecked = false;

        internal JanusNewDataRow(JanusTableRow parentTableRow)
        {
            this.parentTableRow = parentTableRow;
        }

        public override JanusTableBase Table
        {
            get
            {
                return this.parentTableRow.Table;
            }
        }

        public override JanusRow ParentRow
        {
            get
            {
                return this.parentTableRow;
            }
        }

        /// <summary>
        /// Equal only to itself. It sorts before every other row when the table's new-row position
        /// is TopRow, and after them otherwise.
        /// </summary>
        protected override int CompareTo(JanusRow row)
        {
            if (row == this)
                return 0;

            NewRowPosition pos = Janus.Data.NewRowPosition.TopRow;

            if (Table.GetNewRowPosition() == pos)
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// UnboundKeepValues fields read the local table; every other field goes through
        /// GetValueOfFieldCore with its data member.
        /// </summary>
        public override object GetValue(JanusFieldBase field)
        {
            IJanusField f = field;
            if (f != null && f.BoundMode == ColumnBoundMode.UnboundKeepValues)
            {
                return GetUnboundValue(field);
            }
            return GetValueOfFieldCore(field, f.DataMember);
        }

        /// <summary>
        /// A cache stores values by field index. A missing value of a multiple-values field is
        /// replaced by an empty List&lt;JanusRowCache&gt; and stored back, so later reads share the
        /// same list. Returns null without an item or a field.
        /// </summary>
        protected override object GetValueOfFieldCore(JanusFieldBase field, string dataMember)
        {
            if (newRow != null && field != null)
            {
                JanusRowCache rowCache = newRow as JanusRowCache;
                if (rowCache != null)
                {
                    object value = rowCache.FieldValues[field.Index];
                    if (value == null && ((IJanusField)field).MultipleValues)
                    {
                        value = new List<JanusRowCache>();
                        rowCache.FieldValues[field.Index] = value;
                    }
                    return value;
                }
                if (baseList != null)
                {
                    return baseList.GetValue(field, newRow, dataMember);
                }
                return field.GetValue(newRow);
            }
            return null;
        }

        /// <summary>
        /// Cache writes go by field index and are dropped when the index lies past the array. Other
        /// writes go to the unbound table or to the field's data member.
        /// </summary>
        public override void SetValue(JanusFieldBase field, object newValue)
        {
            if (field != null)
            {
                var rowCache = newRow as JanusRowCache;
                if (rowCache != null)
                {
                    if (rowCache.FieldValues != null && field.Index < rowCache.FieldValues.Length)
                    {
                        rowCache.FieldValues[field.Index] = newValue;
                    }
                    return;
                }
                IJanusField col = field;
                if (col.BoundMode == ColumnBoundMode.UnboundKeepValues)
                {
                    this.SetUnboundValue(field, newValue);
                }
                else
                {
                    SetValue(field, col.DataMember, newValue);
                }
            }
        }

        internal object GetUnboundValue(JanusFieldBase f)
        {
            if (values == null)
            {
                return null;
            }
            return values[f];
        }

        internal void SetUnboundValue(JanusFieldBase f, object value)
        {
            if (values == null)
            {
                values = new FieldValueTable();
            }
            values[f] = value;
        }

        /// <summary>
        /// The parent table row's List, which stays null until that row retrieves its children or
        /// loads from the cache.
        /// </summary>
        private TableListHolderRow baseList
        {
            get
            {
                if (parentTableRow != null)
                {
                    return parentTableRow.List;
                }
                return null;
            }
        }

        /// <summary>
        /// Goes through the list holder with the manager's culture when there is one; otherwise the
        /// property is set on the DataRow object itself.
        /// </summary>
        public override void SetValue(JanusFieldBase field, string dataMember, object newValue)
        {
            if (this.baseList != null)
            {
                this.baseList.SetValue(DataUtility.GetCulture(this.DataSourceManager), field, DataRow, dataMember, newValue);
                return;
            }
            DataUtility.SetPropertyValue(DataUtility.GetCulture(this.DataSourceManager), DataRow, null, dataMember, newValue);
        }
        
        /// <summary>
        /// Repeated calls do nothing until the edit ends. IEditableObject.BeginEdit runs after the
        /// parent's BeginEditNew, on whatever newRow holds at that point.
        /// </summary>
        public override void BeginEdit()
        {
            if (inEdit)
            {
                return;
            }
            inEdit = true;
            parentTableRow.BeginEditNew(this);
            if (newRow is IEditableObject)
            {
                ((IEditableObject) newRow).BeginEdit();
            }
        }

        /// <summary>
        /// Returns -1 when no edit is in progress; otherwise it returns the position from the list
        /// commit, passing editingNewRecord through.
        /// </summary>
        internal int EndEdit(int editingNewRecord)
        {
            if (!inEdit)
            {
                return -1;
            }
            int result = parentTableRow.EndEditNew(this, editingNewRecord);
            inEdit = false;
            return result;
        }

        /// <summary>
        /// Drops the multiple-values unbound entries and releases the table once nothing remains.
        /// </summary>
        internal void RemoveEmptyUnboundColumns()
        {
            if (values != null)
            {
                foreach (JanusFieldBase field in Table.Fields)
                {
                    IJanusField fieldInfo = field;
                    if (fieldInfo.MultipleValues && fieldInfo.BoundMode == ColumnBoundMode.UnboundKeepValues)
                    {
                        values.Remove(field);
                    }
                }
                if (values.IsEmpty)
                {
                    values = null;
                }
            }
        }

        /// <summary>
        /// Copies each multiple-values unbound value out through the field's own SetValue.
        /// </summary>
        internal void UpdateUnboundValues()
        {
            if (values != null)
            {
                foreach (JanusFieldBase field in Table.Fields)
                {
                    IJanusField fieldInfo = field;
                    if (fieldInfo.MultipleValues && fieldInfo.BoundMode == ColumnBoundMode.UnboundKeepValues)
                    {
                        field.SetValue(this, GetUnboundValue(field));
                    }
                }
            }
        }

        /// <summary>
        /// Same commit as the int overload, but the resulting position is discarded.
        /// </summary>
        public override void EndEdit()
        {
            if (!inEdit)
            {
                return;
            }            
            parentTableRow.EndEditNew(this);
            inEdit = false;
        }        

        /// <summary>
        /// Runs even when no edit is in progress. Only when one is does the table row call
        /// IEditableObject.CancelEdit on the item, since inEdit is passed as cancelDataRow.
        /// </summary>
        public override void CancelEdit()
        {
            parentTableRow.CancelEditNew(this, inEdit);
            newRow = null;
            inEdit = false;
        }       

        public override object DataRow
        {
            get
            { 
                return newRow;
            }
        }

        /// <summary>
        /// The table row adds the extra placeholder only when its new row sits at the bottom.
        /// </summary>
        public void AddExtraNewRow()
        {
            parentTableRow.AddExtraNewRow();
        }

        public override bool IsCheckedCore
        {
            get
            {
                return isChecked;
            }

            set
            {
                isChecked = value;
            }
        }

        // Set when the list has not taken the new item in yet, so that committing the row adds it.
        internal bool AddToList = true;
        internal bool initNewRow;
    }
}
