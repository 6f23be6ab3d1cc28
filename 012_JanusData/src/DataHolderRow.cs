using System;
using System.ComponentModel;
using System.Data;
using System.Collections;
using Janus.Data.Internal;

namespace Janus.Data
{
	/// <summary>
	/// Row that holds an item of the underlying data source.
	/// </summary>
	/// <remarks>
	/// Rows is a collection of <see cref="TableListHolderRow"/>.
	/// </remarks>
	public class DataHolderRow : JanusRow
	{
		private JanusDataSourceRow dataSourceRow;
		internal int holderIndex;
		int listIndex;
		private System.Collections.ArrayList dataRows;
		private object rowKey;

		internal DataHolderRow(int rowIndex) : base()
		{
			listIndex = rowIndex;
			base.InitializeVariables();
		}

		/// <summary>
		/// Gets the data row index.
		/// </summary>
		/// <value>The data row index.</value>
		public int DataRowIndex
		{
			get
			{
				object o = GetCurrentRowOfList();
				SelfReferencingNode item = o as SelfReferencingNode;
				if(item != null)
					return item.DataIndex;
				return listIndex;
			}
		}

		#region Internal Members

		internal void UpdateDataHolder(DataHolderRow holder)
		{
			if(this.dataRows == null)
				return;
			foreach(JanusDataRow cr in this.dataRows)
				cr.Rows.ReSynchronizeRows(holder);
		}

		internal void SetListIndex(int index)
		{
			listIndex = index;
		}

		internal void ResetChildLists()
		{
			if(ChildrenLoaded)
				foreach(TableListHolderRow row in this.Rows)
					row.ResetList();
		}
		#endregion
		#region Value methods
		/// <summary>
		/// Sets the value of a field in the current row.
		/// </summary>
		/// <remarks>Value could be rejected. Verify first if the field allows edit on current row.</remarks>
		/// <param name="field">Field instance</param>
		/// <param name="dataMember">Field DataMember</param>
		/// <param name="newValue">The new value .</param>
		public override void SetValue(JanusFieldBase field, string dataMember, object newValue)
		{
			if(GetDataRowOfList() != null)
			{
				GetDataRowOfList().SetValue(DataUtility.GetCulture(this.DataSourceManager), field, this.DataRow, dataMember, newValue);
			}
			else
				DataUtility.SetPropertyValue(DataUtility.GetCulture(this.DataSourceManager), this.DataRow, (PropertyDescriptor)null, dataMember, newValue);
		}

		internal IList GetChildList(IJanusTable table)
		{
			if(table == null)
				return null;
			if(GetDataRowOfList() == null)
				return ((JanusTableBase)table).GetChildListInternal(this.DataRow);
			object o = GetDataRowOfList().GetList(this.DataRow, table.DataMember);
			if(o is DataTable)
				return ((DataTable)o).DefaultView;
			if(o is IListSource)
			{
				IListSource listSource = o as IListSource;
				if(!listSource.ContainsListCollection)
					return listSource.GetList();
				return listSource as IList;
			}
			return o as IList;
		}
		#endregion

		#region Override Methods
		/// <summary>
		/// Gets the value of the specified <see cref="JanusFieldBase"/> of the IJanusTable associated with this row.
		/// </summary>
		/// <param name="field">The <see cref="JanusFieldBase"/> used to get the value</param>
		/// <param name="dataMember">The DataMember of the given field</param>
		/// <returns>Value of the given field.</returns>
		/// <remarks>If IsCache == true then the field should be Unbound</remarks> 
		protected override object GetValueOfFieldCore(JanusFieldBase field, string dataMember)
		{
			if(field != null)
			{
				IJanusField fieldInfo = field;
				if(fieldInfo.MultipleValues && fieldInfo.BoundMode != ColumnBoundMode.UnboundKeepValues)
				{
					foreach(TableListHolderRow row in this.Rows)
					{
						if((object)row.Table.OwnerField == (object)field)
						{
							object o = row.ListSource;
							if(o is BindableList)
								return ((BindableList)o).List;
							else
								return o;
						}
					}
				}
				if(this.IsCache)
					return ((JanusRowCache)this.DataRow).GetFieldValue(field.Index);
				else if(field != null && fieldInfo.BoundMode == ColumnBoundMode.UnboundKeepValues)
					return GetValueOfUnBoundField(field);
				else if(this.GetDataRowOfList() != null)
					return this.GetDataRowOfList().GetValue(field, this.DataRow, dataMember);
				return field.GetValue(this.DataRow);
			}
			else
				return null;
		}

