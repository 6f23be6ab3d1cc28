/*
 * Represents one group node in a grouped row tree. It holds the value its rows were grouped by,
 * the raw value, an optional caption and an optional total row. Its child collection is built from
 * the next level in DataSourceManager.Groups, or holds data rows at the last level. Sorting and
 * membership use DataUtility.Compare, with the result negated for descending groups. Changes to
 * child rows re-evaluate visibility and send a total-row notice. While RefreshFilter runs, the
 * inNotify flag holds both back so that each happens once afterwards. Rows restored from a tree
 * cache take their values from the cache's first three field values, or from the custom group's
 * rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Janus.Data.Internal;

namespace Janus.Data
{
	public class JanusGroupRow : JanusRow
	{
		/// <summary>
		/// When true, GetRowKey upper-cases string group values, so "abc" and "ABC" produce the
		/// same key.
		/// </summary>
		internal bool IgnoreStringCasing = false;
		/// <summary>
		/// Used for the key, for sorting and for membership; for custom groups it is an
		/// IJanusCustomGroupRow.
		/// </summary>
		private object groupValue;
		/// <summary>
		/// Exposed as OriginalGroupValue only; no comparison here reads it.
		/// </summary>
		private object originalValue;
		/// <summary>
		/// Explicit caption; while null, GroupText derives the caption from groupValue.
		/// </summary>
		private string groupText;
		/// <summary>
		/// Created lazily by TotalRow and kept for later calls.
		/// </summary>
		private JanusTotalRow totalRow;
		/// <summary>
		/// When set, OnEvaluateVisibility hides the row whatever its children are.
		/// </summary>
		internal bool IgnoreVisibility;
		/// <summary>
		/// True only during the base call inside RefreshFilter, where it holds back per-child
		/// visibility and total work.
		/// </summary>
		private bool inNotify = false;

		internal JanusGroupRow(object originalValue, object groupValue)
		{
			this.originalValue = originalValue;
			this.groupValue = groupValue;
		}

		protected override bool CheckedDependsOnChild()
		{
			return true;
		}

		/// <summary>
		/// An explicit text wins; otherwise a custom group row's caption is used, else
		/// groupValue.ToString(), and "" when the value is null.
		/// </summary>
		public string GroupText
		{
			get
			{
				if (groupText == null)
				{
					if (groupValue is IJanusCustomGroupRow)
						return ((IJanusCustomGroupRow) groupValue).GroupCaption;

					return groupValue != null ? groupValue.ToString() : "";
				}    
				return groupText;                
			}   
			set 
			{
				groupText = value;
			}
		}

		public object OriginalGroupValue
		{
			get
			{
				return originalValue;
			}
		}

		public object GroupValue
		{
			get
			{
				return groupValue;
			}
		}                

		/// <summary>
		/// A null value maps to DBNull.Value, so the key is never null; with IgnoreStringCasing,
		/// "Smith" becomes "SMITH".
		/// </summary>
		protected override object GetRowKey()
		{
			if (groupValue == null)
			{
				return DBNull.Value;
			}
			if (IgnoreStringCasing && groupValue is string)
			{
				return ((string)groupValue).ToUpper();
			}
			return groupValue;
		}

		/// <summary>
		/// Taken from the parent collection; null outside a collection, in which case CompareTo
		/// returns 1.
		/// </summary>
		public override JanusGroupBase Group
		{
			get
			{
				if (ParentCollection != null)					
				{
					return ParentCollection.Group;
				}
				return null;
			}
		}
		
        /// <summary>
        /// Compares this group's value with a raw value, using the manager's current culture and no
        /// custom comparer; flipping the sign for descending order matches the direction CompareTo
        /// uses.
        /// </summary>
        protected override int CompareRowValue(object o)
        {
            int result = DataUtility.Compare(DataSourceManager.CurrentCulture, groupValue, o, null, true, false);
            if (((IJanusGroup) Group).SortOrder == SortOrder.Descending)
            {
                result = -result;
            }
            return result;
        }

		/// <summary>
		/// When the last child goes, a plain group row removes itself from its collection. A custom
		/// group row stays and only re-evaluates its visibility, so ShowWhenEmpty can keep it
		/// shown.
		/// </summary>
		protected override void OnChildRowDisposed(JanusRow row)
		{
			if (Rows.Count == 0)
			{
				if (groupValue is JanusCustomGroupRowBase)
				{
					OnEvaluateVisibility();
				}
				else
				{
					DeleteRowFromCollection();
				}
			}
			else
			{
				OnEvaluateVisibility();
			}
		}

		/// <summary>
		/// Total rows compare equal. Conditional custom groups compare their custom-row values
		/// through IComparable; all other groups use the group's comparer and culture. For example,
		/// values 3 and 5 give a negative result ascending, and descending flips it, so 5 sorts
		/// first. A row with no group sorts after the other row.
		/// </summary>
		protected override int CompareTo(JanusRow row)
		{
			JanusGroupBase group = Group;
			IJanusGroup groupInfo = group;
			if (groupInfo != null)
			{

				if (row is JanusTotalRow)
				{
					return 0;
				}

				if (groupInfo.CustomGroup != null)
				{
					if (groupInfo.CustomGroup.CustomGroupType == CustomGroupType.ConditionalGroupRows)
					{
						IComparable otherValue = groupValue as IComparable;
						// The other row is cast to JanusGroupRow here, so only group rows can
						// reach this branch.
						int result = otherValue.CompareTo(((JanusGroupRow)row).groupValue);
						if (groupInfo.SortOrder == SortOrder.Descending)
						{
							result = -result;
						}
						return result;
					}
				}
				JanusGroupRow otherRow = (JanusGroupRow) row;
				IComparer comparer = group.GetSortComparer();
				int result2 = DataUtility.Compare(group.GetSortCulture(), groupValue, otherRow.groupValue, comparer, true, false);
				if (groupInfo.SortOrder == SortOrder.Descending)
				{
					result2 = -result2;
				}
				return result2;
			}
			return 1;
		}

		public override bool CanHaveChildren()
		{
			return true;
		}

		/// <summary>
		/// For the group at index i, when more levels exist the children are rows of level i+1, as
		/// GroupRows for a plain or composite-column group and CustomGroupRows otherwise. With two
		/// groups, a level-0 row gets Groups[1] rows and a level-1 row gets data rows.
		/// </summary>
		protected override JanusRowCollection CreateChildRows()
		{
			JanusRowCollection result;
			int index = Group.Index;
			if (index < base.DataSourceManager.Groups.Count - 1)
			{
				IJanusCustomGroup customGroup = base.DataSourceManager.Groups[index + 1].CustomGroup;
				if (customGroup == null || customGroup.CustomGroupType == CustomGroupType.CompositeColumns)
				{
					result = new JanusRowCollection(this, RowCollectionType.GroupRows);
				}
				else
				{
					result = new JanusRowCollection(this, RowCollectionType.CustomGroupRows);
				}
				// The collection is given its level's group, which its child group rows read
				// through their Group property.
				result.Group = (JanusGroupBase)base.DataSourceManager.Groups[index + 1];
			}
			else
			{
				result = new JanusRowCollection(this, RowCollectionType.DataRows);
			}
			return result;
		}

		/// <summary>
		/// Only data rows can belong, and custom group rows never claim them here. The data row's
		/// ancestor holder rows for the group's preferred table are fetched, passing whether this
		/// is the first group level. The row belongs when any of them yields a value equal to
		/// groupValue under the group's culture and comparer.
		/// </summary>
		protected override bool ShouldContainRow(JanusRow row)
		{
		    if (!(row is JanusDataRow)) return false;
            var dataRow = (JanusDataRow) row;
            JanusGroupBase group = Group;
            if (groupValue is IJanusCustomGroupRow)
                return false;

            var table = group.GetPreferableTable();
            var list = dataRow.DataHolder.GetAncestorRows(table, group.Index == 0, false);
            foreach(DataHolderRow item in list)
            {
                var dataRowGroupValue = group.GetValue(item);
                if (DataUtility.Compare(group.GetSortCulture(), dataRowGroupValue, groupValue, group.GetSortComparer(), true, false) == 0)
                {
                    return true;
                }
            }
		    return false;
		}

		/// <summary>
		/// Marks this row expanded; when the requested group is this row's own level, base is not
		/// called.
		/// </summary>
		public override void ExpandGroups(JanusGroupBase group)
		{
			Expanded = true;
			if (group != Group)
			{
				base.ExpandGroups(group);
			}
		}

		/// <summary>
		/// Null without a group or when the group hides totals; otherwise the one lazily created
		/// total row.
		/// </summary>
		public JanusTotalRow TotalRow
		{
			get
			{
				if (Group != null && Group.TotalVisibility != GroupTotalVisibility.Hidden)
				{
					if (totalRow == null)
					{
						totalRow = new JanusTotalRow(this);
					}
					return totalRow;
				}
				return null;
			}
		}

		/// <summary>
		/// IgnoreVisibility forces the row hidden. A custom row with ShowWhenEmpty stays shown.
		/// Otherwise the row is visible exactly when some child is visible, so an empty group is
		/// hidden.
		/// </summary>
		protected override void OnEvaluateVisibility()
		{
			if (!IgnoreVisibility)
			{
				var customGroupRow = groupValue as IJanusCustomGroupRow;
				if (customGroupRow != null && customGroupRow.ShowWhenEmpty)
				{
					Visible = true;
				}
				else
				{                   
					foreach(JanusRow row in Rows)
					{
						if (row.Visible)
						{
							Visible = true;
							return;
						}
					}
					Visible = false;
				}
			}
			else
			{
				Visible = false;
			}
		}

		/// <summary>
		/// Only changes of direct children re-evaluate visibility. No total notice is sent while
		/// loading, or for changes of this row or its total row; this stops the TotalChanged raised
		/// by NotifyTotalRowChange from re-entering.
		/// </summary>
		protected override void OnRowChange(JanusRow row, RowChangeType change)
		{
			base.OnRowChange(row, change);
			if (row.ParentRow == this)
			{
				switch (change)
				{
					case RowChangeType.Delete:
					case RowChangeType.Add:
					case RowChangeType.ChildRowReset:
					case RowChangeType.VisibleChanged:
						if (!inNotify)
						{
							OnEvaluateVisibility();
						}
						break;
				}
			}
			if(!inNotify && !IsLoading() && row != this && row != totalRow)
			{
				NotifyTotalRowChange();
			}
		}

		/// <summary>
		/// The old visibility is recorded and per-child work is held back during the base refresh.
		/// Afterwards VisibleChanged is raised once if visibility changed, and totals are always
		/// refreshed.
		/// </summary>
		public override void RefreshFilter(JanusTableBase table)
		{
			bool oldVisible = Visible;
			inNotify = true;
			base.RefreshFilter(table);
			inNotify = false;
			if (oldVisible != Visible)
			{
				OnRowChange(this, RowChangeType.VisibleChanged);
			}
			NotifyTotalRowChange();
		}

		/// <summary>
		/// The total row gets a Change notice if it exists; TotalChanged is raised for this row in
		/// either case.
		/// </summary>
		private void NotifyTotalRowChange()
		{
			if (totalRow != null)
			{
				totalRow.RaiseRowChange(totalRow, RowChangeType.Change);
			}
			OnRowChange(this, RowChangeType.TotalChanged);
		}

		/// <summary>
		/// Appends the total row after the children unless totals are hidden.
		/// </summary>
		protected override JanusRow[] GetPostListRows()
		{
			if (TotalRow != null)
			{
				return new JanusRow[] {TotalRow};
			}
			return null;
		}

		/// <summary>
		/// A visible but collapsed group also lists its total row when the group's TotalVisibility
		/// is Visible, so totals still show after collapsing.
		/// </summary>
		public override void FillList(List<JanusRow> list, bool childRowsOnly)
		{
			base.FillList(list, childRowsOnly);
			if (Visible && !Expanded)
			{
				GroupTotalVisibility totalVisibility = Group.TotalVisibility;
				switch (totalVisibility)
				{
					case GroupTotalVisibility.Visible:
						TotalRow.FillList(list, false);
						break;
				}
			}
		}

		/// <summary>
		/// A null group or this row's own group collapses this row and passes null down, which
		/// collapses everything beneath it. Any other group is passed down unchanged and leaves
		/// this row as it is.
		/// </summary>
		protected override void CollapseGroupRowsCore(JanusGroupBase group)
		{
			if (group == null || group == Group)
			{
				base.CollapseGroupRowsCore(null);
				Expanded = false;
			}
			else
			{
				base.CollapseGroupRowsCore(group);
			}
		}

		/// <summary>
		/// The own group expands only this row, without recursing. Null expands this row and passes
		/// null down. A different group is passed down without changing this row.
		/// </summary>
		protected override void ExpandGroupRowsCore(JanusGroupBase group)
		{
			if (group == Group)
			{
				Expanded = true;
			}
			else
			{
				if (group == null)
				{
					Expanded = true;
				}
				base.ExpandGroupRowsCore(group);
			}
		}

		/// <summary>
		/// For conditional groups, FieldValues[0] holds an int index into the custom group's
		/// GroupRows, and -1 stands for the remaining-rows row; index 2, for example, takes
		/// GroupRows[2] and its caption. Other values leave the fields unchanged. For other groups,
		/// fields 0, 1 and 2 hold the group value, the original value and the text.
		/// </summary>
		protected override void LoadTreeCacheRowsCore(DataSourceManager manager, JanusRowCache cacheRow, object[] dataRowReferences)
		{
			base.LoadTreeCacheRowsCore(manager, cacheRow, dataRowReferences);
			IJanusGroup group = Group;
			if (group != null && group.CustomGroup != null && group.CustomGroup.CustomGroupType == CustomGroupType.ConditionalGroupRows)
			{
				IJanusCustomGroupRow groupRow = null;
				if (cacheRow.FieldValues[0] is int)
				{
					int groupRowIndex = (int)cacheRow.FieldValues[0];
					if (groupRowIndex >= 0 && groupRowIndex < group.CustomGroup.GroupRows.Count)
					{
						groupRow = (IJanusCustomGroupRow) group.CustomGroup.GroupRows[groupRowIndex];
						groupValue = groupRow;
						originalValue = groupRow;
						groupText = groupRow.GroupCaption;
						return;
					}
					if (groupRowIndex == -1)
					{
						// Created with ShowWhenEmpty false, so visibility evaluation hides this
						// row once it has no visible children.
						groupRow = JanusCustomGroupRowBase.CreateRemainingRowsRow(null);
						((IJanusCustomGroupRow) groupRow).ShowRemainingRows = true;
						((IJanusCustomGroupRow) groupRow).ShowWhenEmpty = false;
						groupValue = groupRow;
						originalValue = groupRow;
						groupText = "";
						return;
					}								
				}				
			}
			else
			{
				groupValue = cacheRow.FieldValues[0];
				originalValue = cacheRow.FieldValues[1];
				groupText = (string)cacheRow.FieldValues[2];
			}
		}

		protected override bool IsTreeRow
		{
			get
			{
				return true;
			}
		}

		protected override bool LoadIsChecked
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Visibility is evaluated first, then totals are notified.
		/// </summary>
		internal void BuildGroupRow()
		{
			EvaluateVisibility();
			NotifyTotalRowChange();
		}
	}
}
