using System;
using System.Data;
using System.Collections;
using System.Globalization;

namespace Janus.Data
{
	/// <summary>
	/// Represents a <see cref="JanusRow"/> that contains data.
	/// </summary>
	public class JanusDataRow : JanusRow
	{
		internal object[] sortValues;

		DataHolderRow holder;
		bool isDataRowDeleted;
		bool isGroupValuesLoaded;

		internal JanusDataRow(DataHolderRow dataHolder) : base()
		{
			base.InitializeVariables();
			holder = dataHolder;
			holder.AddDataRow(this);
		}

		/// <summary>
		/// Gets a value indicating whether these children have been loaded.
		/// </summary>
		/// <value><c>true</c> if these children loaded; otherwise, <c>false</c>.</value>
		public override bool ChildrenLoaded
		{
			get
			{
				if(holder == null)
					return false;
				return holder.ChildrenLoaded;
			}
		}

		/// <summary>
		/// Gets the value of the specified field.
		/// </summary>
		/// <returns>Value of the specified fields.</returns>
		public override object GetValue(JanusFieldBase field)
		{
			return DataHolder.GetValue(field);
		}

		protected override object GetValueOfFieldCore(JanusFieldBase field, string dataMember)
		{
			if(holder != null)
				return ((JanusRow)holder).GetValueOfField(field, dataMember);
			if(field != null)
				return field.GetValue(this.DataRow);
			else
				return null;
		}

		/// <overload>
		/// Returns the distinct values of the given field from this JanusDataRow
		/// </overload>
		/// <summary>
		/// Returns the distinct values of the given field. If the field is a hierarchical field
		/// then the hierarchical value as well as text is returned. Otherwise, the direct value is returned.
		/// This method is useful to record distinct values during a binding process.
		/// </summary>
		protected override void GetDistinctValuesCore(IJanusField field, IJanusValueItemCollection valueList)
		{
			if((object)field.Table == (object)this.TableInterface)
			{
				JanusFieldBase f = (JanusFieldBase)field;
				object val = null;
				if(field.CompareTarget == CompareTarget.Value)
				{
					val = f.GetValue(this);
					if(!DataUtility.IsNull(val) && !valueList.Contains(val))
						valueList.Add(val, f.GetText(this));
				}
				else 
				{
					val = f.GetText(this);
					if(!DataUtility.IsNull(val) && !valueList.Contains(val))
						valueList.Add(val, (string)val);
				}
			}
			base.GetDistinctValuesCore(field, valueList);
		}


		/// <summary>
		/// Gets the associated data row on the underlying data source (Eg: The corresponding DataRow in the DataTable).
		/// </summary>
		/// <value>The associated data row on the underlying data source.</value>
		public override object DataRow
		{
			get 
			{
				if(holder != null)
					return holder.DataRow;
				return null;
			}
		}

		/// <summary>
		/// Determines whether a row key has been modified.
		/// </summary>
		protected override bool IsRowKeyChangedCore()
		{
			return this.RowKey != this.GetRowKey();
		}

		/// <summary>
		/// Releases allocated resources.
		/// </summary>
		protected override void OnDisposed()
		{
			base.OnDisposed();
			if(holder != null)
			{
				holder.RemoveDataRow(this);
				holder = null;
			}
		}

		/// <summary>
		/// Gets The <see cref='DataHolderRow'/> associated with this row.
		/// </summary>
		/// <value>The DataHolder Row.</value>
		public DataHolderRow DataHolder
		{
			get { return holder; }
		}
		/// <summary>
		/// Gets a value indicating whether this instance has childs.
		/// </summary>
		/// <value><c>true</c> if this instance has childs; otherwise, <c>false</c>.</value>
		public override bool CanHaveChildren()
		{
			return this.TableInterface != null && this.TableInterface.HasChildTables;
		}

		/// <summary>
		/// Creates and instantiate a new child row's collection.
		/// </summary>
		/// <returns>A new child row's collection.</returns>
		protected override JanusRowCollection CreateChildRows()
		{
			return new JanusRowCollection(this, RowCollectionType.TableRows);
		}

		/// <summary>
		/// Retrieves the child row. Rebuild the collection.
		/// </summary>
		protected override void RetrieveChildRows()
		{
			if(holder != null)
			{
				this.Rows.BeginLoad();
				JanusTableRow r;
				foreach(JanusRow row in holder.Rows)
					if(row.Table != this.Table || this.Table.IsSelfReferencingTable)
					{
						r = new JanusTableRow(row.Table, false);
						r.IsCheckedCore = IsCheckedCore;
						this.Rows.Add(r);
						this.Rows.AddToHashTable(r);
					}
				this.Rows.EndLoad();
			}
		}

		/// <summary>
		/// Removes this row because its data row has been deleted.
		/// </summary>
		internal void DeleteDataRow()
		{
			this.isDataRowDeleted = true;
			DeleteRowFromCollection();
			this.isDataRowDeleted = false;
		}