		JanusDataSourceRow GetDataRowOfList()
		{
			JanusUnboundDataRow unbound = this.GetCurrentRowOfList() as JanusUnboundDataRow;
			if(unbound != null)
				return unbound.Row;

			return dataSourceRow;
		}

		void SetDataSourceRow(JanusDataSourceRow value)
		{
			JanusUnboundDataRow unbound = this.GetCurrentRowOfList() as JanusUnboundDataRow;
			if(unbound != null)
				unbound.Row = value;
			else
				dataSourceRow = value;
		}

		internal object GetValueOfUnBoundField(JanusFieldBase field)
		{
			if(this.GetDataRowOfList() == null)
				return null;

			return this.GetDataRowOfList().GetValueOfUnBoundField(field);
		}

		internal void SetValueOfUnBoundField(JanusFieldBase field, object value)
		{
			if(GetDataRowOfList() == null)
				SetDataSourceRow(new JanusDataSourceRow());

			GetDataRowOfList().SetValueOfUnBoundField(field, value);
		}

		internal void CopyRowKeys(JanusRow row)
		{
			this.DataRowKeys = row.DataRowKeys;
		}

		internal void SetDataSourceValues(JanusDataSourceRow values)
		{
			if(values == null || values.IsEmpty)
				this.SetDataSourceRow(null);
			else
				SetDataSourceRow(values);

			this.RebindRows();
		}

		/// <summary>
		/// Gets a value indicating whether this Row LoadIsChecked should be overridden.
		/// </summary>
		/// <value><c>true</c> if LoadIsChecked should be overridden; otherwise, <c>false</c>.</value>
		protected override bool LoadIsChecked
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets the value of the specified field in the source associated with this row.
		/// </summary>
		/// <param name="field">The <see cref="JanusFieldBase"/> used to get the value</param>
		/// <returns>Value of the given field.</returns>
		/// <remarks>If IsCache == true then the field should be Unbound</remarks> 
		public override object GetValue(JanusFieldBase field)
		{
			return this.GetValueOfFieldCore(field, ((IJanusField)field).DataMember);
		}

		/// <summary>
		/// Gets the value of the specified field in the source associated with this row.
		/// </summary>
		/// <param name="dataMember">The DataMember field used to get value</param>
		/// <returns>Value of the given field.</returns>
		public override object GetValue(string dataMember)
		{
			if(this.GetDataRowOfList() != null)
				return this.GetDataRowOfList().GetValue(null, this.DataRow, dataMember);
			return DataUtility.GetPropertyValue(this.DataRow, (PropertyDescriptor)null, dataMember);
		}

		/// <summary>
		/// Sets the value of a field in the current row.
		/// </summary>
		/// <param name="field">Field instance</param>
		/// <param name="newValue">The new value .</param>
		/// <remarks>Value could be rejected. Verify first that the field allows edit on current row.</remarks>
		public override void SetValue(JanusFieldBase field, object newValue)
		{
			if(this.IsCache)
			{
				JanusRowCache cache = (JanusRowCache)this.DataRow;
				if(cache.FieldValues != null && field.Index < cache.FieldValues.Length)
					cache.SetFieldValue(field.Index, newValue);
				return;
			}
			IJanusField fieldc = field as IJanusField;
			if(fieldc != null)
			{
				if(fieldc.BoundMode == ColumnBoundMode.Bound)
					SetValue(field, fieldc.DataMember, newValue);
				else if(fieldc.BoundMode == ColumnBoundMode.UnboundKeepValues)
					SetValueOfUnBoundField(field, newValue);
			}
		}

		/// <summary>
		/// Gets the current value of the RowKey.
		/// </summary>
		/// <value>The current value of the RowKey.</value>
		protected override object GetRowKey()
		{
			return this.rowKey;
		}

		internal void UpdateRowKey()
		{
			this.rowKey = GetCurrentRow(DataRow);
		}

		TableListHolderRow ParentListRow
		{
			get { return (TableListHolderRow)ParentRow;}
		}

