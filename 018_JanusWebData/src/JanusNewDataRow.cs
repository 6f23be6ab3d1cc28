/*
 * Holds a row that is being added to a table but is not yet a regular row. Its values are read and
 * written through a held data item, a row cache, or a per-field store for unbound fields that keep
 * their values. Editing runs BeginEdit, then CommitNewRow or EndEdit, or CancelEdit. The isEditing
 * flag guards repeated calls, and each step passes the row to the parent table row. Values for
 * bound multiple-value fields held in the unbound store can be written to their fields by
 * ApplyMultipleValueFields, or removed by RemoveMultipleValueFields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Janus.Web.Data
{
    public class JanusNewDataRow : JanusRow
    {
        /// <summary>
        /// Created on the first SetUnboundValue call and possibly reset to null by
        /// RemoveMultipleValueFields. GetUnboundValue returns null while this is null.
        /// </summary>
        internal JNSS unboundValues;

        private JanusTableRow parentTableRow;
        /// <summary>
        /// Set by BeginEdit and cleared by CommitNewRow, EndEdit and CancelEdit. It makes a
        /// repeated BeginEdit or EndEdit do nothing.
        /// </summary>
        private bool isEditing;
        /// <summary>
        /// The object behind the row, exposed as DataRow. When it is a JanusRowCache, values go by
        /// field index instead of through the data source. CancelEdit clears it during an edit.
        /// </summary>
        internal object dataItem;
        internal bool pendingFlag;

        private bool isChecked;

        internal JanusNewDataRow(JanusTableRow parentTableRow) {
            this.parentTableRow = parentTableRow;
        }

        public override JanusTableBase Table {
            get { return this.parentTableRow.Table; }
        }

        public override JanusRow ParentRow {
            get { return this.parentTableRow; }
        }

        /// <summary>
        /// The row compares equal only to itself. It sorts before any other row when the table's
        /// zs() gives NewRowPosition.TopRow, and after it otherwise.
        /// </summary>
        protected override int CompareTo(JanusRow row) {
            if (row == this) {
                return 0;
            }
            var position = Janus.Web.Data.NewRowPosition.TopRow;
            if (this.Table.zs() == position) {
                return -1;
            }
            return 1;
        }

        public override object GetValue(JanusFieldBase field) {
            // Fields in UnboundKeepValues mode read from the per-row store rather than from the
            // data item.
            if (((IJanusField)field)?.BoundMode == ColumnBoundMode.UnboundKeepValues) {
                return this.GetUnboundValue(field);
            }
            return this.GetValueOfFieldCore(field, ((IJanusField)field).DataMember);
        }

        protected override object GetValueOfFieldCore(JanusFieldBase field, string dataMember) {
            // Returns null when there is no data item or no field.
            if (dataItem != null && field != null) {
                var cache = this.dataItem as JanusRowCache;
                if (cache != null) {
                    // A multiple-value field with nothing cached first gets an empty list stored
                    // at its index, so this read and later reads return that same list.
                    if (cache.a(field.Index) == null && ((IJanusField)field).MultipleValues) {
                        object values = new List<JanusRowCache>();
                        cache.a(field.Index, values);
                    }
                    return cache.a(field.Index);
                }
                // Without a cache, the read goes through the parent's list holder row when one
                // exists; otherwise the field reads the data item itself.
                if (this.parentTableRow?.a() != null) {
                    return this.parentTableRow.a().a(field, this.dataItem, dataMember);
                }
                return field.a(this.dataItem);
            }
            return null;
        }

        public override void SetValue(JanusFieldBase field, object newValue) {
            if (field != null) {
                var cache = this.dataItem as JanusRowCache;
                if (cache != null) {
                    // A write to a cache is dropped when the field index is outside the cache's vp
                    // array. The return follows either way, so a cached row never reaches the
                    // unbound or data member paths.
                    if (cache.vp != null && field.Index < cache.vp.Length) {
                        cache.a(field.Index, newValue);
                    }
                    return;
                }
                var janusField = field as IJanusField;
                if (janusField.BoundMode == ColumnBoundMode.UnboundKeepValues) {
                    this.SetUnboundValue(field, newValue);
                    return;
                }
                this.SetValue(field, janusField.DataMember, newValue);
            }
        }

        internal object GetUnboundValue(JanusFieldBase field) {
            if (this.unboundValues == null) {
                return null;
            }
            return this.unboundValues.a(field);
        }

        internal void SetUnboundValue(JanusFieldBase field, object value) {
            if (this.unboundValues == null) {
                this.unboundValues = new JNSS();
            }
            this.unboundValues.a(field, value);
        }

        private TableListHolderRow GetListHolderRow() {
            if (this.parentTableRow != null) {
                return this.parentTableRow.a();
            }
            return null;
        }

        /// <summary>
        /// The write goes through the parent's list holder row when there is one. Otherwise
        /// dataMember is set on the data item directly, with no property descriptor.
        /// </summary>
        public override void SetValue(JanusFieldBase field, string dataMember, object newValue) {
            if (this.GetListHolderRow() != null) {
                this.GetListHolderRow().a(JNSP.a(this.DataSourceManager), field as JanusFieldBase, this.DataRow, dataMember, newValue);
                return;
            }
            JNSP.a(JNSP.a(this.DataSourceManager), this.DataRow, (PropertyDescriptor)null, dataMember, newValue);
        }

        public override void BeginEdit() {
            if (this.isEditing) {
                return;
            }
            this.isEditing = true;
            // The parent table row is told of the edit before the data item's own
            // IEditableObject.BeginEdit runs.
            this.parentTableRow.a(this);
            if (this.dataItem is System.ComponentModel.IEditableObject) {
                ((System.ComponentModel.IEditableObject)this.dataItem).BeginEdit();
            }
        }

        /// <summary>
        /// Returns -1 without calling the parent when no edit is in progress. Otherwise it returns
        /// the parent's result for this index and ends the edit.
        /// </summary>
        internal int CommitNewRow(int index) {
            if (!this.isEditing) {
                return -1;
            }
            var result = this.parentTableRow.a(this, index);
            this.isEditing = false;
            return result;
        }

        internal void RemoveMultipleValueFields() {
            if (this.unboundValues != null) {
                var enumerator = this.a().Fields.GetEnumerator();
                while (enumerator.MoveNext()) {
                    var janusField = enumerator.Current as IJanusField;
                    var fieldBase = janusField as JanusFieldBase;
                    // Only bound fields that take multiple values are removed, so
                    // UnboundKeepValues entries stay in the store.
                    if (janusField.MultipleValues && janusField.BoundMode == ColumnBoundMode.Bound) {
                        this.unboundValues.aal(fieldBase);
                    }
                }
                if (this.unboundValues.a()) {
                    this.unboundValues = null;
                }
            }
        }

        internal void ApplyMultipleValueFields() {
            if (this.unboundValues != null) {
                var enumerator = this.a().Fields.GetEnumerator();
                while (enumerator.MoveNext()) {
                    var janusField = enumerator.Current as IJanusField;
                    var fieldBase = janusField as JanusFieldBase;
                    if (janusField.MultipleValues && janusField.BoundMode == ColumnBoundMode.Bound) {
                        // Passes the stored value of each bound multiple-value field back to that
                        // field for this row.
                        fieldBase.a(this, this.GetUnboundValue(fieldBase));
                    }
                }
            }
        }

        public override void EndEdit() {
            if (!this.isEditing) {
                return;
            }
            this.parentTableRow.b(this);
            this.isEditing = false;
        }

        public override void CancelEdit() {
            // When no edit is in progress, the parent's c is still called but the data item is
            // kept. During an edit, the item's own CancelEdit runs first, then the parent is told
            // and the item is cleared.
            if (!this.isEditing) {
                this.parentTableRow.c(this);
                return;
            }
            if (this.dataItem is System.ComponentModel.IEditableObject) {
                ((System.ComponentModel.IEditableObject)this.dataItem).CancelEdit();
            }
            this.parentTableRow.c(this);
            this.dataItem = null;
            this.isEditing = false;
        }

        public override object DataRow {
            get { return this.dataItem; }
        }

        public void AddExtraNewRow() {
            this.parentTableRow.aad();
        }

        public override bool IsCheckedCore {
            get { return this.isChecked; }
            set { this.isChecked = value; }
        }
    }
}