		/// <summary>
		/// <c>True</c> if the associated DataRow is deleted.
		/// </summary>
		public bool IsDataRowDeleted
		{
			get { return this.isDataRowDeleted; }
		}

		internal void BindRows()
		{
			for(JanusRow row = this.ParentRow; row != null; row = row.ParentRow)
				if(!row.ShouldContain((JanusRow)this))
				{
					this.DeleteDataRow();
					return;
				}
			this.RaiseRowChange((JanusRow)this, RowChangeType.Change);
			if(this.ParentCollection != null)
				this.ParentCollection.ReSynchronizeRows((JanusRow)this);
			if(this.Table != null && this.Table.HasHierarchy)
				EvaluateVisibility();
		}
		
		
		internal void ResetSortValues()
		{
			sortValues = null;
			isGroupValuesLoaded = false;
		}

		/// <summary>
		/// Gets the table associated with this instance.
		/// </summary>
		public override JanusTableBase Table
		{
			get
			{
				if(holder != null)
					return holder.Table;
				return base.Table;
			}
		}

		#region IRecordCollectionRow Members
		internal void LoadSortValues(bool loadValues)
		{
			if(sortValues != null && isGroupValuesLoaded == true)
				return;

			IJanusTable iTable = this.TableInterface;
			if(iTable != null && iTable.SortFields.Count > 0)
			{
				bool isHierarchicalSort = false;
				foreach(IJanusSortField sortField in iTable.SortFields)
				{
					if(sortField.Field.CompareTarget == CompareTarget.Text || sortField.Field.BoundMode == ColumnBoundMode.UnboundFetch)
					{
						isHierarchicalSort = true;
						break;
					}
				}

				if(isHierarchicalSort && this.DataSourceManager != null)
					this.DataSourceManager.FetchExternalData(this);
				sortValues = new object[iTable.SortFields.Count];

				for(int i = 0; i < iTable.SortFields.Count; i++)
				{
					IJanusSortField sortField = iTable.SortFields[i];
					JanusFieldBase field = (JanusFieldBase)sortField.Field;
					sortValues[i] = field.GetSortValue(this);
				}

				if(isHierarchicalSort && this.DataSourceManager != null)
					this.DataSourceManager.ReleaseExternalData(this);
			}
			isGroupValuesLoaded = loadValues;
		}

		protected override int CompareTo(JanusRow row)
		{
			JanusDataRow jdr = row as JanusDataRow;
			if(jdr == null)
				return 1;
			else
			{
				this.LoadSortValues(false);
				jdr.LoadSortValues(false);
				if(this.sortValues == null && jdr.sortValues != null)
					return 1;
				else if(this.sortValues != null && jdr.sortValues == null)
					return -1;

				IJanusTable table = this.TableInterface;

				int c = 0;
				if(table != null)
				{
					for(int i = 0; i < table.SortFields.Count; i++)
					{
						JanusSortFieldBase sortField = (JanusSortFieldBase)table.SortFields[i];
						c = sortField._Compare(this.sortValues[i], jdr.sortValues[i]);
						if(c != 0)
							return c;
					}

					for(int i = 0; i < table.Groups.Count; i++)
					{
						IJanusGroup group = table.Groups[i];
						if(group.Field != null && group.Field.DataTypeCode == TypeCode.DateTime)
						{
							JanusFieldBase field = (JanusFieldBase)group.Field;
							object val1 = field.GetValue(this);
							object val2 = field.GetValue(row);
							c = DataUtility.Compare((CultureInfo)null, val1, val2, (IComparer)null, true, false);
							if(group.SortOrder == SortOrder.Descending)
								c = -c;
							if(c == 0)
								break;
							else
								return c;
						}
					}
				}

				//Compare rows inside a self reference list
				if(this.DataHolder.Table != null && this.DataHolder.Table.IsSelfReferencingTable)
				{
					ArrayList thisList = this.DataHolder.GetSelfReferencingPath();
					ArrayList otherList = jdr.DataHolder.GetSelfReferencingPath();
					int count = thisList.Count;
					if(count > otherList.Count)
						count = otherList.Count;
					for(int i = 0; i < count; i++)
					{
						c = ((IComparable)thisList[i]).CompareTo(otherList[i]);
						if(c != 0)
							break;
					}
					if(c == 0)
						c = thisList.Count.CompareTo(otherList.Count);
				}
				else
					c =  this.Table.CompareRows(this, row as JanusDataRow);

				return c;
			}
		}

		protected override int CompareRowValue(object o)
		{
			int index = (int)o;
			return DataHolder.DataRowIndex.CompareTo(index);
		}
		#endregion

		protected override object GetRowKey()
		{
			object rowKey = null;
			if(this.holder != null)
				rowKey = ((JanusRow)this.holder).RowKey;
			return rowKey;
		}

		/// <summary>
		/// Gets the index of the data row in the underlying list.
		/// </summary>
		public int DataRowIndex
		{
			get
			{
				if(holder == null)
					return -1;
				return holder.DataRowIndex;
			}
		}
		#region Value methods
		