		/// <summary>
		/// Gets the child list used by self-referencing hierarchies.
		/// </summary>
		internal System.Collections.IList GetSelfReferencingChildList()
		{
			object o = ParentListRow.GetItem(this.listIndex);
			if(this.TableInterface.HierarchicalMode == HierarchicalMode.SelfReferencing)
			{
				SelfReferencingNode source = o as SelfReferencingNode;
				if(source != null)
					return source.ChildRows;
			}
			else if(TableInterface.HierarchicalMode == HierarchicalMode.SelfReferencingChildList)
			{
				if(o != null)
				{
					string memberName = TableInterface.SelfReferencingSettings.ChildListMember;
					if(memberName.Length > 0)
					{
						PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(o);
						PropertyDescriptor pd = properties.Find(memberName, true);
						if(pd != null)
						{
							IList list = pd.GetValue(o) as IList;
							if(list != null)
								return list;
						}
					}
				}
			}
			return null;
		}

		internal SelfReferencingNode ListItem
		{
			get
			{
				object o = this.GetCurrentRowOfList();
				return o as SelfReferencingNode;
			}
		}
		#endregion

		/// <summary>
		/// Gets the associated data row on the underlying data source (Eg: The corresponding DataRow in the DataTable).
		/// </summary>
		/// <value>The associated data row on the underlying data source.</value>
		public override object DataRow
		{
			get 
			{
				object o = this.GetCurrentRowOfList();
				SelfReferencingNode source = o as SelfReferencingNode;
				if(source != null)
					return source.GetListObject();
				else
					return o;
			}
		}

		#region Children members

		/// <summary>
		/// Determines whether this instance has child rows.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if this instance has child rows; otherwise, <c>false</c>.
		/// </returns>
		public override bool CanHaveChildren()
		{
			if(this.Table != null && this.TableInterface.HasChildTables)
				return true;
			else
				return false;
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
			if(this.Table.IsSelfReferencingTable)
				this.Rows.Add(new TableListHolderRow(this.Table));
			foreach(JanusFieldBase field in this.TableInterface.Fields)
			{
				if(field._getMultipleValuesTable() != null)
				{
					TableListHolderRow row = new TableListHolderRow(field._getMultipleValuesTable());
					this.Rows.Add(row);
					row.LoadChildRows();
				}
			}
			if(!this.Table.IsSelfReferencingTable)
				foreach(IJanusTable childTable in TableInterface.ChildTables)
					Rows.Add(new TableListHolderRow(childTable));
		}
		#endregion

		#region Retrive and Maintain Members
		internal void RebindRows()
		{
			if(this.DataSourceManager == null)
				return;
			TableListHolderRow lr = ParentListRow;
			if(isEditData == true)
				return;

			this.DataSourceManager.BeforeRowDeletion(this.DataRow);
			bool recreateGroupRows = false;
			if(dataRows != null)
			{
				//iterate from last to first as BindRows could remove child rows.
				for(int i = dataRows.Count - 1; i >=0 ; i--)
				{
					JanusDataRow jr = (JanusDataRow)dataRows[i];
					jr.BindRows();
					if(jr.ParentRow == null)
						recreateGroupRows = true;
				}
			}
			if(recreateGroupRows && this.DataSourceManager != null)
			{
				this.DataSourceManager.RecreateGroupRowFromDataHolder(this);
				this.DataSourceManager.AfterRowDeletion(this.DataRow);
			}
			if(lr != null)
				lr.NotifyRowChanged();
		}

		internal void RefreshChildLists()
		{
			if(ChildrenLoaded)
			{
				foreach(TableListHolderRow t in this.Rows)
				{
					t.ResetList();
				}
			}
		}

		internal void DeleteDataRows()
		{
			if(dataRows != null)
			{
				for(int i = dataRows.Count - 1; i >= 0; i--)
				{
					((JanusDataRow)dataRows[i]).DeleteDataRow();
				}
			}
		}



		internal static object GetCurrentRow(object row)
		{
			System.Data.DataRowView rowv = row as System.Data.DataRowView;
			if(rowv != null)
				return rowv.Row;
			else
				return row;
		}


		internal void AddDataRow(JanusDataRow jr)
		{
			if(dataRows == null)
				dataRows = new ArrayList(1);
			dataRows.Add(jr);
		}

		internal void RemoveDataRow(JanusDataRow jr)
		{
			if(dataRows != null)
				dataRows.Remove(jr);
		}

		internal TableListHolderRow GetTableListRow(JanusTableBase table)
		{
			if(this.Rows != null)
				foreach(TableListHolderRow r in this.Rows)
					if(r.Table == table)
						return r;

			return null;
		}

		#endregion

		#region Override Maintain Methods

		/// <summary>
		/// Compares the current row with specified a row.
		/// </summary>
		/// <param name="row">A row to compare.</param>
		/// <returns>An <see cref="int"/> indicating the relative order of the specified row in the default sort order.</returns>
		protected override int CompareTo(JanusRow row)
		{
			DataHolderRow p = row as DataHolderRow;
			if(p != null)
				return listIndex.CompareTo(p.listIndex);
			else
				return -1;
		}


		internal DataHolderRow GetAncestorHolder(JanusTableBase table)
		{
			if(table == this.Table)
				return this;

			// Try to find if we have the table looking in all parent rows
			if(table.IsParentTableOf(this.Table))
				for(JanusRow row = this; row != null; row = row.ParentRow)
					if (row.Table == table && row is DataHolderRow)
					{
						return (DataHolderRow)row;
					}
			return null;
		}

		internal ArrayList GetSelfReferencingPath()
		{
			ArrayList list = new ArrayList();
			for(JanusRow row = this; row != null; row = row.ParentRow)
				if(row is DataHolderRow && row.Table == this.Table)
					list.Add(row);
			list.Reverse();
			return list;
		}

		internal DataHolderRow GetTopHolder()
		{
			JanusRow r = this;
			DataHolderRow parentHolder = this;
			while(r != null)
			{
				if(r.Table == this.Table)
				{
					DataHolderRow dhr = r as DataHolderRow;
					if(dhr != null)
						parentHolder = dhr;
				}
				r = r.ParentRow;
			}
			return parentHolder;
		}

		void CollectSelfReferencingRows(ArrayList list)
		{
			list.Add(this);
			if (this.Rows != null)
				foreach(TableListHolderRow tr in this.Rows)
					if(tr.Table == this.Table)
						foreach(DataHolderRow r in tr.Rows)
							r.CollectSelfReferencingRows(list);
		}

		/// <summary>
		/// Gets a list of <see cref="JanusRow" /> beginning with this row and ending with the ancestor (specified table)
		/// </summary>
		/// <param name="tableOfAncestors">Table associated with ancestor row.</param>
		/// <param name="askParentIfNoChildsRow">True, to ask for parent rows if the row does not have a list of childs row</param>
		/// <returns>An Arraylist of <see cref="JanusRow" /> beginning with this row and ending with the ancestor.</returns>
		internal IList GetAncestorRows(JanusTableBase tableOfAncestors, bool askParentIfNoChildsRow, bool includeHierarchicalChild)
		{
			if(tableOfAncestors == this.Table)
			{
				if(this.Table.IsSelfReferencingTable)
				{
					if(!includeHierarchicalChild && TableInterface.SelfReferencingSettings.HierarchicalGroupMode == HierarchicalGroupMode.AllRows)
						askParentIfNoChildsRow = false;

					if(!askParentIfNoChildsRow || TableInterface.SelfReferencingSettings.HierarchicalGroupMode == HierarchicalGroupMode.ParentRows)
						return new JanusRow[] {this};

					ArrayList list = new ArrayList();
					this.CollectSelfReferencingRows(list);
					return list;
				}
				else
					return new DataHolderRow[] {this};
			}

			if(tableOfAncestors.IsParentTableOf(this.Table))
				return new DataHolderRow[] {this};
			if(tableOfAncestors.HasParentTable && ((JanusTableBase)(((IJanusTable)tableOfAncestors).ParentTable)).IsParentTableOf(this.Table))
				return ((DataHolderRow)this.ParentListRow.ParentRow).GetAncestorRows(tableOfAncestors, askParentIfNoChildsRow, includeHierarchicalChild);
			ArrayList result = new ArrayList();
			if(this.Table.IsSelfReferencingTable && TableInterface.SelfReferencingSettings.HierarchicalGroupMode == HierarchicalGroupMode.AllRows)
				if(askParentIfNoChildsRow)
				{
					ArrayList holders = new ArrayList();
					this.CollectSelfReferencingRows(holders);
					foreach(DataHolderRow dh in holders)
					{
						ArrayList par = new ArrayList();
						dh.CollectRows((IJanusTable)tableOfAncestors, par);
						if(par.Count == 0 && this.Table.IsParentTableOf(tableOfAncestors))
							par.Add(dh);
						result.AddRange(par);
					}
					return result;
				}
			this.CollectRows((IJanusTable)tableOfAncestors, result);
			if(result.Count == 0 && this.Table.IsParentTableOf(tableOfAncestors))
				result.Add(this);
			return result;
		}