		/// <summary>
		/// Gets the value of the specified field in the source associated with this row.
		/// </summary>
		/// <param name="dataMember">The DataMember field used to get value</param>
		/// <returns>Value of the given field.</returns>
		public override object GetValue(string dataMember)
		{
			return DataHolder.GetValue(dataMember);
		}
		
		/// <summary>
		/// Sets the value of a field in the source associated with this row.
		/// </summary>
		/// <param name="field">The field instance</param>
		/// <param name="newValue">The new value</param>
		public override void SetValue(JanusFieldBase field, object newValue)
		{
			DataHolder.SetValue(field, newValue);
		}

		public override void SetValue(JanusFieldBase field, string dataMember, object newValue)
		{
			DataHolder.SetValue(field, dataMember, newValue);
		}

		protected override bool IsTreeRow
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region Edit members
		public override void BeginEdit()
		{
			if(holder != null)
				holder.BeginEdit();
		}
		public override void EndEdit()
		{
			if(this.holder != null)
				holder.EndEdit();
		}

		public override void CancelEdit()
		{
			if(this.holder != null)
				holder.CancelEdit();
		}

		int recordPosition = -1;
		#endregion

		protected override void OnEvaluateVisibility()
		{
			bool isFilterRow = true;
			if(this.TableInterface == null)
				return;
			if(this.TableInterface.FilterCondition != null)
			{
				JanusConditionBase c = (JanusConditionBase)this.TableInterface.FilterCondition.FilterCondition;
				isFilterRow = c._Evaluate(this);
			}
			if(isFilterRow)
			{
				if((!this.Table.IsSelfReferencingTable &&	this.CanHaveChildren()))
				{
					JanusRow rsParent;
					bool anyVisible = false;
					foreach(IJanusTable table in this.TableInterface.ChildTables)
					{
						if(((JanusTableBase)table).IsEnabled)
						{
							rsParent = Rows.FindTableRow(table);
							if(rsParent != null)
							{
								if(!rsParent.ChildrenLoaded && !this.Visible)
									anyVisible = false;
								else
								{
									rsParent.LoadChildRows();
									((JanusRow)rsParent).EvaluateVisibility();
									if(!rsParent.Visible)
										anyVisible = true;
								}
							}
							else
								anyVisible = true;
						}
					}
					if(anyVisible)
					{
						this.Visible = false;
						return;
					}
				}
			}
			else if(this.TableInterface.FilterCondition != null && this.Table.IsSelfReferencingTable && this.Rows.VisibleCount > 0)
			{
				this.Visible = true;
				return;
			}
			this.Visible = isFilterRow;
		}

		protected override void OnRowChange(JanusRow row, RowChangeType change)
		{
			base.OnRowChange(row, change);
			//If the visibility of a any child row is changed, then this parent row should be notificated
			//about this change
			if(change == RowChangeType.VisibleChanged && row.ParentRow == this)
			{
				EvaluateVisibility();
			}
		}

		public override void CollapseDataRows(JanusTableBase table)
		{
			if(table == null || table == this.Table)
			{
				this.Expanded = false;
				base.CollapseDataRows(null);
			}
			else
				base.CollapseDataRows(table);
		}

		public override void ExpandDataRows(JanusTableBase table)
		{
			if(table == this.Table)
			{
				this.Expanded = true;
			}
			else
				base.ExpandDataRows(table);
		}

		public override int RecordPosition
		{
			get
			{
				JanusRow row = this.ParentRow;
				JanusTableRow jt = row as JanusTableRow;
				while(row != null && jt == null)
				{
					row = row.ParentRow;
					jt = row as JanusTableRow;
				}
				if(jt != null)
				{
					jt.UpdateRowCount(this.recordPosition == -1);
					return recordPosition;
				}
				return -1;
			}
		}

		internal void SetRecordPosition(int position)
		{
			this.recordPosition = position;
		}

		#region DataMaintainer
		/// <summary>
		/// Determines whether the row can be deleted using the underlying DataSource.
		/// </summary>
		/// <returns>True if the row could be deleted, otherwise false</returns>
		public override bool CanDelete()
		{
			if(this.holder == null)
				return false;
			return this.holder.CanDelete();
		}

		/// <summary>
		/// Delete the associated row using the underlying DataSource.
		/// </summary>
		public override void Delete()
		{
			if(this.holder != null)
				this.holder.Delete();
		}
		#endregion

		#region Selection methods

		public override bool IsCheckedCore
		{
			get
			{
				return holder != null && holder.IsCheckedCore;
			}
			set
			{
				if(value != this.IsCheckedCore && holder != null)
					holder.IsCheckedCore = value;
			}
		}

		#endregion

		// Set when the row is sorted among its siblings before its holder exists.
		internal bool _fakeKeyComparer;

		internal void CreateDataRow()
		{
			LoadSortValues(true);
		}

		internal void BuildRow()
		{
			LoadSortValues(true);
			EvaluateVisibility();
		}
	}
}