		internal IList GetRelatedRows(JanusTableBase tableOfAncestors)
		{
			if(tableOfAncestors == this.Table)
			{
				return new DataHolderRow[] {this};
			}

			if(tableOfAncestors.IsParentTableOf(this.Table))
				return new DataHolderRow[] {this.GetAncestorHolder(tableOfAncestors)};
			ArrayList result = new ArrayList();
			CollectRows((IJanusTable)tableOfAncestors, result);
			return result;
		}

		private void CollectRows(IJanusTable tableOfAncestors, IList c)
		{
			if((object)tableOfAncestors == (object)this.Table)
			{
				c.Add(this);
				return;
			}
			if (this.Rows != null)
				foreach(TableListHolderRow tr in this.Rows)
					foreach(DataHolderRow r in tr.Rows)
						r.CollectRows(tableOfAncestors, c);
		}
		#endregion

		object GetCurrentRowOfList()
		{
			if(this.ParentRow != null)
				return this.ParentListRow.GetItem(this.listIndex);
			else
				return null;
		}

		#region ValueMaintain

		/// <summary>
		/// Starts an edit session for the specified row.
		/// </summary>
		public override void BeginEdit()
		{
			isEditData = true;
			IEditableObject value = GetCurrentRowOfList() as IEditableObject;
			if(value != null)
				value.BeginEdit();
		}
		/// <summary>
		/// Commits all changes made since the last call to <see cref="JanusRow.BeginEdit"/>.
		/// </summary>
		public override void EndEdit()
		{
			isEditData = false;
			IEditableObject value = GetCurrentRowOfList() as IEditableObject;
			if(value != null)
				value.EndEdit();
			if(this.GetDataRowOfList() != null)
			{
				this.FlushValuesFromChildren();
				this.GetDataRowOfList().FinishEdit(listIndex);
			}
		}

		internal void FlushValuesFromChildren()
		{
			if(this.GetDataRowOfList() != null && this.ChildrenLoaded)
			{
				foreach(TableListHolderRow row in this.Rows)
				{
					if(row.Table.OwnerField != null && row.ListSource != null && !row.ListSource.SupportsChangeNotification)
						row.FlushValues();
				}
			}
		}

		/// <summary>
		/// Discards changes since the last <see cref="JanusRow.BeginEdit"/> call.
		/// </summary>
		public override void CancelEdit()
		{
			isEditData = false;
			IEditableObject value = GetCurrentRowOfList() as IEditableObject;
			if(value != null)
				value.CancelEdit();
		}

		/// <summary>
		/// Gets the position of the row in the underlying list.
		/// </summary>
		public override int RecordPosition
		{
			get { return listIndex; }
		}

		internal JanusDataRow[] GetDataRows()
		{
			if(dataRows != null && dataRows.Count > 0)
			{
				JanusDataRow[] rows = new JanusDataRow[dataRows.Count];
				for(int i = 0; i < dataRows.Count; i++)
					rows[i] = (JanusDataRow)dataRows[i];
				return rows;
			}
			else
				return null;
		}

		private bool isEditData;
		#endregion

		/// <summary>
		/// Determines whether the row can be deleted using the underlying DataSource.
		/// </summary>
		/// <returns>True if the row could be deleted, otherwise false</returns>
		public override bool CanDelete()
		{
			return ParentListRow.ListSource.XAllowRemove();
		}
		/// <summary>
		/// Delete the associated row using the underlying DataSource.
		/// </summary>
		public override void Delete()
		{
			ParentListRow.RemoveItem(this, listIndex);
		}
		bool isChecked;
		/// <summary>
		/// Gets or sets a value indicating whether the instance of the underlying object has been checked as a result of user's actions.
		/// </summary>
		/// <value><c>true</c> if checked; otherwise, <c>false</c>.</value>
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

		/// <summary>
		/// This instance is a cache row
		/// </summary>
		public bool IsCache
		{
			get {return this.DataRow is JanusRowCache;}
		}

		#region Members the list holder and the data source manager call
		// Position of the row in the reset list (TableListHolderRow): -2 gone, -1 new.
		internal int LastPosition;

		internal BindableList ListSource
		{
			get { return ParentListRow == null ? null : ParentListRow.ListSource; }
		}

		internal void OnAddDataRow(DataHolderRow row)
		{
			if(this.dataRows == null)
				return;
			foreach(JanusDataRow cr in this.dataRows)
				cr.Rows.ReSynchronizeRows(row);
		}
		#endregion
	}
}
